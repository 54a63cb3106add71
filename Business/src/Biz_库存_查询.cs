/*
 * Reads current stock from the server: per-goods choice lists, a paged summary with its totals,
 * and the stock warning list with its totals. The two Choose methods share one server action and
 * differ only in the fixed type text they send. Each paged query has a matching 合计 query that
 * takes the same filters without page number and size, so a screen can show one page and the grand
 * totals for one filter.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 库存查询
    /// </summary>
    public class Biz_库存_查询
    {
        /// <summary>
        /// 选择有库存数量的库存
        /// </summary>
        public BizResult<IList<NowLib_Query>> Choose_库存_有库存数量(int 仓库ID, int 商品ID)
        {
            // Only the goods ID is checked; a warehouse ID of 0 is still sent.
            if (商品ID == 0) return new BizResult<IList<NowLib_Query>>("商品ID错误");
            return myNetwork.request_BizResult<IList<NowLib_Query>>("choose_NowLib",
                "libID,goodsID,type",
                new object[] { 仓库ID, 商品ID, "有库存数量" });
        }

        /// <summary>
        /// 选择有库存记录的库存
        /// </summary>
        public BizResult<IList<NowLib_Query>> Choose_库存_有库存记录(int 仓库ID, int 商品ID)
        {
            if (商品ID == 0) return new BizResult<IList<NowLib_Query>>("商品ID错误");
            return myNetwork.request_BizResult<IList<NowLib_Query>>("choose_NowLib",
                "libID,goodsID,type",
                new object[] { 仓库ID, 商品ID, "有库存记录" });
        }

        /// <summary>
        /// 库存汇总
        /// </summary>
        public BizResult<IList<NowLib_Query_HuiZong>> Query_库存汇总(int 仓库ID, string 查询条件, string 运算符, decimal 库存数量, int 页号, int 页长, string 分类编号)
        {
            // 查询条件, 运算符 and 库存数量 together form the quantity filter; they are passed through as
            // given, and no check on the operator text is made here.
            return myNetwork.request_BizResult<IList<NowLib_Query_HuiZong>>("query_NowLib_HuiZong",
                "libID,searchKeywords,yunSuanFu,kuCunShuLiang,pn,ps,fenLeiBianHao",
                new object[] { 仓库ID, 查询条件, 运算符, 库存数量, 页号, 页长, 分类编号 });
        }

        /// <summary>
        /// 库存汇总 合计
        /// </summary>
        public BizResult<NowLib_Query_HuiZong_HeJi> Query_库存汇总_合计(int 仓库ID, string 查询条件, string 运算符, decimal 库存数量, string 分类编号)
        {
            // Call with the same filter values as Query_库存汇总 so the totals match the listed rows.
            return myNetwork.request_BizResult<NowLib_Query_HuiZong_HeJi>("query_NowLib_HuiZong_HeJi",
                "libID,searchKeywords,yunSuanFu,kuCunShuLiang,fenLeiBianHao",
                new object[] { 仓库ID, 查询条件, 运算符, 库存数量, 分类编号 });
        }

        /// <summary>
        /// 库存预警
        /// </summary>
        public BizResult<IList<NowLibYuJing>> 库存预警_查询(string 查询条件, int 页号, int 页长)
        {
            return myNetwork.request_BizResult<IList<NowLibYuJing>>("query_NowLibYuJing",
                "searchKeywords,pn,ps",
                new object[] { 查询条件, 页号, 页长 });
        }

        /// <summary>
        /// 库存预警 合计
        /// </summary>
        public BizResult<NowLibYuJing_HeJi> 库存预警_查询_合计(string 查询条件)
        {
            return myNetwork.request_BizResult<NowLibYuJing_HeJi>("query_NowLibYuJing_HeJi",
                "searchKeywords",
                new object[] { 查询条件 });
        }
    }
}
