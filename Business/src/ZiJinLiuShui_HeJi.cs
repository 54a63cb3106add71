/*
 * Bindable pair of totals in which 记录数 is a decimal rather than an integer, so fractional counts
 * are not prevented; each setter stores the value and then raises OnPropertyChanged.
 */
using Xamarin.Forms;


namespace Business
{
    public class ZiJinLiuShui_HeJi : BindableObject
    {
        private decimal _记录数;
        private decimal _不含作废的总金额;
        public decimal 记录数
        {
            get { return _记录数; }
            set
            {
                _记录数 = value;
                OnPropertyChanged("记录数");
            }
        }
        public decimal 不含作废的总金额
        {
            get { return _不含作废的总金额; }
            set
            {
                _不含作废的总金额 = value;
                OnPropertyChanged("不含作废的总金额");
            }
        }
    }
}
