/*
 * Bindable holder of three decimal figures, each stored and then announced through
 * OnPropertyChanged. ZiJinMingXi repeats these three property names and adds three more, but the
 * classes are unrelated types. Every field starts at 0 until it is set.
 */
using Xamarin.Forms;
namespace Business
{
    public class MoreFund : BindableObject
    {
        private decimal _库存商品;
        private decimal _总应收款;
        private decimal _总应付款;
        public decimal 库存商品
        {
            get { return _库存商品; }
            set
            {
                _库存商品 = value;
                OnPropertyChanged("库存商品");
            }
        }
        public decimal 总应收款
        {
            get { return _总应收款; }
            set
            {
                _总应收款 = value;
                OnPropertyChanged("总应收款");
            }
        }

        public decimal 总应付款
        {
            get { return _总应付款; }
            set
            {
                _总应付款 = value;
                OnPropertyChanged("总应付款");
            }
        }




    }
}
