/*
 * Application entry that starts navigation from the constructor. Start reads the device hardware
 * number and initialises the login service with the stored card ID. It then opens the 注册 page when
 * no card ID is saved and the 登录 page otherwise.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>屏幕尺寸，由平台项目在启动前给出</summary>
        public static double ScreenWidth { get; set; } = 360;
        public static double ScreenHeight { get; set; } = 640;

        public App()
        {
            InitializeComponent();
            Start();
        }

        /// <summary>
        /// 取本机硬件编号；没保存过卡号时先到注册（卡号）页，否则到登录页
        /// </summary>
        async void Start()
        {
            // Must finish before init_安卓服务器, which receives this value.
            global_Set.Instance.HardwareNumber = await Service_硬件访问.Get_设备硬件序列号();
            Business.Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, global_Set.Instance.NowUserCardID, global_Set.Instance.HardwareNumber, "", "");
            if (string.IsNullOrEmpty(global_Set.Instance.NowUserCardID))
                await Service_界面跳转.ShowWindows(typeof(RegisterViewModel), null, true, "注册");
            else
                await Service_界面跳转.ShowWindows(typeof(LoginViewModel), false, true, "登录");
        }
    }
}
