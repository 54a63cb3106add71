/*
 * Carries the values for saving one sale header as plain auto-properties with no change
 * notification or validation. Unset values are 0, null or DateTime.MinValue.
 */
using System;
using Xamarin.Forms;


namespace Business
{
    /// <summary>
    ///  保存销售主票
    /// </summary>
    public class SavePiaoOut
    {
        public int 销售票ID { get; set; }
        public int 顾客ID { get; set; }
        public int 强制仓库ID { get; set; }
        public string 销售方式 { get; set; }
        public DateTime 日期 { get; set; }
        public string 操作员 { get; set; }
        public string 业务员 { get; set; }
        public int 品种数 { get; set; }
        public decimal 销售金额 { get; set; }
        public decimal 成本金额 { get; set; }
        public decimal 利润 { get; set; }
        public string 备注 { get; set; }
        public string 单据号 { get; set; }

        /// <summary>
        /// 退入仓库ID and 仓库ID are independent; nothing here relates them.
        /// </summary>
        public int 退入仓库ID { get; set; }
        public int 仓库ID { get; set; }



    }
}
