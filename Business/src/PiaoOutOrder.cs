/*
 * Holds one order header as a bindable object. Each property writes its private backing field and
 * then raises a change notification under its own name, so bound views refresh after every
 * assignment. The setters make no validation or equality check, so assigning the same value again
 * still notifies. The property set overlaps the header fields of SavePiaoOutOrder and
 * QueryZhangOutOrder, but nothing in this class copies values to or from them.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单
    /// </summary>
    public class PiaoOutOrder : BindableObject
    {

        #region 订单票ID
        /// <summary>
        /// Stays 0 until assigned, and nothing here checks that a nonzero id was set.
        /// </summary>
        private int _订单票ID;
        public int 订单票ID
        {
            set
            {
                _订单票ID = value;

                // The string passed here must match the property name exactly. If a rename misses
                // it, bindings to 订单票ID stop refreshing, and the compiler gives no error.
                OnPropertyChanged("订单票ID");
            }
            get
            {
                return _订单票ID;

            }
        }
        #endregion

        #region 顾客ID
        private int _顾客ID;
        public int 顾客ID
        {
            set
            {
                _顾客ID = value;

                OnPropertyChanged("顾客ID");
            }
            get
            {
                return _顾客ID;

            }
        }
        #endregion

        #region 票号
        private string _票号;
        public string 票号
        {
            set
            {
                _票号 = value;

                OnPropertyChanged("票号");
            }
            get
            {
                return _票号;

            }
        }
        #endregion

        #region 交货日期
        /// <summary>
        /// DateTime defaults to DateTime.MinValue, so an unset 交货日期 reads as that value rather than
        /// failing.
        /// </summary>
        private DateTime _交货日期;
        /// <summary>
        /// 交货日期
        /// </summary>
        public DateTime 交货日期
        {
            set
            {
                _交货日期 = value;

                OnPropertyChanged("交货日期");
            }
            get
            {
                return _交货日期;

            }
        }
        #endregion

        #region 录入日期
        private DateTime _录入日期;
        /// <summary>
        /// 录入日期
        /// </summary>
        public DateTime 录入日期
        {
            set
            {
                _录入日期 = value;

                OnPropertyChanged("录入日期");
            }
            get
            {
                return _录入日期;

            }
        }
        #endregion

        #region 经办人
        private string _经办人;
        public string 经办人
        {
            set
            {
                _经办人 = value;

                OnPropertyChanged("经办人");
            }
            get
            {
                return _经办人;

            }
        }
        #endregion

        #region 强制仓库ID

        /// <summary>
        /// Plain int with no range check; it is 0 when never assigned.
        /// </summary>
        private int _强制仓库ID;

        /// <summary>
        /// 强制仓库ID
        /// </summary>
        public int 强制仓库ID
        {
            set
            {
                _强制仓库ID = value;

                OnPropertyChanged("强制仓库ID");
            }
            get
            {
                return _强制仓库ID;

            }
        }
        #endregion

        #region 品种数
        private int _品种数;
        public int 品种数
        {
            set
            {
                _品种数 = value;

                OnPropertyChanged("品种数");
            }
            get
            {
                return _品种数;

            }
        }
        #endregion

        #region 订单金额
        /// <summary>
        /// decimal keeps money values exact. The class never recomputes 订单金额 from any other field,
        /// so whoever fills it must keep it consistent with the order lines.
        /// </summary>
        private decimal _订单金额;
        public decimal 订单金额
        {
            set
            {
                _订单金额 = value;

                OnPropertyChanged("订单金额");
            }
            get
            {
                return _订单金额;

            }
        }
        #endregion

        #region 操作员
        private string _操作员;
        public string 操作员
        {
            set
            {
                _操作员 = value;

                OnPropertyChanged("操作员");
            }
            get
            {
                return _操作员;

            }
        }
        #endregion

        #region 备注
        private string _备注;
        public string 备注
        {
            set
            {
                _备注 = value;

                OnPropertyChanged("备注");
            }
            get
            {
                return _备注;

            }
        }
        #endregion

        #region 状态
        /// <summary>
        /// 状态 is free text; no set of allowed values is enforced here.
        /// </summary>
        private string _状态;
        public string 状态
        {
            set
            {
                _状态 = value;

                OnPropertyChanged("状态");
            }
            get
            {
                return _状态;

            }
        }
        #endregion

        #region 单据号

        /// <summary>
        /// String fields such as 单据号 start as null, not empty, until assigned.
        /// </summary>
        private string _单据号;
        public string 单据号
        {
            set
            {
                _单据号 = value;

                OnPropertyChanged("单据号");
            }
            get
            {
                return _单据号;

            }
        }
        #endregion

    }
}
