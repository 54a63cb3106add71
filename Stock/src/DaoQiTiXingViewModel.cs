/*
 * Backs a reminder dialog. The static 到期提醒 opens the dialog with a message only when the day count
 * is 1 to 30, and InitializeAsync copies the navigation data into 显示文字. Two commands let the user
 * place a phone call or open a page in the system browser.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin;
using Xamarin.Essentials;

namespace Stock
{
    public class DaoQiTiXingViewModel: ViewModelBase
    {
        #region 绑定字段
   
        private string _显示文字;

        #endregion
        #region 绑定属性
        public ICommand OpenPhone_Command => new Command(async () => {
            Service_硬件访问.PlacePhoneCall("4001234567");
        });      
        public ICommand LianXiKeFu_Command => new Command(() => {
            OpenBrowser(new Uri("http://wpa.qq.com/msgrd?v=1&uin=10000&site=qq&menu=yes"));
        });

        public string 显示文字
        {
            get { return _显示文字; }
            set
            {
                _显示文字 = value;
                // Raising the notification under the property's own name lets a bound view refresh
                // its text.
                this.OnPropertyChanged("显示文字");
            }
        }
 


        #endregion


        /// <summary>
        /// 加载帐套成功后（LoginViewModel）：授权30天内到期时弹出提醒
        /// </summary>
        public static void 到期提醒(int 到期天数)
        {
            // A count of zero or less, or above 30, shows nothing. A count of 7 opens the dialog
            // with 7 placed inside the message.
            if (到期天数 > 0 && 到期天数 <= 30)
                Service_界面跳转.ShowDialog(null, typeof(DaoQiTiXingViewModel), "软件还有" + 到期天数 + "天到期，请及时续费");
        }

        public override void InitializeAsync(object navigationData)
        {
            显示文字 = navigationData.ToString();
        }


        public async void OpenBrowser(Uri uri)
        {
            await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
    }
}
