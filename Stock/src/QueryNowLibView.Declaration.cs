using Xamarin.Forms;
using Frame;
using Acr.UserDialogs;
using Xamarin.Forms.Xaml;
using Business;

namespace Stock
{
#pragma warning restore CS0105 // 指令中出现前面是 using 指令的 using 指令
    public partial class QueryNowLibView : BaseContentPage
    {
    }
}
