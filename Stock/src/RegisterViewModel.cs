/*
 * View model for the page that loads the server list on open, lets the user choose a server, ask
 * for a 验证码, register, log in with 卡号 and 密码, or start a trial. InitializeAsync sets the mode from
 * navigationData: any LoginOrRegister value sets is窗口, while an InitParameter prefills the fields.
 * Login_Command checks the pair through get_帐套缓存. In window mode it then closes the page and
 * passes the pair on as the SwitchCard message; otherwise it stores the pair in global_Set and
 * shows LoginViewModel. Register_Command and Test_Command both end on that same login page.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 卡号页：选服务器、用已有卡号登录（切换卡号）、手机号注册、试用
    /// </summary>
    public class RegisterViewModel : ViewModelBase
    {
        /// <summary>
        /// Sent as the version argument to both get_帐套缓存 and get_APP实始化参数.
        /// </summary>
        const string 软件版本 = "3.81";

        /// <summary>
        /// Only the type is tested: InitializeAsync enters window mode for any value of this enum.
        /// </summary>
        public enum LoginOrRegister
        {
            登录,
            注册
        }

        /// <summary>
        /// Carries a 卡号/密码 pair in two ways: as navigationData it prefills the fields, and
        /// Login_Command sends it as the body of the SwitchCard message.
        /// </summary>
        public class InitParameter
        {
            public string 卡号 { get; set; }
            public string 密码 { get; set; }
        }

        /// <summary>
        /// 从登录页上层打开（加载帐套失败时）：成功后通知登录页并关闭本页；否则本页是根页面
        /// </summary>
        bool is窗口;

        private IList<ServiceInit> _服务器List;
        public IList<ServiceInit> 服务器List
        {
            get { return _服务器List; }
            set { _服务器List = value; OnPropertyChanged("服务器List"); }
        }
        private ServiceInit _Now服务器;
        public ServiceInit Now服务器
        {
            get { return _Now服务器; }
            set { _Now服务器 = value; OnPropertyChanged("Now服务器"); }
        }
        private string _卡号;
        public string 卡号
        {
            get { return _卡号; }
            set { _卡号 = value; OnPropertyChanged("卡号"); }
        }
        private string _密码;
        public string 密码
        {
            get { return _密码; }
            set { _密码 = value; OnPropertyChanged("密码"); }
        }
        private string _验证码;
        public string 验证码
        {
            get { return _验证码; }
            set { _验证码 = value; OnPropertyChanged("验证码"); }
        }

        public ICommand SwitchService_Command => new Command(() =>
        {
            if (Now服务器 == null)
                return;
            // The URL is written to global_Set first because init_安卓服务器 is given it from there,
            // together with the current card ID and hardware number.
            global_Set.Instance.ServiceUrl = Now服务器.服务端地址;
            Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, global_Set.Instance.NowUserCardID, global_Set.Instance.HardwareNumber, "", "");
        });

        /// <summary>
        /// 用卡号和密码取帐套，通过后回到登录页
        /// </summary>
        public ICommand Login_Command => new Command(async () =>
        {
            var re = Biz_所有业务.sys_登录验证.get_帐套缓存(卡号, 密码, "", 软件版本, global_Set.Instance.HardwareNumber);
            // Only an empty ErrorMessage counts as success; anything else is shown as a toast and
            // stops the command.
            if (re.ErrorMessage != "")
            {
                Toast(re.ErrorMessage);
                return;
            }
            // Window mode leaves global_Set untouched, and the message goes out only after
            // CloseWindows has been awaited.
            if (is窗口)
            {
                await Service_界面跳转.CloseWindows();
                MessagingCenter.Send(this, "SwitchCard", new InitParameter { 卡号 = 卡号, 密码 = 密码 });
                return;
            }
            global_Set.Instance.NowUserCardID = 卡号;
            global_Set.Instance.NowUserPassWord = 密码;
            await Service_界面跳转.ShowWindows(typeof(LoginViewModel), false, true, "登录");
        });

        public ICommand GetCode_Command => new Command(() =>
        {
            var re = Biz_所有业务.sys_登录验证.获取验证码(卡号);
            Toast(re.ErrorMessage != "" ? re.ErrorMessage : "验证码已发送");
        });

        /// <summary>
        /// 手机号注册，卡号即手机号；成功后以新卡号登录
        /// </summary>
        public ICommand Register_Command => new Command(() =>
        {
            var re = Biz_所有业务.sys_登录验证.注册卡号(验证码, 密码, 卡号);
            if (re.ErrorMessage != "")
            {
                Toast(re.ErrorMessage);
                return;
            }
            // Each read of Login_Command builds a new Command. It logs in with the 卡号 and 密码 that
            // were just registered, and this call does not wait for its async navigation.
            Login_Command.Execute(null);
        });

        /// <summary>
        /// 试用：试用卡号来自启动参数
        /// </summary>
        public ICommand Test_Command => new Command<bool>(async (是否试用) =>
        {
            var re = Biz_所有业务.sys_初始化.get_APP实始化参数("Stock", 软件版本);
            if (re.ErrorMessage != "")
            {
                Toast(re.ErrorMessage);
                return;
            }
            global_Set.Instance.TestCardName = re.Result_Data.试用卡号;
            global_Set.Instance.TestPassWord = re.Result_Data.试用卡号密码;
            // This is the same navigation as Login_Command, except that 是否试用 takes the place of
            // its false argument.
            await Service_界面跳转.ShowWindows(typeof(LoginViewModel), 是否试用, true, "登录");
        });

        public override void InitializeAsync(object navigationData)
        {
            // A value cannot be both a LoginOrRegister and an InitParameter, so the fields are
            // prefilled only when the page is not in window mode.
            is窗口 = navigationData is LoginOrRegister;
            if (navigationData is InitParameter parameter)
            {
                卡号 = parameter.卡号;
                密码 = parameter.密码;
            }
            var re = Biz_所有业务.sys_初始化.get_APP实始化参数("Stock", 软件版本);
            if (re.ErrorMessage != "")
            {
                Toast(re.ErrorMessage);
                // On failure 服务器List keeps its previous value; only a toast is shown.
                return;
            }
            服务器List = re.Result_Data.服务器List;
        }
    }
}
