/*
 * Backs an edit dialog for a return line (Query_ZhangIn) whose 数量 is kept at or below zero.
 * InitializeAsync either starts a new line from an AddZhangInInitParameter or edits an existing
 * Query_ZhangIn. A new line takes 进价, 批号 and 仓库ID from its NowLib_Query and starts with 数量 -1; in
 * both cases Goods is filled from the line. Serial numbers come back from AddSerialNumberViewModel
 * through two MessagingCenter subscriptions that write a comma-wrapped 序列号 string. Saving and
 * deleting report the line to listeners through MessagingCenter, drop those subscriptions through
 * 注销消息 and close the dialog; closing the page also drops them.
 */
using Business;
using Frame;
using Plugin.Media;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using SkiaSharp;

namespace Stock
{
    public class EditZhangInTuiHuoViewModel : ViewModelBase
    {
        /// <summary>
        /// Serial picking is refused while 数量 is positive. Otherwise the serial list for this
        /// goods, warehouse and 进价 is fetched and, if it has no error, passed with the current 序列号
        /// and 数量 to AddSerialNumberViewModel in 采购退货 mode. The pick comes back through the
        /// messages subscribed in InitializeAsync.
        /// </summary>
        public ICommand AddSerialNumber_Command => new Command<object>(async (obj) =>
        {
            if (this.InZhangInfo.数量 > 0)
            {
                Toast("退货数量不能大于0");
                return;
            }

            //序列号，数量，type，所有序列号
            var allSerialList = Biz_所有业务.libOut_查询.Get_Serial(this.InZhangInfo.商品ID, this.InZhangInfo.仓库ID, this.InZhangInfo.进价);
            if (!string.IsNullOrEmpty(allSerialList.ErrorMessage))
            {
                Toast(allSerialList.ErrorMessage);
                return;
            }

            await Service_界面跳转.ShowWindows(typeof(AddSerialNumberViewModel),
                new AddSerialNumberViewModel.AddXLHParameter(this.InZhangInfo.序列号, this.InZhangInfo.数量, AddSerialNumberViewModel.Type_开票方式.采购退货, allSerialList.Result_Data),
                false,
                "序列号");
        });

        /// <summary>
        /// Forces 数量 to be non-positive: 3 becomes -3, while 0 and -3 are left as they are.
        /// </summary>
        public ICommand Dec数量Changed_Command => new Command<object>(async (obj) =>
        {
            if (InZhangInfo.数量 == 0)
            {
                return;
            }

            if (InZhangInfo.数量 > 0)
            {
                InZhangInfo.数量 = -1 * InZhangInfo.数量;
            }
        });

        public ICommand SaveZhangIn_Command => new Command<object>(async (obj) =>
        {
            await SaveZhangIn(obj);
        });

        public ICommand DeleteZhangIn_Command => new Command<object>(async (obj) =>
        {
            await DeleteZhangIn(obj);
        });

        public class EditZhangInParameter
        {
            public Query_ZhangIn zhangIn { get; set; }
            public int 供应商ID { get; set; }
        }
        /// <summary>
        /// Payload for starting a new line; InitializeAsync reads zhangIn and nowLib from it.
        /// </summary>
        public class AddZhangInInitParameter
        {
            public Business.Query_ZhangIn zhangIn { get; set; }
            public Business.NowLib_Query nowLib { get; set; }
            public Business.SupplierQuery supplier { get; set; }
        }

        private Business.NowLib_Query _nowlib;
        public Business.NowLib_Query nowlib { get { return _nowlib; } set { _nowlib = value; OnPropertyChanged(nameof(nowlib)); } }

        private Query_ZhangIn _zhangInfo;
        public Query_ZhangIn InZhangInfo { get { return _zhangInfo; } set { _zhangInfo = value; OnPropertyChanged(nameof(InZhangInfo)); } }

        /// <summary>
        /// Set to true on the new-line path and to false on the edit path in InitializeAsync;
        /// SaveZhangIn picks its message by IsModification, not by this field.
        /// </summary>
        public bool IsCreate = false;

