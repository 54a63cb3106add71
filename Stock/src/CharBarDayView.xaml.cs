/*
 * Code-behind that, once its view model is bound, hands it the title bar and reruns
 * RefreshData_Command whenever the view model reports a change to 日期.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CharBarDayView : BaseContentPage
    {
        public CharBarDayView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null context or one of any other type is ignored.
            if (!(BindingContext is CharBarDayViewModel vm))
                return;
            vm.TitleView = TopTitleBtnView;
            // 日期（打开时或选了新日期）一变就重新统计
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "日期")
                    vm.RefreshData_Command.Execute(null);
            };
        }
    }
}
