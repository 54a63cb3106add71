/*
 * Sends receivable and payable requests: a customer's collection history, and the approval of a
 * supplier payment or a customer collection. The two approval methods mirror each other and differ
 * only in action name and payment parameter name. Both need a non-zero operator ID and a payment
 * object before any request is made.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 应收应付
    /// </summary>
    public class Biz_财务_应收应付
    {
        /// <summary>
        /// 顾客的收款记录
        /// </summary>
        public BizResult<IList<Customer_YingShou_Query>> Query_应收记录查询(DateTime 开始日期, DateTime 结束日期, int 顾客ID)
        {
            // The dates are not checked, only the customer ID.
            if (顾客ID == 0) return new BizResult<IList<Customer_YingShou_Query>>("顾客ID错误");
            return myNetwork.request_BizResult<IList<Customer_YingShou_Query>>("query_ShouKuanJiLu",
                "startTime,endTime,customerID",
                new object[] { 开始日期, 结束日期, 顾客ID });
        }

        /// <summary>
        /// 供应商应付票付款审核
        /// </summary>
        public BizResult<bool> 供应商应付审核(int 操作员ID, YingShouFuKuan 付款, int 本机号)
        {
            if (操作员ID == 0) return new BizResult<bool>("操作员ID错误");
            if (付款 == null) return new BizResult<bool>("付款参数为空");
            // 本机号 is not checked and may be 0.
            return myNetwork.request_BizResult<bool>("shenHe_YingFu",
                "operatorID,fuKuan,bjh",
                new object[] { 操作员ID, 付款, 本机号 });
        }

        /// <summary>
        /// 顾客应收票收款审核
        /// </summary>
        public BizResult<bool> 顾客应收审核(int 操作员ID, YingShouFuKuan 收款, int 本机号)
        {
            if (操作员ID == 0) return new BizResult<bool>("操作员ID错误");
            if (收款 == null) return new BizResult<bool>("收款参数为空");
            return myNetwork.request_BizResult<bool>("shenHe_YingShou",
                "operatorID,shouKuan,bjh",
                new object[] { 操作员ID, 收款, 本机号 });
        }
    }
}
