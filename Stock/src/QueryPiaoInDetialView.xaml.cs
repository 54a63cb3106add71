/*
 * Detail page that loads its XAML and hands its title bar view to any ViewModelBase that becomes
 * its binding context.
 */
using Frame;

namespace Stock
{
    public partial class QueryPiaoInDetialView : BaseContentPage
    {
        public QueryPiaoInDetialView()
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
