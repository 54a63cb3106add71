/*
 * Defines three bindable row shapes: PiaoOut with IDs, text and decimal amounts for one record,
 * PiaoOutQuery_HeJi with summary figures, and PiaoOutQuery with one record plus customer text, a
 * selection flag and a Clone method. The classes share no state and call none of each other's
 * members. Many property names recur across them, but any copying between them is done by hand,
 * name by name. Each setter writes its field first and only then raises PropertyChanged, so a
 * handler that reads the property sees the new value.
 */
using System;

namespace Business
{
    //销售票实体
    public class PiaoOut : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// 销售票ID and the other int IDs start at 0, and no member here assigns them, so 0 is what a
        /// reader sees until a caller sets a value.
        /// </summary>
        private int _销售票ID;
        public int 销售票ID
        {
            get { return _销售票ID; }
            set { _销售票ID = value; OnPropertyChanged(nameof(销售票ID)); }
        }
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            set { _顾客ID = value; OnPropertyChanged(nameof(顾客ID)); }
        }
        private int _班组ID;
        public int 班组ID
        {
            get { return _班组ID; }
            set { _班组ID = value; OnPropertyChanged(nameof(班组ID)); }
        }
        /// <summary>
        /// 强制仓库ID, 退入仓库ID and 仓库ID are three separate ints; setting one never changes another.
        /// </summary>
        private int _强制仓库ID;
        public int 强制仓库ID
        {
            get { return _强制仓库ID; }
            set { _强制仓库ID = value; OnPropertyChanged(nameof(强制仓库ID)); }
        }
        private string _销售方式;
        public string 销售方式
        {
            get { return _销售方式; }
            set { _销售方式 = value; OnPropertyChanged(nameof(销售方式)); }
        }
        /// <summary>
        /// 日期 and 时间 are stored as two full DateTime values. Nothing combines them or checks that
        /// they fall on the same day, and each defaults to DateTime.MinValue.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged(nameof(日期)); }
        }
        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged(nameof(票号)); }
        }
        private DateTime _时间;
        public DateTime 时间
        {
            get { return _时间; }
            set { _时间 = value; OnPropertyChanged(nameof(时间)); }
        }
        private string _操作员;
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged(nameof(操作员)); }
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
        /// <summary>
        /// 品种数 is an int count that callers set directly. It is not derived from any list of items,
        /// since this class holds none.
        /// </summary>
        private int _品种数;
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged(nameof(品种数)); }
        }
        private string _付款方式;
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged(nameof(付款方式)); }
        }
        /// <summary>
        /// 收银, 收款额, 欠款额, 优惠额 and 销售金额 are stored as given, with full decimal precision and no
        /// rounding. No setter derives one from another: setting 销售金额 to 100 and 收款额 to 60 leaves
        /// 欠款额 at whatever it held before, 0 on a new object, until a caller assigns it.
        /// </summary>
        private decimal _收银;
        public decimal 收银
        {
            get { return _收银; }
            set { _收银 = value; OnPropertyChanged(nameof(收银)); }
        }
        private decimal _收款额;
        public decimal 收款额
        {
            get { return _收款额; }
            set { _收款额 = value; OnPropertyChanged(nameof(收款额)); }
        }
        private decimal _欠款额;
        public decimal 欠款额
        {
            get { return _欠款额; }
            set { _欠款额 = value; OnPropertyChanged(nameof(欠款额)); }
        }
        private decimal _优惠额;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; OnPropertyChanged(nameof(优惠额)); }
        }
        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged(nameof(销售金额)); }
        }
        private decimal _成本金额;
        public decimal 成本金额
        {
            get { return _成本金额; }
            set { _成本金额 = value; OnPropertyChanged(nameof(成本金额)); }
        }
        /// <summary>
        /// 利润 is not recomputed when 销售金额 or 成本金额 changes. A caller that edits either must also set
        /// 利润, or the row keeps showing the old figure.
        /// </summary>
        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged(nameof(利润)); }
        }
        /// <summary>
        /// 票状态 is free text; no set of allowed states is enforced, and null is accepted.
        /// </summary>
        private string _票状态;
        public string 票状态
        {
            get { return _票状态; }
            set { _票状态 = value; OnPropertyChanged(nameof(票状态)); }
        }
        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged(nameof(备注)); }
        }
        private string _单据号;
        public string 单据号
        {
            get { return _单据号; }
            set { _单据号 = value; OnPropertyChanged(nameof(单据号)); }
        }
        /// <summary>
        /// 订单票ID has no same-named property in PiaoOutQuery, so copying a PiaoOut into a
        /// PiaoOutQuery drops it unless it is mapped by hand.
        /// </summary>
        private int _订单票ID;
        public int 订单票ID
        {
            get { return _订单票ID; }
            set { _订单票ID = value; OnPropertyChanged(nameof(订单票ID)); }
        }
        private string _付款说明;
        public string 付款说明
        {
            get { return _付款说明; }
            set { _付款说明 = value; OnPropertyChanged(nameof(付款说明)); }
        }
        private string _评价;
        public string 评价
        {
            get { return _评价; }
            set { _评价 = value; OnPropertyChanged(nameof(评价)); }
        }
        private int _退入仓库ID;
        public int 退入仓库ID
        {
            get { return _退入仓库ID; }
            set { _退入仓库ID = value; OnPropertyChanged(nameof(退入仓库ID)); }
        }
        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged(nameof(仓库ID)); }
        }
        /// <summary>
        /// 本次积分 is a decimal, so fractional values such as 2.5 are kept exactly rather than
        /// truncated.
        /// </summary>
        private decimal _本次积分;
        public decimal 本次积分
        {
            get { return _本次积分; }
            set { _本次积分 = value; OnPropertyChanged(nameof(本次积分)); }
        }
    }

    //销售票合计查询实体
    public class PiaoOutQuery_HeJi : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// PiaoOutQuery_HeJi holds totals only. It keeps no list of rows and performs no summing,
        /// so its values are correct only if the caller sums the matching rows before assigning
        /// them. 品种数 here is an int, so a total above int.MaxValue cannot be stored.
        /// </summary>
        private int _品种数;
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged(nameof(品种数)); }
        }
        private decimal _销售总金额;
        public decimal 销售总金额
        {
            get { return _销售总金额; }
            set { _销售总金额 = value; OnPropertyChanged(nameof(销售总金额)); }
        }
        private decimal _收款总额;
        public decimal 收款总额
        {
            get { return _收款总额; }
            set { _收款总额 = value; OnPropertyChanged(nameof(收款总额)); }
        }
        private decimal _总欠款额;
        public decimal 总欠款额
        {
            get { return _总欠款额; }
            set { _总欠款额 = value; OnPropertyChanged(nameof(总欠款额)); }
        }
        private decimal _优惠总金额;
        public decimal 优惠总金额
        {
            get { return _优惠总金额; }
            set { _优惠总金额 = value; OnPropertyChanged(nameof(优惠总金额)); }
        }
        private decimal _成本总金额;
        public decimal 成本总金额
        {
            get { return _成本总金额; }
            set { _成本总金额 = value; OnPropertyChanged(nameof(成本总金额)); }
        }
        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged(nameof(利润)); }
        }
        /// <summary>
        /// 优惠后利润 is set independently of 利润 and 优惠总金额. A 利润 of 50 with a 优惠总金额 of 8 leaves 优惠后利润
        /// unchanged until a caller assigns it.
        /// </summary>
        private decimal _优惠后利润;
        public decimal 优惠后利润
        {
            get { return _优惠后利润; }
            set { _优惠后利润 = value; OnPropertyChanged(nameof(优惠后利润)); }
        }
    }

    //销售票流水查询实体
    public class PiaoOutQuery : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// PiaoOutQuery repeats many PiaoOut properties and adds customer text, a 仓库 name beside
        /// 仓库ID, and is选中. It does not inherit from PiaoOut, so adding or renaming a property in
        /// one class leaves the other unchanged, and the shared names are kept in step only by
        /// hand.
        /// </summary>
        private int _销售票ID;
        public int 销售票ID
        {
            get { return _销售票ID; }
            set { _销售票ID = value; OnPropertyChanged(nameof(销售票ID)); }
        }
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
        /// 顾客名称, 顾客地址, 联系电话, 顾客备注, 顾客分类 and 顾客所属区域 are plain strings held on the row. Changing one
        /// does not touch 顾客ID, and any of them may be null.
        /// </summary>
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
        private int _品种数;
        public int 品种数
        {
            get { return _品种数; }
            set { _品种数 = value; OnPropertyChanged(nameof(品种数)); }
        }
        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set { _销售金额 = value; OnPropertyChanged(nameof(销售金额)); }
        }
        private decimal _收款额;
        public decimal 收款额
        {
            get { return _收款额; }
            set { _收款额 = value; OnPropertyChanged(nameof(收款额)); }
        }
        private decimal _欠款额;
        public decimal 欠款额
        {
            get { return _欠款额; }
            set { _欠款额 = value; OnPropertyChanged(nameof(欠款额)); }
        }
        private decimal _优惠额;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; OnPropertyChanged(nameof(优惠额)); }
        }
        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); }
        }
        private string _顾客备注;
        public string 顾客备注
        {
            get { return _顾客备注; }
            set { _顾客备注 = value; OnPropertyChanged(nameof(顾客备注)); }
        }
        private decimal _成本金额;
        public decimal 成本金额
        {
            get { return _成本金额; }
            set { _成本金额 = value; OnPropertyChanged(nameof(成本金额)); }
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
        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged(nameof(利润)); }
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
        private string _操作员;
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged(nameof(操作员)); }
        }
        private string _付款方式;
        public string 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged(nameof(付款方式)); }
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
        private int _班组ID;
        public int 班组ID
        {
            get { return _班组ID; }
            set { _班组ID = value; OnPropertyChanged(nameof(班组ID)); }
        }
        private string _单据号;
        public string 单据号
        {
            get { return _单据号; }
            set { _单据号 = value; OnPropertyChanged(nameof(单据号)); }
        }
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            set { _顾客ID = value; OnPropertyChanged(nameof(顾客ID)); }
        }
        /// <summary>
        /// 优惠后利润 sits beside 利润 and 优惠额 with no formula linking them, just as in PiaoOutQuery_HeJi.
        /// </summary>
        private decimal _优惠后利润;
        public decimal 优惠后利润
        {
            get { return _优惠后利润; }
            set { _优惠后利润 = value; OnPropertyChanged(nameof(优惠后利润)); }
        }
        private string _付款说明;
        public string 付款说明
        {
            get { return _付款说明; }
            set { _付款说明 = value; OnPropertyChanged(nameof(付款说明)); }
        }
        /// <summary>
        /// 顾客分类2 is a second, separate string; it neither mirrors nor replaces 顾客分类.
        /// </summary>
        private string _顾客分类2;
        public string 顾客分类2
        {
            get { return _顾客分类2; }
            set { _顾客分类2 = value; OnPropertyChanged(nameof(顾客分类2)); }
        }
        private string _关联订单;
        public string 关联订单
        {
            get { return _关联订单; }
            set { _关联订单 = value; OnPropertyChanged(nameof(关联订单)); }
        }
        private string _评价;
        public string 评价
        {
            get { return _评价; }
            set { _评价 = value; OnPropertyChanged(nameof(评价)); }
        }
        private int _退入仓库ID;
        public int 退入仓库ID
        {
            get { return _退入仓库ID; }
            set { _退入仓库ID = value; OnPropertyChanged(nameof(退入仓库ID)); }
        }
        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged(nameof(仓库ID)); }
        }
        /// <summary>
        /// 仓库 is a name string and 仓库ID an int; assigning one does not update the other.
        /// </summary>
        private string _仓库;
        public string 仓库
        {
            get { return _仓库; }
            set { _仓库 = value; OnPropertyChanged(nameof(仓库)); }
        }
        private decimal _本次积分;
        public decimal 本次积分
        {
            get { return _本次积分; }
            set { _本次积分 = value; OnPropertyChanged(nameof(本次积分)); }
        }
        private string _票状态;
        public string 票状态
        {
            get { return _票状态; }
            set { _票状态 = value; OnPropertyChanged(nameof(票状态)); }
        }
        /// <summary>
        /// is选中 has no counterpart in PiaoOut or PiaoOutQuery_HeJi. It is plain bool state on this
        /// row and is false on a new object. Clone copies it, so a clone of a selected row starts
        /// selected.
        /// </summary>
        private bool _is选中;
        public bool is选中
        {
            get { return _is选中; }
            set { _is选中 = value; OnPropertyChanged(nameof(is选中)); }
        }

        /// <summary>
        /// Returns a shallow copy made by Object.MemberwiseClone. Every instance field, including
        /// those declared in BindableObject, is copied as it stands, and strings are shared rather
        /// than duplicated. No setter runs, so no PropertyChanged is raised for the copy. The
        /// result is typed object and must be cast back to PiaoOutQuery; setting properties on the
        /// copy later writes only the copy's own fields.
        /// </summary>
        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
