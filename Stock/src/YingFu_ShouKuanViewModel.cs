/*
 * Settles a supplier's outstanding inbound slips in a single payment. InitializeAsync takes an
 * InitParameter holding the supplier and its owed slips. It sets each slip to pay its full owed
 * amount with no discount, loads the supplier's payment methods, preselects the first one and
 * computes the totals. ShouKuan_Command recomputes those totals and asks for confirmation. It then
 * builds one payment record from the slips and the chosen method, submits it, clears the supplier
 * busy state for this machine, broadcasts "RefreshSupplier" and closes two windows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Xamarin.Forms;
using Frame;
namespace Stock
{
    public class YingFu_ShouKuanViewModel : ViewModelBase
    {
        #region init
        /// <summary>
        /// Navigation payload for InitializeAsync, which ignores any argument whose runtime type is
        /// not exactly this class. The caller's Query_PiaoIn objects are edited in place, because
        /// their 付款额 and 优惠额 are overwritten there.
        /// </summary>
        public class InitParameter
        {
            public SupplierQuery supplier { get; set; }
            public IList<Query_PiaoIn> qianKuanList { get; set; }
        }
        #endregion init

        #region Field

        private InitParameter _initParameter;

        private bool _IsEnabled日期;
        private ObservableCollection<FinanceZiChan> _付款方式s;
        private FinanceZiChan _付款方式_Now;
        private ObservableCollection<Query_PiaoIn> _piaoIns;
        private DateTime _PiaoDate;
        private decimal _应付金额;
        private decimal _付款金额;
        private decimal _剩余应付;

        private decimal _优惠金额;
        private string _付款人;
        private string _收款人;
        #endregion Field


        #region Command

        #region DoneCommand

        /// <summary>
        /// Each read of the property builds a new Command. The handler does nothing while
        /// initParameter is still null, that is, until InitializeAsync has received a valid
        /// payload.
        /// </summary>
        public ICommand ShouKuan_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    if (initParameter == null)
                    {
                        return;
                    }
                    // Recomputed before confirming so that 付款金额 and 优惠金额 reflect the latest slip
                    // edits, since both totals are copied into mingxi and kuan below.
                    refreshHeJi();
                    if (!await this.ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消"))
                    {
                        return;
                    }
                    IList<YingShouFuPiao> piaos;
                    ShouFuKuan_MingXi mingxi;
                    YingShouFuKuan kuan;

                    BizResult<bool> rsFuKuan;
                    piaos = new List<YingShouFuPiao>();
                    // Every slip needs a nonzero payment or discount. A single slip with both at 0
                    // aborts the whole submission before anything is sent.
                    foreach (var tmPi in this.piaoIns)
                    {
                        if (tmPi.付款额 == 0 && tmPi.优惠额 == 0)
                        {
                            this.Toast("付款额和优惠额不能同时为0");
                            return;
                        }
                        var p = new YingShouFuPiao();
                        p.票ID = tmPi.入库票ID;
                        p.付款额 = tmPi.付款额;
                        p.优惠额 = tmPi.优惠额;
                        piaos.Add(p);
                    }


                    // The payment method is checked only after all slips pass. If InitializeAsync
                    // failed to load methods or got an empty list, this stays null and blocks
                    // submission.
                    if (this.付款方式_Now == null)
                    {
                        this.Toast("请选择付款方式");
                        return;
                    }
                    // One detail line carries the whole total. For example, slips paying 100 and
                    // 50 with discounts 0 and 10 give 金额 150 and 优惠额 10. 使用预付款 is true only when
                    // the method name exactly equals "(供应商预付款)".
                    mingxi = new ShouFuKuan_MingXi();
                    mingxi.资产分类ID = this.付款方式_Now.资产分类ID;
                    mingxi.付款方式 = this.付款方式_Now.名称;
                    mingxi.金额 = this.付款金额;
                    mingxi.使用预付款 = (付款方式_Now.名称.Equals("(供应商预付款)"));
                    mingxi.优惠额 = 优惠金额;


                    kuan = new YingShouFuKuan();
                   kuan.总金额 = this.付款金额;
                    kuan.优惠额 = 优惠金额;
                    kuan.备注 = "";
                    kuan.日期 = this.PiaoDate;
                  kuan.收款人 = this.收款人;
                    kuan.付款人 = this.付款人;

                    kuan.Add_收付款明细(mingxi);
                    kuan.票明细 = piaos;

                    // The submission uses the current operator's ID and this machine's benJiHao. A
                    // non-empty ErrorMessage stops here, so the busy state is left set and the
                    // page stays open.
                    rsFuKuan = Biz_所有业务.finance_应收应付.供应商应付审核(Biz_操作员和权限.Instance.nowOperator.操作员ID, kuan, global_Set.Instance.benJiHao);
                    if (!string.IsNullOrEmpty(rsFuKuan.ErrorMessage))
                    {
                        this.Toast(rsFuKuan.ErrorMessage);
                        return;
                    }
                    // Runs only after the audit succeeded. If clearing fails, the toast appears
                    // but the payment is already recorded, and the page is not closed.
                    var rsBusy = Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.供应商, global_Set.Instance.benJiHao);
                    if (!string.IsNullOrEmpty(rsBusy.ErrorMessage))
                    {
                        this.Toast(rsBusy.ErrorMessage);
                        return;
                    }
                    if(!rsBusy.Result_Data)
                    {
                        this.Toast("清除忙状态失败");
                        return;
                    }
                    // Subscribers to "RefreshSupplier" are told to reload. CloseWindows is then
                    // awaited twice, so two windows close in sequence.
                    MessagingCenter.Send(this, "RefreshSupplier");
                    await Frame.Service_界面跳转.CloseWindows();
                    await Frame.Service_界面跳转.CloseWindows();
                });
            }
        }


        #endregion DoneCommand


        #endregion Command


        #region Property


        public InitParameter initParameter
        {
            get
            {
                return _initParameter;
            }
            set
            {
                _initParameter = value;
                this.OnPropertyChanged("initParameter");
            }
        }

        /// <summary>
        /// Set in InitializeAsync from the operator's date-modification right. PiaoDate is still
        /// sent whatever this value is.
        /// </summary>
        public bool IsEnabled日期
        {
            get
            {
                return _IsEnabled日期;
            }
            set
            {
                _IsEnabled日期 = value;
                this.OnPropertyChanged("IsEnabled日期");

            }
        }
        public ObservableCollection<FinanceZiChan> 付款方式s
        {
            get
            {
                return _付款方式s;
            }
            set
            {
                _付款方式s = value;
                this.OnPropertyChanged("付款方式s");

            }
        }
        public FinanceZiChan 付款方式_Now
        {
            get
            {
                return _付款方式_Now;
            }
            set
            {
                _付款方式_Now = value;
                this.OnPropertyChanged("付款方式_Now");

            }
        }
        public ObservableCollection<Query_PiaoIn> piaoIns
        {
            get
            {
                return _piaoIns;
            }
            set
            {
                _piaoIns = value;
                this.OnPropertyChanged("piaoIns");

            }
        }
        public DateTime PiaoDate
        {
            get
            {
                return _PiaoDate;
            }
            set
            {
                _PiaoDate = value;
                this.OnPropertyChanged("PiaoDate");

            }
        }
        public decimal 应付金额
        {
            get
            {
                return _应付金额;
            }
            set
            {
                _应付金额 = value;
                this.OnPropertyChanged("应付金额");

            }
        }
        public decimal 付款金额
        {
            get
            {
                return _付款金额;
            }
            set
            {
                _付款金额 = value;
                this.OnPropertyChanged("付款金额");

            }
        }
        /// <summary>
        /// Derived by refreshHeJi as 应付金额 minus (付款金额 plus 优惠金额). It goes negative when payments
        /// plus discounts exceed what is owed. The setter stores whatever it is given without
        /// recomputing.
        /// </summary>
        public decimal 剩余应付
        {
            get
            {
                return _剩余应付;
            }
            set
            {
                _剩余应付 = value;
                this.OnPropertyChanged("剩余应付");

            }
        }
        public decimal 优惠金额
        {
            get
            {
                return _优惠金额;
            }
            set
            {
                _优惠金额 = value;
                this.OnPropertyChanged("优惠金额");

            }
        }

        public string 付款人
        {
            get
            {
                return _付款人;
            }
            set
            {
                _付款人 = value;
                this.OnPropertyChanged("付款人");
            }
        }

        public string 收款人
        {
            get
            {
                return _收款人;
            }
            set
            {
                _收款人 = value;
                this.OnPropertyChanged("收款人");
            }
        }



        #endregion Property


        #region Method
        /// <summary>
        /// The operator right and the parameter are set before anything else that can fail. A
        /// payload that is null or of the wrong type leaves every field unset.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            if (navigationData == null || (navigationData.GetType() != typeof(InitParameter)))
            {
                return;
            }
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            this.initParameter = (InitParameter)navigationData;
            // The date defaults to today at midnight, because .Date drops the time part.
            this.PiaoDate = DateTime.Now.Date;
            // By default each slip pays exactly its owed amount, so an untouched page settles
            // everything with 剩余应付 at 0.
            foreach (var p in this.initParameter.qianKuanList)
            {
                p.付款额 = p.欠款额;
                p.优惠额 = 0;
            }
            piaoIns = new ObservableCollection<Query_PiaoIn>(this.initParameter.qianKuanList);

            BizResult<IList<FinanceZiChan>> rsTyps;
            // Payment methods are queried per supplier. On error the method returns before
            // refreshHeJi, leaving 付款方式s null and the totals at 0 even though piaoIns is already
            // filled.
            rsTyps = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.支付, this.initParameter.supplier.供应商ID);
            if (!string.IsNullOrEmpty(rsTyps.ErrorMessage))
            {
                this.Toast(rsTyps.ErrorMessage);
                return;
            }
            付款方式s = new ObservableCollection<FinanceZiChan>(rsTyps.Result_Data);
            // An empty result leaves 付款方式_Now null, which ShouKuan_Command later rejects with a
            // toast.
            if (付款方式s != null && 付款方式s.Count != 0)
            {
                付款方式_Now = 付款方式s[0];
            }
            refreshHeJi();
        }
        /// <summary>
        /// Sums all slips and writes the four totals. For example, owed 300 and 200, paying 300 and
        /// 150, with discounts 0 and 20, gives 应付 500, 付款 450, 优惠 20 and 剩余 30. Nothing recomputes
        /// these automatically when a slip changes.
        /// </summary>
        public void refreshHeJi()
        {
            decimal yingfu = 0;
            decimal fukuan = 0;
            decimal youhui = 0;
            decimal shengyu = 0;
            foreach (var p in this.piaoIns)
            {
                yingfu += p.欠款额;
                fukuan += p.付款额;
                youhui += p.优惠额;
            }
            shengyu = yingfu - (fukuan + youhui);

            应付金额 = yingfu;
            付款金额 = fukuan;
            优惠金额 = youhui;
            剩余应付 = shengyu;
        }
        /// <summary>
        /// Both overrides only delegate to the base class and add no behavior of their own.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            return base.OnEvent_关闭页();
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }

        #endregion Method

    }

}
