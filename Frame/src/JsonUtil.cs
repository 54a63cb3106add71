/*
 * Deep-copies through a JSON round trip, so only members Json.NET serializes are carried over.
 */
using Newtonsoft.Json;

namespace Frame
{
    public static class JsonUtil
    {
        /// <summary>
        /// 深拷贝
        /// </summary>
        public static T Copy<T>(object obj)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
        }
    }
}
