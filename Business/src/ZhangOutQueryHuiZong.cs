/*
 * Defines ZhangOutQueryHuiZong, a bindable row that pairs a 商品ID with descriptive strings, four
 * decimals, a 日期 and a 仓库ID. It sums nothing itself: each setter stores the value and raises
 * PropertyChanged, so any total must be worked out before it is assigned.
 */
using System;

namespace Business
{
    //销售账成本利润汇总查询实体
    public class ZhangOutQueryHuiZong : Xamarin.Forms.BindableObject
    {
        /// <summary>
        /// 商品ID is 0 until set. The class holds no lookup, so 品名, 规格 and the other strings are not
        /// filled from it.
        /// </summary>
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged(nameof(商品ID)); }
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
        /// 拼音码, 条码 and 商家编码 are plain strings with no format check, and any of them may be null.
        /// </summary>
        private string _拼音码;
        public string 拼音码
        {
            get { return _拼音码; }
            set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); }
        }
        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set { _条码 = value; OnPropertyChanged(nameof(条码)); }
        }
        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set { _品牌 = value; OnPropertyChanged(nameof(品牌)); }
        }
        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged(nameof(仓库名称)); }
        }
        private string _副单位;
        public string 副单位
        {
            get { return _副单位; }
            set { _副单位 = value; OnPropertyChanged(nameof(副单位)); }
        }
        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set { _商家编码 = value; OnPropertyChanged(nameof(商家编码)); }
        }
        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set { _商品备注 = value; OnPropertyChanged(nameof(商品备注)); }
        }
        private string _序列号;
        public string 序列号
        {
            get { return _序列号; }
            set { _序列号 = value; OnPropertyChanged(nameof(序列号)); }
        }
        /// <summary>
        /// 数量, 销售金额, 成本金额 and 利润 are unrelated fields. A 销售金额 of 120 and a 成本金额 of 90 leave 利润 at 0
        /// on a new object until a caller assigns it.
        /// </summary>
        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set { _数量 = value; OnPropertyChanged(nameof(数量)); }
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
        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged(nameof(利润)); }
        }
        /// <summary>
        /// 日期 defaults to DateTime.MinValue when never assigned, because DateTime cannot be null.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged(nameof(日期)); }
        }
        /// <summary>
        /// 仓库ID sits beside the 仓库名称 string with no link between them; setting one leaves the other
        /// unchanged.
        /// </summary>
        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set { _仓库ID = value; OnPropertyChanged(nameof(仓库ID)); }
        }
    }
}
