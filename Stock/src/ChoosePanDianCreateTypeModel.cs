/*
 * View model for the count-method dialog: its two checkbox flags become 1 or 0 fields of a Result,
 * which is sent through MessagingCenter after the dialog closes.
 */
using System.Windows.Input;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 盘点方式：是否区分供应商、是否区分批号；确定后以 "CreatePanDianType" 交回
    /// </summary>
    public class ChoosePanDianCreateTypeModel : ViewModelBase
    {
        public class Result
        {
            public int 是否区分供应商 { get; set; }
            public int 是否区分批号 { get; set; }
        }

        private bool _is区分供应商;
        public bool is区分供应商 { get { return _is区分供应商; } set { _is区分供应商 = value; OnPropertyChanged("is区分供应商"); } }

        private bool _is区分批号;
        public bool is区分批号 { get { return _is区分批号; } set { _is区分批号 = value; OnPropertyChanged("is区分批号"); } }

        public ICommand Confirm_Command => new Command(async () =>
        {
            var result = new Result { 是否区分供应商 = is区分供应商 ? 1 : 0, 是否区分批号 = is区分批号 ? 1 : 0 };
            // The result is captured before closing; subscribers must listen with the same sender
            // type, Result type and message name to receive it.
            await Service_界面跳转.CloseDialog();
            MessagingCenter.Send<ChoosePanDianCreateTypeModel, Result>(this, "CreatePanDianType", result);
        });
    }
}
