/*
 * View model for a daily statistics chart page. InitializeAsync sets the operator's permission
 * flag, the rounded screen width and the date to now. RefreshData_Command then queries the daily
 * sales statistics for 日期 and builds three chart series (sales, customer count, profit), with one
 * column per returned record, labelled by day of month. The series are published through
 * properties that raise change notifications. A query error is shown as a toast and leaves the
 * earlier series in place.
 */
using System;
using System.Collections.Generic;
using Business;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;
using SkiaSharp;
using System.Collections.ObjectModel;

namespace Stock
{
    public class CharBarDayViewModel : ViewModelBase
    {
        public ICommand RefreshData_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // The query takes the current 日期 and the literal 0; the returned object
                    // carries either ErrorMessage or Result_Data.
                    var temp = Biz_所有业务.query_综合查询.日销售统计_查询(this.日期, 0);
                    // Returning here, before any series is built, keeps the previous DataShape_
                    // values on screen.
                    if (!string.IsNullOrEmpty(temp.ErrorMessage))
                    {
                        this.Toast(temp.ErrorMessage);
                        return;
                    }
                    // Fresh series objects are built on each refresh instead of clearing the old
                    // collections, so replacing a property raises its change notification.
                    Data_Shape ds_销售额 = new Data_Shape();
                    Data_Shape ds_来客量 = new Data_Shape();
                    Data_Shape ds_利润额 = new Data_Shape();
                    ds_销售额.MyTitle = "日销售额";
                    ds_来客量.MyTitle = "日来客量";
                    ds_利润额.MyTitle = "日利润额";
                    ds_销售额.Shaps = new ObservableCollection<Shap_Column>();
                    ds_来客量.Shaps = new ObservableCollection<Shap_Column>();
                    ds_利润额.Shaps = new ObservableCollection<Shap_Column>();
                    ds_销售额.ShapColor = new SKColor(95, 131, 227);
                    ds_来客量.ShapColor = new SKColor(206, 64, 186);
                    ds_利润额.ShapColor = new SKColor(254, 172, 0);

                    IList<DaySaleReport> lst_Source = temp.Result_Data;
                    // Column order follows the order of the returned list.
                    for (int i = 0; i < lst_Source.Count; i++)
                    {
                        var q = lst_Source[i];

                        var v_利润额 = DataTypeParse.float_from_obj(q.利润);
                        var v_销售额 = DataTypeParse.float_from_obj(q.销售额);
                        // The 来客量 series takes its values from the 客单 field.
                        var v_来客量 = DataTypeParse.float_from_obj(q.客单);

                        // The label is the day of month plus "日", so a record dated the 5th
                        // becomes "5日"; records from different months can share a label.
                        Shap_Column sc_利润额 = new Shap_Column()
                        {
                            ScaleValue_x = q.日期.Day + "日",
                            Value = v_利润额
                        };
                        Shap_Column sc_销售额 = new Shap_Column()
                        {
                            ScaleValue_x = q.日期.Day + "日",
                            Value = v_销售额
                        };
                        Shap_Column sc_来可量 = new Shap_Column()
                        {
                            ScaleValue_x = q.日期.Day + "日",
                            Value = v_来客量
                        };
                        // Each record adds exactly one column to every series, so the three series
                        // stay equal in length and aligned by index.
                        ds_销售额.Shaps.Add(sc_销售额);
                        ds_来客量.Shaps.Add(sc_来可量);
                        ds_利润额.Shaps.Add(sc_利润额);
                    }
                    // The properties are assigned only after the loop, so bindings never see a
                    // half-filled series.
                    this.DataShape_日销售额 = ds_销售额;
                    this.DataShape_日来客量 = ds_来客量;
                    this.DataShape_日利润额 = ds_利润额;
                });
            }
        }


        /// <summary>
        /// Filled once in InitializeAsync from the operator's rights and not read elsewhere in this
        /// class.
        /// </summary>
        bool _is进价利润查看权;
        /// <summary>
        /// 进价利润查看权
        /// </summary>
        public bool is进价利润查看权
        {
            get { return _is进价利润查看权; }
            set { _is进价利润查看权 = value; OnPropertyChanged("is进价利润查看权"); }
        }

        /// <summary>
        /// 刷新某日的情况
        /// </summary>
        DateTime _日期;
        /// <summary>
        /// 刷新某日的情况
        /// </summary>
        public DateTime 日期
        {
            get { return _日期; }
            set { _日期 = value; OnPropertyChanged("日期"); }
        }


        Data_Shape _DataShape_日利润额;
        /// <summary>
        /// 日利润额
        /// </summary>
        public Data_Shape DataShape_日利润额
        {
            get { return _DataShape_日利润额; }
            set { _DataShape_日利润额 = value; OnPropertyChanged("DataShape_日利润额"); }
        }


        Data_Shape _DataShape_日销售额;
        /// <summary>
        /// 日销售额
        /// </summary>
        public Data_Shape DataShape_日销售额
        {
            get { return _DataShape_日销售额; }
            set { _DataShape_日销售额 = value; OnPropertyChanged("DataShape_日销售额"); }
        }


        Data_Shape _DataShape_日来客量;
        /// <summary>
        /// 日来客量
        /// </summary>
        public Data_Shape DataShape_日来客量
        {
            get { return _DataShape_日来客量; }
            set { _DataShape_日来客量 = value; OnPropertyChanged("DataShape_日来客量"); }
        }


        int _xWidth;
        public int xWidth
        {
            get { return _xWidth; }
            set { _xWidth = value; OnPropertyChanged("xWidth"); }
        }

        /// <summary>
        /// Only sets properties and does not run RefreshData_Command, so no data is loaded until
        /// that command executes.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            is进价利润查看权 = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();
            // Math.Round with 0 digits rounds halves to even, so a width of 360.5 becomes 360 and
            // 361.5 becomes 362.
            xWidth = (int)Math.Round(App.ScreenWidth, 0);
            日期 = DateTime.Now;
        }

    }
}
