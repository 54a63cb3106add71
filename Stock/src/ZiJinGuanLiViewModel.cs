/*
 * View model for a funds screen that switches between two views: an overview plus an optional
 * detail section, and a paged list of flow entries for a single day. Every command getter builds a
 * new Command, and each command calls the `Biz_所有业务.finance_资金管理` queries. A non-empty
 * `ErrorMessage` always ends in a toast and stops there. The result is written into the bound
 * properties, whose change notifications drive the page. `InitializeAsync` subscribes to the
 * "RefreshZiJinGuanLi" message and `OnEvent_关闭页` unsubscribes. When another view model sends it,
 * the message reloads whichever view `IsShowZiJin` selects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class ZiJinGuanLiViewModel : ViewModelBase
    {
        #region PrivateField

        /// <summary>
        /// Starts null, and the flow command creates it on first use, so bindings may see null
        /// before the first flow load.
        /// </summary>
        private ObservableCollection<ZiJinLiuShui> _ZiJinLiuShuis = null;

        /// <summary>
        /// Next page to request. It is reset to 1 on a fresh load and advanced only after a
        /// non-empty page arrives.
        /// </summary>
        private int _页号;
        private DateTime _日期;
        private bool _是否作废 = false;
        private ZiJinGaiShu _zijingaishu;
        private ZiJinMingXi _zijinmingxi;
        private string _显示文字 = "查看更多详细资金";

        #endregion
        #region PulicProperty
        public ICommand RefreshZiJinGaiShu_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                   // Runs synchronously on the calling thread. When data is null and there is no
                   // error, the previous `zijingaishu` is kept.
                   BizResult<ZiJinGaiShu> result= Biz_所有业务.finance_资金管理.Query_资金概述();
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (result.Result_Data != null)
                    {
                        zijingaishu = result.Result_Data;
                    }
                });
            }
        }
        public ICommand ShowLiuShuiDetail_Command
        {
            get
            {
                // The parameter is cast to `ZiJinLiuShui`, so a bound item of any other type
                // throws; null passes through as null.
                return new Command(async (obj) =>
                    Frame.Service_界面跳转.ShowDialog(this.TitleView,typeof(LiuShuiDetailViewModel), (ZiJinLiuShui)obj,"",false));
            }
        }
        public ICommand RefreshZiJinMingXi_Command
        {
            get
            {
                return new Command<bool>(async (Is更改) =>
                {
                    // The loading dialog is disposed by the `using` inside the background task, so
                    // it closes on every exit path, including the early returns.
                    var progress = UserDialogs.Instance.Loading("加载中···", null,null, true);

                    Task t = new Task(async () =>
                    {
                        using (progress)
                        {                       
                            // A true argument toggles the section, while false keeps its current
                            // state and only refetches when it is open. The value is computed
                            // locally because the `IsShowMore` assignment below is queued to the
                            // UI thread and may not have run yet. Example: with `IsShowMore`
                            // false, Execute(true) gives show = true and fetches; Execute(false)
                            // gives show = false, resets the text and skips the query.
                            bool show = Is更改 ? !IsShowMore : IsShowMore;
                            Device.BeginInvokeOnMainThread(() => IsShowMore = show);
                            if (!show)
                            {
                                Device.BeginInvokeOnMainThread(() => this.显示文字 = "查看更多详细资产");
                                return;
                            }
                            Device.BeginInvokeOnMainThread(() => this.显示文字 = "收起详细资产");
                            // Queried on the background task; every property write and toast from
                            // here is marshalled back through `Device.BeginInvokeOnMainThread`.
                            BizResult<ZiJinMingXi> result = Biz_所有业务.finance_资金管理.Query_资金明细();
                            if (!string.IsNullOrEmpty(result.ErrorMessage))
                            {
                                Device.BeginInvokeOnMainThread(() => Toast(result.ErrorMessage));
                                return;
                            }
                            if (result.Result_Data != null)
                            {
                                Device.BeginInvokeOnMainThread(() => zijinmingxi = result.Result_Data);
                            }
                        }
                    });
                    t.Start();
                });
            }
        }
        public ICommand JiShouRuZhiChu_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // A null parameter is ignored. Any other value must be a `JingYingFenLeiType`
                    // or the cast throws.
                    if (obj == null)
                        return;
                    JingYingFenLeiType type = (JingYingFenLeiType)obj;
                    // The window title is built from the enum member's name, so renaming a member
                    // changes the text shown.
                    await Frame.Service_界面跳转.ShowWindows(typeof(JingYingFenLeiListViewModel), type, false, "请选择" + type.ToString() + "项");
                });
            }
        }
        public ICommand RefreshZiJinLiuShui_Command
        {
            get
            {
                return new Command<bool>(async (is_追加数据) =>
                {
                    // False starts over with a new collection and page 1, while true appends the
                    // next page to the existing list.
                    if (!is_追加数据)
                    {
                        this.ZiJinLiuShuis = new ObservableCollection<ZiJinLiuShui>();
                        this.页号 = 1;
                    }
                    int _页码 = this.页号;
                    if (this.ZiJinLiuShuis == null)
                    {
                        ZiJinLiuShuis = new ObservableCollection<ZiJinLiuShui>();
                    }
                    // The same `日期` is passed as both range ends, so only one day is listed, 20
                    // rows per page. Example: after the first load `页号` is 2, and an append
                    // requests page 2.
                    BizResult<IList<ZiJinLiuShui>> result = Biz_所有业务.finance_资金管理.Query_资金流水(日期, 日期, 0, _页码, 20,是否作废);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // An empty or null page leaves `页号` unchanged, so the next append asks for the
                    // same page again.
                    if (result.Result_Data != null && result.Result_Data.Count > 0)
                    {
                        ToolHepler.AddRange(ZiJinLiuShuis, result.Result_Data);
                        this.页号 += 1;
                    }
                });
            }
        }
        public ICommand SwitchZiJinLiuShui_Command
        {
            get
            {
                return new Command<bool>(async (IsShow资金) =>
                {
                    // Set before refreshing so the message handlers, which branch on
                    // `IsShowZiJin`, reload the view now shown.
                    this.IsShowZiJin = IsShow资金;
                    if (this.IsShowZiJin)
                    {
                        RefreshZiJinGaiShu_Command.Execute(null);
                        // False keeps the current expand state of the detail section instead of
                        // toggling it.
                        RefreshZiJinMingXi_Command.Execute(false);
                    }
                    else
                    {
                        RefreshZiJinLiuShui_Command.Execute(false);
                    }
                });
            }
        }
        public ICommand LiuShuiZuoFei_Command
        {
            get
            {
                return new Command<int>(async (费用id) =>
                {
                    // Order matters: the user confirms first, then the right is checked, and only
                    // then is the entry cancelled.
                    var confirm = await ShowConfirmAsync("确定作废吗?", "提示", "确定", "取消");
                    if (!confirm)
                        return;

                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_财务记录作废权())
                    {
                        Toast("没有财务纪录作废权！");
                        return;
                    }
                    var result = Biz_所有业务.finance_资金管理.Cancel_流水作废(费用id);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (result.Result_Data)
                    {
                        Toast("已作废!");
                    }
                    // Reloads from page 1 whenever no error was returned, even if `Result_Data` is
                    // false.
                    RefreshZiJinLiuShui_Command.Execute(false);
                });
            }
        }
        public ICommand JiLiuZhuan_Command
        {
            get
            {
                return new Command(async (obj) =>
                    Frame.Service_界面跳转.ShowDialog(this.TitleView,typeof(JiLiuZhuanViewModel),null, "记流转",false));
            }
        }
        /// <summary>
        /// 设置查询单据日期
        /// </summary>
        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Only moves the date by one day. The flow list is not reloaded here, so a
                    // refresh must be triggered separately to see the new day.
                    日期 = 日期.AddDays(1);
                    // Completes immediately; it gives the async lambda an await and does nothing
                    // else.
                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// 设置查询单据日期
        /// </summary>
        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Same as the next-day command but one day back, again without reloading.
                    日期 = 日期.AddDays(-1);
                    await Task.FromResult(true);
                });
            }
        }
        public ObservableCollection<ZiJinLiuShui> ZiJinLiuShuis
        {
            get { return _ZiJinLiuShuis; }
            set
            {
                _ZiJinLiuShuis = value;
                // Notification names are string literals, so renaming a property requires updating
                // its string to keep bindings working.
                this.OnPropertyChanged("ZiJinLiuShuis");
            }
        }
        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                this.OnPropertyChanged("页号");
            }
        }
        public DateTime 日期
        {
            get { return _日期; }
            set
            {
                _日期 = value;
                this.OnPropertyChanged("日期");
            }
        }
        public bool 是否作废
        {
            get { return _是否作废; }
            set
            {
                _是否作废 = value;
                this.OnPropertyChanged("是否作废");
            }
        }
        public string 显示文字
        {
            get { return _显示文字; }
            set
            {
                _显示文字 = value;
                this.OnPropertyChanged("显示文字");
            }
        }
        public ZiJinGaiShu zijingaishu
        {
            get { return _zijingaishu; }
            set
            {
                _zijingaishu = value;
                this.OnPropertyChanged("zijingaishu");
            }
        }
        public ZiJinMingXi zijinmingxi
        {
            get { return _zijinmingxi; }
            set
            {
                _zijinmingxi = value;
                this.OnPropertyChanged("zijinmingxi");
            }
        }
        bool _IsShowMore = false;
        public bool IsShowMore
        {
            get { return _IsShowMore; }
            set
            {
                _IsShowMore = value;
                this.OnPropertyChanged("IsShowMore");
            }
        }
        bool _IsShowZiJin = false;
        public bool IsShowZiJin
        {
            get { return _IsShowZiJin; }
            set
            {
                _IsShowZiJin = value;
                this.OnPropertyChanged("IsShowZiJin");
            }
        }
        #endregion
        #region override
        /// <summary>
        /// Subscribes before anything can send the refresh message. The views start on the overview
        /// with the details collapsed, and empty objects are assigned so bindings have non-null
        /// targets. Only the overview is loaded; details wait until the section is expanded.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            do_注册消息订阅();
            IsShowMore = false;
            IsShowZiJin = true;
            this.日期 = DateTime.Now;
            this.zijingaishu = new ZiJinGaiShu();
            this.zijinmingxi = new ZiJinMingXi();
            //加载资金概述
            this.RefreshZiJinGaiShu_Command.Execute(null);
        }
        public override bool OnEvent_关闭页()
        {
            // Unsubscribes before the base close logic so a closed page no longer reacts to
            // refresh messages.
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }
        #endregion
        #region PrivateMethod
        private void do_注销消息订阅()
        {
            // Sender types and the message name must match those used in `do_注册消息订阅`, or the
            // subscription stays active.
            MessagingCenter.Unsubscribe<IncomeOrPayViewModel>(this, "RefreshZiJinGuanLi");
            MessagingCenter.Unsubscribe<JiLiuZhuanViewModel>(this, "RefreshZiJinGuanLi");
        }
        private void do_注册消息订阅()
        {
            // Both senders use the same message name and the same handler, which mirrors the
            // switch command's branching without changing `IsShowZiJin`.
            MessagingCenter.Subscribe<IncomeOrPayViewModel>(this, "RefreshZiJinGuanLi", (sender) =>
            {
                if (IsShowZiJin)
                {
                    RefreshZiJinGaiShu_Command.Execute(null);
                    RefreshZiJinMingXi_Command.Execute(false);
                }
                else
                {
                    RefreshZiJinLiuShui_Command.Execute(false);
                }
            });
            // Same reload as above for messages sent by `JiLiuZhuanViewModel`, the view model
            // opened by `JiLiuZhuan_Command`.
            MessagingCenter.Subscribe<JiLiuZhuanViewModel>(this, "RefreshZiJinGuanLi", (sender) =>
            {
                if (IsShowZiJin)
                {
                    RefreshZiJinGaiShu_Command.Execute(null);
                    RefreshZiJinMingXi_Command.Execute(false);
                }
                else
                {
                    RefreshZiJinLiuShui_Command.Execute(false);
                }
            });
        }
        #endregion
    }
}
