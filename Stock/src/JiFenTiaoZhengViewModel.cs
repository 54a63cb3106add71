/*
 * Backs a points-adjustment dialog: InitializeAsync loads the customer ID and current points from
 * a Customer, and the save command submits the bound adjustment and remark with the current
 * operator's name, then refreshes listeners and closes the dialog.
 */
using Business;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class JiFenTiaoZhengViewModel : ViewModelBase
    {
        private int _CustomerID;
        private decimal _顾客积分;
        private decimal _TrimJiFen;
        private string _备注;

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand SaveTrimJiFen_Command => new Command(async obj =>
        {
            BizResult<bool> saveResult = Biz_所有业务.libOut_编辑.ShenHe_积分调整(CustomerID, TrimJiFen, 备注, Biz_操作员和权限.Instance.nowOperator.姓名);
            // Failure is judged only by a non-empty ErrorMessage; the dialog then stays open and
            // sends no refresh message.
            if (!string.IsNullOrEmpty(saveResult.ErrorMessage))
            {
                Toast(saveResult.ErrorMessage);
                return;
            }

            //先发送消息刷新界面
            MessagingCenter.Send(this, "RefreshJiFenGuanLi");
            //关闭页面
            await Service_界面跳转.CloseDialog();
        });

        public ICommand CancelTrimJiFen_Command => new Command(async obj =>
        {
            await Service_界面跳转.CloseDialog();
        });

        public int CustomerID { get => _CustomerID; set { _CustomerID = value; OnPropertyChanged(); } }

        public decimal 顾客积分 { get => _顾客积分; set { _顾客积分 = value; OnPropertyChanged(); } }
        public decimal TrimJiFen { get => _TrimJiFen; set { _TrimJiFen = value; OnPropertyChanged(); } }
        public string 备注 { get => _备注; set { _备注 = value; OnPropertyChanged(); } }

        public override void InitializeAsync(object obj)
        {
            // A null argument leaves every field at its default; a non-Customer object makes the
            // cast throw.
            if (obj == null)
            {
                Toast("数据为空，请重新打开窗口");
                return;
            }

            CustomerID = ((Customer)obj).顾客ID;
            顾客积分 = ((Customer)obj).积分;
        }
    }
}
