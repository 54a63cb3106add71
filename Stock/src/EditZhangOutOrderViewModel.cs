/*
 * Edits one sale line (QueryZhangOutOrder) in a dialog. InitializeAsync picks create or edit mode
 * from the runtime type of its parameter; in create mode it sets the quantity to 1 and loads the
 * price through Query_售价. Save checks the quantity and price, computes 订单金额, and publishes the
 * line through MessagingCenter before closing the dialog. Delete asks for confirmation, then
 * publishes the line and closes.
 */
using Business;
using Frame;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class EditZhangOutOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by InitializeAsync: true for AddInitParameter, false for EditZhangOutOrderParameter.
        /// </summary>
        public bool IsCreate;
        private QueryZhangOutOrder _zhangOut_ByID;
        private int _顾客ID;
        private bool _IsModification;
        private bool _is初始化完成;
        public ICommand SaveZhangOut_Command
        {
            get => new Command(async obj => await SaveZhangOut(obj));
        }
        public ICommand DeleteZhangOut_Command
        {
            get => new Command(async obj => await DeleteZhangOut(obj));
        }
        public ICommand 单位切换_Command
        {
            // Reloads the price only once is初始化完成 is true, so the command does nothing until
            // InitializeAsync has finished.
            get => new Command(async obj =>
            {
                if (is初始化完成)
                {
                    set_卖价();
                }
            });
        }
        /// <summary>
        /// Both parameter classes have the same shape; InitializeAsync tells them apart only by
        /// exact runtime type, so a subclass of either would match neither branch.
        /// </summary>
        public class AddInitParameter
        {
            public QueryZhangOutOrder zhangOutOrder { get; set; }
            public int 顾客ID { get; set; }
        }
        public class EditZhangOutOrderParameter
        {
            public QueryZhangOutOrder zhangOutOrder { get; set; }
            public int 顾客ID { get; set; }
        }
        public QueryZhangOutOrder zhangOut_ByID
        {
            get => _zhangOut_ByID;
            set
            {
                _zhangOut_ByID = value;
                OnPropertyChanged(nameof(zhangOut_ByID));
            }
        }
        public int 顾客ID
        {
            get => _顾客ID;
            set
            {
                _顾客ID = value;
                OnPropertyChanged(nameof(顾客ID));
            }
        }
        public bool IsModification
        {
            get => _IsModification;
            set
            {
                _IsModification = value;
                OnPropertyChanged(nameof(IsModification));
            }
        }
        public bool is初始化完成
        {
            get => _is初始化完成;
            set
            {
                _is初始化完成 = value;
                OnPropertyChanged(nameof(is初始化完成));
            }
        }
        public override void InitializeAsync(object obj)
        {
            // Both flags are reset first so a reused instance does not carry over the previous
            // mode.
            IsModification = false;
            is初始化完成 = false;
            if (obj != null)
            {
                if (obj.GetType() == typeof(AddInitParameter))
                {
                    IsCreate = true;
                    var _parameter = obj as AddInitParameter;
                    zhangOut_ByID = _parameter.zhangOutOrder;
                    // A new line starts with quantity 1 before its price is looked up.
                    zhangOut_ByID.数量 = 1;
                    顾客ID = _parameter.顾客ID;
                    set_卖价();
                }
                if (obj.GetType() == typeof(EditZhangOutOrderParameter))
                {
                    IsCreate = false;
                    var _parameter = obj as EditZhangOutOrderParameter;
                    zhangOut_ByID = _parameter.zhangOutOrder;
                    顾客ID = _parameter.顾客ID;
                    IsModification = true;
                }
            }
            else
            {
                Toast("传入商品信息为空");
            }
            // Reached on every path, including a null or unmatched parameter, which enables the
            // unit-switch command.
            is初始化完成 = true;
        }

        private async Task set_卖价()
        {
            // The lookup takes the global IsHistoryPrice setting, the customer ID and the goods
            // ID. If an error message comes back, it is shown and 售价 keeps its previous value.
            var _biz = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, 顾客ID, zhangOut_ByID.商品ID);
            if (!string.IsNullOrEmpty(_biz.ErrorMessage))
            {
                Toast(_biz.ErrorMessage);
                return;
            }
            zhangOut_ByID.售价 = _biz.Result_Data;
        }
        private async Task DeleteZhangOut(object obj)
        {
            if (zhangOut_ByID == null)
            {
                Toast("没有要删除的销售明细");
                return;
            }
            // If the user cancels, nothing is published and the dialog stays open.
            if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))
            {
                return;
            }
            MessagingCenter.Send(this, "DeleteZhangOut", zhangOut_ByID);
            await Service_界面跳转.CloseDialog();
        }
        private async Task SaveZhangOut(object obj)
        {
            if (zhangOut_ByID == null)
            {
                Toast("帐信息没有初始化");
                return;
            }
            if (zhangOut_ByID.数量 <= 0)
            {
                Toast("数量应大于零");
                return;
            }
            if (zhangOut_ByID.售价 < 0)
            {
                Toast("卖价不能小于零");
                return;
            }
            // For example, 售价 12.5 and 数量 4 give 订单金额 50; a price of zero is allowed.
            zhangOut_ByID.订单金额 = zhangOut_ByID.售价 * zhangOut_ByID.数量;
            string _Message = "";
            // Edit mode publishes SaveZhangOutOrder and create mode publishes
            // SaveZhangOutToChooseGoods, so subscribers see the two cases as different messages.
            _Message = IsModification ? "SaveZhangOutOrder" : "SaveZhangOutToChooseGoods";
            MessagingCenter.Send(this, _Message, zhangOut_ByID);
            // Sent in both modes, after the save message, carrying only the line's image.
            MessagingCenter.Send<EditZhangOutOrderViewModel, ImageSource>(this, "AddGoodsToCar", zhangOut_ByID.图片);
            await Service_界面跳转.CloseDialog();
        }
    }
}
