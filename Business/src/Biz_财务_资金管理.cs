/*
 * Wraps the server actions for finance: payment and collection methods, business categories, asset
 * accounts, fund overview, detail and ledger, voiding a ledger entry, and recording income,
 * expense or transfers. The server calls check required IDs or objects locally and return an error
 * result without a request when they are missing. The 客户端方法 region works only on lists already
 * loaded, finding an asset category by ID and recognising special payment methods by their exact
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// 资金管理：资产账户、收付款方式、经营分类、资金流水
    /// </summary>
    public class Biz_财务_资金管理
    {
        public BizResult<IList<FinanceZiChan>> Query_付款方式(FuKuanType 付款类型, int 供应商ID)
        {
            // The enum value goes into the value array as is, not converted to a string as in the
            // purchase queries.
            return myNetwork.request_BizResult<IList<FinanceZiChan>>("query_FuKuanFangShi",
                "type,supplierID",
                new object[] { 付款类型, 供应商ID });
        }

        public BizResult<IList<FinanceZiChan>> Query_收款方式(ShouKuanType 收款类型, int 关联单位ID)
        {
            return myNetwork.request_BizResult<IList<FinanceZiChan>>("query_ShouKuanFangShi",
                "type,guanLianDanWeiID",
                new object[] { 收款类型, 关联单位ID });
        }

        public BizResult<IList<JingYingFenLei>> Query_经营分类(JingYingFenLeiType 经营分类类型, string 名称)
        {
            return myNetwork.request_BizResult<IList<JingYingFenLei>>("query_JingYingFenLei",
                "type,mingCheng",
                new object[] { 经营分类类型, 名称 });
        }

        public BizResult<bool> Save_经营分类(JingYingFenLei 经营分类)
        {
            // A null category is rejected; its fields are not checked here.
            if (经营分类 == null) return new BizResult<bool>("传入参数为空");
            return myNetwork.request_BizResult<bool>("save_JingYingFenLei",
                "jingYingFenLei",
                new object[] { 经营分类 });
        }

        public BizResult<bool> Delete_经营分类(int 经营分类ID)
        {
            if (经营分类ID == 0) return new BizResult<bool>("经营分类ID错误");
            return myNetwork.request_BizResult<bool>("delete_JingYingFenLei_ByID",
                "jingYingFenLeiID",
                new object[] { 经营分类ID });
        }

        public BizResult<IList<Finance_ZiChan>> Query_资产(ZiChanType 资产类型, string 名称)
        {
            return myNetwork.request_BizResult<IList<Finance_ZiChan>>("query_FinanceZiChan",
                "type,name",
                new object[] { 资产类型, 名称 });
        }

        public BizResult<Finance_ZiChan> Query_资产ByID(int 资产分类ID)
        {
            // Looks up one asset category; an ID of 0 is rejected before any request.
            if (资产分类ID == 0) return new BizResult<Finance_ZiChan>("资产分类ID错误");
            return myNetwork.request_BizResult<Finance_ZiChan>("query_FinanceZiChan_ByID",
                "ziChanFenLeiID",
                new object[] { 资产分类ID });
        }

        public BizResult<bool> Save_资产(SaveFinance_ZiChan 资产)
        {
            if (资产 == null) return new BizResult<bool>("传入参数为空");
            // Besides a null object, a null or empty 名称 is rejected; the other fields go as given.
            if (string.IsNullOrEmpty(资产.名称)) return new BizResult<bool>("名称为空");
            return myNetwork.request_BizResult<bool>("save_FinanceZiChan",
                "ziChan",
                new object[] { 资产 });
        }

        public BizResult<bool> Delete_资产(int 资产分类ID)
        {
            if (资产分类ID == 0) return new BizResult<bool>("资产分类ID错误");
            return myNetwork.request_BizResult<bool>("delete_FinanceZiChan_ById",
                "ziChanFenLeiID",
                new object[] { 资产分类ID });
        }

        public BizResult<ZiJinGaiShu> Query_资金概述()
        {
            // No parameters, so an empty name list and a null value array are passed.
            return myNetwork.request_BizResult<ZiJinGaiShu>("query_ZiJinGaiShu", "", null);
        }

        public BizResult<ZiJinMingXi> Query_资金明细()
        {
            return myNetwork.request_BizResult<ZiJinMingXi>("query_ZiJinMingXi", "", null);
        }

        public BizResult<IList<ZiJinLiuShui>> Query_资金流水(DateTime 开始日期, DateTime 结束日期, int 资产分类ID, int 页号, int 页长, bool 是否作废)
        {
            // Both dates must differ from DateTime.MinValue; whether the start comes before the
            // end is not checked.
            if (开始日期 == DateTime.MinValue) return new BizResult<IList<ZiJinLiuShui>>("开始日期为空");
            if (结束日期 == DateTime.MinValue) return new BizResult<IList<ZiJinLiuShui>>("结束日期为空");
            return myNetwork.request_BizResult<IList<ZiJinLiuShui>>("query_ZiJinLiuShui",
                "startTime,endTime,ziChanFenLeiID,pn,ps,isZuoFei",
                new object[] { 开始日期, 结束日期, 资产分类ID, 页号, 页长, 是否作废 });
        }

        /// <summary>
        /// 资金流水作废
        /// </summary>
        public BizResult<bool> Cancel_流水作废(int 费用ID)
        {
            // Voiding goes by 费用ID; an ID of 0 is rejected.
            if (费用ID == 0) return new BizResult<bool>("费用ID错误");
            return myNetwork.request_BizResult<bool>("cancel_ZiJinLiuShui",
                "feiYongID",
                new object[] { 费用ID });
        }

        public BizResult<bool> Save_记收入支出(JiShouRuZhiChu 收入支出)
        {
            if (收入支出 == null) return new BizResult<bool>("传入参数为空");
            // Income and expense are recorded in one call; only null is rejected.
            return myNetwork.request_BizResult<bool>("save_JiShouRuFenvelioChu",
                "jiShouRuZhiChu",
                new object[] { 收入支出 });
        }

        public BizResult<bool> Save_记流转(JiLiuZhuan 流转)
        {
            if (流转 == null) return new BizResult<bool>("传入参数为空");
            // A transfer is rejected only when null.
            return myNetwork.request_BizResult<bool>("save_JiLiuZhuan",
                "jiLiuZhuan",
                new object[] { 流转 });
        }

        #region 客户端方法
        public FinanceZiChan GetFinanceZiChan(IList<FinanceZiChan> list, int 资产分类ID)
        {
            if (list == null)
            {
                return null;
            }
            // Returns the first entry with that 资产分类ID, or null when none matches or list is null.
            return list.Where(item => item.资产分类ID == 资产分类ID).FirstOrDefault();
        }

        public FinanceZiChan get_资产分类_By_资产分类ID(IList<FinanceZiChan> list, int 资产分类ID)
        {
            // Same lookup under another name; both return the same result for the same input.
            return GetFinanceZiChan(list, 资产分类ID);
        }

        public bool is现金(FinanceZiChan 付款方式)
        {
            // Exact, case-sensitive name match, and a null method gives false. A method named "现金
            // " with a trailing space is not treated as cash.
            return 付款方式 != null && 付款方式.名称 == "现金";
        }

        public bool is顾客欠款(FinanceZiChan 付款方式)
        {
            // Same exact-name rule as is现金.
            return 付款方式 != null && 付款方式.名称 == "顾客欠款";
        }

        public bool is顾客预收款(FinanceZiChan 付款方式)
        {
            return 付款方式 != null && 付款方式.名称 == "顾客预收款";
        }
        #endregion
    }
}