        /// <summary>
        /// 商品的数据结构
        /// </summary>
        private GoodsEdit _goods;
        public GoodsEdit Goods { get { return _goods; } set { _goods = value; } }

        private bool _IsModification;
        /// <summary>
        /// True only when an existing Query_ZhangIn is being edited; SaveZhangIn then sends
        /// SaveZhangIn rather than SaveZhangInToChooseGoods.
        /// </summary>
        public bool IsModification
        {
            get { return _IsModification; }
            set { _IsModification = value; OnPropertyChanged(nameof(IsModification)); }
        }

        private bool _is启用商品有效期;
        public bool is启用商品有效期
        {
            get { return _is启用商品有效期; }
            set { _is启用商品有效期 = value; OnPropertyChanged(nameof(is启用商品有效期)); }
        }

        public override void InitializeAsync(object obj)
        {
            // Cleared first, so a null or unrecognised argument leaves no earlier line behind, and
            // save and delete then stop at their null checks.
            this.InZhangInfo = null;
            this.nowlib = null;
            this.is启用商品有效期 = Frame.global_Set.Instance.seriviceGlobalSet.is启用商品有效期;

            MessagingCenter.Subscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(
                this,
                "SelectSerialNumber",
                async (sender, arg) =>
                {
                    // Builds a list that starts and ends with a comma: serials A and B give
                    // ",A,B,", and an empty pick gives ",".
                    string res = ",";
                    foreach (var itm in arg)
                    {
                        res += itm.SerialNumber + ",";
                    }
                    this.InZhangInfo.序列号 = res;
                });

            MessagingCenter.Subscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(
                this,
                "AddSerialNumber",
                async (sender, arg) =>
                {
                    string res = ",";
                    foreach (var itm in arg)
                    {
                        res += itm.SerialNumber + ",";
                    }

                    this.InZhangInfo.序列号 = res;
                });

            if(obj!=null)
            {
                // New line: Goods is reused if already set, but its fields are overwritten from
                // zhangIn below.
                if (obj.GetType() == typeof(AddZhangInInitParameter))
                {
                    //新加的，这时候inventory是为空的
                    if (this.Goods == null)
                    {
                        this.Goods = new Business.GoodsEdit();
                    }
                    this.InZhangInfo = ((AddZhangInInitParameter)obj).zhangIn;
                    this.nowlib = ((AddZhangInInitParameter)obj).nowLib;
                    // nowLib must be non-null here; the line takes its 进价, 批号 and 仓库ID from this
                    // stock row.
                    this.InZhangInfo.进价 = this.nowlib.进价;
                    this.InZhangInfo.批号 = this.nowlib.批号;
                    this.InZhangInfo.仓库ID = this.nowlib.仓库ID;
                    this.IsCreate = true;
                    this.InZhangInfo.数量 = -1;
                    this.Goods.商品ID = this.InZhangInfo.商品ID;
                    this.Goods.品名 = this.InZhangInfo.品名;
                    this.Goods.品牌 = this.InZhangInfo.品牌;
                    this.Goods.规格 = this.InZhangInfo.规格;
                    this.Goods.单位 = this.InZhangInfo.单位;
                    this.IsModification = false;
                }
                // Existing line: a fresh Goods is built from the line itself, and no nowlib is
                // set, so SaveZhangIn keeps the line's own supplier, 批号, 进价 and 有效期.
                if (obj.GetType() == typeof(Query_ZhangIn))
                {
                    this.InZhangInfo = (Query_ZhangIn)obj;

                    this.Goods = new GoodsEdit();
                    this.Goods.商品ID = this.InZhangInfo.商品ID;
                    this.Goods.品名 = this.InZhangInfo.品名;
                    this.Goods.品牌 = this.InZhangInfo.品牌;
                    this.Goods.规格 = this.InZhangInfo.规格;
                    this.Goods.单位 = this.InZhangInfo.单位;

                    this.IsCreate = false;
                    this.IsModification = true;
                    return;
                }
            }
            else
            {
                // A null argument only shows a toast; the subscriptions above stay registered
                // until the page closes.
                Toast("传入商品信息为空");
            }
        }

