/*
 * A view model for querying outbound sales orders, with a date range, warehouse, order state and
 * customer name as filters, paged loading, a totals popup and a user-chosen set of visible
 * columns. InitializeAsync adds the menu buttons, loads the column settings stored under this
 * type's name, sets default filters, loads the first page and subscribes to column-selection
 * messages; OnEvent_关闭页 removes that subscription. RefreshPiaoAsync either resets or appends, and
 * moves 页号 forward after each non-empty page. The column name lists are static, so every instance
 * of this view model shares them.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryPiaoOutOrderViewModel : ListViewModelBase
    {

        #region 自定义列 

        /// <summary>
        /// Comma-separated list of every column the user can choose from; it is assigned in
        /// InitializeAsync and offered in the column dialog.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";

        /// <summary>
        /// Comma-separated list of the columns currently shown; it is persisted per type through
        /// Base_GlobalSet.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";

        #endregion


        #region 属性

        string _customerName;
        public string CustOmerName
        {
            get => _customerName;
            set
            {
                _customerName = value;
                this.OnPropertyChanged("CustOmerName");
            }
        }


        ObservableCollection<string> _DateUnits;
        public ObservableCollection<string> DateUnits
        {
            get
            {
                return _DateUnits;
            }
            set
            {
                _DateUnits = value;
                OnPropertyChanged("DateUnits");
            }
        }

        string _DateUnit_Now;
        public string DateUnit_Now
        {
            get
            {
                return _DateUnit_Now;
            }
            set
            {
                _DateUnit_Now = value;
                OnPropertyChanged("DateUnit_Now");
            }
        }

        /// <summary>
        /// Sets 开始日期 and 结束日期 from DateUnit_Now and then reloads from page 1. The "昨天" and "最近7天"
        /// cases use DateTime.Now, so the time of day is kept. An unknown unit leaves both dates
        /// unchanged but still reloads.
        /// </summary>
        public ICommand Switch时间单位_Command => new Command<object>(async (obj) =>
        {
            switch (DateUnit_Now)
            {
                case "今天":
                    开始日期 = DateTime.Now.Date;
                    结束日期 = DateTime.Now.Date;
                    break;
                case "昨天":
                    开始日期 = DateTime.Now.AddDays(-1);
                    结束日期 = DateTime.Now.AddDays(-1);
                    break;
                case "最近7天":
                    开始日期 = DateTime.Now.AddDays(-7);
                    结束日期 = DateTime.Now.Date;
                    break;
                case "本月":
                    开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    结束日期 = DateTime.Now.Date;
                    break;
                case "上月":
                    // If today is 15 March, the start is 1 February, and the end is 1 March minus
                    // one day, which is the last day of February in leap and non-leap years.
                    开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                    结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                    break;
                default:
                    break;
            }

            // Passing false makes RefreshPiaoAsync reset 页号 and the list instead of appending.
            RefreshPiao_Command.Execute(false);
        });


        DateTime _开始日期;

        public DateTime 开始日期
        {
            get { return _开始日期; }
            set
            {
                _开始日期 = value;
                this.OnPropertyChanged("开始日期");
            }
        }

        DateTime _结束日期;

        public DateTime 结束日期
        {
            get { return _结束日期; }
            set
            {
                _结束日期 = value;
                this.OnPropertyChanged("结束日期");
            }
        }


        ObservableCollection<Query_PiaoOutOrder> _piaoOutQueries;

        public ObservableCollection<Query_PiaoOutOrder> PiaoOutQueries
        {
            get
            {
                return _piaoOutQueries;
            }
            set
            {
                _piaoOutQueries = value;
                OnPropertyChanged("PiaoOutQueries");
            }
        }


        /// <summary>
        /// The detail navigation is started without being awaited.
        /// </summary>
        public ICommand QueryDetial_Command =>new Command<object>((info) =>
        {
            QueryDetialAsync(info);

        });


        ObservableCollection<Lib> _Libs;
        public ObservableCollection<Lib> Libs
        {
            get { return _Libs; }
            set
            {
                _Libs = value;
                OnPropertyChanged("Libs");
            }
        }

        Lib _Now_Lib;
        public Lib Now_Lib
        {
            get { return _Now_Lib; }
            set
            {
                _Now_Lib = value;
                OnPropertyChanged("Now_Lib");
            }
        }



        ObservableCollection<string> _PiaoStates;
        public ObservableCollection<string> PiaoStates
        {
            get { return _PiaoStates; }
            set
            {
                _PiaoStates = value;
                OnPropertyChanged("PiaoStates");
            }
        }

        string _Now_PiaoState;
        public string Now_PiaoState
        {
            get { return _Now_PiaoState; }
            set
            {
                _Now_PiaoState = value;
                OnPropertyChanged("Now_PiaoState");
            }
        }



        /// <summary>
        /// The next page number to request. It starts at 1 and is incremented only after a page
        /// returns rows.
        /// </summary>
        int _页号;
        public int 页号
        {
            get
            {
                return _页号;
            }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }

        /// <summary>
        /// The argument chooses the mode: true appends the next page, and false clears the list and
        /// starts again at page 1.
        /// </summary>
        public ICommand RefreshPiao_Command => new Command<bool>(async (obj) =>
        {
            await RefreshPiaoAsync(obj);
        });

        bool _IsEnabled仓库;
        public bool IsEnabled仓库
        {
            get
            {
                return _IsEnabled仓库;
            }
            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged("IsEnabled仓库");
            }
        }

        #region 选择列
        public ICommand RefreshCustomColumn_Command => new Command<object>(async (info) =>
        {
            await RefreshCustomColumn(info);
        });
        #endregion


        bool _IsLoadAll;
        public bool IsLoadAll
        {
            get
            {
                return _IsLoadAll;
            }
            set
            {
                _IsLoadAll = value;
                OnPropertyChanged("IsLoadAll");
            }
        }

        #region 菜单-合计信息
        public ICommand RefreshPiaoHeJi_Command => new Command<object>((info) =>
        {
            RefreshPiaoHeJiAsync(info);
        });

        #endregion


        /// <summary>
        /// Opens a sheet with two entries, totals and custom columns, and each entry runs the
        /// matching command.
        /// </summary>
        public ICommand 弹出菜单列表_Command => new Command<object>((info) =>
        {
            Service_对话框.ActionSheetNew(TitleView, GetType(), "", new[]
            {
                        new ActionSheetOption(
                            "合计信息",
                            () => {
                                RefreshPiaoHeJi_Command.Execute(null);
                            }),
                        new ActionSheetOption(
                            "自定义列",
                            () =>{
                                // The current static selection is passed, but RefreshCustomColumn
                                // builds its dialog from the static properties directly.
                                RefreshCustomColumn_Command.Execute(SelectedColumnNames);
                            })
            });
        });

        public ICommand QueryLayout_Command => new Command<object>((info) =>
        {
            // Sends a message with this view model as sender; nothing in this class subscribes to
            // it.
            MessagingCenter.Send(this, "OpenOrCloseLayoutPiaoOutOrder");
        });

        #endregion


        #region 方法


        /// <summary>
        /// The order matters: the column settings must be in place before base.InitializeAsync, and
        /// the filters must be set before the first RefreshPiaoAsync call reads them.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            #region 基础自定义列
            MenubtnLists.Add(new Menubtn("whitequery.png", true, QueryLayout_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, 弹出菜单列表_Command));

            AllColumnNames = "交货日期,录入日期,票号,顾客地址,联系人,品种数,订单总额,联系电话,顾客分类,顾客所属区域,经办人,操作员,备注,单据号,操作员1,顾客分类2,联系方式2";
            IsEnabled仓库 = true;
            //首次打开，设置默认列
            if (!global_Set.Instance.NoFirstOpenPiaoOutOrder)
            {
                // Writes the default column set under this type's full name only while
                // NoFirstOpenPiaoOutOrder is false; it is set true below, so later opens keep the
                // user's saved choice.
                Base_GlobalSet._instant.AddOrUpdateValue(
                    GetType().ToString(),
                    "票号,录入日期,订单金额,品种数,单据号,联系电话");
            }
            // Falls back to every column when nothing has been stored under this key.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(
                GetType().ToString(),
                AllColumnNames);


            // The base class works on the Base* copies, so they are filled before
            // base.InitializeAsync and read back after it.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);

            //Base_界面基类那里可能先操作过，所以重新赋值
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;


            SetListViewRowHeight();
            // Marks the first open as done, so the default column set is written once.
            global_Set.Instance.NoFirstOpenPiaoOutOrder = true;
            #endregion

            this.IsShowMenu = true;
            this.IsShowQuery = true;
            // DateUnit_Now starts at the first unit, but the dates below are set directly to
            // yesterday through today and not through the switch command.
            this.DateUnits = new ObservableCollection<string>(new List<string> { "今天", "昨天", "最近7天", "本月", "上月" });
            this.DateUnit_Now = DateUnits.First();

            // The state names come from the PiaoOutOrderState enum, and RefreshPiaoAsync parses
            // Now_PiaoState back with GetEnum, so the selection must stay an enum name.
            this.PiaoStates = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOutOrderState)));
            this.Now_PiaoState = PiaoOutOrderState.待发货.ToString();

            this.Libs = new ObservableCollection<Business.Lib>();
            // The "全部" entry carries 仓库ID 0, and that id is passed unchanged to the query methods.
            this.Libs.Add(new Lib { 仓库名称 = "全部", 仓库ID = 0 });
            ToolHepler.AddRange(this.Libs, Biz_缓存资料.libList);
            this.Now_Lib = this.Libs[0];

            this.CustOmerName = null;
            this.开始日期 = DateTime.Now.Date.AddDays(-1);
            this.结束日期 = DateTime.Now.Date;

            this.PiaoOutQueries = null;
            this.页号 = 1;

            //not 管理员
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || global_Set.Instance.ChainModeLibID != 0)
            {
                // Users without the all-warehouse right, or in chain mode, get a locked picker set
                // to the warehouse found for ChainModeLibID.
                this.IsEnabled仓库 = false;
                this.Now_Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            // Not awaited. With 页号 at 1 and the list null, append mode still loads the first page.
            RefreshPiaoAsync(true);
            SetListViewRowHeight();

            //接收选择列
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // The dialog message is broadcast, so selections made for other view model types
                // are ignored.
                if (sender.parentWindowType != GetType())
                {
                    return;
                }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                // Persists the new selection so the next InitializeAsync reads it back.
                Base_GlobalSet._instant.AddOrUpdateValue(
                        GetType().ToString(),
                        arg);
                MessagingCenter.Send(this, "ScrollTop");
                // Scrolls to the top, then reloads from page 1 so the list is rebuilt with the new
                // column set.
                RefreshPiao_Command.Execute(false);
            });

        }


        /// <summary>
        /// Fetches one page of 页长 rows for the current filters and appends it to PiaoOutQueries.
        /// </summary>
        private async Task RefreshPiaoAsync(bool is追加)
        {
            if (!is追加)
            {
                this.页号 = 1;
                this.PiaoOutQueries = null;
            }

            //不足一页则不加载更多
            if (页号 == 2 && this.PiaoOutQueries != null && this.PiaoOutQueries.Count < global_Set.Instance.页长)
            {
                return;
            }

            PiaoOutOrderState state = ToolHepler.GetEnum<PiaoOutOrderState>(Now_PiaoState);
            var bizResult_Data = Biz_所有业务.libOut_订单.Query_销售订单查询(开始日期, 结束日期,
                                                                   Now_Lib.仓库ID,
                                                                   页号, global_Set.Instance.页长, state, CustOmerName);
            // On error the list is left as it was; after a reset it stays null until a later call
            // succeeds.
            if (!string.IsNullOrEmpty(bizResult_Data.ErrorMessage))
            {
                Toast(bizResult_Data.ErrorMessage);
                return;
            }
            if (PiaoOutQueries == null)
            {
                PiaoOutQueries = new ObservableCollection<Query_PiaoOutOrder>();
            }
            // A non-empty page is appended and moves 页号 on. An empty page sets IsLoadAll and
            // leaves 页号 unchanged.
            if (bizResult_Data.Result_Data != null && bizResult_Data.Result_Data.Count > 0)
            {
                ToolHepler.AddRange(PiaoOutQueries, bizResult_Data.Result_Data);
                this.页号++;
                IsLoadAll = false;
            }
            else
            {
                IsLoadAll = true;
            }

            // Runs only when no rows have been loaded at all, not when just the last page is
            // empty.
            if (PiaoOutQueries.Count == 0)
            {
                Toast("没有更多数据");
            }

        }


        /// <summary>
        /// The exact-type check rejects null and any subclass of Query_PiaoOutOrder. A match opens
        /// the detail view model with the row as navigation data.
        /// </summary>
        private async Task QueryDetialAsync(object obj)
        {
            if (obj == null || obj.GetType() != typeof(Query_PiaoOutOrder))
            {
                return;
            }

            var model = obj as Query_PiaoOutOrder;
            await Service_界面跳转.ShowWindows(typeof(QueryPiaoOutOrderDetailViewModel), model, false, "销售订单详情");
        }


        #region 合计信息
        /// <summary>
        /// Queries totals with the same filters as the list but without paging, then shows them as
        /// three text entries in a sheet.
        /// </summary>
        private void RefreshPiaoHeJiAsync(object obj)
        {
            PiaoOutOrderState state = ToolHepler.GetEnum<PiaoOutOrderState>(Now_PiaoState);
            var bizResult_HeJi = Biz_所有业务.libOut_订单.Query_销售订单查询_合计(开始日期, 结束日期,
                                                                   Now_Lib.仓库ID,
                                                                    state,CustOmerName);

            if (!string.IsNullOrEmpty(bizResult_HeJi.ErrorMessage))
            {
                Toast(bizResult_HeJi.ErrorMessage);
                return;
            }


            // "0.##" drops trailing zeros: 1234.50 shows as "1234.5", and 7 shows as "7".
            string 总品种数 = "总品种数：" + bizResult_HeJi.Result_Data.总品种数.ToString("0.##");
            string 总单数 = "记录数：" + bizResult_HeJi.Result_Data.记录数.ToString("0.##");
            string 总数量 = "订单总金额：" + bizResult_HeJi.Result_Data.订单总金额.ToString("0.##");

            //弹出
            ActionSheet(TitleView, "合计信息", new[] {
                        new ActionSheetOption(
                            总品种数),
                        new ActionSheetOption(
                            总单数),
                        new ActionSheetOption(
                           总数量),
            });
        }
        #endregion


        #region 自定义列
        /// <summary>
        /// Opens the column dialog with every column, the current selection and this type. The
        /// chosen result comes back through the "SelectDgvColumn" message handled in
        /// InitializeAsync.
        /// </summary>
        private async Task RefreshCustomColumn(object obj)
        {
            string selectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(
                         this.GetType().ToString(),
                         AllColumnNames);

            await Service_界面跳转.ShowdgvDialog(TitleView,
                            new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        }
        #endregion



        /// <summary>
        /// Removes the subscription made in InitializeAsync, so a closed page no longer reacts to
        /// column selections.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }

        #endregion
    }
}
