/*
 * Builds the text of a fixed-width receipt whose line width of 32, 46 or 56 columns comes from the
 * paper type in a PrinterConfig. Callers queue lines through the three addItem overloads into
 * three lists. Print then assembles them in a fixed order: centered header, key-value lines,
 * divider, goods entries, divider, two-pair lines and centered footer. All alignment pads with
 * spaces measured by GetStrLength, which counts non-ASCII characters as two columns. The lists are
 * never cleared, so each Print call renders everything added so far.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Text;

namespace Business.公共
{
    public class PrintUtil
    {
        private PrinterConfig config;
        /// <summary>
        /// Divider of '-' characters exactly one line wide, built once in the constructor; it does
        /// not follow later changes to the config's paper type.
        /// </summary>
        private string linestring = "";
        List<Item> itemList = new List<Item>();
        List<TwoItem> twoItemList = new List<TwoItem>();
        List<ThreeItem> threeItemList = new List<ThreeItem>();

        public PrintUtil(PrinterConfig config)
        {
            this.config = config;

            for (int i = 0; i < get_OnlineLength(); i++)
            {
                linestring += "-";
            }

        }

        /// <summary>
        /// The paper type is matched by substring, with "80" checked before "110": a type such as
        /// "80mm" gives 46 columns, "110mm" gives 56, and anything else falls back to 32.
        /// </summary>
        private int get_OnlineLength()
        {
            int length = 32;
            if (config.纸型.Contains("80"))
                length = 46;
            else if (config.纸型.Contains("110"))
                length = 56;

            return length;
        }


        public void addItem(string key, string value)
        {
            Item item = new Item();
            item.setKey(key);
            item.setValue(value);
            itemList.Add(item);
        }
        public void addItem(string key, string value, string key2, string value2)
        {

            Item item = new Item();
            item.setKey(key);
            item.setValue(value);
            Item item2 = new Item();
            item2.setKey(key2);
            item2.setValue(value2);
            TwoItem twoItem = new TwoItem();
            twoItem.setItem1(item);
            twoItem.setItem2(item2);
            twoItemList.Add(twoItem);
        }

        /// <summary>
        /// Queues a goods entry: the name on its own line, then the unit price, the quantity with
        /// its unit, the amount and a barcode. The amount is money * count computed before
        /// formatting, so 2.5 and 4 give 10 before string_from_decimal renders it.
        /// </summary>
        public void addItem(string name, decimal money, decimal count, string danwei,string code)
        {
            DataType dataType = new DataType();
            ThreeItem threeItem = new ThreeItem();
            threeItem.setName(name);
            Item money2 = new Item();
            money2.setKey("单价");
            money2.setValue(dataType.string_from_decimal(money) + "元");
            Item count2 = new Item();
            count2.setKey("数量");
            count2.setValue(dataType.string_from_decimal(count) + danwei);
            Item money3 = new Item();
            money3.setKey("金额");
            money3.setValue(dataType.string_from_decimal(money * count) + "元");

            Item code2 = new Item();

            // On 32-column paper the barcode value is emptied so the formula line has room; wider
            // paper shows it with a label prefix, and its length sets the right-hand column in
            // getThreeItemstring.
            if (get_OnlineLength() != 32)
            {
                code2.setKey("条码");
                code2.setValue("条码：" + code);

            }
            else
            {
                code2.setKey("条码");
                code2.setValue("");
            }

            threeItem.setItem1(money2);
            threeItem.setItem2(count2);
            threeItem.setItem3(money3);
            threeItem.setItem4(code2);
            threeItemList.Add(threeItem);
        }

        /// <summary>
        /// Centers by left padding only: with 32 columns and a header 10 columns wide, (32 - 10) /
        /// 2 = 11 spaces go in front. Integer division drops an odd leftover column, and a header
        /// at least as wide as the line is returned unchanged; addBiaoWei does the same for the
        /// footer.
        /// </summary>
        private string addBiaoTou()
        {
            string value = config.表头;
            int len = GetStrLength(value);
            if (len < get_OnlineLength())
            {
                int aa = (get_OnlineLength() - len) / 2;
                for (int i = 0; i < aa; i++)
                {
                    value = ZHANWEIFU_string + value;
                }
            }
            return value;
        }

        private string addBiaoWei()
        {
            string value = config.表尾;
            int len = GetStrLength(value);
            if (len < get_OnlineLength())
            {
                int aa = (get_OnlineLength() - len) / 2;
                for (int i = 0; i < aa; i++)
                {
                    value = ZHANWEIFU_string + value;
                }
            }
            return value;
        }
        /// <summary>
        /// ASCII encoding turns every non-ASCII character into '?' (63), so a wide character counts
        /// as 2 columns. A literal '?' in the input also counts as 2. A null input counts as empty.
        /// </summary>
        public static int GetStrLength(string inputstring)
        {
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            int charLength = 0;
            byte[] array = asciiEncoding.GetBytes(inputstring ?? "");
            foreach (byte c in array)
            {
                if ((int)c == 63)
                {
                    charLength += 2;
                }
                else
                {
                    charLength++;
                }
            }
            return charLength;
        }

        /// <summary>
        /// Each key is padded to the widest key, followed by one space and then the value. With
        /// keys "A" and "ABC", "A" gets two padding spaces plus the separator, so both values start
        /// in column 5.
        /// </summary>
        private List<string> getItemstring()
        {
            List<string> lista = new List<string>();
            int length = getKeyMaxLength(itemList);
            foreach (Item item in itemList)
            {
                if (item == null) continue;


                string jiange = getJianGe(GetStrLength(item.getKey()), length);

                string text = item.getKey() + jiange + ZHANWEIFU_string + item.getValue() + "\r\n";


                lista.Add(text);
            }
            return lista;
        }

        private List<string> getTwoItemstring()
        {
            List<string> lista = new List<string>();
            List<Item> listitem1 = new List<Item>();
            List<Item> listitem2 = new List<Item>();
            foreach (TwoItem item in twoItemList)
            {
                listitem1.Add(item.getItem1());
                listitem2.Add(item.getItem2());
            }

            // Column widths are the longest key and value in each half. With a 32-column line and
            // widths 4, 6, 4 and 5, jiange1end is 21 and the gap between the halves is 32 - 21 =
            // 11 spaces. If the content is wider than the line, the gap is empty and lines
            // overflow.
            int key1length = getKeyMaxLength(listitem1);
            int value1length = getValueMaxLength(listitem1);
            int key2length = getKeyMaxLength(listitem2);
            int value2length = getValueMaxLength(listitem2);
            int jiange1end = key1length + value1length + key2length + value2length + 2;
            int jiange2end = get_OnlineLength() - jiange1end;
            string jiange2 = getJianGe(0, jiange2end);

            foreach (TwoItem item in twoItemList)
            {

                int item1key = GetStrLength(item.getItem1().getKey());
                int item1value = GetStrLength(item.getItem1().getValue());
                int item2key = GetStrLength(item.getItem2().getKey());
                int item2value = GetStrLength(item.getItem2().getValue());



                string jiange1 = getJianGe(item1key, key1length) + ZHANWEIFU_string;
                string text = item.getItem1().getKey() + jiange1 + item.getItem1().getValue();
                // The separator spaces account for the 2 columns counted in jiange1end.
                string jiange2_1 = getJianGe(item1value, value1length) + jiange2;

                // The second key is padded to one column less than the widest second key, then a
                // space. The padding for the second value goes before it rather than after, which
                // right-aligns that value within its width.
                string jiange2_2 = getJianGe(item2key, key2length - 1) + ZHANWEIFU_string + getJianGe(item2value, value2length);
                string text2 = item.getItem2().getKey() + jiange2_2 + item.getItem2().getValue();
                string text3 = text + jiange2_1 + text2;
                lista.Add(text3 + "\r\n");

            }

            return lista;
        }
        /// <summary>
        /// Each goods entry becomes two lines: the name, then "price*count=amount" with the barcode
        /// text toward the right edge. The formulas are built once here only to find the widest
        /// one.
        /// </summary>
        private List<string> getThreeItemstring()
        {
            List<string> lista = new List<string>();
            List<string> list2 = new List<string>();
            List<Item> listitem3 = new List<Item>();
            foreach (ThreeItem item in threeItemList)
            {
                string value = item.getItem1().getValue() + "*" + item.getItem2().getValue() + "=" + item.getItem3().getValue();
                list2.Add(value);

                if (item.getItem4() != null)
                {
                    listitem3.Add(item.getItem4());
                }



            }

            // key3length is the widest formula and value33length the widest barcode value; the
            // rest of the line becomes the fixed gap jiange3. On 46 columns, with a widest formula
            // of 15 and a barcode value of 9 columns, the gap is 46 - 15 - 9 = 22.
            int key3length = getMaxLength(list2);
            int value33length = getValueMaxLength(listitem3);

            int jiange2end3 = key3length + value33length;
            int jiange3end3 = get_OnlineLength() - jiange2end3;
            string jiange3 = getJianGe(0, jiange3end3);

            foreach (ThreeItem item in threeItemList)
            {
                string nametext = item.getName() + "\r\n";



                string value = item.getItem1().getValue() + "*" + item.getItem2().getValue() + "=" + item.getItem3().getValue();
                int vallen = GetStrLength(value);
                int vallen2 = GetStrLength(item.getItem4().getValue());

    

                // Padding after the formula fills it to key3length, and padding before the barcode
                // right-aligns it, so a line that fits spans the full width. In the example above,
                // a 12-column formula gets 3 spaces, then the gap of 22, then the 9-column
                // barcode: 46 columns in all.
                string jianggeb = getJianGe(vallen, key3length) + getJianGe(vallen2, value33length);


                string text = value + jianggeb + jiange3 + item.getItem4().getValue();


                nametext += text + "\r\n";
                lista.Add(nametext);
            }
            return lista;
        }


        private int getValueMaxLength(List<Item> list)
        {
            int rev = 0;
            foreach (Item item in list)
            {
                if (item == null) continue;
                int len = GetStrLength(item.getValue());
                if (len > rev)
                {
                    rev = len;
                }
            }
            return rev;
        }

        private int getMaxLength(List<string> list)
        {
            int rev = 0;
            foreach (string item in list)
            {
                int len = GetStrLength(item);
                if (len > rev)
                {
                    rev = len;
                }
            }
            return rev;
        }

        private int getKeyMaxLength(List<Item> list)
        {
            int rev = 0;
            foreach (Item item in list)
            {
                if (item == null) continue;
                int len = GetStrLength(item.getKey());
                if (len > rev)
                {
                    rev = len;
                }
            }
            return rev;
        }

        /// <summary>
        /// Returns endLength - stardLength spaces, or an empty string when that difference is zero
        /// or negative, so text wider than its column is never cut and simply pushes the rest of
        /// the line right.
        /// </summary>
        private string getJianGe(int stardLength, int endLength)
        {

            int length = endLength - stardLength;
            string rev = "";
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    rev += ZHANWEIFU_string;
                }
            }
            return rev;
        }

        /// <summary>
        /// Every line ends in CRLF, and the output closes with two blank lines. Calling Print again
        /// repeats everything queued so far, because nothing is removed from the lists.
        /// </summary>
        public string Print()
        {


            List<string> list0 = new List<string>();
            list0.Add(addBiaoTou() + "\r\n");
            list0.AddRange(getItemstring());
            list0.Add(linestring + "\r\n");
            list0.AddRange(getThreeItemstring());
            list0.Add(linestring + "\r\n");
            list0.AddRange(getTwoItemstring());
            list0.Add(addBiaoWei() + "\r\n"); ;
            list0.Add("\r\n\r\n");
            StringBuilder builder = new StringBuilder();

            foreach (string item in list0)
            {
                builder.Append(item);
            }

            return builder.ToString();
        }


        /// <summary>
        /// Single space used for all padding; the width calculations assume it takes exactly one
        /// column.
        /// </summary>
        static string ZHANWEIFU_string = " ";




        private class TwoItem
        {
            private Item item1;
            private Item item2;

            public Item getItem1()
            {
                return item1;
            }

            public void setItem1(Item item1)
            {
                this.item1 = item1;
            }

            public Item getItem2()
            {
                return item2;
            }

            public void setItem2(Item item2)
            {
                this.item2 = item2;
            }
        }
        /// <summary>
        /// Item1 to Item3 hold the price, quantity and amount pairs that make up the formula, and
        /// Item4 holds the barcode pair; only their values are printed, never the keys.
        /// </summary>
        private class ThreeItem
        {
            private string name;
            private Item item1;
            private Item item2;
            private Item item3;
            private Item item4;

            public Item getItem4()
            {
                return item4;
            }

            public void setItem4(Item item4)
            {
                this.item4 = item4;
            }

            public string getName()
            {
                return name;
            }

            public void setName(string name)
            {
                this.name = name;
            }

            public Item getItem1()
            {
                return item1;
            }

            public void setItem1(Item item1)
            {
                this.item1 = item1;
            }

            public Item getItem2()
            {
                return item2;
            }

            public void setItem2(Item item2)
            {
                this.item2 = item2;
            }

            public Item getItem3()
            {
                return item3;
            }

            public void setItem3(Item item3)
            {
                this.item3 = item3;
            }

        }

        /// <summary>
        /// Key-value pair shared by all three sections; it is public, while the two line containers
        /// are private.
        /// </summary>
        public class Item
        {
            private string key;
            private string value;

            public string getKey()
            {
                return key;
            }

            public void setKey(string key)
            {
                this.key = key;
            }

            public string getValue()
            {
                return value;
            }

            public void setValue(string value)
            {
                this.value = value;
            }
        }
    }
}
