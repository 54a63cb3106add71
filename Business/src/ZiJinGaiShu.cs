/*
 * Bindable holder of the same three decimal properties as FundManagement, and each setter stores
 * the value and then raises OnPropertyChanged by name. The two types are unrelated, so code
 * written for one does not accept the other.
 */
using Xamarin.Forms;
namespace Business
{
    public class ZiJinGaiShu : BindableObject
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
