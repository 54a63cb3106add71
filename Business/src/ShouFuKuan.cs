using System.Collections.Generic;
using System;

namespace Business
{
    /// <summary>
    /// 总金额 and 优惠额 are stored as given. Nothing here checks them against the sum of the lines.
    /// </summary>
    public abstract class ShouFuKuan
    {
        /// <summary>
        /// 所有收付款都有的总金额
        /// </summary>
        public decimal 总金额 { get; set; }
        /// <summary>
        /// 所有收付款均有的优惠金额
        /// </summary>
        public decimal 优惠额 { get; set; }
        /// <summary>
        /// 收款明细
        /// </summary>
        public IList<ShouFuKuan_MingXi> 收款明细 { get; set; }
        /// <summary>
        /// 大家统称的一个备注
        /// </summary>
        public string 备注 { get; set; }
        public DateTime 日期 { get; set; }
        /// <summary>
        /// 收款人
        /// </summary>
        public string 收款人 { get; set; }
        /// <summary>
        /// 付款人
        /// </summary>
        public string 付款人 { get; set; }
        /// <summary>
        /// 添加收付款明细
        /// </summary>
        public void Add_收付款明细(ShouFuKuan_MingXi mingXi)
        {
            // A null line is ignored without an error, so callers cannot tell whether it was
            // added.
            if(mingXi == null)
            {
                return;
            }
            // The list is created on the first add, so 收款明细 stays null until then. Readers must
            // handle null as well as an empty list.
            if(收款明细 == null)
            {
                收款明细 = new List<ShouFuKuan_MingXi>();
            }
            收款明细.Add(mingXi);
        }
    }
    public class ShouFuKuan_MingXi
    {
        /// <summary>
        /// 资产分类比如应收款
        /// </summary>
        public int 资产分类ID { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        public string 付款方式 { get; set; }
        /// <summary>
        /// 收款金额
        /// </summary>
        public decimal 金额 { get; set; }
        /// <summary>
        /// 冲减使用预付款
        /// </summary>
        public bool 使用预付款 { get; set; }
        /// <summary>
        /// Each line carries its own discount, separate from the 优惠额 on the whole record.
        /// </summary>
        public decimal 优惠额 { get; set; }
        public ShouFuKuan_MingXi()
        {
        }
    }
}
