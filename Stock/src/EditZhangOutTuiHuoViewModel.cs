/*
 * Edits or adds one sales line whose quantity must be negative, and hands the serial-number screen
 * the 销售退货 billing kind. InitializeAsync takes either an AddInitParameter (new line plus its
 * nowLib stock row) or an EditZhangOutParameter (existing line). It loads the selling price and
 * the last sale through Biz_所有业务 queries, then sets is初始化完成 so that later gift and unit changes
 * recompute the price. Save and delete check the line and pass it to other view models through
 * MessagingCenter, without storing it here. After that they drop the serial-number subscription
 * made at initialization and close the dialog.
 */
using System;



using System.Collections.ObjectModel;


using Xamarin.Forms;

using Frame;

using Business;

using Acr.UserDialogs;



using System.Windows.Input;

using Plugin.Media;

using Plugin.Media.Abstractions;



using SkiaSharp;


using Xamarin.Forms.Xaml;




namespace Stock

{
    public class EditZhangOutTuiHuoViewModel : ViewModelBase

    {

        /// <summary>
        /// Argument for InitializeAsync that selects edit mode: the existing line and the customer
        /// whose price history is queried.
        /// </summary>
        public class EditZhangOutParameter

        {

            public ZhangOutQuery zhangOut { get; set; }

            public int 顾客ID { get; set; }

        }

        /// <summary>
        /// Argument for InitializeAsync that selects create mode; nowLib supplies the stock fields
        /// copied onto the line when it is saved.
        /// </summary>
        public class AddInitParameter

        {

            public ZhangOutQuery zhang { get; set; }

            public NowLib_Query nowLib { get; set; }

            public int 顾客ID { get; set; }

        }



        private ZhangOutQuery _zhangOut_ByID;

        /// <summary>

        /// 当前编辑的销售明细

        /// </summary>

        public ZhangOutQuery zhangOut_ByID
        {

            get { return _zhangOut_ByID; }

            set
            {

                _zhangOut_ByID = value;

                OnPropertyChanged("zhangOut_ByID");

            }

        }



        /// <summary>
        /// Set by InitializeAsync from the parameter type. When true, saving also shows a toast
        /// saying the goods were queued.
        /// </summary>
        public bool IsCreate = false;



        private NowLib_Query _nowLib;

        /// <summary>

        /// 如果IsCreate=true时,表示要新增销售明细,所以nowLib表示要新增的销售明细的查询

        /// </summary>

        public NowLib_Query nowLib
        {

            get { return _nowLib; }

            set
            {

                _nowLib = value;

                OnPropertyChanged("nowLib");

            }

        }



        private Business.HistoryPrice _上次销售;

        /// <summary>

        /// 通过商品ID和顾客ID查询出某个顾客消费的UID的最近一次历史销售价格

        /// </summary>

        public Business.HistoryPrice 上次销售

        {

            get { return _上次销售; }

            set { _上次销售 = value; OnPropertyChanged("上次销售"); }

        }



        private int _顾客ID;

        /// <summary>

        /// 顾客ID

        /// </summary>

        public int 顾客ID

        {

            get { return _顾客ID; }

            set { _顾客ID = value; OnPropertyChanged("顾客ID"); }

        }





        private bool _IsModification;

        /// <summary>

        /// 是新增还是修改

        /// </summary>

        public bool IsModification

        {

            get { return _IsModification; }

            set { _IsModification = value; OnPropertyChanged("IsModification"); }

        }





        private bool _售价IsEnabled;

        /// <summary>

        /// 售价显示项IsEnabled

        /// </summary>

        public bool 售价IsEnabled

        {

            get { return _售价IsEnabled; }

            set { _售价IsEnabled = value; OnPropertyChanged("售价IsEnabled"); }

        }



        private bool _is赠品;

        /// <summary>

        /// 是否赠品

        /// </summary>

        public bool is赠品

        {

            get { return _is赠品; }

            set

            {

                _is赠品 = value;

                OnPropertyChanged("is赠品");

                // Before initialization finishes, setting the flag only records it. This lets edit
                // mode restore a saved gift flag without zeroing or re-querying the stored price.
                if (is初始化完成)

                {

                    if (is赠品)

                    {

                        // A gift is forced to price 0 and the price field is locked. This matches
                        // the save check that a gift's price must equal zero.
                        zhangOut_ByID.卖价 = 0;

                        售价IsEnabled = false;

                    }

                    else

                    {

                        售价IsEnabled = true;

                        // Turning gift off re-queries the price instead of restoring the earlier
                        // one, because the gift branch overwrote it with 0.
                        set_卖价();

                    }

                }

            }

        }



