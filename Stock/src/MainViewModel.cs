/*
 * Main page view model that fetches summary figures and stock-warning totals from Biz_所有业务,
 * publishes them as bindable properties, and opens the scan, login, warning, query and goods
 * screens. InitializeAsync has to run first. It reads the profit-view right, which decides whether
 * RefrshData_Command loads real figures or asterisks. It then refreshes once and subscribes to
 * messages from the sale and return editors, so each of those messages triggers another refresh.
 * Every figure has a plain property holding the fetched text and a txt twin that
 * Switch睁眼闭眼_Command either copies from the plain one or masks.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class MainViewModel : ViewModelBase
    {
        private NowLibYuJing_HeJi _预警提醒;
        private string _ImageSource;

        private String _今日销售额;
        private String _今日利润额;
        private String _本月销售额;
        private String _今日来客量;

        private String _今日销售额txt;
        private String _今日利润额txt;
        private String _本月销售额txt;
        private String _今日来客量txt;
        private bool _IsHave进价利润查看权;

        /// <summary>
        /// Every get builds a new Command. A failed query shows a toast and returns, so the old
        /// values stay and the RefreshShouYeData message is not sent.
        /// </summary>
        public ICommand RefrshData_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    #region 查询概述数据

                    if (IsHave进价利润查看权)
                    {
                        var bizR = Biz_所有业务.query_综合查询.界面概述_查询(DateTime.Now);

                        if (!String.IsNullOrEmpty(bizR.ErrorMessage))
                        {
                            this.Toast(bizR.ErrorMessage);
                            return;
                        }

                        // Each chained assignment sets the txt and plain property to the same
                        // text; a figure of 120 becomes "120元".
                        今日销售额txt = 今日销售额 = (bizR.Result_Data.今日销售额).ToString() + "元";
                        今日来客量txt = 今日来客量 = (bizR.Result_Data.今日来客量).ToString() + "单";
                        今日利润额txt = 今日利润额 = (bizR.Result_Data.今日利润).ToString() + "元";
                        本月销售额txt = 本月销售额 = (bizR.Result_Data.本月销售额).ToString() + "元";
                    }
                    else
                    {
                        // Without the right only the plain properties are masked; the txt ones
                        // keep their previous text, null on first load, until the switch command
                        // copies the asterisks over.
                        今日来客量 = "******";
                        今日销售额 = "******";
                        本月销售额 = "******";
                        今日利润额 = "******";
                    }

                    //预警概要
                    var bizR2 = Biz_所有业务.nowLib_查询.库存预警_查询_合计("");
                    // The warning totals are queried whether or not the right is held; on error
                    // 预警提醒 keeps its old value.
                    if (!String.IsNullOrEmpty(bizR2.ErrorMessage))
                    {
                        this.Toast(bizR2.ErrorMessage);
                        return;
                    }

                    预警提醒 = bizR2.Result_Data;

                    //上拉加载完成,首页是子page,BeginInvokeOnMainThread不管用，在父TabbedPage中发送信号
                    MessagingCenter.Send(this, "RefreshShouYeData");

                    #endregion
                });
            }
        }

        public ICommand Switch睁眼闭眼_Command
        {
            get
            {
                // The parameter must be a bool. True copies the plain values, which are still
                // asterisks when the right is missing, so unmasking never reveals figures to such
                // a user.
                return new Command<bool>(async (obj) =>
                {
                    if (obj)
                    {
                        今日销售额txt  = 今日销售额;
                        今日来客量txt  = 今日来客量;
                        今日利润额txt  = 今日利润额;
                        本月销售额txt  = 本月销售额;
                    }
                    else
                    {
                        今日销售额txt = "******";
                        今日来客量txt = "******";
                        今日利润额txt = "******";
                        本月销售额txt = "******";
                    }

                });
            }
        }

        public ICommand Scan_Command
        {
            get
            {
                return new Command (async (obj) =>
                {
                    // If no IDevice instance resolves, the command does nothing and shows no
                    // message.
                    var device = Frame.ToolHepler.Get_接口对应的实例<IDevice>();
                    if (device != null)
                    {
                        //如果有权限？
                        if (!device.GrantedCamera())
                        {
                            Service_对话框.Toast("缺少摄像头权限，请打开权限");
                            return;
                        }

                        // A new scan page is built on each run and wired to
                        // ScanPage_MyOnScanResult, so a decoded code is passed on to goods
                        // management.
                        scanPage = new CustomScanPage(false);
                        scanPage.MyOnScanResult += new CustomScanPage.OnScanResult(ScanPage_MyOnScanResult);
                        await Service_界面跳转.ShowWindows(scanPage);
                    }
                });
            }
        }
        /// <summary>
        /// Holds only the most recently opened scan page.
        /// </summary>
        CustomScanPage scanPage = null;

        public ICommand QuitLogin_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    await Service_界面跳转.ShowWindows(typeof(LoginViewModel), null,true, "登录");
                });
            }
        }


        public ICommand QueryNowLibWarning_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    await Service_界面跳转.ShowWindows(typeof(NowLibWarningViewModel), null, false, "库存预警查询");
                });
            }
        }

        public ICommand Query_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    await Service_界面跳转.ShowWindows(typeof(QueryAllViewModel), null, false, "综合查询");
                });
            }
        }


        /// <summary>
        /// This setter and each one below raise OnPropertyChanged with a hand-written name string,
        /// so renaming a property means renaming its string too, or bindings stop updating.
        /// </summary>
        public NowLibYuJing_HeJi 预警提醒
        {
            get
            {
                return _预警提醒;
            }
            set
            {
                _预警提醒 = value;
                OnPropertyChanged("预警提醒");
            }
        }

        public string ImageSource
        {
            get
            {
                return _ImageSource;
            }
            set
            {
                _ImageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        public string 今日销售额
        {
            get
            {
                return _今日销售额;
            }
            set
            {
                _今日销售额 = value;
                OnPropertyChanged("今日销售额");
            }
        }
        public string 今日利润额
        {
            get
            {
                return _今日利润额;
            }
            set
            {
                _今日利润额 = value;
                OnPropertyChanged("今日利润额");
            }
        }

        public string 本月销售额
        {
            get
            {
                return _本月销售额;
            }
            set
            {
                _本月销售额 = value;
                OnPropertyChanged("本月销售额");
            }
        }
        public string 今日来客量
        {
            get
            {
                return _今日来客量;
            }
            set
            {
                _今日来客量 = value;
                OnPropertyChanged("今日来客量");
            }
        }

        public string 今日销售额txt
        {
            get
            {
                return _今日销售额txt;
            }
            set
            {
                _今日销售额txt = value;
                OnPropertyChanged("今日销售额txt");
            }
        }
        public string 今日利润额txt
        {
            get
            {
                return _今日利润额txt;
            }
            set
            {
                _今日利润额txt = value;
                OnPropertyChanged("今日利润额txt");
            }
        }
        public string 本月销售额txt
        {
            get
            {
                return _本月销售额txt;
            }
            set
            {
                _本月销售额txt = value;
                OnPropertyChanged("本月销售额txt");
            }
        }
        public string 今日来客量txt
        {
            get
            {
                return _今日来客量txt;
            }
            set
            {
                _今日来客量txt = value;
                OnPropertyChanged("今日来客量txt");
            }
        }
        public bool IsHave进价利润查看权
        {
            get
            {
                return _IsHave进价利润查看权;
            }
            set
            {
                _IsHave进价利润查看权 = value;
                OnPropertyChanged("IsHave进价利润查看权");
            }
        }

        /// <summary>
        /// The right is read before the first refresh because the refresh branches on it; the
        /// argument passed to Execute is ignored by the command.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            IsHave进价利润查看权 = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();

            RefrshData_Command.Execute(true);

            // A saved sale or a saved return sends its message here, and each one reruns the full
            // refresh.
            Xamarin.Forms.MessagingCenter.Subscribe<EditPiaoOutViewModel>(this, "RefreshMainFromPiaoOut",
                (sender) =>
                {
                        RefrshData_Command.Execute(null);
                });

            Xamarin.Forms.MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshMainFromPiaoOutTuiHuo",
                (sender) =>
                {
                        RefrshData_Command.Execute(null);
                });
        }

        /// <summary>
        /// Clears busy-state records for this machine's benJiHao. On error it shows a toast and
        /// returns false, which MainView treats as a reason to keep the app open.
        /// </summary>
        public async Task<bool> Clear_忙状态()
        {
            var bizR = Business.Biz_所有业务.sys_忙状态.clear_all_by_BenJiHao(global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(bizR.ErrorMessage))
            {
                this.Toast(bizR.ErrorMessage);
                return false;
            }
            else
            {
                return bizR.Result_Data;
            }
        }

        /// <summary>
        /// Runs when the scan page reports a result and opens goods management with the scanned
        /// code as navigation data.
        /// </summary>
        private async void ScanPage_MyOnScanResult(string code)
        {
            await Service_界面跳转.ShowWindows(typeof(GoodsManagerViewModel), code, false, "商品管理");
        }
    }
}
