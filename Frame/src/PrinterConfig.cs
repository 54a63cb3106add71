/*
 * Plain settings holder for receipt printing: paper type, the chosen PrintSetting, header and
 * footer text, and flags for optional fields.
 */
namespace Frame
{
    /// <summary>
    /// 打印配置
    /// </summary>
    public class PrinterConfig
    {
        public string 纸型 { get; set; }
        public PrintSetting 打印机 { get; set; }
        public string 表头 { get; set; }
        public string 表尾 { get; set; }
        public bool 是否显示付款方式 { get; set; }
        public bool 是否显示单据备注 { get; set; }
        public bool 是否显示顾客名称 { get; set; }
        public bool 是否显示顾客地址 { get; set; }
        public bool 是否显示顾客电话 { get; set; }
    }
}
