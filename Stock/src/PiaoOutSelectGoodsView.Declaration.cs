using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 可销售商品选择
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutSelectGoodsView : Frame.BaseContentPage
    {
    }
}
