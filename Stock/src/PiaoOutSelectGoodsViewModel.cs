/*
 * Drives goods selection while a sales or sales-return sheet is being written. It pages goods from
 * doc_商品 by pinyin code and category and opens a line editor or stock chooser dialog for a picked
 * item. Lines sent back as SaveZhangOutToChooseGoods are collected into the ZhangOuts cart, and
 * totals are recomputed after each add or delete. Confirm, or Back with a yes answer, sends the
 * cart as EditZhangOut and closes the window. InitializeAsync must run first, since it stores the
 * Initparameter every query reads.
 */
using Business;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 开票选择商品（销售出库、销售退货）：选中的商品进入购物车，"选好了"后以 "EditZhangOut" 送回开票界面
    /// </summary>
    public class PiaoOutSelectGoodsViewModel : ViewModelBase
    {
        public enum SelectGoodsType { 销售出库, 销售退货, 销售订单 }

        /// <summary>
        /// Navigation data: warehouse and customer for the queries, plus the type, of which only
        /// 销售退货 changes the dialog chosen here.
        /// </summary>
        public class Initparameter
        {
            public int 仓库ID { get; set; }
            public int 顾客ID { get; set; }
            public SelectGoodsType 选择商品类型 { get; set; }
        }

        Initparameter initparameter;
        /// <summary>
        /// Next page to request; it is reset to 1 on a fresh load and advanced only after a
        /// non-empty page.
        /// </summary>
        int 页码;
        string str分类编号;

        ObservableCollection<GoodsChoose> _goods;
        public ObservableCollection<GoodsChoose> Goods { get { return _goods; } set { _goods = value; OnPropertyChanged("Goods"); } }
        ObservableCollection<ZhangOutQuery> _ZhangOuts = new ObservableCollection<ZhangOutQuery>();
        public ObservableCollection<ZhangOutQuery> ZhangOuts { get { return _ZhangOuts; } set { _ZhangOuts = value; OnPropertyChanged("ZhangOuts"); } }
        string _pinYiMa;
        public string pinYiMa { get { return _pinYiMa; } set { _pinYiMa = value; OnPropertyChanged("pinYiMa"); } }
        decimal _dec总金额;
        public decimal dec总金额 { get { return _dec总金额; } set { _dec总金额 = value; OnPropertyChanged("dec总金额"); } }
        int _goodsCount;
        public int goodsCount { get { return _goodsCount; } set { _goodsCount = value; OnPropertyChanged("goodsCount"); } }
        string _str购物车标题 = "购物车";
        public string str购物车标题 { get { return _str购物车标题; } set { _str购物车标题 = value; OnPropertyChanged("str购物车标题"); } }

        /// <summary>
        /// Any argument other than boolean true reloads from page 1; true appends the next page.
        /// </summary>
        public ICommand RefreshGoods_Command => new Command(obj => RefreshGoods(obj is bool && (bool)obj));
        /// <summary>
        /// Choosing a category clears the pinyin filter and reloads from page 1.
        /// </summary>
        public ICommand RefreshGoods_FromClass_Command => new Command<string>(分类编号 => { str分类编号 = 分类编号; pinYiMa = ""; RefreshGoods(false); });
        public ICommand SelectedGoods_Command => new Command(obj => SelectedGoods((GoodsChoose)obj));
        /// <summary>
        /// The cart line is found by its guid string through Get_ZhangOutQuery; totals are
        /// recomputed even when nothing matched.
        /// </summary>
        public ICommand DeleteZhangOut_Command => new Command(guid =>
        {
            ZhangOutQuery q = Biz_所有业务.libOut_查询.Get_ZhangOutQuery(ZhangOuts, guid as string);
            if (q != null)
                ZhangOuts.Remove(q);
            合计();
        });
        public ICommand 合计_Command => new Command(() => 合计());
        public ICommand Confirm_Command => new Command(async () =>
        {
            MessagingCenter.Send(this, "EditZhangOut", ZhangOuts);
            await Service_界面跳转.CloseWindows();
        });
        public ICommand BackButton_Command => new Command(async () =>
        {
            // While a dialog from this page is open, Back closes only the dialog and leaves the
            // cart untouched.
            if (Service_界面跳转.is_已弹出小窗口(TitleView))
            {
                await Service_界面跳转.CloseDialog();
                return;
            }
            // A non-empty cart asks before leaving; either answer closes the window, but only 添加
            // sends the lines.
            if (ZhangOuts.Count > 0 && await ShowConfirmAsync("是否添加购物车内的商品？", "提示", "添加", "不添加"))
                MessagingCenter.Send(this, "EditZhangOut", ZhangOuts);
            await Service_界面跳转.CloseWindows();
        });

        public override void InitializeAsync(object navigationData)
        {
            initparameter = navigationData as Initparameter;
            // The sale and return line editors each send a finished line under the same message
            // name, and both are routed to the cart.
            MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods", (sender, arg) => 加入购物车(arg));
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods", (sender, arg) => 加入购物车(arg));
            //读取分类
            var types = Biz_所有业务.doc_商品.Query_商品分类("");
            if (string.IsNullOrEmpty(types.ErrorMessage) && types.Result_Data != null)
            {
                // Codes of length 3 become parents, and a code of length 6 joins every parent
                // whose code it starts with, e.g. 001002 goes under 001. Codes of other lengths
                // are left out, and the tree reaches the view by message rather than through a
                // property.
                var 上级 = new ObservableCollection<GoodsType上级>();
                foreach (var it in types.Result_Data)
                    if (it.分类编号.Length == 3)
                        上级.Add(new GoodsType上级 { 父级分类 = it, 子级分类 = new ObservableCollection<GoodsTypeQuery>() });
                foreach (var it in types.Result_Data)
                    foreach (var p in 上级)
                        if (it.分类编号.Length == 6 && it.分类编号.StartsWith(p.父级分类.分类编号))
                            p.子级分类.Add(it);
                MessagingCenter.Send(this, "RefreshGoodsTypeList", 上级);
            }
            // If the category query fails, the tree is skipped but goods are still loaded.
            RefreshGoods(false);
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods");
            return base.OnEvent_关闭页();
        }

        void RefreshGoods(bool 翻页)
        {
            // A fresh load resets paging. On a paging call with 页码 at 2, a first page shorter than
            // 页长 means there is nothing more, so no query is made: with 页长 20 and 12 goods loaded,
            // scrolling stops here.
            if (!翻页)
            {
                页码 = 1;
                Goods = new ObservableCollection<GoodsChoose>();
            }
            else if (页码 == 2 && Goods.Count < global_Set.Instance.页长)
                return;
            // Uses the current pinyin and category filters and the initparameter stored by
            // InitializeAsync.
            var result = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, Choose_GoodsState.商品启用, initparameter.顾客ID, str分类编号, 页码, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // An empty page leaves 页码 unchanged, so a later scroll asks for the same page again.
            if (result.Result_Data == null || result.Result_Data.Count == 0)
                return;
            Goods.AddRange(result.Result_Data);
            页码++;
        }

        /// <summary>
        /// 选中商品：按库存记录打开帐编辑小窗口，多条库存先选库存
        /// </summary>
        void SelectedGoods(GoodsChoose goods)
        {
            // The goods row is converted to a sale line before the stock lookup, and that line
            // goes into whichever dialog opens.
            ZhangOutQuery zhang = Biz_所有业务.doc_商品.convert(goods);
            var r = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(initparameter.仓库ID, goods.商品ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            IList<NowLib_Query> nowLibs = r.Result_Data ?? new List<NowLib_Query>();
            // With no stock records, selling is refused unless negative stock is allowed. In that
            // case a record holding only the warehouse ID is added, so the single-record editor
            // opens.
            if (nowLibs.Count == 0)
            {
                if (!global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存)
                {
                    Toast("没有库存信息");
                    return;
                }
                nowLibs.Add(new NowLib_Query { 仓库ID = initparameter.仓库ID });
            }
            bool 退货 = initparameter.选择商品类型 == SelectGoodsType.销售退货;
            // Several stock records go to ChooseNowLibViewModel along with the line; a single
            // record opens the sale or return line editor directly with that record.
            if (nowLibs.Count > 1)
            {
                var choose = new ChooseNowLibViewModel.InitParameter { zhang = zhang, chooseNowLibs = nowLibs, 顾客ID = initparameter.顾客ID };
                choose.chooseNowLibType = 退货 ? ChooseNowLibViewModel.ChooseNowLibType.销售退货 : ChooseNowLibViewModel.ChooseNowLibType.销售出库;
                Service_界面跳转.ShowDialog(TitleView, typeof(ChooseNowLibViewModel), choose, "", false);
            }
            else if (退货)
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutTuiHuoViewModel), new EditZhangOutTuiHuoViewModel.AddInitParameter { zhang = zhang, nowLib = nowLibs[0], 顾客ID = initparameter.顾客ID }, "", true);
            else
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutViewModel), new EditZhangOutViewModel.AddInitParameter { zhang = zhang, nowLib = nowLibs[0], 顾客ID = initparameter.顾客ID }, "", true);
        }

        void 加入购物车(ZhangOutQuery zhang)
        {
            if (zhang == null)
                return;
            ZhangOuts.Add(zhang);
            合计();
        }

        void 合计()
        {
            // Each line's 销售金额 is rewritten as 卖价 × 数量 before summing. For example, lines of 2 ×
            // 15 and 1 × 8 give 30 and 8, a total of 38 and the title 购物车(2).
            dec总金额 = 0;
            foreach (var it in ZhangOuts)
            {
                it.销售金额 = it.卖价 * it.数量;
                dec总金额 += it.销售金额;
            }
            goodsCount = ZhangOuts.Count;
            str购物车标题 = goodsCount == 0 ? "购物车" : "购物车(" + goodsCount + ")";
        }
    }
}
