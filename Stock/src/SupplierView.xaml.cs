/*
 * Page code-behind for SupplierViewModel. It gives the view model the title bar and opens
 * EditSupplier_Command for a chosen row. It runs RefreshSupplier_Command with false on search, and
 * with true when the last loaded row comes into view.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierView : BaseContentPage
    {
        public SupplierView()
        {
            InitializeComponent();
        }

        SupplierViewModel vm { get { return BindingContext as SupplierViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.EditSupplier_Command.Execute(e.SelectedItem);
            listView.SelectedItem = null;
        }

        void Search_Clicked(object sender, EventArgs e)
        {
            vm.RefreshSupplier_Command.Execute(false);
        }

        void listView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // 最后一行出现时加载下一页
            if (e.Item == vm.Suppliers[vm.Suppliers.Count - 1])
                vm.RefreshSupplier_Command.Execute(true);
        }
    }
}
