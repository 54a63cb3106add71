/*
 * Lists unfinished stock-count sheets. The bound PanDianMangerViewModel receives the title bar
 * view, and selecting a sheet runs its edit command and then clears the selection.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 未完成的盘点单
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanDianMangerView : BaseContentPage
    {
        public PanDianMangerView()
        {
            InitializeComponent();
        }

        PanDianMangerViewModel vm { get { return BindingContext as PanDianMangerViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            // Resetting the selection lets the same sheet be chosen again; the null event this
            // causes is caught by the guard above.
            listview.SelectedItem = null;
        }
    }
}
