/*
 * Plain bindable data holders for inbound records, their summary rows, per-record detail lines and
 * inbound slips, with no logic beyond storage and change notification. Each property is a private
 * field plus a setter that stores the value and raises OnPropertyChanged with the property name,
 * so bound views refresh whenever a value is assigned. No property is derived from another, so
 * totals, quantities and prices keep whatever the filling code assigns. Query_ZhangIn and
 * Query_PiaoIn add a shallow Clone, and ZhangIn_Mingxi reuses every field of ZhangOut_Mingxi and
 * adds one more.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// One inbound record row. Besides its fields it carries a per-instance Guid string that Clone
    /// copies, so a clone and its source share the same identifier.
    /// </summary>
    public class Query_ZhangIn : BindableObject
    {
        /// <summary>
        /// Generated once when the object is built and settable only inside the class, so it stays
        /// fixed for the life of the instance; MemberwiseClone copies it unchanged.
        /// </summary>
        public string Guid { get; private set; } = System.Guid.NewGuid().ToString();

        private int _商品ID;
        /// <summary>
        /// Setters raise the change notification on every assignment, even when the new value
        /// equals the old one. The string passed must match the property name exactly, or bound
        /// views stop refreshing after a rename.
        /// </summary>
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
        }

        private int _帐供应商ID;
        public int 帐供应商ID
        {
            get { return _帐供应商ID; }
            set { _帐供应商ID = value; OnPropertyChanged("帐供应商ID"); }
        }

        private string _品名;
        public string 品名
        {
            get { return _品名; }
            set { _品名 = value; OnPropertyChanged("品名"); }
        }

        private string _规格;
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; OnPropertyChanged("规格"); }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        private string _副单位;
        public string 副单位
        {
            get { return _副单位; }
            set { _副单位 = value; OnPropertyChanged("副单位"); }
        }

        private decimal _副数量;
        public decimal 副数量
        {
            get { return _副数量; }
            set { _副数量 = value; OnPropertyChanged("副数量"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged("商家编码"); }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }

        /// <summary>
        /// Kept as an int, not a bool. Nothing here limits it to particular values or ties it to
        /// 序列号.
        /// </summary>
        private int _启用序列号;
        public int 启用序列号
        {
            get { return _启用序列号; }
            set { _启用序列号 = value; OnPropertyChanged("启用序列号"); }
        }

        private string _序列号;
        public string 序列号
        {
            get { return _序列号; }
            set { _序列号 = value; OnPropertyChanged("序列号"); }
        }

        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged("批号"); }
        }

        /// <summary>
        /// An unset DateTime holds DateTime.MinValue, so views bound here show that value until a
        /// real date is assigned; the same holds for every DateTime field in this file.
        /// </summary>
        private DateTime _有效期;
        public DateTime 有效期
        {
            get { return _有效期; }
            set { _有效期 = value; OnPropertyChanged("有效期"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        private decimal _进价;
        public decimal 进价
        {
            get { return _进价; }
            set { _进价 = value; OnPropertyChanged("进价"); }
        }

        /// <summary>
        /// 数量, 进价 and 金额 are independent. Setting 数量 to 3 and 进价 to 2 leaves 金额 at whatever it was,
        /// so callers must assign the product themselves.
        /// </summary>
        private decimal _金额;
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }

        /// <summary>
        /// Clone shares this same ImageSource reference with the copy rather than duplicating it.
        /// </summary>
        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set { _图片 = value; OnPropertyChanged("图片"); }
        }

        /// <summary>
        /// Shallow copy via MemberwiseClone: value fields are copied, while strings and the
        /// ImageSource are shared references. It returns object, so callers cast back to
        /// Query_ZhangIn.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Summary row with 商品ID, 仓库ID and item descriptors. It has no Guid or Clone, and its 数量 and 金额
    /// are plain stored values, not sums computed here.
    /// </summary>
    public class Query_ZhangIn_HuiZong : BindableObject
    {
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged("仓库ID"); }
        }

        private string _品名;
        public string 品名
        {
            get { return _品名; }
            set { _品名 = value; OnPropertyChanged("品名"); }
        }

        private string _规格;
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; OnPropertyChanged("规格"); }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
        }

        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged("商家编码"); }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        private decimal _金额;
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }
    }

    /// <summary>
    /// Detail line type written in compact one-line form. It follows the same store-then-notify
    /// pattern, and 金额 is not computed from 数量 and 进价.
    /// </summary>
    public class Query_ZhangIn_HuiZong_MingXi : BindableObject
    {
        private string _品名;
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged("品名"); } }
        private DateTime _日期;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged("日期"); } }
        private string _票号;
        public string 票号 { get { return _票号; } set { _票号 = value; OnPropertyChanged("票号"); } }
        private string _仓库名称;
        public string 仓库名称 { get { return _仓库名称; } set { _仓库名称 = value; OnPropertyChanged("仓库名称"); } }
        private string _单位;
        public string 单位 { get { return _单位; } set { _单位 = value; OnPropertyChanged("单位"); } }
        private decimal _数量;
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged("数量"); } }
        private decimal _进价;
        public decimal 进价 { get { return _进价; } set { _进价 = value; OnPropertyChanged("进价"); } }
        private decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged("金额"); } }
        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged("备注"); } }
    }

    /// <summary>
    /// Inherits every field and notification of ZhangOut_Mingxi and adds only 备注, so code that
    /// accepts a ZhangOut_Mingxi also accepts this type.
    /// </summary>
    public class ZhangIn_Mingxi : ZhangOut_Mingxi
    {
        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
    }
    /// <summary>
    /// Inbound slip header. Its money fields are stored separately with no check that they add up:
    /// for example, 入库金额 100 with 付款额 60 and 优惠额 10 does not set 欠款额 to 30 by itself.
    /// </summary>
    public class Query_PiaoIn : BindableObject
    {
        private int _入库票ID;
        public int 入库票ID
        {
            get { return _入库票ID; }
            set { _入库票ID = value; OnPropertyChanged("入库票ID"); }
        }

        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        private string _地址;
        public string 地址
        {
            get { return _地址; }
            set { _地址 = value; OnPropertyChanged("地址"); }
        }

        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        private string _操作员;
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged("操作员"); }
        }

        private string _付款方式;
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged("付款方式"); }
        }

        private string _票状态;
        public string 票状态
        {
            get { return _票状态; }
            set { _票状态 = value; OnPropertyChanged("票状态"); }
        }

        private int _新商品标志;
        public int 新商品标志
        {
            get { return _新商品标志; }
            set { _新商品标志 = value; OnPropertyChanged("新商品标志"); }
        }

        /// <summary>
        /// A stored bool with change notification, so a two-way binding can flip it from the view.
        /// </summary>
        private bool _is选中;
        public bool is选中
        {
            get { return _is选中; }
            set { _is选中 = value; OnPropertyChanged("is选中"); }
        }

        private int _品种数;
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged("品种数"); }
        }

        private decimal _入库金额;
        public decimal 入库金额
        {
            get { return _入库金额; }
            set { _入库金额 = value; OnPropertyChanged("入库金额"); }
        }

        private decimal _付款额;
        public decimal 付款额
        {
            get { return _付款额; }
            set { _付款额 = value; OnPropertyChanged("付款额"); }
        }

        private decimal _优惠额;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; OnPropertyChanged("优惠额"); }
        }

        private decimal _欠款额;
        public decimal 欠款额
        {
            get { return _欠款额; }
            set { _欠款额 = value; OnPropertyChanged("欠款额"); }
        }

        /// <summary>
        /// From here the properties use the compact one-line form but behave the same as the
        /// expanded ones above.
        /// </summary>
        private int _供应商ID;
        public int 供应商ID { get { return _供应商ID; } set { _供应商ID = value; OnPropertyChanged("供应商ID"); } }
        private int _仓库ID;
        public int 仓库ID { get { return _仓库ID; } set { _仓库ID = value; OnPropertyChanged("仓库ID"); } }
        private string _入库方式;
        public string 入库方式 { get { return _入库方式; } set { _入库方式 = value; OnPropertyChanged("入库方式"); } }
        private string _采购员;
        public string 采购员 { get { return _采购员; } set { _采购员 = value; OnPropertyChanged("采购员"); } }
        private string _单据号;
        public string 单据号 { get { return _单据号; } set { _单据号 = value; OnPropertyChanged("单据号"); } }
        private string _收款人;
        public string 收款人 { get { return _收款人; } set { _收款人 = value; OnPropertyChanged("收款人"); } }
        private string _付款人;
        public string 付款人 { get { return _付款人; } set { _付款人 = value; OnPropertyChanged("付款人"); } }

        /// <summary>
        /// Shallow copy like Query_ZhangIn.Clone. This type has no Guid, so the copy can be told
        /// apart from its source only by reference.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
