/*
 * XAML-backed view for the fund-flow detail popup; the constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiuShuiDetailView : ContentView
    {
        public LiuShuiDetailView()
        {
            InitializeComponent();
        }
    }
}
