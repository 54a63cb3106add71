/*
 * A page with no code of its own beyond loading its compiled XAML layout.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutView : BaseContentPage
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
