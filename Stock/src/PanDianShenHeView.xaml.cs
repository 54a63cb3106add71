/*
 * Stock-count review page; its code only loads the XAML and gives the title bar view to a
 * ViewModelBase binding context.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 盘点审核：有差异的商品
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanDianShenHeView : BaseContentPage
    {
        public PanDianShenHeView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ViewModelBase vm)
                vm.TitleView = TopTitleBtnView;
        }
    }
}