        private bool _is赠品Visible;

        /// <summary>

        /// 设置is赠品的可见性

        /// </summary>

        public bool is赠品Visible

        {

            get { return _is赠品Visible; }

            set

            {

                _is赠品Visible = value;

                OnPropertyChanged("is赠品Visible");

            }

        }



        private bool _is初始化完成;

        /// <summary>

        /// 标记是否初始化完成，如果没初始化完成不能进行操作

        /// </summary>

        public bool is初始化完成

        {

            get { return _is初始化完成; }

            set

            {

                _is初始化完成 = value;

                OnPropertyChanged("is初始化完成");

            }

        }





        public ICommand AddSerialNumber_Command => new Command(async (obj) =>

        {

            // Quantity is expected to be negative here. A positive value blocks the serial-number
            // screen, which receives the current serial string and quantity.
            if (zhangOut_ByID.数量 > 0)

            {

                Toast("退货数量不能大于0");

                return;

            }

            AddSerialNumberViewModel.AddXLHParameter p = new AddSerialNumberViewModel.AddXLHParameter(zhangOut_ByID.序列号, zhangOut_ByID.数量, AddSerialNumberViewModel.Type_开票方式.销售退货);

            await Service_界面跳转.ShowWindows(typeof(AddSerialNumberViewModel), p, false, "添加序列号");

        });



        public ICommand Dec数量Changed_Command => new Command(async (obj) =>

        {

            // Makes the quantity negative without changing its size, for example 3 becomes -3.
            // Zero and values that are already negative are left as they are.
            if (zhangOut_ByID.数量 == 0)

                return;

            if (zhangOut_ByID.数量 > 0)

                zhangOut_ByID.数量 = zhangOut_ByID.数量 * -1;

        });



        /// <summary>

        /// 保存销售明细

        /// </summary>

        public ICommand SaveZhangOut_Command => new Command(async (obj) =>

        {

            if (zhangOut_ByID == null)

            {

                Toast("帐信息没有初始化");

                return;

            }

            // Validation order: the line must exist, quantity must be below zero, and price must
            // not be negative. A gift must have price 0 and any other line a price above 0.
            if (zhangOut_ByID.数量 >= 0)

            {

                Toast("数量应小于零");

                return;

            }

            if (zhangOut_ByID.卖价 < 0)

            {

                Toast("卖价不能小于零");

                return;

            }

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



            zhangOut_ByID.时间 = DateTime.Now;



            // Only the create path sets nowLib. An edited line keeps its own warehouse, supplier,
            // batch, cost and expiry.
            if (nowLib != null)/*如果nowLib传入不为空进行以下赋值*/

            {

                zhangOut_ByID.仓库ID = nowLib.仓库ID;

                zhangOut_ByID.帐供应商ID = nowLib.供应商ID;

                zhangOut_ByID.批号 = nowLib.批号;

                zhangOut_ByID.进价 = nowLib.进价;

                zhangOut_ByID.有效期 = nowLib.有效期;



            }

            // Price times a negative quantity gives a negative amount, for example 12.5 × -2 =
            // -25.
            zhangOut_ByID.销售金额 = zhangOut_ByID.卖价 * zhangOut_ByID.数量;



            zhangOut_ByID.赠品标志 = is赠品 ? 1 : 0;



            if (IsCreate)

            {

                Toast("商品已经添加到待添加列表，退出选择商品界面后将添加到票");

            }



            string messageName = "";

            // Edited lines go to the EditZhangOut listener and new lines to
            // SaveZhangOutToChooseGoods. The image is also sent separately under AddGoodsToCar.
            messageName = IsModification ? "EditZhangOut" : "SaveZhangOutToChooseGoods";



            MessagingCenter.Send<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, messageName, zhangOut_ByID);

            MessagingCenter.Send<EditZhangOutTuiHuoViewModel, ImageSource>(this, "AddGoodsToCar", zhangOut_ByID.图片);



            // The serial-number subscription is removed before closing, so later AddSerialNumber
            // messages no longer write to this line.
            Do_注销消息();

            await Service_界面跳转.CloseDialog();

        });



        /// <summary>

        /// 删除销售明细

        /// </summary>

