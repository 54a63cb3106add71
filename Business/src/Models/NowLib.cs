/*
 * Holds bindable rows and totals for stock queries. NowLib_Query is the detailed row,
 * NowLib_Query_HuiZong the summary row with an image, NowLib_Query_HuiZong_HeJi its totals, and
 * NowLibYuJing with NowLibYuJing_HeJi a separate row-and-total pair. None of these classes does
 * arithmetic: amounts and totals arrive already filled by outside code, and each setter only
 * stores the value and raises PropertyChanged under the literal name.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// Each row carries three int keys (商品ID, 仓库ID, 供应商ID) plus 批号, 有效期 and 序列号. Two rows for the
    /// same 商品ID can therefore differ by any of these.
    /// </summary>
    public class NowLib_Query : BindableObject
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

        private int _供应商ID;
        public int 供应商ID
        {
            get { return _供应商ID; }
            set { _供应商ID = value; OnPropertyChanged("供应商ID"); }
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

        /// <summary>
        /// 副单位 and 副数量 sit beside 单位 and 数量, but no conversion between the two pairs happens here.
        /// Each pair holds whatever was assigned to it.
        /// </summary>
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

        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged("商家编码"); }
        }

        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }

        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged("批号"); }
        }

        /// <summary>
        /// A non-nullable DateTime, so a row without a date reads DateTime.MinValue. A missing date
        /// can be detected only by checking for that value, not for null.
        /// </summary>
        private DateTime _有效期;
        public DateTime 有效期
        {
            get { return _有效期; }
            set { _有效期 = value; OnPropertyChanged("有效期"); }
        }

        private string _序列号;
        public string 序列号
        {
            get { return _序列号; }
            set { _序列号 = value; OnPropertyChanged("序列号"); }
        }

        /// <summary>
        /// Named 启用序列号 here but 是否启用序列号 in GoodsQuery. Both are strings, yet copying by property
        /// name will not carry this value between the two classes.
        /// </summary>
        private string _启用序列号;
        public string 启用序列号
        {
            get { return _启用序列号; }
            set { _启用序列号 = value; OnPropertyChanged("启用序列号"); }
        }

        private decimal _进价;
        public decimal 进价
        {
            get { return _进价; }
            set { _进价 = value; OnPropertyChanged("进价"); }
        }

        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged("零售价"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        /// <summary>
        /// Stored rather than derived. With 进价 2.50 and 数量 4, 金额 reads 10.00 only if the filling
        /// code set it that way, and later changes to 进价 or 数量 leave it as is.
        /// </summary>
        private decimal _金额;
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }

        private string _供应商名称;
        public string 供应商名称
        {
            get { return _供应商名称; }
            set { _供应商名称 = value; OnPropertyChanged("供应商名称"); }
        }
    }

    /// <summary>
    /// Lacks NowLib_Query's 仓库ID, 供应商ID, 批号 and 有效期, so one summary row cannot tell those apart. It
    /// adds 拼音码, 商品备注, 零售金额 and 图片.
    /// </summary>
    public class NowLib_Query_HuiZong : BindableObject
    {
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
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

        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged("零售价"); }
        }

        /// <summary>
        /// 金额 and 零售金额 are both stored. Nothing here ties 零售金额 to 零售价 × 数量.
        /// </summary>
        private decimal _金额;
        public decimal 金额
        {
            get { return _金额; }
            set { _金额 = value; OnPropertyChanged("金额"); }
        }

        private decimal _零售金额;
        public decimal 零售金额
        {
            get { return _零售金额; }
            set { _零售金额 = value; OnPropertyChanged("零售金额"); }
        }

        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set { _图片 = value; OnPropertyChanged("图片"); }
        }
    }

    /// <summary>
    /// The totals are not summed here. Three HuiZong rows with 数量 2, 5 and 1 give 总数量 8 only when
    /// outside code sets it. HuiZong rows carry no 进价, so 进价总金额 cannot be rebuilt from those rows
    /// alone.
    /// </summary>
    public class NowLib_Query_HuiZong_HeJi : BindableObject
    {
        private decimal _总数量;
        public decimal 总数量
        {
            get { return _总数量; }
            set { _总数量 = value; OnPropertyChanged("总数量"); }
        }

        private decimal _零售总金额;
        public decimal 零售总金额
        {
            get { return _零售总金额; }
            set { _零售总金额 = value; OnPropertyChanged("零售总金额"); }
        }

        private decimal _进价总金额;
        public decimal 进价总金额
        {
            get { return _进价总金额; }
            set { _进价总金额 = value; OnPropertyChanged("进价总金额"); }
        }
    }

    /// <summary>
    /// 数量 and 预警下限 are both decimal and can be compared directly, but this class does not compare
    /// them and carries no 商品ID.
    /// </summary>
    public class NowLibYuJing : BindableObject
    {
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

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        private decimal _预警下限;
        public decimal 预警下限
        {
            get { return _预警下限; }
            set { _预警下限 = value; OnPropertyChanged("预警下限"); }
        }

        private string _分类;
        public string 分类
        {
            get { return _分类; }
            set { _分类 = value; OnPropertyChanged("分类"); }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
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
    }

    /// <summary>
    /// 总条数 is an int count and 库存数量 a decimal sum, and neither is derived from NowLibYuJing rows
    /// here.
    /// </summary>
    public class NowLibYuJing_HeJi : BindableObject
    {
        private int _总条数;
        public int 总条数
        {
            get { return _总条数; }
            set { _总条数 = value; OnPropertyChanged("总条数"); }
        }

        private decimal _库存数量;
        public decimal 库存数量
        {
            get { return _库存数量; }
            set { _库存数量 = value; OnPropertyChanged("库存数量"); }
        }
    }
}
