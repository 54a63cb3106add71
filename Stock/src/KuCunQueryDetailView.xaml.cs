/*
 * Stock detail page code-behind. When the binding context becomes a KuCunQueryDetailViewModel,
 * that view model receives the title button view. Each tapped row goes to SeeXlh_Command, and then
 * the selection is cleared.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 库存详情：一个商品在各仓库、批次的库存；点一行看它的序列号
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KuCunQueryDetailView : BaseContentPage
    {
        public KuCunQueryDetailView()
        {
            InitializeComponent();
        }

        KuCunQueryDetailViewModel vm { get { return BindingContext as KuCunQueryDetailViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as-cast is null while no matching view model is bound, so the title view is only
            // assigned once one is.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            vm.SeeXlh_Command.Execute(e.SelectedItem);
            // Clearing lets the same row be tapped again. The null event this raises returns early
            // above.
            listview.SelectedItem = null;
        }
    }
}
