/*
 * Code-behind for the customer list page bound to a CustomerViewModel, forwarding the user's
 * actions to the view model's commands. Search text becomes the view model's keyword and triggers
 * a refresh, and the refresh command also runs with true as the list nears its end. A customer tap
 * runs the edit command. When the binding context changes, the page hands its title view to the
 * view model. The filter panel is shown or hidden by moving it between grid rows, and its button
 * runs a refresh and then toggles the panel.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView : BaseContentPage
    {
        public CustomerView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            DeleteEntryText_Click(null, null);
            // The row template comes from loadDataTemplate in code rather than from the XAML.
            Customer_listView.ItemTemplate = loadDataTemplate();
        }

        /// <summary>
        /// Null whenever BindingContext is not a CustomerViewModel; only SearCh_Completed and
        /// OnBindingContextChanged check for that.
        /// </summary>
        CustomerViewModel vm { get { return BindingContext as CustomerViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }



        /// <summary>  搜索框  </summary>
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Task.Run(async () =>
            {
                await Task.Delay(500);
                // Runs on the thread pool thread from Task.Run, so the entry's text and the
                // command are accessed there and not on the UI thread.
                SearCh_Completed(null, null);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// 执行关键字查询
        /// </summary>
        async void SearCh_Completed(object sender, EventArgs e)
        {
            if (vm == null) return;
            // The keyword is stored before the refresh so the query uses it; searches pass false,
            // while the item-appearing handler passes true.
            vm.搜索关键词 = SearchEntry.Text;
            vm.RefreshCustomers_Command.Execute(false);
        }

        /// <summary>  清除搜索框文本  </summary>
        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            SearchEntry.Text = "";
        }

        /// <summary>  显示或隐藏筛选区域  </summary>
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if (SearchGrid.IsVisible)
            {
                SearchGrid.IsVisible = false;
                // Row 1 of the grid has no height: the filter panel hides there and shows over the
                // list in row 0.
                Grid.SetRow(SearchLayout, 1);
            }
            else
            {
                SearchGrid.IsVisible = true;
                Grid.SetRow(SearchLayout, 0);
            }
        }

        /// <summary>  点击选择  </summary>
        async void Customer_listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.EditCustomer_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same customer be tapped again; the resulting null
            // selection event is ignored by the check above.
            Customer_listView.SelectedItem = null;
        }

        private async void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // With 30 customers loaded, the item at index 26 triggers Execute(true), each time
            // that row appears.
            if (e.ItemIndex == vm.CustomersQueries.Count - 4)
            {
                vm.RefreshCustomers_Command.Execute(true);
            }
        }

        /// <summary>
        /// Tapping the label focuses the picker so its choice list opens.
        /// </summary>
        void Picker_顾客类型Tapped(object sender, EventArgs e) { picker_顾客类型.Focus(); }

        void Picker_所属区域Tapped(object sender, EventArgs e) { picker_所属区域.Focus(); }

        void Button_Clicked(object sender, EventArgs e)
        {
            vm.RefreshCustomers_Command.Execute(false);
            // After applying the filters, the panel is toggled; since its button sits on the
            // panel, this normally hides it.
            TapGestureRecognizer_Tapped_1(null, null);
        }
    }
}
