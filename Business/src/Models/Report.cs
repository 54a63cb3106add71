/*
 * Holds bindable report rows, SkiaSharp chart data and a fixed list of operator strings.
 * DaySaleReport keys its rows by DateTime, MonthSaleReport by a string, and both carry the same
 * three decimal figures. Data_Shape groups Shap_Column points under a title and one SKColor.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    public class DaySaleReport : BindableObject
    {
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }

        private decimal _销售额;
        public decimal 销售额
        {
            get { return _销售额; }
            set { _销售额 = value; OnPropertyChanged("销售额"); }
        }

        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged("利润"); }
        }

        private decimal _客单;
        public decimal 客单
        {
            get { return _客单; }
            set { _客单 = value; OnPropertyChanged("客单"); }
        }
    }

    public class MonthSaleReport : BindableObject
    {
        /// <summary>
        /// 年月 is a string rather than a DateTime, so any ordering by it is textual.
        /// </summary>
        private string _年月;
        public string 年月
        {
            get { return _年月; }
            set { _年月 = value; OnPropertyChanged("年月"); }
        }

        private decimal _销售额;
        public decimal 销售额
        {
            get { return _销售额; }
            set { _销售额 = value; OnPropertyChanged("销售额"); }
        }

        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set { _利润 = value; OnPropertyChanged("利润"); }
        }

        private decimal _客单;
        public decimal 客单
        {
            get { return _客单; }
            set { _客单 = value; OnPropertyChanged("客单"); }
        }
    }

    public class Data_Shape : BindableObject
    {
        private string _MyTitle;
        public string MyTitle
        {
            get { return _MyTitle; }
            set { _MyTitle = value; OnPropertyChanged("MyTitle"); }
        }

        /// <summary>
        /// ObservableCollection raises its own events when items are added or removed. Replacing
        /// the whole collection raises "Shaps" through this setter.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Shap_Column> _Shaps;
        public System.Collections.ObjectModel.ObservableCollection<Shap_Column> Shaps
        {
            get { return _Shaps; }
            set { _Shaps = value; OnPropertyChanged("Shaps"); }
        }

        private SkiaSharp.SKColor _ShapColor;
        public SkiaSharp.SKColor ShapColor
        {
            get { return _ShapColor; }
            set { _ShapColor = value; OnPropertyChanged("ShapColor"); }
        }
    }

    public class Shap_Column : BindableObject
    {
        private string _ScaleValue_x;
        public string ScaleValue_x
        {
            get { return _ScaleValue_x; }
            set { _ScaleValue_x = value; OnPropertyChanged("ScaleValue_x"); }
        }

        /// <summary>
        /// A float, so decimal figures converted into it lose precision beyond about seven
        /// significant digits: 12345678.9m becomes 12345679f.
        /// </summary>
        private float _Value;
        public float Value
        {
            get { return _Value; }
            set { _Value = value; OnPropertyChanged("Value"); }
        }
    }

    public class Parameter_固定
    {
        /// <summary>
        /// Builds a new list on each call, so a caller can modify its copy without affecting later
        /// calls. The six entries keep this fixed order, so an index into one returned list maps to
        /// the same string in any other.
        /// </summary>
        public List<string> Get_数字关系运算符()
        {
            return new List<string> { ">", ">=", "=", "<=", "<", "<>" };
        }
    }
}
