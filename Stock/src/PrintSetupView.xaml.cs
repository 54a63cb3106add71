/*
 * Page code-behind whose constructor only loads its compiled XAML.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrintSetupView : BaseContentPage
    {
        public PrintSetupView()
        {
            InitializeComponent();
        }
    }
}
