/*
 * Code-behind for the customer menu page; it only loads its compiled XAML layout.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerMenuView : BaseContentPage
    {
        public CustomerMenuView()
        {
            InitializeComponent();
        }
    }
}
