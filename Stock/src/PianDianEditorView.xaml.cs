/*
 * Stock-count detail page. The bound PianDianEditorViewModel receives the title bar view, and
 * picking a goods row runs its EditGoods_Command, after which the selection is reset so that row
 * can be picked again.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 盘点详情（PianDianEditorViewModel 的界面）
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PianDianEditorView : BaseContentPage
    {
        public PianDianEditorView()
        {
            InitializeComponent();
        }

        PianDianEditorViewModel vm { get { return BindingContext as PianDianEditorViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The reset below raises this event again with null, and the call stops here.
            if (e.SelectedItem == null)
                return;
            vm.EditGoods_Command.Execute(e.SelectedItem);
            listview.SelectedItem = null;
        }
    }
}
