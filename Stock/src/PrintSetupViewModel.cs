/*
 * Drives a Bluetooth printer setup screen: InitializeAsync fills the paper-size list, checks
 * through IDevice that Bluetooth is on, lists the paired printers and then overlays any
 * PrinterConfig already held in global_Set.Instance. Save_Command builds a new PrinterConfig from
 * the bound properties, stores it back in global_Set.Instance.printerConfig and closes the window.
 * Each property raises OnPropertyChanged so bound controls refresh. Save only proceeds once
 * initialization has selected a printer, because it refuses while Printer_Now is null.
 */
namespace Stock
{
    using Frame;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class PrintSetupViewModel : ViewModelBase
    {
        // Fields
        private ObservableCollection<string> _纸型列表;
        private string _企业名称;
        private string _ZhiXing_Now;
        private string _表头;
        private string _表尾;
        private bool _IsShow_顾客名称;
        private bool _IsShow_顾客电话;
        private bool _IsShow_顾客地址;
        private bool _IsShow_付款方式;
        private bool _IsShow_单据备注;
        /// <summary>
        /// Paired printers reported by the device; Printer_Now holds the one chosen from this list,
        /// or null when none could be loaded.
        /// </summary>
        private ObservableCollection<PrintSetting> _Printers;
        private PrintSetting _Printer_Now;

        // Methods
        public override async void InitializeAsync(object navigationData)
        {
            // The saved config is read first but applied last, so any early return below leaves
            // the header, footer and flags at their defaults and the paper size at the first list
            // entry.
            PrinterConfig _PrinterConfig = global_Set.Instance.printerConfig;
            // 企业名称 is loaded for display only; Save_Command does not copy it into the new config.
            企业名称 = global_Set.Instance.seriviceGlobalSet.企业名称;
            纸型列表 = new ObservableCollection<string>()
            {
                "POS机纸宽58MM",
                "POS机纸宽80MM"
            };
            ZhiXing_Now = 纸型列表[0];
            IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            var b = false;
            if (device != null)
            {
                b = device.GetIsOpenBlue();
            }

            if (!b)
            {
                Toast("请打开蓝牙");
                return;
            }
            Printers = new ObservableCollection<PrintSetting>(device.getPrintSetting());
            // With no paired printers the method stops here, leaving Printer_Now unset so
            // Save_Command will refuse to save.
            if (Printers == null || Printers.Count == 0)
            {
                Toast("请先在手机系统设置中进行蓝牙打印机配对");
                return;
            }
            if (Printers.Count > 0)
            {
                // Preselects the first printer; it stays selected when the saved config names no
                // printer or a printer that is no longer paired.
                Printer_Now = Printers[0];
            }
            if (_PrinterConfig != null)
            {
                表头 = _PrinterConfig.表头;
                表尾 = _PrinterConfig.表尾;
                IsShow_顾客地址 = _PrinterConfig.是否显示顾客地址;
                IsShow_付款方式 = _PrinterConfig.是否显示付款方式;
                IsShow_单据备注 = _PrinterConfig.是否显示单据备注;
                IsShow_顾客名称 = _PrinterConfig.是否显示顾客名称;
                IsShow_顾客电话 = _PrinterConfig.是否显示顾客电话;
                ZhiXing_Now = _PrinterConfig.纸型;
                // Matches by 打印机名称, not by reference, because the saved PrintSetting and the
                // freshly listed ones are different objects; the first name match wins.
                foreach (var item in Printers)
                {
                    if (_PrinterConfig.打印机 != null && _PrinterConfig.打印机.打印机名称 == item.打印机名称)
                    {
                        Printer_Now = item;
                        break;
                    }
                }
            }

            // Reached only when Bluetooth is on and at least one printer is listed.
            Toast("蓝牙界面加载结束:");
        }

        // Properties
        public ICommand Save_Command
        {
            get
            {
                // The getter builds a new Command on every read, so the handler always sees the
                // current property values.
                return new Command<object>(async (obj) =>
                   {
                       if (Printer_Now == null)
                       {
                           Toast("保存失败,请确认已经连接打印机");
                           return;
                       }
                       PrinterConfig _PrinterConfig = new PrinterConfig();
                       _PrinterConfig.打印机 = Printer_Now;
                       _PrinterConfig.纸型 = ZhiXing_Now;
                       // Null header and footer text become empty strings, and assigning through
                       // the properties also pushes the empty value back to the bound fields.
                       if (表头 == null)
                       {
                           表头 = "";
                       }
                       if (表尾 == null)
                       {
                           表尾 = "";
                       }
                       _PrinterConfig.表头 = 表头;
                       _PrinterConfig.表尾 = 表尾;
                       _PrinterConfig.是否显示付款方式 = IsShow_付款方式;
                       _PrinterConfig.是否显示单据备注 = IsShow_单据备注;
                       _PrinterConfig.是否显示顾客名称 = IsShow_顾客名称;
                       _PrinterConfig.是否显示顾客地址 = IsShow_顾客地址;
                       _PrinterConfig.是否显示顾客电话 = IsShow_顾客电话;

                       // Replaces the shared config object outright instead of editing the old
                       // one, so anything holding the previous reference keeps the old settings.
                       global_Set.Instance.printerConfig = _PrinterConfig;
                       Toast("保存成功");
                       // The window closes only after the config is stored and the success toast
                       // is shown.
                       await Service_界面跳转.CloseWindows();
                   });
            }
        }

        /// <summary>
        /// Every setter below raises OnPropertyChanged with a literal that must equal the property
        /// name; renaming a property without updating its string silently breaks its binding.
        /// </summary>
        public ObservableCollection<string> 纸型列表
        {
            get
            {
                return this._纸型列表;
            }
            set
            {
                this._纸型列表 = value;
                OnPropertyChanged("纸型列表");
            }
        }

        public string 企业名称
        {
            get
            {
                return this._企业名称;
            }
            set
            {
                this._企业名称 = value;
                OnPropertyChanged("企业名称");
            }
        }

        public string ZhiXing_Now
        {
            get
            {
                return this._ZhiXing_Now;
            }
            set
            {
                this._ZhiXing_Now = value;
                OnPropertyChanged("ZhiXing_Now");
            }
        }

        public string 表头
        {
            get
            {
                return this._表头;
            }
            set
            {
                this._表头 = value;
                OnPropertyChanged("表头");
            }
        }

        public string 表尾
        {
            get
            {
                return this._表尾;
            }
            set
            {
                this._表尾 = value;
                OnPropertyChanged("表尾");
            }
        }

        public bool IsShow_顾客名称
        {
            get
            {
                return this._IsShow_顾客名称;
            }
            set
            {
                this._IsShow_顾客名称 = value;
                OnPropertyChanged("IsShow_顾客名称");
            }
        }

        public bool IsShow_顾客电话
        {
            get
            {
                return this._IsShow_顾客电话;
            }
            set
            {
                this._IsShow_顾客电话 = value;
                OnPropertyChanged("IsShow_顾客电话");
            }
        }

        public bool IsShow_顾客地址
        {
            get
            {
                return this._IsShow_顾客地址;
            }
            set
            {
                this._IsShow_顾客地址 = value;
                OnPropertyChanged("IsShow_顾客地址");
            }
        }

        public bool IsShow_付款方式
        {
            get
            {
                return this._IsShow_付款方式;
            }
            set
            {
                this._IsShow_付款方式 = value;
                OnPropertyChanged("IsShow_付款方式");
            }
        }

        public bool IsShow_单据备注
        {
            get
            {
                return this._IsShow_单据备注;
            }
            set
            {
                this._IsShow_单据备注 = value;
                OnPropertyChanged("IsShow_单据备注");
            }
        }

        public ObservableCollection<PrintSetting> Printers
        {
            get
            {
                return this._Printers;
            }
            set
            {
                this._Printers = value;
                OnPropertyChanged("Printers");
            }
        }

        /// <summary>
        /// Bound to the printer selection; setting it to an item not in Printers still notifies,
        /// and Save_Command accepts any non-null value.
        /// </summary>
        public PrintSetting Printer_Now
        {
            get
            {
                return this._Printer_Now;
            }
            set
            {
                this._Printer_Now = value;
                OnPropertyChanged("Printer_Now");
            }
        }
    }
}
