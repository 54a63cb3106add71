/*
 * Backs a goods-picking page for an outgoing order. It loads a two-level category tree, pages
 * goods for the selected category or a scanned code, and opens an edit dialog for each picked
 * item. Each line confirmed there comes back by message into a cart, and the cart's totals are
 * then recomputed. InitializeAsync resets state, subscribes to "SaveZhangOutToChooseGoods" and
 * loads categories, and OnEvent_关闭页 removes that subscription. The cart leaves the page through
 * the "SaveZhangOutOrder" message, either on Confirm or on Back if the user agrees. Paging depends
 * on 页码, which persists between RefreshGoodsAsync calls.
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
    public class OrderSelectGoodsViewModel : ViewModelBase
    {
        public ICommand QueryPicture_Command
        {
            get
            {
                // The command parameter is passed unchanged as navigation data to
                // PictureViewModel, and a null parameter shows a toast instead of opening the
                // dialog.
                return new Command((obj) =>
                {
                    if (obj == null)
                    {
                        Toast("该商品暂时没有图片!");
                        return;
                    }
                    Service_界面跳转.ShowDialog(TitleView, typeof(PictureViewModel), obj);
                });
            }
        }
        public ICommand BackButton_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // If a dialog such as the picture or edit dialog is open, Back only closes
                    // that dialog and the page stays open.
                    if (Service_界面跳转.is_已弹出小窗口(TitleView))
                    {
                        await Service_界面跳转.CloseDialog();
                        return;
                    }
                    if (ZhangOutOrders.Count > 0)
                    {
                        // Declining closes the window without sending the cart, so the lines
                        // collected on the page are dropped.
                        if (await ShowConfirmAsync("是否添加购物车内的商品？", "提示", "添加", "不添加"))
                        {
                            MessagingCenter.Send(this, "SaveZhangOutOrder", ZhangOutOrders);
                        }
                    }
                    await Service_界面跳转.CloseWindows();
                });
            }
        }
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The collection is created once and then cleared and refilled, so later
                    // refreshes keep the same bound instance and do not raise a property change.
                    if (Items_上级分类 == null)
                    {
                        Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    Items_上级分类.Clear();
                    
                    //获取所有分类
                    var bizresult = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!string.IsNullOrEmpty(bizresult.ErrorMessage))
                    {
                        Toast(bizresult.ErrorMessage);
                        return;
                    }
                    if (bizresult.Result_Data == null || bizresult.Result_Data.Count < 1)
                    {
                        Toast("未能搜索到该商品分类。");
                        return;
                    }
                    var oc = new ObservableCollection<GoodsTypeQuery>();
                    oc.AddRange(bizresult.Result_Data);
                    //添加父级分类
                    foreach (var it in oc)
                    {
                        // The tree is built from code lengths in two passes, so every parent
                        // exists before children are attached, whatever order the query returns.
                        // Codes of any length other than 3 or 6 are ignored.
                        if (it.分类编号.Length == 3)//顶级分类
                        {
                            var G = new GoodsType上级();
                            G.父级分类 = it;
                            G.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            Items_上级分类.Add(G);
                        }
                    }
                    //添加子分类
                    foreach (var it in oc)
                    {
                        if (it.分类编号.Length == 6)//次级分类
                        {
                            foreach (var it2 in Items_上级分类)
                            {
                                // A child goes under the parent whose code equals its first three
                                // characters, so "101002" is placed under "101". A child whose
                                // prefix matches no parent is dropped, and one whose prefix
                                // matches two parents is added to both.
                                var 父级编号 = it.分类编号.Substring(0, 3);
                                if (it2.父级分类.分类编号.Equals(父级编号))
                                {
                                    it2.子级分类.Add(it);
                                }
                            }
                        }
                    }
                    //发送消息
                    MessagingCenter.Send(this, "RefreshGoodsTypeList", Items_上级分类);

                });
            }
        }
        public ObservableCollection<GoodsType上级> Items_上级分类 { get { return _Items_上级分类; } set { _Items_上级分类 = value; OnPropertyChanged("Items_上级分类"); } }
        public ICommand RefreshGoods_Command
        {
            get
            {
                return new Command(async (info) =>
                {
                    await RefreshGoodsAsync(info);
                });
            }
        }
        public ICommand Confirm_Command
        {
            get
            {
                return new Command(async (info) =>
                {
                    MessagingCenter.Send(this, "SaveZhangOutOrder", ZhangOutOrders);
                    await Service_界面跳转.CloseWindows();
                });
            }
        }
        public ICommand SelectedGoods_Command
        {
            get
            {
                return new Command(async (info) =>
                {
                    await SelectedGoodsAsync(info);
                });
            }
        }
        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                // Unlike the other commands, this one is typed, so its parameter must be a string
                // category code.
                return new Command<string>(async (info) =>
                {
                    await RefreshGoodsFromClass(info);
                });
            }
        }
        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                return new Command((info) =>
                {
                    // The totals are recalculated on request, for example after a line's quantity
                    // or price is edited in place.
                    合计信息();
                });
            }
        }
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    var item = obj as QueryZhangOutOrder;
                    if (item != null)
                    {
                        // The index is looked up in a copy of the cart. A negative result means
                        // the item was not found, and the cart and totals stay unchanged.
                        var index = Biz_所有业务.libOut_订单.getIndex(new List<QueryZhangOutOrder>(ZhangOutOrders), item);
                        if (index >= 0)
                        {
                            ZhangOutOrders.RemoveAt(index);
                            合计信息();
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Scanning is started through the base class, and the scanned code arrives in
        /// ScanPage_MyOnScanResult.
        /// </summary>
        public ICommand Scan_Command { get { return new Command(async (obj) => { OnEvent_执行扫描命令(); }); } }
        public string str购物车标题 { get { return _str购物车标题; } set { _str购物车标题 = value; OnPropertyChanged("str购物车标题"); } }
        public string str分类编号 { get { return _str分类编号; } set { _str分类编号 = value; OnPropertyChanged("str分类编号"); } }
        public ObservableCollection<GoodsChoose> Goods { get { return _goods; } set { _goods = value; OnPropertyChanged("Goods"); } }
        public ObservableCollection<QueryZhangOutOrder> ZhangOutOrders { get { return _ZhangOutOrders; } set { _ZhangOutOrders = value; OnPropertyChanged("ZhangOutOrders"); } }
        public decimal dec总数量 { get { return _dec总数量; } set { _dec总数量 = value; OnPropertyChanged("dec总数量"); } }
        public decimal dec总金额 { get { return _dec总金额; } set { _dec总金额 = value; OnPropertyChanged("dec总金额"); } }
        public int goodsCount { get { return _goodsCount; } set { _goodsCount = value; OnPropertyChanged("goodsCount"); } }

        private ObservableCollection<GoodsType上级> _Items_上级分类;
        private string _str分类编号;
        private ObservableCollection<GoodsChoose> _goods;
        private ObservableCollection<QueryZhangOutOrder> _ZhangOutOrders;
        private decimal _dec总数量;
        private decimal _dec总金额;
        private int _goodsCount;
        private string _pinYiMa;
        private PiaoOutSelectGoodsViewModel.Initparameter _initparameter;
        private int _页码;
        private string _str购物车标题 = "购物车";

        public string pinYiMa { get { return _pinYiMa; } set { _pinYiMa = value; OnPropertyChanged("pinYiMa"); } }
        public PiaoOutSelectGoodsViewModel.Initparameter initparameter { get { return _initparameter; } set { _initparameter = value; OnPropertyChanged("initparameter"); } }
        public int 页码 { get { return _页码; } set { _页码 = value; OnPropertyChanged("页码"); } }
        public OrderSelectGoodsViewModel()
        {
            MenubtnLists.Add(new Menubtn("scan.png", true, Scan_Command));
        }
        public override async void InitializeAsync(object navigationData)
        {
            // Each navigation clears the search text, the goods and the init parameter, and starts
            // with a new empty cart.
            pinYiMa = null;
            Goods = null;

            IsShowScan = true;
            initparameter = null;
            ZhangOutOrders = new ObservableCollection<QueryZhangOutOrder>();
            do_注册消息();
            //读取分类
            RefreshGoodsClass_Command.Execute(null);
            // Only this exact type is accepted. Otherwise initparameter stays null, and
            // SelectedGoodsAsync then ignores every selection.
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutSelectGoodsViewModel.Initparameter))
            {
                initparameter = navigationData as PiaoOutSelectGoodsViewModel.Initparameter;
            }

        }
        public override async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:"+code);
            // The scanned code becomes the search text for a fresh query from page 1. str分类编号 is
            // not cleared, so the search stays within the last selected category.
            pinYiMa = code;
            //扫码查询商品
            await RefreshGoodsAsync(false);

        }
        /// <summary>
        /// 分类获取商品
        /// </summary>
        /// <param name="分类编号"></param>
        /// <returns></returns>
        async Task RefreshGoodsFromClass(string 分类编号)
        {
            Goods = new ObservableCollection<GoodsChoose>();
            str分类编号 = 分类编号;
            // The search text is cleared so that the category alone filters the list.
            pinYiMa = "";
            var progress = UserDialogs.Instance.Loading("加载中···");
            // The load is queued on the UI thread; the loading dialog is disposed when the query
            // has finished rather than when this method returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                using (progress)
                {
                    await RefreshGoodsAsync(false);
                }
            });
            // The method returns before the queued load finishes, so awaiting it does not wait for
            // the goods.
            await Task.FromResult(true);
        }
        /// <summary>
        /// 获取商品数据
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        async Task RefreshGoodsAsync(object obj)
        {
            // A null parameter or false starts a new query, and true loads the next page. Any
            // other type fails the cast.
            var fanye = false;
            if (obj != null)
            {
                fanye = (bool)obj;
            }
            if (fanye == false)
            {
                // A new query resets to page 1, tells the view to scroll to the top and replaces
                // the list.
                页码 = 1;
                MessagingCenter.Send(this, "ScrollTop");
                Goods = new ObservableCollection<GoodsChoose>();
            }
            if (页码 == 2)
            {
                // After the first page, fewer than 页长 items means there are no more pages. For
                // example, with 页长 20, a first page of 12 leaves 页码 at 2 and Count 12 < 20, so no
                // query runs. Later pages stop only when a query comes back empty.
                if (Goods != null && Goods.Count < global_Set.Instance.页长)
                {
                    return;
                }
            }
            // When this call started, 页码 held the page that had not been loaded yet.
            var ye = 页码;
            var bizresult = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, Choose_GoodsState.商品启用, 0, str分类编号, ye, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(bizresult.ErrorMessage))
            {
                Toast(bizresult.ErrorMessage);
                return;
            }
            if (bizresult.Result_Data == null || bizresult.Result_Data.Count == 0)
            {
                // An empty or failed result leaves 页码 unchanged, so the next paging call asks for
                // the same page again.
                return;
            }
            if (Goods == null)
            {
                Goods = new ObservableCollection<GoodsChoose>();
            }
            Goods.AddRange(bizresult.Result_Data);
            // The page number advances only after a page has actually been appended.
            页码++;
            await Task.FromResult(true);
        }
        async Task SelectedGoodsAsync(object obj)
        {
            // Without an init parameter there is no 顾客ID to pass on, so the selection is ignored.
            if (this.initparameter == null)
            {
                return;
            }
            var item = (GoodsChoose)obj;
            // The goods item is converted into an order line and opened in the edit dialog with
            // the customer's ID. The confirmed line comes back through the
            // "SaveZhangOutToChooseGoods" message handled in do_注册消息.
            var chachu = Biz_所有业务.doc_商品.convertOrder(item);
            EditZhangOutOrderViewModel.AddInitParameter initparameter = new EditZhangOutOrderViewModel.AddInitParameter();
            initparameter.zhangOutOrder = chachu;
            initparameter.顾客ID = this.initparameter.顾客ID;

            Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutOrderViewModel), initparameter, "",true);

        }
        public override bool OnEvent_关闭页()
        {
            // The handler is removed before the base closes the page, so later confirmations no
            // longer add to this page's cart.
            do_注销消息();
            return base.OnEvent_关闭页();
        }
        void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "SaveZhangOutToChooseGoods");
        }
        void do_注册消息()
        {
            //确认选择结果
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "SaveZhangOutToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入采购明细错误");
                    return;
                }
                if (ZhangOutOrders == null)
                {
                    ZhangOutOrders = new ObservableCollection<QueryZhangOutOrder>();
                }
                ZhangOutOrders.Add(arg);
                合计信息();

            });
        }
        void 合计信息()
        {
            // The totals are rebuilt from zero, and each line's 订单金额 is rewritten along the way.
            // For example, lines of 售价 2.5 × 数量 4 and 10 × 1 give 订单金额 10 and 10, dec总金额 20,
            // dec总数量 5, goodsCount 2 and a title of "购物车(2)".
            dec总数量 = 0; dec总金额 = 0;
            foreach (var it in ZhangOutOrders)
            {
                it.订单金额 = it.售价 * it.数量;
                dec总金额+= it.订单金额;
                dec总数量+= it.数量;
            }
            goodsCount = ZhangOutOrders.Count;
            // An empty cart shows the plain title without a count.
            str购物车标题 = goodsCount == 0 ? "购物车" : "购物车(" + goodsCount.ToString() + ")";
        }
    }
}
