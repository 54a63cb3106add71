/*
 * Backs a purchase-receipt query screen. It holds filter values (date range, supplier name,
 * receipt method, ticket state and warehouse), loads matching receipts 20 per page into an
 * observable list, and offers a totals action sheet and a column-chooser dialog. InitializeAsync
 * must run first: it fills the option lists and defaults, may lock the warehouse choice, loads
 * page one and subscribes to column-selection messages, which OnEvent_关闭页 unsubscribes. Date-unit
 * changes rewrite the range and reload from page one. Column choices live in static properties and
 * are persisted per type name through Base_GlobalSet.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryPiaoInViewModel : Frame.ListViewModelBase
    {
        ObservableCollection<string> _DateUnits;
        public ObservableCollection<string> DateUnits { get => _DateUnits; set { _DateUnits = value; OnPropertyChanged("DateUnits"); } }

        string _DateUnit_Now;
        public string DateUnit_Now { get => _DateUnit_Now; set { _DateUnit_Now = value; OnPropertyChanged("DateUnit_Now"); } }

        /// <summary>
        /// Maps the DateUnit_Now label onto 开始日期 and 结束日期, then reloads from page one. A label
        /// matching no case leaves the dates unchanged but still reloads.
        /// </summary>
        public ICommand Switch时间单位_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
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
                            // AddMonths handles the year boundary, so in January the start becomes
                            // the 1st of December of the previous year.
                            开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                            // Builds the 1st of the current month as text, parses it back and
                            // steps back one day, giving the last day of the previous month, such
                            // as the 31st or the 28th.
                            结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);//本月1号之前
                            break;
                    }
                    // false resets 页号 to 1 and replaces the list instead of appending.
                    RefreshPiao_Command.Execute(false);
                });
            }
        }

        ObservableCollection<Query_PiaoIn> _piaoInQueries;
        public ObservableCollection<Query_PiaoIn> piaoInQueries { get => _piaoInQueries; set { _piaoInQueries = value; this.OnPropertyChanged("piaoInQueries"); } }

        /// <summary>
        /// Set to true when a fetch returns no rows, and back to false whenever rows arrive.
        /// </summary>
        bool _IsLoadAll; //是否为全部加载完成
        public bool IsLoadAll { get => _IsLoadAll; set { _IsLoadAll = value; OnPropertyChanged("IsLoadAll"); } }

        /// <summary>
        /// Opens the detail window keyed by 入库票ID. The argument must be exactly Query_PiaoIn; any
        /// other type, including null, is ignored silently.
        /// </summary>
        public ICommand OpenWindows_Detial_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    if (info != null && info.GetType() == typeof(Query_PiaoIn))
                    {
                        Query_PiaoIn piaoIn = (Query_PiaoIn)info;
                        // A receipt with a nonzero 新商品标志 that is still awaiting review is blocked
                        // with a toast.
                        if (piaoIn.新商品标志 != 0 && piaoIn.票状态 == Enum_PiaoInState.待审核.ToString())
                        {
                            Toast("新品入库审核后可查看");
                            return;
                        }

                        await Frame.Service_界面跳转.ShowWindows(typeof(QueryPiaoInDetialViewModel),
                            piaoIn.入库票ID, false, "采购单详情");
                    }
                });
            }
        }

        string _供应商名称;
        public string 供应商名称 { get => _供应商名称; set { _供应商名称 = value; OnPropertyChanged("供应商名称"); } }


        DateTime _开始日期;
        public DateTime 开始日期 { get => _开始日期; set { _开始日期 = value; OnPropertyChanged("开始日期"); } }


        DateTime _结束日期;
        public DateTime 结束日期 { get => _结束日期; set { _结束日期 = value; OnPropertyChanged("结束日期"); } }

        /// <summary>
        /// The next page to request. It is incremented only after a non-empty page arrives.
        /// </summary>
        int _页号;
        public int 页号 { get => _页号; set { _页号 = value; OnPropertyChanged("页号"); } }

        ObservableCollection<string> _入库方式s;
        public ObservableCollection<string> 入库方式s { get => _入库方式s; set { _入库方式s = value; OnPropertyChanged("入库方式s"); } }

        string _入库方式_Now;
        public string 入库方式_Now { get => _入库方式_Now; set { _入库方式_Now = value; OnPropertyChanged("入库方式_Now"); } }

        ObservableCollection<string> _票状态s;
        public ObservableCollection<string> 票状态s { get => _票状态s; set { _票状态s = value; OnPropertyChanged("票状态s"); } }

        string _票状态_Now;
        public string 票状态_Now { get => _票状态_Now; set { _票状态_Now = value; OnPropertyChanged("票状态_Now"); } }

        ObservableCollection<Lib> _Libs;
        public ObservableCollection<Lib> Libs { get => _Libs; set { _Libs = value; OnPropertyChanged("Libs"); } }

        Lib _Lib_Now;
        public Lib Lib_Now { get => _Lib_Now; set { _Lib_Now = value; OnPropertyChanged("Lib_Now"); } }

        /// <summary>
        /// Cleared in InitializeAsync when the operator lacks the all-warehouse query right or a
        /// chain-mode warehouse is set.
        /// </summary>
        bool _IsEnabled仓库;
        public bool IsEnabled仓库 { get => _IsEnabled仓库; set { _IsEnabled仓库 = value; OnPropertyChanged("IsEnabled仓库"); } }

        public ICommand RefreshPiao_Command
        {
            get
            {
                // true appends the next page and false starts over. Trace: page 1 returns 20 rows,
                // so 页号 becomes 2. A later call with true asks for page 2; if that returns
                // nothing, IsLoadAll becomes true and 页号 stays 2.
                return new Command<bool>(async (is追加数据) =>
                {
                    if (is追加数据 == false)
                    {
                        页号 = 1;
                        piaoInQueries = new ObservableCollection<Query_PiaoIn>();
                    }
                    int pageCount = 20;
                    // The filter strings are turned back into enums with GetEnum. Lib_Now is
                    // dereferenced for its 仓库ID.
                    var n = Biz_所有业务.libIn_查询.Query_采购单查询(开始日期, 结束日期, 票状态_Now.GetEnum<Enum_PiaoInState>(),
                        入库方式_Now.GetEnum<Enum_PiaoIn入库方式>(), Lib_Now.仓库ID, 供应商名称, 页号,
                        pageCount);
                    // On error it returns before touching 页号 or IsLoadAll, so a list that was just
                    // reset stays empty.
                    if (!string.IsNullOrEmpty(n.ErrorMessage))
                    {
                        Toast(n.ErrorMessage);
                        return;
                    }
                    if (piaoInQueries == null) { piaoInQueries = new ObservableCollection<Query_PiaoIn>(); }
                    if (n.Result_Data != null && n.Result_Data.Count != 0)//有数据
                    {
                        this.piaoInQueries.AddRange(n.Result_Data);
                        页号++;
                        IsLoadAll = false;
                    }
                    else//无更多数据
                    {
                        IsLoadAll = true;
                    }
                    // Toasts only when the whole list is empty, not when a later page merely comes
                    // back empty.
                    if (piaoInQueries.Count == 0) { Toast("没有更多数据"); }
                    // The body runs synchronously; this await only gives the async lambda
                    // something to await.
                    await Task.FromResult(true);
                });
            }
        }

        public ICommand OpenDialog_HeJi_Command
        {
            get
            {
                return new Command<object>((info) =>
                {
                    // Uses the same filters as the list query but no paging; the last argument is
                    // passed as null.
                    var n = Biz_所有业务.libIn_查询.Query_采购单查询_合计(开始日期, 结束日期, 票状态_Now.GetEnum<Enum_PiaoInState>(),
                        入库方式_Now.GetEnum<Enum_PiaoIn入库方式>(), Lib_Now.仓库ID, 供应商名称, null);

                    if (!string.IsNullOrEmpty(n.ErrorMessage))
                    {
                        Toast(n.ErrorMessage);
                        return;
                    }

                    // "0.##" drops trailing zeros, so 12.50 shows as 12.5 and 3.00 as 3.
                    string 总品种数 = "总品种数:" + n.Result_Data.总品种数.ToString("0.##");
                    string 入库总金额 = "入库总金额:" + n.Result_Data.入库总金额.ToString("0.##");
                    string 总欠款额 = "总欠款额:" + n.Result_Data.总欠款额.ToString("0.##");
                    string 优惠总金额 = "优惠总金额:" + n.Result_Data.优惠总金额.ToString("0.##");
                    string 付款总额 = "付款总额:" + n.Result_Data.付款总额.ToString("0.##");

                    // Operators with the purchase-price/profit viewing right also see 优惠总金额, five
                    // lines in all; everyone else sees four.
                    if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                    {
                        ActionSheet(TitleView, "合计信息", new Acr.UserDialogs.ActionSheetOption(总品种数),
                           new Acr.UserDialogs.ActionSheetOption(入库总金额),
                           new Acr.UserDialogs.ActionSheetOption(总欠款额),
                           new Acr.UserDialogs.ActionSheetOption(优惠总金额),
                           new Acr.UserDialogs.ActionSheetOption(付款总额)
                           );
                        return;
                    }

                    ActionSheet(TitleView, "合计信息", new Acr.UserDialogs.ActionSheetOption(总品种数),
                        new Acr.UserDialogs.ActionSheetOption(入库总金额),
                        new Acr.UserDialogs.ActionSheetOption(总欠款额),
                        new Acr.UserDialogs.ActionSheetOption(付款总额)
                        );
                });
            }
        }

        /// <summary>
        /// Static, so the values are shared by every instance of this view model. AllColumnNames is
        /// the full comma-separated list, and SelectedColumnNames is the subset shown.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // Rereads the saved choice, keyed by the full type name, and falls back to all
                    // columns when nothing is stored.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

                    await Frame.Service_界面跳转.ShowdgvDialog(TitleView,
                       new Frame.SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
                });
            }
        }

        public ICommand QueryLayout_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // Sends the message with this instance as sender, so subscribers can filter on
                    // it.
                    MessagingCenter.Send(this, "OpenOrCloseLayoutPiaoIn");
                });
            }
        }

        public ICommand Menu_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // The second option passes SelectedColumnNames, but OpenDialog_SetDgv_Command
                    // reloads that value from storage itself.
                    Frame.Service_对话框.ActionSheetNew(TitleView, this.GetType(), "", new Acr.UserDialogs.ActionSheetOption("合计信息", () =>
                    {
                        OpenDialog_HeJi_Command.Execute(null);
                    }), new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
                    {
                        OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                    }));
                });
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Frame.Menubtn("whitequery.png", true, this.QueryLayout_Command));
            MenubtnLists.Add(new Frame.Menubtn("liebiao.png", true, this.Menu_Command));

            //表设置
            AllColumnNames = "日期,票号,地址,品种数,入库额,付款额,优惠额,欠款额,操作员,付款方式,仓库";
            // On the first open, the saved column set is seeded with a six-column default. The
            // flag set to true later in this method skips this on later opens.
            if (!global_Set.Instance.NoFirstOpenPiaoIn)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "日期,票号,品种数,入库额,欠款额,付款方式");
            }

            IsEnabled仓库 = true;
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The column lists are handed to the base through BaseAllColumnNames and
            // BaseSelectedColumnNames before base.InitializeAsync, then copied back after it, so
            // the static properties match whatever those base properties hold after the call.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            // Row height is set only after the column lists are settled.
            this.SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenPiaoIn = true;
            IsShowMenu = true;
            IsShowQuery = true;

            piaoInQueries = new ObservableCollection<Query_PiaoIn>();
            入库方式s = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(Enum_PiaoIn入库方式)));
            入库方式_Now = Enum_PiaoIn入库方式.不限.ToString();
            票状态s = new ObservableCollection<string>(ToolHepler.GetListFromEnum(typeof(Enum_PiaoInState)));
            票状态_Now = Enum_PiaoInState.已审核.ToString();
            DateUnits = new ObservableCollection<string>() { "今天", "昨天", "最近7天", "本月", "上月" };
            DateUnit_Now = DateUnits[0];
            Libs = new ObservableCollection<Lib>();
            // A 全部 entry with 仓库ID 0 is put first and becomes the default selection.
            Libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0 });
            Libs.AddRange(Biz_缓存资料.libList);
            Lib_Now = Libs[0];
            页号 = 1;

            // The warehouse picker is locked and Lib_Now is replaced by the lookup for
            // ChainModeLibID.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                Lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            // The first load passes true (append). The list is already empty and 页号 is 1, so it
            // fetches page one without another reset.
            RefreshPiao_Command.Execute(true);

            //设置表单
            MessagingCenter.Subscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn", (arg1, arg2) =>
            {
                // Column selections from dialogs opened by other window types are ignored by
                // comparing parentWindowType.
                if (arg1.parentWindowType != this.GetType()) { return; }

                SelectedColumnNames = arg2;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                //设置列表列宽度
                this.SetListViewRowHeight();
                // The new column set is persisted under the type name, then the list reloads from
                // page one.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg2);
                RefreshPiao_Command.Execute(false);
            });
        }

        public override bool OnEvent_关闭页()
        {
            // Pairs with the subscription in InitializeAsync, so a closed page stops reacting to
            // column selections.
            MessagingCenter.Unsubscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
