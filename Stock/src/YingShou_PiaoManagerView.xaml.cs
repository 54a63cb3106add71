/*
 * Page code-behind that, each time the page appears, passes TopTitleBtnView to whatever
 * ViewModelBase is bound.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_PiaoManagerView : BaseContentPage
    {
        public YingShou_PiaoManagerView()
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
