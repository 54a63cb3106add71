/*
 * Holds one supplier row for choosing from a list, using the same pattern as Supplier: each setter
 * stores its field and raises PropertyChanged under the property's name. It adds 最近采购日期 and
 * 默认付款方式. It declares 默认供应商 and 已停用 as strings rather than the ints used in Supplier and
 * SupplierQuery, so values copied between these classes must be converted. Nothing relates one
 * property to another.
 */
using System;

namespace Business
{
    public class SupplierChoose : Xamarin.Forms.BindableObject
    {
        private int _供应商ID;
        private string _供应商分类;
        private string _拼音码;
        private string _名称;
        private string _地址;
        private string _联系人;
        private string _联系电话;
        private string _联系电话2;
        private decimal _期初应付额;
        private decimal _期初已付额;
        private decimal _期初欠款额;
        private decimal _期初优惠额;
        private decimal _应付额;
        private string _供应商备注;

        /// <summary>
        /// Declared apart from the other amounts but, like them, a decimal that starts at 0 and is
        /// not derived from any other field.
        /// </summary>
        private decimal _期初预付额;

        private string _账号;
        private string _税号;
        private decimal _预付款;
        private int _默认资产分类ID;
        /// <summary>
        /// A DateTime field left unset reads as DateTime.MinValue, so a view bound to it shows that
        /// date rather than an empty one.
        /// </summary>
        private DateTime _最近采购日期;
        /// <summary>
        /// These two are strings, so the text the source supplies is kept as is, and null is the
        /// default.
        /// </summary>
        private string _默认供应商;
        private string _已停用;
        private string _默认付款方式;
        private decimal _采购折扣;
        public int 供应商ID
        {
            // The value is stored before OnPropertyChanged runs, so a handler sees the new 供应商ID.
            // The event fires on every assignment, including an unchanged value.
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
        public string 联系电话2
        {
            get => _联系电话2; set
            {
                _联系电话2 = value;
                OnPropertyChanged(nameof(联系电话2));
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
                // Only stored and notified; it is not derived from the 期初 amounts, which are set
                // separately.
                _应付额 = value;
                OnPropertyChanged(nameof(应付额));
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
        public decimal 期初预付额
        {
            get => _期初预付额; set
            {
                _期初预付额 = value;
                OnPropertyChanged(nameof(期初预付额));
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
        public int 默认资产分类ID
        {
            get => _默认资产分类ID; set
            {
                _默认资产分类ID = value;
                OnPropertyChanged(nameof(默认资产分类ID));
            }
        }
        public DateTime 最近采购日期
        {
            get => _最近采购日期; set
            {
                // Setting this raises PropertyChanged even for the same DateTime, so bound date
                // views refresh on each assignment.
                _最近采购日期 = value;
                OnPropertyChanged(nameof(最近采购日期));
            }
        }
        public string 默认供应商
        {
            get => _默认供应商; set
            {
                _默认供应商 = value;
                OnPropertyChanged(nameof(默认供应商));
            }
        }
        public string 已停用
        {
            get => _已停用; set
            {
                // As a string, a check of this value compares text, not numbers, and a view or
                // converter bound to it receives the text unchanged.
                _已停用 = value;
                OnPropertyChanged(nameof(已停用));
            }
        }
        public string 默认付款方式
        {
            get => _默认付款方式; set
            {
                _默认付款方式 = value;
                OnPropertyChanged(nameof(默认付款方式));
            }
        }
        public decimal 采购折扣
        {
            get => _采购折扣; set
            {
                // Stored as decimal with no range check, so values above 1 or below 0 are kept as
                // given.
                _采购折扣 = value;
                OnPropertyChanged(nameof(采购折扣));
            }
        }
    }
}
