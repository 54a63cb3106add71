/*
 * Holds one order header row for listing, joining header values with customer details such as
 * name, address, contact person, phone, category and region. Each property uses an
 * expression-bodied getter and a setter that stores the value and raises a change notification
 * under a fixed string name, with no validation or equality check. Unlike PiaoOutOrder, it carries
 * customer display strings alongside 顾客ID, and nothing here keeps the two in step. Paired fields
 * such as 操作员 and 操作员1 are likewise unrelated.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    public class Query_PiaoOutOrder : BindableObject
    {
        #region 订单票ID
        /// <summary>
        /// Defaults to 0 until assigned, the same as every int here.
        /// </summary>
        private int _订单票ID;
        /// <summary>
        /// 订单票ID
        /// </summary>
        public int 订单票ID
        {
            get => _订单票ID;
            set
            {
                _订单票ID = value;

                // Notification names are string literals. If a property is renamed and its literal
                // is not updated, bound views show stale data.
                OnPropertyChanged("订单票ID");
            }

        }
        #endregion

        #region 交货日期
        /// <summary>
        /// An unassigned DateTime reads as DateTime.MinValue.
        /// </summary>
        private DateTime _交货日期;
        /// <summary>
        /// 交货日期
        /// </summary>
        public DateTime 交货日期
        {
            get => _交货日期;
            set
            {
                _交货日期 = value;

                OnPropertyChanged("交货日期");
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
            get => _录入日期;
            set
            {
                _录入日期 = value;

                OnPropertyChanged("录入日期");
            }

        }
        #endregion

        #region 票号
        private string _票号;
        /// <summary>
        /// 票号 and 单据号 are independent strings; neither is generated here.
        /// </summary>
        public string 票号
        {
            get => _票号;
            set
            {
                _票号 = value;

                OnPropertyChanged("票号");
            }

        }
        #endregion
        #region 顾客名称
        /// <summary>
        /// 顾客名称 is stored separately from 顾客ID; setting one does not fill or check the other.
        /// </summary>
        private string _顾客名称;
        public string 顾客名称
        {
            get => _顾客名称;
            set
            {
                _顾客名称 = value;

                OnPropertyChanged("顾客名称");
            }
        }
        #endregion

        #region 顾客地址
        private string _顾客地址;
        public string 顾客地址
        {
            get => _顾客地址;
            set
            {
                _顾客地址 = value;

                OnPropertyChanged("顾客地址");
            }
        }
        #endregion

        #region 联系人
        private string _联系人;
        public string 联系人
        {
            get => _联系人;
            set
            {
                _联系人 = value;

                OnPropertyChanged("联系人");
            }
        }
        #endregion

        #region 品种数
        /// <summary>
        /// 品种数 is stored only; it is not counted from any lines.
        /// </summary>
        private int _品种数;
        public int 品种数
        {
            get => _品种数;
            set
            {
                _品种数 = value;

                OnPropertyChanged("品种数");
            }
        }
        #endregion

        #region 订单金额
        /// <summary>
        /// 订单金额 is stored as given; the class does not sum any lines to produce it.
        /// </summary>
        private decimal _订单金额;
        public decimal 订单金额
        {
            get => _订单金额;
            set
            {
                _订单金额 = value;

                OnPropertyChanged("订单金额");
            }
        }
        #endregion

        #region 联系电话
        private string _联系电话;
        public string 联系电话
        {
            get => _联系电话;
            set
            {
                _联系电话 = value;

                OnPropertyChanged("联系电话");
            }
        }
        #endregion

        #region 顾客分类
        private string _顾客分类;
        public string 顾客分类
        {
            get => _顾客分类;
            set
            {
                _顾客分类 = value;

                OnPropertyChanged("顾客分类");
            }
        }
        #endregion

        #region 顾客所属区域
        /// <summary>
        /// Customer category and region are plain strings, null until set.
        /// </summary>
        private string _顾客所属区域;
        public string 顾客所属区域
        {
            get => _顾客所属区域;
            set
            {
                _顾客所属区域 = value;

                OnPropertyChanged("顾客所属区域");
            }
        }
        #endregion

        #region 经办人
        /// <summary>
        /// 经办人 and 操作员 are separate strings with no check between them.
        /// </summary>
        private string _经办人;
        public string 经办人
        {
            get => _经办人;
            set
            {
                _经办人 = value;

                OnPropertyChanged("经办人");
            }
        }
        #endregion

        #region 操作员
        private string _操作员;
        public string 操作员
        {
            get => _操作员;
            set
            {
                _操作员 = value;

                OnPropertyChanged("操作员");
            }
        }
        #endregion

        #region 备注
        private string _备注;
        public string 备注
        {
            get => _备注;
            set
            {
                _备注 = value;

                OnPropertyChanged("备注");
            }
        }
        #endregion

        #region 单据号

        private string _单据号;
        public string 单据号
        {
            get => _单据号;
            set
            {
                _单据号 = value;

                OnPropertyChanged("单据号");
            }
        }
        #endregion


        #region 顾客ID
        private int _顾客ID;
        public int 顾客ID
        {
            get => _顾客ID;
            set
            {
                _顾客ID = value;

                OnPropertyChanged("顾客ID");
            }
        }
        #endregion


        #region 操作员1
        /// <summary>
        /// 操作员1 has its own field and notification name, apart from 操作员; assigning one leaves the
        /// other unchanged.
        /// </summary>
        private string _操作员1;
        public string 操作员1
        {
            get => _操作员1;
            set
            {
                _操作员1 = value;

                OnPropertyChanged("操作员1");
            }
        }
        #endregion


        #region 顾客分类2
        /// <summary>
        /// 顾客分类2 and 联系方式2 likewise sit alongside 顾客分类 and 联系电话 with no link between the pairs.
        /// </summary>
        private string _顾客分类2;
        public string 顾客分类2
        {
            get => _顾客分类2;
            set
            {
                _顾客分类2 = value;

                OnPropertyChanged("顾客分类2");
            }
        }
        #endregion


        #region 联系方式2
        private string _联系方式2;
        public string 联系方式2
        {
            get => _联系方式2;
            set
            {
                _联系方式2 = value;

                OnPropertyChanged("联系方式2");
            }
        }
        #endregion


        #region 状态
        /// <summary>
        /// 状态 is free text; no allowed values are enforced.
        /// </summary>
        private string _状态;
        public string 状态
        {
            get => _状态;
            set
            {
                _状态 = value;

                OnPropertyChanged("状态");
            }
        }
        #endregion

    }
}
