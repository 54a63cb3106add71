/*
 * Holds a customer advance-receipt form. InitializeAsync takes a CustomerQuery as navigation data.
 * It sets the date to today and enables date editing only if the operator has that right. It then
 * loads the payment methods for that customer and selects the first one. ShouKuan_Command checks
 * the input, asks for confirmation and builds a 审核收付款 record. It sends the record through
 * MessagingCenter and then closes the window. OnEvent_关闭页 clears this machine's customer busy
 * state before the base close handler runs.
 */
using Business;
using Frame;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class YuShou_ShouKuanViewModel : ViewModelBase
    {
        /// <summary>
        /// The getter builds a new Command every time it is read, so each binding gets its own
        /// instance.
        /// </summary>
        public ICommand ShouKuan_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // Checks run in this order: customer, then method, then amount. The first
                    // failure shows a toast and stops. Only a zero amount is rejected, so a
                    // negative amount passes.
                    if (customer == null)
                    {
                        Toast("顾客为空，不能审核"); return;
                    }
                    if (收款方式_Now == null)
                    {
                        Toast("请选择收款方式");
                        return;
                    }
                    if(收款金额 == 0)
                    {
                        Toast("收款金额不能为零");
                        return;
                    }
                    var b = await ShowConfirmAsync("确定收款吗?", "提示", "确定", "取消");
                    if (!b) return;

                    审核收付款 e = new 审核收付款();
                    e.顾客或供应商ID = customer.顾客ID;
                    e.资产分类ID = 收款方式_Now.资产分类ID;
                    e.付款方式 = 收款方式_Now.名称;
                    // Advance payment is always off and the discount is always zero. The other
                    // fields are copied from the form properties as they are.
                    e.使用预付款 = false;
                    e.顾客或供应商 = this.customer.顾客名称;
                    e.金额 = 收款金额;
                    e.优惠额 = 0;
                    e.付款人 = 付款人;
                    e.收款人 = 收款人;
                    e.备注 = 备注;
                    e.日期 = 日期;

                    // The record is not saved here. It goes to any subscriber registered for
                    // "GuKeYuShouShenHe" with this sender type, and the window closes only after
                    // the send.
                    MessagingCenter.Send(this, "GuKeYuShouShenHe", e);
                    await Frame.Service_界面跳转.CloseWindows();
                });
            }
        }
        private ObservableCollection<Business.FinanceZiChan> _收款方式s; 
        public ObservableCollection<Business.FinanceZiChan> 收款方式s { get { return _收款方式s; } set { _收款方式s = value; OnPropertyChanged("收款方式s"); } }
        private Business.FinanceZiChan _收款方式_Now;
        public Business.FinanceZiChan 收款方式_Now
        { get { return _收款方式_Now; } set { _收款方式_Now = value; OnPropertyChanged("收款方式_Now"); } }

        private DateTime _日期;
        public DateTime 日期
        { get { return _日期; } set { _日期 = value; OnPropertyChanged("日期"); } }
        private bool _IsEnabled日期;
        public bool IsEnabled日期
        { get { return _IsEnabled日期; } set { _IsEnabled日期 = value; OnPropertyChanged("IsEnabled日期"); } }

        public decimal _收款金额;
        public decimal 收款金额
        { get { return _收款金额; } set { _收款金额 = value; OnPropertyChanged("收款金额"); } }

        public string _收款人;
        public string 收款人
        { get { return _收款人; } set { _收款人 = value; OnPropertyChanged("收款人"); } }
        public string _付款人;
        public string 付款人
        { get { return _付款人; } set { _付款人 = value; OnPropertyChanged("付款人"); } }
        public string _备注;
        public string 备注
        { get { return _备注; } set { _备注 = value; OnPropertyChanged("备注"); } }

        public Business.CustomerQuery _customer;
        public Business.CustomerQuery customer
        {
            get { return _customer; }
            set
            {
                _customer = value;
                OnPropertyChanged("customer");
            }
        }
        public override void InitializeAsync(object navigationData)
        {
            日期 = DateTime.Now.Date;
            IsEnabled日期 = Business.Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();

            // This is an exact type match, so a subclass of CustomerQuery, null or any other type
            // leaves customer null. The command will then refuse to run.
            if (navigationData != null && navigationData.GetType() == typeof(CustomerQuery))
            {
                customer = (CustomerQuery)navigationData;

                var b = Business.Biz_所有业务.finance_资金管理.Query_收款方式(Business.ShouKuanType.顾客, customer.顾客ID);
                // On an error the list and the selection stay unset, so the command toasts until a
                // method is chosen.
                if (!string.IsNullOrEmpty(b.ErrorMessage))
                {
                    Toast(b.ErrorMessage);
                    return;
                }
                收款方式s = new ObservableCollection<FinanceZiChan>(b.Result_Data);
                // An empty result leaves nothing selected.
                if (收款方式s != null && 收款方式s.Count > 0)
                {
                    收款方式_Now = 收款方式s[0];
                }
            }
        }

        public override bool OnEvent_关闭页()
        {
            // If the call reports an error or a false result, the method shows a toast and returns
            // false without calling the base handler.
            var b2 = Business.Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.顾客, Frame.global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(b2.ErrorMessage))
            {
                Toast(b2.ErrorMessage);
                return false;
            }
            if (!b2.Result_Data)
            {
                Toast("取消忙状态 失败");
                return false;
            }

            return base.OnEvent_关闭页();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }
    }
}
