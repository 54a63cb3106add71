/*
 * Code-behind for the in-app web page; the constructor only loads the compiled XAML.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyWebViewPageView : BaseContentPage
    {
        public MyWebViewPageView()
        {
            InitializeComponent();
        }
    }
}
