/*
 * Detail list page. A bound QueryZhangInDetialViewModel receives the title bar view, and when the
 * last row appears with at least a full page loaded, the model's refresh command fetches more.
 */
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public partial class QueryZhangInDetialView : BaseContentPage
    {
        public QueryZhangInDetialView()
        {
            InitializeComponent();
        }

        QueryZhangInDetialViewModel vm { get { return BindingContext as QueryZhangInDetialViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        //翻页
        void myListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var list = vm.zhangInQuery_PiaoIns;
            // With 页长 20, a list of 15 rows never pages; a list of 20 or more pages when its last
            // row appears.
            if (list[list.Count - 1] == e.Item && list.Count >= global_Set.Instance.页长)
                vm.RefreshPiao_Command.Execute(true);
        }
    }
}
