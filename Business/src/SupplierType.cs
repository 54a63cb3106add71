/*
 * Describes one supplier category entry as a bindable object; each property stores its private
 * field and raises PropertyChanged with its own name. 序号 is an int here while GoodsTypeQuery keeps
 * its 序号 as a string, so ordering compares numbers here and text there. For example, 9 sorts
 * before 10 as ints, but the ordinal string "10" sorts before "9".
 */
namespace Business
{
    public class SupplierType : Xamarin.Forms.BindableObject
    {
        private int _MainID;
        private string _类别;
        private string _名称;
        private int _序号;
        private string _备注;
        /// <summary>
        /// MainID defaults to 0 until assigned, and no setter validates it.
        /// </summary>
        public int MainID { get => _MainID;
            set
            {
                _MainID = value;
                OnPropertyChanged(nameof(MainID));
            }
        }
        public string 类别 { get => _类别;
            set
            {
                _类别 = value;
                OnPropertyChanged(nameof(类别));
            }
        }
        public string 名称 { get => _名称;
            set
            {
                _名称 = value;
                OnPropertyChanged(nameof(名称));
            }
        }
        public int 序号 { get => _序号;
            set
            {
                _序号 = value;
                OnPropertyChanged(nameof(序号));
            }
        }
        public string 备注 { get => _备注;
            set
            {
                _备注 = value;
                OnPropertyChanged(nameof(备注));
            }
        }
    }
}
