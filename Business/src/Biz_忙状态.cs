/*
 * Wraps server calls that set, clear or query busy marks for customers, suppliers and tickets,
 * keyed by 本机号 plus the record's ID. Every method first tests its integer arguments against zero.
 * When one is zero it returns a message-only BizResult<bool> without a network call; otherwise it
 * returns the server's BizResult<bool> as received. Each call sends a comma-separated list of
 * parameter names with a value array that lists the same items in the same order, so editing one
 * means editing the other. Nothing is stored between calls.
 */
using Frame;

namespace Business
{
    public class Biz_忙状态
    {
        /// <summary>
        /// Takes only 本机号, with no type or record ID, unlike the other clear methods here.
        /// </summary>
        public BizResult<bool> clear_all_by_BenJiHao(int 本机号)
        {
            #region -- check --
            // Zero counts as missing; negative numbers pass this check and go to the server.
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            #endregion
            return myNetwork.request_BizResult<bool>("clear_all_by_BenJiHao",
                                      "bjh",
                                       new object[] { 本机号 });
        }


        /// <summary>
        /// Clearing a customer mark needs no customer ID; only the type and 本机号 are sent.
        /// </summary>
        public BizResult<bool> Clear_顾客忙状态(BusyStateCustomerSupplierType type, int 本机号)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            #endregion
            return myNetwork.request_BizResult<bool>("clear_Customer",
                                      "type,bjh",
                                       new object[] { type, 本机号 });
        }

        /// <summary>
        /// Both 本机号 and 顾客ID must be non-zero; the type is sent as the enum value itself, and its
        /// form on the wire is left to myNetwork.
        /// </summary>
        public BizResult<bool> Set_顾客忙状态(BusyStateCustomerSupplierType type, int 本机号, int 顾客ID)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            if (顾客ID == 0)
                return new BizResult<bool>("关联单位ID为空");
            #endregion

            return myNetwork.request_BizResult<bool>("set_Customer",
                                      "type,bjh,CustomerID",
                                       new object[] { type, 本机号, 顾客ID });
        }

        /// <summary>
        /// Same arguments and checks as Set_顾客忙状态 but calls see_Customer_Busy; the bool in the
        /// result comes from the server.
        /// </summary>
        public BizResult<bool> Set_顾客是否被打开(BusyStateCustomerSupplierType type, int 本机号, int 顾客ID)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            if (顾客ID == 0)
                return new BizResult<bool>("关联单位ID为空");
            #endregion

            return myNetwork.request_BizResult<bool>("see_Customer_Busy",
                                      "type,bjh,CustomerID",
                                       new object[] { type, 本机号, 顾客ID });
        }

        /// <summary>
        /// Like Clear_顾客忙状态, a supplier ID is not needed to clear.
        /// </summary>
        public BizResult<bool> Clear_供应商忙状态(BusyStateCustomerSupplierType type, int 本机号)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            #endregion
            return myNetwork.request_BizResult<bool>("clear_Supplier",
                                      "type,bjh",
                                       new object[] { type, 本机号 });
        }

        public BizResult<bool> Set_供应商忙状态(BusyStateCustomerSupplierType type, int 本机号, int 供应商ID)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            if (供应商ID == 0)
                return new BizResult<bool>("关联单位ID为空");
            #endregion

            // Here the names list supplierID before bjh, and the value array follows that order
            // (供应商ID, then 本机号) rather than the method's parameter order.
            return myNetwork.request_BizResult<bool>("set_Supplier",
                                      "type,supplierID,bjh",
                                       new object[] { type, 供应商ID, 本机号 });
        }


        /// <summary>
        /// Mirrors Set_供应商忙状态, including the supplierID-before-bjh order, but calls
        /// see_Supplier_Busy.
        /// </summary>
        public BizResult<bool> Set_供应商是否被打开(BusyStateCustomerSupplierType type, int 本机号, int 供应商ID)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            if (供应商ID == 0)
                return new BizResult<bool>("关联单位ID为空");
            #endregion

            return myNetwork.request_BizResult<bool>("see_Supplier_Busy",
                                      "type,supplierID,bjh",
                                       new object[] { type, 供应商ID, 本机号 });
        }

        /// <summary>
        /// Unlike the customer and supplier clear methods, clearing a ticket needs its ID, so a 票ID
        /// of zero stops the call.
        /// </summary>
        public BizResult<bool> Clear_票(BusyStatePiaoType type, int 本机号, int 票ID)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            if (票ID == 0)
                return new BizResult<bool>("票ID为空");
            #endregion
            // Ticket calls put the ID first and send the type under the name piaoleixing; names
            // and values stay aligned.
            return myNetwork.request_BizResult<bool>("clear_piao",
                                      "piaoID,piaoleixing,bjh",
                                       new object[] { 票ID, type, 本机号 });
        }

        public BizResult<bool> Set_票(BusyStatePiaoType type, int 本机号, int 票ID)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            if (票ID == 0)
                return new BizResult<bool>("票ID为空");
            #endregion

            // Same checks and argument order as Clear_票, against set_piao.
            return myNetwork.request_BizResult<bool>("set_piao",
                                      "piaoID,piaoleixing,bjh",
                                       new object[] { 票ID, type, 本机号 });
        }
        /// <summary>
        /// Same checks and argument order as Set_票, against see_Piao_Busy.
        /// </summary>
        public BizResult<bool> Set_票是否被打开(BusyStatePiaoType type, int 本机号, int 票ID)
        {
            #region -- check --
            if (本机号 == 0)
                return new BizResult<bool>("本机号为空");
            if (票ID == 0)
                return new BizResult<bool>("票ID为空");
            #endregion

            return myNetwork.request_BizResult<bool>("see_Piao_Busy",
                                      "piaoID,piaoleixing,bjh",
                                       new object[] { 票ID, type, 本机号 });
        }
    }
}
