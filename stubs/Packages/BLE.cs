// Stand-in for Plugin.BLE (not served here): Bluetooth is on, one paired printer; what is written to it
// is appended to the file ble-<name>.bin in the folder STOCK_HOME (else the temp folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        public static IBluetoothLE Current { get; } = new Bluetooth();

        class Bluetooth : IBluetoothLE
        {
            public IAdapter Adapter { get; } = new Adapter();
            /// <summary>
            /// Always On in this stub, whereas Plugin.BLE reports the adapter's actual state.
            /// </summary>
            public BluetoothState State => BluetoothState.On;
            /// <summary>
            /// Handlers are dropped and the event is never raised here, while Plugin.BLE raises it
            /// when Bluetooth turns on or off.
            /// </summary>
            public event EventHandler<BluetoothStateChangedArgs> StateChanged { add { } remove { } }
        }

        class Adapter : IAdapter
        {
            readonly List<IDevice> paired = new List<IDevice> { new Printer("Printer-1") };
            /// <summary>
            /// Completes at once without discovering anything, unlike a real Plugin.BLE scan.
            /// </summary>
            public Task StartScanningForDevicesAsync() => Task.CompletedTask;
            public Task StopScanningForDevicesAsync() => Task.CompletedTask;
            public List<IDevice> GetSystemConnectedOrPairedDevices() => new List<IDevice>(paired);
            public Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceId, ConnectParameters connectParameters)
            {
                var device = paired.Find(d => d.Id == deviceId);
                if (device == null) throw new Abstractions.Exceptions.DeviceConnectionException(deviceId, "", "not paired");
                return Task.FromResult(device);
            }
        }

        class Printer : IDevice, IService, ICharacteristic
        {
            /// <summary>
            /// The Id is a new Guid each time the process starts, so an Id saved in an earlier run
            /// is not found by ConnectToKnownDeviceAsync and makes it throw.
            /// </summary>
            public Printer(string name) { Name = name; Id = Guid.NewGuid(); }
            public string Name { get; }
            public Guid Id { get; }
            public Task<IList<IService>> GetServicesAsync() => Task.FromResult<IList<IService>>(new List<IService> { this });
            public Task<IList<ICharacteristic>> GetCharacteristicsAsync() => Task.FromResult<IList<ICharacteristic>>(new List<ICharacteristic> { this });
            public Task<bool> WriteAsync(byte[] data)
            {
                var folder = Environment.GetEnvironmentVariable("STOCK_HOME") ?? Path.GetTempPath();
                using (var file = new FileStream(Path.Combine(folder, "ble-" + Name + ".bin"), FileMode.Append))
                    file.Write(data, 0, data.Length);
                return Task.FromResult(true);
            }
        }
    }
}

namespace Plugin.BLE.Abstractions
{

    public class ConnectParameters
    {
        public ConnectParameters(bool autoConnect = false, bool forceBleTransport = false) { AutoConnect = autoConnect; ForceBleTransport = forceBleTransport; }
        public bool AutoConnect { get; }
        public bool ForceBleTransport { get; }
    }
}

namespace Plugin.BLE.Abstractions.Exceptions
{
    public class DeviceConnectionException : Exception
    {
        public DeviceConnectionException(Guid deviceId, string deviceName, string message) : base(message) { DeviceId = deviceId; }
        public Guid DeviceId { get; }
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    using Plugin.BLE.Abstractions.Contracts;

    public class BluetoothStateChangedArgs : System.EventArgs
    {
        public BluetoothStateChangedArgs(BluetoothState oldState, BluetoothState newState) { OldState = oldState; NewState = newState; }
        public BluetoothState OldState { get; }
        public BluetoothState NewState { get; }
    }
}

namespace Plugin.BLE.Abstractions.Extensions { internal static class Unused { } }

namespace Plugin.BLE.Abstractions.Contracts
{
    public enum BluetoothState { Unknown, Unavailable, Unauthorized, TurningOn, On, TurningOff, Off, Unsupported }

    public interface IBluetoothLE
    {
        IAdapter Adapter { get; }
        BluetoothState State { get; }
        event EventHandler<BluetoothStateChangedArgs> StateChanged;
    }

    public interface IAdapter
    {
        Task StartScanningForDevicesAsync();
        Task StopScanningForDevicesAsync();
        List<IDevice> GetSystemConnectedOrPairedDevices();
        Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceId, ConnectParameters connectParameters);
    }

    public interface IDevice
    {
        string Name { get; }
        Guid Id { get; }
        Task<IList<IService>> GetServicesAsync();
    }

    public interface IService
    {
        Task<IList<ICharacteristic>> GetCharacteristicsAsync();
    }

    public interface ICharacteristic
    {
        Task<bool> WriteAsync(byte[] data);
    }
}
