/*
 * Wraps customer and customer-type calls. Delete, lookups, search, save and category-tree queries
 * pass an operation name, a comma-separated parameter-name list and positional values to
 * myNetwork.request_BizResult. Query_顾客分类 searches a CustomerType list already in memory.
 * Query_开票选择顾客 is a fixed-argument call into Query_顾客查询, which normalises the region and type
 * filters before building the request. Both methods that take a 顾客ID return a message-only
 * BizResult for 0 instead of calling the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    public class Biz_顾客
    {
        /// <summary>
        /// 删除顾客
        /// </summary>
        /// <param name="顾客ID"></param>
        /// <returns></returns>
        public BizResult<bool> Delete_顾客(int 顾客ID)
        {
            if(顾客ID==0)
            {
                return new BizResult<bool>("请传入顾客ID",false);
            }

            return myNetwork.request_BizResult<bool>(
                "delete_customer_ByID"
                , "customerid", 顾客ID);
        }

        /// <summary>
        /// 查询默认顾客
        /// </summary>
        /// <returns></returns>
        public BizResult<CustomerQuery> Query_默认顾客()
        {
            // The name list is an empty string here, whereas Biz_供应商.Query_默认供应商 passes null for
            // it.
            return myNetwork.request_BizResult<CustomerQuery>(
                "query_moRen_Customer"
                , "",null);
        }

        /// <summary>
        /// 依据ID查询顾客
        /// </summary>
        /// <param name="顾客ID"></param>
        /// <returns></returns>
        public BizResult<CustomerAndCustomerType> Query_顾客(int 顾客ID)
        {
            if(顾客ID==0)
            {
                return new BizResult<CustomerAndCustomerType>("请传入顾客ID");
            }

            return myNetwork.request_BizResult<CustomerAndCustomerType>(
                "query_Customer_ByID"
                , "customerID", 顾客ID);
        }

        /// <summary>
        /// 在顾客分类集合中，查找ID等于指定ID的顾客分类
        /// </summary>
        /// <param name="customerTypes"></param>
        /// <param name="类型ID"></param>
        /// <returns></returns>
        public CustomerType Query_顾客分类(IList<CustomerType> customerTypes
            , int 类型ID)
        {
            // A null or empty list gives null, as does a list with no entry whose 顾客类型ID equals
            // 类型ID.
            if(customerTypes==null || customerTypes.Count==0)
            {
                return null;
            }

            return customerTypes.Where(
                item=>item.顾客类型ID==类型ID)
                .FirstOrDefault();
        }

        /// <summary>
        /// 开票选择顾客查询
        /// </summary>
        /// <param name="搜索关键词"></param>
        /// <returns></returns>
        public BizResult<IList<CustomerQuery>> Query_开票选择顾客(
            string 搜索关键词)
        {
            // Fixed arguments: page 1, page size 50, 是否默认顾客 true, an empty 应收预收关系, 是否使用 false,
            // type 0, an empty region, and Max积分 and Min积分 both 0. Note that 是否使用 is passed as
            // false although its default is true.
            return Query_顾客查询(搜索关键词
                    , 1, 50, true, "", false, 0,"",0,0);
        }

        /// <summary>
        /// 查询顾客
        /// </summary>
        /// <param name="搜索关键词">搜索关键词</param>
        /// <param name="页号">页号</param>
        /// <param name="页长">页长</param>
        /// <param name="是否默认顾客">是否默认顾客</param>
        /// <param name="应收预收关系">选择应收或预收关系</param>
        /// <param name="是否使用">是否使用</param>
        /// <param name="CustomerTypeId">分类编号</param>
        /// <param name="所属区域">所属区域</param>
        /// <param name="Max积分">最大积分</param>
        /// <param name="Min积分">最小积分</param>
        /// <returns></returns>
        public BizResult<IList<CustomerQuery>> Query_顾客查询(
            string 搜索关键词, int 页号, int 页长
            , bool 是否默认顾客
            , string 应收预收关系,bool 是否使用 = true
            , int CustomerTypeId = 0,string 所属区域 = ""
            , double Max积分 = 0,double Min积分 = 0)
        {
            // These locals hold the values actually sent for quYu and customerTypeID.
            string quYu = "";
            int customerTypeId=0;

            // A null region or the literal "所有区域" leaves quYu empty, so null -> "" and "所有区域" ->
            // "". Any other text is sent unchanged.
            if(所属区域!=null && !所属区域.Equals("所有区域"))
            {
                quYu = 所属区域;
            }

            // A type ID of 0 stays 0, so customerTypeID is sent as 0 when no type is chosen.
            if(CustomerTypeId!=0)
            {
                customerTypeId = CustomerTypeId;
            }
            // The ten values line up with the ten names in order. Max积分 and Min积分 are sent as
            // given, including 0.
            return myNetwork.request_BizResult<IList<CustomerQuery>>(
                "query_Customer"
                ,"searchKeywords,pn,ps" +
                      ",isMoRenGuKe,yingYuShouType,isUsed" +
                        ",customerTypeID,quYu,maxJiFen,minJiFen"
                , 搜索关键词, 页号, 页长
                , 是否默认顾客, 应收预收关系, 是否使用
                , customerTypeId, quYu, Max积分,Min积分);
        }

        /// <summary>
        /// 保存顾客
        /// </summary>
        /// <param name="customer_Save"></param>
        /// <returns></returns>
        public BizResult<bool> Save_顾客(Customer_Save customer_Save)
        {
            return myNetwork.request_BizResult<bool>(
                "save_Customer"
                , "customer", customer_Save);
        }

        /// <summary>
        /// 查询客户分类
        /// </summary>
        /// <param name="名称"></param>
        /// <returns></returns>
        public BizResult<IList<CustomerTree>> Query_CustomerTree(string 名称)
        {
            return myNetwork.request_BizResult<IList<CustomerTree>>(
                "query_customerTree"
                , "mingCheng", 名称);
        }

        public BizResult<CustomerTree> Query_CustomerTree_ByFenLeiBianHao(string 分类编号)
        {
            // Fetches a single CustomerTree by 分类编号, sent as fenLeiBianHao, instead of a list by
            // name.
            return myNetwork.request_BizResult<CustomerTree>(
                "query_customerTree_ByFenLeiBianHao"
                , "fenLeiBianHao", 分类编号);
        }

        /// <summary>
        /// 查询顾客类型
        /// </summary>
        /// <param name="类型名称"></param>
        /// <returns></returns>
        public BizResult<IList<CustomerType>> Query_CustomerType(string 类型名称)
        {
            // This parameter name is spelled mingcheng with a lower-case c, unlike mingCheng in
            // Query_CustomerTree; keep each spelling as written.
            return myNetwork.request_BizResult<IList<CustomerType>>(
                "customerType_query"
                ,"mingcheng",类型名称);
        }

        /// <summary>
        /// 依据类型ID查询类型资料
        /// </summary>
        /// <param name="类型ID"></param>
        /// <returns></returns>
        public BizResult<CustomerType> Query_CustomerType_ByID(int 类型ID)
        {
            return myNetwork.request_BizResult<CustomerType>(
                "query_customerType_ByID"
                ,"leiXingID",类型ID);
        }

        /// <summary>
        /// 保存顾客类型
        /// </summary>
        /// <param name="顾客类型"></param>
        /// <returns></returns>
        public BizResult<bool> Save_CustomerType(
            CustomerType 顾客类型)
        {
            return myNetwork.request_BizResult<bool>(
                "save_customerType"
                , "customerType", 顾客类型);
        }

        /// <summary>
        /// 删除客户类型
        /// </summary>
        /// <param name="类型ID"></param>
        /// <returns></returns>
        public BizResult<bool> Delete_CustomerType(
            int 类型ID)
        {
            return myNetwork.request_BizResult<bool>(
                "delete_customerType_ByID"
                , "leiXingID", 类型ID);
        }
    }
}
