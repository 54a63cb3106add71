/*
 * Bindable pair of 名称 and 资产分类ID whose setters store the value and then raise OnPropertyChanged
 * with the matching name, so bound views refresh.
 */
using Xamarin.Forms;
namespace Business
{
    public class FinanceZiChan : BindableObject
    {
        //固定资产的类型
        private string _名称;
        private int _资产分类ID;

        public string 名称
        {
            get { return _名称; }
            set
            {
                _名称 = value;
                OnPropertyChanged("名称");
            }
        }

        public int 资产分类ID
        {
            get { return _资产分类ID; }
            set
            {
                _资产分类ID = value;
                OnPropertyChanged("资产分类ID");
            }
        }
    }
}
