/*
 * Holds grand totals over summary rows, namely a record count, a total quantity and an order
 * amount. They are bindable values that notify on every assignment, without validation.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 查询一条订单票全部汇总
    /// </summary>
    public class Query_ZhangOutOrder_HuiZong_HeJi : BindableObject
    {
        private int _记录数;
        /// <summary>
        /// 总数量 is int, so any fractional quantity must be converted before it is stored here.
        /// </summary>
        private int _总数量;
        private decimal _订单金额;

        #region 记录数
        /// <summary>
        /// 记录数
        /// </summary>
        public int 记录数
        {
            get => _记录数;
            set
            {
                _记录数 = value;

                OnPropertyChanged("记录数");
            }
        }
        #endregion


        #region 总数量
        /// <summary>
        /// 总数量
        /// </summary>
        public int 总数量
        {
            get => _总数量;
            set
            {
                _总数量 = value;

                OnPropertyChanged("总数量");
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
                _订单金额 = value;

                OnPropertyChanged("订单金额");
            }
        }
        #endregion
    }
}
