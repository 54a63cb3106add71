/*
 * Drives the payment step of a sales-return document: the caller passes a 收付款_窗口传参 holding one
 * ticket, and the screen collects the amount, discount and payment method before approval.
 * InitializeAsync resets every field, subscribes to "ConfirmYouHui" discount replies and loads
 * payment methods for the related customer. refresh_找零或欠款 keeps the entered amount non-positive
 * and derives the remaining balance from the total due, the discount and that amount.
 * AuditPiao_Command runs the customer and amount checks, asks for confirmation, builds a
 * Sale_ShouKuan and sends it on the "AuditPiaoOutTuiHuo" message before closing the window.
 * Closing the page removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class PayOutLibTuiHuoViewModel : ViewModelBase
    {
        private 收付款_窗口传参 _收付款窗口传参;
        private decimal _收款金额;

        private decimal _优惠额;

        private ObservableCollection<FinanceZiChan> _付款方式;

        private FinanceZiChan _Now付款方式;

        private string _lb_找零或欠款额;
        private decimal _找零或欠款额;
        private string _收款人;
        private string _付款人;
        private string _备注;
        private string _ErrorMessage;
        /// <summary>
        /// Each read of the property builds a new Command, and every early return inside it aborts
        /// the approval with only a toast.
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async delegate (object info)
                  {
                      // Recomputes the balance first, so every check below sees the amount and
                      // balance derived from the current input.
                      refresh_找零或欠款();
                      if (收款金额 > 0)
                      {
                          Toast("收款金额不允许为正数");
                          return;
                      }

                      if (Now付款方式 == null)
                      {
                          Toast("请选择收款方式");
                          return;
                      }

                      // Compares absolute values, so the limit holds whichever sign the total due
                      // carries.
                      if (Math.Abs(优惠额) > Math.Abs(收付款窗口传参.总应收付金额))
                      {
                          Toast("优惠额不能大于应付金额");
                          return;
                      }

                      BizResult<CustomerAndCustomerType> customerResult = Biz_所有业务.doc_顾客.Query_顾客(收付款窗口传参.关联单位ID);
                      if (!string.IsNullOrEmpty(customerResult.ErrorMessage))
                      {
                          Toast(customerResult.ErrorMessage);
                          return;
                      }

                      // A non-zero balance counts as debt: the customer must allow credit, and a
                      // limit of 0 skips both limit checks.
                      if (找零或欠款额 != 0)
                      {
                          if (customerResult.Result_Data.customer.是否允许欠款==0)
                          {
                              Toast("该顾客不允许欠款");
                              return;
                          }

                          if (customerResult.Result_Data.customer.欠款限额 != 0)
                          {
                              if (找零或欠款额 != 0 && 找零或欠款额> customerResult.Result_Data.customer.欠款限额)
                              {
                                  Toast("顾客欠款限额不足");
                                  return;
                              }

                              // The new balance plus the customer's existing receivable must stay
                              // within the limit; with limit 500, receivable 450 and balance 80,
                              // 530 exceeds 500 and approval stops.
                              if (找零或欠款额 != 0 && 找零或欠款额 + customerResult.Result_Data.customer.应收额 >customerResult.Result_Data.customer.欠款限额) 
                              {
                                  Toast("顾客欠款将超过顾客的欠款限额");
                                  return;
                              }

                          }
                      }

                      if (customerResult.Result_Data.customer.是否默认顾客 == 1)
                      {
                            //如果默认顾客并不允许使用预收款的方式
                            if (Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式))
                          {
                              Toast("默认顾客不允许使用预收款");
                              return;
                          }
                      }

                      // Any positive balance is rejected, so only a zero or negative balance
                      // reaches the confirmation dialog.
                      if (找零或欠款额 > 0)
                      {
                          Toast("收款金额和优惠额的总和不能小于应收额");
                          return;
                      }

                      // For the prepaid method, the amount is compared against the customer's
                      // prepaid balance before anything is built.
                      if (Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式))
                      {
                            //如果是预收款,要判断顾客的预付款是否没有足够的余额了.
                            if (收款金额 > customerResult.Result_Data.customer.预收款)
                          {
                              Toast("顾客预付款余额不足");
                              return;
                          }
                      }

                      // Cancelling here returns with no state changed and nothing sent.
                      if (!await ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消"))
                      {
                          return;
                      }
                      // Null text fields become empty strings; 总金额 starts at 0 and is summed from
                      // the detail lines below.
                      var newMoney = new Sale_ShouKuan
                        {
                            欠款额 = 找零或欠款额,
                            付款人 = string.IsNullOrEmpty(付款人) ? "" : 付款人,
                            备注 = string.IsNullOrEmpty(备注) ? "" : 备注,
                            收款人 = string.IsNullOrEmpty(收款人) ? "" : 收款人,
                            优惠额 = 优惠额,
                            收银 = 收款金额,
                            总金额 = 0,
                            应收金额 = 收付款窗口传参.总应收付金额,
                            日期 = DateTime.Now.Date
                        };

                      // Exactly one detail line is built, taken from the selected payment method,
                      // the discount and the amount.
                      List<ShouFuKuan_MingXi> 明细 = new List<ShouFuKuan_MingXi>();
                      ShouFuKuan_MingXi 明细1 = new ShouFuKuan_MingXi()
                        {
                            使用预付款 = Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式),
                            资产分类ID = Now付款方式.资产分类ID,
                            付款方式 = Now付款方式.名称,
                            优惠额 = 优惠额,
                            金额 = 收款金额
                        };

                      明细.Add(明细1);

                      newMoney.收款明细 = 明细.ToArray();

                      foreach (var item in 明细)
                      {
                          newMoney.总金额 += item.金额;
                      }
                      //线前端检测金额
                      var resultCheck = newMoney.CheckMoney(PiaoOut_XiaoShouFangShi.替换网店展示);
                      if (!string.IsNullOrEmpty(resultCheck.ErrorMessage))
                      {
                          Toast(resultCheck.ErrorMessage);
                          return;
                      }

                      // Subscribers to "AuditPiaoOutTuiHuo" receive the finished document with
                      // this view model as sender; the window closes only after the send.
                      MessagingCenter.Send(this, "AuditPiaoOutTuiHuo", newMoney);
                      await Service_界面跳转.CloseWindows();

                  });
            }
        }

        public ICommand ChangeYouHui_Command
        {
            get
            {
                return new Command(async delegate (object info)
                {
                    // Opens the discount dialog; its answer comes back through the "ConfirmYouHui"
                    // subscription made in 注册事件, not through this await.
                    await Service_界面跳转.ShowDialog(TitleView, new DiaLogEntry("ConfirmYouHui", "销售退货"));
                });

            }
        }

        /// <summary>
        /// Recomputes the balance whenever the amount text changes, which also flips a positive
        /// entry to negative.
        /// </summary>
        public ICommand 收款金额_TextChanged_Command => new Command(async delegate (object obj)
        {

            refresh_找零或欠款();
        });




        public 收付款_窗口传参 收付款窗口传参
        {
            get
            {
                return _收付款窗口传参;
            }
            set
            {
                _收付款窗口传参 = value;
                OnPropertyChanged("收付款窗口传参");
            }
        }

        public decimal 收款金额
        {
            get
            {
                return _收款金额;
            }
            set
            {
                _收款金额 = value;
                OnPropertyChanged("收款金额");
            }
        }

        public decimal 优惠额
        {
            get
            {
                return _优惠额;
            }
            set
            {
                _优惠额 = value;
                OnPropertyChanged("优惠额");
            }
        }

        public ObservableCollection<FinanceZiChan> 付款方式
        {
            get
            {
                return _付款方式;
            }
            set
            {
                _付款方式 = value;
                OnPropertyChanged("付款方式");
            }
        }

        public FinanceZiChan Now付款方式
        {
            get
            {
                return _Now付款方式;
            }
            set
            {
                _Now付款方式 = value;
                OnPropertyChanged("Now付款方式");
            }
        }

        public string lb_找零或欠款额
        {
            get
            {
                return _lb_找零或欠款额;
            }
            set
            {
                _lb_找零或欠款额 = value;
                OnPropertyChanged("lb_找零或欠款额");
            }
        }

        public decimal 找零或欠款额
        {
            get
            {
                return _找零或欠款额;
            }
            set
            {
                _找零或欠款额 = value;
                OnPropertyChanged("找零或欠款额");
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
                OnPropertyChanged("收款人");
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
                OnPropertyChanged("付款人");
            }
        }

        public string 备注
        {
            get
            {
                return _备注;
            }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Clears every field before reading the navigation data, so a reused view model starts
        /// empty and the balance label reads "欠款".
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {

            收付款窗口传参 = null;
            收款金额 = decimal.Zero;
            优惠额 = decimal.Zero;

            付款方式 = null;

            Now付款方式 = null;

            lb_找零或欠款额 = "欠款";
            找零或欠款额 = decimal.Zero;
            收款人 = "";
            付款人 = "";
            备注 = "";
            注册事件();
            // Needs the exact type; other data leaves the screen reset with no payment methods
            // loaded.
            if (navigationData != null && navigationData.GetType() == typeof(收付款_窗口传参))
            {

                收付款窗口传参 = (收付款_窗口传参)navigationData;

                // Only a single ticket is accepted; any other count shows an error and leaves the
                // fields cleared.
                if (收付款窗口传参.Get_票数量() == 1)
                {
                    Initia_Data();
                }
                else
                {
                    Toast("传入参数错误");
                }
            }



        }

        /// <summary>
        /// Loads the payment methods allowed for this customer, selects the first one, and fills
        /// the amount with the total due.
        /// </summary>
        private async void Initia_Data()
        {
            //默认应收额
            BizResult<IList<FinanceZiChan>> result = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.Sale_XiaoShouShouKuan, 收付款窗口传参.关联单位ID);

            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }

            付款方式 = new ObservableCollection<FinanceZiChan>(new List<FinanceZiChan>(result.Result_Data));

            if (付款方式 != null && 付款方式.Count > 0)
            {
                //当前付款方式
                Now付款方式 = 付款方式[0];
            }
            // Sets the amount without calling refresh_找零或欠款, so the balance stays at its reset
            // value of 0 until the next refresh.
            收款金额 = 收付款窗口传参.总应收付金额;

        }

        /// <summary>
        /// Removes the discount subscription before the base close logic runs, so later dialog
        /// replies no longer reach this page.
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
            // Replies from the discount dialog set ErrorMessage instead of showing a toast, and
            // leave the amount and discount unchanged when invalid.
            MessagingCenter.Subscribe<DiaLogEntry, string>(this, "ConfirmYouHui", async (sender, arg) => {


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

                decimal inputYouHui = Biz_所有业务.util_基本数据.decimal_from_obj(arg);

                // The same absolute-value limit as in the approval command, checked here so an
                // invalid discount is never stored.
                if (Math.Abs(inputYouHui) > Math.Abs(收付款窗口传参.总应收付金额))
                {
                    ErrorMessage = "优惠额" + inputYouHui.ToString() + "错误,不能大于应付金额";
                    return;
                }

                ErrorMessage = "";

                // The amount is whatever remains after the discount; with total -100 and discount
                // -10, the amount becomes -90 and the balance works out to 0.
                收款金额 = 收付款窗口传参.总应收付金额 - inputYouHui;
                优惠额 = inputYouHui;
                refresh_找零或欠款();

            });
        }
        /// <summary>
        /// The balance equals the total due minus discount and amount, and it is the only value the
        /// approval checks treat as debt.
        /// </summary>
        private void refresh_找零或欠款()
        {
           
            // A positive entry is negated, so after this method the amount is never greater than
            // 0.
            if (收款金额 >0 )
            {
                //现金支付为负数
                收款金额 *= -1;

            }
            // With total -100, discount 0 and an entered 80 (turned into -80), the balance is -100
            // - (0 - 80) = -20.
            找零或欠款额= 收付款窗口传参.总应收付金额 - (优惠额 + 收款金额) ;

        }
    }
}
