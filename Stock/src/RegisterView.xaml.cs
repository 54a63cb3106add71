/*
 * Code-behind for a registration page: the constructor sizes the layout, binds a new
 * RegisterViewModel and hides the navigation bar on iOS. Tap and click handlers forward to that
 * view model's commands, toggle password masking, or open web pages in the system browser. The
 * navigation methods pass straight through to the page's Navigation, so callers holding the page
 * as INavigationModal can push and pop pages. Handlers cast BindingContext back to
 * RegisterViewModel, so it must keep that type.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Xamarin.Essentials;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterView : BaseContentPage, INavigationModal, INavigationSmallDialog
    {
        public RegisterView()
        {
            InitializeComponent();
            // Leaves 60 units of screen height outside the layout; with ScreenHeight 800 the
            // request is 740.
            thislayout.HeightRequest = App.ScreenHeight-60; 
            this.BindingContext = new RegisterViewModel();
         

            if (Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        /// <summary>
        /// Runs Test_Command with true, the same call that label_试用_Tapped makes.
        /// </summary>
        void Switch_RegisterOrLogin(System.Object sender, System.EventArgs e)
        {
            ((RegisterViewModel)this.BindingContext).Test_Command.Execute(true);
        }

        async void label_试用_Tapped(object sender, System.EventArgs e)
        {
            ((RegisterViewModel)this.BindingContext).Test_Command.Execute(true);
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

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Reads the masking state before flipping it, so the image chosen here matches the new
            // state: a masked entry becomes visible and gets zhengyanblue.png.
            if (Entry_密码.IsPassword)
            {
                image_eye.Source = "zhengyanblue.png";
            }
            else
            {
                image_eye.Source = "biyanblue.png";
            }
            Entry_密码.IsPassword = !Entry_密码.IsPassword;
        }

        void Switch_Service_Clicked(System.Object sender, System.EventArgs e)
        {
            ((RegisterViewModel)this.BindingContext).SwitchService_Command.Execute(null);
        }

        void TapGestureRecognizer_Tapped_1(System.Object sender, System.EventArgs e)
        {
            // Turns a tap on another element into focus on Picker_选择服务器.
            Picker_选择服务器.Focus();
        }
        public void ShowSmallDialog(ContentView contentView)
        {
            
        }

        public void CloseSmallDialog()
        {
        
        }

        public bool IsVisibleDialog()
        {
            // Reports in every case that no small dialog is visible.
            return false;
        }

        async void Click_隐私政策(System.Object sender, System.EventArgs e)
        {
            
            // SystemPreferred lets the platform show the page in its in-app browser where one is
            // available.
            await Xamarin.Essentials.Browser.OpenAsync("https://service.stockapp.example/apple/SGxieyi.html", BrowserLaunchMode.SystemPreferred);
}

        async void Click_用户协议(System.Object sender, System.EventArgs e)
        {
            await Xamarin.Essentials.Browser.OpenAsync("https://service.stockapp.example/apple/fuwuxieyi.html", BrowserLaunchMode.SystemPreferred);
        }

        void TapGestureRecognizer_Tapped_2(System.Object sender, System.EventArgs e)
        {
        }
    }
}
