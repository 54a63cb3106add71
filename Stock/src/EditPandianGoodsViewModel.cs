/*
 * Dialog for one stocktake row's counted quantity. It takes a row and a mode, and starts the
 * quantity from the row when editing or at 1 when adding. On confirm it sends a copy carrying the
 * new quantity under a message key chosen by the mode.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 输入一个商品的盘点数量：修改时以 "EditPanDianDetail" 交回（替换数量），新增时以 "ChoosePanDianDetail" 交回（累加数量）
    /// </summary>
    public class EditPandianGoodsViewModel : ViewModelBase
    {
        public enum EditGoodsType
        {
            修改,
            新增
        }

        public class EditGoodsTypeData
        {
            public EditGoodsTypeData(QueryPanDianDetail detail, EditGoodsType type)
            {
                this.detail = detail;
                this.type = type;
            }
            public QueryPanDianDetail detail { get; set; }
            public EditGoodsType type { get; set; }
        }

        private QueryPanDianDetail _Detail;
        public QueryPanDianDetail Detail { get { return _Detail; } set { _Detail = value; OnPropertyChanged("Detail"); } }

        private decimal _盘点数量;
        public decimal 盘点数量 { get { return _盘点数量; } set { _盘点数量 = value; OnPropertyChanged("盘点数量"); } }

        EditGoodsType type;

        public override void InitializeAsync(object obj)
        {
            // The argument must be an EditGoodsTypeData; anything else throws on the cast.
            var data = (EditGoodsTypeData)obj;
            Detail = data.detail;
            type = data.type;
            // In edit mode, a row whose 盘点数量 is null starts at 0.
            盘点数量 = type == EditGoodsType.修改 ? Detail.盘点数量.GetValueOrDefault() : 1;
        }

        public ICommand Confirm_Command => new Command(async () =>
        {
            // Zero passes; only negative counts are refused.
            if (盘点数量 < 0)
            {
                Toast("盘点数量不能小于零");
                return;
            }
            // 交回副本：列表中的行由盘点编辑页按商品更新
            var detail = new QueryPanDianDetail
            {
                商品ID = Detail.商品ID, 供应商ID = Detail.供应商ID, 品名 = Detail.品名, 条码 = Detail.条码, 拼音码 = Detail.拼音码, 批号 = Detail.批号,
                是否区分批号 = Detail.是否区分批号, 是否区分供应商 = Detail.是否区分供应商, 库存数量 = Detail.库存数量, 盘点数量 = 盘点数量
            };
            // The dialog is closed before the message is sent, so the receiver acts with no dialog
            // still on top.
            await Service_界面跳转.CloseDialog();
            MessagingCenter.Send<EditPandianGoodsViewModel, QueryPanDianDetail>(this, type == EditGoodsType.修改 ? "EditPanDianDetail" : "ChoosePanDianDetail", detail);
        });
    }
}
