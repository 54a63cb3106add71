/*
 * Page code-behind that hands TopTitleBtnView to the bound ViewModelBase whenever the page
 * appears.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YuShou_ShouKuanView : BaseContentPage
    {
        public YuShou_ShouKuanView()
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
