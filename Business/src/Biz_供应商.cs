/*
 * Wraps supplier operations. Lookups, paged search, save and delete pass an operation name, a
 * comma-separated parameter-name list and matching values to myNetwork.request_BizResult. Three
 * converters copy a SupplierChoose or Supplier into the SupplierQuery or SupplierSave shapes used
 * by other calls. Query_开单选择供应商 reuses 供应商管理查询 instead of building its own request. The converters
 * return null for null input and otherwise build a new object field by field, so a field added to
 * a target type stays at its default until it is added to the initializer here.
 */
using System;
using System.Collections.Generic;

namespace Business
{
    public class Biz_供应商
    {
        /// <summary>
        /// 依据供应商ID查询供应商信息
        /// </summary>
        /// <param name="供应商ID"></param>
        /// <returns></returns>
        public BizResult<SupplierAndType> Query_Supplier_byID(int 供应商ID)
        {
            return myNetwork.request_BizResult<SupplierAndType>("query_Supplier_ByID",
                "supplierID", 供应商ID);
        }

        public BizResult<IList<SupplierChoose>> querySupplier_仅用于供应商管理(string 关键字,int 页号pn)
        {
            // Page size is fixed at 20, and only keyword and page are sent. Unlike 供应商管理查询, no
            // isShowSupplier or yingYufuType value is passed.
            return myNetwork.request_BizResult<IList<SupplierChoose>>(
                "query_Supplier"
                , "searchKeywords,pn,ps", 关键字, 页号pn, 20);
        }

        public BizResult<IList<SupplierChoose>> 供应商管理查询(string 关键字, int 页号pn,string 应预付类型="")
        {
            // The literal "显示全部供应商" is replaced by an empty string, so it is sent as an empty
            // yingYufuType. Every other value goes through unchanged.
            if(应预付类型.Equals("显示全部供应商"))
            {
                应预付类型 = "";
            }

            // Names and values line up by position: ps gets 20 and isShowSupplier is always false
            // in this call.
            return myNetwork.request_BizResult<IList<SupplierChoose>>("query_Supplier"
                , "searchKeywords,pn,ps,isShowSupplier,yingYufuType", 关键字, 页号pn,20,false, 应预付类型);
        }

        /// <summary>
        /// 默认供应商查询
        /// </summary>
        /// <returns></returns>
        public BizResult<SupplierChoose> Query_默认供应商()
        {
            // Passes null for both the parameter-name list and the value, because this query takes
            // no arguments.
            return myNetwork.request_BizResult<SupplierChoose>(
                "query_moRen_Supplier"
                ,null,null);
        }

        /// <summary>
        /// 保存供应商
        /// </summary>
        /// <param name="Supplier"></param>
        /// <returns></returns>
        public BizResult<bool> save_供应商(SupplierSave Supplier)
        {
            return myNetwork.request_BizResult<bool>(
                "save_Supplier",
                "supplier", Supplier);
        }

        /// <summary>
        /// 删除供应商
        /// </summary>
        /// <param name="SupplierID"></param>
        /// <returns></returns>
        public BizResult<bool> delete_供应商(int SupplierID)
        {
            return myNetwork.request_BizResult<bool>(
                "delete_Supplier_ByID"
                , "supplierID", SupplierID);
        }

        /// <summary>
        /// 开单选择供应商查询接口
        /// </summary>
        /// <param name="关键字"></param>
        /// <returns></returns>
        public BizResult<IList<SupplierChoose>> Query_开单选择供应商
            (string 关键字)
        {
            // Passes page 0 and an empty 应预付类型, so supplier selection runs the same query_Supplier
            // request as management search.
            return 供应商管理查询(关键字,0,"");
        }

        /// <summary>
        /// 把选择的供应商转换成业务传输的类
        /// </summary>
        /// <param name="supplier"></param>
        /// <returns></returns>
        public SupplierQuery ConvertToSupplierQuery(SupplierChoose supplier)
        {
            if(supplier==null)
            {
                return null;
            }

            // 已停用 and 默认供应商 arrive as text here. Exactly "是" becomes 1 and any other string
            // becomes 0: "是" -> 1, "否" -> 0.
            SupplierQuery supplierQuery = new SupplierQuery 
            {
                供应商ID=supplier.供应商ID,
                供应商分类=supplier.供应商分类,
                名称 = supplier.名称,
                地址 = supplier.地址,
                联系人 = supplier.联系人,
                联系电话 = supplier.联系电话,
                期初应付额 = supplier.期初应付额,
                已停用 = (supplier.已停用.Equals("是") ? 1 : 0),
                默认供应商 = (supplier.默认供应商.Equals("是") ? 1 : 0),
                供应商备注 = supplier.供应商备注,
                账号 = supplier.账号,
                税号 = supplier.税号,
                期初预付额 = supplier.期初预付额,
                默认资产分类ID = supplier.默认资产分类ID,
                联系电话2 = supplier.联系电话2,
                采购折扣 = supplier.采购折扣,
            };

            return supplierQuery;
        }

        /// <summary>
        /// 把供应商资料转成对业务操作的类对象
        /// </summary>
        /// <param name="supplier"></param>
        /// <returns></returns>
        public SupplierQuery ConvertToSupplierQuery(Supplier supplier)
        {
            if(supplier==null)
            {
                return null;
            }

            // In this overload 已停用 and 默认供应商 are copied as they are, with no text-to-number
            // mapping.
            SupplierQuery supplierQuery = new SupplierQuery
            {
                供应商ID = supplier.供应商ID,
                供应商分类 = supplier.供应商分类,
                名称 = supplier.名称,
                地址 = supplier.地址,
                联系人 = supplier.联系人,
                联系电话 = supplier.联系电话,
                期初应付额 = supplier.期初应付额,
                已停用 = supplier.已停用,
                默认供应商 = supplier.默认供应商,
                供应商备注 = supplier.供应商备注,
                账号 = supplier.账号,
                税号 = supplier.税号,
                期初预付额 = supplier.期初预付额,
                默认资产分类ID = supplier.默认资产分类ID,
                联系电话2 = supplier.联系电话2,
                采购折扣 = supplier.采购折扣,
            };

            return supplierQuery;
        }

        /// <summary>
        /// 转为SupplierSave类
        /// </summary>
        /// <param name="supplier"></param>
        /// <returns></returns>
        public SupplierSave ConvertToSupplierSave(Supplier supplier)
        {
            if (supplier == null)
            {
                return null;
            }

            // Unlike the two SupplierQuery conversions, this one also carries 拼音码, 应付额 and 预付款.
            SupplierSave supplierSave = new SupplierSave
            {
                供应商ID = supplier.供应商ID,
                供应商分类 = supplier.供应商分类,
                拼音码 = supplier.拼音码,
                名称 = supplier.名称,
                地址 = supplier.地址,
                联系人 = supplier.联系人,
                联系电话 = supplier.联系电话,
                期初应付额 = supplier.期初应付额,
                已停用 = supplier.已停用,
                默认供应商 = supplier.默认供应商,
                供应商备注 = supplier.供应商备注,
                账号 = supplier.账号,
                税号 = supplier.税号,
                期初预付额 = supplier.期初预付额,
                默认资产分类ID = supplier.默认资产分类ID,
                联系电话2 = supplier.联系电话2,
                采购折扣 = supplier.采购折扣,
                应付额 = supplier.应付额,
                预付款=supplier.预付款
            };

            return supplierSave;
        }
    }
}
