/*
 * Bindable record of four properties, a subset of Finance_ZiChan's, whose setters store the value
 * and raise OnPropertyChanged under the matching name. 停用 is an int, and 资产分类ID stays 0 when it is
 * never assigned.
 */
using Xamarin.Forms;
namespace Business
{
    public class SaveFinance_ZiChan : BindableObject
    {
        private int _资产分类ID;
        private string _名称;
        private string _备注;
        private int _停用;

        public int 资产分类ID
        {
            get { return _资产分类ID; }
            set
            {
                _资产分类ID = value;
                OnPropertyChanged("资产分类ID");
            }
        }

        public string 名称
        {
            get { return _名称; }
            set
            {
                _名称 = value;
                OnPropertyChanged("名称");
            }
        }
        public string 备注
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }

        
        public int 停用
        {
            get { return _停用; }
            set
            {
                _停用 = value;
                OnPropertyChanged("停用");
            }
        }
    }
}
