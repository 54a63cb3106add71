/*
 * Reads and saves the system settings (Global_Set) through named server actions; saving also sends
 * the local machine number under the bjh parameter.
 */
using Frame;

namespace Business
{
    public class Biz_设置
    {
        /// <summary>
        /// 读取系统设置
        /// </summary>
        public BizResult<Frame.Global_Set> Query_系统设置()
        {
            return myNetwork.request_BizResult<Frame.Global_Set>("Query_SysSetting", "");
        }
        /// <summary>
        /// 保存系统参数
        /// </summary>
        public BizResult<bool> Save_系统设置(Frame.Global_Set global_Set, int 本机号)
        {
            return myNetwork.request_BizResult<bool>("Save_SysSetting", "globalSet,bjh", global_Set, 本机号);
        }

    }
}
