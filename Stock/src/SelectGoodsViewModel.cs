/*
 * Backs a goods-picking page used while building a purchase receipt or purchase return. It loads a
 * two-level category tree and pages through goods filtered by search text or scanned code,
 * category and the mode in `initparameter`. Tapping a goods item opens an editor dialog. The
 * editor sends the finished line back over MessagingCenter as "SaveZhangInToChooseGoods", and it
 * is added to the `ZhangIns` cart and totalled. Confirm, or Back after the user agrees, publishes
 * the cart as "SaveZhangIn". `InitializeAsync` must run first so the subscriptions and
 * `initparameter` exist, and `OnEvent_关闭页` removes the subscriptions.
 */
using Acr.UserDialogs;
using Business;
using SkiaSharp;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Stock
{
    public class SelectGoodsViewModel : ViewModelBase
    {
        #region 属性

        /// <summary>
        /// Top-level categories, each holding its child categories, built by
        /// `RefreshGoodsClass_Command`.
        /// </summary>
        private ObservableCollection<GoodsType上级> _Items_上级分类;
        private ObservableCollection<GoodsChoose> _goods;
        /// <summary>
        /// Cart of lines returned by the editor dialogs; its totals and title are recomputed by
        /// `合计信息` after every add or delete.
        /// </summary>
        private ObservableCollection<Query_ZhangIn> _ZhangIns;
        /// <summary>
        /// Search text sent to the goods query; a scanned code is placed here as well.
        /// </summary>
        private string _pinYiMa;
        /// <summary>
        /// Category filter for the goods query; set by `RefreshGoodsFromClass` and kept for later
        /// searches, including scans.
        /// </summary>
        private string _str分类编号;
        /// <summary>
        /// Mode, warehouse and supplier for this page; assigned only from navigation data in
        /// `InitializeAsync`, yet read without a null check by the goods query, the selection flow
        /// and the totals.
        /// </summary>
        private InLibInitparameter _initparameter;
        private decimal _dec总数量;
        private decimal _dec总金额;

        private int _goodsCount;
        private string _str购物车标题 = "购物车";
        /// <summary>
        /// Next page number to request; it advances only when a page actually returns rows.
        /// </summary>
        private int _页码;
        private CustomScanPage scanPage;

        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return _Items_上级分类; }
            set
            {
                _Items_上级分类 = value;
                OnPropertyChanged("Items_上级分类");
            }
        }

        public ObservableCollection<GoodsChoose> Goods
        {
            get { return _goods; }
            set
            {
                _goods = value;
                OnPropertyChanged("Goods");
            }
        }

        public ObservableCollection<Query_ZhangIn> ZhangIns
        {
            get { return _ZhangIns; }
            set
            {
                _ZhangIns = value;
                OnPropertyChanged("ZhangIns");
            }
        }

        public string pinYiMa
        {
            get { return _pinYiMa; }
            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");
            }
        }

        public string str分类编号
        {
            get { return _str分类编号; }
            set
            {
                _str分类编号 = value;
                OnPropertyChanged("str分类编号");
            }
        }

        public InLibInitparameter initparameter
        {
            get { return _initparameter; }
            set
            {
                _initparameter = value;
                OnPropertyChanged("initparameter");
            }
        }

        public decimal dec总数量
        {
            get { return _dec总数量; }
            set
            {
                _dec总数量 = value;
                OnPropertyChanged("dec总数量");
            }
        }

        public decimal dec总金额
        {
            get { return _dec总金额; }
            set
            {
                _dec总金额 = value;
                OnPropertyChanged("dec总金额");
            }
        }

        public int goodsCount
        {
            get { return _goodsCount; }
            set
            {
                _goodsCount = value;
                OnPropertyChanged("goodsCount");
            }
        }

        public string str购物车标题
        {
            get { return _str购物车标题; }
            set
            {
                _str购物车标题 = value;
                OnPropertyChanged("str购物车标题");
            }
        }

        public int 页码
        {
            get { return _页码; }
            set
            {
                _页码 = value;
                OnPropertyChanged("页码");
            }
        }

        #endregion

        #region Command

        public ICommand QueryPicture_Command
        {
            get
            {
                // A null argument means the item has no picture, so a toast is shown instead of
                // the picture dialog.
                return new Command<object>(async (object obj) =>
                {
                    if (obj == null)
                    {
                        Toast("该商品暂时没有图片!");
                        return;
                    }
                    Service_界面跳转.ShowDialog(TitleView, typeof(PictureViewModel), obj, "", false);
                });
            }
        }

        public ICommand BackButton_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    // An open dialog is closed first and the page stays; only a second Back leaves
                    // the page.
                    if (Service_界面跳转.is_已弹出小窗口(TitleView))
                    {
                        await Service_界面跳转.CloseDialog();
                        return;
                    }
                    // The cart is published only if the user chooses to add it; the window closes
                    // either way, so declining discards the cart.
                    if (ZhangIns.Count > 0)
                    {
                        if (await ShowConfirmAsync("是否添加购物车内的商品？", "提示", "添加", "不添加"))
                        {
                            MessagingCenter.Send<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn", ZhangIns);
                        }
                    }
                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        public ICommand Scan_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    OnEvent_执行扫描命令();
                });
            }
        }

        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                // Rebuilds the tree from scratch each time by clearing the existing collection
                // rather than replacing it.
                return new Command<object>(async (object obj) =>
                {
                    if (Items_上级分类 == null)
                    {
                        Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    Items_上级分类.Clear();
                    BizResult<IList<GoodsTypeQuery>> result = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (result.Result_Data == null || result.Result_Data.Count < 1)
                    {
                        Toast("未能搜索到该商品分类。");
                        return;
                    }
                    ObservableCollection<GoodsTypeQuery> allTypes = new ObservableCollection<GoodsTypeQuery>();
                    ToolHepler.AddRange<GoodsTypeQuery>(allTypes, result.Result_Data);
                    foreach (GoodsTypeQuery type in allTypes)
                    {
                        // A 3-character code marks a top-level category; codes of any other length
                        // except 6 are ignored.
                        if (type.分类编号.Length == 3)
                        {
                            GoodsType上级 parent = new GoodsType上级();
                            parent.父级分类 = type;
                            parent.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            Items_上级分类.Add(parent);
                        }
                    }
                    foreach (GoodsTypeQuery child in allTypes)
                    {
                        // A 6-character code is a child of the parent whose code equals its first
                        // three characters, e.g. "001004" goes under "001". A child with no
                        // matching parent is dropped, and one whose prefix matches several parents
                        // is added to each.
                        if (child.分类编号.Length == 6)
                        {
                            foreach (GoodsType上级 parentItem in Items_上级分类)
                            {
                                string prefix = child.分类编号.Substring(0, 3);
                                if (parentItem.父级分类.分类编号.Equals(prefix))
                                {
                                    parentItem.子级分类.Add(child);
                                }
                            }
                        }
                    }
                    // The page receives the finished tree through this message rather than by
                    // binding alone.
                    MessagingCenter.Send<SelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", Items_上级分类);
                });
            }
        }

        public ICommand RefreshGoods_Command
        {
            get
            {
                // `info` must be null or a boxed bool: true loads the next page, null or false
                // restarts at page 1.
                return new Command<object>(async (object info) =>
                {
                    await RefreshGoodsAsync(info);
                });
            }
        }

        /// <summary>
        /// 根据商品类型，刷新商品列表
        /// </summary>
        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                return new Command<string>(async (string info) =>
                {
                    await RefreshGoodsFromClass(info);
                });
            }
        }

        /// <summary>
        /// 选中商品-添加至购物车
        /// </summary>
        public ICommand SelectedGoods_Command
        {
            get
            {
                return new Command<object>(async (object info) =>
                {
                    await SelectedGoodsAsync(info);
                });
            }
        }

        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                return new Command<object>((object info) =>
                {
                    合计信息();
                });
            }
        }

        public ICommand Confirm_Command
        {
            get
            {
                return new Command<object>(async (object info) =>
                {
                    // Publishes the cart without asking, unlike Back, then closes the page.
                    MessagingCenter.Send<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn", ZhangIns);
                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        /// <summary>
        /// 删除已添加的账目
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    Query_ZhangIn zhangIn = obj as Query_ZhangIn;
                    if (zhangIn != null)
                    {
                        // The index is looked up on a copy of the cart and then applied to the
                        // cart itself; a negative index means not found, and nothing changes.
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(ZhangIns), zhangIn);
                        if (index >= 0)
                        {
                            ZhangIns.RemoveAt(index);
                            合计信息();
                        }
                    }
                });
            }
        }

        #endregion

        /// <summary>
        /// Recomputes cart totals and forces each line's quantity sign to match the mode, editing
        /// the cart lines themselves. Example: in return mode a line with quantity 3 and cost 2.5
        /// becomes -3 and amount -7.5; back in receipt mode the same line becomes 3 and 7.5.
        /// </summary>
        void 合计信息()
        {
            dec总数量 = 0m;
            dec总金额 = 0m;
            foreach (Query_ZhangIn zhangIn in ZhangIns)
            {
                // Purchase returns are held as negative quantities.
                if (initparameter.选择商品类型 == Choose_GoodsState.采购退货 && zhangIn.数量 > 0m)
                {
                    zhangIn.数量 = zhangIn.数量 * -1m;
                }
                // Purchase receipts are held as positive quantities.
                if (initparameter.选择商品类型 == Choose_GoodsState.采购入库 && zhangIn.数量 < 0m)
                {
                    zhangIn.数量 = zhangIn.数量 * -1m;
                }
                zhangIn.金额 = zhangIn.进价 * zhangIn.数量;
                dec总金额 += zhangIn.金额;
                dec总数量 += zhangIn.数量;
            }
            goodsCount = ZhangIns.Count;
            // An empty cart shows the plain title; two lines give "购物车(2)".
            str购物车标题 = goodsCount == 0 ? "购物车" : "购物车(" + goodsCount.ToString() + ")";
        }

        /// <summary>
        /// Both subscriptions use the same message name and are keyed by sender type, so each must
        /// be removed separately.
        /// </summary>
        void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
        }

        void do_注册消息()
        {
            // A line from the return editor adds to the cart and switches the mode to purchase
            // return before totalling, so every line's sign is re-forced to negative.
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入采购明细错误");
                    return;
                }
                if (ZhangIns == null)
                {
                    ZhangIns = new ObservableCollection<Query_ZhangIn>();
                }
                ZhangIns.Add(arg);
                initparameter.选择商品类型 = Choose_GoodsState.采购退货;
                合计信息();
            });
            // A line from the receipt editor does the same but switches the mode to purchase
            // receipt, making every quantity positive.
            MessagingCenter.Subscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入采购明细错误");
                    return;
                }
                if (ZhangIns == null)
                {
                    ZhangIns = new ObservableCollection<Query_ZhangIn>();
                }
                ZhangIns.Add(arg);
                initparameter.选择商品类型 = Choose_GoodsState.采购入库;
                合计信息();
            });
        }

        #region 继承和实现

        /// <summary>
        /// 初始化后调用
        /// </summary>
        public override async void InitializeAsync(object navigationData)
        {
            // Adds the scan button to the page's menu and shows the scan control.
            MenubtnLists.Add(new Menubtn("scan.png", true, Scan_Command));
            IsShowScan = true;
            Goods = null;
            pinYiMa = "";
            initparameter = null;
            页码 = 1;
            ZhangIns = new ObservableCollection<Query_ZhangIn>();
            // Subscriptions are registered before any editor dialog can be opened from this page.
            do_注册消息();
            // Category loading does not read `initparameter`, so it can run before that value is
            // assigned below.
            RefreshGoodsClass_Command.Execute(null);
            // Only an exact `InLibInitparameter` is accepted. For any other navigation data
            // `initparameter` stays null.
            if (navigationData != null && navigationData.GetType() == typeof(InLibInitparameter))
            {
                initparameter = (InLibInitparameter)navigationData;
                if (initparameter.选择商品类型 == Choose_GoodsState.采购入库)
                {
                    // In receipt mode the warehouse ID sent to the goods query is always 0,
                    // whatever the caller passed.
                    initparameter.仓库ID = 0;
                }
            }
        }

        /// <summary>
        /// A new scan page is created on each call and its result handler attached before it is
        /// shown.
        /// </summary>
        public override void OnEvent_执行扫描命令()
        {
            scanPage = new CustomScanPage(false);
            scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
            Service_界面跳转.ShowWindows(scanPage);
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption[]
            {
                new ActionSheetOption("扫码", async () =>
                {
                    scanPage = new CustomScanPage(false);
                    scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
                    await Service_界面跳转.ShowWindows(scanPage);
                })
            });
        }

        /// <summary>
        /// A scanned code replaces the search text and triggers a fresh first-page search; the
        /// current category filter is kept.
        /// </summary>
        private async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            pinYiMa = code;
            await RefreshGoodsAsync(null);
        }

        public override bool OnEvent_关闭页()
        {
            // Stops this instance from receiving further saved lines once the page closes.
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// 根据类型刷新商品列表
        /// </summary>
        private async Task RefreshGoodsFromClass(string 分类编号)
        {
            // Clears the list and search text at once so the page empties before the new
            // category's goods arrive.
            Goods = new ObservableCollection<GoodsChoose>();
            str分类编号 = 分类编号;
            pinYiMa = "";
            IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");
            // The load is started from a separate task and runs on the main thread while the
            // loading dialog shows; the dialog is disposed when the load ends, and this method
            // returns before the list is filled.
            Task task = new Task(async () =>
            {
                using (progress)
                {
                    await Device.InvokeOnMainThreadAsync(() => RefreshGoodsAsync(false));
                }
            });
            task.Start();
            await Task.FromResult(true);
        }

        /// <summary>
        /// 刷新商品列表
        /// </summary>
        private async Task RefreshGoodsAsync(object obj = null)
        {
            // Load-more only when the caller passes true; null or false resets paging, scrolls the
            // list to the top and starts a new list.
            bool isLoadMore = false;
            if (obj != null)
            {
                isLoadMore = (bool)obj;
            }
            if (!isLoadMore)
            {
                页码 = 1;
                MessagingCenter.Send<SelectGoodsViewModel>(this, "ScrollTop");
                Goods = new ObservableCollection<GoodsChoose>();
            }
            int pageIndex = 页码;
            // Stops load-more when the first page came back short, meaning no more data exists.
            // With a page length of 20 and 12 rows on page 1, `页码` is 2 and the call returns
            // without querying.
            if (页码 == 2 && Goods != null && Goods.Count < global_Set.Instance.页长)
            {
                return;
            }
            // Reads `initparameter` directly, so it must already be set from navigation data.
            BizResult<IList<GoodsChoose>> result = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, initparameter.选择商品类型, 0, str分类编号, pageIndex, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // An empty or null page leaves `页码` unchanged, so the next load-more asks for the same
            // page again.
            if (result.Result_Data != null && result.Result_Data.Count != 0)
            {
                if (Goods == null)
                {
                    Goods = new ObservableCollection<GoodsChoose>();
                }
                ToolHepler.AddRange<GoodsChoose>(Goods, result.Result_Data);
                页码 = 页码 + 1;
            }
            await Task.FromResult(true);
        }

        /// <summary>
        /// 点击选择商品
        /// </summary>
        private async Task SelectedGoodsAsync(object obj)
        {
            // The argument must be a `GoodsChoose`; the cast throws otherwise.
            GoodsChoose goodsChoose = (GoodsChoose)obj;
            Query_ZhangIn zhangIn = Biz_所有业务.doc_商品.convertZhangIn(goodsChoose);
            // Return mode needs existing stock records for the chosen warehouse and goods, because
            // the returned quantity is taken against one of them.
            if (initparameter.选择商品类型 == Choose_GoodsState.采购退货)
            {
                IList<NowLib_Query> nowLibs = new List<NowLib_Query>();
                int warehouseId = initparameter.仓库ID;
                BizResult<IList<NowLib_Query>> nowLibResult = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(warehouseId, goodsChoose.商品ID);
                if (!string.IsNullOrEmpty(nowLibResult.ErrorMessage))
                {
                    Toast(nowLibResult.ErrorMessage);
                    return;
                }
                if (nowLibResult.Result_Data != null && nowLibResult.Result_Data.Count > 0)
                {
                    nowLibs = nowLibResult.Result_Data;
                }
                // With no stock records, a blank record is used when negative stock is allowed so
                // the single-record path below still runs; otherwise the selection stops with a
                // toast.
                if (nowLibs == null || nowLibs.Count == 0)
                {
                    if (global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存)
                    {
                        nowLibs.Add(new NowLib_Query());
                    }
                    else
                    {
                        Toast("没有库存信息");
                        return;
                    }
                }
                // Exactly one stock record opens the return editor directly with that record.
                if (nowLibs.Count == 1)
                {
                    EditZhangInTuiHuoViewModel.AddZhangInInitParameter tuiHuoParameter = new EditZhangInTuiHuoViewModel.AddZhangInInitParameter();
                    tuiHuoParameter.zhangIn = zhangIn;
                    tuiHuoParameter.nowLib = nowLibs[0];
                    tuiHuoParameter.supplier = initparameter.供应商;
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangInTuiHuoViewModel), tuiHuoParameter, "", true);
                }
                // Several records open a chooser so the user picks which stock record the return
                // applies to.
                if (nowLibs.Count > 1)
                {
                    ChooseNowLibViewModel.InitParameter chooseParameter = new ChooseNowLibViewModel.InitParameter();
                    chooseParameter.chooseNowLibs = nowLibs;
                    chooseParameter.zhangIn = zhangIn;
                    chooseParameter.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.采购退货;
                    chooseParameter.供应商 = initparameter.供应商;
                    Service_界面跳转.ShowDialog(TitleView, typeof(ChooseNowLibViewModel), chooseParameter, "", false);
                }
            }
            else
            {
                // Receipt mode loads the full goods record rather than using the list row.
                BizResult<GoodsAndGoodsType> goodsResult = Biz_所有业务.doc_商品.Query_商品资料(goodsChoose.商品ID);
                if (!string.IsNullOrEmpty(goodsResult.ErrorMessage))
                {
                    Service_对话框.Toast(goodsResult.ErrorMessage);
                    return;
                }
                if (goodsResult.Result_Data == null || goodsResult.Result_Data.goods == null)
                {
                    Service_对话框.Toast("获取商品信息失败");
                    return;
                }
                EditZhangInViewModel.AddInitParameter addParameter = new EditZhangInViewModel.AddInitParameter();
                addParameter.goods = goodsResult.Result_Data.goods;
                // The picture comes from the list row, because the full goods record is given the
                // list row's picture before the editor opens.
                addParameter.goods.图片 = ((GoodsChoose)obj).图片;
                addParameter.supplier = initparameter.供应商;
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangInViewModel), addParameter, "采购商品编辑", false);
            }
        }


        /// <summary>
        /// 入库数据
        /// </summary>
        public class InLibInitparameter
        {
            public int 仓库ID { get; set; }

            public SupplierQuery 供应商 { get; set; }

            /// <summary>
            /// 采购退货/采购入库
            /// </summary>
            public Choose_GoodsState 选择商品类型 { get; set; }

            public InLibInitparameter()
            {
                // Receipt is the default mode when the caller does not set one.
                选择商品类型 = Choose_GoodsState.采购入库;
            }
        }
        #endregion
    }
}
