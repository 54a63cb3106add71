/*
 * Compiled XAML content view whose code-behind only loads its markup-defined layout in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiFenTiaoZhengView : ContentView
    {
        public JiFenTiaoZhengView()
        {
            InitializeComponent();
        }
    }
}
