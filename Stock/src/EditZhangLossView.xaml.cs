/*
 * Compiled-XAML content view for a loss line. The empty subclass EditZhangSpilloverView gives the
 * overflow line its own type with the same layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 报损商品行小窗口；报溢商品行 EditZhangSpilloverView 用同一界面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangLossView : ContentView
    {
        public EditZhangLossView()
        {
            InitializeComponent();
        }
    }

    public class EditZhangSpilloverView : EditZhangLossView
    {
    }
}
