/*
 * Code-behind for the small stocktake quantity dialog; it only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 输入盘点数量小窗口
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPandianGoodsView : ContentView
    {
        public EditPandianGoodsView()
        {
            InitializeComponent();
        }
    }
}
