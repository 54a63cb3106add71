/*
 * Code-behind for a Xamarin.Forms page that lists query results from a QueryZhangInMingXiViewModel
 * and holds a collapsible search panel. On first appearance it sets the view model's date range to
 * yesterday through today and wires the date and time-unit pickers to the view model's commands.
 * It also subscribes to a MessagingCenter message that toggles the search panel, and it
 * unsubscribes when the page disappears. Scrolling to the last row loads more rows, and the search
 * panel is opened or closed by moving it between grid rows, with isShow tracking its state.
 */
using Business;
using Frame;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInMingXiView : BaseContentPage
    {
        // 标记搜索层是否显示
        public bool isShow = false;
        public QueryZhangInMingXiView()
        {
            InitializeComponent();
        }
        void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ZhangInListView.SelectedItem = null;
        }
        protected override void OnAppearing()         {
            // A start date of 1900-01-01 marks a view model that has not been set up yet. Because
            // this block then changes 开始日期, it runs only once per view model.
            if ((BindingContext as QueryZhangInMingXiViewModel).开始日期 == new DateTime(1900, 1, 1))
            {
                var m = BindingContext as QueryZhangInMingXiViewModel;
                m.TitleView = TopTitleBtnView;

                // A page opened on 15 March gets a range from 14 March 00:00 to 15 March 00:00.
                m.开始日期 = DateTime.Now.Date.AddDays(-1);
                m.结束日期 = DateTime.Now.Date;
                // The dates are assigned before these handlers are attached, so the assignments
                // above do not call DatePicker_DateSelected.
                dp_开始日期.DateSelected += DatePicker_DateSelected;
                dp_结束日期.DateSelected += DatePicker_DateSelected;

                new Task(() =>
                {
                    // The handler is attached after a 500 ms delay on a background task, so index
                    // changes in that first half second do not run Switch时间单位_Command.
                    Thread.Sleep(500);
                    Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged; ;
                }).Start();
            }
            // The subscription is added on every appearance and removed in OnDisappearing, so each
            // message toggles the panel once.
            MessagingCenter.Subscribe<QueryZhangInMingXiViewModel>(this, "OpenOrCloseLayoutZhangIn", (sender) =>
            {
                OpenOrCloseSearch_Click(null, null);
            });
        }
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<QueryZhangInMingXiViewModel>(this, "OpenOrCloseLayoutZhangIn");
            base.OnDisappearing();
        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            QueryZhangInMingXiViewModel viewModel = BindingContext as QueryZhangInMingXiViewModel;
            if (viewModel.ZhangInQueries != null)
            {
                if (viewModel.ZhangInQueries.Last() == e.Item)
                {
                    // More rows are requested only when the list holds at least one full page.
                    // With a page length of 20, a list of 20 rows loads more, while 15 rows does
                    // not.
                    if (viewModel.ZhangInQueries.Count >= global_Set.Instance.页长)
                    {
                        viewModel.RefreshPiao_Command.Execute(true);
                    }
                }
            }
        }
        void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }
        void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            // The closed state is row 2 with a span of 1. The open state is row 1 with a span of
            // 2.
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
        /// <summary>
        /// Reloads with the current search values, then collapses the panel.
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            (BindingContext as QueryZhangInMingXiViewModel).RefreshPiao_Command.Execute(false);
            CloseSearchLayout(null, null);
        }
        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var m = BindingContext as QueryZhangInMingXiViewModel;

            m.RefreshPiao_Command.Execute(false);
        }
        void Picker_时间单位选择(object sender, EventArgs e)
        {
            Picker_时间单位.Focus();
        }
        void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            (BindingContext as QueryZhangInMingXiViewModel).Switch时间单位_Command.Execute(false);
        }
    }
}
