namespace Business
{
    /// <summary>
    /// 销售订单——明细保存
    /// </summary>
    public class SaveZhangOutOrder
    {
        /// <summary>
        /// 订单帐ID
        /// </summary>
        public int 订单帐ID { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public int 商品ID { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal 数量 { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public decimal 售价 { get; set; }
        /// <summary>
        /// 帐备注
        /// </summary>
        public string 帐备注 { get; set; }
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal 折扣 { get; set; }

    }
}
