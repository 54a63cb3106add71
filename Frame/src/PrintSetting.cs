/*
 * Holds a printer's name and address as bindable properties. Each setter raises OnPropertyChanged
 * with the property's own name, so bound Xamarin.Forms views refresh when either value changes.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 打印机设置
    /// </summary>
    public class PrintSetting : BindableObject
    {
        private string _打印机名称;
        public string 打印机名称
        {
            get
            {
                return _打印机名称;
            }
            set
            {
                _打印机名称 = value;
                OnPropertyChanged("打印机名称");
            }
        }

        private string _打印机地址 { get; set; }
        public string 打印机地址
        {
            get
            {
                return _打印机地址;
            }
            set
            {
                _打印机地址 = value;
                OnPropertyChanged("打印机地址");
            }
        }
    }
}
