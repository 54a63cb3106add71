/*
 * Bindable record of seven properties. Each setter stores the value and then raises
 * OnPropertyChanged with the property name, so bound views refresh, and it does so without
 * checking whether the value changed.
 */
using Xamarin.Forms;
namespace Business
{
    public class JingYingFenLei : BindableObject
    {
        private int _经营分类ID;
        private string _收入或支出;
        private string _名称;
        private string _备注;
        /// <summary>
        /// 付款默认 is an int while 系统字段 and 是否统计为费用 are strings, so the flag-like fields do not share
        /// one type, and nothing here keeps them consistent.
        /// </summary>
        private int _付款默认;
        private string _系统字段;
        private string _是否统计为费用;

        public int 经营分类ID
        {
            get { return _经营分类ID; }
            set
            {
                _经营分类ID = value;
                OnPropertyChanged("经营分类ID");
            }
        }

        public string 收入或支出
        {
            get { return _收入或支出; }
            set
            {
                _收入或支出 = value;
                OnPropertyChanged("收入或支出");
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
                // 备注 follows the same store-then-notify order; raising the event before the
                // assignment would let bound views read the old value.
                _备注= value;
                OnPropertyChanged("备注");
            }
        }

        public int 付款默认
        {
            get { return _付款默认; }
            set
            {
                _付款默认 = value;
                OnPropertyChanged("付款默认");
            }
        }

        public string 系统字段
        {
            get { return _系统字段; }
            set
            {
                _系统字段 = value;
                OnPropertyChanged("系统字段");
            }
        }

        public string 是否统计为费用
        {
            get { return _是否统计为费用; }
            set
            {
                _是否统计为费用 = value;
                OnPropertyChanged("是否统计为费用");
            }
        }
    }
}
