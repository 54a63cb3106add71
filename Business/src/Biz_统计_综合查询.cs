/*
 * Requests sales and stock statistics from the server and defines two bindable result types for
 * them. The query methods check their required date or year locally, treating DateTime.MinValue
 * and 0 as unset, and otherwise send an action name with matching parameter names and values.
 * JieMianGaiShu and JinXiaoCunTongJi derive from Xamarin.Forms BindableObject and raise
 * OnPropertyChanged with each property's own name on every set, so a bound view refreshes when a
 * field is assigned.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 统计、综合查询
    /// </summary>
    public class Biz_统计_综合查询
    {
        public BizResult<IList<DaySaleReport>> 日销售统计_查询(DateTime 日期, int 仓库ID)
        {
            // default(DateTime) equals DateTime.MinValue, so an unset date fails here.
            if (日期 == DateTime.MinValue) return new BizResult<IList<DaySaleReport>>("日期为空");
            return myNetwork.request_BizResult<IList<DaySaleReport>>("query_DaySaleReport",
                "riQi,libID",
                new object[] { 日期, 仓库ID });
        }

        public BizResult<IList<MonthSaleReport>> 月销售统计_查询(int 年份, int 月份, int 仓库ID)
        {
            // Only the year is checked; a month of 0 or above 12 is sent unchanged.
            if (年份 == 0) return new BizResult<IList<MonthSaleReport>>("年份错误");
            return myNetwork.request_BizResult<IList<MonthSaleReport>>("query_MonthSaleReport",
                "nian,yue,libID",
                new object[] { 年份, 月份, 仓库ID });
        }

        /// <summary>
        /// 首页概述：今日销售额、来客量、利润和本月销售额
        /// </summary>
        public BizResult<JieMianGaiShu> 界面概述_查询(DateTime 日期)
        {
            if (日期 == DateTime.MinValue) return new BizResult<JieMianGaiShu>("日期为空");
            return myNetwork.request_BizResult<JieMianGaiShu>("query_JieMianGaiShu",
                "riQi",
                new object[] { 日期 });
        }

        public BizResult<IList<JinXiaoCunTongJi>> 进销存统计_查询(DateTime 开始日期, DateTime 结束日期, int 仓库ID)
        {
            // Both ends must be set; whether the start comes before the end is not checked here.
            if (开始日期 == DateTime.MinValue) return new BizResult<IList<JinXiaoCunTongJi>>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<IList<JinXiaoCunTongJi>>("结束日期为空");
            return myNetwork.request_BizResult<IList<JinXiaoCunTongJi>>("query_JinXiaoCun",
                "startTime,endTime,libID",
                new object[] { 开始日期, 结束日期, 仓库ID });
        }
    }

    /// <summary>
    /// 首页概述
    /// </summary>
    public class JieMianGaiShu : BindableObject
    {
        /// <summary>
        /// Backing fields for the bound properties; setting one directly skips the change
        /// notification.
        /// </summary>
        private decimal _今日销售额;
        private int _今日来客量;
        private decimal _今日利润;
        private decimal _本月销售额;

        /// <summary>
        /// Each setter notifies even when the value is unchanged. The string passed must stay equal
        /// to the property name, or bindings will not update.
        /// </summary>
        public decimal 今日销售额 { get { return _今日销售额; } set { _今日销售额 = value; OnPropertyChanged("今日销售额"); } }
        public int 今日来客量 { get { return _今日来客量; } set { _今日来客量 = value; OnPropertyChanged("今日来客量"); } }
        public decimal 今日利润 { get { return _今日利润; } set { _今日利润 = value; OnPropertyChanged("今日利润"); } }
        public decimal 本月销售额 { get { return _本月销售额; } set { _本月销售额 = value; OnPropertyChanged("本月销售额"); } }
    }

    /// <summary>
    /// 进销存统计
    /// </summary>
    public class JinXiaoCunTongJi : BindableObject
    {
        /// <summary>
        /// Backing fields; assign through the properties so bound views are told of the change.
        /// </summary>
        private decimal _报损报溢;
        private decimal _调库金额;
        private decimal _采购退货;
        private decimal _采购金额;
        private decimal _销售退货;
        private decimal _销售金额;
        private decimal _成本金额;
        private decimal _利润;

        public decimal 报损报溢 { get { return _报损报溢; } set { _报损报溢 = value; OnPropertyChanged("报损报溢"); } }
        public decimal 调库金额 { get { return _调库金额; } set { _调库金额 = value; OnPropertyChanged("调库金额"); } }
        public decimal 采购退货 { get { return _采购退货; } set { _采购退货 = value; OnPropertyChanged("采购退货"); } }
        public decimal 采购金额 { get { return _采购金额; } set { _采购金额 = value; OnPropertyChanged("采购金额"); } }
        public decimal 销售退货 { get { return _销售退货; } set { _销售退货 = value; OnPropertyChanged("销售退货"); } }
        public decimal 销售金额 { get { return _销售金额; } set { _销售金额 = value; OnPropertyChanged("销售金额"); } }
        public decimal 成本金额 { get { return _成本金额; } set { _成本金额 = value; OnPropertyChanged("成本金额"); } }
        public decimal 利润 { get { return _利润; } set { _利润 = value; OnPropertyChanged("利润"); } }
    }
}
