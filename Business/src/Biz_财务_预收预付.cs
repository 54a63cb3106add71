/*
 * Sends a customer prepayment approval. It first checks that the operator ID and customer ID are
 * non-zero and that the payment object is present, and returns the first failing check's message.
 */
namespace Business
{
    /// <summary>
    /// 预收预付
    /// </summary>
    public class Biz_财务_预收预付
    {
        /// <summary>
        /// 顾客预收款审核
        /// </summary>
        public BizResult<bool> 顾客预收_审核(int 操作员ID, int 顾客ID, YuShouFuKuan 预收款)
        {
            if (操作员ID == 0) return new BizResult<bool>("操作员ID错误");
            if (顾客ID == 0) return new BizResult<bool>("顾客ID错误");
            if (预收款 == null) return new BizResult<bool>("收款参数为空");
            return myNetwork.request_BizResult<bool>("shenHe_YuShou",
                "operatorID,customerID,yuShouKuan",
                new object[] { 操作员ID, 顾客ID, 预收款 });
        }
    }
}
