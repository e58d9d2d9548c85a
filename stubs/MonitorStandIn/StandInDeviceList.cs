// Stand-in for the machine's USB device list: holds stand-in monitors and is put in place
// as HidSharp's DeviceList.Local, so the program's own FindMonitors finds them.
namespace MonitorStandIn
{
    using System.Collections.Generic;
    using System.Reflection;
    using HidSharp;

    public class StandInDeviceList : DeviceList
    {
        readonly List<Device> devices;

        StandInDeviceList(IEnumerable<Device> devices)
        {
            this.devices = new List<Device>(devices);
        }

        public override IEnumerable<Device> GetAllDevices()
        {
            return devices.ToArray();
        }

        public override bool AreDriversBeingInstalled
        {
            get { return false; }
        }

        /// <summary>Puts the given devices in place as DeviceList.Local (its setter is private).</summary>
        public static void Install(params Device[] devices)
        {
            typeof(DeviceList).GetProperty("Local", BindingFlags.Public | BindingFlags.Static)
                .GetSetMethod(true).Invoke(null, new object[] { new StandInDeviceList(devices) });
        }
    }
}
