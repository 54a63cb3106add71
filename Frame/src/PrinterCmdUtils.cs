/*
 * Builds ESC/POS printer commands as byte arrays; each method returns a new array, and byteMerger
 * joins several of them, in the given order, into one buffer to send.
 */
using System.Linq;

namespace Frame
{
    /// <summary>
    /// ESC/POS 打印机指令
    /// </summary>
    public static class PrinterCmdUtils
    {
        const byte ESC = 27, GS = 29, LF = 10;

        public static byte[] init_printer() { return new byte[] { ESC, 64 }; }
        /// <summary>
        /// Returns lineNum line-feed bytes; zero gives an empty array and a negative count throws.
        /// </summary>
        public static byte[] nextLine(int lineNum) { return Enumerable.Repeat(LF, lineNum).ToArray(); }
        public static byte[] alignLeft() { return new byte[] { ESC, 97, 0 }; }
        public static byte[] alignCenter() { return new byte[] { ESC, 97, 1 }; }
        public static byte[] feedPaperCutPartial() { return new byte[] { GS, 86, 66, 0 }; }
        public static byte[] byteMerger(byte[][] byteList) { return byteList.SelectMany(b => b).ToArray(); }
    }
}
