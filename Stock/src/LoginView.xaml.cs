namespace Stock {
    using Frame;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    /// <summary>
    /// 登录界面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : BaseContentPage, INavigationModal {
        
        public LoginView() {
            this.InitializeComponent();

            // 解决iOS右滑与返回键冲突
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Hiding the navigation bar removes the bar's back button; the existing comment
                // ties this to the swipe-back conflict on iOS only.
                NavigationPage.SetHasNavigationBar(this, false);
            }
            // Set after InitializeComponent so the XAML bindings resolve against this view model;
            // the tap handlers cast BindingContext to LoginViewModel and would throw if it were
            // replaced with another type.
            this.BindingContext = new LoginViewModel();
        }

        /// <summary>
        /// Switches the card number.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ((LoginViewModel)this.BindingContext).SwitchCardNumber_Command.Execute(null);
        }

        /// <summary>
        /// Switches the name of the database.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            ((LoginViewModel)this.BindingContext).SwitchDatabaseName_Command.Execute(null);
        }

        /// <summary>
        /// selectOper的点击事件
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void operDropDown_Click(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list, so the dropdown image acts as a second
            // trigger for the same picker.
            operPicker.Focus();
        }

        /// <summary>
        /// Check_ItemClicked
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void Check_Click(object sender, EventArgs e)
        {
            // Tapping the label area toggles the box; the two-way binding then carries the new
            // value to Is_记住密码.
            Check_记住密码.Checked = !Check_记住密码.Checked;
        }

        /// <summary>
        /// PushModalAsync
        /// </summary>
        /// <returns>The modal async.</returns>
        /// <param name="page">Page.</param>
        /// <param name="is_执行页面动画">If set to <c>true</c> animated.</param>
        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            // These navigation members satisfy INavigationModal, letting callers navigate without
            // holding the page's Navigation directly.
            await Navigation.PushModalAsync(page, is_执行页面动画);
        }

        /// <summary>
        /// PushAsync
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="page">Page.</param>
        /// <param name="is_执行页面动画">If set to <c>true</c> animated.</param>
        public async Task PushAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushAsync(page, is_执行页面动画);
        }

        /// <summary>
        /// PopModalAsync
        /// </summary>
        /// <returns>The modal async.</returns>
        /// <param name="is_执行页面动画">If set to <c>true</c> animated.</param>
        public async Task PopModalAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopModalAsync(is_执行页面动画);
        }

        /// <summary>
        /// PopAsync
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="is_执行页面动画">If set to <c>true</c> animated.</param>
        public async Task PopAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopAsync(is_执行页面动画);
        }
        
        /// <summary>
        /// Fires both on a user pick and when the bound NowOperator changes the selection, so the
        /// switch command runs for either path.
        /// </summary>
        void OperPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((LoginViewModel)this.BindingContext).SwitchOperator_Command.Execute(null);
        }
    }
}
