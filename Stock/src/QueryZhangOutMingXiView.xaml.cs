/*
 * Code-behind for a query page that ties a collapsible search panel, two date pickers and a picker
 * to commands on the bound QueryZhangOutMingXiViewModel. OnAppearing sets the default dates,
 * attaches the date handlers, subscribes to a message that toggles the panel, and attaches the
 * picker handler after a 500 ms delay. OnDisappearing detaches each of these, so repeated
 * appearances do not stack handlers. Date changes and the search button run RefreshPiao_Command
 * with false, while scrolling to the last list item runs it with true.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QueryZhangOutMingXiView : BaseContentPage
    {
        /// <summary>
        /// Tracks whether SearchLayout is expanded (row 1 spanning two rows) or collapsed (row 2,
        /// one row), and is kept in step by the toggle and close methods.
        /// </summary>
        public bool isShow = false;
		public QueryZhangOutMingXiView ()
		{
			InitializeComponent ();
        }
        void listViewTest_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            // Clearing the selection raises this handler again with a null item, which the check
            // above returns on.
            ZhangOutListView.SelectedItem = null;
        }
        #region view显示  Appearing  Disappearing
        protected override void OnAppearing()
        {
            //绑定命令
            QueryZhangOutMingXiViewModel vm = (QueryZhangOutMingXiViewModel)this.BindingContext;
            vm.TitleView = this.TopTitleBtnView;
            //初始化条件 日期控件
            vm.开始日期 = DateTime.Now.Date.AddDays(-1);
            vm.结束日期 = DateTime.Now.Date;
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;

            // The view model can open or close the search panel by sending this message.
            MessagingCenter.Subscribe<QueryZhangOutMingXiViewModel>(this, "OpenOrCloseLayoutZhangOut", (sender) =>
            {
                OpenOrCloseSearch_Click(null, null);

            });

            // During the 500 ms delay before this handler is attached, selection changes do not
            // run Switch时间单位_Command.
            new Task(() =>
            {
                Thread.Sleep(500);
                Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
            }).Start();
        }
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<QueryZhangOutMingXiViewModel>(this, "OpenOrCloseLayoutZhangOut");
            dp_开始日期.DateSelected -= DatePicker_DateSelected;
            dp_结束日期.DateSelected -= DatePicker_DateSelected;
            Picker_时间单位.SelectedIndexChanged -= Picker_时间单位_SelectedIndexChanged;
            base.OnDisappearing();
        }
        #endregion

        void ListView_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            QueryZhangOutMingXiViewModel vm = (QueryZhangOutMingXiViewModel)this.BindingContext;
            #region 加载更多
            // More rows load only when the appearing item is the last one and the list holds at
            // least a page length. For example, with 页长 20, a list of 20 items triggers it, but a
            // list of 15 does not.
            if (vm.zhangOutQueries != null && vm.zhangOutQueries.Last() == e.Item && vm.zhangOutQueries.Count >= global_Set.Instance.页长)
                vm.RefreshPiao_Command.Execute(true);
            #endregion
        }
        #region 搜索框显示 FilterBar
        void CloseSearchLayout(System.Object sender, System.EventArgs e)
        {
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }
        void OpenOrCloseSearch_Click(System.Object sender, System.EventArgs e)
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 2);
                Grid.SetRowSpan(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 1);
                Grid.SetRowSpan(SearchLayout, 2);
                isShow = true;
            }
        }
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }
        void Button_Clicked(object sender, EventArgs e)
        {
            //查询
            QueryZhangOutMingXiViewModel vm = (QueryZhangOutMingXiViewModel)this.BindingContext;
            // The query runs before the panel collapses.
            vm.RefreshPiao_Command.Execute(false);
            //关掉
            CloseSearchLayout(null, null);
        }
        #endregion
        void DatePicker_DateSelected(object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            QueryZhangOutMingXiViewModel vm = (QueryZhangOutMingXiViewModel)this.BindingContext;
            vm.RefreshPiao_Command.Execute(false);
        }
        void Picker_时间单位选择(System.Object sender, System.EventArgs e)
        {
            Picker_时间单位.Focus();
        }

        void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            QueryZhangOutMingXiViewModel vm = (QueryZhangOutMingXiViewModel)this.BindingContext;
            vm.Switch时间单位_Command.Execute(false);
        }
    }
}
