/*
 * Looks up the circulation records for a serial number, either typed in or scanned. The scan
 * command checks for camera permission and opens a scan page; its result handler stores the code
 * and runs the refresh command. The refresh command queries the business layer on a background
 * task behind a loading dialog, then replaces the bound list on the main thread. Initialization
 * sets a permission flag from the current operator's rights.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class XuLieHaoQueryViewModel : ViewModelBase
    {
        private CustomScanPage scanPage;

        private System.Collections.ObjectModel.ObservableCollection<SerialLiuTong> _SerialLiuTongs;
        private string _序列号;
        private bool _Is进价利润查看权;

        public ICommand RefreshData_Command
        {
            get
            {
                // Each read of the property builds a new Command. The using block disposes the
                // loading dialog when the task body ends, including on the early error return.
                return new Command(async (obj) =>
                {
                    var progress = UserDialogs.Instance.Loading("正在搜索序列号");

                    System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(async () =>
                    {
                        using (progress)
                        {
                            // This runs off the UI thread and reads 序列号 as it is at that moment.
                            BizResult<IList<SerialLiuTong>> r = Biz_所有业务.libOut_查询.Query_序列号流通(序列号);
                            if (!string.IsNullOrEmpty(r.ErrorMessage))
                            {
                                Toast(r.ErrorMessage); return;
                            }
                            // Bound UI collections must be changed on the main thread, so the list
                            // is swapped and filled here rather than on the task thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.SerialLiuTongs = new System.Collections.ObjectModel.ObservableCollection<SerialLiuTong>();
                                ToolHepler.AddRange(SerialLiuTongs, r.Result_Data);
                            });
                        }
                    });
                    task.Start();
                });
            }
        }



        /// <summary>
        /// 序列号 is set before refresh runs so that the query uses the scanned code.
        /// </summary>
        private async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            this.序列号 = code;
            this.RefreshData_Command.Execute(null);
        }


        public ICommand Scan_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    IDevice d = ToolHepler.Get_接口对应的实例<IDevice>();
                    // If no IDevice implementation resolves, the command does nothing and shows no
                    // message.
                    if (d == null)
                    {
                        return;
                    }
                    if (!d.GrantedCamera())
                    {
                        Service_对话框.Toast("缺少摄像头权限，请打开权限"); return;
                    }
                    // A fresh scan page is created on every scan, and the result handler is
                    // attached to that new instance.
                    scanPage = new CustomScanPage(false);
                    scanPage.MyOnScanResult += ScanPage_MyOnScanResult;

                    await Service_界面跳转.ShowWindows(scanPage);
                });
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SerialLiuTong> SerialLiuTongs
        {
            get => _SerialLiuTongs;
            set
            {
                this._SerialLiuTongs = value;
                // The notification lets bindings pick up the new collection that refresh assigns.
                OnPropertyChanged(nameof(SerialLiuTongs));
            }
        }

        public string 序列号
        {
            get => _序列号;
            set
            {
                this._序列号 = value;
                OnPropertyChanged(nameof(序列号));
            }
        }

        public bool Is进价利润查看权
        {
            get => _Is进价利润查看权;
            set
            {
                this._Is进价利润查看权 = value;
                OnPropertyChanged(nameof(Is进价利润查看权));
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            this.Is进价利润查看权 = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();
        }
    }
}
