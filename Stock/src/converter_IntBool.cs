/*
 * Binding converter that maps a number to true only when it equals 1, with null read as 0. It maps
 * back to 1 for true, and to 0 for false or any value that is not a bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 0/1 的标志（已停用、停用、是否统计为费用）与开关互转
    /// </summary>
    public class converter_IntBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToInt32(value ?? 0) == 1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? 1 : 0;
        }
    }
}
