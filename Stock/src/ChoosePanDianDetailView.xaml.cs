/*
 * Dialog code-behind that runs Select_Command on the view model with the tapped item, then clears
 * the selection; the null-selection event this raises returns early, and the same item can be
 * picked again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 搜到多个盘点商品时的选择小窗口
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianDetailView : ContentView
    {
        public ChoosePanDianDetailView()
        {
            InitializeComponent();
        }

        void listview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((ChoosePanDianDetailViewModel)BindingContext).Select_Command.Execute(e.SelectedItem);
            listview.SelectedItem = null;
        }
    }
}
