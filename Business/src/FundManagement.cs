/*
 * Bindable holder of three decimal totals whose setters store the value and then raise
 * OnPropertyChanged by name. ZiJinGaiShu declares the same three properties, but the types are
 * unrelated, so an instance of one cannot be cast to or bound as the other.
 */
using Xamarin.Forms;
namespace Business
{
    public class FundManagement : BindableObject
    {
        private decimal _现金;
        private decimal _银行;
        private decimal _固定资产;

        public decimal 现金
        {
            get { return _现金; }
            set
            {
                _现金 = value;
                OnPropertyChanged("现金");
            }
        }

        public decimal 银行
        {
            get { return _银行; }
            set
            {
                _银行 = value;
                OnPropertyChanged("银行");
            }
        }

        public decimal 固定资产
        {
            get { return _固定资产; }
            set
            {
                _固定资产 = value;
                OnPropertyChanged("固定资产");
            }
        }

    }
}
