/*
 * Bindable data holders for outbound detail lines, per-record summary lines, totals, a
 * slip-plus-customer bundle and a single price. Every property stores into a private field and
 * raises OnPropertyChanged with its name on each assignment, so bound views refresh whenever the
 * value is set. Nothing is calculated here: amounts, profits and totals keep whatever values the
 * filling code assigns. ZhangOut_Mingxi is also the base of ZhangIn_Mingxi, so fields added to it
 * appear in both.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// Wide detail line type. Adding, removing or renaming a property here also changes
    /// ZhangIn_Mingxi, which inherits all of them.
    /// </summary>
    public class ZhangOut_Mingxi : BindableObject
    {
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        /// <summary>
        /// 日期 and 时间 are separate DateTime values. Nothing here keeps them in step, and both read
        /// DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _时间;
        public DateTime 时间
        {
            get { return _时间; }
            set { _时间 = value; OnPropertyChanged("时间"); }
        }

        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        /// <summary>
        /// 单据号 is separate from 票号. Both are free strings with no format or uniqueness check here.
        /// </summary>
        private string _单据号;
        public string 单据号
        {
            get { return _单据号; }
            set { _单据号 = value; OnPropertyChanged("单据号"); }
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
        /// 基本单位 is stored next to 单位 with no conversion factor between them, so no quantity is
        /// rescaled when either changes.
        /// </summary>
        private string _基本单位;
        public string 基本单位
        {
            get { return _基本单位; }
            set { _基本单位 = value; OnPropertyChanged("基本单位"); }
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

        private string _商品分类名称;
        public string 商品分类名称
        {
            get { return _商品分类名称; }
            set { _商品分类名称 = value; OnPropertyChanged("商品分类名称"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        /// <summary>
        /// 数量 and 销售量 are stored independently; setting one does not update the other.
        /// </summary>
        private decimal _销售量;
        public decimal 销售量
        {
            get { return _销售量; }
            set { _销售量 = value; OnPropertyChanged("销售量"); }
        }

        private decimal _卖价;
        public decimal 卖价
        {
            get { return _卖价; }
            set { _卖价 = value; OnPropertyChanged("卖价"); }
        }

        /// <summary>
        /// 卖价 and 售价 are two distinct stored prices with no link between them.
        /// </summary>
        private decimal _售价;
        public decimal 售价
        {
            get { return _售价; }
            set { _售价 = value; OnPropertyChanged("售价"); }
        }

        private decimal _进价;
        public decimal 进价
        {
            get { return _进价; }
            set { _进价 = value; OnPropertyChanged("进价"); }
        }

        /// <summary>
        /// A plain stored decimal. Nothing here applies it to any price or amount, and no range is
        /// enforced.
        /// </summary>
        private decimal _折扣;
        public decimal 折扣
        {
            get { return _折扣; }
            set { _折扣 = value; OnPropertyChanged("折扣"); }
        }

        private decimal _成本金额;
        public decimal 成本金额
        {
            get { return _成本金额; }
            set { _成本金额 = value; OnPropertyChanged("成本金额"); }
        }

        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged("销售金额"); }
        }

        /// <summary>
        /// 含税金额 is stored apart from 销售金额, and no tax rate is applied here.
        /// </summary>
        private decimal _含税金额;
        public decimal 含税金额
        {
            get { return _含税金额; }
            set { _含税金额 = value; OnPropertyChanged("含税金额"); }
        }

        /// <summary>
        /// Not derived here: with 销售金额 120 and 成本金额 80, 利润 stays 0 until the filling code assigns
        /// 40 itself.
        /// </summary>
        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged("利润"); }
        }

        private decimal _收银;
        public decimal 收银
        {
            get { return _收银; }
            set { _收银 = value; OnPropertyChanged("收银"); }
        }

        private string _货位;
        public string 货位
        {
            get { return _货位; }
            set { _货位 = value; OnPropertyChanged("货位"); }
        }

        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged("批号"); }
        }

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

        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged("顾客名称"); }
        }

        private string _顾客分类;
        public string 顾客分类
        {
            get { return _顾客分类; }
            set { _顾客分类 = value; OnPropertyChanged("顾客分类"); }
        }

        private string _顾客地址;
        public string 顾客地址
        {
            get { return _顾客地址; }
            set { _顾客地址 = value; OnPropertyChanged("顾客地址"); }
        }

        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged("联系电话"); }
        }

        private string _供应商名称;
        public string 供应商名称
        {
            get { return _供应商名称; }
            set { _供应商名称 = value; OnPropertyChanged("供应商名称"); }
        }

        private string _业务员;
        public string 业务员
        {
            get { return _业务员; }
            set { _业务员 = value; OnPropertyChanged("业务员"); }
        }

        private string _收款员;
        public string 收款员
        {
            get { return _收款员; }
            set { _收款员 = value; OnPropertyChanged("收款员"); }
        }

        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        private string _门店;
        public string 门店
        {
            get { return _门店; }
            set { _门店 = value; OnPropertyChanged("门店"); }
        }

        private string _付款方式;
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged("付款方式"); }
        }

        private string _销售方式;
        public string 销售方式
        {
            get { return _销售方式; }
            set { _销售方式 = value; OnPropertyChanged("销售方式"); }
        }

        private string _帐备注;
        public string 帐备注
        {
            get { return _帐备注; }
            set { _帐备注 = value; OnPropertyChanged("帐备注"); }
        }

        /// <summary>
        /// 自定义1 to 自定义4 are four free string slots with identical behaviour, and this type attaches
        /// no meaning to them.
        /// </summary>
        private string _自定义1;
        public string 自定义1
        {
            get { return _自定义1; }
            set { _自定义1 = value; OnPropertyChanged("自定义1"); }
        }

        private string _自定义2;
        public string 自定义2
        {
            get { return _自定义2; }
            set { _自定义2 = value; OnPropertyChanged("自定义2"); }
        }

        private string _自定义3;
        public string 自定义3
        {
            get { return _自定义3; }
            set { _自定义3 = value; OnPropertyChanged("自定义3"); }
        }

        private string _自定义4;
        public string 自定义4
        {
            get { return _自定义4; }
            set { _自定义4 = value; OnPropertyChanged("自定义4"); }
        }
    }

    /// <summary>
    /// Compact per-record line. 销售金额 is stored as given, not multiplied out from 数量 and 卖价.
    /// </summary>
    public class ZhangOutQueryHuiZong_MingXi : BindableObject
    {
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

        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged("顾客名称"); }
        }

        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged("数量"); }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set { _单位 = value; OnPropertyChanged("单位"); }
        }

        private decimal _卖价;
        public decimal 卖价
        {
            get { return _卖价; }
            set { _卖价 = value; OnPropertyChanged("卖价"); }
        }

        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged("销售金额"); }
        }
    }

    /// <summary>
    /// Totals container. Its four values are only assigned, never summed here from any list of
    /// lines, and 总利润 is not computed from the two amount totals.
    /// </summary>
    public class ZhangOutQueryHuiZong_HeJi : BindableObject
    {
        private decimal _总数量;
        public decimal 总数量
        {
            get { return _总数量; }
            set { _总数量 = value; OnPropertyChanged("总数量"); }
        }

        private decimal _销售总金额;
        public decimal 销售总金额
        {
            get { return _销售总金额; }
            set { _销售总金额 = value; OnPropertyChanged("销售总金额"); }
        }

        private decimal _成本总金额;
        public decimal 成本总金额
        {
            get { return _成本总金额; }
            set { _成本总金额 = value; OnPropertyChanged("成本总金额"); }
        }

        private decimal _总利润;
        public decimal 总利润
        {
            get { return _总利润; }
            set { _总利润 = value; OnPropertyChanged("总利润"); }
        }
    }

    /// <summary>
    /// Bundles a PiaoOut, a Customer and a list of ZhangOutQuery so one object carries all three
    /// through binding. Each stays null until assigned, since nothing initialises them.
    /// </summary>
    public class PiaoOutZhangOutCustomerQuery : BindableObject
    {
        private PiaoOut _piao;
        public PiaoOut piao
        {
            get { return _piao; }
            set { _piao = value; OnPropertyChanged("piao"); }
        }

        private Customer _customer;
        public Customer customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }

        /// <summary>
        /// Notification fires only when a new list is assigned to zhang. Adding or removing items
        /// in the existing list does not raise a change for this property.
        /// </summary>
        private IList<ZhangOutQuery> _zhang;
        public IList<ZhangOutQuery> zhang
        {
            get { return _zhang; }
            set { _zhang = value; OnPropertyChanged("zhang"); }
        }
    }

    /// <summary>
    /// A single bindable 卖价 value.
    /// </summary>
    public class HistoryPrice : BindableObject
    {
        private decimal _卖价;
        public decimal 卖价
        {
            get { return _卖价; }
            set { _卖价 = value; OnPropertyChanged("卖价"); }
        }
    }
}
