/*
 * Purchase-in sheet list, reused unchanged by PiaoInTuiHuoView for purchase returns. The bound
 * model receives the title bar view, and a selected sheet goes to PiaoInViewModel's edit command.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 采购入库票列表；采购退货票列表 PiaoInTuiHuoView 用同一界面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoInView : BaseContentPage
    {
        public PiaoInView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ViewModelBase vm)
                vm.TitleView = TopTitleBtnView;
        }

        void listview_Piao_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((PiaoInViewModel)BindingContext).EditPiao_Command.Execute(e.SelectedItem);
            // Clearing the selection raises the event again with null, which the guard handles,
            // and lets the same sheet be opened again.
            listview_Piao.SelectedItem = null;
        }
    }

    public class PiaoInTuiHuoView : PiaoInView
    {
    }
}
