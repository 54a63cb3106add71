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

        public static void AddRange<T>(ObservableCollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in items) collection.Add(item);
        }

        /// <summary>
        /// 32 位小写十六进制 MD5
        /// </summary>
        public static string MD5_Encrypt(string str)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? "")).Select(b => b.ToString("x2")));
        }

        public static List<string> GetListFromEnum(Type enumType)
        {
            return Enum.GetNames(enumType).ToList();
        }

        public static T GetEnum<T>(string name) where T : struct
        {
            T value;
            return Enum.TryParse(name, out value) ? value : default(T);
        }
    }
}
