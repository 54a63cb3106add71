/*
 * Wraps the server's sales-order endpoints and adds a few client-side helpers for order lines.
 * Each server method checks its arguments locally, returning a failed BizResult with a message and
 * making no network call when they are missing. It then passes a comma-separated parameter name
 * list and a positional value array to myNetwork.request_BizResult. The status filter is always
 * converted by 状态 before sending. The client-method region works only on lists already in memory
 * and never calls the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 销售订单；票状态为 全部 时以空串发送，表示不按状态筛选
    /// </summary>
    public class Biz_销售_订单
    {
        /// <summary>
        /// 保存销售订单，返回订单票ID
        /// </summary>
        public BizResult<int> Save_票(SavePiaoOutOrder 订单票, IList<SaveZhangOutOrder> 订单帐, Enum_SaveType savetype, bool is是否新增, int 本机号)
        {
            // Both checks run before the request, so a null ticket or an empty line list never
            // reaches the server.
            if (订单票 == null) return new BizResult<int>("销售订单为空");
            if (订单帐 == null || 订单帐.Count == 0) return new BizResult<int>("销售订单明细为空");
            // Names and values pair by position: piao gets 订单票, zhangs gets 订单帐 and bjh gets 本机号.
            return myNetwork.request_BizResult<int>("save_PiaoOutOrder",
                "piao,zhangs,bjh",
                new object[] { 订单票, 订单帐, 本机号 });
        }

        public BizResult<bool> Delete_票(int 订单票ID)
        {
            // Only an ID of 0 is rejected locally; negative IDs still go to the server.
            if (订单票ID == 0) return new BizResult<bool>("销售订单ID错误");
            return myNetwork.request_BizResult<bool>("delete_PiaoOutOrder",
                "piaoID",
                new object[] { 订单票ID });
        }

        public BizResult<bool> ShenHe_票(int 订单票ID, int 本机号)
        {
            if (订单票ID == 0) return new BizResult<bool>("销售订单ID错误");
            return myNetwork.request_BizResult<bool>("shenHe_PiaoOutOrder",
                "piaoID,bjh",
                new object[] { 订单票ID, 本机号 });
        }

        /// <summary>
        /// Unlike ShenHe_票, this sends no 本机号, only the order ID.
        /// </summary>
        public BizResult<bool> FanShenHe_票(int 订单票ID)
        {
            if (订单票ID == 0) return new BizResult<bool>("销售订单ID错误");
            return myNetwork.request_BizResult<bool>("fanShenHe_PiaoOutOrder",
                "piaoID",
                new object[] { 订单票ID });
        }

        /// <summary>
        /// The server parameter here is named piaoOutOrderID, not piaoID as in the save, delete and
        /// audit calls.
        /// </summary>
        public BizResult<Query_PiaoOutOrder_ByID> Query_一张销售订单(int 订单票ID)
        {
            if (订单票ID == 0) return new BizResult<Query_PiaoOutOrder_ByID>("销售订单ID错误");
            return myNetwork.request_BizResult<Query_PiaoOutOrder_ByID>("query_PiaoOutOrder_ByID",
                "piaoOutOrderID",
                new object[] { 订单票ID });
        }

        /// <summary>
        /// 草稿订单，不限日期
        /// </summary>
        public BizResult<IList<Query_PiaoOutOrder>> Query_销售订单_草稿(int 仓库ID, int 页号, int 页长)
        {
            // Both dates are DateTime.MinValue and 顾客名称 is empty; Query_销售订单查询 does not reject
            // MinValue the way the 汇总 queries do, so these values go to the server unchanged.
            return Query_销售订单查询(DateTime.MinValue, DateTime.MinValue, 仓库ID, 页号, 页长, PiaoOutOrderState.草稿, "");
        }

        /// <summary>
        /// 某一天已审核的订单
        /// </summary>
        public BizResult<IList<Query_PiaoOutOrder>> Query_销售订单_审核(DateTime 日期, int 仓库ID, int 页号, int 页长)
        {
            // The same 日期 is sent as both startTime and endTime.
            return Query_销售订单查询(日期, 日期, 仓库ID, 页号, 页长, PiaoOutOrderState.已审核, "");
        }

        public BizResult<IList<Query_PiaoOutOrder>> Query_销售订单查询(DateTime 开始日期, DateTime 结束日期, int 仓库ID, int 页号, int 页长, PiaoOutOrderState 票状态, string 顾客名称)
        {
            // The array follows the name list, not the signature: startTime, endTime, type from
            // 状态, libID, guKeMingCheng, then pn and ps last, although the signature puts page
            // number and size before the status.
            return myNetwork.request_BizResult<IList<Query_PiaoOutOrder>>("query_PiaoOutOrder",
                "startTime,endTime,type,libID,guKeMingCheng,pn,ps",
                new object[] { 开始日期, 结束日期, 状态(票状态), 仓库ID, 顾客名称, 页号, 页长 });
        }

        public BizResult<Query_PiaoOutOrder_HeJi> Query_销售订单查询_合计(DateTime 开始日期, DateTime 结束日期, int 仓库ID, PiaoOutOrderState 票状态, string 顾客名称)
        {
            // Here libID comes before type, the reverse of the list query; each value array must
            // follow its own name string.
            return myNetwork.request_BizResult<Query_PiaoOutOrder_HeJi>("query_PiaoOutOrder_HeJi",
                "startTime,endTime,libID,type,guKeMingCheng",
                new object[] { 开始日期, 结束日期, 仓库ID, 状态(票状态), 顾客名称 });
        }

        public BizResult<IList<Query_ZhangOutOrder_HuiZong>> Query_销售订单汇总(DateTime 开始日期, DateTime 结束日期, int 仓库ID, int 页号, int 页长, PiaoOutOrderState 票状态, string 关键字)
        {
            // Unlike the list and total queries, the summary calls need both dates and stop with a
            // message when either is DateTime.MinValue, which is also DateTime's default value.
            if (开始日期 == DateTime.MinValue) return new BizResult<IList<Query_ZhangOutOrder_HuiZong>>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<IList<Query_ZhangOutOrder_HuiZong>>("结束日期为空");
            return myNetwork.request_BizResult<IList<Query_ZhangOutOrder_HuiZong>>("query_ZhangOutOrder_HuiZong",
                "startTime,endTime,libID,pn,ps,type,searchKeywords",
                new object[] { 开始日期, 结束日期, 仓库ID, 页号, 页长, 状态(票状态), 关键字 });
        }

        public BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>> Query_销售订单汇总明细(DateTime 开始日期, DateTime 结束日期, int 仓库ID, int 页号, int 页长, PiaoOutOrderState 票状态, int 商品ID)
        {
            if (开始日期 == DateTime.MinValue) return new BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>>("结束日期为空");
            return myNetwork.request_BizResult<IList<Query_ZhangOutOrder_HuiZong_MingXi>>("query_ZhangOutOrder_HuiZong_MingXi",
                "startTime,endTime,libID,pn,ps,type,goodsID",
                new object[] { 开始日期, 结束日期, 仓库ID, 页号, 页长, 状态(票状态), 商品ID });
        }

        public BizResult<Query_ZhangOutOrder_HuiZong_HeJi> Query_销售订单汇总明细_合计(DateTime 开始日期, DateTime 结束日期, int 仓库ID, PiaoOutOrderState 票状态, int 商品ID)
        {
            if (开始日期 == DateTime.MinValue) return new BizResult<Query_ZhangOutOrder_HuiZong_HeJi>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<Query_ZhangOutOrder_HuiZong_HeJi>("结束日期为空");
            return myNetwork.request_BizResult<Query_ZhangOutOrder_HuiZong_HeJi>("query_ZhangOutOrder_HuiZong_HeJi",
                "startTime,endTime,libID,type,goodsID",
                new object[] { 开始日期, 结束日期, 仓库ID, 状态(票状态), 商品ID });
        }

        #region 客户端方法
        /// <summary>
        /// A null or empty list gives 0; otherwise 金额 is summed over every line.
        /// </summary>
        public decimal get_总订单金额(IList<QueryZhangOutOrder> list)
        {
            if (list == null || list.Count == 0)
                return 0;
            return list.Select(o => o.金额).Sum();
        }

        public decimal get_总订单数量(IList<QueryZhangOutOrder> list)
        {
            if (list == null || list.Count == 0)
                return 0;
            return list.Select(o => o.数量).Sum();
        }

        /// <summary>
        /// 按 Guid 判断帐是否已在列表中
        /// </summary>
        public bool is包含(IList<QueryZhangOutOrder> list, QueryZhangOutOrder item)
        {
            return getIndex(list, item) >= 0;
        }

        /// <summary>
        /// 按 Guid 找帐的位置，没有时为 -1
        /// </summary>
        public int getIndex(IList<QueryZhangOutOrder> list, QueryZhangOutOrder item)
        {
            // A null list, an empty list and a null item all give -1, so is包含 returns false for
            // each of them.
            if (list == null || list.Count == 0)
                return -1;
            if (item == null)
                return -1;
            // A linear scan where the first match wins; if two lines share a Guid, the later ones
            // are never returned.
            for (int i = 0; i < list.Count; i++)
                if (list[i].Guid == item.Guid)
                    return i;
            return -1;
        }

        /// <summary>
        /// A null list gives null, and an empty list or no match also gives null through
        /// FirstOrDefault.
        /// </summary>
        public QueryZhangOutOrder get_By_GUID(IList<QueryZhangOutOrder> list, string guid)
        {
            if (list == null)
                return null;
            return list.Where(item => item.Guid == guid).FirstOrDefault();
        }
        #endregion

        /// <summary>
        /// Every state except 全部 is sent as its enum name, e.g. PiaoOutOrderState.已审核 becomes
        /// "已审核", while 全部 becomes "".
        /// </summary>
        static string 状态(PiaoOutOrderState 票状态)
        {
            return 票状态 == PiaoOutOrderState.全部 ? "" : 票状态.ToString();
        }
    }
}
