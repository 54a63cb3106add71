/*
 * Builds one sample receipt as a single byte array for a GBK-capable printer, mixing command bytes
 * from PrinterCmdUtils with GBK-encoded text lines. Text is gathered into three string lists
 * (header, product lines, footer). Each line is encoded and followed by a line-feed command, and
 * the three segment arrays are concatenated before PrinterCmdUtils.byteMerger joins them. The
 * static command arrays are built once and shared by every call, so one array object can appear
 * many times in a receipt.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Frame;
namespace Frame
{
    public class PrintService
    {
        //字符处理用变量
        private static byte[] b_init = PrinterCmdUtils.init_printer();
        private static byte[] b_nextLine = PrinterCmdUtils.nextLine(1);
        private static byte[] b_next2Line = PrinterCmdUtils.nextLine(2);
        private static byte[] b_next3Line = PrinterCmdUtils.nextLine(3);
        private static byte[] b_center = PrinterCmdUtils.alignCenter();
        private static byte[] b_left = PrinterCmdUtils.alignLeft();
        private static byte[] b_breakPartial = PrinterCmdUtils.feedPaperCutPartial();


        /// <summary>
        /// If any step throws, the method returns null instead of rethrowing, so callers must check
        /// for null before sending the result to a printer.
        /// </summary>
        public static byte[] return_POS小票()
        {
            try
            {
                #region 主体单头信息 显示和变量 （字符串显示区）
                List<string> mer_Head = new List<string>();
                //根据测试gbk编码方式，每个英文和数字为1个字符，每个汉字相对于2个字符。
                //后续字符串中，应该每1行的总字符数为48个，和/不足48个的在后面补空
                mer_Head.Add(" 日期 2018-10-23");
                mer_Head.Add(" 票号 20181023-0001");
                mer_Head.Add(" 顾客 李四");
                mer_Head.Add("------------------------------");
                #endregion

                #region 打印设定初始化 （明细输出区）
                //根据打印机的不同，先发送打印机初始化。
                byte[][] midOutArray = new byte[13][];
                // Slots 0 to 4 hold the initialisation, centred welcome text, a line feed and the
                // switch back to left alignment. The header loop fills slots 5 to 12, which is why
                // the array has 13 entries.
                midOutArray[0] = b_init;
                midOutArray[1] = b_center;
                midOutArray[2] = Encoding.GetEncoding("gbk").GetBytes("欢迎光临");
                midOutArray[3] = b_nextLine;
                midOutArray[4] = b_left;
                #endregion

                #region 打印输出区（打印主体单头信息）

                // i takes 0, 2, 4 and 6, so header line i/2 lands in slot i+5 and its line feed in
                // i+6, and the four header lines fill slots 5 to 12 exactly. A fifth header line
                // needs both the array size and this bound raised.
                for (int i = 0; i < 8; i += 2)
                {
                    midOutArray[i + 5] = Encoding.GetEncoding("gbk").GetBytes(mer_Head[i / 2]);
                    midOutArray[i + 6] = b_nextLine;
                }
                #endregion

                #region 打印输出区（打印产品明细信息和数量价格信息）

                List<string> product_List = new List<string>();
                List<string> tempList = new List<string>() { "阿司匹林肠溶缓释分散消化胶囊安盒装的小苹果", "阿莫西林", "宝宝乐鸡精" };

                // Each product adds two strings, its name and a price-times-quantity line, so
                // three products give six lines.
                for (int i = 0; i < tempList.Count; i++)
                {
                    product_List.Add(tempList[i]);
                    StringBuilder temp = new StringBuilder();

                    temp.Append(string.Format("{0:0.##}", "27.85"));
                    temp.Append("元");
                    temp.Append("*");
                    temp.Append(string.Format("{0:0.##}", "76.42"));
                    temp.Append("瓶");
                    temp.Append("=");
                    temp.Append(string.Format("{0:0.##}", "876.42"));
                    temp.Append("元");
                    product_List.Add(temp.ToString());

                }
                // Each line takes two slots, text then line feed, so six lines give 12 entries.
                byte[][] DayinResult = new byte[(product_List.Count) * 2][];
                for (int i = 0; i < product_List.Count * 2; i += 2)
                {
                    DayinResult[i] = Encoding.GetEncoding("gbk").GetBytes(product_List[i / 2]);
                    DayinResult[i + 1] = b_nextLine;
                }

                #endregion

                #region 打印其他备注信息

                List<string> tailer_List = new List<string>();
                tailer_List.Add("------------------------------");
                tailer_List.Add("合计:" + ("128.81元").PadRight(10) + "抹零: 11.2元");
                tailer_List.Add("应收:" + ("7128.81元").PadRight(10) + "实收: 511.21元");
                tailer_List.Add("找零:" + ("4236.77元").PadRight(10) + "积分: 94");
                tailer_List.Add("收款员:" + ("欧阳晓红").PadRight(5) + "预付余额: 5000");

                // One slot past the line pairs holds the partial-cut command, so five footer lines
                // make 11 entries and the cut comes last.
                byte[][] temp_3 = new byte[(tailer_List.Count) * 2 + 1][];
                for (int i = 0; i < tailer_List.Count * 2; i += 2)
                {
                    temp_3[i] = Encoding.GetEncoding("gbk").GetBytes(tailer_List[i / 2]);
                    temp_3[i + 1] = b_nextLine;
                }
                temp_3[tailer_List.Count * 2] = b_breakPartial;
                #endregion

                #region 各区合并

                // 13 + 12 + 11 = 36 segments, copied in order: opening and header, products, then
                // the footer ending with the cut.
                byte[][] temp_4 = new byte[midOutArray.Length + DayinResult.Length + temp_3.Length][];
                Array.Copy(midOutArray, temp_4, midOutArray.Length);
                Array.Copy(DayinResult, 0, temp_4, midOutArray.Length, DayinResult.Length);
                Array.Copy(temp_3, 0, temp_4, midOutArray.Length + DayinResult.Length, temp_3.Length);

                #endregion

                return PrinterCmdUtils.byteMerger(temp_4);//打印;

            }
            catch (Exception e)
            {

                return null;
            }
        }





    }
}
