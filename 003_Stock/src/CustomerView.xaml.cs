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
        /// <summary>
        /// Code-behind for the customer list page; searching, paging and opening orders go through
        /// App.Instance.CustomerViewHttp.
        /// </summary>
        public CustomerView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Clearing the entry raises TextChanged, so the page starts with one keyword search on
            // an empty string.
            DeleteEntryText_Click(null, null);
        }



        /// <summary>  搜索框  </summary>
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke starts its own delayed search and none is cancelled, so fast typing
            // sends one request per change.
            Task.Run(async () =>
            {
                await Task.Delay(500);
                // Runs on a pool thread, so SearchEntry.Text is read off the UI thread.
                SearCh_Completed(null, null);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// 执行关键字查询
        /// </summary>
        async void SearCh_Completed(object sender, EventArgs e)
        {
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
                // Row 1 of the grid holds the filter panel; "0" collapses it and "*" gives it
                // space.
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
            // Only NodeDataModel rows open an order page; any other selection is ignored.
            if (!(e.SelectedItem is NodeDataModel nodeDataModel)) return;
            if (!(Customer_listView.ItemsSource is ObservableCollection<NodeDataModel> customerLists)) return;

            await AppOrderModuleManage.OpenOrderPageByCustomer(nodeDataModel);
        }

        private async void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Loads more when the fourth row from the end appears; with 20 rows that is index 16.
            if (e.ItemIndex == App.Instance.CustomerViewHttp.CustomersQueries.Count - 4)
            {
                // GetStockCoreEnd gates paging so a scroll does not start a second load while one
                // is running.
                if (App.Instance.CustomerViewHttp.GetStockCoreEnd)
                {
                    await App.Instance.CustomerViewHttp.LoadMoreCommand_Command();
                }
            }
        }
    }
}
