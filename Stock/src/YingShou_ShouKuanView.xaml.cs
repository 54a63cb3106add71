/*
 * Page code-behind that gives the bound view model the title bar each time the page appears. On
 * every text change in an amount field it calls refreshHeJi on YingShou_ShouKuanViewModel.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_ShouKuanView : BaseContentPage
    {
        public YingShou_ShouKuanView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ViewModelBase)BindingContext).TitleView = TopTitleBtnView;
        }

        // 改了一张票的收款额或优惠额：重算合计
        void Amount_Changed(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            ((YingShou_ShouKuanViewModel)BindingContext).refreshHeJi();
        }
    }
}
