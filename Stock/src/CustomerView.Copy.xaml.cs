/*
 * Code-behind for a customer list page that drives a shared HTTP-backed customer query object held
 * by the app instance. Search text is copied into that object's keyword and a fresh query is
 * started, and the list asks it for more rows as the user nears the end. A header tap shows or
 * hides the filter panel and resizes its row through the title view's command. Picking a customer
 * opens an order page for that customer.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Business;
using Frame;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView : BaseContentPage
    {
        public CustomerView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Starts the page with an empty search box.
            DeleteEntryText_Click(null, null);
        }



        /// <summary>  搜索框  </summary>
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Task.Run(async () =>
            {
                // Each text change schedules its own query 500 ms later on a background task, and
                // earlier ones are not cancelled, so a burst of typing runs one query per change.
                await Task.Delay(500);
                SearCh_Completed(null, null);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// 执行关键字查询
        /// </summary>
        async void SearCh_Completed(object sender, EventArgs e)
        {
            // The keyword must be stored before GetStockCore runs, because the call itself only
            // receives an empty string.
            App.Instance.CustomerViewHttp.CustomerskeyWords = SearchEntry.Text;
            await App.Instance.CustomerViewHttp.GetStockCore(string.Empty);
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
                // The title view's row height is set to "0" to collapse the panel's row and to "*"
                // to let it take the remaining space.
                TopTitleBtnView.RowHeight_Command?.Execute("0");
            }
            else
            {
                SearchGrid.IsVisible = true;
                TopTitleBtnView.RowHeight_Command?.Execute("*");
            }
        }

        /// <summary>  点击选择  </summary>
        async void Customer_listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Returns unless the selected item is a NodeDataModel and the list is bound to an
            // ObservableCollection of them.
            if (!(e.SelectedItem is NodeDataModel nodeDataModel)) return;
            if (!(Customer_listView.ItemsSource is ObservableCollection<NodeDataModel> customerLists)) return;

            await AppOrderModuleManage.OpenOrderPageByCustomer(nodeDataModel);
        }

        private async void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Paging starts four rows before the end: with 20 rows loaded, it fires when the item
            // at index 16 appears, and only while GetStockCoreEnd is true.
            if (e.ItemIndex == App.Instance.CustomerViewHttp.CustomersQueries.Count - 4)
            {
                if (App.Instance.CustomerViewHttp.GetStockCoreEnd)
                {
                    await App.Instance.CustomerViewHttp.LoadMoreCommand_Command();
                }
            }
        }
    }
}
