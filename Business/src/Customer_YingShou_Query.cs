/*
 * Holds one row for display as a bindable object. Each public property wraps a private field, and
 * its setter first stores the value and then calls OnPropertyChanged with the property's own name,
 * so any view bound to that property re-reads it. Nothing is computed, validated or compared with
 * the old value here, and whatever code fills an instance decides every value.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    //该类只是定义显示的内容
    public class Customer_YingShou_Query : BindableObject
    {
        private string _顾客;
        private int _付款记录ID;
        private int _单位ID;
        private string _收款或付款;
        private string _来源;
        private string _单据号;
        /// <summary>
        /// Unset DateTime fields stay at DateTime.MinValue, so a row never given a 日期 reads back as
        /// that value rather than an empty one.
        /// </summary>
        private DateTime _日期;
        private decimal _金额;
        private decimal _优惠额;
        private string _付款方式;
        private string _付款人;
        private string _收款人;
        private string _操作员;
        /// <summary>
        /// 已红冲 is an int while 是否已作废 below is a string, so these two flag-like fields are read and
        /// compared in different ways.
        /// </summary>
        private int _已红冲;
        private string _备注;
        private string _作废人员;
        /// <summary>
        /// 作废时间 also defaults to DateTime.MinValue when it is never assigned.
        /// </summary>
        private DateTime _作废时间;
        private string _记录来源;
        private string _是否已作废;

        /// <summary>
        /// The setter raises OnPropertyChanged even when the new value equals the old one, so
        /// repeated assignments still refresh bound views; every property in this class behaves the
        /// same way.
        /// </summary>
        public string 顾客
        {
            get { return _顾客; }
            set
            {
                _顾客 = value;
                // The string must match the property name exactly: a mismatch would leave bindings
                // on 顾客 unrefreshed, and the compiler does not catch it.
                OnPropertyChanged("顾客");
            }
        }

        public int 付款记录ID
        {
            get { return _付款记录ID; }
            set
            {
                _付款记录ID = value;
                OnPropertyChanged("付款记录ID");
            }
        }

        public int 单位ID
        {
            get { return _单位ID; }
            set
            {
                _单位ID = value;
                OnPropertyChanged("单位ID");
            }
        }

        public string 收款或付款
        {
            get { return _收款或付款; }
            set
            {
                _收款或付款 = value;
                OnPropertyChanged("收款或付款");
            }
        }

        public string 来源
        {
            get { return _来源; }
            set
            {
                _来源 = value;
                OnPropertyChanged("来源");
            }
        }

        public string 单据号
        {
            get { return _单据号; }
            set
            {
                _单据号 = value;
                OnPropertyChanged("单据号");
            }
        }

        public DateTime 日期
        {
            get { return _日期; }
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
        }

        /// <summary>
        /// 金额 and 优惠额 are stored as given, with no sign or range check, and neither is derived from
        /// the other.
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set
            {
                _金额 = value;
                OnPropertyChanged("金额");
            }
        }

        public decimal 优惠额
        {
            get { return _优惠额; }
            set
            {
                _优惠额 = value;
                OnPropertyChanged("优惠额");
            }
        }

        public string 付款方式
        {
            get { return _付款方式; }
            set
            {
                _付款方式 = value;
                OnPropertyChanged("付款方式");
            }
        }

        public string 付款人
        {
            get { return _付款人; }
            set
            {
                _付款人 = value;
                OnPropertyChanged("付款人");
            }
        }

        public string 收款人
        {
            get { return _收款人; }
            set
            {
                _收款人 = value;
                OnPropertyChanged("收款人");
            }
        }

        public string 操作员
        {
            get { return _操作员; }
            set
            {
                _操作员 = value;
                OnPropertyChanged("操作员");
            }
        }

        public int 已红冲
        {
            get { return _已红冲; }
            set
            {
                _已红冲 = value;
                OnPropertyChanged("已红冲");
            }
        }

        public string 备注
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }

        public string 作废人员
        {
            get { return _作废人员; }
            set
            {
                _作废人员 = value;
                OnPropertyChanged("作废人员");
            }
        }

        public DateTime 作废时间
        {
            get { return _作废时间; }
            set
            {
                _作废时间 = value;
                OnPropertyChanged("作废时间");
            }
        }

        public string 记录来源
        {
            get { return _记录来源; }
            set
            {
                _记录来源 = value;
                OnPropertyChanged("记录来源");
            }
        }

        /// <summary>
        /// 是否已作废 has no link to 作废人员 or 作废时间, so setting one neither changes nor notifies the
        /// others.
        /// </summary>
        public string 是否已作废
        {
            get { return _是否已作废; }
            set
            {
                _是否已作废 = value;
                OnPropertyChanged("是否已作废");
            }
        }
    }
}
