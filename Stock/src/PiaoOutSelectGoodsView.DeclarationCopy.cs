using Xamarin.Forms;
using Frame;
using Business;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutSelectGoodsView : BaseContentPage
    {
    }
}
