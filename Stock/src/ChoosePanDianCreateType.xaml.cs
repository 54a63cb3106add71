/*
 * Has no logic beyond loading its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 盘点方式小窗口（ChoosePanDianCreateTypeModel 的界面）
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianCreateType : ContentView
    {
        public ChoosePanDianCreateType()
        {
            InitializeComponent();
        }
    }
}
