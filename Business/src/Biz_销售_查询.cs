/*
 * Builds sales-ticket, sales-detail, price, points and serial-number queries for a remote service,
 * and offers in-memory helpers over the rows it returns. Each remote method first checks its
 * required IDs or dates. When one is zero, DateTime.MinValue or empty, it returns a BizResult
 * holding only an error message. Otherwise it calls myNetwork.request_BizResult with a service
 * name, a comma-separated list of parameter names and an object array whose values must match
 * those names position by position. All public ticket queries go through the private
 * eleven-argument Query_销售单, which fills the defaults and picks the parameter list. The list
 * helpers keep no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary> 
    /// 销售业务类
    /// </summary> 
    public class Biz_销售_查询
    {
        #region 查询已保存未审核的销售票

        /// <summary>
        /// 查询已保存未审核的销售票
        /// </summary>
        /// <param name="仓库ID"></param>
        /// <param name="销售方式"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<PiaoOutQuery>> Query_草稿单(int 仓库ID, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长)
        {
            // Drafts are fetched with no date range (both dates MinValue), no customer name,
            // ticket ID 0 and customer ID 0. The null flag sends the private overload down its
            // branch that omits isQianKuanPiao.
            return this.Query_销售单(DateTime.MinValue, DateTime.MinValue, PiaoOut_ZhuangTai.草稿, 仓库ID, "", 销售方式, 0, 页号, 页长, 0,null);
        }

        #endregion

        #region 查询已审核的销售票

        /// <summary>
        /// 查询已审核的销售票
        /// </summary>
        /// <param name="日期"></param>
        /// <param name="仓库ID"></param>
        /// <param name="销售方式"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<PiaoOutQuery>> Query_审核单(DateTime 日期, int 仓库ID, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长)
        {
            // The same date is passed as both start and end, so the query covers that one day. The
            // state sent is 已收款. No arrears flag is given, so isQianKuanPiao is left out of the
            // request.
            return this.Query_销售单(日期, 日期, PiaoOut_ZhuangTai.已收款, 仓库ID, "", 销售方式, 0, 页号, 页长, 0, null);
        }

        #endregion

        #region 销售票查询

        /// <summary>
        /// 查询销售票
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="票状态"></param>
        /// <param name="仓库ID"></param>
        /// <param name="顾客名称"></param>
        /// <param name="销售方式"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <returns></returns>
        public BizResult<IList<PiaoOutQuery>> Query_销售单(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态, int 仓库ID, string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式, int 页号, int 页长)
        {
            // Fills in the three arguments the public signature lacks: ticket ID 0, customer ID 0
            // and a null arrears flag. The null flag means isQianKuanPiao is omitted from the
            // request.
            return this.Query_销售单(开始日期, 结束日期, 票状态, 仓库ID, 顾客名称, 销售方式, 0, 页号, 页长, 0, null);
        }

        #endregion

        #region 查询销售票 合计

        /// <summary>
        /// 查询销售票 合计
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="票状态"></param>
        /// <param name="仓库ID"></param>
        /// <param name="顾客名称"></param>
        /// <param name="销售方式"></param>
        /// <returns></returns>
        public BizResult<PiaoOutQuery_HeJi> Query_销售单_合计(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态,
            int 仓库ID, string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // The nine names and nine values must stay aligned. A zero state or sale method
            // becomes an empty string, and piaoOutID and customerID are fixed at 0. Unlike the
            // list query, isQianKuanPiao is always included here, as null, and no paging or
            // orderType is sent.
            return myNetwork.request_BizResult<PiaoOutQuery_HeJi>("query_PiaoOut_HeJi",
                "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,customerID,isQianKuanPiao",
                new object[] { 开始日期, 结束日期, 票状态 == 0 ? "" : 票状态.ToString(), 仓库ID, 顾客名称, 销售方式 == 0 ? "" : 销售方式.ToString(), 0, 0,null });
        }

        #endregion

        #region 查欠款单

        /// <summary>
        /// 查欠款单
        /// </summary>
        /// <param name="顾客ID"></param>
        /// <returns></returns>
        public BizResult<IList<PiaoOutQuery>> Query_欠款单(int 顾客ID)
        {
            // A customer ID of 0 is rejected before any request is made.
            if (顾客ID == 0) return new BizResult<IList<PiaoOutQuery>>("顾客ID错误");
            // Passing true (not null) selects the private branch that includes isQianKuanPiao.
            // Dates are MinValue, warehouse 0, and page number and page size are both 0. The sale
            // method sent is 全部; it becomes an empty string only if that member's value is zero.
            return this.Query_销售单(DateTime.MinValue, DateTime.MinValue, PiaoOut_ZhuangTai.已收款, 0, "", PiaoOut_XiaoShouFangShi.全部, 0, 0, 0, 顾客ID,true);
        }

        #endregion

        #region 查询一张销售票

        /// <summary>
        /// 查询一张销售票
        /// </summary>
        /// <param name="票ID"></param>
        /// <returns></returns>
        public BizResult<PiaoOutZhangOutCustomerQuery> Query_一张销售单(int 票ID)
        {
            // A ticket ID of 0 returns an error result without contacting the service.
            if (票ID == 0) return new BizResult<PiaoOutZhangOutCustomerQuery>("顾客ID错误");
            return myNetwork.request_BizResult<PiaoOutZhangOutCustomerQuery>("query_PiaoOut_ByID",
                "piaoOutID",
                new object[] { 票ID });
        }

        #endregion

        #region 查询 销售明细 汇总

        /// <summary>
        /// 查询 销售明细 汇总
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="搜索关键字"></param>
        /// <param name="仓库ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="票状态"></param>
        /// <param name="销售方式"></param>
        /// <returns></returns>
        public BizResult<IList<ZhangOutQueryHuiZong>> Query_销售明汇总(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, int 页号, int 页长, PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // Both dates are mandatory here. MinValue is treated as "not set", so each check
            // rejects it before the request is built.
            if (开始日期 == DateTime.MinValue) return new BizResult<IList<ZhangOutQueryHuiZong>>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<IList<ZhangOutQueryHuiZong>>("结束日期为空");
            // The state and sale method are sent as empty strings when they equal their 全部
            // members, not when they are zero as in the ticket queries. The eight names and eight
            // values line up one to one.
            return myNetwork.request_BizResult<IList<ZhangOutQueryHuiZong>>(
                "query_Zhang_HuiZong",
                "startTime,endTime,searchKeywords,libID,pn,ps,type,xiaoShouFangShi",
                new object[] { 开始日期, 结束日期, 搜索关键字, 仓库ID, 页号, 页长, 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString() }
                );
        }

        #endregion

        #region 查询 销售明细 详情

        /// <summary>
        /// 查询 销售明细 详情
        /// </summary>
        /// <param name="页号"></param>
        /// <param name="开始时间"></param>
        /// <param name="结束时间"></param>
        /// <param name="操作员Id"></param>
        /// <param name="拼音码"></param>
        /// <param name="品名"></param>
        /// <param name="顾客名称"></param>
        /// <returns></returns>

        public BizResult<IList<ZhangOut_Mingxi>> get_销售明细查询(int 页号, DateTime 开始时间, DateTime 结束时间, int 操作员Id, string 拼音码, string 品名, string 顾客名称)
        {
            // The operator ID is checked before the two times, so a zero operator is reported even
            // if the times are also missing. Only the page number is sent, with no page size.
            if (操作员Id == 0) return new BizResult<IList<ZhangOut_Mingxi>>("操作员ID错误");
            if (开始时间 == DateTime.MinValue) return new BizResult<IList<ZhangOut_Mingxi>>("开始时间不正确");
            if (结束时间 == DateTime.MinValue) return new BizResult<IList<ZhangOut_Mingxi>>("结束时间不正确");
            return myNetwork.request_BizResult<IList<ZhangOut_Mingxi>>(
                "ZhangOut_mingxi_query",
                "pn,startTime,endTime,operatorId,pinYinMa,pinMing,guKeMingCheng",
                new object[] { 页号, 开始时间, 结束时间, 操作员Id, 拼音码, 品名, 顾客名称 }
                );
        }
        #endregion

        #region 查询 销售商品

        /// <summary>
        /// 查询 销售商品
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="商品ID"></param>
        /// <param name="仓库ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="票状态"></param>
        /// <param name="销售方式"></param>
        /// <returns></returns>
        public BizResult<IList<ZhangOutQueryHuiZong_MingXi>> Query_销售商品(DateTime 开始日期, DateTime 结束日期, int 商品ID, int 仓库ID, int 页号, int 页长, PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // Same date rule as the summary query: MinValue for either end rejects the call.
            if (开始日期 == DateTime.MinValue) return new BizResult<IList<ZhangOutQueryHuiZong_MingXi>>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<IList<ZhangOutQueryHuiZong_MingXi>>("结束日期为空");
            // Differs from the summary query by sending a goods ID in place of a search keyword.
            // The state and sale method map to an empty string on 全部.
            return myNetwork.request_BizResult<IList<ZhangOutQueryHuiZong_MingXi>>(
                "query_Zhang_HuiZong_MingXi",
                "startTime,endTime,goodsID,libID,pn,ps,type,xiaoShouFangShi",
                new object[] { 开始日期, 结束日期, 商品ID, 仓库ID, 页号, 页长, 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString() }
                );
        }

        #endregion

        #region 查询 销售商品 合计

        /// <summary>
        /// 查询 销售商品 合计
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="搜索关键字"></param>
        /// <param name="仓库ID"></param>
        /// <param name="票状态"></param>
        /// <param name="销售方式"></param>
        /// <returns></returns>
        public BizResult<ZhangOutQueryHuiZong_HeJi> Query_销售明汇总_合计(DateTime 开始日期, DateTime 结束日期, string 搜索关键字, int 仓库ID, PiaoOut_ZhuangTai 票状态, PiaoOut_XiaoShouFangShi 销售方式)
        {
            // The totals query uses the same MinValue checks as its paged list.
            if (开始日期 == DateTime.MinValue) return new BizResult<ZhangOutQueryHuiZong_HeJi>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<ZhangOutQueryHuiZong_HeJi>("结束日期为空");
            // Takes the same filters as Query_销售明汇总 but drops pn and ps, so one aggregate is
            // returned for the whole range.
            return myNetwork.request_BizResult<ZhangOutQueryHuiZong_HeJi>(
                "query_Zhang_HuiZong_HeJi",
                "startTime,endTime,searchKeywords,libID,type,xiaoShouFangShi",
                new object[] { 开始日期, 结束日期, 搜索关键字, 仓库ID, 票状态 == PiaoOut_ZhuangTai.全部 ? "" : 票状态.ToString(), 销售方式 == PiaoOut_XiaoShouFangShi.全部 ? "" : 销售方式.ToString() }
                );
        }

        #endregion

        #region 查询售价

        /// <summary>
        /// 查询售价
        /// </summary>
        /// <param name="is历史价优先"></param>
        /// <param name="顾客ID"></param>
        /// <param name="商品ID"></param>
        /// <returns></returns>
        public BizResult<decimal> Query_售价(bool is历史价优先, int 顾客ID, int 商品ID)
        {
            // Both IDs must be non-zero. The customer is checked first, so with both at 0 the
            // customer message is returned.
            if (顾客ID == 0) return new BizResult<decimal>("顾客ID为空");
            if (商品ID == 0) return new BizResult<decimal>("商品ID为空");
            // The history-first flag is forwarded unchanged as isliShiJiaYouXian.
            return myNetwork.request_BizResult<decimal>("query_ShouJia",
                "customerID,goodsID,isliShiJiaYouXian",
                new object[] { 顾客ID, 商品ID, is历史价优先 });
        }

        #endregion

        #region 查历史价

        /// <summary>
        /// 查历史价
        /// </summary>
        /// <param name="商品ID"></param>
        /// <param name="顾客ID"></param>
        /// <returns></returns>
        public BizResult<HistoryPrice> get_历史价(int 商品ID, int 顾客ID)
        {
            // The goods ID is checked before the customer ID, the reverse of Query_售价. This
            // decides which message appears when both are 0.
            if (商品ID == 0) return new BizResult<HistoryPrice>("商品ID错误");
            if (顾客ID == 0) return new BizResult<HistoryPrice>("顾客ID错误");
            return myNetwork.request_BizResult<HistoryPrice>(
                "HistoryPrice_Query",
                "goodsID,customerID",
                new object[] { 商品ID, 顾客ID }
                );
        }
        #endregion

        #region 查询积分兑现
        /// <summary>
        /// 查询积分兑现
        /// </summary>
        /// <param name="商品名称"></param>
        /// <returns></returns>
        public BizResult<IList<JiFenDuiXian_Query>> Query_JiFen(string 商品名称)
        {
            // No argument is validated here; the name, even null or empty, is sent as the single
            // "goods" parameter.
            return myNetwork.request_BizResult<IList<JiFenDuiXian_Query>>("query_SetJiFen", "goods", new object[] { 商品名称 });
        }
        #endregion

        #region 查询顾客积分变化  
        /// <summary>
        /// 查询顾客积分变化
        /// </summary>
        /// <param name="顾客ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="开始日期"></param>
        /// <param name="开始结束"></param>
        /// <returns></returns>
        public BizResult<IList<JiFenBianHua_Query>> Query_积分变化(int 顾客ID, int 页号, int 页长, DateTime 开始日期, DateTime 开始结束)
        {
            // Only the customer ID is checked. Paging values and the two dates, including
            // MinValue, go to the service as given.
            if (顾客ID == 0) return new BizResult<IList<JiFenBianHua_Query>>("顾客ID为空");
            return myNetwork.request_BizResult<IList<JiFenBianHua_Query>>("query_JiFenBianHua", "customerID,pn,ps,startTime,endTime", new object[] { 顾客ID, 页号, 页长, 开始日期, 开始结束 });
        }
        #endregion

        #region 序列号流通

        /// <summary>
        /// 序列号流通
        /// </summary>
        /// <param name="str序列号"></param>
        /// <returns></returns>
        public BizResult<IList<SerialLiuTong>> Query_序列号流通(string str序列号)
        {
            // Only the empty string is rejected; a null serial is not equal to "" and is passed on
            // to the request.
            if (str序列号 == "") return new BizResult<IList<SerialLiuTong>>("顾客ID为空");
            return myNetwork.request_BizResult<IList<SerialLiuTong>>("Serial_LiuTong", "Serial", new object[] { str序列号 });
        }

        #endregion

        #region 客户端方法

        #region 查询选中

        /// <summary>
        /// Returns a new list holding the rows whose is选中 is true, in their original order. An
        /// all-unselected input gives an empty list.
        /// </summary>
        public IList<PiaoOutQuery> Query_选中(IList<PiaoOutQuery> list)
        {
            return list.Where(item => item.is选中).ToList();
        }

        #endregion

        #region 销售总营业额及售货数量
        /// <summary>
        /// 销售总营业额
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public decimal get_总销售额(List<ZhangOutQuery> list)
        {
            // A null or empty list yields 0 instead of going through Sum.
            if (list == null || list.Count == 0)
                return 0;
            // Adds the 销售金额 of every row. For example, rows of 10.5 and 4.5 give 15.0.
            return list.Select(o => o.销售金额).Sum();
        }
        /// <summary>
        /// 售货总数量
        /// </summary>
        /// <param name="inZhangInfos"></param>
        /// <returns></returns>
        public decimal get_总销售数量(IList<ZhangOutQuery> inZhangInfos)
        {
            // Same null and empty rule as the amount total: both yield 0.
            if (inZhangInfos == null || inZhangInfos.Count == 0)
                return 0;
            // Sums 数量 over all rows, so negative quantities reduce the total.
            return inZhangInfos.Select(o => o.数量).Sum();
        }
        #endregion

        #region 是否包含GUID
        /// <summary>
        /// 是否包含GUID
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public bool Is包含(IList<ZhangOutQuery> zhangOutQueries, string guid)
        {
            // True exactly when Get_ZhangOutQuery finds a row whose Guid equals the given one.
            if (Get_ZhangOutQuery(zhangOutQueries, guid) == null)
                return false;
            return true;
        }
        #endregion

        #region 获取子表表实体
        /// <summary>
        /// 获取子表表实体
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public ZhangOutQuery Get_ZhangOutQuery(IList<ZhangOutQuery> zhangOutQueries, string guid)
        {
            // A null or empty list gives null, the same result as no match.
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
                return null;
            // Rows are matched with == against the given guid, so every matching row is collected
            // before the first is taken.
            IList<ZhangOutQuery> list = zhangOutQueries.Where(item => item.Guid == guid).ToList();
            // ToList never returns null, so only the count decides. With duplicate Guids the
            // earliest row wins.
            if (list != null & list.Count != 0)
                return list[0];
            return null;
        }
        #endregion

        #region 获取子票索引
        /// <summary>
        /// 获取子票索引
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <param name="zhangOutQuery"></param>
        /// <returns></returns>
        public int GetIndex(IList<ZhangOutQuery> zhangOutQueries, ZhangOutQuery zhangOutQuery)
        {
            // An absent list and an absent row both give -1, the same value as "not found".
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
                return -1;
            if (zhangOutQuery == null)
                return -1;
            // Matching is by Guid, not by reference, so a different object carrying the same Guid
            // returns that position. The first match wins.
            for (int i = 0; i < zhangOutQueries.Count; i++)
                if (zhangOutQueries[i].Guid == zhangOutQuery.Guid)
                    return i;
            return -1;
        }
        #endregion

        #region 查询2
        #region 查询 选中数量大于0

        /// <summary>
        /// Returns null, not an empty list, for null or empty input, so callers must check for
        /// null.
        /// </summary>
        public IList<ZhangOutQuery> Query_选中数量大于零(IList<ZhangOutQuery> zhangOutQueries)
        {
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
                return null;
            // Keeps only rows with a strictly positive 数量; rows at 0 or below are dropped.
            return zhangOutQueries.Where(item => item.数量 > 0).ToList();
        }
        #endregion
        #endregion

        #region 销售商品数量
        /// <summary>
        /// 销售商品数量
        /// </summary>
        /// <param name="zhangOutQueries"></param>
        /// <returns></returns>
        public decimal Query_数量(IList<ZhangOutQuery> zhangOutQueries)
        {
            // Computes the same total as get_总销售数量: 0 for null or empty, otherwise the sum of 数量.
            if (zhangOutQueries == null || zhangOutQueries.Count == 0)
                return 0;
            return zhangOutQueries.Select(o => o.数量).Sum();
        }
        #endregion

        #region 序列号

        #region 获取商品的序列号
        /// <summary>
        /// 获取商品的序列号  
        /// </summary>
        /// <param name="shangPinID"></param>
        /// <param name="LibID"></param>
        /// <param name="dec_进价"></param>
        /// <returns></returns>
        public BizResult<List<string>> Get_Serial(int shangPinID, int LibID, decimal dec_进价)
        {
            // Only the goods ID is validated. A warehouse ID of 0 and any purchase price are
            // passed through.
            if (shangPinID == 0)
                return new BizResult<List<string>>("商品ID为空");
            // The third parameter name is "dec_进价", matching the argument's own name.
            return myNetwork.request_BizResult<List<string>>("get_Serial", "shangPinID,LibID,dec_进价", new object[] { shangPinID, LibID, dec_进价 });
        }
        #endregion
        #endregion

        #endregion

        #region 有关方法
        /// <summary>
        /// 根据GUID查询
        /// </summary>
        /// <param name="list"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public ZhangOutQuery get_By_GUID(IList<ZhangOutQuery> list, string guid)
        {
            // Unlike Get_ZhangOutQuery there is no guard for a null or empty list. Like it, the
            // first row with an equal Guid is returned, or null.
            IList<ZhangOutQuery> list1 = list.Where(item => item.Guid == guid).ToList();
            if (list1 != null & list1.Count != 0)
                return list1[0];
            return null;
        }
        #endregion

        /// <summary>
        /// 销售票查询
        /// </summary>
        /// <param name="开始日期"></param>
        /// <param name="结束日期"></param>
        /// <param name="票状态"></param>
        /// <param name="仓库ID"></param>
        /// <param name="顾客名称"></param>
        /// <param name="销售方式"></param>
        /// <param name="销售票ID"></param>
        /// <param name="页号"></param>
        /// <param name="页长"></param>
        /// <param name="顾客ID"></param>
        /// <param name="是否显示欠款票"></param>
        /// <returns></returns>
        private BizResult<IList<PiaoOutQuery>> Query_销售单(DateTime 开始日期, DateTime 结束日期, PiaoOut_ZhuangTai 票状态, int 仓库ID, string 顾客名称, PiaoOut_XiaoShouFangShi 销售方式, int 销售票ID, int 页号, int 页长, int 顾客ID, bool? 是否显示欠款票)
        {
            // Whether the arrears flag has a value decides the parameter list. With a value,
            // twelve names are sent including isQianKuanPiao. With null, that name and value are
            // both left out, giving eleven. Both branches send orderType "最近", and a zero state or
            // sale method becomes an empty string.
            if( 是否显示欠款票.HasValue)
                return myNetwork.request_BizResult<IList<PiaoOutQuery>>("query_PiaoOut",
                   "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,pn,ps,customerID,isQianKuanPiao,orderType",
                   new object[] { 开始日期, 结束日期, 票状态 == 0 ? "" : 票状态.ToString(), 仓库ID, 顾客名称, 销售方式 == 0 ? "" : 销售方式.ToString(), 销售票ID, 页号, 页长, 顾客ID , 是否显示欠款票,"最近" });
            else
                return myNetwork.request_BizResult<IList<PiaoOutQuery>>("query_PiaoOut",
               "startTime,endTime,type,libID,guKeMingCheng,xiaoShouFangShi,piaoOutID,pn,ps,customerID,orderType",
               new object[] { 开始日期, 结束日期, 票状态 == 0 ? "" : 票状态.ToString(), 仓库ID, 顾客名称, 销售方式 == 0 ? "" : 销售方式.ToString(), 销售票ID, 页号, 页长, 顾客ID, "最近" });
        }
    }
}
