/*
 * Bindable record of seven properties, and each setter stores its value and raises
 * OnPropertyChanged under the same name. It shares 资产分类ID, 名称, 备注 and 停用 with SaveFinance_ZiChan
 * and adds 资产类别, 金额 and 图片编号. The two are separate types, so values must be copied property by
 * property between them.
 */
using Xamarin.Forms;
namespace Business
{
    public class Finance_ZiChan : BindableObject
    {
        private int _资产分类ID;
        private string _资产类别;
        private string _名称;
        private decimal _金额;
        private string _图片编号;
        private string _备注;
        /// <summary>
        /// 停用 is an int, not a bool, so any integer is accepted and nothing here limits it to 0 or
        /// 1.
        /// </summary>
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

        public string 资产类别
        {
            get { return _资产类别; }
            set
            {
                _资产类别 = value;
                OnPropertyChanged("资产类别");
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

        public decimal 金额
        {
            get { return _金额; }
            set
            {
                _金额 = value;
                OnPropertyChanged("金额");
            }
        }

        public string 图片编号
        {
            get { return _图片编号; }
            set
            {
                _图片编号 = value;
                OnPropertyChanged("图片编号");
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
