/*
 * Code-behind for the loss (or overflow) sheet page. Binding an EditLossViewModel gives it the
 * title bar, and tapping a detail row opens that row's editor through the view model.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 报损单（报溢单）编辑页；报溢单 EditSpilloverView 用同一界面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLossView : BaseContentPage
    {
        public EditLossView()
        {
            InitializeComponent();
        }

        EditLossViewModel vm { get { return BindingContext as EditLossViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            vm.EditGoods_Command.Execute(e.SelectedItem as Query_ZhangIn);
            // Resetting the selection lets the same row be tapped again after its editor closes.
            listview_Zhang.SelectedItem = null;
        }
    }
}
