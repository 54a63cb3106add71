/*
 * Goods-class page with a parent-class list and a child-class list. Each non-null selection goes
 * to the view model's matching command. The title button view is handed over once the binding
 * context is an GoodsClassManagerViewModel.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsClassManagerView : BaseContentPage
    {
        public GoodsClassManagerView()
        {
            InitializeComponent();
        }

        GoodsClassManagerViewModel vm { get { return BindingContext as GoodsClassManagerViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as-cast is null while another or no context is bound, so the title view is only
            // set for the matching view model.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        // 选中项留在列表上，作为编辑与确定的对象
        void list_上级分类_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
                vm.SelectedSuperior_Command.Execute(e.SelectedItem);
        }

        void list_下级分类_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The child list follows the same rule: a null selection is skipped, and the item
            // stays selected.
            if (e.SelectedItem != null)
                vm.SelectedChildren_Command.Execute(e.SelectedItem);
        }
    }
}
