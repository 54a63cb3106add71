/*
 * Holds one per-product summary row for order lines: product identity and descriptive strings plus
 * a total 数量 and 订单金额. Each property stores its value and raises a change notification under a
 * fixed string name, with no validation or equality check. The totals are stored as given; nothing
 * here sums lines to produce them.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单
    /// </summary>
    public class Query_ZhangOutOrder_HuiZong : BindableObject
    {
        /// <summary>
        /// 商品ID defaults to 0, and nothing checks that it matches the descriptive fields below.
        /// </summary>
        private int _商品ID;
        private string _品名;
        private string _规格;
        private string _单位;
        private string _拼音码;
        private string _条码;
        private string _品牌;
        private string _副单位;
        private string _商家编码;
        private string _商品备注;
        /// <summary>
        /// 数量 is decimal here, while Query_ZhangOutOrder_HuiZong_HeJi.总数量 is int. A fractional
        /// quantity therefore needs an explicit conversion before it can be carried into that
        /// total.
        /// </summary>
        private decimal _数量;
        private decimal _订单金额;

        #region 商品ID
        /// <summary>
        /// 商品ID
        /// </summary>
        public int 商品ID
        {
            get => _商品ID;
            set
            {
                _商品ID = value;

                // The literal must match the property name; a mismatch leaves bindings to that
                // property stale.
                OnPropertyChanged("商品ID");

            }

        }
        #endregion

        #region 品名
        /// <summary>
        /// 品名
        /// </summary>
        public string 品名
        {
            get => _品名;
            set
            {
                _品名 = value;

                OnPropertyChanged("品名");

            }

        }
        #endregion

        #region 规格
        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            get => _规格;
            set
            {
                _规格 = value;

                OnPropertyChanged("规格");

            }

        }
        #endregion

        #region 单位
        /// <summary>
        /// 单位
        /// </summary>
        public string 单位
        {
            get => _单位;
            set
            {
                _单位 = value;

                OnPropertyChanged("单位");

            }

        }
        #endregion


        #region 拼音码
        /// <summary>
        /// 拼音码
        /// </summary>
        public string 拼音码
        {
            get => _拼音码;
            set
            {
                _拼音码 = value;

                OnPropertyChanged("拼音码");

            }

        }
        #endregion


        #region 条码
        /// <summary>
        /// 条码
        /// </summary>
        public string 条码
        {
            get => _条码;
            set
            {
                // 条码 is kept as a string, so leading zeros survive.
                _条码 = value;

                OnPropertyChanged("条码");

            }

        }
        #endregion


        #region 品牌
        /// <summary>
        /// 品牌
        /// </summary>
        public string 品牌
        {
            get => _品牌;
            set
            {
                _品牌 = value;

                OnPropertyChanged("品牌");

            }

        }
        #endregion

        #region 副单位
        /// <summary>
        /// 副单位
        /// </summary>
        public string 副单位
        {
            get => _副单位;
            set
            {
                // 副单位 is stored without any ratio here, unlike QueryZhangOutOrder, which also
                // carries 副单位比率.
                _副单位 = value;

                OnPropertyChanged("副单位");

            }

        }
        #endregion

        #region 商家编码
        /// <summary>
        /// 商家编码
        /// </summary>
        public string 商家编码
        {
            get => _商家编码;
            set
            {
                // 商家编码 and 商品备注 are plain strings, null until assigned.
                _商家编码 = value;

                OnPropertyChanged("商家编码");

            }

        }
        #endregion

        #region 商品备注
        /// <summary>
        /// 商品备注
        /// </summary>
        public string 商品备注
        {
            get => _商品备注;
            set
            {
                _商品备注 = value;

                OnPropertyChanged("商品备注");

            }

        }
        #endregion

        #region 数量
        /// <summary>
        /// 数量
        /// </summary>
        public decimal 数量
        {
            get => _数量;
            set
            {
                _数量 = value;

                OnPropertyChanged("数量");
            }
        }
        #endregion

        #region 订单金额
        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal 订单金额
        {
            get => _订单金额;
            set
            {
                // 订单金额 is not derived from 数量; both are assigned independently.
                _订单金额 = value;

                OnPropertyChanged("订单金额");
            }
        }
        #endregion
    }
}
