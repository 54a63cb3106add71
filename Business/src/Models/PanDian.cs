/*
 * Holds bindable stock-count data: PanDian is a header with id, 票号 and 日期, and QueryPanDianDetail
 * is one row. PanDianSave has four of the detail row's properties with identical names and types,
 * including the nullable 盘点数量. A detail row therefore copies into a save row property by property,
 * and null passes through unchanged.
 */
using Xamarin.Forms;

namespace Business
{
    public class PanDian : BindableObject
    {
        private int _盘点ID;
        public int 盘点ID
        {
            get { return _盘点ID; }
            set { _盘点ID = value; OnPropertyChanged("盘点ID"); }
        }

        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set { _票号 = value; OnPropertyChanged("票号"); }
        }

        private System.DateTime _日期;
        public System.DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }
    }

    public class QueryPanDianDetail : BindableObject
    {
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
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

        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged("批号"); }
        }

        /// <summary>
        /// These two are ints here, while GoodsQuery keeps its 是否 properties as strings, so values
        /// do not move between them without conversion.
        /// </summary>
        private int _是否区分批号;
        public int 是否区分批号
        {
            get { return _是否区分批号; }
            set { _是否区分批号 = value; OnPropertyChanged("是否区分批号"); }
        }

        private int _是否区分供应商;
        public int 是否区分供应商
        {
            get { return _是否区分供应商; }
            set { _是否区分供应商 = value; OnPropertyChanged("是否区分供应商"); }
        }

        private decimal _库存数量;
        public decimal 库存数量
        {
            get { return _库存数量; }
            set { _库存数量 = value; OnPropertyChanged("库存数量"); }
        }

        /// <summary>
        /// Nullable, so null and 0 are different states. A row never given a count stays null,
        /// while 0 is an explicit count of zero.
        /// </summary>
        private decimal? _盘点数量;
        public decimal? 盘点数量
        {
            get { return _盘点数量; }
            set { _盘点数量 = value; OnPropertyChanged("盘点数量"); }
        }

        private decimal? _上次盘点数量;
        public decimal? 上次盘点数量
        {
            get { return _上次盘点数量; }
            set { _上次盘点数量 = value; OnPropertyChanged("上次盘点数量"); }
        }

        /// <summary>
        /// A plain decimal that nothing here recomputes. With 库存数量 10 and 盘点数量 8 it still reads 0
        /// unless set. A C# subtraction 库存数量 - 盘点数量 is lifted to decimal? and yields null when 盘点数量
        /// is null, so that result needs handling before it can be assigned here.
        /// </summary>
        private decimal _差异数量;
        public decimal 差异数量
        {
            get { return _差异数量; }
            set { _差异数量 = value; OnPropertyChanged("差异数量"); }
        }
    }

    public class PanDianSave : BindableObject
    {
        private int _供应商ID;
        public int 供应商ID
        {
            get { return _供应商ID; }
            set { _供应商ID = value; OnPropertyChanged("供应商ID"); }
        }

        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set { _商品ID = value; OnPropertyChanged("商品ID"); }
        }

        private string _批号;
        public string 批号
        {
            get { return _批号; }
            set { _批号 = value; OnPropertyChanged("批号"); }
        }

        /// <summary>
        /// Same decimal? type as QueryPanDianDetail.盘点数量, so a copy keeps null as null rather than
        /// turning it into 0.
        /// </summary>
        private decimal? _盘点数量;
        public decimal? 盘点数量
        {
            get { return _盘点数量; }
            set { _盘点数量 = value; OnPropertyChanged("盘点数量"); }
        }
    }
}
