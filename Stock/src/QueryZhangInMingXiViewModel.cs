/*
 * Pages through purchase detail records for a date range, filtered by pinyin code, product name
 * and supplier, and lets the user choose which list columns are shown. InitializeAsync sets up the
 * column lists, menu buttons and default date unit, then loads the first page. Later pages are
 * appended by RefreshZhangAsync, which tracks the next page number and sets IsLoadAll once a page
 * comes back empty. Column choices come back from a column-picker dialog through MessagingCenter.
 * They are stored in Base_GlobalSet under this type's full name, and the list is then reloaded
 * from page one.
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
    /// <summary>
    /// List page view model whose static column-name properties mirror the base class's Base column
    /// values for binding.
    /// </summary>
    public class QueryZhangInMingXiViewModel : ListViewModelBase
    {
        public QueryZhangInMingXiViewModel()
        {
        }
        /// <summary>
        /// 全部要显示的列
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        /// <summary>
        /// 目前选择要显示的列
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";
        #region Commands
        /// <summary>
        /// 选择顾客命令
        /// </summary>
        public ICommand SelectGoodsClass_Command => new Command(async (obj) =>
        {
            Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectCustomerViewModel), "SelectCustomer", "选择顾客", false);
        });
        /// <summary>
        /// 要查询的时间单位Command
        /// </summary>
        public ICommand Switch时间单位_Command => new Command(async (obj) =>
        {
            // Maps the chosen date unit to a start and end date; a value not in the list leaves
            // both dates unchanged.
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
                    // Day one of this month moved back one month, so on 15 March this gives 1
                    // February.
                    开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                    // The first of this month minus one day is the last day of the previous month:
                    // 28 or 29 February when run in March.
                    结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                    break;
            }
        });
        /// <summary>
        /// 刷新数据Command
        /// </summary>
        public ICommand RefreshPiao_Command => new Command<bool>(async (obj) =>
        {
            // The bool from the view picks the mode: true appends the next page, false starts
            // again from page one.
            await RefreshZhangAsync(obj);
        });
        /// <summary>
        /// 刷新自定义列表Command
        /// </summary>
        public ICommand RefreshCustomColumn_Command => new Command(async (info) =>
        {
            await RefreshCustomColumn(info);
        });
        /// <summary>
        /// 弹出菜单列表Command
        /// </summary>
        public ICommand 弹出菜单列表_Command => new Command<object>((info) =>
        {
            // Shows a one-option action sheet whose only entry opens the column picker with the
            // current selection.
            Service_对话框.ActionSheetNew(this.TitleView, this.GetType(), "", new ActionSheetOption("自定义列", () =>
            {
                RefreshCustomColumn_Command.Execute(SelectedColumnNames);
            }));
        });
        /// <summary>
        /// 弹出查询布局Command
        /// </summary>
        public ICommand QueryLayout_Command => new Command<object>((info) =>
        {
            // Asks the page, through MessagingCenter, to open or close its query filter panel.
            MessagingCenter.Send(this, "OpenOrCloseLayoutZhangIn");
        });
        #endregion Commands
        #region 绑定字段
        /// <summary>
        /// 日期单位集合
        /// </summary>
        private ObservableCollection<string> _DateUnits;
        public ObservableCollection<string> DateUnits { get => _DateUnits; set { _DateUnits = value; OnPropertyChanged(nameof(DateUnits)); } }
        /// <summary>
        /// 加载全部
        /// </summary>
        private bool _IsLoadAll;
        /// <summary>
        /// Set by RefreshZhangAsync: true after a request returns no rows, false after one that
        /// returned rows.
        /// </summary>
        public bool IsLoadAll { get => _IsLoadAll; set { _IsLoadAll = value; OnPropertyChanged(nameof(IsLoadAll)); } }
        /// <summary>
        /// 现在使用的日期单位
        /// </summary>
        private string _DateUnit_Now;
        public string DateUnit_Now { get => _DateUnit_Now; set { _DateUnit_Now = value; OnPropertyChanged(nameof(DateUnit_Now)); } }
        /// <summary>
        /// 页号
        /// </summary>
        private int _页号;
        /// <summary>
        /// Number of the next page to request; it starts at 1 and grows only when a page returns
        /// rows.
        /// </summary>
        public int 页号 { get => _页号; set { _页号 = value; OnPropertyChanged(nameof(页号)); } }
        /// <summary>
        /// 供应商名称
        /// </summary>
        private string _供应商名称;
        public string 供应商名称 { get => _供应商名称; set { _供应商名称 = value; OnPropertyChanged(nameof(供应商名称)); } }
        /// <summary>
        /// 进账单列表
        /// </summary>
        private ObservableCollection<ZhangIn_Mingxi> _ZhangInQueries;
        public ObservableCollection<ZhangIn_Mingxi> ZhangInQueries { get => _ZhangInQueries; set { _ZhangInQueries = value; OnPropertyChanged(nameof(ZhangInQueries)); } }
        /// <summary>
        /// 开始日期
        /// </summary>
        private DateTime _开始日期;
        public DateTime 开始日期 { get => _开始日期; set { _开始日期 = value; OnPropertyChanged(nameof(开始日期)); } }
        /// <summary>
        /// 结束日期
        /// </summary>
        private DateTime _结束日期;
        public DateTime 结束日期 { get => _结束日期; set { _结束日期 = value; OnPropertyChanged(nameof(结束日期)); } }
        /// <summary>
        /// 拼音码
        /// </summary>
        private string _拼音码;
        public string 拼音码 { get => _拼音码; set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); } }
        /// <summary>
        /// 品名
        /// </summary>
        private string _品名;
        public string 品名 { get => _品名; set { _品名 = value; OnPropertyChanged(nameof(品名)); } }
        #endregion 绑定字段
        public override void InitializeAsync(object navigationData)
        {
            #region 右边弹出功能
            MenubtnLists.Add(new Menubtn("whitequery.png", true, this.QueryLayout_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, this.弹出菜单列表_Command));
            #endregion
            #region 初始化表头动态绑定显示的列
            var String_AllCoulmnName = "日期,票号,数量,供应商名称,品牌,进价,序列号";
            AllColumnNames = String_AllCoulmnName;
            // When the global first-open flag is false, the saved column choice is overwritten
            // with the full column list.
            if (!global_Set.Instance.NoFirstOpenEmployeeManager)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), String_AllCoulmnName);
            }
            // Reads the saved column choice for this page type, falling back to every column.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault<string>(this.GetType().ToString(), AllColumnNames);
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            #endregion
            // The Base column values are set before this call and copied back after it, so the
            // static binding properties match what the base class holds.
            base.InitializeAsync(navigationData);//这个必须实现
            #region BaseAllColumnNames,BaseSelectedColumnNames在实际使用中只能使用父类的，子类中只用作动态绑定。
            //所以用新变量存储父类的值
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            #endregion
            this.SetListViewRowHeight();
            #region 初始化绑定命令
            DateUnits = new ObservableCollection<string> { "今天", "昨天", "最近7天", "本月", "上月" };
            DateUnit_Now = DateUnits[0];
            页号 = 1;
            ZhangInQueries = null;
            拼音码 = "";
            品名 = "";
            // Called with true while the list is null, so it creates a new list and loads page 1.
            RefreshZhangAsync(true);
            #endregion

            #region 订阅设置表头列
            MessagingCenter.Subscribe<Frame.SelectedColumn, string>(this, "SelectCustomer", (sender, arg) =>
            {
                // Ignores choices from column pickers opened by other page types;
                // RefreshCustomColumn passes this type as the parent.
                if (sender.parentWindowType != this.GetType())
                { return; }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                // Passing false resets to page one so the list reloads with the new column layout.
                this.RefreshPiao_Command.Execute(false);
            });
            #endregion
        }
        /// <summary>
        /// 加载采购明细
        /// </summary>
        /// <param name="is追加">没有则创建，有则追加</param>
        /// <returns></returns>
        private async Task RefreshZhangAsync(bool is追加)
        {
            // A fresh load clears paging; an append keeps the current list and page number.
            if (!is追加)
            { 
                页号 = 1;
                ZhangInQueries = null;
            }
            var t = Biz_所有业务.libIn_查询.get_采购明细查询(页号, 开始日期, 结束日期, 拼音码, 品名, 供应商名称);
            // On a service error the method returns before creating the list, so after a reset
            // ZhangInQueries stays null.
            if (!string.IsNullOrEmpty(t.ErrorMessage))
            {
                Toast(t.ErrorMessage);
                return;
            }
            if (ZhangInQueries == null)
            {
                ZhangInQueries = new ObservableCollection<ZhangIn_Mingxi>();
            }
            if (t.Result_Data != null && t.Result_Data.Count > 0)
            {
                // Example: page 1 returns 20 rows, the list holds 20 and 页号 becomes 2; if page 2
                // is empty, IsLoadAll turns true and 页号 stays 2.
                ToolHepler.AddRange(ZhangInQueries, t.Result_Data);
                页号++;
                IsLoadAll = false;
            }
            else
            {
                IsLoadAll = true;
            }
            // The toast appears only when the whole list is empty, not whenever a later page adds
            // nothing.
            if (ZhangInQueries.Count == 0)
            {
                Toast("没有更多数据");
            }
        }
        private async Task RefreshCustomColumn(object obj)
        {
            string AllColumnName = Base_GlobalSet._instant.GetValueOrDefault<string>(this.GetType().ToString(), AllColumnNames);
            // Opens the column picker with all columns, the current selection and this type as the
            // parent type matched in the subscription.
            await Service_界面跳转.ShowDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            // Offers the same single custom-column option as 弹出菜单列表_Command, without passing
            // TitleView.
            Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption("自定义列", () =>
            {
                RefreshCustomColumn_Command.Execute(SelectedColumnNames);
            }));
        }
        public override bool OnEvent_关闭页()
        {
            // Drops this page's MessagingCenter registration for the SelectDgvColumn message
            // before the base close logic decides the result.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
