/*
 * Turns the popup's text into a list of serial numbers and, if there are any, broadcasts the list
 * under PiLiangAddSerialNumber before closing the dialog.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 批量添加序列号（小窗口）：每行一个，确定后以 "PiLiangAddSerialNumber" 交给序列号界面
    /// </summary>
    public class PiLiangAddSerialViewModel : ViewModelBase
    {
        string _SerialText;
        public string SerialText { get { return _SerialText; } set { _SerialText = value; OnPropertyChanged("SerialText"); } }

        public ICommand Confirm_Command => new Command(async () =>
        {
            // Line breaks, commas and spaces all separate entries and empty pieces are dropped, so
            // "A1, A2" followed by a new line and "A3" gives A1, A2, A3. Null text counts as
            // empty.
            List<string> list = (SerialText ?? "").Split(new[] { '\n', '\r', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (list.Count == 0)
            {
                Toast("请输入序列号后进行添加");
                return;
            }
            MessagingCenter.Send(this, "PiLiangAddSerialNumber", list);
            await Service_界面跳转.CloseDialog();
        });
    }
}
