/*
 * Edits one goods record held in a Save_Goods object. Initialisation either copies an existing
 * record's fields or starts blank. The class picker fills the class fields through a message. Save
 * checks the name, fills a missing pinyin code and rejects a barcode used by another product, and
 * delete asks for confirmation first. Both save and delete broadcast "RefreshGoods" and close the
 * window. The class-picker subscription made during initialisation is removed when the page
 * closes.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 新增、修改、删除商品资料；保存前查条码是否与别的商品重复。保存或删除后发 "RefreshGoods"
    /// </summary>
    public class EditGoodsViewModel : ViewModelBase
    {
        private Save_Goods _goods;
        public Save_Goods goods
        {
            get { return _goods; }
            set
            {
                _goods = value;
                OnPropertyChanged("goods");
            }
        }

        public ICommand SelectGoodsClass_Command => new Command(async (obj) =>
        {
            // The picker gets "SelectGoodsClassInEdit", the same text as the message key the
            // subscription in InitializeAsync listens on.
            Service_界面跳转.ShowDialog(TitleView, typeof(SelectGoodsClassViewModel), "SelectGoodsClassInEdit", "选择商品分类");
        });

        public ICommand SaveGoods_Command => new Command(async (obj) =>
        {
            if (string.IsNullOrEmpty(goods.品名))
            {
                Toast("请输入商品名称");
                return;
            }
            if (string.IsNullOrEmpty(goods.拼音码))
            {
                // The pinyin code is derived from the name only when it is left empty, so a code
                // the user typed is kept.
                goods.拼音码 = ToolHepler.Get_拼音码(goods.品名);
            }
            if (!string.IsNullOrEmpty(goods.条码))
            {
                // 答复为使用该条码的另一商品的品名，空为不重复
                BizResult<string> check = Biz_所有业务.doc_商品.Check_Goods条码重复(goods.商品ID, goods.条码);
                if (!string.IsNullOrEmpty(check.ErrorMessage))
                {
                    Toast(check.ErrorMessage);
                    return;
                }
                if (!string.IsNullOrEmpty(check.Result_Data))
                {
                    Toast("条码与商品[" + check.Result_Data + "]重复");
                    return;
                }
            }
            BizResult<bool> result = Biz_所有业务.doc_商品.Save_商品(goods);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            Toast("保存成功！");
            MessagingCenter.Send(this, "RefreshGoods");
            await Service_界面跳转.CloseWindows();
        });

        public ICommand DeleteGoods_Command => new Command(async (obj) =>
        {
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
            {
                return;
            }
            // A new record has 商品ID 0, but the delete button is added only for existing records,
            // in InitializeAsync.
            BizResult<bool> result = Biz_所有业务.doc_商品.Delete_商品资料(goods.商品ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            Toast("删除成功!");
            MessagingCenter.Send(this, "RefreshGoods");
            await Service_界面跳转.CloseWindows();
        });

        public override void InitializeAsync(object navigationData)
        {
            // The handler reads goods when a message arrives, so it writes into whatever object
            // goods holds at that moment, including the one created just below.
            MessagingCenter.Subscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInEdit", (sender, arg) =>
            {
                goods.分类编号 = arg.分类编号;
                goods.分类 = arg.名称;
            });
            // A fresh object is used even when editing, so the list's GoodsQuery row is not
            // changed directly. Fields not copied below keep their defaults.
            goods = new Save_Goods();
            GoodsQuery edit = (navigationData as GoodsAndGoodsType)?.goods;
            // No GoodsQuery in the argument means a new record: fields stay blank and no delete
            // button is added.
            if (edit == null)
            {
                return;
            }
            MenubtnLists.Add(new Menubtn("whitedelete.png", true, DeleteGoods_Command));
            goods.商品ID = edit.商品ID;
            goods.品名 = edit.品名;
            goods.拼音码 = edit.拼音码;
            goods.条码 = edit.条码;
            goods.规格 = edit.规格;
            goods.单位 = edit.单位;
            goods.品牌 = edit.品牌;
            goods.分类编号 = edit.分类编号;
            goods.分类 = edit.分类;
            goods.零售价 = edit.零售价;
            goods.默认进价 = edit.默认进价;
            goods.商品备注 = edit.商品备注;
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInEdit");
            return base.OnEvent_关闭页();
        }
    }
}
