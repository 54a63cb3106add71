/*
 * Compiled XAML page; the constructor only loads its markup layout.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LianXiKeFuView : BaseContentPage
    {
        public LianXiKeFuView()
        {
            InitializeComponent();
        }
    }
}
