/*
 * Holds Xamarin.Forms bindable data for goods and goods categories. Every property keeps a private
 * backing field, and its setter stores the value and then calls BindableObject.OnPropertyChanged
 * with the property's name as a string literal, so bound views refresh. No class here computes or
 * validates anything, and values move between classes only when outside code copies properties.
 * Same-named properties share the same type across GoodsQuery, GoodsEdit and Save_Goods, and
 * across GoodsType and Save_GoodsType, so values copy across one to one.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// Carries the widest set of goods fields in this file. Each property is independent: nothing
    /// here keeps 特价, 最低限价, 普通限价 or 零售价 in any relation to one another, and unset decimals read as
    /// 0.
    /// </summary>
    public class GoodsQuery : BindableObject
    {
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            // The setter has no equality check, so it raises PropertyChanged on every assignment,
            // even when the value is unchanged. The literal must match the property name exactly,
            // or bindings to 商品ID will not refresh.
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

        private string _分类;
        public string 分类
        {
            get { return _分类; }
            set { _分类 = value; OnPropertyChanged("分类"); }
        }

        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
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

        /// <summary>
        /// Prices are decimal, so base-10 amounts stay exact (0.1m + 0.2m equals 0.3m). An unset
        /// price reads as 0 and cannot be told apart from a real zero.
        /// </summary>
        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged("零售价"); }
        }

        private decimal _特价;
        public decimal 特价
        {
            get { return _特价; }
            set { _特价 = value; OnPropertyChanged("特价"); }
        }

        private decimal _最低限价;
        public decimal 最低限价
        {
            get { return _最低限价; }
            set { _最低限价 = value; OnPropertyChanged("最低限价"); }
        }

        private decimal _普通限价;
        public decimal 普通限价
        {
            get { return _普通限价; }
            set { _普通限价 = value; OnPropertyChanged("普通限价"); }
        }

        private decimal _默认进价;
        public decimal 默认进价
        {
            get { return _默认进价; }
            set { _默认进价 = value; OnPropertyChanged("默认进价"); }
        }

        private decimal _商品折扣;
        public decimal 商品折扣
        {
            get { return _商品折扣; }
            set { _商品折扣 = value; OnPropertyChanged("商品折扣"); }
        }

        private decimal _积分金额;
        public decimal 积分金额
        {
            get { return _积分金额; }
            set { _积分金额 = value; OnPropertyChanged("积分金额"); }
        }

        private decimal _预警下限;
        public decimal 预警下限
        {
            get { return _预警下限; }
            set { _预警下限 = value; OnPropertyChanged("预警下限"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        /// <summary>
        /// The 是否 properties are strings rather than bool, so any test on them compares exact text,
        /// including case and spacing.
        /// </summary>
        private string _是否已停用;
        public string 是否已停用
        {
            get { return _是否已停用; }
            set { _是否已停用 = value; OnPropertyChanged("是否已停用"); }
        }

        private string _是否特价商品;
        public string 是否特价商品
        {
            get { return _是否特价商品; }
            set { _是否特价商品 = value; OnPropertyChanged("是否特价商品"); }
        }

        private string _是否计算库存;
        public string 是否计算库存
        {
            get { return _是否计算库存; }
            set { _是否计算库存 = value; OnPropertyChanged("是否计算库存"); }
        }

        private string _是否启用序列号;
        public string 是否启用序列号
        {
            get { return _是否启用序列号; }
            set { _是否启用序列号 = value; OnPropertyChanged("是否启用序列号"); }
        }

        /// <summary>
        /// 图片ID, 图片长度 and 图片 are stored separately. Setting one does not update the others, so
        /// whoever loads the image must set all three to keep them consistent.
        /// </summary>
        private int _图片ID;
        public int 图片ID
        {
            get { return _图片ID; }
            set { _图片ID = value; OnPropertyChanged("图片ID"); }
        }

        private int _图片长度;
        public int 图片长度
        {
            get { return _图片长度; }
            set { _图片长度 = value; OnPropertyChanged("图片长度"); }
        }

        /// <summary>
        /// Stays null until assigned, and an Image bound to it then shows nothing.
        /// </summary>
        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set { _图片 = value; OnPropertyChanged("图片"); }
        }
    }

    /// <summary>
    /// Holds one category row. 分类ID and 上级ID are both ints, so a value of one can be matched
    /// directly against the other, and both read 0 when unset.
    /// </summary>
    public class GoodsType : BindableObject
    {
        private int _分类ID;
        public int 分类ID
        {
            get { return _分类ID; }
            set { _分类ID = value; OnPropertyChanged("分类ID"); }
        }

        private int _上级ID;
        public int 上级ID
        {
            get { return _上级ID; }
            set { _上级ID = value; OnPropertyChanged("上级ID"); }
        }

        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }

        /// <summary>
        /// 序号 is a string, so any ordering by it is textual: "10" sorts before "9".
        /// </summary>
        private string _序号;
        public string 序号
        {
            get { return _序号; }
            set { _序号 = value; OnPropertyChanged("序号"); }
        }
    }

    /// <summary>
    /// Wraps one GoodsQuery. Replacing goods raises "goods", while edits to the held object's own
    /// properties raise on that object. A binding path such as goods.品名 still follows both, because
    /// Xamarin.Forms subscribes at each step of the path.
    /// </summary>
    public class GoodsAndGoodsType : BindableObject
    {
        private GoodsQuery _goods;
        public GoodsQuery goods
        {
            get { return _goods; }
            set { _goods = value; OnPropertyChanged("goods"); }
        }
    }

    /// <summary>
    /// Holds five of GoodsQuery's properties with the same names and types, so values copy over
    /// directly.
    /// </summary>
    public class GoodsEdit : BindableObject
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

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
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
    }

    /// <summary>
    /// Holds twelve properties, and each matches a GoodsQuery property in name and type. The stock,
    /// special-price and image fields are left out, so copying from GoodsQuery carries only these
    /// twelve.
    /// </summary>
    public class Save_Goods : BindableObject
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

        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged("拼音码"); }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged("条码"); }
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

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged("品牌"); }
        }

        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged("分类编号"); }
        }

        private string _分类;
        public string 分类
        {
            get { return _分类; }
            set { _分类 = value; OnPropertyChanged("分类"); }
        }

        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged("零售价"); }
        }

        private decimal _默认进价;
        public decimal 默认进价
        {
            get { return _默认进价; }
            set { _默认进价 = value; OnPropertyChanged("默认进价"); }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged("商品备注"); }
        }
    }

    /// <summary>
    /// Matches GoodsType except that it lacks 分类编号 and 序号, so those two are dropped when a
    /// GoodsType is copied into it.
    /// </summary>
    public class Save_GoodsType : BindableObject
    {
        private int _分类ID;
        public int 分类ID
        {
            get { return _分类ID; }
            set { _分类ID = value; OnPropertyChanged("分类ID"); }
        }

        private int _上级ID;
        public int 上级ID
        {
            get { return _上级ID; }
            set { _上级ID = value; OnPropertyChanged("上级ID"); }
        }

        private string _名称;
        public string 名称
        {
            get { return _名称; }
            set { _名称 = value; OnPropertyChanged("名称"); }
        }
    }
}
