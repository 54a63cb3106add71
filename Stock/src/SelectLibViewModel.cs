/*
 * Loads the 仓库 entries with state Lib_State.启用 when opened. When one is chosen, it closes this
 * page and publishes that entry as the SelectLib message from this view model.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 连锁模式登录时选择本机的仓库，选中后通知登录页（SelectLib）
    /// </summary>
    public class SelectLibViewModel : ViewModelBase
    {
        private IList<Lib> _Libs;
        public IList<Lib> Libs
        {
            get { return _Libs; }
            set { _Libs = value; OnPropertyChanged("Libs"); }
        }

        public ICommand SelectLib_Command => new Command<Lib>(async (lib) =>
        {
            if (lib == null)
                return;
            // CloseWindows is awaited before the message is sent; a null lib does neither.
            await Service_界面跳转.CloseWindows();
            MessagingCenter.Send(this, "SelectLib", lib);
        });

        public override void InitializeAsync(object navigationData)
        {
            var re = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.启用, "");
            // On error, Libs keeps its previous value and only a toast is shown.
            if (re.ErrorMessage != "")
            {
                Toast(re.ErrorMessage);
                return;
            }
            Libs = re.Result_Data;
        }
    }
}
