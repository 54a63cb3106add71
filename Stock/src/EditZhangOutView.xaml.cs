/*
 * Sales-line dialog view. The empty EditZhangOutTuiHuoView subclass reuses the same layout for
 * sales returns.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 销售帐编辑小窗口；销售退货帐 EditZhangOutTuiHuoView 用同一界面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangOutView : ContentView
    {
        public EditZhangOutView()
        {
            InitializeComponent();
        }

        // 退货数量为负
        void txt_数量_Unfocused(object sender, FocusEventArgs e)
        {
            (BindingContext as EditZhangOutTuiHuoViewModel)?.Dec数量Changed_Command.Execute(null);
        }
    }

    /// <summary>
    /// Shares the layout. Leaving the quantity entry runs Dec数量Changed_Command only when the bound
    /// context is EditZhangOutTuiHuoViewModel; otherwise the as-cast gives null and nothing runs.
    /// </summary>
    public class EditZhangOutTuiHuoView : EditZhangOutView
    {
    }
}
