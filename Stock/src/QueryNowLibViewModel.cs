/*
 * Backs a current-stock lookup page that pages stock summary rows from the business layer into
 * Nowlibs. The rows are filtered by the selected warehouse, the search text, a comparison operator
 * with a quantity, and a goods category code. InitializeAsync must run first: it builds the
 * operator and warehouse lists, picks the visible columns, queues the first load and subscribes to
 * category and column-selection messages. Search text comes from typing or from the scan page.
 * RefreshNowLib_Command(true) appends the next page, while false restarts from page one. The menu
 * opens a totals sheet and a column chooser, whose choice is saved per page type and reloads the
 * list.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 即时库存查询
    /// </summary>
    public class QueryNowLibViewModel : ListViewModelBase
    {
        /// <summary>
        /// These are static, so the column lists are shared by every instance of this view model.
        /// InitializeAsync and the column subscription overwrite them, and the column dialog reads
        /// them.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        private ObservableCollection<string> _运算符s;
        private bool _IsLoadAll;
        private GoodsType _商品分类_Now;
        private string _运算符_Now;
        private decimal _库存数量;
        /// <summary>
        /// Next page to request. It is reset to 1 and advances only after a page returns rows.
        /// </summary>
        private int _页号;
        private ObservableCollection<NowLib_Query_HuiZong> _nowLibs;
        private Lib _lib_Now;
        private ObservableCollection<Lib> _libs;
        private string _查询条件;
        private bool _IsEnabled仓库;

        /// <summary>
        /// 搜索商品
        /// </summary>
        public System.Windows.Input.ICommand SearchGoods_Command
        {
            // Each read of a command property builds a new Command. This one only broadcasts
            // NowLibSearch with this view model as sender.
            get
            {
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    MessagingCenter.Send<QueryNowLibViewModel>(this, "NowLibSearch");
                });
            }
        }

        /// <summary>
        /// 选择商品分类
        /// </summary>
        public System.Windows.Input.ICommand SelectGoodsClass_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // The chosen category comes back through the SelectGoodsClassInNowLib
                    // subscription set up in InitializeAsync. That subscription updates 商品分类_Now
                    // but does not reload the list.
                    Service_界面跳转.ShowDialog(TitleView, typeof(SelectGoodsClassViewModel), "SelectGoodsClassInNowLib", "选择商品分类", false);
                });
            }
        }

        /// <summary>
        /// 扫描商品
        /// </summary>
        public System.Windows.Input.ICommand ScanGoods_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    var device = ToolHepler.Get_接口对应的实例<Frame.IDevice>();
                    // The camera permission check runs only when an IDevice implementation is
                    // found; with none, the scan page opens without it.
                    if (device != null)
                    {
                        if (!device.GrantedCamera())
                        {
                            Service_对话框.Toast("缺少摄像头权限，请打开权限");
                            return;
                        }
                    }
                    // A fresh scan page is created on each tap, and its result handler is attached
                    // before the page is shown.
                    scanPage = new CustomScanPage(false);
                    scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
                    await Service_界面跳转.ShowWindows(scanPage);

                });
            }
        }

        private CustomScanPage scanPage;

        private async void ScanPage_MyOnScanResult(string code)
        {
            // A scanned code replaces the search text, and the list is reloaded from page one.
            查询条件 = code;
            RefreshNowLib_Command.Execute(false);
        }

        /// <summary>
        /// 刷新即时库存
        /// </summary>
        public System.Windows.Input.ICommand RefreshNowLib_Command
        {
            get
            {
                return new Command<bool>(async (是追加数据) =>
                {
                    // false starts over with page 1 and an empty list; true appends the next page
                    // to the current rows.
                    if (是追加数据 == false)
                    {
                        页号 = 1;
                        this.Nowlibs = new ObservableCollection<NowLib_Query_HuiZong>();
                    }
                    // The load stops when exactly one page is loaded and it held fewer rows than
                    // 页长, since no further page can follow. For instance, with 页长 at 20 and 12
                    // rows loaded, 页号 is 2 and no query runs.
                    if (页号 == 2 && Nowlibs != null && Nowlibs.Count < global_Set.Instance.页长)
                    {
                        return;
                    }
                    // A placeholder category lets the query read 分类编号 when no category has been
                    // chosen.
                    if (this.商品分类_Now == null)
                    {
                        this.商品分类_Now = new GoodsType();
                    }
                    // Pages of 20 rows are requested. The 全部 entry added in InitializeAsync
                    // carries 仓库ID 0.
                    BizResult<IList<NowLib_Query_HuiZong>> result =
                        Biz_所有业务.nowLib_查询.Query_库存汇总(Lib_Now.仓库ID, this.查询条件,
                                                           this.运算符_Now, this.库存数量,
                                                           this.页号, 20, this.商品分类_Now.分类编号);
                    // On error the message is shown as a toast, and 页号 and the loaded rows stay as
                    // they were.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // Rows are appended and 页号 advances only when data comes back. A null or empty
                    // page sets IsLoadAll, marking the end of the list.
                    if (result.Result_Data != null && result.Result_Data.Count > 0)
                    {
                        this.Nowlibs.AddRange(result.Result_Data);
                        this.页号++;
                        IsLoadAll = false;
                    }
                    else
                    {
                        IsLoadAll = true;
                    }
                });
            }
        }

        /// <summary>
        /// 合计信息
        /// </summary>
        public System.Windows.Input.ICommand OpenDialog_HeJi_Command
        {
            get
            {
                return new Command<object>((info) =>
                {
                    // Totals use the same filters as the list but no paging.
                    BizResult<NowLib_Query_HuiZong_HeJi> result = Business.Biz_所有业务.nowLib_查询.Query_库存汇总_合计(Lib_Now.仓库ID,
                                                                 this.查询条件,
                                                                 this.运算符_Now, this.库存数量, this.商品分类_Now.分类编号);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // The format "0.##" keeps at most two decimals and drops trailing zeros, so
                    // 3.456 prints as 3.46 and 12.50 as 12.5.
                    string a零售总金额 = "零售总金额:" + result.Result_Data.零售总金额.ToString("0.##");
                    string a总数量 = "总数量:" + result.Result_Data.总数量.ToString("0.##");
                    string a总进价总金额 = "进价总金额:" + result.Result_Data.进价总金额.ToString("0.##");
                    // The purchase-price total is added to the sheet only for operators with the
                    // 进价利润查看权 right.
                    if (Business.Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                    {
                        ActionSheet(TitleView, "合计信息", new ActionSheetOption(a零售总金额), new ActionSheetOption(a总进价总金额), new ActionSheetOption(a总数量));
                    }
                    else
                    {
                        ActionSheet(TitleView, "合计信息", new ActionSheetOption(a零售总金额), new ActionSheetOption(a总数量));
                    }
                });
            }
        }

        /// <summary>
        /// 打开自定义列对话框
        /// </summary>
        public System.Windows.Input.ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    // Before the chooser opens, the saved column choice for this page type is
                    // re-read, falling back to every column. The result arrives through the
                    // SelectDgvColumn subscription.
                    SelectedColumnNames = Frame.Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
                    await
                        Service_界面跳转.ShowdgvDialog(TitleView,new Frame.SelectedColumn(AllColumnNames, SelectedColumnNames,this.GetType()));
                });
            }
        }

        /// <summary>
        /// 打开菜单
        /// </summary>
        public System.Windows.Input.ICommand Menu_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    Service_对话框.ActionSheetNew(TitleView,this.GetType(),"", new ActionSheetOption("合计信息", () =>
                    {
                        OpenDialog_HeJi_Command.Execute(null);
                    }), new ActionSheetOption("自定义列", () =>
                    {
                        OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                    }));
                });
            }
        }

        /// <summary>
        /// 库存详情
        /// </summary>
        public System.Windows.Input.ICommand QueryNowLibDetail_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                {
                    if (info != null)
                    {
                        // The type check is exact, so only NowLib_Query_HuiZong rows open the
                        // detail page, not subclasses. Null and other items are ignored.
                        if (info.GetType() == typeof(NowLib_Query_HuiZong))
                        {
                            NowLib_Query_HuiZong 查询行 = (NowLib_Query_HuiZong)info;
                            KuCunQueryDetailViewModel.QueryParameter a = new KuCunQueryDetailViewModel.QueryParameter();
                            a.商品ID = 查询行.商品ID;
                            // Only the row's 商品ID is handed to the detail page as its query
                            // parameter.
                            await Service_界面跳转.ShowWindows(typeof(KuCunQueryDetailViewModel), a,
                                    false, "库存详情");
                        }
                    }
                });
            }
        }

        public ObservableCollection<string> 运算符s
        {
            get { return _运算符s; }
            set
            {
                _运算符s = value;
                OnPropertyChanged("运算符s");
            }
        }

        public bool IsLoadAll
        {
            get { return _IsLoadAll; }
            set
            {
                _IsLoadAll = value;

                OnPropertyChanged();
            }
        }

        public GoodsType 商品分类_Now
        {
            get => _商品分类_Now;
            set
            {
                _商品分类_Now = value;
                OnPropertyChanged();
            }
        }

        public string 运算符_Now
        {
            get => _运算符_Now;
            set
            {
                _运算符_Now = value;
                OnPropertyChanged();
            }
        }

        public decimal 库存数量
        {
            get => _库存数量;
            set
            {
                _库存数量 = value;
                OnPropertyChanged();
            }
        }

        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }

        public ObservableCollection<NowLib_Query_HuiZong> Nowlibs
        {
            get { return _nowLibs; }
            set
            {
                _nowLibs = value;
                OnPropertyChanged();
            }
        }

        public Lib Lib_Now
        {
            get { return _lib_Now; }
            set
            {
                _lib_Now = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Lib> Libs
        {
            get { return _libs; }
            set
            {
                _libs = value;
                OnPropertyChanged();
            }
        }


        public string 查询条件
        {
            get => _查询条件;
            set
            {
                _查询条件 = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// This must run before the commands are used, because it fills what the queries read
        /// (Lib_Now, 运算符_Now, 页号) and the column settings.
        /// </summary>
        public override  void InitializeAsync(object obj)
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command));
            // This is the full column set. Price-related columns are removed below for operators
            // without the price right.
            AllColumnNames = "单位,品牌,条码,数量,零售价,金额,零售额,拼音码,商家编码,商品备注";
            // On the first open ever, a default subset of columns is stored under this type's
            // name. The flag is set further down, so later opens keep the user's saved choice.
            if (global_Set.Instance.NoFirstOpenQueryNowLib == false)
            {
                Frame.Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "单位,品牌,数量,零售额,商品备注");
            }
            SelectedColumnNames = Frame.Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            IsEnabled仓库 = true;
            // The base class receives the column lists before its own InitializeAsync runs.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(obj);
            // Without the 进价利润查看权 right, the substrings 进价, 金额 and 零售价 are cut from both lists.
            // This is plain substring removal, so "零售价,金额,零售额" becomes ",,零售额", and
            // SetListViewRowHeight skips the blank entries.
            if (Business.Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() == false)
            {
                this.BaseAllColumnNames = this.BaseAllColumnNames
                                            .Replace("进价", string.Empty);
                this.BaseSelectedColumnNames = this.BaseSelectedColumnNames
                                                   .Replace("进价", string.Empty);
                this.BaseAllColumnNames = this.BaseAllColumnNames
                                            .Replace("金额", string.Empty);
                this.BaseSelectedColumnNames = this.BaseSelectedColumnNames
                                                   .Replace("金额", string.Empty);
                this.BaseAllColumnNames = this.BaseAllColumnNames
                                           .Replace("零售价", string.Empty);
                this.BaseSelectedColumnNames = this.BaseSelectedColumnNames
                                                   .Replace("零售价", string.Empty);
            }
            // The trimmed lists become the shared static values that the column dialog reads.
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenQueryNowLib = true;
            // The field is set directly, so no change notification is raised for 页号.
            _页号 = 1;
            IsShowMenu = true;
            this.Nowlibs = new ObservableCollection<NowLib_Query_HuiZong>();
            this.运算符s = new ObservableCollection<string>();
            // The first operator from the fixed list is preselected.
            this.运算符s.AddRange(new Parameter_固定().Get_数字关系运算符());
            this.运算符_Now = this.运算符s[0];
            //加载仓库
            this.Libs = new ObservableCollection<Lib>();
            // A 全部 entry with 仓库ID 0 is placed first, so it is the default selection.
            this.Libs.Add(new Lib() { 仓库名称 = "全部", 仓库ID = 0 });
            this.Libs.AddRange(Biz_缓存资料.libList);
            this.Lib_Now = this.Libs[0];
            // When a chain-mode warehouse is configured (ID not 0), operators without the
            // all-warehouse right are locked to that warehouse and the picker is disabled.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() && global_Set.Instance.ChainModeLibID!=0)
            {
                IsEnabled仓库 = false;
                Lib_Now = Business.Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");
            // The first load is queued to the UI thread behind the loading dialog. Execute(true) keeps
            // 页号 at 1 and the empty list created above. The dialog is disposed when Execute
            // returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                using (progress)
                {
                    RefreshNowLib_Command.Execute(true);
                }
            });
            //添加订阅---选择商品分类
            MessagingCenter.Subscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInNowLib", async (sender, arg) =>
            {
                this.商品分类_Now = new GoodsType();
                this.商品分类_Now.上级ID = arg.上级ID;
                this.商品分类_Now.分类ID = arg.分类ID;
                this.商品分类_Now.分类编号 = arg.分类编号;
                this.商品分类_Now.名称 = arg.名称;
                this.商品分类_Now.序号 = arg.序号;
            });

            //添加订阅---选择显示列
            MessagingCenter.Subscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // The column chooser broadcasts to every page, so only messages from a chooser
                // opened by this page type are handled.
                if (sender.parentWindowType != this.GetType()) return;
                // The new choice is applied and the row height recomputed. The choice is then
                // saved for the next open, the list scrolled to the top and reloaded from page 1.
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Frame.Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send<QueryNowLibViewModel>(this, "ScrollTop");
                RefreshNowLib_Command.Execute(false);
            });

        }

        public override void OnEvent_请求弹出菜单列表()
        {
        }

        public override bool OnEvent_关闭页()
        {
            // Removes the column-selection subscription added in InitializeAsync before the base
            // close logic runs.
            MessagingCenter.Unsubscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }

        public override void SetListViewRowHeight()
        {
            // Blank entries, such as those left by the column stripping in InitializeAsync, are
            // not counted.
            List<string> columns = new List<string>();
            var ss = BaseSelectedColumnNames.Split(',');
            foreach (var item in ss)
            {
                if (item.Trim() == "")
                    continue;
                columns.Add(item);
            }

            // Each visible column adds 28, plus 58 on iOS or 46 elsewhere, with a floor of 158.
            // Five columns give 186 elsewhere and 198 on iOS; three columns give 130, which is
            // raised to 158.
            rowHeight = Math.Ceiling(columns.Count / 1d) * 28d
                + (Device.RuntimePlatform == Device.iOS ? 58 : 46);
            if (rowHeight < 158d)
            {
                rowHeight = 158d;
            }
        }
    }
}
