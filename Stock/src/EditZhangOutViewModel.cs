/*
 * Drives a dialog that creates or edits one sales-out line (a ZhangOutQuery). InitializeAsync
 * takes either an AddInitParameter, for a new line built from a stock record, or an
 * EditZhangOutParameter, for an existing line. It fills the fields, looks up the selling price and
 * the last sale, and only then sets is初始化完成. The gift flag and the unit-switch command recalculate
 * the price only after that flag is set. Save validates the line, completes it, broadcasts it
 * through MessagingCenter and closes; delete confirms and broadcasts. Serial numbers come back
 * from AddSerialNumberViewModel through two subscriptions, which are removed on save, delete or
 * page close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Frame;
using Business;
using Xamarin.Essentials;
using System.Collections.ObjectModel;

namespace Stock
{
   public class EditZhangOutViewModel : ViewModelBase
    {
        private ZhangOutQuery _zhangOut_ByID;
        public ZhangOutQuery zhangOut_ByID
        {
            get { return _zhangOut_ByID; }
            set
            {
                _zhangOut_ByID = value;
                this.OnPropertyChanged("zhangOut_ByID");
            }
        }

        public bool IsCreate;
      
        /// <summary>
        /// Stock record the line is drawn from. It is set only on the add path, and save copies
        /// warehouse, supplier, batch, cost and expiry from it when it is non-null.
        /// </summary>
        private NowLib_Query _nowLib;
        public NowLib_Query nowLib
        {
            get { return _nowLib; }
            set
            {
                _nowLib = value;
                this.OnPropertyChanged("nowLib");
            }
        }


        /// <summary>
        /// Price history for this product and customer. It is reset to null before each lookup, so
        /// a failed lookup leaves it empty.
        /// </summary>
        private HistoryPrice _上次销售;
        public HistoryPrice 上次销售
        {
            get { return _上次销售; }
            set
            {
                _上次销售 = value;
                this.OnPropertyChanged("上次销售");
            }
        }


        /// <summary>
        /// Customer id passed to both the selling-price and the history lookups.
        /// </summary>
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            set
            {
                _顾客ID = value;
                this.OnPropertyChanged("顾客ID");
            }
        }

        /// <summary>
        /// True only on the edit path; save uses it to choose which message key to send.
        /// </summary>
        bool _IsModification;
        public bool IsModification
        {
            get { return _IsModification; }
            set
            {
                _IsModification = value;
                this.OnPropertyChanged("IsModification");
            }
        }

        bool _Is启用序列号;
        public bool Is启用序列号
        {
            get { return _Is启用序列号; }
            set
            {
                _Is启用序列号 = value;
                this.OnPropertyChanged("Is启用序列号");
            }
        }
        /// <summary>
        /// Whether the price can be edited. It comes from the operator's price-edit right at init,
        /// and checking the gift flag forces it to false.
        /// </summary>
        private bool _售价IsEnabled;
        public bool 售价IsEnabled
        {
            get { return _售价IsEnabled; }
            set
            {
                _售价IsEnabled = value;
                this.OnPropertyChanged("售价IsEnabled");
            }
        }

        private bool _is赠品;
        public bool is赠品
        {
            get { return _is赠品; }
            set
            {
                _is赠品 = value;
                this.OnPropertyChanged("is赠品");

                // Before initialization finishes this setter only stores the flag. That way the
                // edit path can restore a saved gift flag without zeroing or re-querying the
                // stored price.
                if (is初始化完成)
                {
                    //赠品功能//
                    if (is赠品)
                    {//选中了赠品
                        // A gift's price is forced to zero, which matches save's rule that gift
                        // prices must equal zero.
                        zhangOut_ByID.卖价 = 0;
                        售价IsEnabled = false; 
                    }
                    else
                    {
                        // Unchecking the gift flag re-enables the price only when the operator has
                        // the price-edit right. The price is then re-queried, replacing the zero.
                        if (Biz_所有业务.sys_操作员.isHaveRight_业务_修改销售价权())
                        {
                            售价IsEnabled = true;
                        }
                        set_卖价();
                    }
                }
            }
        }
        private bool _is赠品Visible;
        public bool is赠品Visible
        {
            get { return _is赠品Visible; }
            set
            {
                _is赠品Visible = value;
                this.OnPropertyChanged("is赠品Visible");
            }
        }
        private bool _IsHave售价修改权;
        public bool IsHave售价修改权
        {
            get { return _IsHave售价修改权; }
            set
            {
                _IsHave售价修改权 = value;
                this.OnPropertyChanged("IsHave售价修改权");
            }
        }
        /// <summary>
        /// Set to true at the end of InitializeAsync, including when no parameter was passed. Until
        /// then, gift toggles and unit switches do not touch the price.
        /// </summary>
        private bool _is初始化完成;
        public bool is初始化完成
        {
            get { return _is初始化完成; }
            set
            {
                _is初始化完成 = value;
                this.OnPropertyChanged("is初始化完成");
            }
        }
        private bool _isShow_进价;
        public bool isShow_进价
        {
            get { return _isShow_进价; }
            set
            {
                _isShow_进价 = value;
                this.OnPropertyChanged("isShow_进价");
            }
        }
        /// <summary>
        /// Cost taken from the stock record on the add path. It is displayed when isShow_进价 is
        /// toggled on.
        /// </summary>
        private decimal _dec进价;
        public decimal dec进价
        {
            get { return _dec进价; }
            set
            {
                _dec进价 = value;
                this.OnPropertyChanged("dec进价");
            }
        }


        public ICommand AddSerialNumber_Command
        {
            get
            {
                // Fetches the serials available for this product, warehouse and cost; on error it
                // shows a toast and stops. Otherwise it opens the serial dialog in sales-out mode
                // with the current serial string and quantity. The chosen list returns through the
                // messages subscribed in InitializeAsync.
                return new Command<object>(async (obj) => 
                {
                    BizResult<List<string>> _get_serial =  Biz_所有业务.libOut_查询.Get_Serial(zhangOut_ByID.商品ID, zhangOut_ByID.仓库ID,zhangOut_ByID.进价);
                    if (!string.IsNullOrEmpty(_get_serial.ErrorMessage))
                    {
                        Toast(_get_serial.ErrorMessage);
                        return;
                    }
                    await Service_界面跳转.ShowWindows(typeof(AddSerialNumberViewModel), new AddSerialNumberViewModel.AddXLHParameter(zhangOut_ByID.序列号,zhangOut_ByID.数量,AddSerialNumberViewModel.Type_开票方式.销售出库,_get_serial.Result_Data), false, "序列号");
                });
            }
        }
        public ICommand SaveZhangOut_Command
        {//申请加入商品 
            get
            {
                return new Command<object>(async (obj) =>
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

                    // A negative price is rejected first. After that, a gift needs a price of
                    // exactly zero and a non-gift needs a price above zero. For example, a gift
                    // priced 5 is rejected, and so is a non-gift priced 0.
                    if (zhangOut_ByID.卖价 < 0)
                    {
                        Toast("卖价不能小于零");
                        return;
                    }

                    //赠品功能//
                    if (is赠品)
                    {
                        if (zhangOut_ByID.卖价 > 0)
                        {
                            Toast("赠品售价应等于零");
                            return;
                        }
                    }
                    else
                    {
                        if (zhangOut_ByID.卖价 <= 0)
                        {
                            Toast("非赠品卖价不准小于等于零");
                            return;
                        }
                    }

                    // An asterisk anywhere in the serial string blocks saving.
                    if (zhangOut_ByID.序列号 != null && zhangOut_ByID.序列号.Contains("*"))
                    {
                     
                            Toast("序列号中不可以使用*符号");
                            return;
                        
                    }

                    zhangOut_ByID.时间 = DateTime.Now;

                    // On the edit path nowLib stays null, so the line keeps its existing
                    // warehouse, supplier, batch, cost and expiry.
                    if (nowLib != null)
                    {
                        zhangOut_ByID.仓库ID = nowLib.仓库ID;
                        zhangOut_ByID.帐供应商ID = nowLib.供应商ID;
                        zhangOut_ByID.批号 = nowLib.批号;
                        zhangOut_ByID.进价 = nowLib.进价;
                        zhangOut_ByID.有效期 = nowLib.有效期;
                    }

                    // Wraps the serial string in commas, for example "A1,B2" becomes ",A1,B2,".
                    // Strings of length 0 or 1 are left unchanged.
                    if (zhangOut_ByID.序列号 != null && zhangOut_ByID.序列号.Length > 1)
                    {
                        if (zhangOut_ByID.序列号[0] != ',')
                        {//第一不是 ，
                            zhangOut_ByID.序列号 = "," + zhangOut_ByID.序列号;
                        }
                        if (zhangOut_ByID.序列号[zhangOut_ByID.序列号.Length - 1] != ',')
                        {//最后不是 ，
                            zhangOut_ByID.序列号 = zhangOut_ByID.序列号 + ",";
                        }
                    }

                    // Amount is price times quantity, for example 12.5 × 4 = 50.
                    zhangOut_ByID.销售金额 = zhangOut_ByID.卖价 * zhangOut_ByID.数量;

                    zhangOut_ByID.赠品标志 = is赠品 ? 1 : 0;//赠品功能//

                    // An edit sends "EditZhangOut" and an add sends "SaveZhangOutToChooseGoods".
                    // Both then send "AddGoodsToCar" with the line's picture, unsubscribe, and
                    // close the dialog.
                    string msg_key = IsModification ? "EditZhangOut" : "SaveZhangOutToChooseGoods";
                    MessagingCenter.Send(this, msg_key, zhangOut_ByID);
                    MessagingCenter.Send(this, "AddGoodsToCar", zhangOut_ByID.图片);
                    Do_注销消息();
                    await Service_界面跳转.CloseDialog();
                });
            }
        }


        public ICommand DeleteZhangOut_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if(zhangOut_ByID==null)
                    {
                        Toast("没有要删除的销售明细");
                        return;
                    }

                    // Cancelling the confirmation leaves the dialog open and sends nothing.
                    if (!await ShowConfirmAsync("确定删除吗?"))
                    {
                        return;
                    }

                    MessagingCenter.Send(this, "DeleteZhangOut", zhangOut_ByID);
                    Do_注销消息();
                    await Service_界面跳转.CloseDialog();
                });
            }
        }

        public ICommand 单位切换_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Runs only after initialization and only for non-gift lines. It re-queries
                    // the selling price and the last sale, so a gift's zero price is kept.
                    if (is初始化完成)
                    {  //赠品功能//
                        if (!is赠品)
                        {
                            //计算卖价
                            set_卖价();
                            set_最近一次销售();
                        }
                    }
                   
                });
            }
        }

        public ICommand 查看进价_Command
        {
            get
            {
                return new Command<object>(async (obj) => 
                {
                    // Without the cost/profit view right, the tap does nothing. With it, each tap
                    // flips cost visibility.
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                    {//无查看成本权
                        return;
                    }
                    isShow_进价 = !isShow_进价;

                });
            }
        }
        public override async void InitializeAsync(object obj)
        {
            // Builds a comma-wrapped string from the chosen serials, for example [A1, B2] gives
            // ",A1,B2,", and an empty list gives ",". It then replaces the line's serial string.
            MessagingCenter.Subscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(this, "SelectSerialNumber", async (sender, arg) => 
            {
                string _serial_ = ",";
                foreach (AddSerialNumberViewModel.SerialListData serialListData in arg)
                {
                    _serial_ += serialListData.SerialNumber + ",";
                }
               
                zhangOut_ByID.序列号 = _serial_;
            });
            // Handles the "AddSerialNumber" result exactly as "SelectSerialNumber" is handled.
            MessagingCenter.Subscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(this, "AddSerialNumber", async (sender, arg) =>
            {
                string _serial_ = ",";
                foreach (AddSerialNumberViewModel.SerialListData serialListData in arg)
                {
                    _serial_ += serialListData.SerialNumber + ",";
                }
               
                zhangOut_ByID.序列号 =_serial_;
            });
            #region 权限
            // Cost is hidden on every open. Price editability and gift visibility follow the
            // operator's rights.
            isShow_进价 = false;
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_修改销售价权())
            {
                售价IsEnabled = true;
            }
            else
            {
                售价IsEnabled = false;
            }
            //赠品功能
            is赠品Visible = Biz_所有业务.sys_操作员.isHaveRight_业务_赠品销售权();
            #endregion

            if (obj != null)
            {
                // Add path: the line starts as a new entry tied to the stock record's warehouse
                // and supplier.
                if (obj.GetType() == typeof(AddInitParameter))
                {
                    IsCreate = true;
                    AddInitParameter addInit = (AddInitParameter)obj;
                    nowLib = addInit.nowLib;
                    zhangOut_ByID = addInit.zhang;
                    zhangOut_ByID.仓库ID = nowLib.仓库ID;
                    // The record's serial setting is text; "是" maps to 1 and any other value maps
                    // to 0.
                    zhangOut_ByID.启用序列号 = nowLib.启用序列号 == "是" ? 1 : 0;
                    顾客ID = addInit.顾客ID;

                    if (nowLib != null)
                    {
                        zhangOut_ByID.帐供应商ID = nowLib.供应商ID;
                    }

                    if (nowLib != null)
                    {
                        dec进价 = nowLib.进价;
                    }
                    // A new line defaults to quantity 1, and its price is queried for this
                    // customer and product.
                    zhangOut_ByID.数量 = 1;

                    set_卖价();
                }

                // Edit path: the gift flag is restored while is初始化完成 is still false, so the stored
                // price is kept.
                if (obj.GetType() == typeof(EditZhangOutParameter))
                {
                    IsCreate = false;
                    EditZhangOutParameter editZhang = (EditZhangOutParameter)obj;
                    zhangOut_ByID = editZhang.zhangOut;
                    顾客ID = editZhang.顾客ID;
                    is赠品 = zhangOut_ByID.赠品标志 == 1 ? true : false;//赠品功能
                    IsModification = true;
                }
                // Runs the last-sale lookup for the parameter that was passed.
                set_最近一次销售();
              
            }
            else
            {
                Toast("传入商品信息为空");
            }
            is初始化完成 = true;
        }

        /// <summary>
        /// Clears the last sale, then queries history by product and customer. On error it shows a
        /// toast and leaves the value null.
        /// </summary>
        private void set_最近一次销售()
        {
            上次销售 = null;
            BizResult<Business.HistoryPrice> _历史价 = Business.Biz_所有业务.libOut_查询.get_历史价(zhangOut_ByID.商品ID, 顾客ID);
            if (!string.IsNullOrEmpty(_历史价.ErrorMessage))
            {
                Toast(_历史价.ErrorMessage);
                return;
            }
            上次销售 = _历史价.Result_Data;
        }

        /// <summary>
        /// Passes the global history-price setting, the customer and the product to the price
        /// query. On error it shows a toast and keeps the current price.
        /// </summary>
        private void set_卖价()
        {
            BizResult<decimal> sell_result = Biz_所有业务.libOut_查询.Query_售价(Frame.global_Set.Instance.IsHistoryPrice, 顾客ID, zhangOut_ByID.商品ID);
            if (!string.IsNullOrEmpty(sell_result.ErrorMessage))
            {
                Toast(sell_result.ErrorMessage);
                return;
            }
            zhangOut_ByID.卖价 = sell_result.Result_Data;
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing here covers a close that happens without saving or deleting.
            Do_注销消息();
            return true;
        }


        /// <summary>
        /// Removes both serial-number subscriptions, so this view model stops receiving serial
        /// results once its dialog closes.
        /// </summary>
        void Do_注销消息()
        {

            MessagingCenter.Unsubscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(this, "AddSerialNumber");
            MessagingCenter.Unsubscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(this, "SelectSerialNumber");
        }

        #region 参数定义
        /// <summary>
        /// Parameter for editing an existing line for a customer.
        /// </summary>
        public class EditZhangOutParameter
        {
            public ZhangOutQuery zhangOut { get; set; }
            public int 顾客ID { get; set; }
        }
        /// <summary>
        /// Parameter for adding a line: the new entry, its source stock record, and the customer.
        /// </summary>
        public class AddInitParameter
        {
            public ZhangOutQuery zhang { get; set; }
            public NowLib_Query nowLib { get; set; }
            public int 顾客ID { get; set; }
        }
        #endregion
    }
}
