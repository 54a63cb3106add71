/*
 * Drives a payment collection screen for a single ticket. It takes a 收付款_窗口传参 as navigation data,
 * loads the allowed payment methods and preselects the customer's default one. It keeps the
 * change-or-debt amount in step with the received amount and the discount. A discount is chosen in
 * a dialog whose reply arrives through a MessagingCenter subscription, made in InitializeAsync and
 * removed when the page closes. Auditing reads the customer again, runs the business checks, asks
 * for confirmation, builds a Sale_ShouKuan, sends it as "AuditPiaoOut" and then closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class PayOutLibViewModel : ViewModelBase
    {
        #region Property
        /// <summary>
        /// Each read of this property builds a new command. It recomputes change or debt first, so
        /// every later check sees figures that match the current inputs. Any failed check shows a
        /// toast and stops without sending anything.
        /// </summary>
        public ICommand AuditPiao_Command => new Xamarin.Forms.Command<object>(async (info) =>
        {
            refresh_找零或欠款();
            if (this.收款金额 < 0)
            {
                this.Toast("收款金额不允许为负数");
                return;
            }
            if (this.Now付款方式 == null)
            {
                this.Toast("请选择收款方式");
                return;
            }
            // Compares absolute values, so the check still holds when the amount due is negative.
            if (System.Math.Abs(this.优惠额) > System.Math.Abs(this.收付款窗口传参.总应收付金额))
            {
                this.Toast("优惠额不能大于应付金额");
                return;
            }
            // Change is allowed only for cash. A zero difference passes with any method, because
            // the amounts then match exactly.
            if (is找零() && !Biz_所有业务.finance_资金管理.is现金(this.Now付款方式) && this.找零或欠款额 != 0)
            {
                this.Toast("非现金付款方式不允许找零");
                return;
            }
            // A zero 销售优惠限额 on the operator means no cap, because the comparison is then skipped.
            if (this.优惠额 != 0 && Biz_操作员和权限.Instance.nowOperator.销售优惠限额 != 0 && this.优惠额 > Biz_操作员和权限.Instance.nowOperator.销售优惠限额)
            {
                this.Toast("超出操作员抹零限额");
                return;
            }
            // The customer is queried again here instead of reusing the initialisation result, so
            // limits and balances are current at the moment of auditing.
            BizResult<CustomerAndCustomerType> result = Biz_所有业务.doc_顾客.Query_顾客(this.收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data.customer.是否默认顾客 == 1)
            {
                if (Biz_所有业务.finance_资金管理.is顾客预收款(this.Now付款方式))
                {
                    this.Toast("默认顾客不允许使用预收款");
                    return;
                }
            }
            // Debt case: received amount plus discount falls short of the amount due.
            if (!is找零())
            {
                if (result.Result_Data.customer.是否允许欠款 == 0)
                {
                    this.Toast("该顾客不允许欠款");
                    return;
                }
                // A zero 欠款限额 skips both limit checks. The second check adds the existing 应收额. For
                // example, a limit of 500 with 450 already owed and 80 of new debt gives 530,
                // which is refused even though 80 alone fits.
                if (result.Result_Data.customer.欠款限额 != 0)
                {
                    if (this.找零或欠款额 != 0 && this.找零或欠款额 > result.Result_Data.customer.欠款限额)
                    {
                        this.Toast("顾客欠款限额不足");
                        return;
                    }
                    if (this.找零或欠款额 != 0 && this.找零或欠款额 + result.Result_Data.customer.应收额 > result.Result_Data.customer.欠款限额)
                    {
                        this.Toast("顾客欠款将超过顾客的欠款限额");
                        return;
                    }
                }
            }
            // Paying from 预收款 needs the customer's balance to cover the whole received amount.
            if (Biz_所有业务.finance_资金管理.is顾客预收款(this.Now付款方式) && this.收款金额 > result.Result_Data.customer.预收款)
            {
                this.Toast("顾客预付款余额不足");
                return;
            }
            // Confirmation comes after all the checks, so the user is asked only about a
            // collection that passed them.
            if (!await ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消"))
            {
                return;
            }
            // Exactly one of 找零 and 欠款额 is filled, chosen by the same test that set the label.
            Sale_ShouKuan tempOut = new Sale_ShouKuan();
            if (is找零())
            {
                tempOut.找零 = this.找零或欠款额;
            }
            else
            {
                tempOut.欠款额 = this.找零或欠款额;
            }
            ((ShouFuKuan)tempOut).付款人 = string.IsNullOrEmpty(this.付款人) ? "" : this.付款人;
            ((ShouFuKuan)tempOut).备注 = string.IsNullOrEmpty(this.备注) ? "" : this.备注;
            ((ShouFuKuan)tempOut).收款人 = string.IsNullOrEmpty(this.收款人) ? "" : this.收款人;
            ((ShouFuKuan)tempOut).优惠额 = this.优惠额;
            ((ShouFuKuan)tempOut).总金额 = 0;
            tempOut.收银 = this.收款金额;
            tempOut.应收金额 = this.收付款窗口传参.总应收付金额;
            ((ShouFuKuan)tempOut).日期 = System.DateTime.Now.Date;
            // 收款明细 starts empty. When the method is customer debt no line is added, and 总金额 stays
            // 0.
            System.Collections.Generic.List<ShouFuKuan_MingXi> mingXi = new System.Collections.Generic.List<ShouFuKuan_MingXi>();
            ((ShouFuKuan)tempOut).收款明细 = new System.Collections.Generic.List<ShouFuKuan_MingXi>();
            if (!Biz_所有业务.finance_资金管理.is顾客欠款(this.Now付款方式))
            {
                ShouFuKuan_MingXi mx1 = new ShouFuKuan_MingXi();
                mx1.使用预付款 = Biz_所有业务.finance_资金管理.is顾客预收款(this.Now付款方式);
                mx1.资产分类ID = this.Now付款方式.资产分类ID;
                mx1.付款方式 = this.Now付款方式.名称;
                mx1.优惠额 = this.优惠额;
                // The line amount is the part that settles the bill, not counting change. With 100
                // due and 5 off, receiving 120 gives 100-5=95. Receiving 90 leaves 5 of debt and
                // gives 100-5-5=90. Receiving exactly 95 gives zero change and 95.
                if (this.收款金额 + this.优惠额 > this.收付款窗口传参.总应收付金额)
                {
                    mx1.金额 = this.收付款窗口传参.总应收付金额 - this.优惠额;
                }
                else
                {
                    mx1.金额 = this.收付款窗口传参.总应收付金额 - this.优惠额 - this.找零或欠款额;
                }
                mingXi.Add(mx1);
                ((ShouFuKuan)tempOut).收款明细 = mingXi.ToArray();
            }
            foreach (ShouFuKuan_MingXi item in mingXi)
            {
                ((ShouFuKuan)tempOut).总金额 += item.金额;
            }
            // Runs the business-level money check for the 缴款 mode. Any error it returns blocks the
            // send.
            BizResult<bool> reCheck = tempOut.CheckMoney(PiaoOut_XiaoShouFangShi.缴款);
            if (!string.IsNullOrEmpty(reCheck.ErrorMessage))
            {
                this.Toast(reCheck.ErrorMessage);
                return;
            }
            // The "AuditPiaoOut" subscriber receives the built receipt. The window closes only
            // after the send.
            MessagingCenter.Send(this, "AuditPiaoOut", tempOut);
            this.ClosingWindows_Command.Execute(null);
        });
        /// <summary>
        /// Only opens the dialog with the current discount as text. The chosen value comes back
        /// through the "ConfirmYouHui" subscription.
        /// </summary>
        public ICommand ChangeYouHui_Command => new Xamarin.Forms.Command<object>(async (info) =>
        {
            await Service_界面跳转.ShowDialog(this.TitleView, new DiaLogEntry("ConfirmYouHui", 优惠额.ToString()));
        });
        /// <summary>
        /// Keeps the label and the change-or-debt amount current while the received amount is
        /// edited.
        /// </summary>
        public ICommand 收款金额_TextChanged_Command => new Xamarin.Forms.Command<object>(async (obj) =>
        {
            refresh_找零或欠款();
        });
        /// <summary>
        /// Caller's parameters, set by InitializeAsync. The checks and calculations read its 总应收付金额
        /// and 关联单位ID.
        /// </summary>
        private Business.收付款_窗口传参 _收付款窗口传参 = null;
        public Business.收付款_窗口传参 收付款窗口传参
        {
            get { return _收付款窗口传参; }
            set { _收付款窗口传参 = value; this.OnPropertyChanged("收付款窗口传参"); }
        }

        private string _ErrorMessage = null;
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; this.OnPropertyChanged("ErrorMessage"); }
        }


        private decimal _收款金额 = 0;
        public decimal 收款金额
        {
            get { return _收款金额; }
            set { _收款金额 = value; this.OnPropertyChanged("收款金额"); }
        }

        private decimal _优惠额 = 0;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; this.OnPropertyChanged("优惠额"); }
        }


        private ObservableCollection<Business.FinanceZiChan> _付款方式 = null;
        public ObservableCollection<Business.FinanceZiChan> 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; this.OnPropertyChanged("付款方式"); }
        }

        private Business.FinanceZiChan _Now付款方式 = null;
        public Business.FinanceZiChan Now付款方式
        {
            get { return _Now付款方式; }
            set { _Now付款方式 = value; this.OnPropertyChanged("Now付款方式"); }
        }

        /// <summary>
        /// Label text shown beside 找零或欠款额, switched between change and debt by refresh_找零或欠款.
        /// </summary>
        private string _lb_找零或欠款额;
        public string lb_找零或欠款额
        {
            get { return _lb_找零或欠款额; }
            set { _lb_找零或欠款额 = value; this.OnPropertyChanged("lb_找零或欠款额"); }
        }

        /// <summary>
        /// Kept non-negative by refresh_找零或欠款. Whether it means change or debt is decided by is找零.
        /// </summary>
        private decimal _找零或欠款额;
        public decimal 找零或欠款额
        {
            get { return _找零或欠款额; }
            set { _找零或欠款额 = value; this.OnPropertyChanged("找零或欠款额"); }
        }

        private string _收款人;
        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; this.OnPropertyChanged("收款人"); }
        }
        private string _付款人;
        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value; this.OnPropertyChanged("付款人"); }
        }
        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; this.OnPropertyChanged("备注"); }
        }
        #endregion

        #region Method


        /// <summary>
        /// Resets every field first, so no figures remain from an earlier use, then subscribes
        /// before loading. Data is loaded only for a 收付款_窗口传参 that covers exactly one ticket. Any
        /// other count leaves the method list null and shows a toast, and other navigation data
        /// types are ignored without a message.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            收付款窗口传参 = null;
            this.收款金额 = 0;
            this.优惠额 = 0;
            this.付款方式 = null;
            this.Now付款方式 = null;
            lb_找零或欠款额 = "找零";
            this.找零或欠款额 = 0;
            this.收款人 = "";
            this.付款人 = "";
            this.备注 = "";
            注册事件();
            if (navigationData != null && navigationData.GetType() == typeof(Business.收付款_窗口传参))
            {
                收付款窗口传参 = (Business.收付款_窗口传参)navigationData;
                if (收付款窗口传参.Get_票数量() == 1)
                {
                    Initia_Data();
                }
                else
                {
                    this.Toast("传入参数错误");
                }
            }
        }
        private async void Initia_Data()
        {
            ErrorMessage = "";
            // Payment methods are limited to the 收付款 kind for this unit. On error the list stays
            // null and no method is chosen.
            BizResult<System.Collections.Generic.IList<Business.FinanceZiChan>> resultPayMfin = Biz_所有业务.finance_资金管理.Query_收款方式(Business.ShouKuanType.收付款, this.收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(resultPayMfin.ErrorMessage))
            {
                this.Toast(resultPayMfin.ErrorMessage);
                return;
            }
            this.付款方式 = new System.Collections.ObjectModel.ObservableCollection<Business.FinanceZiChan>(resultPayMfin.Result_Data);

            if (this.付款方式 != null && this.付款方式.Count != 0)
            {
                this.Now付款方式 = this.付款方式[0];
            }
            // Starting with the full amount due makes change and debt both zero, which matches the
            // reset label and amount.
            this.收款金额 = this.收付款窗口传参.总应收付金额;


            BizResult<Business.CustomerAndCustomerType> reQuery = Biz_所有业务.doc_顾客.Query_顾客(this.收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(reQuery.ErrorMessage))
            {
                this.Toast(reQuery.ErrorMessage);
                return;
            }
            if (reQuery.Result_Data != null && reQuery.Result_Data.customer != null)
            {
                // The customer's 默认资产分类ID replaces the first-item default only when it matches a
                // loaded method.
                Business.FinanceZiChan finance = Biz_所有业务.finance_资金管理.get_资产分类_By_资产分类ID(this.付款方式, reQuery.Result_Data.customer.默认资产分类ID);
                if (finance != null)
                {
                    this.Now付款方式 = finance;
                }
            }
        }

        /// <summary>
        /// Removes the discount subscription before the base close handling, so a closed page no
        /// longer reacts to dialog replies.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            注销订阅();
            return base.OnEvent_关闭页();
        }
        private async void 注销订阅()
        {
            MessagingCenter.Unsubscribe<DiaLogEntry, string>(this, "ConfirmYouHui");
        }

        private async void 注册事件()
        {
            // Each failure sets ErrorMessage instead of showing a toast, and leaves the current
            // amounts unchanged.
            MessagingCenter.Subscribe<DiaLogEntry, string>(this, "ConfirmYouHui", async (sender, arg) =>
              {
                  if (arg == null || string.IsNullOrEmpty(arg.ToString()))
                  {
                      ErrorMessage = "请传入正确的金额";
                      return;
                  }
                  if (!Biz_所有业务.util_基本数据.IsNumber(arg.ToString()))
                  {
                      ErrorMessage = "请传入正确的数字";
                      return;
                  }
                  decimal discount = Biz_所有业务.util_基本数据.decimal_from_obj(arg);
                  // Only an upper bound is checked here; the audit command later compares absolute
                  // values.
                  if (discount > this.收付款窗口传参.总应收付金额)
                  {
                      ErrorMessage = "优惠额" + discount.ToString() + "错误,不能大于应付金额";
                      return;
                  }
                  ErrorMessage = "";
                  // The received amount is lowered by the discount. For example, 100 due with 8
                  // off gives 92, so the refresh that follows shows zero change.
                  this.收款金额 = this.收付款窗口传参.总应收付金额 - discount;
                  this.优惠额 = discount;
                  refresh_找零或欠款();
              });
        }
        /// <summary>
        /// Both branches give a non-negative amount. With 100 due and 5 off, receiving 90 gives
        /// debt 5 and receiving 110 gives change 10. Receiving 95 falls in the change branch with
        /// 0.
        /// </summary>
        private void refresh_找零或欠款()
        {
            if (this.优惠额 + this.收款金额 < this.收付款窗口传参.总应收付金额)
            {
                this.lb_找零或欠款额 = "欠款：";
                this.找零或欠款额 = this.收付款窗口传参.总应收付金额 - this.优惠额 - this.收款金额;
            }
            else
            {
                this.lb_找零或欠款额 = "找零：";
                this.找零或欠款额 = this.收款金额 + this.优惠额 - this.收付款窗口传参.总应收付金额;
            }
        }

        /// <summary>
        /// Uses the same condition as refresh_找零或欠款, so an exact settlement counts as change, not
        /// debt.
        /// </summary>
        private bool is找零()
        {
            if (this.优惠额 + this.收款金额 < this.收付款窗口传参.总应收付金额)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
}
