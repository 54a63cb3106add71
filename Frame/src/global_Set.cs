/*
 * Keeps app-wide settings in one lazily created instance. Properties in the first region are read
 * from and written to a JSON object loaded once from a file in local app data, keyed by each
 * property's own name through CallerMemberName, and every set rewrites the whole file. Properties
 * in the second region live only in memory for the current run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Frame
{
    /// <summary>
    /// 全局设置：本次登录的会话数据，以及保存在本机应用数据目录（global_Set.json）里的设置
    /// </summary>
    public class global_Set
    {
        static global_Set _instance;
        /// <summary>
        /// Created on first access; every caller shares this one instance and its in-memory JSON.
        /// </summary>
        public static global_Set Instance => _instance ?? (_instance = new global_Set());

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "global_Set.json");
        readonly JObject kept;

        global_Set()
        {
            // A missing, unreadable or malformed file leaves an empty object, so every stored
            // property reads as its default.
            try { kept = JObject.Parse(File.ReadAllText(FilePath)); }
            catch { kept = new JObject(); }
        }

        T Kept<T>(T defaultValue = default(T), [CallerMemberName] string key = null)
        {
            // The key is the calling property's name, so renaming a property leaves the value
            // saved under the old name unread.
            var token = kept[key];
            // Absent keys and JSON nulls give defaultValue. Otherwise the token is converted
            // afresh on each read, so a change to a returned object such as printerConfig is not
            // saved until the object is assigned back.
            return token == null || token.Type == JTokenType.Null ? defaultValue : token.ToObject<T>();
        }

        void Keep(object value, [CallerMemberName] string key = null)
        {
            // Null is stored as JSON null, which Kept reads back as the default.
            kept[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // The directory is created first so the write also works when the folder does not
            // exist yet; each setter then rewrites the file synchronously with every key.
            File.WriteAllText(FilePath, kept.ToString(Formatting.Indented));
        }

        #region 保存在本机的设置
        public string NowUserCardID { get => Kept<string>(); set => Keep(value); }
        public string NowUserPassWord { get => Kept<string>(); set => Keep(value); }
        public string NowDatabaseName { get => Kept<string>(); set => Keep(value); }
        public string LastCardName { get => Kept<string>(); set => Keep(value); }
        public string LastCardPass { get => Kept<string>(); set => Keep(value); }
        public string LastLoginOperatorID { get => Kept<string>(); set => Keep(value); }
        public string LastPassWord { get => Kept<string>(); set => Keep(value); }
        public bool IsRemenberPass { get => Kept<bool>(); set => Keep(value); }
        public int ChainModeLibID { get => Kept<int>(); set => Keep(value); }
        public PrinterConfig printerConfig { get => Kept<PrinterConfig>(); set => Keep(value); }
        public bool IsHistoryPrice { get => Kept<bool>(); set => Keep(value); }
        /// <summary>
        /// Defaults to the empty string instead of null when never saved.
        /// </summary>
        public string 入库价格输入方式_Now { get => Kept<string>(""); set => Keep(value); }
        public bool NoFirstOpenCustomer { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenSupplier { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenGoods { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenEmployeeManager { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenQueryNowLib { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenQueryNowLibDetail { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenPiaoIn { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenPiaoInDetail { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenPiaoOut { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenPiaoOutDetail { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenPiaoOutOrder { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenPiaoOutOrderDetail { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenZhangIn { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenZhangInDetail { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenZhangOut { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenZhangOutDetail { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenZhangOutOrder { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenZhangOutOrderDetail { get => Kept<bool>(); set => Keep(value); }
        public bool NoFirstOpenQueryZhangMingXi { get => Kept<bool>(); set => Keep(value); }
        #endregion

        #region 本次运行的数据
        /// <summary>安卓服务器网址（由宿主程序给出）</summary>
        public string ServiceUrl { get; set; } = "";
        /// <summary>
        /// Filled in by App.Start from the hardware service before the login service is
        /// initialised.
        /// </summary>
        public string HardwareNumber { get; set; }
        public string AccessToken { get; set; }
        /// <summary>试用卡号与密码（来自启动参数）</summary>
        public string TestCardName { get; set; }
        public string TestPassWord { get; set; }
        public int benJiHao { get; set; }
        public Global_Set seriviceGlobalSet { get; set; } = new Global_Set();
        public IList<string> shouJiaXuanXiang { get; set; } = new List<string>();
        public IList<string> goodsFileds { get; set; }
        public string PageTitle { get; set; } = "";
        public double kNavigationHeight { get; set; } = 40;
        public int 页长 { get; set; } = 20;
        public string NewestErrorLog { get; set; } = "";
        /// <summary>
        /// Getter-only: the list object is fixed, and callers add or remove entries in place.
        /// </summary>
        public List<InterNetNote> InterNetNotes { get; } = new List<InterNetNote>();
        #endregion
    }
}
