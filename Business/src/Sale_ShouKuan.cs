/*
 * Extends ShouFuKuan with four per-settlement amounts, which are plain properties without change
 * notification, and validates a payment with CheckMoney. CheckMoney compares the inherited detail
 * rows, totals and discount against the amount due, cash received, change and debt. It returns a
 * failed BizResult carrying a message at the first mismatch, and a true result otherwise.
 */
namespace Business
{
    public class Sale_ShouKuan : ShouFuKuan
    {
        private decimal _应收金额;
        private decimal _收银;
        private decimal _欠款额;
        private decimal _找零;

        /// <summary>
        /// 用于本次结款，不保存至数据库
        /// </summary>
        public decimal 应收金额 { get => _应收金额; set => _应收金额 = value; }

        /// <summary>
        /// 用于本次结款，不保存至数据库
        /// </summary>
        public decimal 收银 { get => _收银; set => _收银 = value; }

        /// <summary>
        /// 欠款额，该字段不保存到数据库
        /// </summary>
        public decimal 欠款额 { get => _欠款额; set => _欠款额 = value; }

        /// <summary>
        /// 找零，该字段不保存到数据库
        /// </summary>
        public decimal 找零 { get => _找零; set => _找零 = value; }

        /// <summary>
        /// 检查是否正确的收款金额,
        /// </summary>
        /// <returns></returns>
        public BizResult<bool> CheckMoney(PiaoOut_XiaoShouFangShi xiaoshoufangshi)
        {
            decimal 明细金额;
            decimal 明细优惠额;
            明细金额 = 0;
            明细优惠额 = 0;

            // A null or empty 收款明细 skips the detail sums entirely.
            if (收款明细 != null && 收款明细.Count > 0)
            {

                foreach (var mx in 收款明细)
                {
                    明细金额 = 明细金额 + mx.金额;
                    明细优惠额 = 明细优惠额 + mx.优惠额;
                }

                if (明细金额 != 总金额)
                {
                    return new BizResult<bool>("明细金额 与总金额不一致");
                }
                if (明细优惠额 != 优惠额)
                {
                    return new BizResult<bool>("明细优惠额 与总优惠额不一致");
                }

            }

            if (找零 != 0M && 欠款额 != 0M)
            {
                return new BizResult<bool>("找零与欠款金额不能同时存在");
            }

            #region 校验销售实收
            // Overpayment is checked only when the sale mode is not 销售退货. Example: 应收金额 100, 收银
            // 120 and 优惠额 5 give an excess of 25, so 找零 must be 25 and 总金额 must be 95.
            if (xiaoshoufangshi != PiaoOut_XiaoShouFangShi.销售退货)
            {
                if (收银 + 优惠额 > 应收金额)
                {
                    if ((收银 + 优惠额 - 应收金额) != 找零)
                    {
                        return new BizResult<bool>("找零金额不对");
                    }

                    if (总金额 != (应收金额 - 优惠额))
                    {
                        return new BizResult<bool>("实收金额错误");
                    }
                }
            }

            // Underpayment is checked for every mode. Example: 应收金额 100, 收银 60 and 优惠额 10 mean 欠款额
            // must be 30 and 总金额 60. An exact match skips both branches.
            if (收银 + 优惠额 < 应收金额)
            {

                if ((应收金额 - 收银 - 优惠额) != 欠款额)
                {
                    return new BizResult<bool>("欠款额不对");
                }

                if ((应收金额 - 欠款额 - 优惠额) != 总金额)
                {
                    return new BizResult<bool>("实收金额错误");
                }
            }


            #endregion

            return new BizResult<bool>(true);

        }


    }
}
