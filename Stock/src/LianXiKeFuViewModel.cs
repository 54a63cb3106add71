/*
 * Exposes two commands for the contact page: one asks the hardware-access service to dial a fixed
 * sales number, the other opens a fixed QQ chat link in the system-preferred browser.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 联系客服：销售电话与客服QQ（同到期提醒页）
    /// </summary>
    public class LianXiKeFuViewModel : ViewModelBase
    {
        public ICommand OpenPhone_Command => new Command(() =>
        {
            Service_硬件访问.PlacePhoneCall("4001234567");
        });

        public ICommand LianXiKeFu_Command => new Command(async () =>
        {
            await Browser.OpenAsync(new Uri("http://wpa.qq.com/msgrd?v=1&uin=10000&site=qq&menu=yes"), BrowserLaunchMode.SystemPreferred);
        });
    }
}
