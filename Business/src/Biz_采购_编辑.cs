/*
 * Checks purchase-ticket arguments on the client and passes save, delete and audit requests to the
 * server through myNetwork.request_BizResult. A missing ticket, empty line list or zero ID returns
 * a failed BizResult carrying a message before any network call, so callers read ErrorMessage
 * instead of catching exceptions.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 采购入库、采购退货票的保存、删除和审核
    /// </summary>
    public class Biz_采购_编辑
    {
        /// <summary>
        /// 保存采购票，返回入库票ID
        /// </summary>
        public BizResult<int> Save_票(Query_PiaoIn piao, IList<Query_ZhangIn> zhangs, int 本机号)
        {
            if (piao == null) return new BizResult<int>("采购票为空");
            if (zhangs == null || zhangs.Count == 0) return new BizResult<int>("采购明细为空");
            return myNetwork.request_BizResult<int>("save_PiaoIn", "piao,zhangs,bjh", new object[] { piao, zhangs, 本机号 });
        }

        public BizResult<bool> Delete_票(int 入库票ID)
        {
            // Only 0 is rejected here; a negative ID is still sent to the server.
            if (入库票ID == 0) return new BizResult<bool>("入库票ID错误");
            return myNetwork.request_BizResult<bool>("delete_PiaoIn", "piaoInID", new object[] { 入库票ID });
        }

        public BizResult<bool> ShenHe_票(int 入库票ID, int 本机号)
        {
            if (入库票ID == 0) return new BizResult<bool>("入库票ID错误");
            return myNetwork.request_BizResult<bool>("shenHe_PiaoIn", "piaoInID,bjh", new object[] { 入库票ID, 本机号 });
        }
    }
}
