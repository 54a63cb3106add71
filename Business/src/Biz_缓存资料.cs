/*
 * Keeps shared lookup lists in static fields and maps a goods picture to a file on the device,
 * downloading it once when missing.
 */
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
            // With no storage implementation or no directory, the path becomes relative to the
            // current directory.
            var directory = storage == null ? "" : storage.GetDirectoryPath() ?? "";
            // The file name holds goods ID, picture ID, length and an _s suffix for thumbnails.
            // For example, 12, 3, 4096 as a thumbnail gives 12_3_4096_s.jpg, so a changed picture
            // ID or length maps to a new file.
            var path = Path.Combine(directory, "GoodsPic", 商品ID + "_" + 图片ID + "_" + 图片长度 + (isThumbnail ? "_s" : "") + ".jpg");
            // 本机还没有这张图时从服务器取来（Base64）存下
            if (图片ID != 0 && !File.Exists(path))
            {
                var result = Biz_所有业务.doc_商品.Query_商品图片(商品ID, isThumbnail);
                if (string.IsNullOrEmpty(result.ErrorMessage) && !string.IsNullOrEmpty(result.Result_Data))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, System.Convert.FromBase64String(result.Result_Data));
                }
            }
            return path;
        }
    }
}
