/*
 * Value converters for XAML bindings: text decoration for optional fields, a decimal-to-text round
 * trip whose decimal places come from the parameter, a selected-row colour, and two boolean tests
 * on numbers.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 值加括号：规格 → (规格)，空值不显示
    /// </summary>
    public class kuoHaoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values whose text is empty both yield an empty string; e.g. "500g" becomes
            // "(500g)".
            return string.IsNullOrEmpty(value?.ToString()) ? "" : "(" + value + ")";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// 值前加斜杠：规格 → /规格，空值不显示
    /// </summary>
    public class converter_规格斜杠 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // e.g. "box" becomes "/box"; null or empty text gives "".
            return string.IsNullOrEmpty(value?.ToString()) ? "" : "/" + value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// 数量与输入框文字互转，参数为最多保留的小数位数
    /// </summary>
    public class converter_Decimal : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int digits;
            // A missing or non-numeric parameter leaves digits at 0, so the value is rounded to a
            // whole number.
            int.TryParse(parameter?.ToString(), out digits);
            // With parameter 2 the format is "0.##": 3.456 shows as "3.46" and 3.5 as "3.5", with
            // trailing zeros dropped. A null value shows "0".
            return System.Convert.ToDecimal(value ?? 0m).ToString("0." + new string('#', digits));
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal d;
            // Empty or unparseable text yields 0 rather than an error, so clearing the entry sets
            // the bound number to 0.
            decimal.TryParse(value?.ToString(), out d);
            return d;
        }
    }

    /// <summary>
    /// 选中的行显示橙色
    /// </summary>
    public class converter_CheckColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true picks the app resource colour; false, null or any other type gives
            // white. The resource key must exist, or the lookup throws.
            return value is bool b && b ? (Color)Application.Current.Resources["CheckedOrangeColor"] : Color.White;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// 购物车数量为 0 时为 true（显示“尚无”）
    /// </summary>
    public class boolToCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null counts as 0 and gives true. A value that Convert cannot turn into a number
            // throws.
            return System.Convert.ToDecimal(value ?? 0) == 0;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// 赠品标志为 1 时为 true
    /// </summary>
    public class boolTo12Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is treated as 0 and gives false. Only a value that converts to 1 gives true.
            return System.Convert.ToInt32(value ?? 0) == 1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }
}
