/*
 * Static helpers used across the app. The only state is two read-only tables that Get_拼音码 uses to
 * map each two-byte GB2312 character code to a letter by range search.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 常用工具
    /// </summary>
    public static class ToolHepler
    {
        /// <summary>
        /// 取平台项目注册的接口实现
        /// </summary>
        public static T Get_接口对应的实例<T>() where T : class
        {
            return DependencyService.Get<T>();
        }

        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            // Adds one item at a time, so CollectionChanged fires once per item; a null sequence
            // leaves the collection as it is.
            foreach (var item in items) collection.Add(item);
        }

        /// <summary>
        /// 32 位小写十六进制 MD5
        /// </summary>
        public static string MD5_Encrypt(string str)
        {
            // Null input is hashed as the empty string; each of the 16 hash bytes becomes two
            // lowercase hex digits.
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? "")).Select(b => b.ToString("x2")));
        }

        static readonly int[] 拼音区位 = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        const string 拼音首字母 = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 拼音码：每个汉字取拼音首字母（按 GB2312 一级汉字区位），其他字符原样大写
        /// </summary>
        public static string Get_拼音码(string str)
        {
            if (string.IsNullOrEmpty(str)) return "";
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var gb2312 = Encoding.GetEncoding("GB2312");
            var sb = new StringBuilder();
            foreach (var c in str)
            {
                var bytes = gb2312.GetBytes(c.ToString());
                // A character that encodes to a single byte is kept, upper-cased.
                if (bytes.Length < 2) { sb.Append(char.ToUpperInvariant(c)); continue; }
                // Joins the two bytes big-endian into one code, then looks for i with 拼音区位[i] <=
                // code < 拼音区位[i+1]. The 24 bounds make 23 ranges, one per letter. A code below the
                // first bound, or at or above the last, matches no range and adds nothing to the
                // result.
                int code = bytes[0] * 256 + bytes[1];
                for (int i = 0; i < 拼音首字母.Length; i++)
                    if (code >= 拼音区位[i] && code < 拼音区位[i + 1]) { sb.Append(拼音首字母[i]); break; }
            }
            return sb.ToString();
        }

        public static List<string> GetListFromEnum(Type enumType)
        {
            return Enum.GetNames(enumType).ToList();
        }

        public static T GetEnum<T>(this string name) where T : struct
        {
            T value;
            // A name that fails to parse, null included, yields default(T), which looks the same
            // as a parsed member whose value is zero.
            return Enum.TryParse(name, out value) ? value : default(T);
        }
    }
}
