/*
 * Lenient number parsing of view values through ToString, returning 0 for null or unparseable
 * input.
 */
namespace Frame
{
    /// <summary>
    /// 把界面上的值转成数字，转不了时为 0
    /// </summary>
    public static class DataTypeParse
    {
        public static decimal decimal_from_obj(object obj)
        {
            decimal d;
            return obj != null && decimal.TryParse(obj.ToString(), out d) ? d : 0;
        }

        public static float float_from_obj(object obj)
        {
            float f;
            return obj != null && float.TryParse(obj.ToString(), out f) ? f : 0;
        }

        public static int int_from_obj(object obj)
        {
            int i;
            // "3.7" fails int parsing and gives 0, so a real 0 and a failed parse look the same.
            return obj != null && int.TryParse(obj.ToString(), out i) ? i : 0;
        }
    }
}
