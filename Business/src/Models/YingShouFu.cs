/*
 * Holds plain data carriers with no change notification. 收付款_窗口传参 collects 收付款_采购销售票 entries in a
 * private list that it exposes only through adding and counting.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    public class YingShouFuKuan : ShouFuKuan
    {
        /// <summary>
        /// Null until assigned, since it has no initializer.
        /// </summary>
        public IList<YingShouFuPiao> 票明细 { get; set; }
    }

    public class YingShouFuPiao
    {
        public int 票ID { get; set; }
        public decimal 付款额 { get; set; }
        public decimal 优惠额 { get; set; }
    }

    public class 审核收付款
    {
        public int 顾客或供应商ID { get; set; }
        public string 顾客或供应商 { get; set; }
        public decimal 金额 { get; set; }
        public decimal 优惠额 { get; set; }
        public bool 使用预付款 { get; set; }
        public int 资产分类ID { get; set; }
        public string 付款方式 { get; set; }
        public DateTime 日期 { get; set; }
        public string 备注 { get; set; }
        public string 收款人 { get; set; }
        public string 付款人 { get; set; }
    }

    public class 收付款_窗口传参
    {
        public int 关联单位ID { get; set; }
        public string 单位名称 { get; set; }
        public decimal 预收付金额 { get; set; }
        public decimal 总应收付金额 { get; set; }

        /// <summary>
        /// Starts empty and is reachable only through Add票 and Get_票数量, so a fresh instance reports
        /// 0. Adding the same entry twice counts twice, and List&lt;T&gt;.Add also accepts null.
        /// </summary>
        private readonly IList<收付款_采购销售票> 票s = new List<收付款_采购销售票>();

        public void Add票(收付款_采购销售票 票)
        {
            票s.Add(票);
        }

        public int Get_票数量()
        {
            return 票s.Count;
        }
    }

    public class 收付款_采购销售票
    {
        public int 票ID { get; set; }
        public decimal 收付款金额 { get; set; }
    }
}
