/*
 * View model behind a page of vendor contact actions. It offers four commands: place a phone call,
 * copy a contact number to the clipboard and show a toast, or open one of two websites in an
 * in-app web page. Each command property builds a new Command every time it is read.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public class GouMaiRuanJianViewModel : ViewModelBase
    {
        public ICommand OpenPhone_Command => new Command<string>(async (msg) =>
        {
            Service_硬件访问.PlacePhoneCall("4001234567");
        });

        public ICommand SaleQQ_Command => new Command<string>(async (msg) =>
        {
            await Clipboard.SetTextAsync("123456789");
            Toast("已复制到剪切板");
        });

        public ICommand TaoBaoWeb_Command => new Command<string>((msg) =>
        {
            OpenBrowser("https://shop.vendor.example/");
        });

        public ICommand GuanFangWeb_Command => new Command<string>((msg) =>
        {
            OpenBrowser("http://www.vendor.example/");
        });

        /// <summary>
        /// On iOS this returns before navigating, so neither web command opens anything there; on
        /// other platforms it shows MyWebViewPageViewModel with the uri as its navigation data.
        /// </summary>
        public async void OpenBrowser(string uri)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                return;
            }

            await Service_界面跳转.ShowWindows(typeof(MyWebViewPageViewModel), uri, false, "");
        }
    }
}
