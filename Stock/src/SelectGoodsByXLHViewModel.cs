/*
 * A view model for choosing a stock item by serial number. A serial comes from a scan or from the
 * XuLieHao property, and the stock rows that match it are queried. If exactly one row matches, it
 * is used at once; otherwise the rows go into Nowlibs for the user to pick through
 * SelectGoods_Command. The chosen row becomes a one-unit sales line priced for CustomerId. That
 * line is published under "EditZhangOut" and the dialog closes, so InitializeAsync must set
 * CustomerId before any pick.
 */
namespace Stock {
    using Business;
    using Frame;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class SelectGoodsByXLHViewModel : ViewModelBase {
        private ObservableCollection<NowLib_Query> _Nowlibs;
        private string _XuLieHao;
        private int _CustomerId;

        public SelectGoodsByXLHViewModel() {
        }

        public ICommand RefreshGoods_Command {
            get {
                // Each read of the property builds a new command object.
                return new Command<object>(async (info) => {
                    await RefreshGoodsAsync(info);
                });
            }
        }

        public ICommand SelectGoods_Command {
            get {
                return new Command<object>(async (info) => {
                    // A null parameter does nothing, and any other object is cast straight to
                    // NowLib_Query.
                    if (info != null) {
                        CheckGoodsReturn((NowLib_Query)info);
                    }
                });
            }
        }

        public ObservableCollection<NowLib_Query> Nowlibs {
            get {
                return _Nowlibs;
            }
            set {
                _Nowlibs = value;
                OnPropertyChanged("Nowlibs");
            }
        }

        public string XuLieHao {
            get {
                return _XuLieHao;
            }
            set {
                this._XuLieHao = value;
                OnPropertyChanged("XuLieHao");
            }
        }

        public int CustomerId {
            get {
                return _CustomerId;
            }
            set {
                _CustomerId = value;
                OnPropertyChanged("CustomerId");
            }
        }

        public async override void ScanPage_MyOnScanResult(String code) {
            // XuLieHao is set before the refresh because RefreshGoodsAsync queries by that
            // property, not by its argument.
            XuLieHao = code;
            await RefreshGoodsAsync(false);
        }

        public ICommand Scan_Command {
            get {
                return new Command<object>(async (obj) => {
                    OnEvent_执行扫描命令();
                });
            }
        }

        public override void InitializeAsync(object navigationData) {
            // With no navigation data only a toast appears, and CustomerId keeps its current value
            // (0 if never set).
            if (navigationData == null) {
                Toast("顾客ID为空");
                return;
            }

            CustomerId = DataTypeParse.int_from_obj(navigationData);
        }

        private async Task RefreshGoodsAsync(object info) {
            // The list is replaced before querying, so earlier results vanish even if the query
            // then reports an error.
            Nowlibs = new ObservableCollection<NowLib_Query>();

            var res = Biz_所有业务.libOut_编辑.ChooseGoods_By_Serial(XuLieHao);
            if (!String.IsNullOrEmpty(res.ErrorMessage)) {
                Toast(res.ErrorMessage);
                return;
            }
            
            // A single match skips the list. For example, a serial found on one stock row goes
            // straight to CheckGoodsReturn.
            if (res.Result_Data != null && res.Result_Data.Count == 1) {
                CheckGoodsReturn(res.Result_Data[0]);
            }
            else {
                ToolHepler.AddRange<NowLib_Query>(Nowlibs, res.Result_Data);
            }
        }

        // 检查选择的商品，并触发事件，返回商品信息
        private void CheckGoodsReturn(NowLib_Query nowlib) {
            if (nowlib == null) {
                Toast("选择库存为空");
                return;
            }
            // The price depends on CustomerId, so it must already come from navigation data.
            decimal sell = set_卖价(nowlib.商品ID);

            var newZhangOut = new ZhangOutQuery();
            newZhangOut.数量 = 1;
            newZhangOut.卖价 = sell;
            // A lookup error makes the price -1, which fails this check, so no line is sent.
            if (newZhangOut.卖价 < 0) {
                Toast("卖价不能小于零");
                return;
            }
            newZhangOut.时间 = DateTime.Now;
            if (nowlib != null) {
                newZhangOut.商品ID = nowlib.商品ID;
                newZhangOut.品名 = nowlib.品名;
                newZhangOut.规格 = nowlib.规格;
                newZhangOut.品牌 = nowlib.品牌;
                newZhangOut.单位 = nowlib.单位;
                newZhangOut.仓库ID = nowlib.仓库ID;
                newZhangOut.帐供应商ID = nowlib.供应商ID;
                newZhangOut.批号 = nowlib.批号;
                newZhangOut.进价 = nowlib.进价;
                newZhangOut.序列号 = nowlib.序列号;
                newZhangOut.零售价 = nowlib.零售价;
                newZhangOut.有效期 = nowlib.有效期;
                newZhangOut.条码 = nowlib.条码;
                newZhangOut.商家编码 = nowlib.商家编码;
                newZhangOut.副单位 = nowlib.副单位;
                newZhangOut.副数量 = nowlib.副数量;
                newZhangOut.分类编号 = nowlib.分类编号;
                // The queried serial overwrites the row's own serial just set above.
                newZhangOut.序列号 = XuLieHao;
                // Only the text "是" maps to 1; any other value gives 0.
                newZhangOut.启用序列号 = nowlib.启用序列号.Equals("是") ? 1 : 0;
            }
            // The serial is wrapped in commas, so "A123" becomes ",A123,". A serial already
            // wrapped is unchanged, and a one-character serial is not wrapped.
            if (newZhangOut.序列号.Length > 1) {
                if (newZhangOut.序列号[0] != ',') {
                    newZhangOut.序列号 = "," + newZhangOut.序列号;
                }
                if (newZhangOut.序列号[newZhangOut.序列号.Length - 1] != ',') {
                    newZhangOut.序列号 = newZhangOut.序列号 + ",";
                }
            }
            
            // With quantity 1 the amount equals the price, for example 25.5 × 1 = 25.5.
            newZhangOut.销售金额 = newZhangOut.卖价 * newZhangOut.数量;

            //触发事件，返回选择商品
            MessagingCenter.Send<SelectGoodsByXLHViewModel, ZhangOutQuery>(this, "EditZhangOut", newZhangOut);

            // The dialog only closes on this success path; every earlier toast-and-return leaves
            // it open.
            Service_界面跳转.CloseDialog();
        }

        // 设置单价
        private decimal set_卖价(int 商品ID) {
            // The global history-price flag, the customer and the goods ID choose the price. An
            // error message returns -1, which CheckGoodsReturn treats as invalid.
            var res = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, CustomerId, 商品ID);
            if (!String.IsNullOrEmpty(res.ErrorMessage)) {
                Toast(res.ErrorMessage);
                return -1;
            }
            else
                return res.Result_Data;
        }

    }
}
