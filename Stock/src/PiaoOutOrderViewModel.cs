/*
 * Drives a page with two paged lists of Query_PiaoOutOrder records: drafts (the News properties),
 * fetched by Query_销售订单_草稿, and a list for one date (the Olds properties), fetched by
 * Query_销售订单_审核 with QueryDateTime_old. InitializeAsync resets both page counters, subscribes to
 * refresh messages from EditPiaoOutOrderViewModel, then loads the first draft page. Each refresh
 * command either restarts at page 1 or appends the next page, and moves its counter on only when
 * rows come back. EditPiao_Command claims a busy state for the chosen record before opening the
 * editor. Closing the page removes the subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Windows.Input;
using System.Linq;

namespace Stock
{
    class PiaoOutOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// The setter swaps the whole collection and raises a change, so assigning null empties the
        /// bound list until a refresh creates a new one.
        /// </summary>
        private ObservableCollection<Query_PiaoOutOrder> _piaoinfo_News;
        public ObservableCollection<Query_PiaoOutOrder> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            set
            {
                _piaoinfo_News = value;
                OnPropertyChanged("Piaoinfo_News");
            }
        }

        private ObservableCollection<Query_PiaoOutOrder> _piaoinfo_Olds;
        public ObservableCollection<Query_PiaoOutOrder> Piaoinfo_Olds
        {
            get { return _piaoinfo_Olds; }
            set
            {
                _piaoinfo_Olds = value;
                OnPropertyChanged("Piaoinfo_Olds");
            }
        }

        /// <summary>
        /// Number of the next draft page to request. It starts at 1 and goes up by one after each
        /// page that returned rows.
        /// </summary>
        private int _pageNumber_News;
        public int PageNumber_News
        {
            get { return _pageNumber_News; }
            set
            {

                _pageNumber_News = value;
                OnPropertyChanged("PageNumber_News");
            }
        }

        private int _pageNumber_Olds;
        public int PageNumber_Olds
        {
            get { return _pageNumber_Olds; }
            set
            {

                _pageNumber_Olds = value;
                OnPropertyChanged("PageNumber_Olds");
            }
        }

        /// <summary>
        /// 打开审核时默认时间
        /// </summary>
        private DateTime _queryDateTime_old;
        /// <summary>
        /// Setting this only raises a change. The list is not reloaded until RefreshPiaoOld_Command
        /// runs.
        /// </summary>
        public DateTime QueryDateTime_old
        {
            get { return _queryDateTime_old; }
            set
            {

                _queryDateTime_old = value;
                OnPropertyChanged("QueryDateTime_old");
            }
        }

        /// <summary>
        /// Subscriptions are registered before the first load. Passing true skips the reset branch,
        /// so page 1 is fetched and appended to whatever Piaoinfo_News already holds.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            QueryDateTime_old = DateTime.Now;
            PageNumber_News = 1;
            PageNumber_Olds = 1;
            do_注册消息订阅();
            RefreshPiaoNew_Command.Execute(true);
        }

        /// <summary>
        /// Unsubscribes before base closing so refresh messages no longer reach this closed page.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }

        #region 增加票
        /// <summary>
        /// Passes null navigation data, so the editor opens with no existing record. The string
        /// parameter is unused.
        /// </summary>
        public ICommand AddPiao_Command { get { return new Command<string>(async msg =>
                                            await Service_界面跳转.ShowWindows(typeof(EditPiaoOutOrderViewModel), null, false, "销售订单")); } }

        #endregion

        #region 打开编辑窗口
        public ICommand EditPiao_Command => new Command<object>(async obj =>
        {
            // An exact type check, so a null or any other object, subclasses included, does
            // nothing.
            if (obj != null && obj.GetType() == typeof(Query_PiaoOutOrder))
            {

                var temp = obj as Query_PiaoOutOrder;
                BizResult<Query_PiaoOutOrder_ByID> result = null;

                // A non-draft record is fetched in full first, then marked busy for this machine's
                // benJiHao. An error message or a false result shows a toast and stops before
                // navigating.
                if (!temp.状态.Equals(PiaoOutOrderState.草稿.ToString()))
                {

                    //先获取一张票的所有信息
                    result = Biz_所有业务.libOut_订单.Query_一张销售订单(temp.订单票ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }


                    //判断这张票是否被别的机器设置了暂时保存的忙状态
                    var temp1 = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.入库临时保存, global_Set.Instance.benJiHao, temp.订单票ID);
                    if (!string.IsNullOrEmpty(temp1.ErrorMessage))
                    { Toast(temp1.ErrorMessage); return; }

                    if (!temp1.Result_Data)
                    {
                        Toast("设置忙状态失败");
                        return;
                    }
                }


                // The draft branch runs its checks in the reverse order: it first asks Set_票是否被打开
                // whether the record is already open, then fetches it. Because the two conditions
                // are opposites, exactly one branch runs, and result is set whenever navigation is
                // reached.
                if (temp.状态.Equals(PiaoOutOrderState.草稿.ToString()))
                {

                    //判断这张票是否已经被别的地方打开
                    var temp1 = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.入库临时保存, global_Set.Instance.benJiHao, temp.订单票ID);
                    if (!string.IsNullOrEmpty(temp1.ErrorMessage))
                    { Toast(temp1.ErrorMessage); return; }

                    if (!temp1.Result_Data)
                    {
                        Toast("这张票已经被打开");
                        return;
                    }


                    result = Biz_所有业务.libOut_订单.Query_一张销售订单(temp.订单票ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                }


                await Service_界面跳转.ShowWindows(typeof(EditPiaoOutOrderViewModel), result.Result_Data, false, "销售订单");
            }
        });

        #endregion

        #region 刷新已完成的票 及加载下一分页
        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                // False reloads from page 1; true appends the next page.
                return new Command<bool>(async (is_读取下一个分页的数据) =>
                {

                    if (is_读取下一个分页的数据 == false)
                    {
                        // Dropping the list means a new collection is built only if the query
                        // returns rows. An empty result leaves the list null.
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }

                    // After one page has loaded the counter is 2. If that page was shorter than
                    // 页长, there are no more pages. Example: 页长 20 and 12 rows loaded gives 12 <
                    // 20, so it returns. Later pages are not covered by this check. They rely on
                    // an empty result leaving the counter unchanged.
                    if (PageNumber_Olds == 2 && Piaoinfo_Olds != null && Piaoinfo_Olds.Count < global_Set.Instance.页长) { return; }

                    var temp0 = Business.Biz_所有业务.libOut_订单.Query_销售订单_审核(QueryDateTime_old, 0, PageNumber_Olds, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(temp0.ErrorMessage))
                    {
                        Toast(temp0.ErrorMessage);
                        return;
                    }


                    var temp = temp0.Result_Data;
                    // A null or empty result changes neither the list nor the counter, so the next
                    // append request asks for the same page again.
                    if (temp != null && temp.Count > 0)
                    {
                        if (Piaoinfo_Olds == null) { Piaoinfo_Olds = new ObservableCollection<Query_PiaoOutOrder>(); }

                        ToolHepler.AddRange(Piaoinfo_Olds, temp);

                        PageNumber_Olds = PageNumber_Olds + 1;
                    }

                });
            }
        }
        #endregion

        #region 刷新新增的票 及加载下一分页
        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Command<bool>(async (is_读取下一个分页的数据) =>
                {

                    if (is_读取下一个分页的数据 == false)
                    {
                        PageNumber_News = 1;
                    }
                    // The list is cleared only on an explicit reload, which has just reset the
                    // counter to 1. This is the same effect as the single reset block in
                    // RefreshPiaoOld_Command.
                    if (PageNumber_News == 1 && is_读取下一个分页的数据 == false) { Piaoinfo_News = null; }

                    // Same short-first-page stop as in the other list: with 页长 20, a first page of
                    // 7 rows leaves the counter at 2 and the count below 20.
                    if (PageNumber_News == 2 && Piaoinfo_News != null && Piaoinfo_News.Count < global_Set.Instance.页长) { return; }

                    var temp0 = Business.Biz_所有业务.libOut_订单.Query_销售订单_草稿(0, PageNumber_News, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(temp0.ErrorMessage))
                    {
                        Toast(temp0.ErrorMessage);
                        return;
                    }

                    var temp = temp0.Result_Data;
                    if (temp != null&&temp.Count>0)
                    {
                        if (Piaoinfo_News == null) { Piaoinfo_News = new ObservableCollection<Query_PiaoOutOrder>(); }

                        ToolHepler.AddRange(Piaoinfo_News, temp);

                        PageNumber_News = PageNumber_News + 1;
                    }
                });
            }
        }
        #endregion

        #region 设置已完成的日期，向后一天
        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                // Only shifts the date by one day. The list shown still belongs to the old date
                // until it is refreshed.
                return new Command(async () =>
                {
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);
                });
            }
        }
        #endregion

        #region 设置已完成的日期，向前-天
        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command(async () =>
                {
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                });
            }
        }
        #endregion

        #region 消息订阅助手
        /// <summary>
        /// 注册消息
        /// </summary>
        private void do_注册消息订阅()
        {
            #region  接受新通行证入库刷新列表消息
            // The scroll-to-top message is sent before the reload, so the view jumps to the top
            // and the draft list is rebuilt from page 1.
            Xamarin.Forms.MessagingCenter.Subscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew", sender =>
            {
                //发送一个滚动到新通行证列表到最上边的消息
                Xamarin.Forms.MessagingCenter.Send<PiaoOutOrderViewModel>(this, "NewScrollTop");
                //刷新新通行证
                RefreshPiaoNew_Command.Execute(false);

            });
            #endregion

            #region  接受已完成入库刷新列表消息
            Xamarin.Forms.MessagingCenter.Subscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld", sender =>
            {
                // Same pattern for the date list: scroll to top, then a full reload for the
                // current QueryDateTime_old.
                Xamarin.Forms.MessagingCenter.Send<PiaoOutOrderViewModel>(this, "OldScrollTop");
                RefreshPiaoOld_Command.Execute(false);

            });
            #endregion

        }

        /// <summary>
        /// 注销接收消息
        /// </summary>
        private void do_注销消息订阅()
        {
            // Removes both message names registered in do_注册消息订阅, for the same sender type and
            // subscriber.
            Xamarin.Forms.MessagingCenter.Unsubscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld");
            Xamarin.Forms.MessagingCenter.Unsubscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
        }
        #endregion

    }
}
