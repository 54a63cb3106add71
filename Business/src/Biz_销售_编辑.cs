/*
 * Sends sales-ticket changes and points operations to a remote service through
 * myNetwork.request_BizResult. Most methods reject a zero ID or null argument with an error-only
 * BizResult, then make one request. Saving is the one multi-step path. It posts the ticket and its
 * detail rows, treats an error message or a returned ID of 0 as failure, writes the new ID to the
 * ref argument, and derives a busy-state type from the ticket's sale method. It then marks the
 * ticket busy for this machine on a direct save of a new ticket, or clears the mark on an exit
 * save of an existing one.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary> 
    /// 销售业务类
    /// </summary> 
    public class Biz_销售_编辑
    {
        #region 保存销售票

        /// <summary>
        /// 保存销售票
        /// </summary>
        /// <param name="piaoOut"></param>
        /// <param name="SaveZhangOuts"></param>
        /// <param name="savetype"></param>
        /// <param name="is是否新增"></param>
        /// <param name="本机号"></param>
        /// <param name="销售票ID"></param>
        /// <returns></returns>
        public BizResult<int> Save_票(SavePiaoOut piaoOut, IList<SaveZhangOut> SaveZhangOuts, Enum_SaveType savetype, Boolean is是否新增, int 本机号, ref int 销售票ID )
        {
            // A null ticket is rejected before the detail rows are checked.
            if (piaoOut == null)
                return new BizResult<int>("销售票为空");
            // At least one detail row is required.
            if (SaveZhangOuts == null || SaveZhangOuts.Count == 0)
                return new BizResult<int>("销售明细为空");

            // The ticket, its rows and the machine number go out together in one call.
            BizResult<int> 保存销售票 = myNetwork.request_BizResult<int>("save_PiaoOut",
                "piao,zhangs,bjh",
                new object[] { piaoOut, SaveZhangOuts, 本机号 });

            // A returned ID of 0 counts as failure even when no message was set. On failure the
            // ref ID keeps its incoming value.
            if ( !string.IsNullOrEmpty( 保存销售票.ErrorMessage ) || 保存销售票.Result_Data == 0)
                return new BizResult<int>("保存销售票失败！" + 保存销售票.ErrorMessage);
            else
                销售票ID = 保存销售票.Result_Data;
            // The default is 销售出库, so any sale-method text other than the two tested strings is
            // handled as an outbound sale.
            BusyStatePiaoType buSyType = BusyStatePiaoType.销售出库;
            if (piaoOut.销售方式.Equals("销售出库"))
            {
                buSyType = BusyStatePiaoType.销售出库;
            }
            else if (piaoOut.销售方式.Equals("销售退货"))
            {
                buSyType = BusyStatePiaoType.销售退货;
            }

            //判断状态
            if (savetype == Enum_SaveType.直接保存)
            {
                if (is是否新增)
                {
                    // The ticket is already saved by this point. A failure here returns an error,
                    // but the ref ID has already been set.
                    BizResult<Boolean> 设置忙状态 = Biz_所有业务.sys_忙状态.Set_票(buSyType, 本机号, 保存销售票.Result_Data);
                    if (!string.IsNullOrEmpty(设置忙状态.ErrorMessage) || 设置忙状态.Result_Data == false)
                        return new BizResult<int>("设置忙状态失败");
                }
            }

            // Only an exit save of an existing ticket clears its busy mark. An exit save of a new
            // ticket does neither.
            if (savetype == Enum_SaveType.退出保存)
            {
                if (is是否新增 == false)
                {
                    BizResult<Boolean> 取消忙状态 = Biz_所有业务.sys_忙状态.Clear_票(buSyType, 本机号, 保存销售票.Result_Data);
                    if (!string.IsNullOrEmpty(取消忙状态.ErrorMessage) || 取消忙状态.Result_Data == false)
                        return new BizResult<int>("设置忙状态失败");
                }
            }
            // On success the original save result, carrying the new ticket ID, is returned.
            return 保存销售票;
        }
        #endregion

        #region 删除销售票

        /// <summary>
        /// 删除销售票
        /// </summary>
        /// <param name="票ID"></param>
        /// <returns></returns>
        public BizResult<Boolean> Delete_票(int 票ID)
        {
            // A zero ticket ID is rejected locally.
            if (票ID == 0) return new BizResult<Boolean>("销售票ID错误");
            return myNetwork.request_BizResult<Boolean>("delete_PiaoOut",
                "piaoID",
                new object[] { 票ID });
        }

        #endregion

        #region 销售票审核

        /// <summary>
        /// 销售票审核
        /// </summary>
        /// <param name="票ID"></param>
        /// <param name="sale_ShouKuan"></param>
        /// <param name="本机号"></param>
        /// <returns></returns>
        public BizResult<Boolean> ShenHe_票(int 票ID, Sale_ShouKuan sale_ShouKuan, int 本机号)
        {
            if (票ID == 0) return new BizResult<Boolean>("销售票ID错误");
            // Approval requires both a ticket ID and a payment object. The machine number is sent
            // unchecked.
            if (sale_ShouKuan == null) return new BizResult<Boolean>("收款参数为空");
            return myNetwork.request_BizResult<Boolean>("shenHe_PiaoOut",
                "piaoID,shouKuanCanShu,bjh",
                new object[] { 票ID, sale_ShouKuan, 本机号 });
        }
        #endregion

        #region 销售票反审核

        /// <summary>
        /// 销售票反审核
        /// </summary>
        /// <param name="票ID"></param>
        /// <returns></returns>
        public BizResult<Boolean> FanShenHe_票(int 票ID)
        {
            // Reversing approval needs only a non-zero ticket ID.
            if (票ID == 0) return new BizResult<Boolean>("销售票ID错误");
            return myNetwork.request_BizResult<Boolean>("fanShenHe_PiaoOut",
                "piaoID",
                new object[] { 票ID });
        }

        #endregion

        #region 销售票复制

        /// <summary>
        /// 销售票复制
        /// </summary>
        /// <param name="票ID"></param>
        /// <param name="操作员Id"></param>
        /// <returns></returns>
        public BizResult<Boolean> Copy_票(int 票ID, int 操作员Id)
        {
            if (票ID == 0) return new BizResult<Boolean>("销售票ID错误");
            // Copying also needs the operator ID, checked after the ticket ID.
            if (操作员Id == 0) return new BizResult<Boolean>("操作员ID为空");
            return myNetwork.request_BizResult<Boolean>("copy_PiaoOut",
                "piaoID,operatorID",
                new object[] { 票ID, 操作员Id });
        }

        #endregion

        #region 积分兑现

        #region 保存积分兑现

        /// <summary>
        /// 保存积分兑现
        /// </summary>
        /// <param name="JiFenDuiXian"></param>
        /// <returns></returns>
        public BizResult<Boolean> Save_JiFen(JiFenDuiXian_Query JiFenDuiXian)
        {
            // No validation: the settings object is forwarded as-is under "setJiFen".
            return myNetwork.request_BizResult<Boolean>("save_SetJiFen", "setJiFen", new object[] { JiFenDuiXian });
        }
        #endregion

        #region 删除积分兑现
        /// <summary>
        /// 删除积分兑现
        /// </summary>
        /// <param name="设置ID"></param>
        /// <returns></returns>
        public BizResult<Boolean> Delete_JiFen(int 设置ID)
        {
            // A setting ID of 0 is not rejected here and goes to the service.
            return myNetwork.request_BizResult<Boolean>("delete_SetJiFen", "setID", new object[] { 设置ID });
        }
        #endregion

        #region 积分兑现选择项审核
        /// <summary>
        /// 积分兑现选择项审核
        /// </summary>
        /// <param name="顾客ID"></param>
        /// <param name="设置ID"></param> 
        /// <param name="数量"></param>
        /// <param name="备注"></param>
        /// <param name="操作员姓名"></param>
        /// <returns></returns>
        public BizResult<Boolean> ShenHe_积分兑现(int 顾客ID, int 设置ID, decimal 数量, string 备注, string 操作员姓名)
        {
            if (顾客ID == 0) return new BizResult<Boolean>("顾客ID为空");
            if (设置ID == 0) return new BizResult<Boolean>("设置ID为空");
            // Only a quantity of exactly 0 is rejected; negative quantities pass. The remark is
            // not checked.
            if (数量 == 0) return new BizResult<Boolean>("数量为空");
            if (string.IsNullOrEmpty(操作员姓名)) return new BizResult<Boolean>("操作员姓名为空");
            return myNetwork.request_BizResult<Boolean>("setJiFen_ShenHe", "customerID,setID,shuLiang,beiZhu,operatorName", new object[] { 顾客ID, 设置ID, 数量, 备注, 操作员姓名 });
        }
        #endregion

        #region 积分调整审核
        /// <summary>
        /// 积分调整审核
        /// </summary>
        /// <param name="顾客ID"></param>
        /// <param name="调整积分"></param>
        /// <param name="备注"></param>
        /// <param name="操作员姓名"></param>
        /// <returns></returns>
        public BizResult<Boolean> ShenHe_积分调整(int 顾客ID, decimal 调整积分, string 备注, string 操作员姓名)
        {
            if (顾客ID == 0) return new BizResult<Boolean>("顾客ID为空");
            // A zero adjustment is rejected, but the operator name is not checked here, unlike in
            // ShenHe_积分兑现.
            if (调整积分 == 0) return new BizResult<Boolean>("调整积分为零");
            return myNetwork.request_BizResult<Boolean>("setJiFen_TiaoZheng", "customerID,tiaoZhengJiFen,beiZhu,operatorName", new object[] { 顾客ID, 调整积分, 备注, 操作员姓名 });
        }

        #endregion

        #endregion
        #region 序列号
        /// <summary>
        /// Looks up goods by serial number with no local check on the serial.
        /// </summary>
        public BizResult<IList<NowLib_Query>> ChooseGoods_By_Serial(string 序列号)
        {
            return myNetwork.request_BizResult<IList<NowLib_Query>>("ChooseGoods_By_Serial",
               "Serial",
               new object[] { 序列号 });
        }
        #endregion
    }
}
