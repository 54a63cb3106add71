/*
 * Handles SmallItems records. Query by SmallItemsType and 名称, fetch by ID, save and delete go
 * through myNetwork.request_BizResult. Two helpers pick one item out of a list already loaded, by
 * Guid or by 名称, and return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    public class Biz_小资料
    {
        /// <summary>
        /// 依据类型查询小资料
        /// </summary>
        /// <param name="smallItemsType"></param>
        /// <returns></returns>
        public BizResult<IList<SmallItems>> Query_小资料(
            SmallItemsType smallItemsType,string 名称)
        {
            // smallItemsType and 名称 fill type and name in that order.
            return myNetwork.request_BizResult<IList<SmallItems>>(
                "query_Small_Items_ByType"
                , "type,name" 
                , smallItemsType,名称);
        }

        public SmallItems get_By_GUID(IList<SmallItems> list, string guid)
        {
            // Returns the first item whose Guid equals guid under string ==, or null when none do.
            List<SmallItems> li = list.Where(item => item.Guid == guid).ToList();

            if (li != null && li.Count > 0)
            {
                return li[0];
            }
            return null;
        }

        public SmallItems Query_小资料(IList<SmallItems> smallItems,string 名称)
        {
            // A null or empty list gives null, the same answer as when no item has the given 名称.
            if(smallItems==null || smallItems.Count==0)
            {
                return null;
            }

            return smallItems.Where(item => item.名称 == 名称).FirstOrDefault();
        }

        /// <summary>
        /// 单条小资料查询
        /// </summary>
        /// <param name="SmallID"></param>
        /// <returns></returns>
        public BizResult<SmallItems> Query_小资料detail(int SmallID)
        {
            return myNetwork.request_BizResult<SmallItems>(
                "query_Small_Items_ById"
                , "smallID", SmallID);
        }

        /// <summary>
        /// 保存小资料
        /// </summary>
        /// <param name="smallItems"></param>
        /// <returns></returns>
        public BizResult<bool> Save_小资料(SmallItems smallItems)
        {
            return myNetwork.request_BizResult<bool>(
                "save_Small_Items"
                , "oSmall", smallItems);
        }

        /// <summary>
        /// 删除小资料
        /// </summary>
        /// <param name="小资料ID"></param>
        /// <returns></returns>
        public BizResult<bool> Delete_小资料(int 小资料ID)
        {
            return myNetwork.request_BizResult<bool>(
                "delete_Small_Items_ById"
                , "smallID", 小资料ID);
        }
    }
}
