/*
 * Lists sales tickets that match a date range, ticket status, sales method, warehouse and customer
 * name, loading them one page at a time and showing totals, ticket details, column choices and
 * sharing on demand. InitializeAsync must run first: it fills the filter lists, restores the saved
 * column choice, loads the first page and subscribes to column-selection messages.
 * RefreshPiaoAsync appends each page to PiaoOutQueries and advances 页号. The static column-name
 * strings and the base fields BaseAllColumnNames and BaseSelectedColumnNames are copied back and
 * forth, and SetListViewRowHeight reads the base copy. OnEvent_关闭页 removes the subscription.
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
    partial class QueryPiaoOutViewModel : ListViewModelBase
    {
        /// <summary>
        /// 全部列名
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        /// <summary>
        /// 已选择的列名
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";
        /// <summary>
        /// Customer filter, reset to null by InitializeAsync and passed unchanged to both the page
        /// query and the totals query.
        /// </summary>
        private string _customerName;
        /// <summary>
        /// 顾客名
        /// </summary>
        public string CustOmerName
        {
            get { return _customerName; }
            set
            {
                _customerName = value;
                OnPropertyChanged("CustOmerName");
            }
        }

        /// <summary>
        /// Filled by InitializeAsync with five labels that must match the case strings in
        /// Switch时间单位_Command exactly, or selecting one changes nothing.
        /// </summary>
        private ObservableCollection<string> _DateUnits;
        /// <summary>
        /// 时间单位
        /// </summary>
        public ObservableCollection<string> DateUnits
        {
            get { return _DateUnits; }
            set
            {
                _DateUnits = value;
                this.OnPropertyChanged("DateUnits");
            }
        }
        /// <summary>
        /// Setting this only records the choice; the dates change when Switch时间单位_Command is
        /// executed.
        /// </summary>
        private string _DateUnit_Now;
        /// <summary>
        /// 时间单位_Now
        /// </summary>
        public string DateUnit_Now
        {
            get { return _DateUnit_Now; }
            set
            {
                _DateUnit_Now = value;
                OnPropertyChanged("DateUnit_Now");
            }
        }
        /// <summary>
        /// 切换时间单位_Command
        /// </summary>
        public ICommand Switch时间单位_Command
        {
            get
            {
                // Each read of the property builds a new Command, and executing it only assigns
                // 开始日期 and 结束日期 without running a query.
                return new Command(() =>
                {
                    // With no unit selected, both dates keep their current values.
                    if (DateUnit_Now == null)
                    {
                        return;
                    }
                    // A string matching no case also leaves both dates unchanged.
                    switch (DateUnit_Now)
                    {
                        case "今天":
                            {
                                开始日期 = DateTime.Now.Date;
                                结束日期 = DateTime.Now.Date;
                                break;
                            }
                        case "昨天":
                            {
                                开始日期 = DateTime.Now.AddDays(-1);
                                结束日期 = DateTime.Now.AddDays(-1);
                                break;
                            }
                        case "最近7天":
                            {
                                开始日期 = DateTime.Now.AddDays(-7);
                                结束日期 = DateTime.Now.Date;
                                break;
                            }
                        case "本月":
                            {
                                开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                                结束日期 = DateTime.Now.Date;
                                break;
                            }
                        case "上月":
                            {
                                // If the current month is month 3, start becomes day 1 of month 2,
                                // and end is day 1 of month 3 minus one day, the last day of month
                                // 2, whatever its length.
                                开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                                结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                                break;
                            }
                    }
                });
            }

        }
        /// <summary>
        /// Assigned only through Switch时间单位_Command or the public setter; InitializeAsync selects
        /// 今天 but does not itself set either date.
        /// </summary>
        private DateTime _开始日期;
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime 开始日期
        {
            get { return _开始日期; }
            set
            {
                _开始日期 = value;
                OnPropertyChanged("开始日期");
            }
        }
        private DateTime _结束日期;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime 结束日期
        {
            get { return _结束日期; }
            set
            {
                _结束日期 = value;
                OnPropertyChanged("结束日期");
            }
        }
        /// <summary>
        /// Null means no page is loaded yet; RefreshPiaoAsync sets it to null when restarting and
        /// creates it before the first rows are added.
        /// </summary>
        private ObservableCollection<PiaoOutQuery> _piaoOutQueries;
        /// <summary>
        /// 销售单结果集
        /// </summary>
        public ObservableCollection<PiaoOutQuery> PiaoOutQueries
        {
            get { return _piaoOutQueries; }
            set
            {
                _piaoOutQueries = value;
                OnPropertyChanged("PiaoOutQueries");
            }
        }
        /// <summary>
        /// 查看销售单详情_Command
        /// </summary>
        public ICommand QueryDetial_Command
        {
            get
            {
                // The parameter is the tapped item; QueryDetial ignores anything that is not
                // exactly a PiaoOutQuery.
                return new Command<object>(info =>
                {
                    QueryDetial(info);
                });
            }

        }
        private ObservableCollection<Lib> _Libs;
        /// <summary>
        /// 仓库集
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get { return _Libs; }
            set
            {
                _Libs = value;
                OnPropertyChanged("Libs");
            }
        }
        /// <summary>
        /// Its 仓库ID is read directly by both queries, so it must be set before any refresh; the 全部
        /// entry carries ID 0.
        /// </summary>
        private Lib _Now_Lib;
        /// <summary>
        /// 仓库_Now
        /// </summary>
        public Lib Now_Lib
        {
            get { return _Now_Lib; }
            set
            {
                _Now_Lib = value;
                OnPropertyChanged("Now_Lib");

            }
        }
        private ObservableCollection<string> _PiaoStates;
        /// <summary>
        /// 票状态集
        /// </summary>
        public ObservableCollection<string> PiaoStates
        {
            get { return _PiaoStates; }
            set
            {
                _PiaoStates = value;
                OnPropertyChanged("PiaoStates");
            }
        }
        /// <summary>
        /// Stored as an enum name and turned back into PiaoOut_ZhuangTai by ToolHepler.GetEnum
        /// before each query.
        /// </summary>
        private string _Now_PiaoState;
        /// <summary>
        /// 票状态_Now
        /// </summary>
        public string Now_PiaoState
        {
            get { return _Now_PiaoState; }
            set
            {
                _Now_PiaoState = value;
                OnPropertyChanged("Now_PiaoState");
            }
        }
        private ObservableCollection<string> _XiaoShouFangShis;
        /// <summary>
        /// 销售方式集
        /// </summary>
        public ObservableCollection<string> XiaoShouFangShis
        {
            get { return _XiaoShouFangShis; }
            set
            {
                _XiaoShouFangShis = value;
                OnPropertyChanged("XiaoShouFangShis");
            }
        }
        private string _Now_XiaoShouFangShi;
        /// <summary>
        /// 销售方式_Now
        /// </summary>
        public string Now_XiaoShouFangShi
        {
            get { return _Now_XiaoShouFangShi; }
            set
            {
                _Now_XiaoShouFangShi = value;
                OnPropertyChanged("Now_XiaoShouFangShi");
            }
        }
        /// <summary>
        /// 刷新销售单_Command
        /// </summary>
        public ICommand RefreshPiao_Command
        {
            get
            {
                // True appends the next page; false clears the list and restarts at page 1.
                return new Command<bool>(async obj =>
                {
                    await RefreshPiaoAsync(obj);
                });
            }
        }
        /// <summary>
        /// Number of the next page to fetch; starts at 1 and grows by one after each page that
        /// returned rows.
        /// </summary>
        private int _页号;
        /// <summary>
        /// 页号
        /// </summary>
        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }
        /// <summary>
        /// 自定义列_Command
        /// </summary>
        public ICommand RefreshCustomColumn_Command
        {
            get
            {
                return new Command<object>(async info =>
                {
                    await RefreshCustomColumn(info);
                });

            }
        }
        /// <summary>
        /// 刷新销售单合计_Command
        /// </summary>
        public ICommand RefreshPiaoHeJi_Command
        {
            get
            {
                return new Command<object>(info =>
                {
                    // Runs synchronously and shows its own dialog, so nothing is awaited here.
                    RefreshPiaoHeJiAsync(info);
                });
            }
        }
        /// <summary>
        /// 弹出菜单列表_Command
        /// </summary>
        public ICommand 弹出菜单列表_Command
        {
            get
            {
                return new Command<object>(info =>
                {
                    // Two-entry menu; the 自定义列 entry passes the current SelectedColumnNames as the
                    // command parameter.
                    Service_对话框.ActionSheetNew(this.TitleView, this.GetType(), "", new ActionSheetOption[] {
                        new ActionSheetOption("合计信息",()=>{RefreshPiaoHeJi_Command.Execute(null);}),
                        new ActionSheetOption("自定义列",()=>{RefreshCustomColumn_Command.Execute(SelectedColumnNames);})
                    });
                });
            }
        }
        /// <summary>
        /// 开启或关闭查询界面属性_Command
        /// </summary>
        public ICommand QueryLayout_Command
        {
            get
            {
                return new Command<object>(info =>
                {
                    // Only broadcasts; opening or closing the query panel is left to whatever
                    // subscribes to this message.
                    MessagingCenter.Send<QueryPiaoOutViewModel>(this, "OpenOrCloseLayoutPiaoOut");
                });
            }
        }
        /// <summary>
        /// 数据分享_Command
        /// </summary>
        public ICommand DataShare_Command
        {
            get
            {
                return new Command<object>(info =>
                {
                    DataShare(info);
                });
            }

        }
        /// <summary>
        /// False when the operator lacks the all-warehouse right or a chain-mode warehouse is set;
        /// the warehouse choice is then fixed.
        /// </summary>
        private bool _IsEnabled仓库;
        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged("IsEnabled仓库");
            }
        }
        /// <summary>
        /// True after a fetch returns no rows, false after one that returned some.
        /// </summary>
        private bool _IsLoadAll;
        public bool IsLoadAll
        {
            get { return _IsLoadAll; }
            set
            {
                _IsLoadAll = value;
                OnPropertyChanged("IsLoadAll");
            }
        }
        /// <summary>
        /// Order matters: column names go into the base fields before base.InitializeAsync and are
        /// copied back after it, so whatever the base leaves there becomes the static values.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("whitequery.png", true, QueryLayout_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, this.弹出菜单列表_Command));
            // Comma-separated; SetListViewRowHeight counts the entries of the selected subset to
            // size rows.
            AllColumnNames = "日期,票号,利润,仓库,时间,品种数,操作员,收款员,业务员,收款额,欠款额,优惠额,销售额,成本金额,付款方式,销售方式,顾客电话,顾客地址,顾客分类,优惠后利润,单据号,备注";
            this.IsEnabled仓库 = true;
            // On the first opening only, a seven-column default is saved under this type's full
            // name; the flag set below keeps later openings on the user's own choice.
            if (global_Set.Instance.NoFirstOpenPiaoOut == false)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "日期,票号,销售额,收款额,欠款额,品种数,付款方式");
            }
            // The saved choice is keyed by the type name; with nothing saved, every column is
            // selected.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenPiaoOut = true;
            IsShowMenu = true;
            IsShowQuery = true;
            //时间单位集
            DateUnits = new ObservableCollection<string>()
            {
                "今天",
                "昨天",
                "最近7天",
                "本月",
                "上月"
            };
            //选中时间单位_Now
            DateUnit_Now = DateUnits[0];
            // Status choices are the enum member names, with 正常 preselected.
            PiaoStates = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOut_ZhuangTai)));
            Now_PiaoState = PiaoOut_ZhuangTai.正常.ToString();
            XiaoShouFangShis = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOut_XiaoShouFangShi)));
            Now_XiaoShouFangShi = XiaoShouFangShis[0];
            Libs = new ObservableCollection<Lib>();
            // A synthetic 全部 entry with ID 0 goes first, then the cached warehouses are appended
            // after it.
            Libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0 });
            ToolHepler.AddRange<Lib>(Libs, Biz_缓存资料.libList);
            Now_Lib = Libs[0];
            CustOmerName = null;
            PiaoOutQueries = null;
            页号 = 1;
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() == false
                || global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                // When only the right is missing, ChainModeLibID is 0, the same ID the 全部 entry
                // carries.
                Now_Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }
            // 页号 was just set to 1 and the list to null, so appending here amounts to a fresh
            // load; RefreshPiaoAsync contains no await, so it finishes before the next line.
            RefreshPiaoAsync(true);
            SetListViewRowHeight();
            //监听选择的列
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Selections made for other page types arrive under the same message name and are
                // ignored.
                if (sender.parentWindowType != GetType())
                {
                    return;
                }
                // Updates the static and base copies, resizes rows, persists the choice under the
                // type key, scrolls to the top and reloads from page 1.
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
                MessagingCenter.Send<QueryPiaoOutViewModel>(this, "ScrollTop");
                this.RefreshPiao_Command.Execute(false);
            });
        }

        /// <summary>
        /// Fetches page 页号 with the current filters and appends it; repeated calls walk forward
        /// page by page until an empty page sets IsLoadAll.
        /// </summary>
        private async Task RefreshPiaoAsync(bool is追加)
        {
            if (is追加 == false)
            {
                页号 = 1;
                PiaoOutQueries = null;
            }
            // Stops early when the first page was short: with 页长 20 and 12 rows loaded, 页号 is 2
            // and 12 < 20, so no second page is requested; the test applies only while page 2 is
            // next.
            if (页号 == 2 && this.PiaoOutQueries != null && this.PiaoOutQueries.Count < global_Set.Instance.页长)
            {
                return;
            }
            PiaoOut_ZhuangTai _票状态 = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
            PiaoOut_XiaoShouFangShi _销售方式 = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);
            // The query asks for 20 rows per page.
            var q = Biz_所有业务.libOut_查询.Query_销售单(开始日期, 结束日期, _票状态, Now_Lib.仓库ID 
                , CustOmerName, _销售方式,  页号, 20);
            // On error, the list and 页号 stay as they were, so a retry asks for the same page.
            if (!string.IsNullOrEmpty(q.ErrorMessage))
            {
                Toast(q.ErrorMessage);
                return;
            }
            if (PiaoOutQueries == null)
            {
                PiaoOutQueries = new ObservableCollection<PiaoOutQuery>();
            }
            // An empty page leaves 页号 unchanged and marks everything loaded.
            if (q.Result_Data != null && q.Result_Data.Count != 0)
            {
                ToolHepler.AddRange<PiaoOutQuery>(PiaoOutQueries, q.Result_Data);

                ++页号;
                IsLoadAll = false;
            }
            else
            {
                IsLoadAll = true;
            }

            // The message appears only when the whole list is empty, not when an appended page
            // merely comes back empty.
            if (PiaoOutQueries.Count == 0)
            {
                Toast("没有更多数据");
            }
        }
        private void QueryDetial(Object obj)
        {
            // The exact-type test means subclasses of PiaoOutQuery are ignored as well.
            if (obj == null || obj.GetType() != typeof(PiaoOutQuery))
            {
                return;
            }
            PiaoOutQuery _PiaoOutQuery = (PiaoOutQuery)obj;
            // The selected ticket is passed as the new page's navigation data, with 销售单详情 as its
            // title.
            Service_界面跳转.ShowWindows(typeof(QueryPiaoOutDetialViewModel), _PiaoOutQuery,false,"销售单详情");
        }
        /// <summary>
        /// Totals use the same filters as RefreshPiaoAsync but without paging, so they cover every
        /// matching ticket, not just loaded rows.
        /// </summary>
        private void RefreshPiaoHeJiAsync(Object obj)
        {
            PiaoOut_ZhuangTai _票状态 = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
            PiaoOut_XiaoShouFangShi _销售方式 = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);
            var q = Biz_所有业务.libOut_查询.Query_销售单_合计(开始日期, 结束日期, _票状态, Now_Lib.仓库ID , CustOmerName, _销售方式);
            if (!string.IsNullOrEmpty(q.ErrorMessage))
            {
                Toast(q.ErrorMessage);
                return;
            }
            // Format "0.##" keeps at most two decimals and drops trailing zeros: 12.50 becomes
            // "12.5" and 3 becomes "3".
            string _品种数 = "总品种数：" + q.Result_Data.品种数.ToString("0.##");
            string _销售总金额 = "销售总金额：" + q.Result_Data.销售总金额.ToString("0.##");
            string _收款总额 = "收款总额：" + q.Result_Data.收款总额.ToString("0.##");
            string _总欠款额 = "总欠款额：" + q.Result_Data.总欠款额.ToString("0.##");
            string _利润 = "利润：" + q.Result_Data.利润.ToString("0.##");
            string _优惠总金额 = "优惠总金额：" + q.Result_Data.优惠总金额.ToString("0.##");
            string _成本总金额 = "成本总金额：" + q.Result_Data.成本总金额.ToString("0.##");
            string _优惠后利润 = "优惠后利润：" + q.Result_Data.优惠后利润.ToString("0.##");
            string _实际销售额 = "";

            // Operators with the cost-and-profit right also see 利润, 成本总金额 and 优惠后利润; all options
            // have null actions, so the sheet only displays values.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() == true)
            {
                Service_对话框.ActionSheetNew(this.TitleView, this.GetType(), "合计信息", new ActionSheetOption[] {
                    new ActionSheetOption(_品种数,null), new ActionSheetOption(_销售总金额, null),new ActionSheetOption(_收款总额, null),
                    new ActionSheetOption(_总欠款额, null),new ActionSheetOption(_利润,null),new ActionSheetOption(_优惠总金额, null),
                    new ActionSheetOption(_成本总金额, null),new ActionSheetOption(_优惠后利润, null),new ActionSheetOption(_实际销售额, null)
                });
            }
            else
            {
                Service_对话框.ActionSheetNew(this.TitleView, this.GetType(), "合计信息", new ActionSheetOption[] {
                    new ActionSheetOption(_品种数,null), new ActionSheetOption(_销售总金额, null),new ActionSheetOption(_收款总额, null),
                    new ActionSheetOption(_总欠款额, null),new ActionSheetOption(_优惠总金额, null),
                    new ActionSheetOption(_实际销售额, null)
                });
            }

        }
        private async Task RefreshCustomColumn(object obj)
        {
            string _selectecColumn = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The chosen columns come back through the SelectDgvColumn message, not a return
            // value; passing GetType() sets the parentWindowType the subscription checks.
            await Service_界面跳转.ShowdgvDialog(this.TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
        }
        /// <summary>
        /// 设置ListView行高
        /// </summary>
        public override void SetListViewRowHeight()
        {
            var _columnNames = new List<string>();
            // Reads the base copy, so callers must update BaseSelectedColumnNames first, as
            // InitializeAsync and the subscription do.
            var _arr = base.BaseSelectedColumnNames.Split(',');
            foreach (string item in _arr)
            {
                if (item.Trim() == "")
                {
                    continue;
                }
                _columnNames.Add(item);
            }
            // Two columns per line: seven columns give Math.Ceiling(3.5) = 4 lines, so the height
            // is 4 × columnHeight + 80.
            this.rowHeight = (Math.Ceiling((_columnNames.Count / 2.0)) * base.columnHeight) + 80;
        }
        public override bool OnEvent_关闭页()
        {
            // Pairs with the Subscribe in InitializeAsync so a closed page stops receiving column
            // selections.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();

        }

        /// <summary>
        /// 把一张销售单交给系统分享
        /// </summary>
        async void DataShare(object info)
        {
            // A null or non-PiaoOutQuery parameter returns without sharing anything.
            var piao = info as PiaoOutQuery;
            if (piao == null)
                return;
            // Puts one field per line, the date as yyyy-MM-dd and amounts with at most two
            // decimals, then hands the text to the platform share sheet.
            await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
            {
                Title = "销售单" + piao.票号,
                Text = string.Format("顾客：{0}\n票号：{1}\n日期：{2:yyyy-MM-dd}\n销售额：{3:0.##}\n收款额：{4:0.##}\n欠款额：{5:0.##}",
                    piao.顾客名称, piao.票号, piao.日期, piao.销售金额, piao.收款额, piao.欠款额)
            });
        }
    }
}
