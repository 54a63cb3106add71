/*
 * Page code-behind that, on each appearance, sets TopTitleBtnView as the bound ViewModelBase's
 * TitleView.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_ShouKuanJiLuView : BaseContentPage
    {
        public YingShou_ShouKuanJiLuView()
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
