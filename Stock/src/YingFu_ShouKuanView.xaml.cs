/*
 * Page code-behind that gives the bound view model the title bar on each appearance. On every text
 * change in an amount field it calls refreshHeJi on YingFu_ShouKuanViewModel.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_ShouKuanView : BaseContentPage
    {
        public YingFu_ShouKuanView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ViewModelBase)BindingContext).TitleView = TopTitleBtnView;
        }

        // 改了一张票的付款额或优惠额：重算合计
        void Amount_Changed(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            ((YingFu_ShouKuanViewModel)BindingContext).refreshHeJi();
        }
    }
}
