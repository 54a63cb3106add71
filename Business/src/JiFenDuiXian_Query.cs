/*
 * Holds two flat bindable records, JiFenDuiXian_Query and JiFenBianHua_Query, that only store
 * values for display or binding. Neither class computes or checks anything. Each setter writes its
 * backing field and then calls the inherited BindableObject.OnPropertyChanged, so a bound view is
 * told about every assignment, including one that stores the same value again.
 */
using System;

namespace Business
{
    /// <summary>
    /// Properties use private backing fields, not BindableProperty objects, so they change only
    /// through these setters and cannot be set through BindableObject.SetValue.
    /// </summary>
    public class JiFenDuiXian_Query : Xamarin.Forms.BindableObject
    {
        private int _设置ID;
        public int 设置ID
        {
            get { return _设置ID; }
            set { _设置ID = value; OnPropertyChanged(nameof(设置ID)); }
        }
        private decimal _消耗积分;
        public decimal 消耗积分
        {
            get { return _消耗积分; }
            set { _消耗积分 = value; OnPropertyChanged(nameof(消耗积分)); }
        }
        private string _兑现商品;
        public string 兑现商品
        {
            get { return _兑现商品; }
            set { _兑现商品 = value; OnPropertyChanged(nameof(兑现商品)); }
        }
        /// <summary>
        /// The explicit 0 is the same as the int default, so callers cannot tell an unset 兑现商品ID
        /// from one assigned 0.
        /// </summary>
        private int _兑现商品ID =0;
        public int 兑现商品ID
        {
            get { return _兑现商品ID; }
            set { _兑现商品ID = value; OnPropertyChanged(nameof(兑现商品ID)); }
        }
        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged(nameof(备注)); }
        }
    }

    //积分变化查询实体
    public class JiFenBianHua_Query : Xamarin.Forms.BindableObject
    {
        private int _兑现记录ID;
        public int 兑现记录ID
        {
            get { return _兑现记录ID; }
            set { _兑现记录ID = value; OnPropertyChanged(nameof(兑现记录ID)); }
        }
        private int _顾客ID;
        public int 顾客ID
        {
            get { return _顾客ID; }
            set { _顾客ID = value; OnPropertyChanged(nameof(顾客ID)); }
        }
        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set { _顾客名称 = value; OnPropertyChanged(nameof(顾客名称)); }
        }
        /// <summary>
        /// DateTime is a value type, so a row whose 日期 was never set reports DateTime.MinValue
        /// rather than null.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged(nameof(日期)); }
        }
        /// <summary>
        /// 积分调整, 积分兑现 and 积分余额 are independent decimals. Setting 积分调整 to 10 does not move 积分余额, so
        /// the code that fills a row must supply all three consistently.
        /// </summary>
        private decimal _积分调整;
        public decimal 积分调整
        {
            get { return _积分调整; }
            set { _积分调整 = value; OnPropertyChanged(nameof(积分调整)); }
        }
        private decimal _积分兑现;
        public decimal 积分兑现
        {
            get { return _积分兑现; }
            set { _积分兑现 = value; OnPropertyChanged(nameof(积分兑现)); }
        }
        private decimal _积分余额;
        public decimal 积分余额
        {
            get { return _积分余额; }
            set { _积分余额 = value; OnPropertyChanged(nameof(积分余额)); }
        }
        private string _兑现商品;
        public string 兑现商品
        {
            get { return _兑现商品; }
            set { _兑现商品 = value; OnPropertyChanged(nameof(兑现商品)); }
        }
        private string _操作员;
        public string 操作员
        {
            get { return _操作员; }
            set { _操作员 = value; OnPropertyChanged(nameof(操作员)); }
        }
        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged(nameof(备注)); }
        }
        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged(nameof(条码)); }
        }
    }
}
