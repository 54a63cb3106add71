/*
 * Queries purchase slips and their lines from the server and defines the bindable types for one
 * slip and for totals. Paged queries pair with 合计 queries that take the same filters without page
 * number and size. Slip state and stock-in method go through the private 状态 and 方式 helpers, which
 * turn 全部 into an empty string. The 客户端方法 region filters or searches lists already loaded and
 * makes no request.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 采购查询；票状态、入库方式为 全部 时以空串发送，表示不按该项筛选
    /// </summary>
    public class Biz_采购_查询
    {
        public BizResult<IList<Query_PiaoIn>> Query_采购单查询(DateTime 开始日期, DateTime 结束日期, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式, int 仓库ID, string 供应商名称, int 页号, int 页长)
        {
            // Dates are not checked here, unlike in the line summary queries below.
            return myNetwork.request_BizResult<IList<Query_PiaoIn>>("query_PiaoIn",
                "startTime,endTime,type,ruKuFangShi,libID,gongYingShangMingCheng,pn,ps",
                new object[] { 开始日期, 结束日期, 状态(票状态), 方式(入库方式), 仓库ID, 供应商名称, 页号, 页长 });
        }

        public BizResult<Query_PiaoIn_HeJi> Query_采购单查询_合计(DateTime 开始日期, DateTime 结束日期, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式, int 仓库ID, string 供应商名称, bool? 是否显示欠款票)
        {
            // 是否显示欠款票 is nullable; null goes into the value array unchanged.
            return myNetwork.request_BizResult<Query_PiaoIn_HeJi>("query_PiaoIn_HeJi",
                "startTime,endTime,type,ruKuFangShi,libID,gongYingShangMingCheng,isQianKuanPiao",
                new object[] { 开始日期, 结束日期, 状态(票状态), 方式(入库方式), 仓库ID, 供应商名称, 是否显示欠款票 });
        }

        /// <summary>
        /// 供应商的欠款票
        /// </summary>
        public BizResult<IList<Query_PiaoIn>> Query_供应商应付(int 供应商ID)
        {
            if (供应商ID == 0) return new BizResult<IList<Query_PiaoIn>>("供应商ID错误");
            // Reuses the query_PiaoIn action with only supplierID, and isQianKuanPiao set to true.
            // No date, state or paging filters are sent.
            return myNetwork.request_BizResult<IList<Query_PiaoIn>>("query_PiaoIn",
                "supplierID,isQianKuanPiao",
                new object[] { 供应商ID, true });
        }

        public BizResult<PiaoInZhangInSupplierQuery> Query_一张采购票(int 入库票ID)
        {
            if (入库票ID == 0) return new BizResult<PiaoInZhangInSupplierQuery>("入库票ID错误");
            // Returns header, lines and supplier together as one PiaoInZhangInSupplierQuery.
            return myNetwork.request_BizResult<PiaoInZhangInSupplierQuery>("query_PiaoIn_ByID",
                "piaoInID",
                new object[] { 入库票ID });
        }

        public BizResult<IList<Query_ZhangIn_HuiZong>> Query_采购明细_汇总(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, int 页号, int 页长, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式)
        {
            // Both dates must be set before the summary is requested; the text and filter values
            // may be empty.
            if (开始日期 == DateTime.MinValue) return new BizResult<IList<Query_ZhangIn_HuiZong>>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<IList<Query_ZhangIn_HuiZong>>("结束日期为空");
            return myNetwork.request_BizResult<IList<Query_ZhangIn_HuiZong>>("query_ZhangIn_HuiZong",
                "startTime,endTime,searchKeywords,libID,pn,ps,type,ruKuFangShi",
                new object[] { 开始日期, 结束日期, 搜索关键字, 仓库ID, 页号, 页长, 状态(票状态), 方式(入库方式) });
        }

        public BizResult<Query_ZhangIn_HuiZong_HeJi> Query_采购明细_汇总_合计(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式)
        {
            if (开始日期 == DateTime.MinValue) return new BizResult<Query_ZhangIn_HuiZong_HeJi>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<Query_ZhangIn_HuiZong_HeJi>("结束日期为空");
            return myNetwork.request_BizResult<Query_ZhangIn_HuiZong_HeJi>("query_ZhangIn_HuiZong_HeJi",
                "startTime,endTime,searchKeywords,libID,type,ruKuFangShi",
                new object[] { 开始日期, 结束日期, 搜索关键字, 仓库ID, 状态(票状态), 方式(入库方式) });
        }

        /// <summary>
        /// 一种商品的采购明细；页长取全局设置
        /// </summary>
        public BizResult<IList<Query_ZhangIn_HuiZong_MingXi>> Query_采购明细_汇总_明细(DateTime 开始日期, DateTime 结束日期, int 商品ID, int 仓库ID, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式, int 页号)
        {
            if (开始日期 == DateTime.MinValue) return new BizResult<IList<Query_ZhangIn_HuiZong_MingXi>>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<IList<Query_ZhangIn_HuiZong_MingXi>>("结束日期为空");
            // Page size is read from global_Set.Instance.页长 at call time rather than passed in, so
            // changing that setting changes how many lines each page holds.
            return myNetwork.request_BizResult<IList<Query_ZhangIn_HuiZong_MingXi>>("query_ZhangIn_HuiZong_MingXi",
                "startTime,endTime,goodsID,libID,type,ruKuFangShi,pn,ps",
                new object[] { 开始日期, 结束日期, 商品ID, 仓库ID, 状态(票状态), 方式(入库方式), 页号, global_Set.Instance.页长 });
        }

        public BizResult<IList<ZhangIn_Mingxi>> get_采购明细查询(int 页号, DateTime 开始时间, DateTime 结束时间, string 拼音码, string 品名, string 供应商名称)
        {
            if (开始时间 == DateTime.MinValue) return new BizResult<IList<ZhangIn_Mingxi>>("开始时间不正确");
            if (结束时间 == DateTime.MinValue) return new BizResult<IList<ZhangIn_Mingxi>>("结束时间不正确");
            // Unlike the other queries, this one sends no page size, warehouse or state; only page
            // number, dates, 拼音码, 品名 and 供应商名称.
            return myNetwork.request_BizResult<IList<ZhangIn_Mingxi>>("ZhangIn_mingxi_query",
                "pn,startTime,endTime,pinYinMa,pinMing,gongYingShangMingCheng",
                new object[] { 页号, 开始时间, 结束时间, 拼音码, 品名, 供应商名称 });
        }

        #region 客户端方法
        /// <summary>
        /// 只留下选中的票
        /// </summary>
        public IList<Query_PiaoIn> Query_选中(IList<Query_PiaoIn> list)
        {
            // list must not be null. The result is a new list, so removing items from it leaves
            // the original untouched.
            return list.Where(item => item.is选中).ToList();
        }

        /// <summary>
        /// 帐在列表中的位置，没有时为 -1
        /// </summary>
        public int getIndex(IList<Query_ZhangIn> list, Query_ZhangIn zhangIn)
        {
            if (list == null || zhangIn == null)
                return -1;
            // IndexOf uses Query_ZhangIn's Equals. Unless that is overridden it is reference
            // equality, so an equal-looking copy returns -1.
            return list.IndexOf(zhangIn);
        }
        #endregion

        static string 状态(Enum_PiaoInState 票状态)
        {
            // Enum ToString gives the member name, so renaming a member changes the text sent to
            // the server.
            return 票状态 == Enum_PiaoInState.全部 ? "" : 票状态.ToString();
        }

        static string 方式(Enum_PiaoIn入库方式 入库方式)
        {
            // Same mapping for the stock-in method; renaming a member changes the text sent.
            return 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString();
        }
    }

    /// <summary>
    /// 一张采购票的帐
    /// </summary>
    public class PiaoInZhangInSupplierQuery : BindableObject
    {
        /// <summary>
        /// Backing fields; each property setter notifies with its own name.
        /// </summary>
        private Query_PiaoIn _piao;
        private IList<Query_ZhangIn> _zhang;
        private SupplierQuery _supplier;

        public Query_PiaoIn piao { get { return _piao; } set { _piao = value; OnPropertyChanged("piao"); } }
        public SupplierQuery supplier { get { return _supplier; } set { _supplier = value; OnPropertyChanged("supplier"); } }

        /// <summary>
        /// Assigning a new list notifies bindings. Adding to or removing from the same list does
        /// not, since only the setter raises the change.
        /// </summary>
        public IList<Query_ZhangIn> zhang { get { return _zhang; } set { _zhang = value; OnPropertyChanged("zhang"); } }
    }

    /// <summary>
    /// 采购单查询 合计
    /// </summary>
    public class Query_PiaoIn_HeJi : BindableObject
    {
        /// <summary>
        /// 总品种数 is a count held as int, while the amounts are decimal; assign through the
        /// properties so bound views update.
        /// </summary>
        private int _总品种数;
        private decimal _入库总金额;
        private decimal _总欠款额;
        private decimal _优惠总金额;
        private decimal _付款总额;

        public int 总品种数 { get { return _总品种数; } set { _总品种数 = value; OnPropertyChanged("总品种数"); } }
        public decimal 入库总金额 { get { return _入库总金额; } set { _入库总金额 = value; OnPropertyChanged("入库总金额"); } }
        public decimal 总欠款额 { get { return _总欠款额; } set { _总欠款额 = value; OnPropertyChanged("总欠款额"); } }
        public decimal 优惠总金额 { get { return _优惠总金额; } set { _优惠总金额 = value; OnPropertyChanged("优惠总金额"); } }
        public decimal 付款总额 { get { return _付款总额; } set { _付款总额 = value; OnPropertyChanged("付款总额"); } }
    }

    /// <summary>
    /// 采购明细汇总 合计
    /// </summary>
    public class Query_ZhangIn_HuiZong_HeJi : BindableObject
    {
        /// <summary>
        /// Backing fields for the line summary totals; set them through the properties to notify
        /// bindings.
        /// </summary>
        private decimal _总数量;
        private decimal _总金额;

        public decimal 总数量 { get { return _总数量; } set { _总数量 = value; OnPropertyChanged("总数量"); } }
        public decimal 总金额 { get { return _总金额; } set { _总金额 = value; OnPropertyChanged("总金额"); } }
    }
}
