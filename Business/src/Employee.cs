/*
 * Holds one record as a Xamarin.Forms BindableObject so that views bound to it refresh when a
 * value is assigned. Each public property reads its private backing field. Each setter writes that
 * field and then calls OnPropertyChanged with the property's own name. No property reads or
 * changes another, and the class adds no methods of its own.
 */
using System;

namespace Business
{
    /// <summary>
    /// Derives from BindableObject only for OnPropertyChanged and the PropertyChanged event it
    /// raises. No BindableProperty is declared, so every value lives in the plain fields below
    /// rather than in the BindableObject value store.
    /// </summary>
    public class Employee : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// Until a setter runs, the int, decimal and DateTime fields hold their defaults (0 or
        /// DateTime.MinValue) and the string fields hold null. No setter validates or trims input.
        /// </summary>
        private int _员工ID;
        private int _门店ID;
        private string _姓名;
        private string _性别;
        private string _职务;
        private string _身份证号;
        private string _联系电话;
        private string _住址;
        /// <summary>
        /// Left unset, this stays default(DateTime), which is DateTime.MinValue, and that is the
        /// date a bound view shows.
        /// </summary>
        private DateTime _出生日期;
        /// <summary>
        /// Stored as decimal, so a base-ten fraction such as 0.05 is kept exactly instead of being
        /// rounded as a double would.
        /// </summary>
        private decimal _提成比例;
        /// <summary>
        /// These three are plain ints with no range check, so any number, not just 0 or 1, is
        /// stored and reported as given.
        /// </summary>
        private int _采购管理权;
        private int _销售管理权;
        private int _库存管理权;
        private string _备注;

        public int 员工ID
        {
            get => _员工ID; set
            {
                // The field is written before the notification so that a PropertyChanged handler
                // reading 员工ID gets the new value. The event fires even when the same value is
                // assigned again, so a bound view refreshes on every set.
                _员工ID = value;
                OnPropertyChanged(nameof(员工ID));
            }
        }
        public int 门店ID
        {
            get => _门店ID; set
            {
                _门店ID = value;
                OnPropertyChanged(nameof(门店ID));
            }
        }
        public string 姓名
        {
            get => _姓名; set
            {
                _姓名 = value;
                OnPropertyChanged(nameof(姓名));
            }
        }
        public string 性别
        {
            get => _性别; set
            {
                _性别 = value;
                OnPropertyChanged(nameof(性别));
            }
        }
        public string 职务
        {
            get => _职务; set
            {
                _职务 = value;
                OnPropertyChanged(nameof(职务));
            }
        }
        public string 身份证号
        {
            get => _身份证号; set
            {
                _身份证号 = value;
                OnPropertyChanged(nameof(身份证号));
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
        public string 住址
        {
            get => _住址; set
            {
                _住址 = value;
                OnPropertyChanged(nameof(住址));
            }
        }
        public DateTime 出生日期
        {
            get => _出生日期; set
            {
                _出生日期 = value;
                OnPropertyChanged(nameof(出生日期));
            }
        }
        public decimal 提成比例
        {
            get => _提成比例; set
            {
                _提成比例 = value;
                OnPropertyChanged(nameof(提成比例));
            }
        }
        public int 采购管理权
        {
            get => _采购管理权; set
            {
                _采购管理权 = value;
                OnPropertyChanged(nameof(采购管理权));
            }
        }
        public int 销售管理权
        {
            get => _销售管理权; set
            {
                _销售管理权 = value;
                OnPropertyChanged(nameof(销售管理权));
            }
        }
        public int 库存管理权
        {
            get => _库存管理权; set
            {
                _库存管理权 = value;
                OnPropertyChanged(nameof(库存管理权));
            }
        }
        public string 备注
        {
            get => _备注; set
            {
                _备注 = value;
                OnPropertyChanged(nameof(备注));
            }
        }
    }
}
