/*
 * Backs an about page: on initialization it copies identifiers from the global_Set singleton into
 * four bindable string properties, each of which raises OnPropertyChanged with its own name so the
 * view refreshes. Its commands show a dialog through Service_界面跳转, place calls to two fixed
 * numbers through Service_硬件访问, or open a web page via OpenBrowser.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class AboutViewModel : ViewModelBase
    {
        #region 属性

        /// <summary>
        /// The getter builds a new Command on every read, ignores the string parameter, and shows
        /// the dialog relative to TitleView.
        /// </summary>
        public ICommand ShowDebugLog_Command
        {
            get
            {
                return new Command<string>(async msg =>
                {
                    Service_界面跳转.ShowDialog(TitleView, typeof(InterNetNoteViewModel));
                });
            }
        }

        public ICommand OpenPhone售后热线1_Command => new Command<string>(async msg =>
        {
            Service_硬件访问.PlacePhoneCall("0000-5550101");
        });

        public ICommand OpenPhone售后热线2_Command => new Command<string>(async msg =>
        {
            Service_硬件访问.PlacePhoneCall("0000-5550102");
        });

        public ICommand OpenWebView_Command => new Command<string>(msg =>
        {
            OpenBrowser(new Uri("http://m.vendor.example"));
        });

        private string _本机号;
        /// <summary>
        /// Like the other setters here, this raises the change event even when the value is
        /// unchanged.
        /// </summary>
        public string 本机号
        {
            set
            {
                _本机号 = value;
                OnPropertyChanged("本机号");
            }
            get { return _本机号; }
        }

        private string _客户端编号;
        public string 客户端编号
        {
            set
            {
                _客户端编号 = value;
                OnPropertyChanged("客户端编号");
            }
            get { return _客户端编号; }
        }

        private string _账套;
        public string 账套
        {
            set
            {
                _账套 = value;
                OnPropertyChanged("账套");
            }
            get { return _账套; }
        }

        private string _软件版本号;
        public string 软件版本号
        {
            set
            {
                _软件版本号 = value;
                OnPropertyChanged("软件版本号");
            }
            get { return _软件版本号; }
        }

        #endregion


        #region 方法

        /// <summary>
        /// Base initialization runs first, and the values are read only once here, so later changes
        /// in global_Set do not show until the page is initialized again.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);

            本机号 = global_Set.Instance.benJiHao.ToString();
            账套 = global_Set.Instance.NowDatabaseName.ToString();
            客户端编号 = global_Set.Instance.HardwareNumber.ToString();
            软件版本号 = "3.81";
        }

        /// <summary>
        /// As async void, it returns to the command at its first await, and the caller cannot await
        /// the launch.
        /// </summary>
        public async void OpenBrowser(Uri uri)
        {
            await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        #endregion
    }
}
