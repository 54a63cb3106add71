/*
 * Xamarin.Forms view whose list drops each selection at once, so tapped rows do not stay
 * highlighted.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerialDetailView : ContentView
    {
        public SerialDetailView()
        {
            InitializeComponent();
        }

        private void list_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing raises ItemSelected once more with null; setting null again changes
            // nothing, which ends the chain.
            list.SelectedItem = null;
        }
    }
}
