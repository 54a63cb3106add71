/*
 * Compiled XAML page whose code-behind only loads its markup-defined layout in the constructor.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GouMaiRuanJianView : BaseContentPage
    {
        public GouMaiRuanJianView()
        {
            InitializeComponent();
        }
    }
}
