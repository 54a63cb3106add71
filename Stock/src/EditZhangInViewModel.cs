/*
 * Edits one purchase-in line in a dialog. InitializeAsync first subscribes for serial numbers,
 * then builds the line. A new line comes from an AddInitParameter with quantity 1 and the goods'
 * default cost; an existing line comes from a Query_ZhangIn. Save validates quantity and cost,
 * computes the amount, sends the line under a message name chosen by IsModification and closes the
 * dialog. OnEvent_关闭页 removes the serial subscription, so both calls must use the same sender
 * type, payload type and message text.
 */
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购入库的一行明细（小窗口）：新加的送回选择商品的购物车，编辑的送回采购票
    /// </summary>
    public class EditZhangInViewModel : ViewModelBase
    {
        /// <summary>
        /// Navigation argument that marks a new line; the fields of goods seed the new
        /// Query_ZhangIn.
        /// </summary>
        public class AddInitParameter
        {
            public GoodsQuery goods { get; set; }
            public SupplierQuery supplier { get; set; }
        }

        Query_ZhangIn _InZhangInfo;
        public Query_ZhangIn InZhangInfo { get { return _InZhangInfo; } set { _InZhangInfo = value; OnPropertyChanged("InZhangInfo"); } }

        /// <summary>
        /// True for an existing line and false for a new one. It decides which message Save sends.
        /// </summary>
        bool _IsModification;
        public bool IsModification { get { return _IsModification; } set { _IsModification = value; OnPropertyChanged("IsModification"); } }

        /// <summary>
        /// Opens the serial-number window with the current serials and quantity. The chosen serials
        /// come back through the AddSerialNumber subscription made in InitializeAsync.
        /// </summary>
        public ICommand AddSerialNumber_Command => new Command(async () =>
        {
            await Service_界面跳转.ShowWindows(typeof(AddSerialNumberViewModel),
                new AddSerialNumberViewModel.AddXLHParameter(InZhangInfo.序列号, InZhangInfo.数量, AddSerialNumberViewModel.Type_开票方式.采购入库),
                false,
                "序列号");
        });

        public ICommand SaveZhangIn_Command => new Command(async () =>
        {
            // Reached when InitializeAsync got neither accepted argument type.
            if (InZhangInfo == null)
            {
                Toast("帐信息没有初始化");
                return;
            }
            if (InZhangInfo.数量 <= 0)
            {
                Toast("数量应大于零");
                return;
            }
            if (InZhangInfo.进价 < 0)
            {
                Toast("进价不能小于零");
                return;
            }
            // The amount is recomputed from the validated values, for example 3 × 2.50 = 7.50.
            InZhangInfo.金额 = InZhangInfo.数量 * InZhangInfo.进价;
            // An edited line goes back as SaveZhangIn and a new line as SaveZhangInToChooseGoods.
            // Both carry the line object itself.
            MessagingCenter.Send(this, IsModification ? "SaveZhangIn" : "SaveZhangInToChooseGoods", InZhangInfo);
            await Service_界面跳转.CloseDialog();
        });

        public ICommand DeleteZhangIn_Command => new Command(async () =>
        {
            if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))
                return;
            // The dialog closes before DeleteZhangIn is sent with the line object as payload.
            await Service_界面跳转.CloseDialog();
            MessagingCenter.Send(this, "DeleteZhangIn", InZhangInfo);
        });

        public override bool OnEvent_关闭页()
        {
            // Drops the subscription from InitializeAsync, so a closed dialog no longer receives
            // serial numbers.
            MessagingCenter.Unsubscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(this, "AddSerialNumber");
            return true;
        }

        public override void InitializeAsync(object navigationData)
        {
            MessagingCenter.Subscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(this, "AddSerialNumber", (sender, arg) =>
            {
                // Serials are joined with a leading and a trailing comma. For example, A and B
                // give ",A,B,", and an empty list gives ",".
                string res = ",";
                foreach (var itm in arg)
                {
                    res += itm.SerialNumber + ",";
                }
                InZhangInfo.序列号 = res;
                // The quantity follows the serial count, so two serials set the quantity to 2.
                InZhangInfo.数量 = arg.Count;
            });
            if (navigationData is AddInitParameter p)
            {
                // A new line starts at quantity 1 with the goods' default cost as its cost.
                InZhangInfo = new Query_ZhangIn
                {
                    商品ID = p.goods.商品ID, 品名 = p.goods.品名, 规格 = p.goods.规格, 品牌 = p.goods.品牌, 单位 = p.goods.单位,
                    条码 = p.goods.条码, 进价 = p.goods.默认进价, 数量 = 1, 图片 = p.goods.图片
                };
                IsModification = false;
            }
            else if (navigationData is Query_ZhangIn zhangIn)
            {
                InZhangInfo = zhangIn;
                IsModification = true;
            }
            else
                Toast("传入商品信息为空");
        }
    }
}
