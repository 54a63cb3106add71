/*
 * View model for a dialog that lists operators and hands the chosen one back. InitializeAsync
 * clears the list and the pinYiMa filter, then runs the refresh command. RefreshOperatorAsync
 * queries by pinYiMa and fills Operators, or shows a toast on error. SelectedOperatorAsync closes
 * the dialog, then broadcasts the pick through MessagingCenter under "SelectOperator".
 */
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class SelectOperatorViewModel : ViewModelBase
    {
        ObservableCollection<Business.Operator> _Operators;
        string _pinYiMa;



        #region //需要跟XAML进行widget 绑定的变量  
        public ICommand RefreshOperator_Command
        {
            get
            {
                // Each get builds a new Command, and its async lambda runs fire-and-forget, so
                // Execute returns before the query finishes.
                return new Command<Object>(async (info) =>
                {
                    await RefreshOperatorAsync(info);
                });
            }
        }


        public ICommand SelectedOperator_Command
        {
            get
            {
                return new Command<Object>(async (info) =>
                {
                    await SelectedOperatorAsync(info);
                });
            }
        }



        public ObservableCollection<Business.Operator> Operators
        {
            set { _Operators = value; OnPropertyChanged("Operators"); }
            get { return _Operators; }
        }



        public string pinYiMa
        {
            set { _pinYiMa = value; OnPropertyChanged("pinYiMa"); }
            get { return _pinYiMa; }
        }



        #endregion




        public override void InitializeAsync(Object navigationData)
        {
            Operators = null;
            pinYiMa = "";
            // The null argument is ignored; the filter comes from pinYiMa, here just set to empty.
            RefreshOperator_Command.Execute(null);
        }




        async Task RefreshOperatorAsync(Object obj = null)
        {
            // Reset first, so an error or an empty result leaves an empty list instead of old
            // rows.
            Operators = new ObservableCollection<Business.Operator>();
            var result = Biz_所有业务.sys_操作员.Query_操作员(pinYiMa, Operator_停用.Enum_正常使用);
            if (string.IsNullOrEmpty(result.ErrorMessage) == false)
            {
                Toast(result.ErrorMessage);
                return;
            }
            else if (result.Result_Data != null && result.Result_Data.Count > 0)
            {
                Operators = new ObservableCollection<Business.Operator>(result.Result_Data);
            }
        }



        async Task SelectedOperatorAsync(Object obj)
        {
            // Direct cast: a non-Operator argument throws InvalidCastException.
            var Operator = (Business.Operator)obj;
            await Service_界面跳转.CloseDialog();
            // Sent only after the dialog has closed.
            MessagingCenter.Send(this, "SelectOperator", Operator);
        }




    }
}
