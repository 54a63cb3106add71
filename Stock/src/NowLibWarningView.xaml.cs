/*
 * Page for goods below their stock warning limit. A MessagingCenter message from its view model
 * toggles the search bar, the model receives the title bar view on binding, and reaching the last
 * list row asks the model for the next page.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 库存预警：库存低于预警下限的商品
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NowLibWarningView : BaseContentPage
    {
        public NowLibWarningView()
        {
            InitializeComponent();
            // 菜单“查询库存”：显示或隐藏查询栏
            MessagingCenter.Subscribe<NowLibWarningViewModel>(this, "NowLibWarningSearch", (sender) =>
            {
                SearchLayout.IsVisible = !SearchLayout.IsVisible;
            });
        }

        NowLibWarningViewModel vm { get { return BindingContext as NowLibWarningViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        //翻页
        void listview_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Only the appearance of the current last item triggers paging; the Count check avoids
            // indexing into an empty list.
            if (vm.NowLibWarnings.Count > 0 && vm.NowLibWarnings[vm.NowLibWarnings.Count - 1] == e.Item)
                vm.RefreshWarnings_Command.Execute(true);
        }
    }
}
