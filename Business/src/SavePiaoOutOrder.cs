using System;

namespace Business
{
    /// <summary>
    /// 保存销售订单票
    /// </summary>
    public class SavePiaoOutOrder
    {
        /// <summary>
        /// 订单票ID
        /// </summary>
        public int 订单票ID { get; set; }
        /// <summary>
        /// 顾客ID
        /// </summary>
        public int 顾客ID { get; set; }
        /// <summary>
        /// 交货日期
        /// </summary>
        public DateTime 交货日期 { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        public DateTime 录入日期 { get; set; }
        /// <summary>
        /// 经办人
        /// </summary>
        public string 经办人 { get; set; }
        /// <summary>
        /// 强制仓库ID
        /// </summary>
        public int 强制仓库ID { get; set; }
        /// <summary>
        /// 品种数
        /// </summary>
        public int 品种数 { get; set; }
        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal 订单金额 { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员 { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注 { get; set; }
        /// <summary>
        /// 单据号
        /// </summary>
        public string 单据号 { get; set; }
    }
}
