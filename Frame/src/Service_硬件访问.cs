/*
 * Device helpers: hiding the Android soft keyboard, a persistent device identifier, a network
 * check, small text-file storage and phone dialling. The identifier is read from a cached file
 * through ReadFile. Failing that, it comes from the platform IDevice service and then from a new
 * GUID, and the result is written back with SaveFile. Both file methods resolve the folder through
 * the IExternalStorage service and swallow every exception, reporting failure as an empty string
 * or false.
 */
using Acr.UserDialogs;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Frame
{
    public class Service_硬件访问
    {
        #region 设备信息


        /// <summary>
        /// 关闭键盘
        /// </summary>
        public static void do_安卓关闭软键盘()
        {
             // If no IDevice implementation is registered, the call does nothing.
             IDevice deviceService = ToolHepler.Get_接口对应的实例<IDevice>();
            if (deviceService != null)
            {
                deviceService.HideSoftInputFromWindow();
            }
        }

        public enum EnumSaveFileType
        {
            HardwareSerialNumber
        }        
        /// <summary>
        /// 获取设备硬件序列号（第一次是安装APP时自动生成，后续都是去缓存文件中获取）
        /// </summary>
        /// <returns></returns>
        public static async Task<string> Get_设备硬件序列号()
        {
            // A non-empty cached value is returned as it is. The platform identifier is asked for
            // only when the file is missing, empty or unreadable.
            string deviceidentifier = ReadFile(EnumSaveFileType.HardwareSerialNumber);
            if (string.IsNullOrEmpty(deviceidentifier))
            {
                IDevice deviceService = ToolHepler.Get_接口对应的实例<IDevice>();
                if (deviceService != null)
                {
                    deviceidentifier = await deviceService.GetIdentifierAsync();
                }
                if (string.IsNullOrEmpty(deviceidentifier))
                {
                    // This last fallback keeps the result non-empty; the random GUID stays the
                    // same across calls only because it is saved below.
                    deviceidentifier = Guid.NewGuid().ToString();
                }
            }
            // This runs on every call, rewriting even a value just read from the file. A failed
            // save is ignored, so the next call may produce a different GUID.
            SaveFile(EnumSaveFileType.HardwareSerialNumber.ToString(), deviceidentifier);
            return deviceidentifier;
        }

        /// <summary>
        /// 是否可以与服务器通信
        /// </summary>
        /// <returns></returns>
        public static bool is可以网络通信()
        {
            // Only full Internet access counts. Any other access level, or any exception from the
            // connectivity API, gives false.
            try
            {
                // Connectivity.NetworkAccess   网络连接状态
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

       

        #region 文件访问
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="saveFileType"></param>
        /// <returns></returns>
        public static string ReadFile(EnumSaveFileType saveFileType)
        {
            try
            {
                //1. 获取存储路径
                string file = GetExternalStorageDirectoryPath();
                if (Directory.Exists(file) == false)//此目录是否存在
                {
                    return "";
                }
                // The path is the folder string, the enum name and ".txt" joined with no
                // separator, so GetDirectoryPath must return a folder ending in one;
                // HardwareSerialNumber becomes HardwareSerialNumber.txt inside it.
                string fulePathName = file + saveFileType.ToString() + ".txt";
                if (File.Exists(fulePathName) == false)//此路径对应的文件是否存在
                {
                    return "";
                }
                return File.ReadAllText(fulePathName, Encoding.UTF8);
            }
            catch (Exception e)
            {
                return "";
            }
        }

        //写文件
        public static bool SaveFile(string saveFileType, string content)
        {
            try
            {
                //1. 获取存储路径
                string file = GetExternalStorageDirectoryPath();
                // When no IExternalStorage service exists, the folder is an empty string.
                // CreateDirectory then throws and the method returns false.
                if (Directory.Exists(file) == false)
                {
                    Directory.CreateDirectory(file);
                }
                //2.保存文件
                File.WriteAllText(file + saveFileType.ToString() + ".txt", content, Encoding.UTF8);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        //获取相对地址
        private static string GetExternalStorageDirectoryPath()
        {
            // Returns an empty string when the service is not registered; ReadFile then reports no
            // file and SaveFile fails.
            IExternalStorage deviceService = ToolHepler.Get_接口对应的实例<IExternalStorage>();
            if (deviceService != null)
            {
                return deviceService.GetDirectoryPath();

            }
            return "";
        }
        #endregion

        #region 电话拨打
        /// <summary>
        /// Every failure is swallowed, including a null or blank number and a device without a
        /// dialer, so the caller gets no signal that no call was started.
        /// </summary>
        public static void PlacePhoneCall(string number)
        {
            try
            {
                PhoneDialer.Open(number);
            }
            catch (ArgumentNullException anEx)
            {
                // Number was null or white space
            }
            catch (FeatureNotSupportedException ex)
            {
                // Phone Dialer is not supported on this device.
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }
        }

        #endregion

        #region 图片保存
        public enum SavePictureCategory
        {
            /// <summary>
            /// 存储的图片的关联ID代表的是商品编号
            /// </summary>
            Goods
        }
        /// <summary>
        /// Carries one stored image: the id it belongs to, its category, its own id and length, and
        /// the image data as Base64 text.
        /// </summary>
        public class SavePicture
        {
            public int 关联ID { get; set; }
            public SavePictureCategory 图片分类 { get; set; }
            public int 图片ID { get; set; }
            public int 图片长度 { get; set; }
            public string imageBase64 { get; set; }
        }
        #endregion
    }
}
