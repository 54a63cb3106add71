/*
 * Code-behind for a XAML content view; the constructor only loads the compiled markup.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DaoQiTiXingView : ContentView
    {
        public DaoQiTiXingView ()
        {
            InitializeComponent ();
        }
    }
}
