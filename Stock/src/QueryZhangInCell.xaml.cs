/*
 * A list cell whose layout comes entirely from its compiled XAML markup, with no added behavior.
 */
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInCell : ViewCell
    {
        public QueryZhangInCell()
        {
            // Builds the cell's views from the markup; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
