/*
 * Payment page shared by sales receipt and, through the empty PayOutLibTuiHuoView subclass, by
 * sales-return payment. The two view models share only member names, so the amount box's text
 * change reaches the command by reflection through PiaoOutView.Get.
 */
using Frame;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 销售收款；销售退货付款 PayOutLibTuiHuoView 用同一界面（两个 ViewModel 的命令与属性同名）
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayOutLibView : BaseContentPage
    {
        public PayOutLibView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ViewModelBase vm)
                vm.TitleView = TopTitleBtnView;
        }

        void txt_收款金额_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The command runs only once 收付款窗口传参 is non-null, so text changes made before the
            // model holds its payment parameter are ignored.
            if (BindingContext != null && PiaoOutView.Get(BindingContext, "收付款窗口传参") != null)
                ((ICommand)PiaoOutView.Get(BindingContext, "收款金额_TextChanged_Command")).Execute(null);
        }
    }

    public class PayOutLibTuiHuoView : PayOutLibView
    {
    }
}
