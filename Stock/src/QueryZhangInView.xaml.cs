/*
 * Code-behind for a Xamarin.Forms query page that passes user actions to the QueryZhangInViewModel
 * held in BindingContext. List taps, scrolling to the last row, search clicks, date changes and
 * time-unit picks each run one of that view model's commands. A search panel moves between grid
 * rows 1 and 2, with isShow tracking which. The view model can also toggle the panel through a
 * MessagingCenter message. The first appearance sets default dates and only then attaches the date
 * and picker handlers.
 */
using Frame;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 张单入库查询视图
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInView : BaseContentPage
    {   
        bool isShow = false;
        public QueryZhangInView()
        {
            InitializeComponent();            
            MessagingCenter.Unsubscribe<QueryZhangInViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryZhangInViewModel>(this, "ScrollTop");
            MessagingCenter.Unsubscribe<QueryZhangInViewModel>(this, "OpenOrCloseLayoutZhangIn");
            // The view model's message reuses the toggle handler, passing null arguments that the
            // handler never reads.
            MessagingCenter.Subscribe<QueryZhangInViewModel>(this, "OpenOrCloseLayoutZhangIn", (sender) => { OpenOrCloseSearch_Click(null,null);});
        }

        //点击进入详情
        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) { return; }
            var model = (QueryZhangInViewModel)BindingContext;
            model.QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again, and the null check above
            // ignores the event this reset raises.
            this.ZhangInListView.SelectedItem = null;
        }
        //底部刷新
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            QueryZhangInViewModel viewModel = (QueryZhangInViewModel)BindingContext;
            if (viewModel.zhangInQueries == null) { return; }
            // More rows load only when the last row appears and at least one full page is held;
            // with a page length of 20, a 15-row result loads nothing more.
            if (viewModel.zhangInQueries.Last() == e.Item && viewModel.zhangInQueries.Count >= global_Set.Instance.页长) 
            {
                viewModel.RefreshPiao_Command.Execute(true);
            }
        }

         //默认2天数据
        protected override void OnAppearing()
        {
            var viewModel = (QueryZhangInViewModel)BindingContext;
            // A start date of 1900-01-01 marks an uninitialized view model, so later appearances
            // return here and the handlers are attached once.
            if(viewModel.开始日期 != new DateTime(1900,01,01)) { return; }
            
            viewModel.TitleView = TopTitleBtnView;
            //初始化时间
            DateTime date = DateTime.Now.Date;
            // Yesterday through today gives the two-day default.
            viewModel.开始日期 = date.AddDays(-1);
            viewModel.结束日期 = DateTime.Now.Date;
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;
            Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
        }

        private void CloseSearchLayout(object sender, EventArgs e)
        {
            // Row 2 is the position paired with isShow false.
            Grid.SetRow(SearchLayout, 2);
            isShow = false;
        }

        private void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if(isShow)
            {
                Grid.SetRow(SearchLayout, 2);
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = true;
            }          
        }
        
        private void Button_Clicked(object sender, EventArgs e)
        {           
           QueryZhangInViewModel model = (QueryZhangInViewModel)BindingContext;
            model.RefreshPiao_Command.Execute(false);
            // After the search runs, the panel returns to its closed row.
            CloseSearchLayout(null, null);
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            QueryZhangInViewModel viewModel = (QueryZhangInViewModel)BindingContext;
            viewModel.RefreshPiao_Command.Execute(false);
        }

        private void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            QueryZhangInViewModel viewModel = (QueryZhangInViewModel)BindingContext;
            viewModel.Switch时间单位_Command.Execute(false);
        }
    }
}
