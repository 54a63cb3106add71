/*
 * Drives a stock-count session against the server: create a count slip, list unfinished ones, load
 * its lines, save counted lines, then approve or delete it. The slip ID returned by Create_盘点单 is
 * the key that every later call needs, and an ID of 0 is rejected locally. The second Query_盘点明细
 * overload filters lines already loaded on the client and makes no request.
 */
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 库存盘点
    /// </summary>
    public class Biz_库存_盘点
    {
        /// <summary>
        /// 新建盘点单，返回新盘点单ID
        /// </summary>
        public BizResult<int> Create_盘点单(int 是否区分供应商, int 是否区分批号, int 仓库ID)
        {
            // The two 是否 flags are ints, not bools, and are sent as given.
            return myNetwork.request_BizResult<int>("save_PanDian",
                "isQuFenGongYingShang,isQuFenPiHao,libID",
                new object[] { 是否区分供应商, 是否区分批号, 仓库ID });
        }

        public BizResult<bool> Delete_盘点单(int 盘点单ID)
        {
            if (盘点单ID == 0) return new BizResult<bool>("盘点单ID错误");
            return myNetwork.request_BizResult<bool>("delete_PanDian",
                "panDianID",
                new object[] { 盘点单ID });
        }

        public BizResult<IList<PanDian>> Query_未完成盘点单()
        {
            // Takes no arguments, so an empty parameter-name string and a null value array are
            // passed.
            return myNetwork.request_BizResult<IList<PanDian>>("query_PanDian_WeiWanCheng", "", null);
        }

        /// <summary>
        /// 盘点明细；isShenHe 为审核时查询
        /// </summary>
        public BizResult<IList<QueryPanDianDetail>> Query_盘点明细(int 盘点单ID, int 仓库ID, bool isShenHe)
        {
            if (盘点单ID == 0) return new BizResult<IList<QueryPanDianDetail>>("盘点单ID错误");
            return myNetwork.request_BizResult<IList<QueryPanDianDetail>>("query_PanDianDetail",
                "panDianID,libID,isShenHe",
                new object[] { 盘点单ID, 仓库ID, isShenHe });
        }

        public BizResult<bool> Save_盘点单(int 盘点单ID, int 仓库ID, string 操作员姓名, IList<PanDianSave> 盘点明细)
        {
            if (盘点单ID == 0) return new BizResult<bool>("盘点单ID错误");
            // A save is rejected when the line list is null and also when it is empty.
            if (盘点明细 == null || 盘点明细.Count == 0) return new BizResult<bool>("盘点明细为空");
            return myNetwork.request_BizResult<bool>("save_PanDianDetail",
                "panDianID,libID,operatorName,details",
                new object[] { 盘点单ID, 仓库ID, 操作员姓名, 盘点明细 });
        }

        public BizResult<bool> ShenHe_盘点单(int 盘点单ID, int 仓库ID)
        {
            if (盘点单ID == 0) return new BizResult<bool>("盘点单ID错误");
            return myNetwork.request_BizResult<bool>("shenHe_PanDian",
                "panDianID,libID",
                new object[] { 盘点单ID, 仓库ID });
        }

        /// <summary>
        /// 在已载入的盘点明细中按条码、品名或拼音码查找
        /// </summary>
        public IList<QueryPanDianDetail> Query_盘点明细(IList<QueryPanDianDetail> PanDianDeails, string searchWords)
        {
            if (PanDianDeails == null)
            {
                return null;
            }
            // Null 条码, 品名 or 拼音码 are read as empty strings so Contains does not fail on them. The
            // match is ordinal and case-sensitive, so searching "AB" misses "ab". searchWords must
            // not be null.
            return PanDianDeails.Where(item => (item.条码 ?? "").Contains(searchWords) || (item.品名 ?? "").Contains(searchWords) || (item.拼音码 ?? "").Contains(searchWords)).ToList();
        }
    }
}
