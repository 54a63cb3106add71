/*
 * Builds monthly bar-chart data for a page: a view model asks the business layer for report rows
 * for the chosen year and month, and turns three numeric fields of each row into three titled,
 * coloured column series that the view binds to. InitializeAsync fills the year and month pickers,
 * sets the current year and month, then runs the refresh command, which reads those two values.
 * Changing the year or month only raises change notifications, so new data appears only when
 * RefreshData_Command runs again. The page class sets its title view on the view model each time
 * it appears.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public class CharBarMonthViewModel : ViewModelBase
    {
        #region Fields

        public ICommand RefreshData_Command
        {
            get
            {
                // A new Command is built on every get, so each access returns a separate instance.
                // The lambda awaits nothing, so its body runs synchronously on the caller's
                // thread.
                return new Command(async (obj) =>
               {
                   // The year and month strings are parsed to ints here, so they must be set
                   // before the command runs.
                   BizResult<IList<MonthSaleReport>> Reset = Biz_所有业务.query_综合查询.月销售统计_查询(DataTypeParse.int_from_obj(年份_Now),
                           DataTypeParse.int_from_obj(月份_Now),
                           0);
                   // When an error message is present, the user sees it and the three chart
                   // properties keep their previous values.
                   if (!string.IsNullOrEmpty(Reset.ErrorMessage))
                   {
                       Toast(Reset.ErrorMessage); return;
                   }


                   Data_Shape ds月销售额 = new Data_Shape();
                   Data_Shape ds月来客量 = new Data_Shape();
                   Data_Shape ds月利润额 = new Data_Shape();
                   ds月销售额.MyTitle = "月销售额"; ds月来客量.MyTitle = "月来客量"; ds月利润额.MyTitle = "月利润额";
                   // Each series gets a fresh collection, so columns from earlier runs never carry
                   // over.
                   ds月销售额.Shaps = new ObservableCollection<Shap_Column>();
                   ds月来客量.Shaps = new ObservableCollection<Shap_Column>();
                   ds月利润额.Shaps = new ObservableCollection<Shap_Column>();
                   ds月销售额.ShapColor = new SkiaSharp.SKColor(95, 131, 227);
                   ds月来客量.ShapColor = new SkiaSharp.SKColor(206, 64, 186);
                   ds月利润额.ShapColor = new SkiaSharp.SKColor(254, 172, 0);

                   IList<MonthSaleReport> Datas = Reset.Result_Data;

                   ObservableCollection<float> shap1Values = new ObservableCollection<float>();
                   ObservableCollection<float> shap2Values = new ObservableCollection<float>();
                   ObservableCollection<float> shap3Values = new ObservableCollection<float>();
                   // Rows become columns in list order, so one row gives one column per series and
                   // an empty list gives three empty series.
                   for (int i = 0; i < Datas.Count; i++)
                   {
                       var ms = Datas[i];
                       shap1Values.Add(DataTypeParse.float_from_obj(ms.销售额));
                       shap2Values.Add(DataTypeParse.float_from_obj(ms.客单));
                       shap3Values.Add(DataTypeParse.float_from_obj(ms.利润));


                       // Substring(5) drops the first five characters of 年月, so a value shaped
                       // like "2023-07" labels the column "07月". A shorter string throws
                       // ArgumentOutOfRangeException. 利润 goes to the 月利润额 series, 销售额 to 月销售额 and
                       // 客单 to 月来客量.
                       Shap_Column sh1 = new Shap_Column() { ScaleValue_x = ms.年月.Substring(5) + "月", Value = DataTypeParse.float_from_obj(ms.利润) };
                       Shap_Column sh2 = new Shap_Column() { ScaleValue_x = ms.年月.Substring(5) + "月", Value = DataTypeParse.float_from_obj(ms.销售额) };
                       Shap_Column sh3 = new Shap_Column() { ScaleValue_x = ms.年月.Substring(5) + "月", Value = DataTypeParse.float_from_obj(ms.客单) };
                       ds月销售额.Shaps.Add(sh2);
                       ds月来客量.Shaps.Add(sh3);
                       ds月利润额.Shaps.Add(sh1);

                   }
                   // Whole objects are swapped in, not changed in place, so each setter raises
                   // PropertyChanged and bound charts pick up the new data.
                   DataShape_月销售额 = ds月销售额;
                   DataShape_月来客量 = ds月来客量;
                   DataShape_月利润额 = ds月利润额;

               });
            }
        }


        /// <summary>
        /// Only set in InitializeAsync from the operator's rights check; nothing in this class
        /// reads it, so any effect comes through bindings.
        /// </summary>
        bool _is进价利润查看权;
        public bool is进价利润查看权
        {
            set
            {
                _is进价利润查看权 = value;
                OnPropertyChanged("is进价利润查看权");
            }
            get
            {
                return _is进价利润查看权;
            }
        }


        Data_Shape _DataShape_月利润额;
        public Data_Shape DataShape_月利润额
        {
            set
            {
                _DataShape_月利润额 = value;
                OnPropertyChanged("DataShape_月利润额");
            }
            get
            {
                return _DataShape_月利润额;
            }
        }

        Data_Shape _DataShape_月销售额;
        public Data_Shape DataShape_月销售额
        {
            set
            {
                _DataShape_月销售额 = value;
                OnPropertyChanged("DataShape_月销售额");
            }
            get
            {
                return _DataShape_月销售额;
            }
        }


        Data_Shape _DataShape_月来客量;
        public Data_Shape DataShape_月来客量
        {
            set
            {
                _DataShape_月来客量 = value;
                OnPropertyChanged("DataShape_月来客量");
            }
            get
            {
                return _DataShape_月来客量;
            }
        }

        string _年份_Now;
        public string 年份_Now
        {
            set
            {
                _年份_Now = value;
                OnPropertyChanged("年份_Now");
            }
            get
            {
                return _年份_Now;
            }
        }

        ObservableCollection<string> _年份s;
        public ObservableCollection<string> 年份s
        {
            set
            {
                _年份s = value;
                OnPropertyChanged("年份s");
            }
            get
            {
                return _年份s;
            }
        }

        string _月份_Now;
        public string 月份_Now
        {
            set
            {
                _月份_Now = value;
                OnPropertyChanged("月份_Now");
            }
            get
            {
                return _月份_Now;
            }
        }

        ObservableCollection<string> _月份s;
        public ObservableCollection<string> 月份s
        {
            set
            {
                _月份s = value;
                OnPropertyChanged("月份s");
            }
            get
            {
                return _月份s;
            }
        }


        List<string> _labels;
        public List<string> labels
        {
            set
            {
                _labels = value;
                OnPropertyChanged("labels");
            }
            get
            {
                return _labels;
            }
        }

        /// <summary>
        /// Forwards to 月份_Now, so setting Month also raises the 月份_Now notification. The getter
        /// throws if 月份_Now is null.
        /// </summary>
        public string Month
        {
            set
            {
                月份_Now = value;
            }
            get
            {
                return this.月份_Now.ToString();
            }
        }
        #endregion


        #region Implementation
        /// <summary>
        /// Order matters: the pickers and current values are filled first, and the refresh at the
        /// end reads 年份_Now and 月份_Now.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            is进价利润查看权 = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();
            年份s = new ObservableCollection<string>();
            // Lists 20 years counting down from the current one, e.g. 2024 gives "2024" down to
            // "2005".
            for (int i = 0; i < 20; i++)
            {
                年份s.Add((DateTime.Now.Year - i).ToString());
            }

            月份s = new ObservableCollection<string>();
            for (int i = 0; i < 12; i++)
            {
                // Months are "1" to "12" with no leading zero, matching the format of
                // DateTime.Now.Month.ToString below.
                月份s.Add((i + 1).ToString());
            }

            labels = new List<string>();
            年份_Now = DateTime.Now.Year.ToString();
            月份_Now = DateTime.Now.Month.ToString();

            RefreshData_Command.Execute(null);
        }
        #endregion
        #region 【Ctors】 
        public CharBarMonthViewModel() { }
        #endregion
    }
}

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CharBarMonthView : BaseContentPage
    {
        public CharBarMonthView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws if BindingContext is not a ViewModelBase, and a null BindingContext
        /// throws as well. TopTitleBtnView is set again on every appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ViewModelBase)BindingContext).TitleView = TopTitleBtnView;
        }
    }
}
