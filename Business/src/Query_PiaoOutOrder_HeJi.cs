/*
 * Holds summary totals for a set of order headers as bindable values that notify on every
 * assignment. None of the totals is computed here; each is stored as given.
 */
using Xamarin.Forms;

namespace Business
{
    public class Query_PiaoOutOrder_HeJi : BindableObject
    {
        private int _总品种数;
        /// <summary>
        /// 记录数 is an int count; it is not checked against 总品种数.
        /// </summary>
        private int _记录数;
        private decimal _订单总金额;

        #region 总品种数

        public int 总品种数
        {
            get => _总品种数;
            set
            {
                _总品种数 = value;

                OnPropertyChanged("总品种数");
            }
        }
        #endregion

        #region 记录数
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

        #region 订单总金额
        public decimal 订单总金额
        {
            get => _订单总金额;
            set
            {
                _订单总金额 = value;

                OnPropertyChanged("订单总金额");
            }
        }
        #endregion

    }
}
