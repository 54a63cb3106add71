/*
 * Base view model bound by pages and dialogs. Its change-notifying flags decide which title-bar
 * buttons TopTitleButtonView shows, and that view calls the virtual OnEvent_* hooks on clicks,
 * which subclasses override. A page or dialog hands a result back by calling SetReturnValue before
 * it closes; OnEvent_关闭页 then raises Event_CloseWindow with that value for whoever opened it.
 * Prompts and action sheets are passed on to Service_对话框.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 视图模型基类：标题栏（标题、菜单按钮、小窗口宿主）、提示、关闭页时把返回值交给打开者
    /// </summary>
    public class ViewModelBase : BindableObject
    {
        public delegate void DelegateCloseWindow(object returnValue);
        /// <summary>
        /// 页面或小窗口关闭时触发，参数为 SetReturnValue 设置的返回值
        /// </summary>
        public event DelegateCloseWindow Event_CloseWindow;
        /// <summary>
        /// Null until SetReturnValue is called. It is not reset after a close, so a second close
        /// reports the same value.
        /// </summary>
        object returnValue;

        string _Title;
        public string Title { get { return _Title; } set { _Title = value; OnPropertyChanged("Title"); } }

        /// <summary>
        /// Set by the page's view in OnBindingContextChanged; ClosingWindows_Command closes through
        /// it.
        /// </summary>
        public TopTitleButtonView TitleView { get; set; }

        public ObservableCollection<Menubtn> MenubtnLists { get; } = new ObservableCollection<Menubtn>();

        bool _IsBusy;
        public bool IsBusy { get { return _IsBusy; } set { _IsBusy = value; OnPropertyChanged("IsBusy"); } }
        bool _IsShowMenu;
        public bool IsShowMenu { get { return _IsShowMenu; } set { _IsShowMenu = value; OnPropertyChanged("IsShowMenu"); } }
        bool _IsShowCreate;
        public bool IsShowCreate { get { return _IsShowCreate; } set { _IsShowCreate = value; OnPropertyChanged("IsShowCreate"); } }
        bool _IsShowEdit;
        public bool IsShowEdit { get { return _IsShowEdit; } set { _IsShowEdit = value; OnPropertyChanged("IsShowEdit"); } }
        bool _IsShowQuery;
        public bool IsShowQuery { get { return _IsShowQuery; } set { _IsShowQuery = value; OnPropertyChanged("IsShowQuery"); } }
        bool _IsShowScan;
        public bool IsShowScan { get { return _IsShowScan; } set { _IsShowScan = value; OnPropertyChanged("IsShowScan"); } }
        bool _IsShowTextMenu;
        public bool IsShowTextMenu { get { return _IsShowTextMenu; } set { _IsShowTextMenu = value; OnPropertyChanged("IsShowTextMenu"); } }
        string _MenuText;
        public string MenuText { get { return _MenuText; } set { _MenuText = value; OnPropertyChanged("MenuText"); } }

        /// <summary>
        /// 页面打开后由导航服务调用
        /// </summary>
        public virtual void InitializeAsync(object navigationData) { }

        /// <summary>
        /// 页面或小窗口即将关闭：通知打开者
        /// </summary>
        public virtual bool OnEvent_关闭页()
        {
            // Subscribers receive null when no return value was set.
            Event_CloseWindow?.Invoke(returnValue);
            return true;
        }

        public void SetReturnValue(object value) { returnValue = value; }

        public virtual void OnEvent_请求弹出菜单列表() { }
        public virtual void OnEvent_执行新增命令() { }
        public virtual void OnEvent_执行编辑命令() { }
        public virtual void OnEvent_执行查询命令() { }

        /// <summary>
        /// 打开扫码页，结果交给 ScanPage_MyOnScanResult
        /// </summary>
        public virtual async void OnEvent_执行扫描命令()
        {
            var device = ToolHepler.Get_接口对应的实例<IDevice>();
            // When no IDevice implementation is registered, the permission check is skipped and
            // the scan page opens anyway.
            if (device != null && !device.GrantedCamera())
            {
                Toast("缺少摄像头权限，请打开权限");
                return;
            }
            var scanPage = new CustomScanPage(false);
            // The scanned code reaches the virtual ScanPage_MyOnScanResult, whose base version
            // ignores it.
            scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
            await Service_界面跳转.ShowWindows(scanPage);
        }

        public virtual void ScanPage_MyOnScanResult(string code) { }

        public virtual void SetListViewRowHeight() { }

        /// <summary>
        /// Each read builds a new Command; closing needs TitleView to have been set first.
        /// </summary>
        public ICommand ClosingWindows_Command => new Command(async () => await Service_界面跳转.Close(TitleView));
        public ICommand QueryMenu_Command => new Command(() => OnEvent_执行查询命令());

        public void Toast(string msg) { Service_对话框.Toast(msg); }

        public Task<bool> ShowConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return Service_对话框.ShowConfirmAsync(message, title, okText, cancelText);
        }

        public Task ShowMessageAsync(string message, string title = null)
        {
            return Service_对话框.ShowAlertAsync(message, title);
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            return Service_对话框.ActionSheetAsync(title, cancel, destructive, buttons);
        }

        public void ActionSheet(TopTitleButtonView view, string title, params ActionSheetOption[] buttons)
        {
            // Passes this view model's runtime type along with the title bar.
            Service_对话框.ActionSheetNew(view, GetType(), title, buttons);
        }
    }
}
