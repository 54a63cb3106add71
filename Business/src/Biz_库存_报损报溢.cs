/*
 * Wraps the server actions for loss and overflow stock slips: fetch one slip, page through a
 * filtered list, save a header with its item lines, approve, and delete. Each method rejects
 * plainly bad input locally with an error result. Otherwise it hands myNetwork.request_BizResult
 * an action name, a comma-separated list of parameter names, and the matching values in the same
 * order.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 报损报溢
    /// </summary>
    public class Biz_库存_报损报溢
    {
        /// <summary>
        /// 查询一张报损报溢单
        /// </summary>
        public BizResult<Query_LossOverflow_ByID> Query_报损报溢单(int 入库票ID)
        {
            // An ID of 0 is treated as unset, so no request is sent.
            if (入库票ID == 0) return new BizResult<Query_LossOverflow_ByID>("票ID错误");
            return myNetwork.request_BizResult<Query_LossOverflow_ByID>("query_LossOverflow_ByID",
                "piaoInID",
                new object[] { 入库票ID });
        }

        /// <summary>
        /// 查询报损报溢单；全部 以空串发送，表示不按该项筛选
        /// </summary>
        public BizResult<IList<Query_LossOverflow_Piao>> Query_报损报溢单(DateTime 开始日期, DateTime 结束日期, Enum_PiaoInState 票状态, Enum_PiaoIn入库方式 入库方式, int 仓库ID, int 页号, int 页长)
        {
            // Any state or stock-in method other than 全部 is sent as its enum member name through
            // ToString.
            return myNetwork.request_BizResult<IList<Query_LossOverflow_Piao>>("query_LossOverflow",
                "startTime,endTime,type,ruKuFangShi,libID,pn,ps",
                new object[] { 开始日期, 结束日期, 票状态 == Enum_PiaoInState.全部 ? "" : 票状态.ToString(), 入库方式 == Enum_PiaoIn入库方式.全部 ? "" : 入库方式.ToString(), 仓库ID, 页号, 页长 });
        }

        /// <summary>
        /// 保存报损报溢单（票头与明细），返回入库票ID
        /// </summary>
        public BizResult<int> Save_报损报溢单(Query_LossOverflow_Piao 票, IList<Query_ZhangIn> 帐)
        {
            // A null or empty line list fails here, before the header is sent.
            if (帐 == null || 帐.Count == 0) return new BizResult<int>("请添加商品");
            return myNetwork.request_BizResult<int>("save_LossOverflow",
                "piaoIn,zhangIns",
                new object[] { 票, 帐 });
        }

        public BizResult<bool> ShenHe_报损报溢单(int 入库票ID)
        {
            if (入库票ID == 0) return new BizResult<bool>("票ID错误");
            return myNetwork.request_BizResult<bool>("shenHe_LossOverflow", "piaoInID", new object[] { 入库票ID });
        }

        public BizResult<bool> Delete_报损报溢单(int 入库票ID)
        {
            if (入库票ID == 0) return new BizResult<bool>("票ID错误");
            return myNetwork.request_BizResult<bool>("delete_LossOverflow", "piaoInID", new object[] { 入库票ID });
        }
    }
}
