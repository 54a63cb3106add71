/*
 * Points redemption view. When the goods or quantity change, the bound JiFenDuiXianViewModel
 * recomputes points; any other bound type is ignored.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiFenDuiXianView : ContentView
    {
        public JiFenDuiXianView()
        {
            InitializeComponent();
        }

        // 换了兑现商品或数量：重算使用积分
        void JiFen_Changed(object sender, System.EventArgs e)
        {
            (BindingContext as JiFenDuiXianViewModel)?.JiFenChanged_Command.Execute(null);
        }
    }
}
