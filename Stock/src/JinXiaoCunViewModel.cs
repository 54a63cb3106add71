/*
 * Holds bindable state for a Xamarin.Forms page that queries 进销存统计 for a date range and a selected
 * Lib, then shows the eight decimal totals from the result. InitializeAsync fills the Lib list and
 * default dates, then runs RefreshData_Command straight away. Picking a DateUnits entry runs
 * Switch时间单位_Command, which rewrites 开始日期 and 结束日期 and then refreshes. The menu button and
 * OnEvent_请求弹出菜单列表 both toggle IsShowSerchLayout, the search panel that a successful refresh
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class JinXiaoCunViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read of this property builds a new Command. The lambda never awaits, so Execute
        /// runs the query to completion on the calling thread.
        /// </summary>
        public System.Windows.Input.ICommand RefreshData_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    //必须先选择查询仓库
                    if (Lib_Now == null)
                    {
                        Toast("请选择仓库！");
                        return;
                    }
                    // The query takes the current 开始日期, 结束日期 and Lib_Now.仓库ID. ID 0 is the "全部"
                    // entry added in InitializeAsync.
                    var data = Biz_所有业务.query_综合查询.进销存统计_查询(开始日期, 结束日期, Lib_Now.仓库ID);
                    // On error, the message is shown and the old totals and panel state are kept.
                    if (!string.IsNullOrEmpty(data.ErrorMessage))
                    {
                        Toast(data.ErrorMessage);
                        return;
                    }
                    // Only the first row is read, and its values replace all eight totals.
                    var firstdata = data.Result_Data[0];
                    报损报溢 = firstdata.报损报溢;
                    调库金额 = firstdata.调库金额;
                    采购退货 = firstdata.采购退货;
                    采购金额 = firstdata.采购金额;
                    销售退货 = firstdata.销售退货;
                    销售金额 = firstdata.销售金额;
                    成本金额 = firstdata.成本金额;
                    利润 = firstdata.利润;

                    // The search panel closes only after a successful query.
                    IsShowSerchLayout = false;
                });
            }
        }
        public System.Windows.Input.ICommand CloseLayout_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    IsShowSerchLayout = false;
                });
            }
        }
        public System.Windows.Input.ICommand CloseOrOpenLayout_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    IsShowSerchLayout = !IsShowSerchLayout;
                });
            }
        }
        /// <summary>
        /// Maps the selected DateUnit_Now to a date range and then refreshes. An unknown value
        /// reaches default, so the query reruns on the existing dates.
        /// </summary>
        public System.Windows.Input.ICommand Switch时间单位_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    switch (DateUnit_Now)
                    {
                        case "今天":
                            开始日期 = DateTime.Now.Date;
                            结束日期 = DateTime.Now.Date;
                            break;
                        case "昨天":
                            // Unlike "今天", both ends keep the current time of day, so at 15:30
                            // both become yesterday at 15:30.
                            开始日期 = DateTime.Now.AddDays(-1);
                            结束日期 = DateTime.Now.AddDays(-1);
                            break;
                        case "最近7天":
                            // The start keeps the time of day, but the end is today's midnight.
                            开始日期 = DateTime.Now.AddDays(-7);
                            结束日期 = DateTime.Now.Date;
                            break;
                        case "本月":
                            开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                            结束日期 = DateTime.Now.Date;
                            break;
                        case "上月":
                            // Works across a year boundary too: in January, AddMonths(-1) gives 1
                            // December of the previous year.
                            开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                            // Formats today as the first of this month, parses it back, and steps
                            // back one day. On 15 March this gives the last day of February, leap
                            // years included.
                            结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                            break;
                        default:
                            break;
                    }
                    // Every unit change triggers a query, and the query again needs a non-null
                    // Lib_Now.
                    RefreshData_Command.Execute(null);
                });
            }
        }

        #region 源
        /// <summary>
        /// Each property below stores its value and raises OnPropertyChanged with a literal name.
        /// Renaming a property means updating that string too, or bindings stop updating.
        /// </summary>
        DateTime _开始日期;
        public DateTime 开始日期
        {
            get { return _开始日期; }
            set
            {
                _开始日期 = value;
                OnPropertyChanged("开始日期");
            }
        }
        DateTime _结束日期;
        public DateTime 结束日期
        {
            get { return _结束日期; }
            set
            {
                _结束日期 = value;
                OnPropertyChanged("结束日期");
            }
        }
        ObservableCollection<string> _DateUnits;
        public ObservableCollection<string> DateUnits
        {
            get { return _DateUnits; }
            set
            {
                _DateUnits = value;
                OnPropertyChanged("DateUnits");
            }
        }
        String _DateUnit_Now;
        public String DateUnit_Now
        {
            get { return _DateUnit_Now; }
            set
            {
                _DateUnit_Now = value;
                OnPropertyChanged("DateUnit_Now");
            }
        }
        ObservableCollection<Lib> _Libs;
        public ObservableCollection<Lib> Libs
        {
            get { return _Libs; }
            set
            {
                _Libs = value;
                OnPropertyChanged("Libs");
            }
        }
        Lib _Lib_Now;
        /// <summary>
        /// Setting this only notifies the view and does not re-run the query. A new selection takes
        /// effect on the next refresh.
        /// </summary>
        public Lib Lib_Now
        {
            get { return _Lib_Now; }
            set
            {
                _Lib_Now = value;

                OnPropertyChanged("Lib_Now");
            }
        }
        /// <summary>
        /// Filled once in InitializeAsync from the operator right check. Nothing in this class
        /// re-reads it.
        /// </summary>
        bool _is_进价利润查看权;
        public bool Is_进价利润查看权
        {
            get { return _is_进价利润查看权; }
            set
            {
                _is_进价利润查看权 = value;
                OnPropertyChanged("Is_进价利润查看权");
            }
        }
        bool _IsShowSerchLayout;
        public bool IsShowSerchLayout
        {
            get { return _IsShowSerchLayout; }
            set
            {
                _IsShowSerchLayout = value;

                OnPropertyChanged("IsShowSerchLayout");
            }
        }
        /// <summary>
        /// The eight decimals from here to 调库金额 are written only by RefreshData_Command, and only
        /// from the first result row.
        /// </summary>
        decimal _采购金额;
        public decimal 采购金额
        {
            get { return _采购金额; }
            set
            {
                _采购金额 = value;
                OnPropertyChanged("采购金额");
            }
        }
        decimal _成本金额;
        public decimal 成本金额
        {
            get { return _成本金额; }
            set
            {
                _成本金额 = value;
                OnPropertyChanged("成本金额");
            }
        }
        decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set
            {
                _利润 = value;
                OnPropertyChanged("利润");
            }
        }
        decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set
            {
                _销售金额 = value;
                OnPropertyChanged("销售金额");
            }
        }
        decimal _采购退货;
        public decimal 采购退货
        {
            get { return _采购退货; }
            set
            {
                _采购退货 = value;
                OnPropertyChanged("采购退货");
            }
        }
        decimal _销售退货;
        public decimal 销售退货
        {
            get { return _销售退货; }
            set
            {
                _销售退货 = value;
                OnPropertyChanged("销售退货");
            }
        }
        decimal _报损报溢;
        public decimal 报损报溢
        {
            get { return _报损报溢; }
            set
            {
                _报损报溢 = value;
                OnPropertyChanged("报损报溢");
            }
        }
        decimal _调库金额;
        public decimal 调库金额
        {
            get { return _调库金额; }
            set
            {
                _调库金额 = value;
                OnPropertyChanged("调库金额");
            }
        }
        bool _IsEnabled门店;
        public bool IsEnabled门店
        {
            get { return _IsEnabled门店; }
            set
            {
                _IsEnabled门店 = value;
                this.OnPropertyChanged("IsEnabled门店");
            }
        }
        #endregion


        /// <summary>
        /// The order of steps matters. "全部" with ID 0 goes in first so Libs[0] always exists, and
        /// Lib_Now is set before the refresh so that the first query is not stopped by the null
        /// check.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("whitequery.png", true, this.CloseOrOpenLayout_Command));
            IsShowMenu = true;
            Is_进价利润查看权 = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();
            // The initial range is one month ago at midnight up to now. It does not match
            // DateUnit_Now ("今天") because Switch时间单位_Command is not run here.
            开始日期 = DateTime.Now.Date.AddMonths(-1);
            结束日期 = DateTime.Now;
            Libs = new ObservableCollection<Lib>();
            Libs.Add(new Lib { 仓库名称 = "全部", 仓库ID = 0 });
            DateUnits = new ObservableCollection<string>(new string[] { "今天", "昨天", "最近7天", "本月", "上月" });
            DateUnit_Now = DateUnits[0];
            // A null or empty cached list leaves only "全部" to choose from.
            if (Biz_缓存资料.libList != null && Biz_缓存资料.libList.Count > 0)
            {
                Libs.AddRange(Biz_缓存资料.libList);
            }
            Lib_Now = Libs[0];
            RefreshData_Command.Execute(null);
        }
        /// <summary>
        /// A menu request toggles the search panel, just like the menu button added in
        /// InitializeAsync.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            this.CloseOrOpenLayout_Command.Execute(null);
        }
    }
}
