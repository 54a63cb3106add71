/*
 * Detail page code-behind: it loads the compiled XAML, and whenever the binding context is a
 * ViewModelBase it gives that model the page's title bar view.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutOrderDetailView : BaseContentPage
    {
        public QueryPiaoOutOrderDetailView()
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
