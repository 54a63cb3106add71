/*
 * Sends raw bytes through Plugin.BLE to a paired Bluetooth LE device chosen by name. A single
 * static instance holds the adapter and the last connected device, so a connection carries over
 * between calls to Do_发送数据. Each send checks the adapter state and connects if no device is
 * cached. It then discovers services, reconnecting once if none come back, and writes the whole
 * payload to the first characteristic that accepts it. Errors come back as message strings rather
 * than exceptions, and every adapter state change is shown as a toast.
 */
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Frame
{
    public class Service_蓝牙通讯
    {
        private IBluetoothLE ble = CrossBluetoothLE.Current; //获取蓝牙设备信息
        private IAdapter adapter = CrossBluetoothLE.Current.Adapter; //设备适配器

        /// <summary>
        /// Set only by a successful connection and never cleared, so after the first success later
        /// sends skip the connect step.
        /// </summary>
        private Plugin.BLE.Abstractions.Contracts.IDevice _newDevce;

        /// <summary>
        /// Created by the static initializer; its constructor subscribes to adapter state changes
        /// once for the life of the app.
        /// </summary>
        private static Service_蓝牙通讯 _service = new Service_蓝牙通讯();

        //发送蓝牙数据
        //返回空字符串代表成功，否则返回错误信息
        public static async Task<string> Do_发送数据(string deviceName,byte[] myData)
        {
            return await _service.do_发送蓝牙数据(deviceName, myData);
        }


        public Service_蓝牙通讯()
        {
            ble.StateChanged += Ble_StateChanged;
        }

        private async Task<string> do_发送蓝牙数据(string deviceName,byte[] myData)
        {
            // Any state other than On yields a non-empty message and stops the send before any
            // connection attempt.
            String r1 = do_检测蓝牙设备状态(ble.State);
            if (r1 != "") //说明蓝牙设备出现问题
            {
                return r1;
            }
            if (_newDevce == null)//第一次连接设备
            {
                 r1 = await do_连接蓝牙设备(deviceName);
                if (r1 != "")
                {
                    return r1;
                }
            }

            // A device connected by an earlier call is used here, whatever deviceName this call
            // received.
            IList<IService> servicelist = await _newDevce.GetServicesAsync(); //在设备上发现一个或多个服务
            if (servicelist == null || servicelist.Count <1) //说明此设备没有指定的蓝牙设备
            {
                
                //重新连接一次设备
                r1 = await do_连接蓝牙设备(deviceName);
                if (r1 != "")
                {
                    return r1;
                }
                servicelist = await _newDevce.GetServicesAsync(); //在设备上发现一个或多个服务
                if (servicelist == null || servicelist.Count < 1) //未找到任何服务
                {
                     return "未找到任何蓝牙服务";
                }
            }

            //开始发数据
            if(await  do_发送蓝牙数据(servicelist ,myData) == false)
            {
                return "发送蓝牙命令失败";
            }
            return "";//正常返回
        }

        /// <summary>
        /// Returns an empty string only for On. Every other state maps to a user-facing message,
        /// and values not listed are named through ToString.
        /// </summary>
        private string do_检测蓝牙设备状态(BluetoothState state)
        {
            switch (state)
            {
                case BluetoothState.Unknown:
                    return "蓝牙适配器状态未知";
                case BluetoothState.Unsupported:
                    return "不支持蓝牙功能";
                case BluetoothState.Unauthorized:
                    return "用户没有授予您的应用程序必要的权限。";
                case BluetoothState.TurningOn:
                    return "蓝牙适配器正在打开,请稍后重试。";
                case BluetoothState.On:
                    return "";
                case BluetoothState.TurningOff:
                    return "蓝牙适配器正在关闭";
                case BluetoothState.Off:
                    return "蓝牙适配器已关闭";
                default:
                    return "蓝牙适配器新状态?" + state.ToString();
            }
        }


        /// <summary>
        /// 获取蓝牙设备配对列表
        /// </summary>
        /// <returns></returns>
        public static IList<string> Get_蓝牙配对列表()
        {
            if (_service == null)
            {
                return null;
            }
            if (_service.adapter == null)
            {
                return null;
            }
            // Scanning is started without being awaited and is stopped only when no device is
            // found. The names come from the system's connected or paired list, not from this
            // scan, and an empty list gives null rather than an empty list.
            _service.adapter.StartScanningForDevicesAsync(); //开始扫描蓝牙信号
           
            List<Plugin.BLE.Abstractions.Contracts.IDevice> lists =   _service.adapter.GetSystemConnectedOrPairedDevices(); //此设备以配对连接
            if (lists != null && lists.Count != 0 )
            {
                IList<string> liststring = new List<string>();
                foreach (Plugin.BLE.Abstractions.Contracts.IDevice item in lists)
                {
                    liststring.Add(item.Name);
                }
                return liststring;
            }
            else
            {
                 _service.adapter.StopScanningForDevicesAsync();
                 return null;
            }
        }



        private async Task<string>   do_连接蓝牙设备(string deviceName)
        {
            if (deviceName == "")
            {
                return "请先选择设置蓝牙设备名称";
            }
            // Only devices already paired or connected at system level are considered, so the
            // device must first be paired in the phone settings.
            List<Plugin.BLE.Abstractions.Contracts.IDevice> devicelist = ble.Adapter.GetSystemConnectedOrPairedDevices(); //获取所有已与设备匹配的设备
            if (devicelist == null || devicelist.Count <1) //没有发现蓝牙匹配设备
            {
                return "未找到蓝牙设备,请现在手机设置中进行配对";
            }
            foreach (var item  in devicelist)//遍历所有已匹配设备，开始连接设备
            {
                // Names are compared exactly. The first paired device with a matching name is
                // tried and any failure returns at once, so a second device with the same name is
                // never tried.
                if (item.Name != deviceName) //只连接指定名称的设备
                {
                    continue;
                }
                try
                {
                    Plugin.BLE.Abstractions.Contracts.IDevice newDevce = await adapter.ConnectToKnownDeviceAsync(item.Id, new Plugin.BLE.Abstractions.ConnectParameters(true, true)); //尝试根据ID连接已知蓝牙设备
                    _newDevce = newDevce;//成功连接上了
                    return "";
                }
                catch (Plugin.BLE.Abstractions.Exceptions.DeviceConnectionException dcex) //无法连接到设备。
                {
                    return deviceName +  " 蓝牙设备连接失败." + dcex.Message;
                }
                catch (NullReferenceException ex )//对象指向的引用不存在
                {
                    return deviceName + " 连接蓝牙设备失败.." + ex.Message;
                }
                catch (Exception except) //其他错误
                {
                    return deviceName + " 连接蓝牙设备失败.." + except.Message;
                }
            }
            return deviceName + " 未找到蓝牙设备...";
        }

        //向蓝牙设备发送数据
        private async Task<bool> do_发送蓝牙数据(IList<IService> services, byte[] data)
        {
            // Services, and the characteristics within each, are tried in discovery order, and the
            // payload goes to the first characteristic whose write does not throw. Failed writes
            // are logged and the search goes on; false means no characteristic took the data.
            foreach (var  service in services) //循环每项蓝牙服务
            {
                IList<ICharacteristic> clist = await service.GetCharacteristicsAsync(); //获取此蓝牙服务中的各类特征值
                foreach (var cItem in clist)
                {
                    try
                    {
                        // The whole array is passed in one write call; it is not split into chunks
                        // here.
                        await cItem.WriteAsync(data);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        AppLog.Write("发送蓝牙数据异常:" + ex.Message);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Raised for every adapter state change, including On, and each one is shown to the user
        /// as a toast.
        /// </summary>
        private void Ble_StateChanged(object sender, BluetoothStateChangedArgs e)
        {
            Service_对话框.Toast(get_蓝牙适配器状态(e.NewState));
        }


        /// <summary>
        /// Unlike do_检测蓝牙设备状态, On maps to readable text here because the result is only displayed;
        /// every result gets the same prefix.
        /// </summary>
        private string get_蓝牙适配器状态(BluetoothState state)
        {
            var bleStatus = string.Empty;
            switch (state)
            {
                case BluetoothState.Unknown:
                    bleStatus = "蓝牙适配器状态未知";
                    break;
                case BluetoothState.Unsupported:
                    bleStatus = "不支持蓝牙功能";
                    break;
                case BluetoothState.Unauthorized:
                    bleStatus = "用户没有授予您的应用程序必要的权限。";
                    break;
                case BluetoothState.TurningOn:
                    bleStatus = "蓝牙适配器正在打开,请稍后重试。";
                    break;
                case BluetoothState.On:
                    bleStatus = "已经打开";
                    break;
                case BluetoothState.TurningOff:
                    bleStatus = "蓝牙适配器正在关闭";
                    break;
                case BluetoothState.Off:
                    bleStatus = "蓝牙适配器已关闭";
                    break;
                default:
                    bleStatus = "蓝牙适配器新状态?" + state.ToString();
                    break;
            }
            return "蓝牙设备状态 " + bleStatus;
        }
    }
}
