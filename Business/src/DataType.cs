/*
 * Converts between strings, objects and numbers without throwing; null input or a failed parse
 * yields false or 0.
 */
namespace Business
{
    /// <summary>
    /// 基本数据转换
    /// </summary>
    public class DataType
    {
        public bool IsNumber(string str)
        {
            decimal d;
            return decimal.TryParse(str, out d);
        }

        public decimal decimal_from_obj(object obj)
        {
            decimal d;
            // e.g. 3.5m gives 3.5, and "abc" or null gives 0.
            return obj != null && decimal.TryParse(obj.ToString(), out d) ? d : 0;
        }

        public int int_from_obj(object obj)
        {
            int i;
            return obj != null && int.TryParse(obj.ToString(), out i) ? i : 0;
        }

        /// <summary>
        /// 去掉多余的小数零，如 12.5000 → "12.5"
        /// </summary>
        public string string_from_decimal(decimal value)
        {
            // At most two decimals are kept, so 1.2345 shows as "1.23".
            return value.ToString("0.##");
        }
    }
}
