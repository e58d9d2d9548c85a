namespace privirex.Programmer
{
    /// <summary>
    /// USB device found through WMI: its device id, PnP device id and description.
    /// </summary>
    class USBDeviceInfo
    {
        public USBDeviceInfo(string deviceId, string pnpDeviceId, string description)
        {
            DeviceID = deviceId;
            PnpDeviceID = pnpDeviceId;
            Description = description;
        }

        public string DeviceID { get; private set; }
        public string PnpDeviceID { get; private set; }
        public string Description { get; private set; }
    }
}
