using Frame;
using System.Collections.Generic;
using System.IO;

namespace Business
{
    /// <summary>
    /// 登录时取得的资料缓存（仓库、顾客类型），各界面刷新后也写回这里
    /// </summary>
    public class Biz_缓存资料
    {
        public static IList<Lib> libList;

        public static IList<CustomerType> customerTypeList;

        /// <summary>
        /// 商品图片在本机的保存路径
        /// </summary>
        public static string Get_商品图片保存路径(int 商品ID, int 图片ID, int 图片长度, bool isThumbnail)
        {
            var storage = ToolHepler.Get_接口对应的实例<IExternalStorage>();
            var directory = storage == null ? "" : storage.GetDirectoryPath() ?? "";
            return Path.Combine(directory, "GoodsPic", 商品ID + "_" + 图片ID + "_" + 图片长度 + (isThumbnail ? "_s" : "") + ".jpg");
        }
    }
}
