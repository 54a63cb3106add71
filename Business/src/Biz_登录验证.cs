/*
 * Checks login and registration inputs, then forwards them to named server actions through
 * myNetwork.request_BizResult. When a required argument is null or empty, a method returns a
 * BizResult carrying an error message and makes no request. The two init_安卓服务器 overloads write the
 * connection settings through myNetwork.set_RequestInit. The three-argument overload copies the
 * security token and account name from the RequestInit already stored, so the five-argument
 * overload must have stored one for the same card number first.
 */
using System.Runtime.CompilerServices;
using Frame;

namespace Business
{
    public class Biz_登录验证
    {
        /// <summary>
        /// 获取帐套的缓存
        /// </summary>
        public BizResult<AccountCache> get_帐套缓存(string str_卡号, string str_卡号密码,string str_帐套,string str_软件版本,string str_硬件标识)
        {
            // The checks run in order, so only the first missing argument's message is returned;
            // str_帐套 is not checked and is sent as given.
            if (string.IsNullOrEmpty(str_卡号))
            {
                return new BizResult<AccountCache>("卡号为空");
            }
            if (string.IsNullOrEmpty(str_卡号密码))
            {
                return new BizResult<AccountCache>("卡号密码为空");
            }
            if (string.IsNullOrEmpty(str_软件版本))
            {
                return new BizResult<AccountCache>("软件版本为空");
            }
            if (string.IsNullOrEmpty(str_硬件标识))
            {
                return new BizResult<AccountCache>("硬件标识为空");
            }
            // The comma-separated names pair with the values after them by position: hardware id,
            // password, version, card number, account. This is not the method's argument order, so
            // keep both lists in step when editing.
            return myNetwork.request_BizResult<AccountCache>("get_init_cache_by_cardName", "biaoshi,cardPwd,softVersion,cardName,zhangTao", str_硬件标识,str_卡号密码, str_软件版本, str_卡号, str_帐套);


        }
        public bool init_安卓服务器(string str_服务器地址, string str_用户卡号, string str_硬件标识)
        {
            var temp_RequestInit = Frame.myNetwork.get_RequestInit();
            // Returns false and leaves the stored settings unchanged when nothing is stored yet or
            // the stored card number differs.
            if (temp_RequestInit == null)
            {
                return false;
            }
            if (str_用户卡号 != temp_RequestInit.用户卡号)
            {
                return false;
            }
            // Replaces the server address and hardware id while keeping the stored token and
            // account name.
            init_安卓服务器(str_服务器地址, str_用户卡号, str_硬件标识,temp_RequestInit.通信安全口令,temp_RequestInit.帐套名称);
            return true;
        }

        /// <summary>
        /// 设置基础信息
        /// </summary>
        public void init_安卓服务器(string str_服务器地址, string str_用户卡号, string str_硬件标识,string str_通信安全口令,string str_帐套)
        {
            // Builds a new RequestInit, so any of its fields not set in this initializer take
            // their defaults rather than keeping earlier values.
            Frame.myNetwork.set_RequestInit(new myNetwork.RequestInit()
            {
                安卓服务器网址 = str_服务器地址,
                用户卡号 = str_用户卡号,
                硬件编号 = str_硬件标识,
                通信安全口令 = str_通信安全口令,
                帐套名称 =  str_帐套,
            });
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        public BizResult<bool> 获取验证码(string str_手机号)
        {
            if (string.IsNullOrEmpty(str_手机号))
            {
                return new BizResult<bool>("手机号为空");
            }
            return myNetwork.request_BizResult<bool>("get_identifying_code", "shouJiHao", str_手机号);
        }
        /// <summary>
        /// 注册
        /// </summary>
        public BizResult<bool> 注册卡号(string str_验证码, string str_密码, string str_手机号)
        {
            if (string.IsNullOrEmpty(str_验证码))
            {
                return new BizResult<bool>("验证码为空");
            }
            if (string.IsNullOrEmpty(str_密码))
            {
                return new BizResult<bool>("密码为空");
            }
            if (string.IsNullOrEmpty(str_手机号))
            {
                return new BizResult<bool>("手机号为空");
            }
            return myNetwork.request_BizResult<bool>("user_registration", "yanZhengMa,password,shouJiHao", str_验证码, str_密码,str_手机号);
        }

        /// <summary>
        /// 手机端注销
        /// </summary>
        public BizResult<string> 注销卡号(string UserCard)
        {
            if (string.IsNullOrEmpty(UserCard))
            {
                return new BizResult<string>("卡号为空");
            }
            // The card number is sent under the shouJiHao parameter name.
            return myNetwork.request_BizResult<string>("user_DeletePhoneRegister", "shouJiHao", UserCard);
        }
        /// <summary>
        /// 验证卡号密码
        /// </summary>
        public BizResult<bool> 验证卡号密码(string str_usercard, string str_password)
        {
            if (string.IsNullOrEmpty(str_usercard))
            {
                return new BizResult<bool>("卡号为空");
            }
            if (string.IsNullOrEmpty(str_password))
            {
                return new BizResult<bool>("密码为空");
            }
            return myNetwork.request_BizResult<bool>("Check_CardPass", "CardName,PassWord", str_usercard,str_password);
        }

    }

}
