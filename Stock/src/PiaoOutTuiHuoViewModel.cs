/*
 * Backs a page that lists sales-return tickets in two paged lists: drafts in Piaoinfo_News and
 * reviewed tickets for one chosen day in Piaoinfo_Olds. Each refresh command asks
 * Biz_所有业务.libOut_查询 for page PageNumber of 20 rows, appends what comes back to its
 * ObservableCollection and advances its page counter, so calling with true loads the next page
 * while false starts again from page 1. Adding or editing a ticket opens
 * EditPiaoOutTuiHuoViewModel in "销售退货" mode, and editing first takes or checks the ticket's busy
 * state for this machine. InitializeAsync sets today's date and page 1, loads drafts, and
 * subscribes to MessagingCenter so the edit page can trigger refreshes; closing the page removes
 * those subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    class PiaoOutTuiHuoViewModel : Frame.ViewModelBase
    {
        #region Command
        /// <summary>
        /// '新增一张销售票
        /// </summary>
        public ICommand AddPiao_Command
        {
            get
            {
                // Each read of the property builds a new Command; the string argument is ignored
                // and null navigation data makes the edit page start with no existing ticket.
                return new Command<string>(async (msg) =>
                {
                    //打开退货单编辑页，并告诉页面用退货模式
                    await Service_界面跳转.ShowWindows(typeof(EditPiaoOutTuiHuoViewModel), null, false, "销售退货");
                });
            }
        }
        /// <summary>
        /// 编辑一张销售票
        /// </summary>
        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // The exact type match means null, other row types and classes derived from
                    // PiaoOutQuery are all ignored without a message.
                    if (obj != null && obj.GetType() == typeof(PiaoOutQuery))
                    {
                        PiaoOutQuery aLine = (PiaoOutQuery)obj;

                        BizResult<PiaoOutZhangOutCustomerQuery> resXiaoShou = null;

                        // The status is compared with the enum member's name as a string; only 草稿
                        // and 已收款 rows load a ticket before navigation.
                        if (aLine.票状态.Equals(PiaoOut_ZhuangTai.草稿.ToString()))
                        {
                            // For drafts the ticket is loaded before the busy flag is set, so a
                            // failed load returns without leaving the ticket marked busy.
                            resXiaoShou = Biz_所有业务.libOut_查询.Query_一张销售单(aLine.销售票ID);
                            // 检查返回的
                            if (!string.IsNullOrEmpty(resXiaoShou.ErrorMessage))
                            {
                                Toast(resXiaoShou.ErrorMessage);
                                // 不处理
                                return;
                            }


                            // 设置忙状态
                            BizResult<bool> bizReturn = Biz_所有业务.sys_忙状态.Set_票(Business.BusyStatePiaoType.销售退货票, global_Set.Instance.benJiHao, aLine.销售票ID);
                            // 检查返回的
                            if (!string.IsNullOrEmpty(bizReturn.ErrorMessage))
                            {
                                Toast(bizReturn.ErrorMessage);
                                // 不处理
                                return;
                            }
                            else if (bizReturn.Result_Data == false)
                            {
                                // A false result without an error message still means the busy
                                // state was not taken, so the edit page is not opened.
                                Toast("设置忙状态失败");
                                return;
                            }

                        }

                        // For received tickets the order is reversed: the open check runs first
                        // and the ticket is loaded only if it passes.
                        if (aLine.票状态.Equals(PiaoOut_ZhuangTai.已收款.ToString()))
                        {
                            // 查看这张票是否被打开
                            BizResult<bool> bizReturn = Biz_所有业务.sys_忙状态.Set_票是否被打开(Business.BusyStatePiaoType.销售退货票, global_Set.Instance.benJiHao, aLine.销售票ID);
                            // 检查返回的
                            if (!string.IsNullOrEmpty(bizReturn.ErrorMessage))
                            {
                                Toast(bizReturn.ErrorMessage);
                                // 不处理
                                return;
                            }
                            else if (bizReturn.Result_Data == false)
                            {
                                // A false result here is reported as the ticket already being
                                // open, and navigation is skipped.
                                Toast("这张票已经被打开");
                                return;
                            }

                            resXiaoShou = Biz_所有业务.libOut_查询.Query_一张销售单(aLine.销售票ID);

                            // 检查返回的
                            if (!string.IsNullOrEmpty(resXiaoShou.ErrorMessage))
                            {
                                Toast(resXiaoShou.ErrorMessage);
                                // 不处理
                                return;
                            }


                        }

                        // The loaded sales ticket becomes the edit page's navigation data, with
                        // the same "销售退货" mode used for a new ticket.
                        await Service_界面跳转.ShowWindows(typeof(EditPiaoOutTuiHuoViewModel), resXiaoShou.Result_Data, false, "销售退货");


                    }
                });
            }
        }
        /// <summary>
        /// 刷新票
        /// </summary>
        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                // The bool argument selects between appending the next page (true) and reloading
                // from page 1 (false).
                return new Command<bool>(async (is_读取下一个分页的数据) =>
                {

                    // Resetting both page and list keeps rows from an earlier date or earlier
                    // pages from staying on screen; e.g. after pages 1 and 2 the counter is 3, and
                    // false brings it back to 1, clears the list and reloads only page 1.
                    if (is_读取下一个分页的数据 == false)
                    {
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }

                    // Reviewed return tickets for the day in QueryDateTime_old, 20 rows per page.
                    BizResult<System.Collections.Generic.IList<PiaoOutQuery>> resPiaoOut = Business.Biz_所有业务.libOut_查询.Query_审核单(QueryDateTime_old,
                        0,
                        PiaoOut_XiaoShouFangShi.退货, PageNumber_Olds, 20);
                    // On error the page counter is left as it was, so the next request asks for
                    // the same page again.
                    if (resPiaoOut.ErrorMessage != "")
                    {
                        Toast(resPiaoOut.ErrorMessage);
                        return;
                    }

                    System.Collections.Generic.IList<PiaoOutQuery> vipPiaoOutQueryt = resPiaoOut.Result_Data;

                    // The counter moves on only when rows came back; an empty page leaves it
                    // unchanged, so scrolling further asks for that page again.
                    if (vipPiaoOutQueryt != null && vipPiaoOutQueryt.Count > 0)
                    {
                        if (Piaoinfo_Olds == null)
                        {
                            // The list is created on first use because a reset sets it to null.
                            Piaoinfo_Olds = new ObservableCollection<PiaoOutQuery>();
                        }

                        Piaoinfo_Olds.AddRange(vipPiaoOutQueryt);
                        PageNumber_Olds++;

                    }
                    //end  异步后操作请放在此行下面
                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// 刷新票
        /// </summary>
        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Command<bool>(async (is_读取下一个分页的数据) =>
                {

                    // Unlike the reviewed list, the draft list is also cleared whenever the
                    // counter is already 1, which covers the first load from InitializeAsync that
                    // passes true.
                    if (is_读取下一个分页的数据 == false)
                    {
                        PageNumber_News = 1;
                    }

                    if (this.PageNumber_News == 1)
                    {
                        Piaoinfo_News = null;
                    }

                    // The draft query takes no date, so drafts from every day are paged together.
                    BizResult<System.Collections.Generic.IList<PiaoOutQuery>> resPiaoOut = Business.Biz_所有业务.libOut_查询.Query_草稿单(0, PiaoOut_XiaoShouFangShi.退货, PageNumber_News, 20);
                    // 检查返回的
                    if (!string.IsNullOrEmpty(resPiaoOut.ErrorMessage))
                    {
                        Toast(resPiaoOut.ErrorMessage);
                        // 不处理
                        return;
                    }

                    System.Collections.Generic.IList<PiaoOutQuery> vipPiaoOutQueryt = resPiaoOut.Result_Data;

                    if (vipPiaoOutQueryt != null && vipPiaoOutQueryt.Count > 0)
                    {
                        if (Piaoinfo_News == null)
                        {
                            Piaoinfo_News = new ObservableCollection<PiaoOutQuery>();
                        }

                        Piaoinfo_News.AddRange(vipPiaoOutQueryt);
                        PageNumber_News++;
                    }


                    //end  异步后操作请放在此行下面
                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// 查询下一天日期
        /// </summary>
        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Changing the date does not reload Piaoinfo_Olds by itself;
                    // RefreshPiaoOld_Command has to run with false to show the new day.
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);

                    //end  异步后操作请放在此行下面
                    await Task.FromResult(true);
                });
            }
        }

        /// <summary>
        /// //查询上一天日期
        /// </summary>
        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Moves the query date back one day, keeping the time of day; e.g. 10:00 today
                    // becomes 10:00 yesterday.
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);

                    //end  异步后操作请放在此行下面
                    await Task.FromResult(true);
                });
            }
        }

        #endregion

        #region 属性
        /// <summary>
        /// 未审批票
        /// </summary>
        private ObservableCollection<PiaoOutQuery> _piaoinfo_News;
        /// <summary>
        /// 查询草稿
        /// </summary>
        public ObservableCollection<PiaoOutQuery> Piaoinfo_News
        {
            get
            {
                return _piaoinfo_News;
            }
            // Replacing the whole collection raises the change notice, while AddRange changes the
            // existing collection in place.
            set
            {
                _piaoinfo_News = value;

                OnPropertyChanged("Piaoinfo_News");
            }
        }
        /// <summary>
        /// 所有审批票
        /// </summary>
        private ObservableCollection<PiaoOutQuery> _piaoinfo_Olds;
        /// <summary>
        /// 查询已审核票
        /// </summary>
        public ObservableCollection<PiaoOutQuery> Piaoinfo_Olds
        {
            get
            {
                return _piaoinfo_Olds;
            }
            set
            {
                _piaoinfo_Olds = value;

                OnPropertyChanged("Piaoinfo_Olds");
            }
        }

        /// <summary>
        /// 分页当前读取的页码 23/7/27 
        /// </summary>
        private int _pageNumber_News;
        /// <summary>
        /// Next draft page to request: set to 1 on start or reset and raised by one after each
        /// non-empty page.
        /// </summary>
        public int PageNumber_News
        {
            get
            {
                return _pageNumber_News;
            }
            set
            {
                _pageNumber_News = value;
                OnPropertyChanged("PageNumber_News");
            }
        }
        /// <summary>
        /// 分页当前读取的页码 23/7/27 
        /// </summary>
        private int _pageNumber_Olds;
        /// <summary>
        /// Next reviewed page to request, kept in the same way as PageNumber_News.
        /// </summary>
        public int PageNumber_Olds
        {
            get
            {
                return _pageNumber_Olds;
            }
            set
            {
                _pageNumber_Olds = value;
                OnPropertyChanged("PageNumber_Olds");
            }
        }
        /// <summary>
        /// 查询老单的时间
        /// </summary>
        private DateTime _queryDateTime_old;
        /// <summary>
        /// Day used by the reviewed-ticket query; it starts at DateTime.Now and is moved one day at
        /// a time by the Next and Previous commands.
        /// </summary>
        public DateTime QueryDateTime_old
        {
            get
            {
                return _queryDateTime_old;
            }

            set
            {
                _queryDateTime_old = value;
                OnPropertyChanged("QueryDateTime_old");
            }
        }
        #endregion


        /// <summary>
        /// Unsubscribing before the base close means refresh messages from the edit page no longer
        /// reach this closed page.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息订阅();
            return base.OnEvent_关闭页();//是否执行返回上一页操作
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }

        /// <summary>
        /// Date and page counters are set before the first refresh, because the draft query reads
        /// PageNumber_News.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {

            QueryDateTime_old = DateTime.Now;
            PageNumber_News = 1;

            PageNumber_Olds = 1;

            do_注册消息订阅();
            // 查询未审核票 
            RefreshPiaoNew_Command.Execute(true);

            //20240529 事件还是打开吧，避免无数据
            do_注册消息订阅();

            }

        /// <summary>
        /// The message names and sender type must match those in do_注册消息订阅 exactly, or the
        /// subscriptions stay active.
        /// </summary>
        private void do_注销消息订阅()
        {
            // 退出本页时取消注册
            MessagingCenter.Unsubscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutOld");
            // 退出本页时取消注册
            MessagingCenter.Unsubscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew");
        }
        private void do_注册消息订阅()
        {
            // 订阅刷新事件必须这样处理，用于退出本页时取消注册
            MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew", sender =>
            {
                MessagingCenter.Send(this, "NewScrollTop");

                RefreshPiaoNew_Command.Execute(false);
            });
            MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutOld", sender =>
            {
                MessagingCenter.Send(this, "OldScrollTop");

                RefreshPiaoOld_Command.Execute(false);
            });

        }

        /// <summary>
        /// Reloads both lists from page 1, drafts first and then reviewed tickets for the current
        /// query date.
        /// </summary>
        private void Vm_event_refreshPiaoTuiHuo()
        {
            RefreshPiaoNew_Command.Execute(false);
            RefreshPiaoOld_Command.Execute(false);
        }

    }
}
