/*
 * Gives the rest of the program one shared instance of each business class, grouped into system,
 * finance, purchasing, inventory, statistics, sales and master-data regions. Callers read these
 * static fields rather than constructing the classes themselves. The instances come from static
 * field initializers, not from the constructor.
 */
namespace Business
{
    /// <summary>
    /// 这个类是用来组织业务的
    /// </summary>
    public class Biz_所有业务
    {
        /// <summary>
        /// Does nothing; every member is static, so an instance carries no state and is not needed
        /// to reach the fields.
        /// </summary>
        public Biz_所有业务()
        {
        }
        #region 系统
        /// <summary>
        /// The fields are public and not readonly, so assigning a new object to one replaces it for
        /// every caller in the process.
        /// </summary>
        public static Biz_操作员 sys_操作员 = new Biz_操作员 { };
        public static Biz_登录验证 sys_登录验证 = new Biz_登录验证 { };
        public static Biz_缓存 sys_缓存 = new Biz_缓存 { };
        public static Biz_忙状态 sys_忙状态 = new Biz_忙状态 { };
        public static Biz_设置 sys_系统设置 = new Biz_设置 { };
        public static Biz_数据初始化 sys_数据初始化 = new Biz_数据初始化 { };
        public static Biz_初始化 sys_初始化 = new Biz_初始化 { };
        #endregion
        #region 财务
        /// <summary>
        /// The empty object initializers set no properties, so each instance starts in whatever
        /// state its parameterless constructor gives.
        /// </summary>
        public static Biz_财务_应收应付 finance_应收应付 = new Biz_财务_应收应付 { };
        public static Biz_财务_预收预付 finance_预收预付 = new Biz_财务_预收预付 { };
        public static Biz_财务_资金管理 finance_资金管理 = new Biz_财务_资金管理 { };
        #endregion
        #region 采购
        public static Biz_采购_编辑 libIn_编辑 = new Biz_采购_编辑 { };
        public static Biz_采购_查询 libIn_查询 = new Biz_采购_查询 { };
        public static Biz_采购_订单 libIn_订单 = new Biz_采购_订单 { };
        #endregion
        #region 库存
        public static Biz_库存_查询 nowLib_查询 = new Biz_库存_查询 { };
        public static Biz_库存_盘点 nowLib_盘点 = new Biz_库存_盘点 { };
        public static Biz_库存_调拨 nowLib_调拨 = new Biz_库存_调拨 { };
        public static Biz_库存_组装 nowLib_组装 = new Biz_库存_组装 { };
        public static Biz_库存_报损报溢 nowLib_报损报溢 = new Biz_库存_报损报溢 { };
        #endregion
        #region 统计
        public static Biz_统计_综合查询 query_综合查询 = new Biz_统计_综合查询 { };
        #endregion
        #region 销售
        public static Biz_销售_编辑 libOut_编辑 = new Biz_销售_编辑 { };
        public static Biz_销售_查询 libOut_查询 = new Biz_销售_查询 { };
        public static Biz_销售_促销 libOut_促销 = new Biz_销售_促销 { };
        public static Biz_销售_订单 libOut_订单 = new Biz_销售_订单 { };
        #endregion
        #region 资料
        public static Biz_仓库 doc_仓库 = new Biz_仓库 { };
        public static Biz_供应商 doc_供应商 = new Biz_供应商 { };
        public static Biz_顾客 doc_顾客 = new Biz_顾客 { };
        public static Biz_门店 doc_门店 = new Biz_门店 { };
        public static Biz_商品 doc_商品 = new Biz_商品 { };
        public static Biz_小资料 doc_小资料 = new Biz_小资料 { };
        public static Biz_员工 doc_员工 = new Biz_员工 { };
        #endregion
        #region 工具类
        /// <summary>
        /// 基本数据,工具类
        /// </summary>
        public static DataType util_基本数据 = new DataType { };
        #endregion

    }
}
