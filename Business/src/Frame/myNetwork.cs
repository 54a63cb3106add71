/*
 * Sends every business call to the server as an HTTP POST and turns the reply into a BizResult.
 * set_RequestInit must be called first; until then send fails without any network traffic.
 * request_BizResult records each call in the shared global_Set note list, runs send and logs any
 * error, while request returns only Result_Data. send pairs the comma-separated names with the
 * values by position into a JSON body, blocks until the reply arrives and turns each failure into
 * an ErrorMessage rather than an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Business;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 与服务器通讯：POST {安卓服务器网址}/{方法名}，参数为 JSON 对象，答复为 {"ErrorMessage": "", "Result_Data": ...}
    /// </summary>
    public static class myNetwork
    {
        public class RequestInit
        {
            public string 安卓服务器网址 { get; set; }
            public string 用户卡号 { get; set; }
            public string 硬件编号 { get; set; }
            public string 通信安全口令 { get; set; }
            public string 帐套名称 { get; set; }
        }

        /// <summary>
        /// send copies this to a local once, so a concurrent set_RequestInit cannot mix old and new
        /// settings within one request.
        /// </summary>
        static RequestInit requestInit;
        /// <summary>
        /// One client serves all requests; a request running past 30 seconds throws, and send's
        /// catch reports it as a connection failure.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
            ContractResolver = new ModelContractResolver(),
        });

        /// <summary>
        /// 模型的 BindableObject 自身属性（BindingContext、Dispatcher）不上传
        /// </summary>
        class ModelContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // Only members declared on BindableObject itself are dropped; properties declared
                // by model subclasses are serialized under their own names.
                if (member.DeclaringType == typeof(BindableObject))
                    property.Ignored = true;
                return property;
            }
        }

        public static RequestInit get_RequestInit()
        {
            return requestInit;
        }

        public static void set_RequestInit(RequestInit init)
        {
            requestInit = init;
        }

        /// <summary>
        /// 失败时返回 default(T)
        /// </summary>
        public static T request<T>(string 方法名, string 参数名列表, object[] 参数值)
        {
            // An error and a null Result_Data both give default(T), so callers of this method
            // cannot tell them apart.
            return request_BizResult<T>(方法名, 参数名列表, 参数值).Result_Data;
        }

        /// <summary>
        /// 每次调用记一条 InterNetNote（与上一条相同时为重复），返回的错误记入 AppLog
        /// </summary>
        public static BizResult<T> request_BizResult<T>(string 方法名, string 参数名列表, params object[] 参数值)
        {
            var notes = global_Set.Instance.InterNetNotes;
            var 详细 = 方法名 + "(" + 参数名列表 + ")";
            lock (notes)
                notes.Add(new InterNetNote(notes.Count > 0 && notes[notes.Count - 1].str调用详细 == 详细, 详细, DateTime.Now));
            var result = send<T>(方法名, 参数名列表, 参数值);
            if (result.ErrorMessage != "")
                AppLog.Write(方法名 + "：" + result.ErrorMessage, true);
            return result;
        }

        static BizResult<T> send<T>(string 方法名, string 参数名列表, object[] 参数值)
        {
            var init = requestInit;
            if (init == null)
                return new BizResult<T>("未设置服务器地址");

            string text;
            try
            {
                // Names are trimmed and blanks dropped, e.g. "piao, zhangs," gives two names; a
                // missing value becomes JSON null, and extra values are ignored.
                var names = (参数名列表 ?? "").Split(',').Select(item => item.Trim()).Where(item => item != "").ToArray();
                var body = new JObject();
                for (int i = 0; i < names.Length; i++)
                {
                    var value = 参数值 != null && i < 参数值.Length ? 参数值[i] : null;
                    body[names[i]] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
                }

                var request = new HttpRequestMessage(HttpMethod.Post, (init.安卓服务器网址 ?? "").TrimEnd('/') + "/" + 方法名);
                request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
                // Header values are percent-escaped so that non-ASCII text stays valid in an HTTP
                // header.
                request.Headers.Add("X-CardName", Uri.EscapeDataString(init.用户卡号 ?? ""));
                request.Headers.Add("X-Hardware", Uri.EscapeDataString(init.硬件编号 ?? ""));
                request.Headers.Add("X-Token", Uri.EscapeDataString(init.通信安全口令 ?? ""));
                request.Headers.Add("X-ZhangTao", Uri.EscapeDataString(init.帐套名称 ?? ""));

                // Task.Run moves the async call onto the thread pool before blocking, so the wait
                // does not depend on the calling thread's synchronization context.
                var response = Task.Run(() => client.SendAsync(request)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                    return new BizResult<T>("服务器错误：" + (int)response.StatusCode + " " + response.ReasonPhrase);
                text = Task.Run(() => response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // A parameter that fails to serialize also lands here and is reported as a
                // connection failure.
                return new BizResult<T>("网络连接失败：" + (ex.InnerException ?? ex).Message);
            }

            try
            {
                // Date parsing is turned off so date strings reach ToObject<T> as text and are
                // converted only into the target type.
                var answer = JObject.Load(new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None });
                var errorMessage = (string)answer["ErrorMessage"] ?? "";
                if (errorMessage != "")
                    return new BizResult<T>(errorMessage);
                var data = answer["Result_Data"];
                // A missing or null Result_Data still succeeds, with default(T), e.g. 0 for int.
                return new BizResult<T>("", data == null || data.Type == JTokenType.Null ? default(T) : data.ToObject<T>(serializer));
            }
            catch (Exception ex)
            {
                return new BizResult<T>("服务器返回的数据有误：" + ex.Message);
            }
        }
    }
}
