/*
 * Code-behind for a page that lists orders, filters them by date range and pickers, and loads them
 * in pages. On its first appearance it sets a default date range, attaches the list, date-picker
 * and picker handlers, and subscribes to a view-model message that toggles the filter panel. A
 * date change or the panel's button calls RefreshPiao_Command with false, and reaching the last
 * row calls it with true. The filter panel is shown or hidden by moving SearchLayout between grid
 * rows, and isShow records which state it is in.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;


namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangOutOrderView : BaseContentPage
    {
        /// <summary>
        /// True while SearchLayout spans rows 1 and 2 (open). False while it sits in row 2 only
        /// (closed). Both toggling methods must keep this in step with the layout.
        /// </summary>
        bool isShow = false;

        public QueryZhangOutOrderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A 开始日期 of 1900-01-01 marks the page as not yet set up. After the first run sets it to
        /// yesterday, later appearances return early, so handlers and the subscription are attached
        /// only once.
        /// </summary>
        protected override void OnAppearing()
        {
            //若已加载过
            if (((QueryZhangOutOrderViewModel)BindingContext).开始日期 != new DateTime(1900, 1, 1))
                return;
            ((QueryZhangOutOrderViewModel)BindingContext).TitleView = TopTitleBtnView;

            //默认值
            ((QueryZhangOutOrderViewModel)BindingContext).开始日期 = DateTime.Now.Date.AddDays(-1);
            ((QueryZhangOutOrderViewModel)BindingContext).结束日期 = DateTime.Now.Date;

            ((QueryZhangOutOrderViewModel)BindingContext).TitleView = TopTitleBtnView;

            ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;


            MessagingCenter.Subscribe<QueryZhangOutOrderViewModel>(this, "OpenOrCloseLayoutZhangOutOrder",
z =>
                {
                    //打开筛选菜单
                    OpenOrCloseSearch_Click(null, null);
                }
            );
            // Attaching this handler only after a 500 ms delay means index changes raised before
            // then do not run Switch时间单位_Command.
            new Task(() =>
            {
                System.Threading.Thread.Sleep(500);
                Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
            }).Start();
        }

        //最后一行出现
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            QueryZhangOutOrderViewModel viewModel = (QueryZhangOutOrderViewModel)BindingContext;
            // Another page is requested only when the appearing item is the last one and the list
            // holds at least 页长 items. With 页长 20 and only 15 rows loaded, nothing more is
            // fetched.
            if (viewModel.zhangOutQueries != null && viewModel.zhangOutQueries.Last() == e.Item && viewModel.zhangOutQueries.Count >= global_Set.Instance.页长)
            {
                viewModel.RefreshPiao_Command.Execute(true);
            }
        }
        //关闭筛选页面
        void CloseSearchLayout(object sender, EventArgs e)
        {
            SearchLayout.SetValue(Grid.RowProperty, 2);
            SearchLayout.SetValue(Grid.RowSpanProperty, 1);
            isShow = false;
        }

        void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((QueryZhangOutOrderViewModel)BindingContext).QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again, since ItemSelected fires
            // only when the selection changes.
            ZhangOutListView.SelectedItem = null;
        }
        //选择筛选
        void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (isShow)
            {
                SearchLayout.SetValue(Grid.RowProperty, 2);
                SearchLayout.SetValue(Grid.RowSpanProperty, 1);
                isShow = false;
            }
            else
            {
                SearchLayout.SetValue(Grid.RowProperty, 1);
                SearchLayout.SetValue(Grid.RowSpanProperty, 2);
                isShow = true;
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Passes false, unlike the true used when the last row appears, then hides the filter
        /// panel.
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            QueryZhangOutOrderViewModel viewModel = (QueryZhangOutOrderViewModel)BindingContext;
            viewModel.RefreshPiao_Command.Execute(false);
            CloseSearchLayout(null, null);
        }

        /// <summary>
        /// Tapping the surrounding element moves focus to the picker so it can be chosen from.
        /// </summary>
        void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            Picker_仓库选择.Focus();
        }
        void Picker_票状态选择Tapped(object sender, EventArgs e)
        {
            Picker_票状态选择.Focus();
        }

        void Picker_时间单位选择(object sender, EventArgs e)
        {
            Picker_时间单位.Focus();
        }

        void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((QueryZhangOutOrderViewModel)BindingContext).Switch时间单位_Command.Execute(false);
        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            QueryZhangOutOrderViewModel viewModel = (QueryZhangOutOrderViewModel)BindingContext;
            viewModel.RefreshPiao_Command.Execute(false);
        }
    }
}
