// Stand-in for the Android project's IDevice, IExternalStorage and IEnvironment (Frame): a device with no screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Frame;

namespace Stubs
{
    public class PhoneDevice : IDevice, IExternalStorage, IEnvironment
    {
        /// <summary>The paired Bluetooth printer: its address is the file that receives what is printed.</summary>
        public static string PrinterFile => Path.Combine(Phone.Folder, "printer.txt");

        public Task<string> GetIdentifierAsync() => Task.FromResult(Phone.DeviceId);

        public Task<string> GetBlueList(PrinterConfig config, string printText)
        {
            lock (Phone.Printed)
            {
                Phone.Printed.Add(printText);
                File.AppendAllText(config?.打印机?.打印机地址 ?? PrinterFile, printText + Environment.NewLine);
            }
            Phone.Show("print: " + (config?.打印机?.打印机名称 ?? "") + ", " + printText.Length + " chars");
            return Task.FromResult("");
        }

        public bool GetIsOpenBlue() => true;

        public List<PrintSetting> getPrintSetting() =>
            new List<PrintSetting> { new PrintSetting { 打印机名称 = "Printer", 打印机地址 = PrinterFile } };

        public void CloseApp() => Phone.Show("close");
        public void InitUmeng() { }
        public byte[] CompressImage(byte[] ImageSourceByte) => ImageSourceByte;
        public bool is允许存储() => true;

        public string Save_图片(Service_硬件访问.SavePicture pic)
        {
            string path = Get_图片路径(pic);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String(pic.imageBase64));
            return path;
        }

        public string Get_图片路径(Service_硬件访问.SavePicture pic) =>
            Path.Combine(Phone.Folder, "pictures", pic.图片分类 + "_" + pic.关联ID + "_" + pic.图片ID + ".jpg");

        public void LongAlert(string message) => Phone.Show("toast: " + message);
        public void ShortAlert(string message) => Phone.Show("toast: " + message);
        public void ShortDiaLog(string message) => Phone.Show("loading: " + message);
        public void DissDiaLog() { }
        public void HideSoftInputFromWindow() { }
        public bool GrantedCamera() => true;

        public string GetDirectoryPath() => Phone.Folder;

        public Theme GetOperatingSystemTheme() => Theme.Light;
        public Task<Theme> GetOperatingSystemThemeAsync() => Task.FromResult(Theme.Light);
    }
}
