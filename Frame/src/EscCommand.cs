using System;
using System.Collections;
using System.Text;

namespace Frame
{
    /// <summary>
    /// Collects printer command bytes in call order and sends nothing itself. For a QR code, set
    /// module size and error-correction level before addStoreQRCodeData, and call addPrintQRCode
    /// last, since it prints whatever data is stored at that moment.
    /// </summary>
    public class EscCommand
    {
        ArrayList Command;

        public EscCommand()
        {
            Command = new ArrayList();
        }

        /// <summary>
        /// Returns the live list, not a copy, so later add calls still change what the caller
        /// holds.
        /// </summary>
        public ArrayList getCommand()
        {
            return Command;

        }

        /// <summary>
        /// Each byte is boxed into the ArrayList one at a time.
        /// </summary>
        private void addArrayToCommand(byte[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                Command.Add(array[i]);
            }
        }

        /*设置纠错等级	GS	(	k	pL pH	cn	69	n
        大于等于 0 小于等于 255，代表   二维码符号纠错等级：
        ≤48: 7%的码字可以被恢复；
        49: 15%的码字可以被恢复；
        50: 25%的码字可以被恢复；
        ≥51: 30%的码字可以被恢复；
        nL=3，nH=0
        cn=49
        fn=69
        纠错等级默认值为48*/
        public void addSelectErrorCorrectionLevelForQRCode(byte n)
        {
            byte[] selectErrorCorrectionLevelForQRCode = new byte[] { (byte)0x1d, (byte)0x28, (byte)0x6b, (byte)0x03, (byte)0x00, (byte)0x31, (byte)0x45, (byte)0x03 };
            // Only index 7 varies; the seven header bytes before it stay fixed.
            selectErrorCorrectionLevelForQRCode[7] = n;
            addArrayToCommand(selectErrorCorrectionLevelForQRCode);
        }

        /*<Function 167> Set the size of module for QR code model 2
        Name      Code           81 question
        GS ( k                  1D 28 6B 03 00 31 43 n
        Range                 1≤n≤16
        Default               n=3
        Description     Set the size of module for QR code model 2
        l  -----unit: dot-----
        l  n(n≤16)       size of |module(pixel)|
        1                                1
        2                                2
        3                                3
        4                                4
        5                                5
        6                                6
        7                                7
        8                                8
        9                                9
        10                               10
        11                               11
        12                               12
        13                               13
        14                               14
        15                               15
        16                               16
        */
        public void addSelectSizeOfModuleForQRCode(byte n)
        {
            byte[] selectSizeOfModuleForQRcode = new byte[] { (byte)0x1d, (byte)0x28, (byte)0x6b, (byte)0x03, (byte)0x00, (byte)0x31, (byte)0x43, (byte)0x03 };
            // Index 7 carries n, documented above as 1 to 16; the byte is passed on as given, with
            // no range check.
            selectSizeOfModuleForQRcode[7] = n;
            addArrayToCommand(selectSizeOfModuleForQRcode);
        }

        /* ----------------------------二维码信息--------------------------------------------
        储存二维码数据	      GS	(	k         pL pH        cn fn	 m	          d1…dk
        pL+pH×256=(n+3)(n 为数据长度)，	cn=49，fn=80
        此命令将要打印二维码的信息存储在打印机的符号数据区，在打印中有使用“使用存储在符号区域的数据打印   QR 代码”指令使用到
        */
        public void addStoreQRCodeData(String content)
        {

            byte[] storeQRCodeDatas = new byte[] { (byte)0x1d, (byte)0x28,
                    (byte)0x6b, (byte) 0x00, (byte) 0x00, (byte) 0x31,
                    (byte)0x50, (byte) 0x30};
            // Two-byte little-endian length of the data plus 3, split into pL and pH. For 300
            // data bytes, 303 % 256 = 47 and 303 / 256 = 1.
            int dataLength = Encoding.GetEncoding("GB2312").GetByteCount(content);
            storeQRCodeDatas[3] = (byte)((dataLength + 3) % 256);
            storeQRCodeDatas[4] = (byte)((dataLength + 3) / 256);
            addArrayToCommand(storeQRCodeDatas);
            // The data bytes must follow the header directly in the list.
            addStrToCommand(content, dataLength);
        }

        /// <summary>
        /// Appends at most length GB2312 bytes of str; an empty string appends nothing.
        /// </summary>
        private void addStrToCommand(String str, int length)
        {
            byte[] bytes = null;
            if (!str.Equals(""))
            {
                try
                {
                    bytes = Encoding.GetEncoding("GB2312").GetBytes(str);
                }
                catch (Exception e)
                {

                    throw e;
                }

                // length is clamped so the loop never reads past the encoded bytes.
                if (length > bytes.Length)
                {
                    length = bytes.Length;
                }

                for (int i = 0; i < length; i++)
                {
                    Command.Add(bytes[i]);
                }
            }

        }
        /*<Function 170> Print the symbol data in the symbol storage area
                Name      Code             82 questions
                GS ( k              1D 28 6B 03 00 31 51 m
                Range             48≤m≤51, 80≤m≤83
                Default           m=48

                Description     Print the symbol data in the symbol storage area

                Reference      <Function 169>
        */
        public void addPrintQRCode()
        {
            byte[] printQRCode = new byte[] { (byte)0x1d, (byte)0x28, (byte)0x6b,
                    (byte) 0x03, (byte) 0x00, (byte) 0x31, (byte)0x51,
                    (byte) 0x30};
            addArrayToCommand(printQRCode);
        }

        /// <summary>
        /// Returns a fresh copy. Null stays null, and an empty array gives a new empty array.
        /// </summary>
        public static byte[] toPrimitive(byte[] array)
        {
            if (array == null)
            {
                return null;
            }
            if (array.Length == 0)
            {
                return new byte[0];
            }
            byte[] result = new byte[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                result[i] = array[i];
            }
            return result;
        }

    }
}
