/*
 * Hosts the main tabbed page, forwards the INavigationModal push and pop calls to this page's
 * Navigation, and hides the navigation bar on iOS. The back button needs two presses within 1500
 * ms. The first press stores a millisecond timestamp and shows a toast. The second press
 * synchronously asks the bound MainViewModel to clear busy state, and lets the back press go
 * through only if that returns true.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainView : TabbedPage, INavigationModal
    {
        /// <summary>
        /// Starts at 0, so the very first press is always far outside the 1500 ms window and only
        /// shows the toast.
        /// </summary>
        public long LastTime = 0;
        public long NowTime = 0;

        public MainView()
        {
            InitializeComponent();

            //隐藏掉nav导航栏（返回按钮样式不容易控制），用底部导航栏，因为TransitionPage采用了nav,只能不显示
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await this.Navigation.PushModalAsync(page, is_执行页面动画);
        }

        public async Task PushAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await this.Navigation.PushAsync(page, is_执行页面动画);
        }

        public async Task PopModalAsync(bool is_执行页面动画 = true)
        {
            await this.Navigation.PopModalAsync(is_执行页面动画);
        }

        public async Task PopAsync(bool is_执行页面动画 = true)
        {
            await this.Navigation.PopAsync(is_执行页面动画);
        }

        protected override bool OnBackButtonPressed()
        {
            //双击后，退出，单击，则吐丝
            long ticksA = System.DateTime.Now.Ticks; // 1毫秒=10000刻度
            DateTime dt1 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Ticks are 100 ns units, so dividing by 10000 gives milliseconds; presses 1.2 s apart
            // differ by 12,000,000 ticks, that is 1200 ms, which is under 1500 and takes the exit
            // path.
            this.NowTime = (ticksA - dt1.Ticks) / 10000;//时间戳毫秒
            if (this.NowTime - this.LastTime < 1500)
            {
                // BindingContext must be a MainViewModel or the cast throws; Wait blocks the UI
                // thread until the result is ready.
                System.Threading.Tasks.Task<bool> task1 = ((MainViewModel)this.BindingContext).Clear_忙状态();
                task1.Wait();
                if (task1.Result)
                {
                    // Returning false lets the platform's default back handling run, while true
                    // swallows the press.
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Only a press outside the window resets the timestamp, so a second press inside
                // it is measured against the first.
                this.LastTime = (ticksA - dt1.Ticks) / 10000;
                Service_对话框.Toast("连续按下两次返回进行退出");
                return true;
            }
        }
    }
}
