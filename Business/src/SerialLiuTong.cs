/*
 * Holds one movement record for a product as a bindable object: date, product id, reason, ticket
 * number, counterpart, product descriptions, prices, operator and line note. Each property stores
 * its value and raises a change notification named after itself. There is no validation or
 * equality check, so reassigning the same value still notifies.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    public class SerialLiuTong : BindableObject
    {
        #region 日期
        /// <summary>
        /// When unassigned, 日期 reads as DateTime.MinValue.
        /// </summary>
        private DateTime _日期;
        /// <summary>
        /// 流通日期
        /// </summary>
        public DateTime 日期
        {
            set
            {
                _日期 = value;

                // The literal must match the property name exactly, or bound views stop refreshing
                // for 日期.
                OnPropertyChanged("日期");
            }
            get
            {
                return _日期;

            }
        }
        #endregion

        #region 商品ID
        /// <summary>
        /// 商品ID is stored only; setting it does not fill 品名, 品牌 or 规格.
        /// </summary>
        private int _商品ID;
        public int 商品ID
        {
            set
            {
                _商品ID = value;

                OnPropertyChanged("商品ID");
            }
            get
            {
                return _商品ID;

            }
        }
        #endregion

        #region 原因
        /// <summary>
        /// 原因 is free text; no allowed values are enforced.
        /// </summary>
        private string _原因;
        public string 原因
        {
            set
            {
                _原因 = value;

                OnPropertyChanged("原因");
            }
            get
            {
                return _原因;

            }
        }
        #endregion


        #region 票号
        /// <summary>
        /// 票号 is not checked for format or uniqueness.
        /// </summary>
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


        #region 供应商或顾客
        /// <summary>
        /// A single string holds either party, and nothing here records which kind it is.
        /// </summary>
        private string _供应商或顾客;
        /// <summary>
        /// 供应商或顾客
        /// </summary>
        public string 供应商或顾客
        {
            set
            {
                _供应商或顾客 = value;

                OnPropertyChanged("供应商或顾客");
            }
            get
            {
                return _供应商或顾客;

            }
        }
        #endregion


        #region 品名
        private string _品名;
        /// <summary>
        /// 品名
        /// </summary>
        public string 品名
        {
            set
            {
                _品名 = value;

                OnPropertyChanged("品名");
            }
            get
            {
                return _品名;

            }
        }
        #endregion


        #region 品牌
        private string _品牌;
        /// <summary>
        /// 品牌
        /// </summary>
        public string 品牌
        {
            set
            {
                _品牌 = value;

                OnPropertyChanged("品牌");
            }
            get
            {
                return _品牌;

            }
        }
        #endregion


        #region 规格
        private string _规格;
        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            set
            {
                _规格 = value;

                OnPropertyChanged("规格");
            }
            get
            {
                return _规格;

            }
        }
        #endregion

        #region 卖价
        /// <summary>
        /// 卖价 is a string while 进价 is decimal. Comparing or subtracting them needs a parse that can
        /// fail on non-numeric text, and nothing here converts between them.
        /// </summary>
        private string _卖价;
        /// <summary>
        /// 卖价
        /// </summary>
        public string 卖价
        {
            set
            {
                _卖价 = value;

                OnPropertyChanged("卖价");
            }
            get
            {
                return _卖价;

            }
        }
        #endregion

        #region 操作员
        /// <summary>
        /// 操作员 is a plain string with no link to any id.
        /// </summary>
        private string _操作员;
        /// <summary>
        /// 操作员
        /// </summary>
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

        #region 进价
        /// <summary>
        /// 进价 defaults to 0 when unassigned.
        /// </summary>
        private decimal _进价;
        /// <summary>
        /// 进价
        /// </summary>
        public decimal 进价
        {
            set
            {
                _进价 = value;

                OnPropertyChanged("进价");
            }
            get
            {
                return _进价;

            }
        }
        #endregion

        #region 帐备注
        /// <summary>
        /// 帐备注 is null until assigned; the setter accepts null and still notifies.
        /// </summary>
        private string _帐备注;
        /// <summary>
        /// 帐备注
        /// </summary>
        public string 帐备注
        {
            set
            {
                _帐备注 = value;

                OnPropertyChanged("帐备注");
            }
            get
            {
                return _帐备注;

            }
        }
        #endregion

    }
}
