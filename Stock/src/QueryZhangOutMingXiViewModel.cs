/*
 * A query screen for sales detail rows (ZhangOut_Mingxi) that loads them page by page for a date
 * range and filters, and lets the user choose which columns to show. InitializeAsync loads the
 * saved column choice, sets default filters, starts the first load and subscribes to the column
 * dialog's reply. RefreshZhangAsync either restarts at page 1 or appends the next page. The column
 * choice is kept in static properties and saved under this type's full name. The message
 * subscription made on open is removed in OnEvent_关闭页.
 */
using Acr.UserDialogs;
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
    public class QueryZhangOutMingXiViewModel : Frame.ListViewModelBase
    {
        private ObservableCollection<string> _DateUnits;
        public ObservableCollection<string> DateUnits { get { return _DateUnits; } set { _DateUnits = value; OnPropertyChanged(); } }

        private string _DateUnit_Now;
        public string DateUnit_Now { get { return _DateUnit_Now; } set { _DateUnit_Now = value; OnPropertyChanged(); } }

        /// <summary>
        /// Number of the next page to request: reset to 1 on a fresh load and raised by one after
        /// each page that returns rows.
        /// </summary>
        private int _页号;
        public int 页号 { get { return _页号; } set { _页号 = value; OnPropertyChanged(); } }

        private string _顾客名称;
        public string 顾客名称 { get { return _顾客名称; } set { _顾客名称 = value; OnPropertyChanged(); } }

        /// <summary>
        /// Rows gathered so far across pages. Null marks a reset, and RefreshZhangAsync replaces it
        /// with a new collection before adding rows.
        /// </summary>
        private ObservableCollection<Business.ZhangOut_Mingxi> _zhangOutQueries;
        public ObservableCollection<Business.ZhangOut_Mingxi> zhangOutQueries { get { return _zhangOutQueries;  } set { _zhangOutQueries = value; OnPropertyChanged(); } }

        private DateTime _开始日期;
        public DateTime 开始日期 { get { return _开始日期; } set { _开始日期 = value; OnPropertyChanged(); } }

        private DateTime _结束日期;
        public DateTime 结束日期 { get { return _结束日期; } set { _结束日期 = value; OnPropertyChanged(); } }

        private string _拼音码;
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged(); } }

        private string _品名;
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged(); } }

        /// <summary>
        /// Becomes true once a request returns no rows, meaning there are no further pages for the
        /// current filters.
        /// </summary>
        private bool _IsLoadAll;
        public bool IsLoadAll { get { return _IsLoadAll; } set { _IsLoadAll = value; OnPropertyChanged(); } }

        public ICommand Switch时间单位_Command
        {
            get
            {
                // Only sets 开始日期 and 结束日期 from DateUnit_Now and does not reload. A value outside
                // the five cases leaves both dates as they are.
                return new Command<Object>(async (obj) =>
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
                            // Runs from day 1 of the current month to today.
                            开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                            结束日期 = DateTime.Now.Date;
                            break;
                        case "上月":
                            // Example: if now falls in month M, this start is day 1 of month M−1.
                            DateTime lastMonth = DateTime.Now.AddMonths(-1);
                            开始日期 = new DateTime(lastMonth.Year, lastMonth.Month, 1);
                            // Formatting with a fixed day of 01 and parsing back gives day 1 of
                            // the current month at midnight. One day earlier is the last day of
                            // the previous month, whatever its length.
                            DateTime dt = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01"));
                            结束日期 = dt.AddDays(-1);
                            break;
                    }
                });
            }
        }

        public ICommand RefreshPiao_Command
        {
            get
            {
                // The parameter chooses the mode: true fetches the next page and appends it, false
                // clears the list and starts again at page 1.
                return new Command<Boolean>(async (is追加) =>
                {
                    await RefreshZhangAsync(is追加);
                });
            }
        }

        public ICommand RefreshCustomColumn_Command
        {
            get
            {
                return new Command<Object>(async (info) =>
                {
                    await RefreshCustomColumn(info);
                });
            }
        }

        public ICommand 弹出菜单列表_Command
        {
            get
            {
                return new Command<Object>((info) =>
                {
                    // The menu's single entry opens the column dialog, starting from the current
                    // choice.
                    Service_对话框.ActionSheetNew(this.TitleView, this.GetType(), "", new ActionSheetOption("自定义列", () => { this.RefreshCustomColumn_Command.Execute(SelectedColumnNames); }));
                });
            }
        }

        public ICommand QueryLayout_Command
        {
            get
            {
                return new Command<Object>((info) =>
                {
                    // This command only sends the message and does nothing else to the layout
                    // itself.
                    MessagingCenter.Send<QueryZhangOutMingXiViewModel>(this, "OpenOrCloseLayoutZhangOut");
                });
            }
        }

        /// <summary>
        /// These are static, so every instance of this view model shares the same column lists.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        public override void InitializeAsync(Object navigationData)
        {
            MenubtnLists.Add(new Menubtn("whitequery.png", true, QueryLayout_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, 弹出菜单列表_Command));
            AllColumnNames = "票号,日期,顾客名称,品牌,条码,数量,售价,销售额,利润,进价,卖价,序列号,帐备注";
            // Only on first open is the default subset of columns written under this type's name.
            // After that the user's saved choice is kept.
            if (!global_Set.Instance.NoFirstOpenQueryZhangMingXi)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "票号,日期,顾客名称,品牌,条码,数量,进价,卖价");
            }
            // If nothing is saved under the key, every column is shown.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(),AllColumnNames);
            // The base properties get the column lists before base.InitializeAsync runs, and the
            // statics are read back afterwards. They then hold whatever values the base leaves.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenQueryZhangMingXi = true;
            页号 = 1;
            zhangOutQueries = null;
            开始日期 = DateTime.Now.Date.AddDays(-1);
            结束日期 = DateTime.Now.Date;
            拼音码 = "";
            品名 = "";
            DateUnits = new ObservableCollection<string>() { "今天", "昨天", "最近7天", "本月", "上月" };
            DateUnit_Now = DateUnits[0];
            // Starts the first load with 页号 already set to 1 and the list set to null.
            this.RefreshZhangAsync(true);
            MessagingCenter.Subscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // SelectedColumn dialogs from other screens send the same message, so replies
                // meant for another type are ignored.
                if (sender.parentWindowType != this.GetType()) { return; }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                // Saves the new choice so it is used the next time this screen opens.
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                // Passing false reloads from page 1 so the rows match the new columns.
                RefreshPiao_Command.Execute(false);
            });
        }

        private async Task RefreshZhangAsync(Boolean is追加)
        {
            if (!is追加)
            {
                页号 = 1;
                zhangOutQueries = null;
            }
            // The request uses the current page, date range, operator and text filters. Changing a
            // filter without a fresh load would mix pages from different queries.
            BizResult<System.Collections.Generic.IList<ZhangOut_Mingxi>> zhangOutqueries = Business.Biz_所有业务.libOut_查询.get_销售明细查询(页号, 开始日期, 结束日期, Business.Biz_操作员和权限.Instance.nowOperator.操作员ID, 拼音码, 品名, 顾客名称);
            // If there is an error, the list and 页号 stay unchanged, so a retry asks for the same
            // page again.
            if (!string.IsNullOrEmpty(zhangOutqueries.ErrorMessage)) { Toast(zhangOutqueries.ErrorMessage); return; }
            if (zhangOutQueries == null)
            {
                zhangOutQueries = new ObservableCollection<ZhangOut_Mingxi>();
            }
            if (zhangOutqueries.Result_Data != null && zhangOutqueries.Result_Data.Count > 0)
            {
                // Example: a fresh load returns 20 rows. The list now holds 20 rows and 页号 becomes
                // 2 for the next append.
                zhangOutQueries.AddRange(zhangOutqueries.Result_Data);
                页号 = 页号 + 1;
                IsLoadAll = false;
            }
            else
            {
                IsLoadAll = true;
            }
            // Only a completely empty list shows the message. An empty extra page after earlier
            // rows only sets IsLoadAll.
            if (zhangOutQueries.Count == 0)
            {
                Toast("没有更多数据");
            }
        }

        private async Task RefreshCustomColumn(Object obj)
        {
            var All_QueryZhangOutMingXi = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The dialog gets all the column names, the current choice and this type. The result
            // comes back through the SelectDgvColumn message, not through this await.
            await Service_界面跳转.ShowDialog(this.TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // Offers the same column option as 弹出菜单列表_Command, but through ActionSheet without
            // TitleView.
            Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption("自定义列", () => { this.RefreshCustomColumn_Command.Execute(SelectedColumnNames); }));
        }

        public override bool OnEvent_关闭页()
        {
            // Removes the subscription made in InitializeAsync so this closed instance no longer
            // reacts to column replies.
            MessagingCenter.Unsubscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
