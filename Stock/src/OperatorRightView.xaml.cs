/*
 * Code-behind for the operator-rights page: it loads the XAML and hands the title bar view to any
 * ViewModelBase that becomes its binding context.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorRightView : BaseContentPage
    {
        public OperatorRightView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ViewModelBase vm) vm.TitleView = TopTitleBtnView;
        }
    }
}
