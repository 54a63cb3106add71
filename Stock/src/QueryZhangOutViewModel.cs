/*
 * View model for a paged sales-summary query screen. InitializeAsync registers two menu buttons
 * and builds the column lists, dropping the cost and profit columns when the operator lacks that
 * right. It then fills the filter choices, sets default dates and warehouse, loads the first page
 * and subscribes to column-selection messages. RefreshZhangAsync sends the current filters and 页号
 * to Query_销售明汇总, appends each returned page and advances 页号. The totals sheet, the detail
 * navigation and the column dialog reuse the same filter properties, and OnEvent_关闭页 removes the
 * subscription made in InitializeAsync.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryZhangOutViewModel : ListViewModelBase
    {
        /// <summary>
        /// 销售方式
        /// </summary>
        private ObservableCollection<string> _XiaoShouFangShis;
        /// <summary>
        /// 时间单位的列集合
        /// </summary>
        private ObservableCollection<string> _DateUnits;
        /// <summary>
        /// 时间单位
        /// </summary>
        private string _DateUnit_Now;
        private string _Now_XiaoShouFangShi;
        /// <summary>
        /// 票状态
        /// </summary>
        private ObservableCollection<string> _PiaoStates;
        private string _Now_PiaoState;

        /// <summary>
        /// 页号
        /// </summary>
        private int _页号;
        private ObservableCollection<ZhangOutQueryHuiZong> _zhangOutQueries;
        private DateTime _开始日期;
        private DateTime _结束日期;
        private string _关键字;
        private bool _IsLoadAll;
        /// <summary>
        /// 有哪些仓库
        /// </summary>
        private ObservableCollection<Lib> _libs;
        /// <summary>
        /// 现在哪个仓库
        /// </summary>
        private Lib _lib_Now;
        /// <summary>
        /// 查询－仓库是否可用
        /// </summary>
        private bool _IsEnabled仓库;

        /// <summary>
        /// Static comma-separated column lists shared by every instance of this view model; the
        /// selected list is persisted under this type's full name through Base_GlobalSet.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";
        /// <summary>
        /// 销售方式的列集合
        /// </summary>
        public ObservableCollection<string> XiaoShouFangShis
        {
            get => _XiaoShouFangShis;
            set
            {
                _XiaoShouFangShis = value;
                OnPropertyChanged(nameof(XiaoShouFangShis));
            }
        }

        /// <summary>
        /// 时间单位的列集合
        /// </summary>
        public ObservableCollection<string> DateUnits
        {
            get => _DateUnits;
            set
            {
                _DateUnits = value;
                OnPropertyChanged(nameof(DateUnits));
            }
        }

        /// <summary>
        /// 时间单位
        /// </summary>
        public string DateUnit_Now
        {
            get => _DateUnit_Now;
            set
            {
                _DateUnit_Now = value;
                OnPropertyChanged(nameof(DateUnit_Now));
            }
        }

        public string Now_XiaoShouFangShi
        {
            get => _Now_XiaoShouFangShi;
            set
            {
                _Now_XiaoShouFangShi = value;
                OnPropertyChanged(nameof(Now_XiaoShouFangShi));
            }
        }
        /// <summary>
        /// 票状态
        /// </summary>
        public ObservableCollection<string> PiaoStates
        {
            get => _PiaoStates;
            set
            {
                _PiaoStates = value;
                OnPropertyChanged(nameof(PiaoStates));
            }
        }

        public string Now_PiaoState
        {
            get => _Now_PiaoState;
            set
            {
                _Now_PiaoState = value;
                OnPropertyChanged(nameof(Now_PiaoState));
            }
        }

        /// <summary>
        /// 页号
        /// </summary>
        public int 页号
        {
            get => _页号;
            set
            {
                _页号 = value;
                OnPropertyChanged(nameof(页号));
            }
        }

        public ObservableCollection<ZhangOutQueryHuiZong> zhangOutQueries
        {
            get => _zhangOutQueries;
            set
            {
                _zhangOutQueries = value;
                OnPropertyChanged(nameof(zhangOutQueries));
            }
        }

        public DateTime 开始日期
        {
            get => _开始日期;
            set
            {
                _开始日期 = value;
                OnPropertyChanged(nameof(开始日期));
            }
        }

        public DateTime 结束日期
        {
            get => _结束日期;
            set
            {
                _结束日期 = value;
                OnPropertyChanged(nameof(结束日期));
            }
        }

        public string 关键字
        {
            get => _关键字;
            set
            {
                _关键字 = value;
                OnPropertyChanged(nameof(关键字));
            }
        }
        /// <summary>
        /// 是否全部加载了
        /// </summary>
        public bool IsLoadAll
        {
            get => _IsLoadAll;
            set
            {
                _IsLoadAll = value;
                OnPropertyChanged(nameof(IsLoadAll));
            }
        }
        /// <summary>
        /// 有哪些仓库
        /// </summary>
        public ObservableCollection<Lib> libs
        {
            get => _libs;
            set
            {
                _libs = value;
                OnPropertyChanged(nameof(libs));
            }
        }

        /// <summary>
        /// 现在哪个仓库
        /// </summary>
        public Lib lib_Now
        {
            get => _lib_Now;
            set
            {
                _lib_Now = value;
                OnPropertyChanged(nameof(lib_Now));
            }
        }
        /// <summary>
        /// 查询－仓库是否可用
        /// </summary>
        public bool IsEnabled仓库
        {
            get => _IsEnabled仓库;
            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged(nameof(IsEnabled仓库));
            }
        }

        /// <summary>
        /// 设置时间单位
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
                    // For 上月, the start is the first of the current month moved back one month; in
                    // March that gives the 1st of February.
                    开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                    // Formats the first of the current month, parses it back and subtracts a day,
                    // giving the last day of the previous month (the end of February in the March
                    // example).
                    结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                    break;
            }
        });

        /// <summary>
        /// 刷新张
        /// </summary>
        public ICommand RefreshPiao_Command => new Command<bool>(async (obj) =>
        {
            await RefreshZhangAsync(obj);
        });
        /// <summary>
        /// 显示自定义列
        /// </summary>
        public ICommand RefreshCustomColumn_Command => new Command<object>(async (info) => await RefreshCustomColumn(info));
        /// <summary>
        /// 票合计
        /// </summary>
        public ICommand RefreshPiaoHeJi_Command => new Command<object>((info) => RefreshPiaoHeJiAsync(info));
        /// <summary>
        /// 查询单品销售
        /// </summary>
        public ICommand QueryDetial_Command => new Command<object>(async (msg) => await QueryDetial(msg));
        /// <summary>
        /// 弹出菜单列表
        /// </summary>
        public ICommand 弹出菜单列表_Command => new Command<object>((info) =>
        {
            // Shows a two-entry sheet: the first runs the totals command, the second opens the
            // column dialog with the current selection.
            Service_对话框.ActionSheetNew(TitleView, this.GetType(), "", new ActionSheetOption[]
            {
                new ActionSheetOption("合计信息",()=>{
                    RefreshPiaoHeJi_Command.Execute(null);
                }),
                new ActionSheetOption("自定义列",()=>{
                    RefreshCustomColumn_Command.Execute(SelectedColumnNames);
                }),
            });
        });
        /// <summary>
        /// 打开或关闭查询栏
        /// </summary>
        public ICommand QueryLayout_Command => new Command<object>((info) => MessagingCenter.Send(this, "OpenOrCloseLayoutZhangOut"));

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("whitequery.png", true, QueryLayout_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, 弹出菜单列表_Command));

            AllColumnNames = "日期,单位,品牌,数量,销售额,成本金额,利润,拼音码,商家编码,条码,商品备注";
            // On the first open, a shorter default selection is stored under this type's key, so
            // the read below returns it instead of the full list; the flag set further down keeps
            // this from running again.
            if (!global_Set.Instance.NoFirstOpenZhangOut)
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "日期,单位,数量,销售额");

            IsEnabled仓库 = true;//查询－仓库是标可用

            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;

            // String.Replace removes the names as substrings and leaves empty entries behind, e.g.
            // "日期,单位,成本金额,利润" becomes "日期,单位,,". The Base copies and the statics both get the
            // filtered text.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
            {// 如果没有权限查看进价利润的话
                BaseAllColumnNames = BaseAllColumnNames.Replace("成本金额", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("成本金额", "");

                BaseAllColumnNames = BaseAllColumnNames.Replace("利润", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("利润", "");
            }

            // Writes the filtered lists back to the statics, so the column dialog and later reads
            // never offer the removed columns.
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;

            this.SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenZhangOut = true;

            IsShowMenu = true;
            IsShowQuery = true;
            // 页号 1 with a null collection is the state RefreshZhangAsync treats as a fresh list.
            页号 = 1;
            zhangOutQueries = null;
            PiaoStates = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOut_ZhuangTai)));
            Now_PiaoState = PiaoOut_ZhuangTai.销售.ToString();

            XiaoShouFangShis = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(PiaoOut_XiaoShouFangShi)));
            // Takes the first enum-derived sale mode as the default; this needs
            // PiaoOut_XiaoShouFangShi to have at least one member.
            Now_XiaoShouFangShi = XiaoShouFangShis[0];

            // The default range is yesterday to today at midnight. Setting DateUnit_Now to 今天
            // below does not run Switch时间单位_Command, so this range stays until the command is
            // executed.
            开始日期 = DateTime.Now.Date.AddDays(-1);
            结束日期 = DateTime.Now.Date;

            libs = new ObservableCollection<Lib>();
            // A 全部 entry with 仓库ID 0 sits at index 0 ahead of the cached warehouses and is the
            // default selection.
            libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0 });
            ToolHepler.AddRange(libs, Biz_缓存资料.libList);
            lib_Now = libs[0];

            DateUnits = new ObservableCollection<string>() { "今天", "昨天", "最近7天", "本月", "上月" };
            DateUnit_Now = DateUnits[0];

            // The picker is locked when the operator lacks the all-warehouse right or when
            // ChainModeLibID is non-zero. The selection is then looked up from libs by
            // ChainModeLibID.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || global_Set.Instance.ChainModeLibID != 0)//这个操作员没有查询到全部仓库的权限
            {//改成不可点击并标识这个操作员所属仓库
                IsEnabled仓库 = false;
                lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(libs, global_Set.Instance.ChainModeLibID);

            }

            // Not awaited because InitializeAsync is void. It passes true, but since 页号 is 1 and
            // the list is null, the first page loads as a fresh query.
            RefreshZhangAsync(true);
            // Handles the column dialog's result. The sender's parentWindowType check ignores
            // selections meant for other screens. The new list is persisted, the view is told to
            // scroll to the top, and the data reloads from page 1.
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (SelectedColumn sender, string arg) =>
            {
                if (sender.parentWindowType != this.GetType())
                    return;
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;

                this.SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                RefreshPiao_Command.Execute(false);
            });
        }

        /// <summary>
        /// Paging state lives in 页号, zhangOutQueries and IsLoadAll. Each successful non-empty page
        /// increments 页号, so the next call with true fetches the following page.
        /// </summary>
        private async Task RefreshZhangAsync(bool is追加)
        {
            if (!is追加)
            {
                页号 = 1;
                zhangOutQueries = null;
            }

            PiaoOut_ZhuangTai 票状态 = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
            PiaoOut_XiaoShouFangShi 销售方式 = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);

            // With 页长 20 and a first page of 13 rows, 页号 is already 2 and 13 < 20, so the call
            // returns without querying. Only page 2 is checked this way; later pages end when an
            // empty result sets IsLoadAll.
            if (页号 == 2 && zhangOutQueries != null && zhangOutQueries.Count < global_Set.Instance.页长)
            {//如果页号没加之前，已经小于页长了，说明这是最
                return;
            }

            // Reads the backing date fields directly, which hold the same values as 开始日期 and 结束日期.
            BizResult<IList<ZhangOutQueryHuiZong>> q = Biz_所有业务.libOut_查询.Query_销售明汇总(_开始日期, _结束日期, 关键字, lib_Now.仓库ID, 页号, global_Set.Instance.页长, 票状态, 销售方式);

            // On a server error only a toast is shown; 页号 and the loaded rows stay unchanged, so a
            // retry asks for the same page.
            if (!string.IsNullOrEmpty(q.ErrorMessage))
            {
                Toast(q.ErrorMessage);
                return;
            }
            if (zhangOutQueries == null)
            {
                zhangOutQueries = new ObservableCollection<ZhangOutQueryHuiZong>();
            }

            // A non-empty page is appended and advances 页号. A null or empty page sets IsLoadAll,
            // and 页号 does not move.
            if (q.Result_Data != null && q.Result_Data.Count != 0)
            {
                ToolHepler.AddRange(zhangOutQueries, q.Result_Data);
                页号++;
                IsLoadAll = false;//是否全部加载了
            }
            else
            {
                IsLoadAll = true;//是否全部加载了
            }


            // The toast appears only when the whole list is still empty, not whenever a later page
            // comes back empty.
            if (zhangOutQueries.Count == 0)
            {
                Toast("没有更多数据");
            }
        }

        /// <summary>
        /// Opens the detail screen for one summary row. The exact-type check rejects null, other
        /// types and subclasses.
        /// </summary>
        private async Task QueryDetial(object obj)
        {
            if (obj != null && obj.GetType() == typeof(ZhangOutQueryHuiZong))
            {
                ZhangOutQueryHuiZong o = (ZhangOutQueryHuiZong)obj;


                PiaoOut_ZhuangTai 票状态 = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);
                PiaoOut_XiaoShouFangShi 销售方式 = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);

                QueryPiao_ZhangOutDetialViewModel.InitParameter initParameter = new QueryPiao_ZhangOutDetialViewModel.InitParameter();
                initParameter.商品ID = o.商品ID;
                initParameter.开始日期 = 开始日期;
                initParameter.结束日期 = 结束日期;
                // Uses the row's own 仓库ID rather than lib_Now, so a row from a 全部 query opens with
                // its specific warehouse.
                initParameter.仓库ID = o.仓库ID;
                initParameter.票状态 = 票状态;
                initParameter.销售方式 = 销售方式;

                await Service_界面跳转.ShowWindows(typeof(QueryPiao_ZhangOutDetialViewModel), initParameter,false,"销售单品详情");
            }

        }
        private async Task RefreshCustomColumn(object obj)
        {
            string allColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

            // Hands the statics to the dialog. The chosen columns come back later through the
            // SelectDgvColumn message handled in InitializeAsync, not through this call.
            await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        }
        /// <summary>
        /// Fetches totals for the current filters in one unpaged query. Each value is formatted
        /// with "0.##", so 12.5 shows as 12.5, 3 as 3 and 1.234 as 1.23.
        /// </summary>
        private void RefreshPiaoHeJiAsync(object obj)
        {
            PiaoOut_ZhuangTai 票状态 = ToolHepler.GetEnum<PiaoOut_ZhuangTai>(Now_PiaoState);

            PiaoOut_XiaoShouFangShi 销售方式 = ToolHepler.GetEnum<PiaoOut_XiaoShouFangShi>(Now_XiaoShouFangShi);

            var q = Biz_所有业务.libOut_查询.Query_销售明汇总_合计(开始日期, 结束日期, 关键字, lib_Now.仓库ID, 票状态, 销售方式);
            if (!string.IsNullOrEmpty(q.ErrorMessage))
            {
                Toast(q.ErrorMessage);
                return;
            }
            string 总数量 = "总数量：" + q.Result_Data.总数量.ToString("0.##");
            string 销售总金额 = "销售总金额：" + q.Result_Data.销售总金额.ToString("0.##");
            string 成本总金额 = "成本总金额：" + q.Result_Data.成本总金额.ToString("0.##");
            string 总利润 = "总利润：" + q.Result_Data.总利润.ToString("0.##");
            // All four totals are formatted, but without the cost-and-profit right only quantity
            // and sales amount are shown; the entries carry null actions, so the sheet only
            // displays them.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
            {
                ActionSheet(TitleView, "合计信息", new ActionSheetOption[]
            {
                new ActionSheetOption(总数量,null),
                new ActionSheetOption(销售总金额,null),
                new ActionSheetOption(总利润,null),
                new ActionSheetOption(成本总金额,null),
            });
            }
            else
            {
                ActionSheet(TitleView, "合计信息", new ActionSheetOption[]
            {
                new ActionSheetOption(总数量,null),
                new ActionSheetOption(销售总金额,null),
            });
            }

        }

        public override bool OnEvent_关闭页()
        {
            // Removes the column-selection subscription before the base close runs, so a closed
            // page no longer reacts to dialogs opened from other instances.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
