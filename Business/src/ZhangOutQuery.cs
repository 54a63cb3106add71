/*
 * Defines ZhangOutQuery, a bindable row holding a large set of text, decimal, int and DateTime
 * values plus an ImageSource. The constructor gives each new instance a Guid string, and the
 * private setter keeps it fixed for outside code. Clone makes a shallow copy that skips the
 * constructor and so carries the same Guid. Every other property is a stored value whose setter
 * raises PropertyChanged after writing, and none is derived from another.
 */
using Xamarin.Forms;
using System;

namespace Business
{
    //销售账查询实体
    public class ZhangOutQuery : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// _Guid holds the text form of a fresh System.Guid: 36 characters in the default D format,
        /// made of 32 hex digits split by four hyphens.
        /// </summary>
        private string _Guid;
        /// <summary>
        /// The setter is private, so outside code can read Guid but not replace it. Within the
        /// class only the constructor assigns it, and it still raises PropertyChanged like the
        /// other setters.
        /// </summary>
        public string Guid { get { return _Guid; } private set { _Guid = value; OnPropertyChanged(nameof(Guid)); } }
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged(nameof(日期)); }
        }
        private DateTime _时间;
        public DateTime 时间
        {
            get { return _时间; }
            set { _时间 = value; OnPropertyChanged(nameof(时间)); }
        }
        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged(nameof(票号)); }
        }
        /// <summary>
        /// 利润 is stored, not computed from 卖价, 进价 or 数量, so editing any of those leaves 利润 as it
        /// was.
        /// </summary>
        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged(nameof(利润)); }
        }
        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged(nameof(商家编码)); }
        }
        private string _品名;
        public string 品名
        {
            get { return _品名; }
            set { _品名 = value; OnPropertyChanged(nameof(品名)); }
        }
        private string _规格;
        public string 规格
        {
            get { return _规格; }
            set { _规格 = value; OnPropertyChanged(nameof(规格)); }
        }
        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged(nameof(单位)); }
        }
        /// <summary>
        /// 数量, 卖价, 进价, 成本金额 and 销售金额 each have their own field. A 数量 of 3 with a 卖价 of 10 does not
        /// make 销售金额 30 here, so the caller must set every amount it wants shown.
        /// </summary>
        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged(nameof(数量)); }
        }
        private decimal _卖价;
        public decimal 卖价
        {
            get { return _卖价; }
            set { _卖价 = value; OnPropertyChanged(nameof(卖价)); }
        }
        private decimal _进价;
        public decimal 进价
        {
            get { return _进价; }
            set { _进价 = value; OnPropertyChanged(nameof(进价)); }
        }
        private decimal _成本金额;
        public decimal 成本金额
        {
            get { return _成本金额; }
            set { _成本金额 = value; OnPropertyChanged(nameof(成本金额)); }
        }
        /// <summary>
        /// 折扣 accepts any decimal with no range enforced, so a negative value, or one above 1 or
        /// 100, is stored unchanged.
        /// </summary>
        private decimal _折扣;
        public decimal 折扣
        {
            get { return _折扣; }
            set { _折扣 = value; OnPropertyChanged(nameof(折扣)); }
        }
        private string _顾客分类;
        public string 顾客分类
        {
            get { return _顾客分类; }
            set { _顾客分类 = value; OnPropertyChanged(nameof(顾客分类)); }
        }
        private string _顾客所属区域;
        public string 顾客所属区域
        {
            get { return _顾客所属区域; }
            set { _顾客所属区域 = value; OnPropertyChanged(nameof(顾客所属区域)); }
        }
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged(nameof(商品ID)); }
        }
        /// <summary>
        /// 启用序列号 is an int rather than a bool, and any int is accepted. It is not linked to the 序列号
        /// string further down.
        /// </summary>
        private int _启用序列号;
        public int 启用序列号
        {
            get { return _启用序列号; }
            set { _启用序列号 = value; OnPropertyChanged(nameof(启用序列号)); }
        }
        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged(nameof(销售金额)); }
        }
        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged(nameof(顾客名称)); }
        }
        private string _顾客地址;
        public string 顾客地址
        {
            get { return _顾客地址; }
            set { _顾客地址 = value; OnPropertyChanged(nameof(顾客地址)); }
        }
        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); }
        }
        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged(nameof(品牌)); }
        }
        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged(nameof(批号)); }
        }
        private decimal _收银;
        public decimal 收银
        {
            get { return _收银; }
            set { _收银 = value; OnPropertyChanged(nameof(收银)); }
        }
        private string _业务员;
        public string 业务员
        {
            get { return _业务员; }
            set { _业务员 = value; OnPropertyChanged(nameof(业务员)); }
        }
        private string _收款员;
        public string 收款员
        {
            get { return _收款员; }
            set { _收款员 = value; OnPropertyChanged(nameof(收款员)); }
        }
        private string _付款方式;
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged(nameof(付款方式)); }
        }
        private string _序列号;
        public string 序列号
        {
            get { return _序列号; }
            set { _序列号 = value; OnPropertyChanged(nameof(序列号)); }
        }
        private string _销售方式;
        public string 销售方式
        {
            get { return _销售方式; }
            set { _销售方式 = value; OnPropertyChanged(nameof(销售方式)); }
        }
        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged(nameof(备注)); }
        }
        /// <summary>
        /// 副数量 and 副单位 are set apart from 数量 and 单位. No ratio between them is kept, so each must be
        /// assigned.
        /// </summary>
        private decimal _副数量;
        public decimal 副数量
        {
            get { return _副数量; }
            set { _副数量 = value; OnPropertyChanged(nameof(副数量)); }
        }
        private string _副单位;
        public string 副单位
        {
            get { return _副单位; }
            set { _副单位 = value; OnPropertyChanged(nameof(副单位)); }
        }
        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged(nameof(条码)); }
        }
        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set { _分类编号 = value; OnPropertyChanged(nameof(分类编号)); }
        }
        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set { _零售价 = value; OnPropertyChanged(nameof(零售价)); }
        }
        private string _供应商名称;
        public string 供应商名称
        {
            get { return _供应商名称; }
            set { _供应商名称 = value; OnPropertyChanged(nameof(供应商名称)); }
        }
        /// <summary>
        /// 有效期 is a non-nullable DateTime, so a row with no value reports DateTime.MinValue; a view
        /// that should show a blank must handle that value itself.
        /// </summary>
        private DateTime _有效期;
        public DateTime 有效期
        {
            get { return _有效期; }
            set { _有效期 = value; OnPropertyChanged(nameof(有效期)); }
        }
        private string _帐备注;
        public string 帐备注
        {
            get { return _帐备注; }
            set { _帐备注 = value; OnPropertyChanged(nameof(帐备注)); }
        }
        /// <summary>
        /// 图片 holds a Xamarin.Forms ImageSource reference. The row does not load or own the image,
        /// and a Clone shares the same ImageSource object with its source.
        /// </summary>
        private ImageSource _图片;
        public ImageSource 图片
        {
            get { return _图片; }
            set { _图片 = value; OnPropertyChanged(nameof(图片)); }
        }
        private string _商品分类名称;
        public string 商品分类名称
        {
            get { return _商品分类名称; }
            set { _商品分类名称 = value; OnPropertyChanged(nameof(商品分类名称)); }
        }
        private string _关联订单;
        public string 关联订单
        {
            get { return _关联订单; }
            set { _关联订单 = value; OnPropertyChanged(nameof(关联订单)); }
        }
        private string _单据号;
        public string 单据号
        {
            get { return _单据号; }
            set { _单据号 = value; OnPropertyChanged(nameof(单据号)); }
        }
        /// <summary>
        /// 联系电话1 and 传真号 are strings separate from 联系电话, and none of them is checked for format.
        /// </summary>
        private string _联系电话1;
        public string 联系电话1
        {
            get { return _联系电话1; }
            set { _联系电话1 = value; OnPropertyChanged(nameof(联系电话1)); }
        }
        private string _传真号;
        public string 传真号
        {
            get { return _传真号; }
            set { _传真号 = value; OnPropertyChanged(nameof(传真号)); }
        }
        private string _顾客备注;
        public string 顾客备注
        {
            get { return _顾客备注; }
            set { _顾客备注 = value; OnPropertyChanged(nameof(顾客备注)); }
        }
        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged(nameof(商品备注)); }
        }
        private string _操作员;
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged(nameof(操作员)); }
        }
        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged(nameof(仓库名称)); }
        }
        /// <summary>
        /// 赠品标志 is an int, not a bool, so any int value is stored as given.
        /// </summary>
        private int _赠品标志;
        public int 赠品标志
        {
            get { return _赠品标志; }
            set { _赠品标志 = value; OnPropertyChanged(nameof(赠品标志)); }
        }
        private int _销售帐ID;
        public int 销售帐ID
        {
            get { return _销售帐ID; }
            set { _销售帐ID = value; OnPropertyChanged(nameof(销售帐ID)); }
        }
        /// <summary>
        /// 销售票ID has the same name and type as the property on PiaoOut and PiaoOutQuery, but this
        /// row holds no reference to either; matching rows is up to the caller.
        /// </summary>
        private int _销售票ID;
        public int 销售票ID
        {
            get { return _销售票ID; }
            set { _销售票ID = value; OnPropertyChanged(nameof(销售票ID)); }
        }
        private int _帐供应商ID;
        public int 帐供应商ID
        {
            get { return _帐供应商ID; }
            set { _帐供应商ID = value; OnPropertyChanged(nameof(帐供应商ID)); }
        }
        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged(nameof(仓库ID)); }
        }

        /// <summary>
        /// Runs for every new instance and fills Guid. The type is written as System.Guid because
        /// inside this class the bare name Guid means the string property, which has no NewGuid
        /// method. The assignment goes through the setter, so PropertyChanged fires here, before
        /// any handler can have been attached.
        /// </summary>
        public ZhangOutQuery()
        {
            Guid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// MemberwiseClone skips the constructor, so the copy keeps this row's Guid string, and
        /// code that tells rows apart by Guid will treat a clone and its source as the same row.
        /// The copy is shallow and typed object, so callers cast it back to ZhangOutQuery.
        /// </summary>
        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
