/*
 * Collects a customer's payment against a list of outstanding PiaoOutQuery rows and posts it as
 * one receipt. InitializeAsync must run first: it takes an InitParameter, prefills each row so its
 * 收款额 equals its 欠款额, loads the payment methods and selects the first one. refreshHeJi sums the
 * rows into the bound totals 应收金额, 收款金额, 优惠金额 and 剩余应收. ShouKuan_Command checks those totals and
 * each row, asks for confirmation, and builds a YingShouFuKuan bill with one payment line and one
 * YingShouFuPiao per row. It then posts the bill with 顾客应收审核, clears the busy state, broadcasts
 * "RefreshCustomer" and closes windows.
 */
namespace Stock
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Acr.UserDialogs;
    using Business;
    using Frame;
    using Xamarin.Forms;



    public class YingShou_ShouKuanViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read of this property builds a new Command. The handler ignores its argument and
        /// works only from the view model's state, so it does nothing until InitializeAsync has set
        /// initParameter.
        /// </summary>
        public ICommand ShouKuan_Command
        {//审核收款
            get
            {
                return new Xamarin.Forms.Command<object>(async new_bill =>
                {
                    if (initParameter == null)
                    {
                        return;
                    }
                    // This flag is taken before refreshHeJi runs, because refreshHeJi zeroes the
                    // first offending 收款额 and returns early. Example: 欠款额 -50 with 收款额 -60 gives
                    // 60 > 50, so the command stops even though the row has just been reset.
                    bool 收款额有误 = piaoOuts.Any(item => Math.Abs(item.收款额) > Math.Abs(item.欠款额));
                    // Recomputes the totals so the checks below use the rows as they are now.
                    refreshHeJi();
                    if (收款额有误)
                    {
                        return;
                    }
                    if (付款方式_Now == null)
                    {
                        this.Toast("请选择付款方式");
                        return;
                    }
                    // This check applies only to a positive total. Example: 应收金额 100, 收款金额 90 and
                    // 优惠金额 20 give 110 > 100, so the receipt is rejected.
                    if (应收金额 > 0 && (应收金额 < (收款金额 + 优惠金额)))
                    {
                        this.Toast("总收款金额+总优惠金额 不能大于总应收金额");
                        return;
                    }
                    // The stored-value balance is checked only when the selected method counts as
                    // customer prepayment.
                    if (Biz_所有业务.finance_资金管理.is顾客预收款(付款方式_Now) && (收款金额 > initParameter.customer.储值金额))
                    {
                        this.Toast("顾客预收款金额不足");
                        return;
                    }
                    // A limit of 0 means the operator has no discount limit.
                    if(Biz_操作员和权限.Instance.nowOperator.销售优惠限额!=0 && 优惠金额>Biz_操作员和权限.Instance.nowOperator.销售优惠限额)
                    {
                        this.Toast("优惠金额超过最大允许值");
                        return;
                    }

                    if (await ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消") == false)
                        return;

                    IList<YingShouFuPiao> 票明细 = new List<YingShouFuPiao>();
                    // The row check depends on the sign of 欠款额. If 欠款额 is positive, 收款额 plus 优惠额
                    // must not exceed it. If it is zero or negative, the sum must not fall below
                    // it, so -30 with -20 and -5 (sum -25) passes. A failing row aborts after the
                    // user has confirmed, and nothing is posted.
                    foreach (var item in piaoOuts)
                    {
                        if(item.欠款额>0)
                        {
                            if (item.欠款额 < (item.收款额 + item.优惠额))
                            {
                                this.Toast(item.票号 + "的收款额加优惠额的和超出欠款额");
                                return;
                            }
                        }
                        else
                        {
                            if (item.欠款额 >( item.收款额 + item.优惠额))
                            {
                                this.Toast(item.票号 + "的收款额加优惠额的和超出欠款额");
                                return;
                            }
                        }
                        // Each row's 收款额 is sent as the 付款额 for that row's 销售票ID.
                        YingShouFuPiao tmp = new YingShouFuPiao();
                        tmp.票ID = item.销售票ID;
                        tmp.付款额 = item.收款额;
                        tmp.优惠额 = item.优惠额;
                        票明细.Add(tmp);
                    }

                    // One payment line carries the whole 收款金额 and 优惠金额 under the selected method.
                    ShouFuKuan_MingXi mx = new ShouFuKuan_MingXi();
                    mx.资产分类ID = 付款方式_Now.资产分类ID;
                    mx.付款方式 = 付款方式_Now.名称;
                    mx.金额 = 收款金额;
                    mx.使用预付款 = Biz_所有业务.finance_资金管理.is顾客预收款(付款方式_Now);
                    mx.优惠额 = 优惠金额;

                    // The bill's totals repeat the totals on the payment line. Its date and both
                    // party names come from the bound properties.
                    YingShouFuKuan bill = new YingShouFuKuan();
                    bill.总金额 = 收款金额;
                    bill.优惠额 = 优惠金额;
                    bill.备注 = "";
                    bill.日期 = PiaoDate;
                    bill.收款人 = 收款人;
                    bill.付款人 = 付款人;
                    bill.Add_收付款明细(mx);
                    bill.票明细 =票明细;

                    // The receipt is posted first; the busy state is cleared only if posting
                    // succeeded, so a failed post leaves the customer busy.
                    BizResult<bool> bizresult = Biz_所有业务.finance_应收应付.顾客应收审核(Biz_操作员和权限.Instance.nowOperator.操作员ID, bill, global_Set.Instance.benJiHao);
                    // A non-empty ErrorMessage is checked first, so Result_Data is read only when
                    // no error text came back.
                    if (!string.IsNullOrEmpty(bizresult.ErrorMessage))
                    {
                        this.Toast(bizresult.ErrorMessage);
                        return;
                    }
                    if (bizresult.Result_Data == false)
                    {
                        this.Toast("审核收款失败");
                        return;
                    }

                    BizResult<bool> resultclear = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.顾客, global_Set.Instance.benJiHao);
                    if (!string.IsNullOrEmpty(resultclear.ErrorMessage))
                    {
                        this.Toast(resultclear.ErrorMessage);
                        return;
                    }
                    if (resultclear.Result_Data == false)
                    {
                        this.Toast("清除忙状态失败");
                        return;
                    }

                    // The message is sent with this view model as the sender, so only subscribers
                    // listening for this type receive it.
                    MessagingCenter.Send(this, "RefreshCustomer");

                    //清理浮层堆栈
                    await Service_界面跳转.CloseWindows();
                    await Service_界面跳转.CloseWindows();
                });
            }
        }



        /// <summary>
        /// This is the navigation payload: the customer and the outstanding rows to collect on.
        /// </summary>
        public class InitParameter
        {
            public Customer customer { get; set; }
            public IList<PiaoOutQuery> qianKuanList { get; set; }
        }
        private InitParameter _initParameter;
        public InitParameter initParameter
        {
            get { return _initParameter; }
            set {_initParameter = value; OnPropertyChanged("initParameter"); }
        }


        private bool _IsEnabled日期;
        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set { _IsEnabled日期 = value; OnPropertyChanged("IsEnabled日期"); }
        }



        private ObservableCollection<FinanceZiChan> _付款方式s;
        public ObservableCollection<FinanceZiChan> 付款方式s
        {
            get { return _付款方式s; }
            set { _付款方式s = value; OnPropertyChanged("付款方式s"); }
        }

        private FinanceZiChan _付款方式_Now;
        public FinanceZiChan 付款方式_Now
        {
            get { return _付款方式_Now; }
            set { _付款方式_Now = value; OnPropertyChanged("付款方式_Now"); }
        }


        private ObservableCollection<PiaoOutQuery> _piaoOuts;
        public ObservableCollection<PiaoOutQuery> piaoOuts
        {
            get { return _piaoOuts; }
            set { _piaoOuts = value; OnPropertyChanged("piaoOuts"); }
        }


        private DateTime _PiaoDate;
        public DateTime PiaoDate
        {
            get { return _PiaoDate; }
            set { _PiaoDate = value; OnPropertyChanged("PiaoDate"); }
        }

        private decimal _应收金额;
        public decimal 应收金额
        {
            get { return _应收金额; }
            set { _应收金额 = value; OnPropertyChanged("应收金额"); }
        }

        private decimal _收款金额;
        public decimal 收款金额
        {
            get { return _收款金额; }
            set { _收款金额 = value; OnPropertyChanged("收款金额"); }
        }

        private decimal _剩余应收;
        public decimal 剩余应收
        {
            get { return _剩余应收; }
            set { _剩余应收 = value; OnPropertyChanged("剩余应收"); }
        }

        private decimal _优惠金额;
        public decimal 优惠金额
        {
            get { return _优惠金额; }
            set { _优惠金额 = value; OnPropertyChanged("优惠金额"); }
        }

        private string _付款人;
        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value; OnPropertyChanged("付款人"); }
        }

        private string _收款人;
        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; OnPropertyChanged("收款人"); }
        }
        //交互式数据


        public override void InitializeAsync(object navigationData)
        {
            // The type must match exactly, so subclasses of InitParameter are ignored as well as
            // null.
            if (navigationData == null || !(navigationData.GetType() == typeof(InitParameter)))
            {
                return;
            }
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            initParameter = (InitParameter)navigationData;

            // The date defaults to today with the time removed. Whether the user can change it
            // depends on IsEnabled日期.
            PiaoDate = DateTime.Now.Date;
            // The prefill changes the objects passed in, and piaoOuts wraps those same objects.
            foreach (PiaoOutQuery item in initParameter.qianKuanList)
            {
                item.收款额 = item.欠款额;
                item.优惠额 = 0;
            }
            piaoOuts = new ObservableCollection<PiaoOutQuery>(initParameter.qianKuanList);

            // If this query fails, the method returns before refreshHeJi runs. The totals then
            // stay at zero and 付款方式_Now stays unset, so the command later asks for a payment
            // method.
            BizResult<IList<FinanceZiChan>> bizresultQuery = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.销售, initParameter.customer.顾客ID);
            if (!string.IsNullOrEmpty(bizresultQuery.ErrorMessage))
            {
                this.Toast(bizresultQuery.ErrorMessage);
                return;
            }
            付款方式s = new ObservableCollection<FinanceZiChan>(bizresultQuery.Result_Data);
            // With an empty list nothing is selected, and the command will stop at the
            // payment-method check.
            if (付款方式s != null && 付款方式s.Count != 0)
            {
                付款方式_Now = 付款方式s[0];
            }
            refreshHeJi();
        }
        /// <summary>
        /// Sums 欠款额, 收款额 and 优惠额 over every row, then sets 剩余应收 to 应收 minus (收款 plus 优惠). Example:
        /// rows 100/80/10 and 50/50/0 give 150, 130, 10 and 10. A row whose absolute 收款额 exceeds
        /// its absolute 欠款额 has its 收款额 zeroed, and the method returns with the old totals left in
        /// place.
        /// </summary>
        public void refreshHeJi()
        {
            decimal 应收 = 0;
            decimal 收款 = 0;
            decimal 优惠 = 0;
            decimal 剩余应收 = 0;
            foreach (var item in piaoOuts)
            {
                if (Math.Abs(item.收款额) > Math.Abs(item.欠款额))
                {
                    item.收款额 = 0;
                    this.Toast("收款额输入不正确");
                    return;
                }
                应收 += item.欠款额;
                收款 += item.收款额;
                优惠 += item.优惠额;
            }
            剩余应收 = 应收 - (收款 + 优惠);

            this.应收金额 = 应收;
            this.收款金额 = 收款;
            this.优惠金额 = 优惠;
            this.剩余应收 = 剩余应收;
        }
        /// <summary>
        /// 关闭页面,如果没有特殊改变,这个方法都不需要动
        /// 页面关闭以后,绑定的数据区域都跟消失,所以不要在核心数据变动的时候停留
        /// 处理过此方法以后,viewModel页面关闭的时候会自动调用此方法
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // Only passes the call to the base class.
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// 当title右侧菜单按钮按下的时候,会被触发,重写此方法
        /// 按下菜单按钮后,需要弹出的菜单选项
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            // Adds no menu items of its own and passes the call to the base class.
            base.OnEvent_请求弹出菜单列表();
        }

    }

}
