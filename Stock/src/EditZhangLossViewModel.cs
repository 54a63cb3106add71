/*
 * Edits one stock ledger entry whose quantity may not be positive. InitializeAsync picks a mode
 * from the argument's exact type: an AddZhangLossInitParameter gives create mode, with price and
 * batch taken from its stock row, and a bare Query_ZhangIn gives edit mode. Both modes copy the
 * entry's item fields into Goods. The save and delete commands work on the shared InZhangInfo and
 * close the dialog, and they hand results to other code through MessagingCenter messages rather
 * than return values, so InitializeAsync must run first.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Frame;
using Business;
using Acr.UserDialogs;

namespace Stock
{
    public class EditZhangLossViewModel : Frame.ViewModelBase
    {
        #region Command
        public System.Windows.Input.ICommand SaveZhangIn_Command
        {
            get
            {
                // Each read of the property builds a new Command around the async handler. The
                // handlers take the command parameter but do not use it.
                return new Xamarin.Forms.Command<Object>(async (obj) =>
                {
                    await SaveZhangIn(obj);
                });
            }
        }
        public System.Windows.Input.ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Xamarin.Forms.Command<Object>(async (obj) =>
                {
                    await DeleteZhangIn(obj);
                });
            }
        }
        #endregion
        #region 属性
        /// <summary>
        /// Argument for create mode: zhangIn is the entry to fill in, and nowLib is the stock row
        /// that supplies its price, batch, supplier and expiry.
        /// </summary>
        public class AddZhangLossInitParameter
        {
            public Business.Query_ZhangIn zhangIn { get; set; }
            public Business.NowLib_Query nowLib { get; set; }
        }

        private Business.Query_ZhangIn _zhangInfo;
        public Business.Query_ZhangIn InZhangInfo
        {
            get
            {
                return this._zhangInfo;
            }
            set
            {
                this._zhangInfo = value;
                this.OnPropertyChanged("InZhangInfo");
            }
        }

        /// <summary>
        /// Set to true on the create path and false on the edit path.
        /// </summary>
        public bool IsCreate;
        private Business.GoodsEdit _goods;
        public Business.GoodsEdit Goods
        {
            get
            {
                return this._goods;
            }
            set
            {
                this._goods = value;
            }
        }

        private bool _IsModification;
        public bool IsModification
        {
            get
            {
                return _IsModification;
            }

            set
            {
                this._IsModification = value;
                this.OnPropertyChanged("IsModification");
            }
        }

        private bool _is启用商品有效期;
        public bool is启用商品有效期
        {
            get
            {
                return _is启用商品有效期;
            }
            set
            {
                this._is启用商品有效期 = value;
                this.OnPropertyChanged("is启用商品有效期");
            }
        }

        private EditZhangLossViewModel.AddZhangLossInitParameter _addZhangLossInitParameter;
        public EditZhangLossViewModel.AddZhangLossInitParameter addZhangLossInitParameter
        {
            get
            {
                return _addZhangLossInitParameter;
            }
            set
            {
                this._addZhangLossInitParameter = value;
                this.OnPropertyChanged("addZhangLossInitParameter");
            }
        }

        #endregion
        #region 重写,初始化,取出账的记录
        /// <summary>
        /// The type checks use exact equality, so a subclass of either argument type matches
        /// neither branch and leaves InZhangInfo null. A null argument only shows a toast.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            // Cleared first so an entry from an earlier opening cannot be saved or deleted when
            // the new argument matches no branch.
            InZhangInfo = null;

            is启用商品有效期 = Frame.global_Set.Instance.seriviceGlobalSet.is启用商品有效期;

            if (obj != null)
            {
                if (obj.GetType() == typeof(EditZhangLossViewModel.AddZhangLossInitParameter))
                {
                    // Create mode reuses an existing Goods, while edit mode always replaces it.
                    if (this.Goods == null)
                        this.Goods = new Business.GoodsEdit();

                    this.addZhangLossInitParameter = (EditZhangLossViewModel.AddZhangLossInitParameter)obj;
                    this.InZhangInfo = this.addZhangLossInitParameter.zhangIn;

                    // nowLib must be non-null at this point, because it is dereferenced without a
                    // check.
                    this.InZhangInfo.进价 = this.addZhangLossInitParameter.nowLib.进价;
                    this.InZhangInfo.批号 = this.addZhangLossInitParameter.nowLib.批号;

                    this.IsCreate = true;
                    // The default quantity of -1 passes the save check, which rejects only
                    // positive quantities.
                    this.InZhangInfo.数量 = -1;
                    this.Goods.商品ID = this.InZhangInfo.商品ID;
                    this.Goods.品名 = this.InZhangInfo.品名;
                    this.Goods.品牌 = this.InZhangInfo.品牌;
                    this.Goods.规格 = this.InZhangInfo.规格;
                    this.Goods.单位 = this.InZhangInfo.单位;
                    this.IsModification = false;
                }

                if (obj.GetType() == typeof(Business.Query_ZhangIn))
                {
                    this.InZhangInfo = (Business.Query_ZhangIn)obj;
                    // Cleared so that saving in edit mode keeps the entry's stored supplier,
                    // batch, price and expiry instead of copying them from an old stock row.
                    this.addZhangLossInitParameter = null;
                    this.Goods = new Business.GoodsEdit();
                    this.Goods.商品ID = this.InZhangInfo.商品ID;
                    this.Goods.品名 = this.InZhangInfo.品名;
                    this.Goods.品牌 = this.InZhangInfo.品牌;
                    this.Goods.规格 = this.InZhangInfo.规格;
                    this.Goods.单位 = this.InZhangInfo.单位;
                    this.IsCreate = false;
                    this.IsModification = true;
                }
            }
            else
            {
                Toast("传入商品信息为空");
            }
        }
        /// <summary>
        /// The user must confirm, and the dialog closes before "DeleteZhangLoss" is sent with the
        /// entry. The receiver of that message does the actual removal.
        /// </summary>
        async Task DeleteZhangIn(object obj)
        {
            if (this.InZhangInfo == null)
            {
                Toast("没有要删除的采购明细"); return;
            }

            if (await this.ShowConfirmAsync("确定删除吗?", "提示", "确定", "取消") == false)
                return;

            await Frame.Service_界面跳转.CloseDialog();
            Xamarin.Forms.MessagingCenter.Send<EditZhangLossViewModel, Business.Query_ZhangIn>(this, "DeleteZhangLoss", this.InZhangInfo);
        }
        async Task SaveZhangIn(object obj)
        {
            if (this.Goods == null || this.Goods.商品ID == 0)
            {
                Toast("商品信息错误");
                return;
            }
            if (this.InZhangInfo == null)
            {
                Toast("帐信息没有初始化"); return;
            }

            // Zero passes; only a positive quantity is rejected.
            if (InZhangInfo.数量 > 0)
            {
                Toast("数量应小于零"); return;
            }
            if (InZhangInfo.进价 < 0)
            {
                Toast("进价不能小于零"); return;
            }
            // In create mode these fields are copied again from the stock row, which replaces any
            // edited price after it passed the check above.
            if (this.addZhangLossInitParameter != null && this.addZhangLossInitParameter.nowLib != null)
            {
                this.InZhangInfo.帐供应商ID = addZhangLossInitParameter.nowLib.供应商ID;
                this.InZhangInfo.批号 = addZhangLossInitParameter.nowLib.批号;
                this.InZhangInfo.进价 = addZhangLossInitParameter.nowLib.进价;
                this.InZhangInfo.有效期 = addZhangLossInitParameter.nowLib.有效期;
            }

            InZhangInfo.商品ID = this.Goods.商品ID;
            // Worked example: a quantity of -3 at a price of 2.5 gives an amount of -7.5, so the
            // amount carries the quantity's sign.
            InZhangInfo.金额 = InZhangInfo.数量 * InZhangInfo.进价;

            string strMsgName = "";
            // Edit mode sends "SaveZhangLoss", and create mode sends "SaveZhangInToChooseGoods".
            if (this.IsModification)
                strMsgName = "SaveZhangLoss";
            else
                strMsgName = "SaveZhangInToChooseGoods";
            // _zhangInfo is the same field that InZhangInfo wraps. The "AddGoodsToCar" message
            // that follows is sent in both modes and carries the entry's picture.
            Xamarin.Forms.MessagingCenter.Send<EditZhangLossViewModel, Business.Query_ZhangIn>(this, strMsgName, this._zhangInfo);
            Xamarin.Forms.MessagingCenter.Send<EditZhangLossViewModel, Xamarin.Forms.ImageSource>(this, "AddGoodsToCar", this._zhangInfo.图片);

            // Unlike delete, the dialog closes only after the messages are sent.
            await Frame.Service_界面跳转.CloseDialog();
        }
        #endregion
    }
}
