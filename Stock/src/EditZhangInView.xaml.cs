/*
 * Compiled-XAML content view; the constructor only loads its markup layout.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class EditZhangInView : ContentView
    {
        public EditZhangInView()
        {
            InitializeComponent();
        }
    }
}
