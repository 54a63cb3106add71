/*
 * Bindable holder of six decimal figures, and each setter stores the value and raises
 * OnPropertyChanged with the property name so bound views refresh. Its first three properties
 * share names with MoreFund, but the types are unrelated.
 */
using Xamarin.Forms;
namespace Business
{
    public class ZiJinMingXi : BindableObject
    {
        private decimal _库存商品;
        private decimal _总应收款;
        private decimal _总应付款;
        private decimal _总预收款;
        private decimal _总预付款;
        /// <summary>
        /// 总资产 is stored, not computed: setting the other five neither changes it nor raises a
        /// notification for it, so it must be assigned separately.
        /// </summary>
        private decimal _总资产;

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

        public decimal 总预收款
        {
            get { return _总预收款; }
            set
            {
                _总预收款 = value;
                OnPropertyChanged("总预收款");
            }
        }

        public decimal 总预付款
        {
            get { return _总预付款; }
            set
            {
                _总预付款 = value;
                OnPropertyChanged("总预付款");
            }
        }

        public decimal 总资产
        {
            get { return _总资产; }
            set
            {
                _总资产 = value;
                OnPropertyChanged("总资产");
            }
        }

    }
}
