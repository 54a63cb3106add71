/*
 * Carries the columns of one goods row as bindable properties, so a list or picker showing the row
 * updates when a value is replaced. Every property follows one pattern: the getter returns a
 * private field, and the setter stores the value and then raises PropertyChanged through
 * BindableObject.OnPropertyChanged under the property's own name. No property is computed from
 * another. Pairs such as 总数量 and 副数量, or 图片 and 图片ID, stay consistent only if whoever fills the
 * object sets both.
 */
namespace Business
{
    /// <summary>
    /// Only PropertyChanged is inherited and used from Xamarin.Forms.BindableObject. No
    /// BindableProperty objects are declared, so these values are not set through SetValue and live
    /// only in the private fields.
    /// </summary>
    public class GoodsChoose : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// The three quantities are decimal, so fractional amounts are held exactly. Each starts at
        /// 0 until assigned.
        /// </summary>
        private decimal _总数量;
        private decimal _副数量;
        private decimal _虚拟库存数量;
        /// <summary>
        /// Flag-like members such as 启用序列号, 不计算库存 and 已停用 are ints with no range check, so whatever
        /// number the caller stores is kept and passed to bindings unchanged.
        /// </summary>
        private int _商品ID;
        private int _图片ID;
        private int _启用序列号;
        private int _图片长度;
        /// <summary>
        /// Holds a ready Xamarin.Forms ImageSource for binding. It is null until set, and nothing
        /// in this class loads or refreshes it from 图片ID or 图片长度.
        /// </summary>
        private Xamarin.Forms.ImageSource _图片;
        private string _条码;
        private string _拼音码;
        private string _品名;
        private string _规格;
        private string _单位;
        private string _副单位;
        /// <summary>
        /// The decimal members from 零售价 onward start at 0. No setter compares one with another, so
        /// any combination of values is accepted here.
        /// </summary>
        private decimal _零售价;
        private decimal _参考售价;
        private decimal _特价;
        private string _品牌;
        private string _商品备注;
        private decimal _最低限价;
        private decimal _普通限价;
        private decimal _参考价2;
        private decimal _参考价3;
        private int _不计算库存;
        private int _已停用;
        private string _分类编号;
        private string _商家编码;
        private string _标识;
        private string _分类;

        /// <summary>
        /// These fields are declared apart from the ones above but are handled the same way. 普通限价1
        /// and 最低限价1 are independent of 普通限价 and 最低限价, because no code copies one to the other.
        /// </summary>
        private decimal _默认进价;
        private decimal _商品折扣;
        private decimal _普通限价1;
        private decimal _最低限价1;
        public decimal 总数量
        {
            get => _总数量; set
            {
                // Storing before notifying means a handler that reads 总数量 during PropertyChanged
                // sees the new value. The event fires on every assignment, including one that
                // repeats the current value, so a bound view redraws each time.
                _总数量 = value;
                OnPropertyChanged(nameof(总数量));
            }
        }

        public decimal 副数量
        {
            get => _副数量; set
            {
                _副数量 = value;
                OnPropertyChanged(nameof(副数量));
            }
        }

        public decimal 虚拟库存数量
        {
            get => _虚拟库存数量; set
            {
                _虚拟库存数量 = value;
                OnPropertyChanged(nameof(虚拟库存数量));
            }
        }

        public int 商品ID
        {
            get => _商品ID; set
            {
                _商品ID = value;
                OnPropertyChanged(nameof(商品ID));
            }
        }

        public int 图片ID
        {
            get => _图片ID; set
            {
                _图片ID = value;
                OnPropertyChanged(nameof(图片ID));
            }
        }

        public int 启用序列号
        {
            get => _启用序列号; set
            {
                _启用序列号 = value;
                OnPropertyChanged(nameof(启用序列号));
            }
        }

        public int 图片长度
        {
            get => _图片长度; set
            {
                _图片长度 = value;
                OnPropertyChanged(nameof(图片长度));
            }
        }

        public Xamarin.Forms.ImageSource 图片
        {
            // Replacing the ImageSource raises PropertyChanged for 图片 only. An Image bound to it
            // reloads, while bindings on 图片ID or 图片长度 receive no event.
            get => _图片; set
            {
                _图片 = value;
                OnPropertyChanged(nameof(图片));
            }
        }

