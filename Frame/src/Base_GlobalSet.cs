/*
 * String key-value settings, loaded once from a JSON file into a dictionary and written back in
 * full on every update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Frame
{
    /// <summary>
    /// 键值设置（如各列表的自定义列），保存在本机应用数据目录的 Base_GlobalSet.json
    /// </summary>
    public class Base_GlobalSet
    {
        /// <summary>
        /// Created at type initialization, so the file is read the first time the class is used.
        /// </summary>
        public static Base_GlobalSet _instant = new Base_GlobalSet();

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Base_GlobalSet.json");
        readonly Dictionary<string, string> values;

        Base_GlobalSet()
        {
            try { values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)); }
            catch { }
            // A missing or unreadable file, bad JSON, or JSON null all leave an empty dictionary.
            values = values ?? new Dictionary<string, string>();
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            string value;
            // Stored strings are converted on read, so "5" becomes int 5. An unconvertible value
            // such as "abc" throws instead of returning the default.
            return values.TryGetValue(key, out value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
        }

        public void AddOrUpdateValue(string key, string value)
        {
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
    }
}
