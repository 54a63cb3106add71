/*
 * Sends the chosen kinds of data to clear to the server as one comma-separated string of
 * ClearDataTypes values.
 */
using Frame;
using System;
using System.Collections.Generic;

namespace Business
{
    public class Biz_数据初始化
    {
        public BizResult<bool> Set_数据清空(IList<ClearDataTypes> clearDataTypes)
        {
            #region -- check --
            // A null or empty list returns a message result with no request.
            if (clearDataTypes == null || clearDataTypes.Count == 0)
                return new BizResult<bool>("要清空的内容为空");
            #endregion
            var strTypes = "";
            // Appends each item's string form plus a comma, then trims the trailing comma: two
            // items A and B give "A,B," and then "A,B".
            foreach (var item in clearDataTypes)
                strTypes += item + ",";
            strTypes = strTypes.TrimEnd(',');
            return myNetwork.request_BizResult<bool>("ClearData",
                                       "types",
                                       new object[] { strTypes });
        }
    }
}
