/*
 * Mirrors Supplier member for member: the same 22 private fields with the same types, each exposed
 * through a property whose setter stores the value and then raises PropertyChanged with the
 * property's name. Because the types match, including the int 已停用 and 默认供应商, values copy across
 * directly. They differ from SupplierChoose, whose two matching members are strings. No property
 * derives its value from another.
 */
namespace Business
{
    public class SupplierQuery : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// Value-type fields start at 0 and strings at null until a caller assigns them.
        /// </summary>
        private int _供应商ID;
        private string _供应商分类;
        private string _拼音码;
        private string _名称;
        private string _地址;
        private string _联系人;
        private string _联系电话;
        /// <summary>
        /// These decimal amounts are independent; none of the setters recalculates 应付额 or 期初欠款额
        /// from the others.
        /// </summary>
        private decimal _期初应付额;
        private decimal _期初已付额;
        private decimal _期初欠款额;
        private decimal _期初优惠额;
        private decimal _应付额;
        private int _已停用;
        private int _默认供应商;
        private string _供应商备注;
        private string _账号;
        private string _税号;
        private decimal _预付款;
        private decimal _期初预付额;
        private int _默认资产分类ID;
        private string _联系电话2;
        private decimal _采购折扣;
		public int 供应商ID
        {
            // Store-then-notify order lets a PropertyChanged handler read the new value, and the
            // event fires even when the value is unchanged.
            get => _供应商ID; set
            {
                _供应商ID = value;
                OnPropertyChanged(nameof(供应商ID));
            }
        }

        public string 供应商分类
        {
            get => _供应商分类; set
            {
                _供应商分类 = value;
                OnPropertyChanged(nameof(供应商分类));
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

        public string 名称
        {
            get => _名称; set
            {
                _名称 = value;
                OnPropertyChanged(nameof(名称));
            }
        }

        public string 地址
        {
            get => _地址; set
            {
                _地址 = value;
                OnPropertyChanged(nameof(地址));
            }
        }

        public string 联系人
        {
            get => _联系人; set
            {
                _联系人 = value;
                OnPropertyChanged(nameof(联系人));
            }
        }

        public string 联系电话
        {
            get => _联系电话; set
            {
                _联系电话 = value;
                OnPropertyChanged(nameof(联系电话));
            }
        }

        public decimal 期初应付额
        {
            get => _期初应付额; set
            {
                _期初应付额 = value;
                OnPropertyChanged(nameof(期初应付额));
            }
        }

        public decimal 期初已付额
        {
            get => _期初已付额; set
            {
                _期初已付额 = value;
                OnPropertyChanged(nameof(期初已付额));
            }
        }

        public decimal 期初欠款额
        {
            get => _期初欠款额; set
            {
                _期初欠款额 = value;
                OnPropertyChanged(nameof(期初欠款额));
            }
        }

        public decimal 期初优惠额
        {
            get => _期初优惠额; set
            {
                _期初优惠额 = value;
                OnPropertyChanged(nameof(期初优惠额));
            }
        }

        public decimal 应付额
        {
            get => _应付额; set
            {
                _应付额 = value;
                OnPropertyChanged(nameof(应付额));
            }
        }

        public int 已停用
        {
            get => _已停用; set
            {
                // An int with no range check, unlike the string 已停用 in SupplierChoose.
                _已停用 = value;
                OnPropertyChanged(nameof(已停用));
            }
        }

        public int 默认供应商
        {
            get => _默认供应商; set
            {
                _默认供应商 = value;
                OnPropertyChanged(nameof(默认供应商));
            }
        }

        public string 供应商备注
        {
            get => _供应商备注; set
            {
                _供应商备注 = value;
                OnPropertyChanged(nameof(供应商备注));
            }
        }

        public string 账号
        {
            get => _账号; set
            {
                _账号 = value;
                OnPropertyChanged(nameof(账号));
            }
        }

        public string 税号
        {
            get => _税号; set
            {
                _税号 = value;
                OnPropertyChanged(nameof(税号));
            }
        }

        public decimal 预付款
        {
            get => _预付款; set
            {
                _预付款 = value;
                OnPropertyChanged(nameof(预付款));
            }
        }

        public decimal 期初预付额
        {
            get => _期初预付额; set
            {
                _期初预付额 = value;
                OnPropertyChanged(nameof(期初预付额));
            }
        }

        public int 默认资产分类ID
        {
            get => _默认资产分类ID; set
            {
                _默认资产分类ID = value;
                OnPropertyChanged(nameof(默认资产分类ID));
            }
        }

        public string 联系电话2
        {
            get => _联系电话2; set
            {
                _联系电话2 = value;
                OnPropertyChanged(nameof(联系电话2));
            }
        }

        public decimal 采购折扣
        {
            get => _采购折扣; set
            {
                // nameof keeps the raised name equal to the property name, which is what a binding
                // path must match.
                _采购折扣 = value;
                OnPropertyChanged(nameof(采购折扣));
            }
        }
    }
}
