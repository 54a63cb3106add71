/*
 * Sales-order list page with two lists: new orders, and approved ones listed per day. Binding
 * hands the model the title bar view and reloads the approved list when QueryDateTime_old changes.
 * Each list asks its own refresh command for the next page when its last row appears, and
 * selecting a row opens the order for editing.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutOrderView : BaseContentPage
    {
        public PiaoOutOrderView()
        {
            InitializeComponent();
        }

        PiaoOutOrderViewModel vm { get { return BindingContext as PiaoOutOrderViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm == null)
                return;
            vm.TitleView = TopTitleBtnView;
            // 已审核的订单按天列出：换了日期就重新读
            vm.PropertyChanged += (s, e) =>
            {
                // The reload passes false, while the paging handlers below pass true.
                if (e.PropertyName == "QueryDateTime_old")
                    vm.RefreshPiaoOld_Command.Execute(false);
            };
        }

        void listview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
        }

        void listview_News_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Only the current last row triggers paging, and only once the collection exists.
            if (vm.Piaoinfo_News != null && vm.Piaoinfo_News[vm.Piaoinfo_News.Count - 1] == e.Item)
                vm.RefreshPiaoNew_Command.Execute(true);
        }

        void listview_Olds_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (vm.Piaoinfo_Olds != null && vm.Piaoinfo_Olds[vm.Piaoinfo_Olds.Count - 1] == e.Item)
                vm.RefreshPiaoOld_Command.Execute(true);
        }
    }
}
