/*
 * Backs a query page for summarised purchase-inbound rows. The user picks a date preset, a
 * warehouse, a ticket state and an inbound method, and the view model loads pages of summary rows
 * from the business layer into zhangInQueries. InitializeAsync must run first: it builds the menu
 * buttons, the column selection (stored per view-model type in a global settings store) and the
 * filter lists with their defaults, then subscribes to column-selection messages and loads the
 * first page. RefreshPiaoAsync either restarts paging or appends the next page, using 页号 as the
 * page to fetch next. The other commands open a row's detail page, show totals, or toggle the
 * query panel through a message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;
using ListBase = Frame.ListViewModelBase;

namespace Stock
{
    public class QueryZhangInViewModel : Frame.ListViewModelBase
    {
        /// <summary>
        /// Holds the next page to request: it is reset to 1 when a refresh does not append, and it
        /// goes up by one after each non-empty page.
        /// </summary>
        private int _页号;

        private ObservableCollection<string> _DateUnits;

        private string _DateUnit_Now;

        private ObservableCollection<Query_ZhangIn_HuiZong> _zhangInQueries;

        private ObservableCollection<string> _票状态s;

        private string _票状态_Now;

        private ObservableCollection<string> _入库方式s;

        private string _入库方式_Now;

        private DateTime _开始日期;

        private DateTime _结束日期;

        private string _搜索关键字;

        private ObservableCollection<Lib> _Libs;

        private bool _IsLoadAll;

        private Lib _Lib_Now;

        private bool _IsEnabled仓库;

        /// <summary>
        /// Static, so every instance of this view model shares it; it holds a comma-separated list
        /// of the optional columns and is assigned in InitializeAsync.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";

        /// <summary>
        /// Comma-separated subset of AllColumnNames, stored in the settings store under this type's
        /// full name.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";

        #region 命令
        /// <summary>
        /// Only sets 开始日期 and 结束日期 from DateUnit_Now and does not requery, so the new range takes
        /// effect on the next RefreshPiao call; an unknown preset leaves both dates unchanged.
        /// </summary>
        public ICommand Switch时间单位_Command => new Command<Object>(async (obj) =>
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
                    // The start keeps the current time of day, while the end is today's date at
                    // midnight.
                    开始日期 = DateTime.Now.AddDays(-7);
                    结束日期 = DateTime.Now.Date;
                    break;
                case "本月":
                    开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    结束日期 = DateTime.Now.Date;
                    break;
                case "上月":
                    var 上月 = DateTime.Now.Date.AddMonths(-1);
                    开始日期 = new DateTime(上月.Year, 上月.Month, 1);
                    // Formats now as the first of the current month, parses it back and steps one
                    // day back, giving the last day of the previous month; a current date in month
                    // M gives an end on the last day of month M-1.
                    结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                    break;
                default:
                    break;
            }
            return;
        });
        /// <summary>
        /// 查询详情
        /// </summary>
        public ICommand QueryDetial_Command => new Command<Object>(async (msg)=>
        {
            await QueryDetialAsync(msg);
        });

        /// <summary>
        /// 查询汇总
        /// </summary>
        public ICommand RefreshPiao_Command => new Command<bool>(async (bool info) =>
        {
            await RefreshPiaoAsync(info);
        });

        /// <summary>
        /// The stored selection is re-read before opening because the dialog is shared between
        /// pages; passing this type lets the SelectDgvColumn subscriber ignore replies meant for
        /// other pages.
        /// </summary>
        public ICommand OpenDialog_SetDgv_Command => new Command<Object>(async (info) =>
        {
            //Columns移到前面因为查询界面会更改全局数据
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            //记录查询界面的产生类型,多个查询页面公用对话框
            await Service_界面跳转.ShowdgvDialog(this.TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        });

        public ICommand OpenDialog_HeJi_Command => new Command<Object>((info) =>
        {
            // Uses the same filters as RefreshPiaoAsync but without paging, so the totals cover
            // every matching row; a non-empty ErrorMessage is toasted and no sheet is shown.
            var result = Biz_所有业务.libIn_查询.Query_采购明细_汇总_合计(开始日期, 结束日期, 搜索关键字, Lib_Now.仓库ID, ToolHepler.GetEnum<Enum_PiaoInState>(票状态_Now), ToolHepler.GetEnum<Enum_PiaoIn入库方式>(入库方式_Now));
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            // "0.##" drops trailing zeros and keeps at most two decimals: 7 gives "7", 12.5 gives
            // "12.5" and 3.456 gives "3.46".
            string msg合计数量 = "总数量" + result.Result_Data.总数量.ToString("0.##");
            string msg合计金额 = "总金额" + result.Result_Data.总金额.ToString("0.##");
            // The amount line is shown only to operators who hold the right to view purchase
            // prices and profit.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
            {
                this.ActionSheet(TitleView, "合计信息", new ActionSheetOption(msg合计数量), new ActionSheetOption(msg合计金额));
            }
            else
            {
                this.ActionSheet(TitleView, "合计信息", new ActionSheetOption(msg合计数量));
            }
        });

        //菜单按钮
        public ICommand Menu_Command => new Command<Object>((info) =>
        {
            // Each sheet option runs an existing command, so the menu and those commands share one
            // code path.
            Service_对话框.ActionSheetNew(TitleView, this.GetType(), "", 
                new ActionSheetOption("合计信息", () => { OpenDialog_HeJi_Command.Execute(null); }),
                new ActionSheetOption("自定义列", () => { OpenDialog_SetDgv_Command.Execute(SelectedColumnNames); })
                );
        });

        public ICommand QueryLayout_Command => new Command<Object>((info) =>
        {
            // The message carries no payload, and this view model keeps no layout state; any
            // subscriber to this name and sender type decides how the panel opens or closes.
            MessagingCenter.Send(this, "OpenOrCloseLayoutZhangIn");
        });
        #endregion       

        public QueryZhangInViewModel()
        {

        }

        #region 字段
        /// <summary>
        /// Each property below raises PropertyChanged with its own name so bindings update;
        /// assigning a new collection replaces the bound list instead of changing it in place.
        /// </summary>
        public int 页号
        {
            get => _页号; set
            {
                _页号 = value;
                this.OnPropertyChanged("页号");
            }
        }

        public ObservableCollection<string> DateUnits
        {
            get => _DateUnits; set
            {
                _DateUnits = value;
                this.OnPropertyChanged("DateUnits");
            }
        }

        public string DateUnit_Now
        {
            get => _DateUnit_Now; set
            {
                _DateUnit_Now = value;
                this.OnPropertyChanged("DateUnit_Now");
            }
        }

        public ObservableCollection<Query_ZhangIn_HuiZong> zhangInQueries
        {
            get => _zhangInQueries; set
            {
                _zhangInQueries = value;
                this.OnPropertyChanged("zhangInQueries");
            }
        }

        public ObservableCollection<string> 票状态s
        {
            get => _票状态s; set
            {
                _票状态s = value;
                this.OnPropertyChanged("票状态s");
            }
        }

        public string 票状态_Now
        {
            get => _票状态_Now; set
            {
                _票状态_Now = value;
                this.OnPropertyChanged("票状态_Now");
            }
        }

        public ObservableCollection<string> 入库方式s
        {
            get => _入库方式s; set
            {
                _入库方式s = value;
                this.OnPropertyChanged("入库方式s");
            }
        }

        public string 入库方式_Now
        {
            get => _入库方式_Now; set
            {
                _入库方式_Now = value;
                this.OnPropertyChanged("入库方式_Now");
            }
        }

        public DateTime 开始日期
        {
            get => _开始日期; set
            {
                _开始日期 = value;
                this.OnPropertyChanged("开始日期");
            }
        }

        public DateTime 结束日期
        {
            get => _结束日期; set
            {
                _结束日期 = value;
                this.OnPropertyChanged("结束日期");
            }
        }

        public string 搜索关键字
        {
            get => _搜索关键字; set
            {
                _搜索关键字 = value;
                this.OnPropertyChanged("搜索关键字");
            }
        }

        public ObservableCollection<Lib> Libs
        {
            get => _Libs; set
            {
                _Libs = value;
                this.OnPropertyChanged("Libs");
            }
        }

        public bool IsLoadAll
        {
            get => _IsLoadAll; set
            {
                _IsLoadAll = value;
                this.OnPropertyChanged("IsLoadAll");
            }
        }

        public Lib Lib_Now
        {
            get => _Lib_Now; set
            {
                _Lib_Now = value;
                this.OnPropertyChanged("Lib_Now");
            }
        }

        public bool IsEnabled仓库
        {
            get => _IsEnabled仓库; set
            {
                _IsEnabled仓库 = value;
                this.OnPropertyChanged("IsEnabled仓库");
            }
        }
        #endregion

        /// <summary>
        /// Order matters here: the column names must be ready before base.InitializeAsync, and the
        /// filters and Lib_Now must be set before the first RefreshPiaoAsync reads them.
        /// </summary>
        public override void InitializeAsync(Object navigationData)
        {
            #region 菜单按钮
            this.MenubtnLists.Add(new Menubtn("whitequery.png", true, QueryLayout_Command));
            this.MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command));
            #endregion

            #region 初始化表格列
            AllColumnNames = "单位,拼音码,品牌,条码,数量,金额,商家编码,商品备注";
            // On the first open (flag false), seeds the stored selection with a default
            // four-column subset; the flag is set to true further down, so later opens keep the
            // user's choice.
            if (!global_Set.Instance.NoFirstOpenZhangIn)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "单位,品牌,数量,金额");
            }
            //设置显示的列,没有任何显示的列时显示默认
            IsEnabled仓库 = true;
            
            // Falls back to all columns when nothing has been stored for this type.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The Base properties are handed to the base initialization; the statics are read back
            // from them after it returns.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            #endregion

            base.InitializeAsync(navigationData);

            AllColumnNames = this.BaseAllColumnNames;
            SelectedColumnNames = this.BaseSelectedColumnNames;
            this.SetListViewRowHeight();
            
            global_Set.Instance.NoFirstOpenZhangIn = true;
            #region 初始化
            zhangInQueries = new ObservableCollection<Query_ZhangIn_HuiZong>();
            Libs = new ObservableCollection<Lib>();
            // "全部" with ID 0 is inserted first, so index 0 is the all-warehouses choice and the
            // cached warehouses follow it.
            Libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0, });
            ToolHepler.AddRange(Libs, Biz_缓存资料.libList);
            Lib_Now = Libs[0];
            DateUnits = new ObservableCollection<string>() { "今天", "昨天", "最近7天", "本月", "上月" };
            DateUnit_Now = DateUnits[0];
            // The lists hold enum names, and the current values are set with ToString so they
            // match list entries and GetEnum can parse them back when querying.
            入库方式s = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(Enum_PiaoIn入库方式)));
            入库方式_Now = Enum_PiaoIn入库方式.所有入库.ToString();
            票状态s = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(Enum_PiaoInState)));
            票状态_Now = Enum_PiaoInState.已审核.ToString();
            页号 = 1;
            #endregion
            // Without the all-warehouse query right, or when chain mode carries a nonzero
            // warehouse ID, the warehouse picker is disabled and Lib_Now is looked up in Libs by
            // ChainModeLibID.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || (Frame.global_Set.Instance.ChainModeLibID != 0))
            {
                IsEnabled仓库 = false;
                Lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, Frame.global_Set.Instance.ChainModeLibID);
            }

            this.IsShowMenu = true;
            this.IsShowQuery = true;

            // Replies from the shared column dialog update the columns, persist the choice and
            // requery from page 1.
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                //销售管理和库存查询共用对话框
                if (sender.parentWindowType != this.GetType()) { return; }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                // false restarts at page 1 with an empty list, so the rows reload under the new
                // columns.
                RefreshPiao_Command.Execute(false);
            });
            // Not awaited, so InitializeAsync returns before the first page arrives; with 页号 at 1
            // and an empty list, appending fetches page 1.
            RefreshPiaoAsync(true);
        }

        #region General
        async Task QueryDetialAsync(Object obj)
        {
            // Null and any object that is not a summary row are ignored.
            if (obj == null) { return; }
            if (obj.GetType() == typeof(Query_ZhangIn_HuiZong))
            {
                Query_ZhangIn_HuiZong query = (Query_ZhangIn_HuiZong)obj;
                // The detail page gets this page's date range and filters, narrowed to the clicked
                // row's item and warehouse.
                var param = new QueryZhangInDetialViewModel.QueryParameter()
                {
                    开始日期 = 开始日期,
                    结束日期 = 结束日期,
                    商品ID = query.商品ID,
                    仓库ID = query.仓库ID,
                    票状态 = ToolHepler.GetEnum<Enum_PiaoInState>(票状态_Now),
                    入库方式 = ToolHepler.GetEnum<Enum_PiaoIn入库方式>(入库方式_Now)
                };
                await Service_界面跳转.ShowWindows(typeof(QueryZhangInDetialViewModel), param, false, "采购明细详情");
            }
        }
        async Task RefreshPiaoAsync(bool is追加数据)
        {
            // A non-append refresh discards loaded rows and starts again at page 1.
            if (!is追加数据)
            {
                页号 = 1;
                zhangInQueries = new ObservableCollection<Query_ZhangIn_HuiZong>();
            }
            var temp页号 = 页号;
            // If page 1 came back shorter than a full page, no later page is requested: with a
            // page length of 20 and 15 rows loaded, 页号 is 2 and 15 < 20, so the method returns
            // without querying.
            if (temp页号 == 2 && zhangInQueries != null && zhangInQueries.Count < global_Set.Instance.页长)
            {
                return;
            }
            var result = Biz_所有业务.libIn_查询.Query_采购明细_汇总(开始日期, 结束日期, 搜索关键字, Lib_Now.仓库ID, temp页号, global_Set.Instance.页长, ToolHepler.GetEnum<Enum_PiaoInState>(票状态_Now), ToolHepler.GetEnum<Enum_PiaoIn入库方式>(入库方式_Now));
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage); return;
            }
            if (zhangInQueries == null) { zhangInQueries = new ObservableCollection<Query_ZhangIn_HuiZong>(); }
            // An empty page sets IsLoadAll and leaves 页号 unchanged, so the next append asks for
            // the same page again.
            if (result.Result_Data == null || result.Result_Data.Count == 0)
            {
                IsLoadAll = true;
            }
            else
            {
                ToolHepler.AddRange(zhangInQueries, result.Result_Data);
                页号 += 1;
                IsLoadAll = false;
            }
            // Runs after both branches, so the toast appears whenever nothing has been loaded at
            // all, such as an empty first page.
            if (zhangInQueries.Count == 0) { this.Toast("没有更多数据"); }
        }
        #endregion
    }
}
