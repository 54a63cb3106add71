/*
 * Edits one overflow line in a dialog. InitializeAsync takes either a new line from
 * AddZhangSpilloverInitParameter or an existing Query_ZhangIn as-is. A new line gets cost, batch
 * and supplier from the chosen stock record, plus quantity 1. SaveZhangIn validates goods,
 * quantity and cost, copies the expiry from the stock record for new lines and computes the
 * amount. It then sends the line back under a message name chosen by IsModification and closes the
 * dialog. addParameter is kept from initialisation so the save step can still reach the stock
 * record.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 报溢商品行：新行（AddZhangSpilloverInitParameter）回到选择商品，已有行（Query_ZhangIn）回到报溢单
    /// </summary>
    public class EditZhangSpilloverViewModel : ViewModelBase
    {
        /// <summary>
        /// New-line argument: zhangIn is the line to fill, and nowLib is the stock record whose
        /// cost, batch, supplier and expiry are copied into it.
        /// </summary>
        public class AddZhangSpilloverInitParameter
        {
            public Query_ZhangIn zhangIn { get; set; }
            public NowLib_Query nowLib { get; set; }
        }

        private Query_ZhangIn _InZhangInfo;
        public Query_ZhangIn InZhangInfo { get { return _InZhangInfo; } set { _InZhangInfo = value; OnPropertyChanged("InZhangInfo"); } }

        private bool _IsModification;
        public bool IsModification { get { return _IsModification; } set { _IsModification = value; OnPropertyChanged("IsModification"); } }

        /// <summary>
        /// Copied from the global service setting each time the dialog is initialised.
        /// </summary>
        private bool _is启用商品有效期;
        public bool is启用商品有效期 { get { return _is启用商品有效期; } set { _is启用商品有效期 = value; OnPropertyChanged("is启用商品有效期"); } }

        /// <summary>
        /// Null when an existing line is edited, which is why the save step checks it before
        /// reading nowLib.
        /// </summary>
        AddZhangSpilloverInitParameter addParameter;

        public ICommand SaveZhangIn_Command => new Command(async () => await SaveZhangIn());

        public ICommand DeleteZhangIn_Command => new Command(async () =>
        {
            // Nothing to delete when initialisation received no line.
            if (InZhangInfo == null)
                return;
            if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))
                return;
            // Closes first, then sends DeleteZhangSpillover with the line as payload.
            await Service_界面跳转.CloseDialog();
            MessagingCenter.Send<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "DeleteZhangSpillover", InZhangInfo);
        });

        public override void InitializeAsync(object obj)
        {
            is启用商品有效期 = global_Set.Instance.seriviceGlobalSet.is启用商品有效期;
            addParameter = obj as AddZhangSpilloverInitParameter;
            if (addParameter != null)
            {
                InZhangInfo = addParameter.zhangIn;
                InZhangInfo.进价 = addParameter.nowLib.进价;
                InZhangInfo.批号 = addParameter.nowLib.批号;
                InZhangInfo.帐供应商ID = addParameter.nowLib.供应商ID;
                // A new line always starts at quantity 1, whatever the stock record holds.
                InZhangInfo.数量 = 1;
                IsModification = false;
            }
            else if (obj is Query_ZhangIn)
            {
                InZhangInfo = (Query_ZhangIn)obj;
                IsModification = true;
            }
            else
            {
                Toast("传入商品信息为空");
            }
        }

        async Task SaveZhangIn()
        {
            // A 商品ID of 0 is treated as no goods chosen.
            if (InZhangInfo == null || InZhangInfo.商品ID == 0)
            {
                Toast("商品信息错误");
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
            // Only new lines take the expiry from the stock record; edited lines keep their own.
            if (addParameter != null && addParameter.nowLib != null)
                InZhangInfo.有效期 = addParameter.nowLib.有效期;
            // For example, quantity 4 at cost 1.25 gives an amount of 5.00.
            InZhangInfo.金额 = InZhangInfo.数量 * InZhangInfo.进价;
            // An edited line goes back as SaveZhangSpillover. A new line uses
            // SaveZhangInToChooseGoods, the same text the purchase-in dialog sends but from a
            // different sender type, so subscribers are told apart by the sender type.
            MessagingCenter.Send<EditZhangSpilloverViewModel, Query_ZhangIn>(this, IsModification ? "SaveZhangSpillover" : "SaveZhangInToChooseGoods", InZhangInfo);
            await Service_界面跳转.CloseDialog();
        }
    }
}
