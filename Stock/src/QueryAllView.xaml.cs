/*
 * Code-behind for a page that shows one of four lists (商品, 客户, 供应商, 功能) at a time and passes user
 * actions to the QueryAllViewModel held in BindingContext. Tapping a tab shows its layout, hides
 * the other three, recolours the underlines and tells the view model which QueryAllType is now
 * active. The Query button refreshes whichever list is visible. Tapping a row passes the item to
 * the view model and clears the selection. When the last row of the goods, customer or supplier
 * list scrolls into view, that list is refreshed with true. Which layout is visible is the only
 * record of the active tab that this page keeps.
 */
using Business;
using Frame;
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryAllView : BaseContentPage
    {
        public QueryAllView()
        {
            InitializeComponent();
            // The layout height is the screen height minus 60; for example, a screen height of 700
            // gives 640.
            ThisLayout.HeightRequest = App.ScreenHeight - 60;
        }
        /// <summary>
        /// Each tab handler shows exactly one layout and colours only its line red, so the in-order
        /// visibility checks in Query_Clicked always find a single active list.
        /// </summary>
        private void Btn商品_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = true;
            Line_商品.Color = Color.Red;
            客户_Layout.IsVisible = false;
            Line_客户.Color = Color.White;
            供应商_Layout.IsVisible = false;
            Line_供应商.Color = Color.White;
            功能_Layout.IsVisible = false;
            Line_功能.Color = Color.White;
            // The view model must already be set as BindingContext before any tab is tapped,
            // because the result of the cast is used without a check.
            var vm = BindingContext as QueryAllViewModel;
            vm.SwitchType_Command.Execute(QueryAllType.Goods);
        }

        private void Btn客户_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            Line_商品.Color = Color.White;
            客户_Layout.IsVisible = true;
            Line_客户.Color = Color.Red;
            供应商_Layout.IsVisible = false;
            Line_供应商.Color = Color.White;
            功能_Layout.IsVisible = false;
            Line_功能.Color = Color.White;
            var vm = BindingContext as QueryAllViewModel;
            vm.SwitchType_Command.Execute(QueryAllType.Customer);
        }

        private void Btn供应商_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            Line_商品.Color = Color.White;
            客户_Layout.IsVisible = false;
            Line_客户.Color = Color.White;
            供应商_Layout.IsVisible = true;
            Line_供应商.Color = Color.Red;
            功能_Layout.IsVisible = false;
            Line_功能.Color = Color.White;
            var vm = BindingContext as QueryAllViewModel;
            vm.SwitchType_Command.Execute(QueryAllType.Supplier);
        }

        private void Btn功能_Tapped(object sender, EventArgs e)
        {
            商品_Layout.IsVisible = false;
            Line_商品.Color = Color.White;
            客户_Layout.IsVisible = false;
            Line_客户.Color = Color.White;
            供应商_Layout.IsVisible = false;
            Line_供应商.Color = Color.White;
            功能_Layout.IsVisible = true;
            Line_功能.Color = Color.Red;
            var vm = BindingContext as QueryAllViewModel;
            vm.SwitchType_Command.Execute(QueryAllType.Buttons);
        }

        private void Query_Clicked(object sender, EventArgs e)
        {
            var vm = BindingContext as QueryAllViewModel;
            // Visibility is checked in tab order, and the first visible layout decides which
            // refresh runs. If no layout is visible, nothing is refreshed. Refreshes started here
            // pass false, whereas the ItemAppearing handlers pass true.
            if (商品_Layout.IsVisible)
            {
                vm.Refresh商品_Command.Execute(false);
            }
            else if (客户_Layout.IsVisible)
            {
                vm.Refresh顾客_Command.Execute(false);
            }
            else if (供应商_Layout.IsVisible)
            {
                vm.Refresh供应商_Command.Execute(false);
            }
            else if (功能_Layout.IsVisible)
            {
                vm.Refresh功能_Command.Execute(false);
            }
        }

        private void 商品_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var vm = BindingContext as QueryAllViewModel;
            vm.Select商品_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again. It also raises
            // ItemSelected once more with a null SelectedItem, so the select command also receives
            // null.
            商品_Layout.SelectedItem = null;
        }

        private void 顾客_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var vm = BindingContext as QueryAllViewModel;
            vm.Select顾客_Command.Execute(e.SelectedItem);
            客户_Layout.SelectedItem = null;
        }

        private void 供应商_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var vm = BindingContext as QueryAllViewModel;
            vm.Select供应商_Command.Execute(e.SelectedItem);
            供应商_Layout.SelectedItem = null;
        }

        private void 功能_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var vm = BindingContext as QueryAllViewModel;
            vm.Select功能_Command.Execute(e.SelectedItem);
            功能_Layout.SelectedItem = null;
        }

        private void Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = BindingContext as QueryAllViewModel;
            // The appearing item is compared with the last element of GoodsQueries, so the refresh
            // runs only when the final row comes into view. The null check keeps Last() from being
            // called before any data has loaded.
            if (vm.GoodsQueries != null && vm.GoodsQueries.Last() == e.Item)
                vm.Refresh商品_Command.Execute(true);
        }

        private void Customer_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = BindingContext as QueryAllViewModel;
            if (vm.CustomersQueries != null && vm.CustomersQueries.Last() == e.Item)
                vm.Refresh顾客_Command.Execute(true);
        }

        private void Supplier_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = BindingContext as QueryAllViewModel;
            // This uses the same end-of-list rule as the goods list, applied to Suppliers.
            if (vm.Suppliers != null && vm.Suppliers.Last() == e.Item)
                vm.Refresh供应商_Command.Execute(true);
        }
    }
}
