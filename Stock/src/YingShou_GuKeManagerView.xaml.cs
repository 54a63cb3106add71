/*
 * Code-behind for a customer list page with a slide-in search panel and page-by-page loading. A
 * view model message or the search button toggles the panel, which is shown or hidden by moving it
 * between grid rows, with isShow tracking which row it is in. Scrolling to the last item and
 * running a search both go through the view model's refresh command, with different arguments.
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
    public partial class YingShou_GuKeManagerView : BaseContentPage
    {
        /// <summary>
        /// True while SearchLayout sits in grid row 0 (shown); row 1 means hidden.
        /// </summary>
        bool isShow = false;
        public YingShou_GuKeManagerView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
            // Because the handler toggles, a second "SearchCond" message closes a panel that is
            // already open.
            MessagingCenter.Subscribe<YingShou_GuKeManagerViewModel>(this, "SearchCond", async (sender) =>
            {
                //弹出搜索选项
                OpenOrCloseSearch_Click(null, null);
            });
        }
        protected override void OnAppearing()
        {
            ((YingShou_GuKeManagerViewModel)BindingContext).TitleView = TopTitleBtnView;

            this.myListView.ItemAppearing += ListView_ItemAppearing;
        }
        void myListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null, and this return
            // stops the command from running twice.
            if (e.SelectedItem == null) return;
            ((YingShou_GuKeManagerViewModel)BindingContext).SelectCustomer_Command.Execute(e.SelectedItem);
            // Resetting the selection lets the same customer be tapped again.
            myListView.SelectedItem = null;
        }
        void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }

        void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 0);
                isShow = true;
            }
        }
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }
        void Image_运算符_Tapped(object sender, EventArgs e)
        {
            Picker_运算符.Focus();
        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (YingShou_GuKeManagerViewModel)BindingContext;
            // A further page is requested only once at least one full page is loaded: with a page
            // length of 20, 15 loaded items never trigger it.
            if (viewModel.customers != null && viewModel.customers.Last() == e.Item)
            {
                //如果最后一项有数据就加载下一页
                if (viewModel.customers.Count >= global_Set.Instance.页长)
                {
                    viewModel.RefreshCustomer_Command.Execute(true);
                }
            }
        }

        private void btn_查询_Clicked(object sender, EventArgs e)
        {
            YingShou_GuKeManagerViewModel viewModel = (YingShou_GuKeManagerViewModel)this.BindingContext;
            if (viewModel.customers != null)
            {
                var count = viewModel.customers.Count;
            }

            // A new search passes false, whereas loading on scroll passes true, and then the panel
            // is closed.
            viewModel.RefreshCustomer_Command.Execute(false);

            CloseSearchLayout(null, null);
        }
    }
}
