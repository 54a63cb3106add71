/*
 * Contract for platform services that shared code calls for device, printing, image, permission,
 * alert and keyboard work; only signatures are declared, so behavior belongs to each platform's
 * implementation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Frame
{
    public interface IDevice
    {
        Task<string> GetIdentifierAsync();
        /// <summary>
        /// Takes both the printer configuration and the text to print, returning a string
        /// asynchronously.
        /// </summary>
        Task<string> GetBlueList(PrinterConfig config, string printText);
        bool GetIsOpenBlue();
        List<PrintSetting> getPrintSetting();
        void CloseApp();
        void InitUmeng();
        byte[] CompressImage(byte[] ImageSourceByte);
        bool is允许存储();
        string Save_图片(Service_硬件访问.SavePicture pic);
        string Get_图片路径(Service_硬件访问.SavePicture pic);
        void LongAlert(string message);
        void ShortAlert(string message);
        void ShortDiaLog(string message);
        void DissDiaLog();
        void HideSoftInputFromWindow();
        bool GrantedCamera();
    }
}
