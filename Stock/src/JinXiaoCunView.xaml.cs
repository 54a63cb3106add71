/*
 * Code-behind for a page that forwards its controls' events to the view model's commands, casting
 * BindingContext to JinXiaoCunViewModel each time. When the page appears, it hands TopTitleBtnView
 * to the view model. It then waits 500 ms on a background task before subscribing the time-unit
 * picker and both date pickers, so changes made before then trigger nothing.
 */
#pragma warning disable 1591

namespace Stock {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class JinXiaoCunView : global::Frame.BaseContentPage {

        public JinXiaoCunView() {
            // Height is the screen height minus 60, e.g. 800 gives 740.
            this.HeightRequest = App.ScreenHeight - 60;
            this.InitializeComponent();
        }

        protected override void OnAppearing() {
            ((JinXiaoCunViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
            // Handlers are attached after the delay, not right away.
            new System.Threading.Tasks.Task(() => {
                System.Threading.Thread.Sleep(500);
                this.Picker_时间单位.SelectedIndexChanged += this.Picker_时间单位_SelectedIndexChanged;
                this.dp_开始日期.DateSelected += this.DatePicker_DateSelected;
                this.dp_结束日期.DateSelected += this.DatePicker_DateSelected;
            }).Start();
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e) {
            
        }

        /// <summary>
        /// The button runs the refresh with false, while date changes pass null.
        /// </summary>
        private void Button_Clicked(object sender, System.EventArgs e) {
            ((JinXiaoCunViewModel)this.BindingContext).RefreshData_Command.Execute(false);
        }

        private void Picker_仓库选择Tapped(object sender, System.EventArgs e) {
            // Tapping the surrounding area focuses the picker itself.
            this.Picker_仓库选择.Focus();
        }

        private void Picker_时间单位选择(object sender, System.EventArgs e) {
            this.Picker_时间单位.Focus();
        }
        
        private void DatePicker_DateSelected(object sender, Xamarin.Forms.DateChangedEventArgs e) {
            // 日期选择后查询新数据
            ((JinXiaoCunViewModel)this.BindingContext).RefreshData_Command.Execute(null);
        }
        
        private void Picker_时间单位_SelectedIndexChanged(object sender, System.EventArgs e) {
            ((JinXiaoCunViewModel)this.BindingContext).Switch时间单位_Command.Execute(false);
        }
    }
}
#pragma warning restore 1591
