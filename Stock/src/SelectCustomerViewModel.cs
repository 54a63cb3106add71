/*
 * Dialog view model that lists customers from Query_开票选择顾客 for the current 搜索关键词. It runs the
 * query once when opened, and returns the chosen item to its opener through SetReturnValue before
 * closing.
 */
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 开票选择顾客（小窗口）：选中的顾客经 SetReturnValue 交给打开者的 Event_CloseWindow
    /// </summary>
    public class SelectCustomerViewModel : ViewModelBase
    {
        ObservableCollection<CustomerQuery> _Customers;
        public ObservableCollection<CustomerQuery> Customers { get { return _Customers; } set { _Customers = value; OnPropertyChanged("Customers"); } }
        string _搜索关键词;
        public string 搜索关键词 { get { return _搜索关键词; } set { _搜索关键词 = value; OnPropertyChanged("搜索关键词"); } }

        public ICommand Query_Command => new Command(() =>
        {
            var result = Biz_所有业务.doc_顾客.Query_开票选择顾客(搜索关键词);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // A null or empty ErrorMessage counts as success, and a null Result_Data gives an
            // empty list rather than null. Each query replaces the whole collection.
            Customers = new ObservableCollection<CustomerQuery>(result.Result_Data ?? new CustomerQuery[0]);
        });

        public ICommand SelectCustomer_Command => new Command(async obj =>
        {
            // The return value is set before CloseDialog is awaited.
            SetReturnValue(obj);
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            Query_Command.Execute(null);
        }
    }
}
