/*
 * Validates an app's identifier and version, then asks the server for its AppInitSetting and wraps
 * the reply in a BizResult.
 */
using Frame;

namespace Business
{
    public class Biz_初始化
    {
        public BizResult<AppInitSetting> get_APP实始化参数(string str_软件标识, string str_软件版本号)
        {
            #region -- check --
            // Either string being null or empty returns a message-only result, and no request is
            // sent.
            if (string.IsNullOrEmpty(str_软件标识))
                return new BizResult<AppInitSetting>("软件标识为空");
            if (string.IsNullOrEmpty(str_软件版本号))
                return new BizResult<AppInitSetting>("软件版本号为空");
            #endregion

            var obj = myNetwork.request<AppInitSetting>("",
                                    "softFlag,softVerion",
                                     new object[] { str_软件标识, str_软件版本号 });
            // A null reply becomes an error result, so a successful result here always carries
            // non-null Result_Data.
            if (obj == null)
                return new BizResult<AppInitSetting>("获取实始化参数为空");

            return new BizResult<AppInitSetting>() { Result_Data = obj };
        }
    }
}
