/*
 * Code-behind for a query page of outgoing orders that passes its work to
 * QueryPiaoOutOrderViewModel, which must be the BindingContext because every handler casts to it.
 * On the first appearance it sets a one-day date range and wires up the list, date-picker and
 * messaging handlers; later appearances return early. Reaching the last row, picking a date or
 * pressing the search button each run RefreshPiao_Command, with true only for the scroll case. The
 * isShow flag tracks whether the search panel is expanded, and the view model can toggle the panel
 * through a message.
 */
using Business;
using Frame;
using Stock;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutOrderView : BaseContentPage
    {
        public QueryPiaoOutOrderView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// True while SearchLayout is expanded over grid rows 1 and 2; OpenOrCloseSearch_Click
        /// reads it, and both OpenOrCloseSearch_Click and CloseSearchLayout set it.
        /// </summary>
        bool isShow = false;
        protected override void OnAppearing()
        {
            //在打开页面的时候
            //如果开始时间已经被赋值了日期就不必再赋值
            //重复赋值可能会发生卡顿现象
            if (((QueryPiaoOutOrderViewModel)this.BindingContext).开始日期 != new DateTime(1900, 01, 1))
                return;
            ((QueryPiaoOutOrderViewModel)BindingContext).TitleView = TopTitleBtnView;
            ((QueryPiaoOutOrderViewModel)BindingContext).开始日期 = DateTime.Now.Date.AddDays(-1);
            ((QueryPiaoOutOrderViewModel)BindingContext).结束日期 = DateTime.Now.Date;
            ((QueryPiaoOutOrderViewModel)BindingContext).TitleView = TopTitleBtnView;

            // These subscriptions come after the 开始日期 check, so later calls to OnAppearing return
            // before reaching them once 开始日期 is no longer 1900-01-01.
            myListView.ItemAppearing += ListView_ItemAppearing;
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;

            // Lets the view model open or close the search panel by sending this message; the
            // sender argument is not used.
            MessagingCenter.Subscribe<QueryPiaoOutOrderViewModel>(this, "OpenOrCloseLayoutPiaoOutOrder", async (sender) =>
            {
                OpenOrCloseSearch_Click(null, null);
            });

            // The handler is attached from a background task after 500 ms, so index changes made
            // before then do not run Switch时间单位_Command.
            Task task = new Task(() =>
            {
                //避免与开始日期的SelectedIndexChanged冲突
                Thread.Sleep(500);
                Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
            });
            task.Start();
        }
        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with a null item, and
            // this check ends that second call.
            if (e.SelectedItem == null)
                return;
            //打开详情页
            ((QueryPiaoOutOrderViewModel)BindingContext).QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again.
            myListView.SelectedItem = null;
        }
        #region 测试滑动自动刷新
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (QueryPiaoOutOrderViewModel)this.BindingContext;

            // For example, with 页长 of 20 and 20 rows loaded, the 20th row appearing runs the
            // refresh with true; with 15 rows the list is shorter than one page and nothing more
            // is requested.
            if (viewModel.PiaoOutQueries != null &&
                viewModel.PiaoOutQueries.Last() == e.Item && viewModel.PiaoOutQueries.Count >= global_Set.Instance.页长)
            {
                viewModel.RefreshPiao_Command.Execute(true);
            }
        }
        #endregion
        private void MenuItem_CustomColumn_Clicked(object sender, EventArgs e)
        {
            ((QueryPiaoOutOrderViewModel)BindingContext).RefreshCustomColumn_Command.Execute(null);
        }
        private void CloseSearchLayout(object sender, EventArgs e)
        {
            // Collapsed state: the panel occupies only row 2.
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);

            isShow = false;
        }
        private void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 2);
                Grid.SetRowSpan(SearchLayout, 1);

                isShow = false;
            }
            else
            {
                // Expanded state: the panel starts at row 1 and spans two rows, covering more of
                // the grid.
                Grid.SetRow(SearchLayout, 1);
                Grid.SetRowSpan(SearchLayout, 2);
                isShow = true;
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            var viewModel = (QueryPiaoOutOrderViewModel)this.BindingContext;
            if (viewModel.PiaoOutQueries != null)
            {
                var 长度 = viewModel.PiaoOutQueries.Count;
            }

            ((QueryPiaoOutOrderViewModel)BindingContext).RefreshPiao_Command.Execute(false);
            // Running a search always collapses the panel, whatever its previous state.
            CloseSearchLayout(null, null);
        }
        private void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            // Tapping the area around a picker opens it by giving it focus; the two handlers below
            // do the same for their own pickers.
            Picker_仓库选择.Focus();
        }
        private void Picker_票状态选择Tapped(object sender, EventArgs e)
        {
            Picker_票状态选择.Focus();
        }
        private void Picker_时间单位选择(object sender, EventArgs e)
        {
            Picker_时间单位.Focus();
        }
        private void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((QueryPiaoOutOrderViewModel)BindingContext).Switch时间单位_Command.Execute(false);
        }
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var viewModel = (QueryPiaoOutOrderViewModel)this.BindingContext;
            if (viewModel.PiaoOutQueries != null)
            {
                var 长度 = viewModel.PiaoOutQueries.Count;
            }
            // A new date in either picker runs the query again with false, the same as the search
            // button.
            viewModel.RefreshPiao_Command.Execute(false);
        }
    }
}