        public ICommand DeleteZhangOut_Command => new Command(async (obj) =>

        {

            if (zhangOut_ByID == null)

            {

                Toast("没有要删除的销售明细");

                return;

            }

            // Deletion happens only after the user confirms. Cancelling keeps the dialog open and
            // the subscription in place.
            if (!await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消"))

            {

                return;

            }



            MessagingCenter.Send<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "DeleteZhangOut", zhangOut_ByID);



            Do_注销消息();



            await Service_界面跳转.CloseDialog();

        });





        /// <summary>

        /// 单位切换事件

        /// </summary>

        public ICommand 单位切换_Command => new Command(async (obj) =>

        {

            // Gift lines keep their zero price when the unit changes. Other lines get a new price
            // and last-sale lookup once initialization has finished.
            if (is初始化完成)

                if (!is赠品)

                {

                    set_卖价();

                    set_最近一次销售();

                }

        });





        public override async void InitializeAsync(object obj)
        {

            售价IsEnabled = true;

            // The gift option is shown only if the current operator has the gift-sale right.
            is赠品Visible = Biz_所有业务.sys_操作员.isHaveRight_业务_赠品销售权();



            // Subscribes before the parameter is read, so the serial-number screen can update the
            // line at any point while the dialog is open.
            MessagingCenter.Subscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(this, "AddSerialNumber",
                async (sender, arg) =>
                {



                    // Serials are joined with commas at both ends, for example items A and B give
                    // ",A,B,". An empty collection gives ",".
                    string xlh = ",";

                    foreach (var item in arg)

                    {

                        xlh += item.SerialNumber + ",";

                    }

                    zhangOut_ByID.序列号 = xlh;

                });



            if (obj != null)

            {

                if (obj.GetType() == typeof(AddInitParameter))

                {

                    IsCreate = true;

                    AddInitParameter para = (AddInitParameter)(obj);

                    zhangOut_ByID = para.zhang;

                    nowLib = para.nowLib;

                    顾客ID = para.顾客ID;

                    zhangOut_ByID.帐供应商ID = nowLib.供应商ID;

                    zhangOut_ByID.帐供应商ID = nowLib.供应商ID;

                    // A new line starts at quantity -1, the smallest value that passes the save
                    // check, and its price comes from Query_售价.
                    zhangOut_ByID.数量 = -1;

                    set_卖价();



                }

                if (obj.GetType() == typeof(EditZhangOutParameter))

                {

                    IsCreate = false;

                    EditZhangOutParameter para = (EditZhangOutParameter)(obj);

                    zhangOut_ByID = para.zhangOut;

                    顾客ID = para.顾客ID;

                    // Runs while is初始化完成 is still false, so the setter keeps the stored price.
                    is赠品 = zhangOut_ByID.赠品标志 == 1 ? true : false;

                    IsModification = true;

                }

                // Both create and edit look up the customer's last sale for the product. A null
                // obj only shows a toast.
                set_最近一次销售();

            }

            else

            {

                Toast("传入商品信息为空");

            }

            // Set even when obj was null, which turns on the gift and unit handlers.
            is初始化完成 = true;

        }





        /// <summary>

        /// 设置属性，上次销售

        /// </summary>

        private void set_最近一次销售()

        {

            // Cleared first, so a failed query leaves no previous customer's or product's history
            // on screen.
            上次销售 = null;

            BizResult<Business.HistoryPrice> result = Biz_所有业务.libOut_查询.get_历史价(zhangOut_ByID.商品ID, 顾客ID);

            if (!string.IsNullOrEmpty(result.ErrorMessage))

            {

                Toast(result.ErrorMessage);

                return;

            }

            上次销售 = result.Result_Data;

        }



        /// <summary>

        /// 设置卖价

        /// </summary>

        private void set_卖价()

        {

            // Passes the global IsHistoryPrice setting, the customer and the product. On an error
            // message the current price is left unchanged.
            BizResult<decimal> result = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, 顾客ID, zhangOut_ByID.商品ID);

            if (!string.IsNullOrEmpty(result.ErrorMessage))

            {

                Toast(result.ErrorMessage);

                return;

            }

            zhangOut_ByID.卖价 = result.Result_Data;

        }





        private void Do_注销消息()

        {

            // Must use the same generic types and message name as the Subscribe in
            // InitializeAsync, or the handler stays registered.
            MessagingCenter.Unsubscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(this, "AddSerialNumber");

        }

    }

}
