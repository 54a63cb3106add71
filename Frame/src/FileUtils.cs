using System.Text;

namespace Frame
{
    /// <summary>
    /// 文件工具
    /// </summary>
    public class FileUtils
    {
        /// <summary>
        /// 中文字符在部分系统的gbk编码中，一个中文可能会占2个字符，如果根据字符串的Length来固定长度，会有问题。
        /// 所以，已经确定为gbk编码情况下，判断字符串中英文字符数和中文字符数，加入总长度中少掉的中文字符数，到width参数中
        /// </summary>
        /// <param name="value">源字符串</param>
        /// <param name="width">确定的字符串长度</param>
        /// <returns></returns>
        public static string getFixedWidthString(string value, int width)
        {
            // Each non-ASCII character counts one extra column, as in GBK. At 2 bytes per Chinese character, "阿莫西林"
            // at width 10 pads to 6 characters. A negative width makes PadRight throw.
            int numberBytes = 0;
            foreach (char c in value) { if (c > 0x7F) numberBytes++; }
            if (numberBytes > 0)
            {
                width = width - numberBytes;
            }
            return value.PadRight(width);
        }
    }
}
