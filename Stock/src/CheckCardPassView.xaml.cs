/*
 * A Xamarin.Forms view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckCardPassView : ContentView
    {
        public CheckCardPassView()
        {
            // Builds the child elements declared in the XAML markup.
            this.InitializeComponent();
        }
    }
}