        public string 拼音码
        {
            get => _拼音码; set
            {
                _拼音码 = value;
                OnPropertyChanged(nameof(拼音码));
            }
        }

        public string 条码
        {
            get => _条码; set
            {
                _条码 = value;
                OnPropertyChanged(nameof(条码));
            }
        }

        public string 品名
        {
            get => _品名; set
            {
                _品名 = value;
                OnPropertyChanged(nameof(品名));
            }
        }

        public string 规格
        {
            get => _规格; set
            {
                _规格 = value;
                OnPropertyChanged(nameof(规格));
            }
        }

        public string 单位
        {
            get => _单位; set
            {
                _单位 = value;
                OnPropertyChanged(nameof(单位));
            }
        }

        public string 副单位
        {
            get => _副单位; set
            {
                _副单位 = value;
                OnPropertyChanged(nameof(副单位));
            }
        }

        public decimal 零售价
        {
            get => _零售价; set
            {
                _零售价 = value;
                OnPropertyChanged(nameof(零售价));
            }
        }

        public decimal 参考售价
        {
            get => _参考售价; set
            {
                _参考售价 = value;
                OnPropertyChanged(nameof(参考售价));
            }
        }

        public decimal 特价
        {
            get => _特价; set
            {
                _特价 = value;
                OnPropertyChanged(nameof(特价));
            }
        }

        public string 品牌
        {
            get => _品牌; set
            {
                _品牌 = value;
                OnPropertyChanged(nameof(品牌));
            }
        }

        public string 商品备注
        {
            get => _商品备注; set
            {
                _商品备注 = value;
                OnPropertyChanged(nameof(商品备注));
            }
        }

        public decimal 最低限价
        {
            get => _最低限价; set
            {
                _最低限价 = value;
                OnPropertyChanged(nameof(最低限价));
            }
        }

        public decimal 普通限价
        {
            get => _普通限价; set
            {
                _普通限价 = value;
                OnPropertyChanged(nameof(普通限价));
            }
        }

        public decimal 参考价2
        {
            get => _参考价2; set
            {
                _参考价2 = value;
                OnPropertyChanged(nameof(参考价2));
            }
        }

        public decimal 参考价3
        {
            get => _参考价3; set
            {
                _参考价3 = value;
                OnPropertyChanged(nameof(参考价3));
            }
        }

        public int 不计算库存
        {
            get => _不计算库存; set
            {
                _不计算库存 = value;
                OnPropertyChanged(nameof(不计算库存));
            }
        }

        public int 已停用
        {
            get => _已停用; set
            {
                _已停用 = value;
                OnPropertyChanged(nameof(已停用));
            }
        }

        public string 分类编号
        {
            get => _分类编号; set
            {
                _分类编号 = value;
                OnPropertyChanged(nameof(分类编号));
            }
        }

        public string 商家编码
        {
            get => _商家编码; set
            {
                _商家编码 = value;
                OnPropertyChanged(nameof(商家编码));
            }
        }

        public string 标识
        {
            get => _标识; set
            {
                _标识 = value;
                OnPropertyChanged(nameof(标识));
            }
        }

        public string 分类
        {
            get => _分类; set
            {
                _分类 = value;
                OnPropertyChanged(nameof(分类));
            }
        }

        /// <summary>
        /// Like every setter here, nameof ties the event name to the property. Renaming the
        /// property therefore keeps the notification matching the name a binding path must use.
        /// </summary>
        public decimal 默认进价
        {
            get => _默认进价; set
            {
                _默认进价 = value;
                OnPropertyChanged(nameof(默认进价));
            }
        }

        public decimal 商品折扣
        {
            get => _商品折扣; set
            {
                _商品折扣 = value;
                OnPropertyChanged(nameof(商品折扣));
            }
        }

        public decimal 普通限价1
        {
            get => _普通限价1; set
            {
                _普通限价1 = value;
                OnPropertyChanged(nameof(普通限价1));
            }
        }

        public decimal 最低限价1
        {
            get => _最低限价1; set
            {
                _最低限价1 = value;
                OnPropertyChanged(nameof(最低限价1));
            }
        }
    }
}