        private async Task DeleteZhangIn(object obj)
        {
            if(this.InZhangInfo == null)
            {
                Toast("没有要删除的采购明细");
                return;
            }

            var confirm = await ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消");
            if (!confirm)
            {
                return;
            }
            // Subscriptions are dropped and the dialog closed before DeleteZhangIn is sent, so the
            // listener receives InZhangInfo after this page has gone.
            注销消息();
            //删除
            await Service_界面跳转.CloseDialog();
            MessagingCenter.Send<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn", InZhangInfo);
        }

        private async Task SaveZhangIn(object obj)
        {
            // Checks run in order: goods, line, sign of 数量, then 进价. The first failure shows a
            // toast and nothing is sent.
            if (this.Goods == null || this.Goods.商品ID == 0)
            {
                Toast("商品信息错误");
                return;
            }
            if (this.InZhangInfo == null)
            {
                Toast("帐信息没有初始化");
                return;
            }
            if(InZhangInfo.数量 > 0)
            {
                Toast("数量应小于零");
                return;
            }

            if (this.InZhangInfo.进价 < 0)
            {
                Toast("进价不能小于零");
                return;
            }

            // When the line was started from a stock row, its supplier, 批号, 进价 and 有效期 are taken
            // from that row again at save time.
            if(this.nowlib != null)
            {
                this.InZhangInfo.帐供应商ID = this.nowlib.供应商ID;
                this.InZhangInfo.批号 = this.nowlib.批号;
                this.InZhangInfo.进价 = this.nowlib.进价;
                this.InZhangInfo.有效期 = this.nowlib.有效期;
            }


            // Wraps a serial string of two or more characters in commas, so "A,B" becomes ",A,B,".
            // Strings that are already wrapped stay unchanged, and a one-character value is left
            // alone.
            if(this.InZhangInfo.序列号!=null && InZhangInfo.序列号.Length > 1)
            {
                if(InZhangInfo.序列号[0] != ',')
                {
                    InZhangInfo.序列号 = "," + InZhangInfo.序列号;
                }
                if(InZhangInfo.序列号[InZhangInfo.序列号.Length-1] != ',')
                {
                    InZhangInfo.序列号 = InZhangInfo.序列号 + ",";
                }
            }

            this.InZhangInfo.商品ID = this.Goods.商品ID;
            // 金额 follows the sign of 数量: 数量 -2 at 进价 5 gives -10.
            this.InZhangInfo.金额 = this.InZhangInfo.数量 * this.InZhangInfo.进价;
            //修改
            string type = "";
            if(IsModification)
            {
                type = "SaveZhangIn";
            }
            else
            {
                type = "SaveZhangInToChooseGoods";
            }

            

            // _zhangInfo is the same object as InZhangInfo, so listeners receive the line with the
            // updates made above.
            MessagingCenter.Send<EditZhangInTuiHuoViewModel, Query_ZhangIn>(
                this,
                type,
                this._zhangInfo);

            // A second message carries only the line's 图片 to whoever listens for AddGoodsToCar.
            MessagingCenter.Send<EditZhangInTuiHuoViewModel, Xamarin.Forms.ImageSource>(
                this,
                "AddGoodsToCar",
                this._zhangInfo.图片);

            // Unsubscribing happens after the sends, so no serial pick can change the line once it
            // has been reported.
            注销消息();
            await Service_界面跳转.CloseDialog();
        }

        /// <summary>
        /// Drops the serial-number subscriptions when the page closes, so a closed page is no
        /// longer updated by AddSerialNumberViewModel.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            注销消息();
            return true;
        }

        /// <summary>
        /// Removes both subscriptions made in InitializeAsync; it is called from save, delete and
        /// page close.
        /// </summary>
        private void 注销消息()
        {
            MessagingCenter.Unsubscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(
                this,
                "AddSerialNumber");

            MessagingCenter.Unsubscribe<AddSerialNumberViewModel, ObservableCollection<AddSerialNumberViewModel.SerialListData>>(
                this,
                "SelectSerialNumber");
        }
    }
}
