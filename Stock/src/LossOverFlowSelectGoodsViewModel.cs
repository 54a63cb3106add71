/*
 * A view model for a goods picker that fills a cart of Query_ZhangIn lines and hands the whole
 * cart back to the page that opened it. InitializeAsync resets state, subscribes to messages,
 * loads the category tree and stores the LossOverFlowparameter that sets the warehouse and
 * selection mode. The view then loads goods in pages, by category, typed search text or a scanned
 * code. Picking a goods item looks up its stock records and opens an edit or stock-choice dialog;
 * each edit dialog sends its finished line back through "SaveZhangInToChooseGoods", where it is
 * appended and the totals are recomputed. Confirm_Command broadcasts the cart and closes the page,
 * and OnEvent_关闭页 drops the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Acr.UserDialogs;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;
using Plugin.Media.Abstractions;
using Business;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using SkiaSharp;

namespace Stock
{
    public class LossOverFlowSelectGoodsViewModel : ViewModelBase
    {
        /// <summary>
        /// Default cart title; 合计信息 rewrites it with the line count whenever the cart changes.
        /// </summary>
        private string _str购物车标题 = "购物车";

        /// <summary>
        /// The cart. Lines are added only by the message handlers and removed by
        /// DeleteZhangIn_Command, and InitializeAsync replaces it with a new empty collection.
        /// </summary>
        private ObservableCollection<Query_ZhangIn> _ZhangIns;
        public ObservableCollection<Query_ZhangIn> ZhangIns
        {
            get
            {
                return _ZhangIns;
            }

            set
            {
                _ZhangIns = value;
                OnPropertyChanged(nameof(ZhangIns));
            }
        }

        public string str购物车标题
        {
            get
            {
                return _str购物车标题;
            }

            set
            {
                _str购物车标题 = value;
                OnPropertyChanged(nameof(str购物车标题));
            }
        }
        #region ItemsSource

        /// <summary>
        /// Two-level category tree built by RefreshGoodsClass_Command and also pushed to the view
        /// by message.
        /// </summary>
        ObservableCollection<GoodsType上级> _Items_上级分类;
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return _Items_上级分类; }
            set
            {
                _Items_上级分类 = value;
                OnPropertyChanged(nameof(Items_上级分类));
            }
        }

        /// <summary>
        /// Paged goods list: replaced by an empty collection on a fresh search, and each later page
        /// is appended to it.
        /// </summary>
        ObservableCollection<GoodsChoose> _goods;
        public ObservableCollection<GoodsChoose> Goods
        {
            get
            {
                return _goods;
            }

            set
            {
                _goods = value;
                OnPropertyChanged(nameof(Goods));
            }
        }

        #endregion
        #region 筛选用字段
        /// <summary>
        /// Search text passed to Query_开票选择商品. It is set from scan results and cleared when a
        /// category is picked.
        /// </summary>
        string _pinYiMa;
        public string pinYiMa
        {
            get { return _pinYiMa; }
            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");
            }
        }
        #endregion

        /// <summary>
        /// Navigation argument. If a caller leaves 选择商品类型 unset, it is 选择无库存商品.
        /// </summary>
        public class LossOverFlowparameter
        {
            public int 仓库ID { get; set; }
            public Choose_GoodsState 选择商品类型 { get; set; }
            public LossOverFlowparameter()
            {
                this.选择商品类型 = Choose_GoodsState.选择无库存商品;
            }
        }

        public LossOverFlowparameter _initparameter;
        public LossOverFlowparameter initparameter
        {
            get { return _initparameter; }
            set
            {
                _initparameter = value;
                OnPropertyChanged("initparameter");
            }
        }

        /// <summary>
        /// RefreshGoodsAsync and SelectedGoodsAsync both read initparameter, so they rely on this
        /// method having stored it. The check compares the exact runtime type, so a subclass of
        /// LossOverFlowparameter is not accepted and initparameter stays null.
        /// </summary>
        public override async void InitializeAsync(object navigationData)
        {
            IsShowScan = true;
            this.Goods = null;
            this.pinYiMa = "";
            this.initparameter = null;
            this.页码 = 1;
            this.ZhangIns = new ObservableCollection<Query_ZhangIn>();

            // These subscriptions are removed again in OnEvent_关闭页 through do_注销消息.
            do_注册消息();

            RefreshGoodsClass_Command.Execute(null);

            if (navigationData != null && navigationData.GetType() == typeof(LossOverFlowparameter))
            {
                this.initparameter = (LossOverFlowparameter)navigationData;
            }
        }
        /// <summary>
        /// Recomputes every total from scratch and also writes each line's 金额 back into the line.
        /// Example: lines (进价 2.5, 数量 4) and (进价 2, 数量 3) give 金额 10 and 6, dec总金额 16, dec总数量 7 and
        /// the title "购物车(2)". An empty cart gives zeros and the plain title.
        /// </summary>
        private void 合计信息()
        {
            this.dec总数量 = decimal.Zero;
            this.dec总金额 = decimal.Zero;

            foreach (Query_ZhangIn zhangIn in this.ZhangIns)
            {
                zhangIn.金额 = zhangIn.进价 * zhangIn.数量;
                this.dec总金额 += zhangIn.金额;
                this.dec总数量 += zhangIn.数量;
            }
            this.goodsCount = this.ZhangIns.Count;
            this.str购物车标题 = goodsCount == 0 ? "购物车" : "购物车(" + this.goodsCount + ")";
        }

        #region 筛选条件变化刷新
        /// <summary>
        /// Category filter sent with every goods query. Search and scan leave it unchanged, so they
        /// search within the last picked category.
        /// </summary>
        string _str分类编号;
        public string str分类编号
        {
            get { return _str分类编号; }
            set
            {
                _str分类编号 = value;
                OnPropertyChanged(nameof(str分类编号));
            }
        }
        decimal _dec总数量;
        public decimal dec总数量
        {
            get { return _dec总数量; }
            set
            {
                _dec总数量 = value;
                OnPropertyChanged(nameof(dec总数量));
            }
        }
        decimal _dec总金额;
        public decimal dec总金额
        {
            get { return _dec总金额; }
            set
            {
                _dec总金额 = value;
                OnPropertyChanged(nameof(dec总金额));
            }
        }
        int _goodsCount;
        public int goodsCount
        {
            get { return _goodsCount; }
            set
            {
                _goodsCount = value;
                OnPropertyChanged(nameof(goodsCount));
            }
        }

        /// <summary>
        /// Number of the next page to request: it is reset to 1 on a fresh search and incremented
        /// only after a non-empty page is appended.
        /// </summary>
        private int _页码;
        public int 页码
        {
            get
            {
                return _页码;
            }

            set
            {
                _页码 = value;
                this.OnPropertyChanged(nameof(页码));
            }
        }

        #endregion
        CustomScanPage scanPage;

        #region Command
        /// <summary>
        /// getIndex runs on a List copy, and the index it returns is then removed from the
        /// observable collection itself. A negative index means no match, so nothing is removed and
        /// the totals are left alone.
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    Query_ZhangIn zhangIn = obj as Query_ZhangIn;
                    if (zhangIn != null)
                    {
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(this.ZhangIns), zhangIn);
                        if (index >= 0)
                        {
                            this.ZhangIns.RemoveAt(index);
                            this.合计信息();
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Builds the tree from the codes' lengths. Three-character codes become parents, and each
        /// six-character code is attached to every parent whose code equals its first three
        /// characters, so "001002" goes under "001". Codes of any other length are dropped. Parents
        /// are collected in a first pass so children are placed even when they come before their
        /// parent in the result. On an error or an empty result the tree is left cleared and no
        /// message is sent.
        /// </summary>
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command(async (object obj) =>
                {
                    if (this.Items_上级分类 == null)
                    {
                        this.Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    this.Items_上级分类.Clear();

                    var result_Goodss = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!string.IsNullOrEmpty(result_Goodss.ErrorMessage))
                    {
                        Toast(result_Goodss.ErrorMessage);
                        return;
                    }
                    if (result_Goodss.Result_Data == null || result_Goodss.Result_Data.Count < 1)
                    {
                        Toast("未能搜索到该商品分类。");
                        return;
                    }

                    ObservableCollection<GoodsTypeQuery> _Items_上级分类 = new ObservableCollection<GoodsTypeQuery>(result_Goodss.Result_Data);
                    foreach (GoodsTypeQuery type in _Items_上级分类)
                    {
                        if (type.分类编号.Length == 3)
                        {
                            GoodsType上级 上级 = new GoodsType上级();
                            上级.父级分类 = type;
                            上级.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            this.Items_上级分类.Add(上级);
                        }
                    }
                    //先查父分类
                    //再查子分类
                    foreach (GoodsTypeQuery type in _Items_上级分类)
                    {
                        if (type.分类编号.Length == 6)
                        {
                            foreach (GoodsType上级 up in this.Items_上级分类)
                            {
                                string leftStr = type.分类编号.Substring(0, 3);
                                if (up.父级分类.分类编号.Equals(leftStr))
                                {
                                    up.子级分类.Add(type);
                                }
                            }
                        }
                    }
                    // The view receives the same collection instance that this view model holds.
                    MessagingCenter.Send(this, "RefreshGoodsTypeList", this.Items_上级分类);
                });
            }
        }
        /// <summary>
        /// The argument is passed through to RefreshGoodsAsync: null or false starts a fresh first
        /// page, and true appends the next page.
        /// </summary>
        public ICommand RefreshGoods_Command
        {
            get
            {
                return new Command(async (object info) =>
                {
                    await RefreshGoodsAsync(info);
                });
            }
        }
        /// <summary>
        /// Takes the category code picked in the view.
        /// </summary>
        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                return new Command<string>(async (string info) =>
                {
                    await this.RefreshGoodsFromClass(info);
                });
            }
        }
        public ICommand SelectedGoods_Command
        {
            get
            {
                return new Command(async (object info) =>
                {
                    await SelectedGoodsAsync(info);
                });
            }
        }

        /// <summary>
        /// Recomputes the totals on request without changing which lines are in the cart.
        /// </summary>
        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                return new Command((object info) =>
                {
                    this.合计信息();
                });
            }
        }

        /// <summary>
        /// Sends the cart collection itself, not a copy, and then closes this page.
        /// </summary>
        public ICommand Confirm_Command
        {
            get
            {
                return new Command(async (object info) =>
                {
                    //选择的所有商品
                    MessagingCenter.Send(this, "SaveZhangLossAndSplillover", this.ZhangIns);
                    await Service_界面跳转.CloseWindows();
                });
            }
        }
        #endregion

        /// <summary>
        /// Unsubscribes before closing so the handlers stop adding lines to this instance after the
        /// page is gone.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            this.do_注销消息();
            return base.OnEvent_关闭页();
        }

        #region 消息
        /// <summary>
        /// Subscriptions are keyed by sender type, so each of the two sender types needs its own
        /// Unsubscribe under the shared message name.
        /// </summary>
        private void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
        }
        private void do_注册消息()
        {
            // Both handlers do the same thing. A null line shows a toast and is ignored, a null
            // cart is created first, and the line is then appended as given. A repeated goods item
            // becomes a second line, not a merged quantity.
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }
                if (this.ZhangIns == null)
                {
                    this.ZhangIns = new ObservableCollection<Query_ZhangIn>();
                }
                this.ZhangIns.Add(arg);
                this.合计信息();
            });
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }
                if (this.ZhangIns == null)
                {
                    this.ZhangIns = new ObservableCollection<Query_ZhangIn>();
                }
                this.ZhangIns.Add(arg);
                this.合计信息();
            });
        }
        #endregion

        /// <summary>
        /// A scanned code replaces the search text and starts a fresh first-page search. The
        /// category filter stays in effect.
        /// </summary>
        public override async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            pinYiMa = code;
            await this.RefreshGoodsAsync(false);
        }

        /// <summary>
        /// Clears the search text so a category pick is not also filtered by the previous query.
        /// The refresh is queued on the UI thread and this method does not await it, so it returns
        /// before loading finishes. The loading dialog is disposed when the inner work ends.
        /// </summary>
        private async Task RefreshGoodsFromClass(string 分类编号)
        {
            // Emptying Goods here, before the queued refresh runs, clears the old list from the
            // view at once.
            this.Goods = new ObservableCollection<GoodsChoose>();
            this.str分类编号 = 分类编号;
            this.pinYiMa = "";

            IProgressDialog progress = UserDialogs.Instance.Loading("加载中···", null, null, true, null);
            Device.BeginInvokeOnMainThread(async () =>
            {
                using (progress)
                {
                    await RefreshGoodsAsync(false);
                }
            });
            await Task.FromResult(true);
        }

        /// <summary>
        /// obj must be null or a boxed bool, because anything else fails the cast. Example with 页长
        /// 20: a fresh call sets 页码 to 1, fetches 20 rows and leaves 页码 at 2. An append call then
        /// sees 20, which is not below 20, and fetches page 2. If page 1 had held only 15 rows, the
        /// append would return early with no query. This short-page check runs only when 页码 is 2;
        /// later pages stop when a query comes back empty.
        /// </summary>
        private async Task RefreshGoodsAsync(object obj)
        {
            bool boolResult = false;
            if (obj != null)
            {
                boolResult = (bool)obj;
            }
            if (boolResult == false)
            {
                this.页码 = 1;
                // Tells the view to scroll back to the top, since a fresh list is starting.
                MessagingCenter.Send(this, "ScrollTop");

                Goods = new ObservableCollection<GoodsChoose>();
            }

            int NextPage;
            NextPage = this.页码;
            if (this.页码 == 2 && Goods != null)
            {
                if (this.Goods.Count < global_Set.Instance.页长)
                {
                    return;
                }
            }
            //显示组
            var result_Goodss = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, initparameter.选择商品类型, 0, this.str分类编号, NextPage, global_Set.Instance.页长);

            if (!string.IsNullOrEmpty(result_Goodss.ErrorMessage))
            {
                Toast(result_Goodss.ErrorMessage);
                return;
            }
            // On an error or an empty page, 页码 is not advanced, so the same page is requested on
            // the next append.
            if (result_Goodss.Result_Data == null || result_Goodss.Result_Data.Count == 0)
            {
                return;
            }

            if (Goods == null)
            {
                Goods = new ObservableCollection<GoodsChoose>();
            }
            ToolHepler.AddRange<GoodsChoose>(Goods, result_Goodss.Result_Data);
            this.页码++;
            await Task.FromResult(true);
        }

        /// <summary>
        /// Routes a picked goods item by mode and by the number of stock records found in the
        /// warehouse. In 选择有库存商品 mode, one record opens EditZhangLossViewModel and several open
        /// ChooseNowLibViewModel as 报损. In 选择无库存商品 mode, zero or one record opens
        /// EditZhangSpilloverViewModel and several open ChooseNowLibViewModel as 报溢. Any other mode
        /// opens nothing. The finished line comes back through the "SaveZhangInToChooseGoods"
        /// handlers.
        /// </summary>
        private async Task SelectedGoodsAsync(object obj)
        {
            // The cast requires the command parameter to be a GoodsChoose.
            GoodsChoose 商品 = (GoodsChoose)obj;
            Query_ZhangIn zhangIn = Biz_所有业务.doc_商品.convertZhangIn(商品);

            IList<NowLib_Query> nowLib = new List<NowLib_Query>();
            var r = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(this.initparameter.仓库ID, 商品.商品ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            if (r.Result_Data != null && r.Result_Data.Count > 0)
            {
                nowLib = r.Result_Data;
            }
            //选择库存
            if (this.initparameter.选择商品类型 == Choose_GoodsState.选择有库存商品)
            {
                if (nowLib == null || nowLib.Count == 0)
                {
                    //选择库存中是否允许负库存
                    if (global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存)
                    {
                        // Adding one blank record makes the count 1, so the single-record branch
                        // below opens the edit dialog with empty stock data.
                        nowLib.Add(new NowLib_Query());
                    }
                    else
                    {
                        Toast("没有库存信息");
                        return;
                    }
                }

                if (nowLib.Count == 1)
                {
                    EditZhangLossViewModel.AddZhangLossInitParameter _initPara = new EditZhangLossViewModel.AddZhangLossInitParameter();
                    _initPara.zhangIn = zhangIn;
                    _initPara.nowLib = nowLib[0];
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangLossViewModel), _initPara, "", false);
                    return;
                }
                if (nowLib.Count > 1)
                {
                    ChooseNowLibViewModel.InitParameter _initPara = new ChooseNowLibViewModel.InitParameter();
                    _initPara.chooseNowLibs = nowLib;
                    _initPara.zhangIn = zhangIn;
                    _initPara.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.报损;
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(ChooseNowLibViewModel), _initPara, "", false);
                    return;
                }
            }
            else if (this.initparameter.选择商品类型 == Choose_GoodsState.选择无库存商品)
            {
                // With no stock record, the dialog is given a new blank NowLib_Query instead of a
                // record from the query.
                if (nowLib == null || nowLib.Count == 0)
                {
                    EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter _initPara = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter();

                    _initPara.zhangIn = zhangIn;
                    _initPara.nowLib = new NowLib_Query();
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangSpilloverViewModel), _initPara, "", false);
                    return;
                }
                if (nowLib.Count == 1)
                {
                    EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter _initPara = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter();

                    _initPara.zhangIn = zhangIn;
                    _initPara.nowLib = nowLib[0];
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangSpilloverViewModel), _initPara, "", false);
                    return;
                }
                if (nowLib.Count > 1)
                {
                    ChooseNowLibViewModel.InitParameter _initPara = new ChooseNowLibViewModel.InitParameter();

                    _initPara.chooseNowLibs = nowLib;
                    _initPara.zhangIn = zhangIn;
                    _initPara.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.报溢;
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(ChooseNowLibViewModel), _initPara, "", false);
                    return;
                }
            }
        }
    }
}
