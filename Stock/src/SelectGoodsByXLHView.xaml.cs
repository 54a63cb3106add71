/*
 * Code-behind that passes a chosen stock row to SelectGoodsByXLHViewModel.SelectGoods_Command and
 * ignores null selections. The selection is not cleared, so picking the same row again raises no
 * new event.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 按序列号选择库存商品（小窗口）
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsByXLHView : ContentView
    {
        public SelectGoodsByXLHView()
        {
            InitializeComponent();
        }

        void listview_库存_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((SelectGoodsByXLHViewModel)BindingContext).SelectGoods_Command.Execute(e.SelectedItem);
        }
    }
}
