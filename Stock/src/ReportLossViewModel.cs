/*
 * Backs a list page of loss or overflow tickets, shown as two paged lists: tickets still in the 新建
 * state and tickets in the 收货完毕 state for one chosen day. The page Title picks 入库方式, which in turn
 * picks the query filter and the edit screen that new or tapped tickets open in. InitializeAsync
 * must run first: it sets the day to today, resets both page counters, subscribes to refresh
 * messages and loads the first page of new tickets. Each refresh command appends one page and
 * advances its own page counter. Refresh messages from an EditLossViewModel reload a list from
 * page 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Frame;
using Business;

namespace Stock
{
	public class ReportLossViewModel : ViewModelBase
	{
		#region 属性绑定

		private ObservableCollection<Query_LossOverflow_Piao> _piaoinfo_News;
		public ObservableCollection<Query_LossOverflow_Piao> Piaoinfo_News
		{
			get { return _piaoinfo_News; }
			set
			{
				_piaoinfo_News = value;
				OnPropertyChanged("Piaoinfo_News");
			}
		}

		private ObservableCollection<Query_LossOverflow_Piao> _piaoinfo_Olds;
		public ObservableCollection<Query_LossOverflow_Piao> Piaoinfo_Olds
		{
			get { return _piaoinfo_Olds; }
			set
			{
				_piaoinfo_Olds = value;
				OnPropertyChanged("Piaoinfo_Olds");
			}
		}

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

		private DateTime _queryDateTime_old;
		public DateTime QueryDateTime_old
		{
			get { return _queryDateTime_old; }
			set
			{
				_queryDateTime_old = value;
				OnPropertyChanged("QueryDateTime_old");
			}
		}

		#endregion

		// 菜单“报溢管理”打开同一列表：列出报溢单，新增和打开的是报溢单
		Enum_PiaoIn入库方式 入库方式 { get { return Title == "报溢管理" ? Enum_PiaoIn入库方式.报溢 : Enum_PiaoIn入库方式.报损; } }
		/// <summary>
		/// 报溢 opens EditSpilloverViewModel; every other 入库方式 opens EditLossViewModel.
		/// </summary>
		Type 编辑界面 { get { return 入库方式 == Enum_PiaoIn入库方式.报溢 ? typeof(EditSpilloverViewModel) : typeof(EditLossViewModel); } }

		#region 命令绑定
		/// <summary>
		/// Each read of a command property builds a new Command instance.
		/// </summary>
		public ICommand AddPiao_Command
		{
			get
			{
				return new Command<string>(async (msg) =>
				{
                    // Null navigation data opens a blank ticket. The title concatenates the enum
                    // member name with "单", so 报损 gives "报损单".
                    await Service_界面跳转.ShowWindows(编辑界面, null, false, 入库方式 + "单");
				});
			}
		}

		public ICommand EditPiao_Command
		{
			get
			{
				return new Command<object>(async (obj) =>
				{
					// The check is on the exact type, so a subclass instance or any other object
					// makes the tap do nothing.
					if (obj != null && obj.GetType() == typeof(Query_LossOverflow_Piao))
					{
                        Query_LossOverflow_Piao item = (Query_LossOverflow_Piao)obj;
                        BizResult<Query_LossOverflow_ByID> result = null;

                        // The state is stored as text and is compared with the enum member's name.
                        // A 新建 ticket is loaded first and then marked busy for this device
                        // (benJiHao). Any error message, or a false result, shows a toast and
                        // stops navigation.
                        if (item.票状态.Equals(Enum_PiaoInState.新建.ToString()))
                        {
                            result = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(item.入库票ID);
                            if (!String.IsNullOrEmpty(result.ErrorMessage))
                            {
                                Toast(result.ErrorMessage);
                                return;
                            }
                            var bizrsult_忙碌标志 = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.报损单, global_Set.Instance.benJiHao, item.入库票ID);
                            if (!String.IsNullOrEmpty(bizrsult_忙碌标志.ErrorMessage))
                            {
                                Toast(bizrsult_忙碌标志.ErrorMessage);
                                return;
                            }
                            if (!bizrsult_忙碌标志.Result_Data)
                            {
                                Toast("设置忙状态失败");
                                return;
                            }
                        }
                        // For a 收货完毕 ticket the order is reversed: the open flag is claimed before
                        // loading. A false Result_Data means the ticket is already open elsewhere.
                        if (item.票状态.Equals(Enum_PiaoInState.收货完毕.ToString()))
                        {
                            var bizrsult_忙碌标志 = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.报损单, global_Set.Instance.benJiHao, item.入库票ID);
                            if (!String.IsNullOrEmpty(bizrsult_忙碌标志.ErrorMessage))
                            {
                                Toast(bizrsult_忙碌标志.ErrorMessage);
                                return;
                            }
                            if (!bizrsult_忙碌标志.Result_Data)
                            {
                                Toast("这张票已经被打开");
                                return;
                            }

                            result = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(item.入库票ID);
                            if (!String.IsNullOrEmpty(result.ErrorMessage))
                            {
                                Toast(result.ErrorMessage);
                                return;
                            }
                        }

                        // The loaded ticket comes from whichever state branch matched above.
                        await Service_界面跳转.ShowWindows(编辑界面, result.Result_Data, false, 入库方式 + "单");
					}
				});
			}
		}

		public ICommand RefreshPiaoOld_Command
		{
			get
			{
				// Passing true fetches the next page. Passing false restarts at page 1 with the
				// list cleared.
				return new Command<bool>(async (is_读取下一个分页的数据) =>
				{
                    if (!is_读取下一个分页的数据)
                    {
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }
                    //清单优化修改读取分页时把分页设置加1来判断，如果小于等于就把最后一页出来，加载数小于分页就return。
                    if (PageNumber_Olds == 2 && Piaoinfo_Olds != null && Piaoinfo_Olds.Count < global_Set.Instance.页长)
                        return;
					// The guard above stops paging when only page 1 has been loaded and it was
					// short. For example, with 页长 = 20 and 7 rows on the first page,
					// PageNumber_Olds is 2 and 7 < 20, so the method returns without a query. The
					// same day is passed as both range ends, so only QueryDateTime_old is listed.
					var bizrsult = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(
                        QueryDateTime_old,
                        QueryDateTime_old,
                        Enum_PiaoInState.收货完毕,
						入库方式,
						0,
                        PageNumber_Olds,
                        global_Set.Instance.页长);

					// On error the list and page counter stay as they were.
					if (bizrsult.ErrorMessage != "")
					{
						Toast(bizrsult.ErrorMessage);
						return;
					}

					var list = bizrsult.Result_Data;
                    //清单优化，加载数为0(没数据)直接return出来
					if (list != null && list.Count > 0)
					{
                        if (Piaoinfo_Olds == null)
                        {
                            Piaoinfo_Olds = new ObservableCollection<Query_LossOverflow_Piao>();
                        }
                        // The page counter advances only when rows arrived, so an empty result
                        // makes the next call request the same page again.
                        Piaoinfo_Olds.AddRange(list);
                        PageNumber_Olds++;
					}
					// The query above is a synchronous call. This await exists only so the async
					// lambda contains an await.
					await Task.FromResult(true);
				});
			}
		}

		public ICommand RefreshPiaoNew_Command
		{
			get
			{
                return new Command<bool>(async (is_读取下一个分页的数据) =>
				{
                    if (!is_读取下一个分页的数据)
                    {
                        // Unlike the Olds command, the list is cleared whenever the page is 1, not
                        // only on a reset. An initial call with true after InitializeAsync
                        // therefore also starts from an empty list.
                        PageNumber_News = 1;
                    }
                    if (PageNumber_News == 1)
                    {
                        Piaoinfo_News = null;
                    }
                    //清单优化修改读取分页时把分页设置加1来判断，如果小于等于就把最后一页出来，加载数小于分页就return。
                    if (PageNumber_News == 2 && Piaoinfo_News != null && Piaoinfo_News.Count < global_Set.Instance.页长)
                        return;
                    // This query uses DateTime.MinValue for both range ends, so the new-ticket
                    // list does not depend on QueryDateTime_old.
                    var bizrsult = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(
                        DateTime.MinValue,
                        DateTime.MinValue,
                        Enum_PiaoInState.新建,
						入库方式,
						0,
                        PageNumber_News,
                        global_Set.Instance.页长);

                    if (!String.IsNullOrEmpty(bizrsult.ErrorMessage))
                    {
                        Toast(bizrsult.ErrorMessage);
                        return;
                    }
					var list = bizrsult.Result_Data;
                    //清单优化，加载数为0(没数据)直接return出来
					if (list!=null&&list.Count>0)
					{
                        if (Piaoinfo_News == null)
                        {
                            Piaoinfo_News = new ObservableCollection<Query_LossOverflow_Piao>();
                        }
                        Piaoinfo_News.AddRange(list);
                        PageNumber_News++;
					}
					await Task.FromResult(true);
				});
			}
		}

        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Only the date changes here. No list reload happens in this command.
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);
                    await Task.FromResult(true);
                });
            }
        }

        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await Task.FromResult(true);
                });
            }
        }
		#endregion

		public override void InitializeAsync(object navigationData)
		{
            // Only the new-ticket list is loaded at start. The old list stays null until
            // RefreshPiaoOld_Command runs.
            QueryDateTime_old = DateTime.Now;

			PageNumber_News = 1;
			PageNumber_Olds = 1;

			do_注册消息订阅();

            // The page is already 1, so this clears Piaoinfo_News and loads the first page even
            // though the argument is true.
            RefreshPiaoNew_Command.Execute(true);
		}

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing before the base close keeps the handlers from firing on a closed page.
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

		private void do_注销消息订阅()
		{
			MessagingCenter.Unsubscribe<EditLossViewModel>(this, "RefreshLossOld");
			MessagingCenter.Unsubscribe<EditLossViewModel>(this, "RefreshLossNew");
		}

		private void do_注册消息订阅()
		{
			// These handlers receive only messages whose sender is an EditLossViewModel. Each
			// handler asks the view to scroll its list to the top, then reloads from page 1.
			MessagingCenter.Subscribe<EditLossViewModel>(this, "RefreshLossNew", (sender) =>
			{
                //增加清单新单向上滚动到顶
                MessagingCenter.Send<ReportLossViewModel>(this, "NewScrollTop");
				RefreshPiaoNew_Command.Execute(false);
			});

			MessagingCenter.Subscribe<EditLossViewModel>(this, "RefreshLossOld", (sender) =>
			{               
                //增加清单旧单向上滚动到顶
                MessagingCenter.Send<ReportLossViewModel>(this, "OldScrollTop");
                // Passing false resets PageNumber_Olds to 1 and clears the old list before the
                // first page is fetched again.
                RefreshPiaoOld_Command.Execute(false);
			});
		}
	}
}
