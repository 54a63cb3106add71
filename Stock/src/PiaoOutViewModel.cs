/*
 * Lists outgoing sales tickets in two paged collections, drafts and audited tickets for one chosen
 * day, and opens the edit screen for a new or selected ticket. InitializeAsync sets the day to now
 * and both page numbers to 1. It then subscribes to refresh messages from EditPiaoOutViewModel and
 * loads the first draft page; the audited list loads only when RefreshPiaoOld_Command runs. Both
 * refresh commands follow one pattern: a false argument restarts from page 1, a true one appends
 * the next page, and the page number advances only after a non-empty page. Closing the page
 * removes the message subscriptions.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    class PiaoOutViewModel:ViewModelBase
    {
        public PiaoOutViewModel() { }
        #region 字段属性
        /// <summary>
        /// 票信息
        /// </summary>
        private ObservableCollection<PiaoOutQuery> _piaoinfo_News;
        private ObservableCollection<PiaoOutQuery> _piaoinfo_Olds;
        /// <summary>
        /// Next 1-based page to request for each list; it advances only after a page that returned
        /// rows.
        /// </summary>
        private int _pageNumber_News;
        private int _pageNumber_Olds;
        /// <summary>
        /// Day passed to the audited-ticket query; the two date commands move it one day at a time.
        /// </summary>
        private DateTime _queryDateTime_old;



        public ICommand AddPiao_Command
        {
            get
            {
                // Each read of the property builds a new Command. Passing null as navigation data
                // opens the edit screen with no ticket loaded.
                return new Command<string>(
                async (msg) =>
                {
                    await Service_界面跳转.ShowWindows(typeof(EditPiaoOutViewModel), null,false, "销售出库");
                });
            }
        }

        public ICommand EditPiao_Command
        {
            get
            {
                return new Command(
                async (obj) =>
                {
                    // The dialog appears at once. The queries run on the task started below, off
                    // the UI thread, and the using block closes the dialog when that synchronous
                    // work ends, including every early return.
                    IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");
                    Task t = new Task(async () =>
                    {
                using (progress)
                {
                    // A null or non-PiaoOutQuery parameter does nothing except close the dialog.
                    if (obj != null && obj.GetType() == typeof(PiaoOutQuery))
                    {
                        PiaoOutQuery q = (PiaoOutQuery)obj;
                        BizResult<PiaoOutZhangOutCustomerQuery> biz_ShuTiao = null;
                        //新单
                        if (q.票状态.Equals(PiaoOut_ZhuangTai.草稿.ToString()))
                        {
                            // For a draft, the full ticket is loaded first and then marked busy
                            // under this machine's benJiHao. An error or a false result shows a
                            // toast and stops before navigation.
                            biz_ShuTiao = Biz_所有业务.libOut_查询.Query_一张销售单(q.销售票ID); //查询出来所有数调的信息
                            if (!string.IsNullOrEmpty(biz_ShuTiao.ErrorMessage))
                            {
                                base.Toast(biz_ShuTiao.ErrorMessage); return;
                            }
                            BizResult<bool> panDuan_biz_Busy = Biz_所有业务.sys_忙状态.Set_票(global::Business.BusyStatePiaoType.销售单头, global_Set.Instance.benJiHao,q.销售票ID);
                            if (!string.IsNullOrEmpty(panDuan_biz_Busy.ErrorMessage))
                            {
                                base.Toast(panDuan_biz_Busy.ErrorMessage); return;
                            }
                            if (panDuan_biz_Busy.Result_Data == false)
                            { base.Toast("设置忙状态失败"); return; }
                        }
                        //老票编辑
                        if (q.票状态.Equals(PiaoOut_ZhuangTai.已收款.ToString()) )
                        {
                            // For a paid ticket the order is reversed: the open-state check runs
                            // first, and a false result means the ticket is already open. The full
                            // ticket is loaded only after that check passes.
                            BizResult<bool> panDuan_biz_Busy = Biz_所有业务.sys_忙状态.Set_票是否被打开(global::Business.BusyStatePiaoType.销售单头, global_Set.Instance.benJiHao, q.销售票ID);
                            if (!string.IsNullOrEmpty(panDuan_biz_Busy.ErrorMessage))
                            {
                                base.Toast(panDuan_biz_Busy.ErrorMessage); return;
                            }
                            if (panDuan_biz_Busy.Result_Data == false)
                            { base.Toast("这张票已经被打开"); return; }
                            biz_ShuTiao = Biz_所有业务.libOut_查询.Query_一张销售单(q.销售票ID);
                            if (!string.IsNullOrEmpty(biz_ShuTiao.ErrorMessage))
                            {
                                base.Toast(biz_ShuTiao.ErrorMessage); return;
                            }
                        }
                        // Navigation is posted to the main thread because this code runs on a pool
                        // thread. The loaded ticket data becomes the edit screen's navigation
                        // data.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Frame.Service_界面跳转.ShowWindows(typeof(EditPiaoOutViewModel), biz_ShuTiao.Result_Data,false,"销售出库");
                        });
                    }

               }

                   });
                    t.Start();
                });
            }
        }
        /// <summary>
        /// 查询出库
        /// </summary>
        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Command<bool>(
                async (bool is_读取下一个分页的数据) =>
                {
                    //除非上拉刷新，否则一直取老数据
                    if (!is_读取下一个分页的数据)
                    {
                        // A fresh load (false) restarts at page 1 and drops the old list, so the
                        // view briefly binds to null.
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }
                    // For example, if 页长 is 20 and the first load returned 12 rows, the page
                    // number is now 2 and 12 < 20. A next-page request then returns without
                    // querying, because the first page already held everything.
                    if (PageNumber_Olds == 2 && Piaoinfo_Olds != null && Piaoinfo_Olds.Count < global_Set.Instance.页长)
                    {
                        return;
                    }
                    // The request passes a literal page size of 20 together with the chosen day
                    // and the current page number.
                    BizResult<IList<PiaoOutQuery>> shuTiao = Biz_所有业务.libOut_查询.Query_审核单(QueryDateTime_old, 0, PiaoOut_XiaoShouFangShi.未知, PageNumber_Olds, 20);
                    if (shuTiao.ErrorMessage != "") { base.Toast(shuTiao.ErrorMessage); return; }
                    IList<PiaoOutQuery> piaoOut = shuTiao.Result_Data;
                    // Rows are appended to a collection created on first use. An empty or null
                    // page leaves the page number unchanged, so a later next-page request asks for
                    // the same page again.
                    if (piaoOut!=null && piaoOut.Count > 0)
                    {
                        if (Piaoinfo_Olds == null) Piaoinfo_Olds = new ObservableCollection<PiaoOutQuery>();
                        ToolHepler.AddRange(Piaoinfo_Olds, piaoOut);
                        PageNumber_Olds++;
                    }
                    // There is no real await, so the whole body runs synchronously on the thread
                    // that executes the command.
                    await Task.FromResult(true);

                });
            }
        }
        /// <summary>
        /// 查询草稿单
        /// </summary>
        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Command<bool>(
                async (bool is_读取下一个分页的数据) =>
                {
                    //除非上拉刷新，否则一直取老数据
                    if (!is_读取下一个分页的数据)
                    {
                        // Unlike the audited list, the clear below depends on the page number. A
                        // next-page call made while still on page 1 therefore also starts a fresh
                        // list.
                        PageNumber_News = 1;
                    }
                    //第一次，就取前20个数据
                    if (PageNumber_News == 1) Piaoinfo_News = null;
                    if (PageNumber_News == 2 && Piaoinfo_News != null && Piaoinfo_News.Count < global_Set.Instance.页长)
                    {
                        return;
                    }
                    BizResult<IList<PiaoOutQuery>> shuTiao =  Biz_所有业务.libOut_查询.Query_草稿单(0, PiaoOut_XiaoShouFangShi.未知, PageNumber_News, 20);
                    if (!string.IsNullOrEmpty(shuTiao.ErrorMessage)) { base.Toast(shuTiao.ErrorMessage);return; }
                    IList<PiaoOutQuery> piaoOut = shuTiao.Result_Data;
                    if (piaoOut != null && piaoOut.Count > 0)
                    {
                        if (Piaoinfo_News == null) Piaoinfo_News = new ObservableCollection<PiaoOutQuery>();
                        ToolHepler.AddRange(Piaoinfo_News, piaoOut);
                        PageNumber_News++;
                    }
                    await Task.FromResult(true);

                });
            }
        }
        /// <summary>
        /// 修改日期
        /// </summary>
        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(
                async (obj) =>
                {
                    // Only the day changes here; the audited list reloads for the new day only
                    // when RefreshPiaoOld_Command runs with false.
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);
                    await Task.FromResult(true);
                });
            }
        }
        /// <summary>
        /// 修改日期
        /// </summary>
        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<object>(
                async (obj) =>
                {
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        ///  草稿票信息
        /// </summary>
        public ObservableCollection<PiaoOutQuery> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            set
            {
                // Setting null also raises the change, so bound views see an empty source until a
                // non-empty page arrives.
                _piaoinfo_News = value;
                this.OnPropertyChanged("Piaoinfo_News");
            }
        }
        /// <summary>
        /// 已经审核的票信息
        /// </summary>
        public ObservableCollection<PiaoOutQuery> Piaoinfo_Olds
        {
            get { return _piaoinfo_Olds; }
            set
            {
                _piaoinfo_Olds = value;
                this.OnPropertyChanged("Piaoinfo_Olds");
            }
        }
        /// <summary>
        /// 草稿票的页码
        /// </summary>
        public int PageNumber_News
        {
            get { return _pageNumber_News; }
            set
            {
                _pageNumber_News = value;
                this.OnPropertyChanged("PageNumber_News");
            }
        }
        /// <summary>
        /// 已经审核的票的页码
        /// </summary>
        public int PageNumber_Olds
        {
            get { return _pageNumber_Olds; }
            set
            {
                _pageNumber_Olds = value;
                this.OnPropertyChanged("PageNumber_Olds");
            }
        }
        /// <summary>
        /// 查看的日期
        /// </summary>
        public DateTime QueryDateTime_old
        {
            get { return _queryDateTime_old; }
            set
            {
                _queryDateTime_old = value;
                this.OnPropertyChanged("QueryDateTime_old");
            }
        }



        #endregion

        #region 页面事件响应
        /// <summary>
        /// 页面初始化异步执行的事件
        /// </summary>
        /// <returns></returns>
        public override void InitializeAsync(object navigationData)
        {
            QueryDateTime_old = DateTime.Now;
            PageNumber_News = 1;
            PageNumber_Olds = 1;
            // Subscriptions are set up before the first load. That load passes true, which skips
            // the reset branch, but because PageNumber_News was just set to 1 the command still
            // clears the list and fetches page 1.
            this.do_注册消息订阅();
            //页面第一次绑定时，下拉刷新事件不执行
            RefreshPiaoNew_Command.Execute(true);
        }
        /// <summary>
        /// 页面关闭事件
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // Subscriptions are removed before the base close logic, so later messages from the
            // edit screen do not reload this closed page's lists.
            this.do_注销消息订阅();
            return base.OnEvent_关闭页();
        }


        #endregion

        #region 页面方法

        /// <summary>
        /// 页面关闭时，注销消息订阅
        /// </summary>
        private void do_注销消息订阅()
        {
            // The sender type and message names must match the Subscribe calls exactly, or those
            // subscriptions stay registered.
            MessagingCenter.Unsubscribe<EditPiaoOutViewModel>(this, "RefreshPiaoOutOld");
            MessagingCenter.Unsubscribe<EditPiaoOutViewModel>(this, "RefreshPiaoOutNew");
        }
        /// <summary>
        /// 界面间的切换会从服务器拉取数据,切换期间的消息订阅
        /// </summary>
        private void do_注册消息订阅()
        {
            //订阅切换新票后的消息
            MessagingCenter.Subscribe<EditPiaoOutViewModel>(this, "RefreshPiaoOutNew", (sender) =>
            {
                // Drops any NewScrollTop subscription this object holds for PiaoOutViewModel
                // senders, then reloads the drafts from page 1.
                MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });
            //订阅切换老票的消息
            MessagingCenter.Subscribe<EditPiaoOutViewModel>(this, "RefreshPiaoOutOld", (sender) =>
            {
                // Same pattern for audited tickets: drops any OldScrollTop subscription, then
                // reloads from page 1 for the current QueryDateTime_old.
                MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "OldScrollTop");
                RefreshPiaoOld_Command.Execute(false);
            });
        }
        #endregion
    }
}
