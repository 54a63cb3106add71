/*
 * Page code-behind whose only work is to hand TopTitleBtnView to the bound view model each time
 * the page appears; any ViewModelBase is accepted.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_PiaoManagerView : BaseContentPage
    {
        public YingFu_PiaoManagerView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ViewModelBase)BindingContext).TitleView = TopTitleBtnView;
        }
    }
}
