/*
 * Models the monitor devices and their data. The model covers the result of a device command, fuel
 * and weight calibration tables, an abstract monitor that holds settings and channel capacities, a
 * localized enum list and a base type for telemetry. FindMonitors finds attached HID devices and
 * builds a concrete monitor object for each one. Subclasses fill in the capacity counts and the
 * arrays, then use the little-endian helpers to pack and unpack device buffers.
 * checkAddressIntersect and checkCalTable validate the settings that the subclasses have set.
 * getSensorValue turns a configured source into the matching raw reading from a telemetry
 * snapshot.
 */
using HidSharp;
using privirex.Monitor.FLI;
using privirex.Monitor.V1;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace privirex.Monitor
{
    /// <summary>
    /// Carries the result of one device operation: a success flag, a code and an optional message.
    /// With the constructor defaults it reports success, code 0x00 and a null message. The code has
    /// no public getter, so callers read only the flag and the message.
    /// </summary>
    public class MonitorResponse
    {
        /// <summary>
        /// These three codes are static readonly and visible only inside the assembly. CRC_ERROR
        /// below is a public constant, so code in other assemblies can compare against it at
        /// compile time.
        /// </summary>
        internal static readonly byte CMD_ERROR = 0x02;
        internal static readonly byte PARSE_ERROR = 0x03;
        internal static readonly byte CMD_EXEC_ERROR = 0x04;
        public const byte CRC_ERROR = 0x01;

        //*****************************************
        //Members
        //*****************************************
        byte code;
        string message;
        bool success;

        //*****************************************
        //Constructors
        //*****************************************
        public MonitorResponse(bool success = true, byte code = 0x00, string message = null)
        {
            this.success = success;
            this.code = code;
            this.message = message;
        }
        public bool IsSuccess()
        {
            return success;
        }
        public String getMessage()
        {
            return message;
        }
    }

    /// <summary>
    /// One calibration row: a 16-bit x and a 32-bit y. The setters are internal, so code outside
    /// the assembly can read existing rows but cannot change their fields.
    /// </summary>
    public class Point
    {
        public UInt16 x { get; internal set; }
        public UInt32 y { get; internal set; }
        public Point(UInt16 x, UInt32 y)
        {
            this.x = x;
            this.y = y;
        }
    }


    /// <summary>
    /// A fixed-length set of calibration rows. The constructor fills every slot with (0, 0), so
    /// loaders can assign the fields of existing entries without checking for null.
    /// </summary>
    public class FuelCalTable
    {

        public Point[] rows { get; set; }

        public FuelCalTable(int size)
        {
            rows = new Point[size];
            clear();
        }

        /// <summary>
        /// Puts a new Point object in each slot instead of zeroing the existing ones. Any array
        /// that still refers to the old Points therefore keeps their values.
        /// </summary>
        public void clear()
        {
            for (int i = 0; i < rows.Length; i++)
                rows[i] = new Point(0, 0);
        }

        /// <summary>
        /// Fills this table from an XML export for the sensor whose "number" attribute matches
        /// Number. The table is cleared only when a matching sensor is found, so with no match the
        /// old rows stay as they were; on an error they are put back.
        /// </summary>
        public bool loadOmnicommLLSMonitorXML(XmlDocument xml, int Number = 0)
        {
            bool bOk = false;
            // Clone makes a shallow copy, so old shares Point objects with rows. Because clear()
            // swaps in new Points before anything is written, the shared objects keep their prior
            // values, and assigning old back in the catch restores the previous contents.
            Point[] old = (Point[])rows.Clone();
            try
            {
                // Only top-level nodes named "tns:vehicle" are searched, and within them only
                // direct children named "sensor"; deeper nesting is ignored.
                for (int i = 0; i < xml.ChildNodes.Count; i++)
                    if (xml.ChildNodes[i].Name == "tns:vehicle")
                    {
                        var node = xml.ChildNodes[i];
                        for (int j = 0; j < node.ChildNodes.Count; j++)
                        {
                            var node2 = node.ChildNodes[j];
                            // If a sensor has no "number" attribute, the attribute indexer returns
                            // null and reading Value throws; the catch then rolls back. When
                            // several sensors share the number, each one clears and refills the
                            // table, so the last one wins.
                            if (node2.Name == "sensor")
                                if (node2.Attributes["number"].Value == Number.ToString())
                                {
                                    int idx = 0;
                                    clear();
                                    for (int k = 0; k < node2.ChildNodes.Count; k++)
                                    {
                                        var node3 = node2.ChildNodes[k];
                                        if (node3.Name == "value")
                                        {
                                            // Stops reading once 1000 points are stored. This
                                            // relies on rows holding at least 1000 entries; a
                                            // shorter table throws before this limit, the catch
                                            // puts the old rows back and the method returns false.
                                            if (idx > 999)
                                                break;
                                            // x comes from the "code" attribute. y is the element
                                            // text divided by 10 in integer arithmetic, so "12345"
                                            // gives 1234. Non-numeric text, or a code above 65535,
                                            // throws and triggers the rollback.
                                            rows[idx].x = Convert.ToUInt16(node3.Attributes["code"].Value);
                                            rows[idx].y = Convert.ToUInt32(node3.InnerText) / 10;
                                            idx++;
                                        }
                                    }
                                }
                        }

                    }
                // Also reached when no vehicle or matching sensor exists; the method then returns
                // true with the rows left unchanged.
                bOk = true;
            }
            catch { rows = old; }
            return bOk;
        }
    }

    /// <summary>
    /// One calibration state: two raw sensor readings and six axis weights. These sizes are fixed
    /// here and do not follow the monitor's WEIGHT_SENSORS or WEIGHT_AXIS counts.
    /// </summary>
    public class WeightRow
    {
        public UInt16[] SensorData { get; internal set; }
        public double[] AxisWeight { get; internal set; }

        public WeightRow()
        {
            AxisWeight = new double[6];
            SensorData = new UInt16[2];
        }
    }

    /// <summary>
    /// Two-point weight calibration that pairs the readings for the empty state with those for the
    /// full state.
    /// </summary>
    public class WeightCalTable
    {

        public WeightRow Empty, Full;

        public WeightCalTable()
        {
            Empty = new WeightRow();
            Full = new WeightRow();
        }

    }

    /// <summary>
    /// Holds an in-memory copy of a monitor's settings together with a description of its hardware.
    /// Concrete subclasses set the capacity counts and the available sources through internal
    /// setters, allocate arrays such as Rs485Address, sourceFuel and FuelCalTable, and implement
    /// the device transfers and file I/O. The checks below index those arrays using the counts, so
    /// the arrays must be at least that long.
    /// </summary>
    public abstract class MonitorBase
    {
        //*****************************************
        //Members
        //*****************************************
        public Languages Language;
        public UInt32[] FuelTankVolume;
        public WeightCalTable WeightCalTable;
        public AxisConfig axis_config;
        public UInt16 Rs485Timeout;
        public byte[] Rs485Address;
        public byte MonitorAddress;
        public byte[] Rs485Average;
        public string[] DS18B20_ROMS;
        public double[] AdcKoef;
        public UInt16 AdcDelay;
        public byte AlarmDuration;
        public UInt16 AlarmInterval;
        public byte[] AdcAverage;
        public UInt32[] FuelLowAlarm;
        public double WeightHiAlarm;
        public double[] TempLowAlarm;
        public double[] TempHiAlarm;

        public abstract MonitorResponse SetSerialNumber(string sn);
        public abstract MonitorResponse DownloadSettings();
        public abstract MonitorResponse UploadSettings();
        protected abstract MonitorResponse DownloadFuelCalTables();
        protected abstract MonitorResponse DownloadWeightCalTables();
        public abstract TelemetryBase ReadTelemetry();
        public abstract bool Load(String FileName);
        public abstract bool LoadDefault();
        public abstract bool Save(String FileName);
        public abstract string GetSettingsFileFilter();
        public abstract string getCode();

        /// <summary>
        /// checkAddressIntersect uses RS485_OUTPUT_CHANNELS as the width of the monitor's own
        /// address block. checkCalTable uses FUEL_SENSORS to bound its reads from sourceFuel and
        /// FuelCalTable.
        /// </summary>
        public int RS485_CHANNELS { get; internal set; }
        public int RS485_OUTPUT_CHANNELS { get; internal set; }
        public int ADC_CHANNELS { get; internal set; }
        public int ONEWIRE_CHANNELS { get; internal set; }
        public int FUEL_SENSORS { get; internal set; }
        public int FUEL_CALTABLE_ROWS { get; internal set; }
        public int TEMP_SENSORS { get; internal set; }
        public int WEIGHT_SENSORS { get; internal set; }
        public int WEIGHT_AXIS { get; internal set; }

        public Sources[] AVAILABLE_FUEL_SOURCES { get; internal set; }
        public Sources[] AVAILABLE_TEMP_SOURCES { get; internal set; }
        public Sources[] AVAILABLE_WEIGHT_SOURCES { get; internal set; }

        public Languages[] AVAILABLE_LANGUAGES { get; internal set; }
        public EnergySaveModes[] AVAILABLE_SAVEMODE_SOURCES { get; internal set; }

        public FuelCalTable[] FuelCalTable { get; internal set; }
        public byte Brightless { get; set; }

        public bool BuzzerEnable { get; set; }
        public bool AVAILABLE_BUZZER = false;

        public EnergySaveModes EnergySaveMode { get; set; }
        public UInt16 EnergySavingTimeout { get; set; }

        public bool Rs485Active { get; set; }
        public bool FuelDiffMode { get; internal set; }
        public string SerialNumber { get; internal set; }
        public string HardwareVersion { get; internal set; }
        public string FirmwareVersion { get; internal set; }

        public Sources[] sourceFuel { get; set; }
        public Sources[] sourceWeight { get; set; }
        public Sources[] sourceTemp { get; set; }

        /// <summary>
        /// Queries HID devices twice, once for each fixed vendor/product id pair. Devices matching
        /// the first pair become V1.Monitor objects and those matching the second become
        /// Indicatorv7 objects; all V1 devices come first in the list. Each object is only bound to
        /// its device through saveUsbHidDevice, with no I/O here. With nothing attached, the result
        /// is an empty list.
        /// </summary>
        public static List<MonitorBase> FindMonitors()
        {
            HidDeviceLoader sHidDeviceLoader = new HidDeviceLoader();
            List<MonitorBase> ret = new List<MonitorBase>();
            HidDevice[] arr = sHidDeviceLoader.GetDevices(33410, 46893).ToArray();
            foreach (var device in arr)
            {
                privirex.Monitor.V1.Monitor m = new V1.Monitor();
                m.saveUsbHidDevice(device);
                ret.Add(m);
            }

            arr = sHidDeviceLoader.GetDevices(33410, 46879).ToArray();
            foreach (var device in arr)
            {
                Indicatorv7 m = new Indicatorv7();
                m.saveUsbHidDevice(device);
                ret.Add(m);
            }
            return ret;
        }

        /// <summary>
        /// Copies at most max_len ASCII bytes into buff at start. No terminator or padding is
        /// written, so any bytes of the field past the string keep their old contents. Characters
        /// outside ASCII are encoded as '?'. If start plus the copied length passes the end of
        /// buff, BlockCopy throws.
        /// </summary>
        protected void strToByteArray(ref byte[] buff, String str, int start, int max_len)
        {
            int len = (str.Length > max_len) ? max_len : str.Length;
            Buffer.BlockCopy(System.Text.Encoding.ASCII.GetBytes(str), 0, buff, start, len);
        }

        /// <summary>
        /// Little-endian read with the low byte first: bytes 0x34, 0x12 give 0x1234.
        /// </summary>
        public static UInt16 BuffToUInt16(ref byte[] buff, int start)
        {
            return (UInt16)(buff[start] + (buff[start + 1] << 8));
        }

        /// <summary>
        /// Writes the low byte first, which mirrors BuffToUInt16; 0x1234 is stored as 0x34, 0x12.
        /// </summary>
        public static void UInt16ToBuff(ref byte[] buff, int start, UInt16 value)
        {
            buff[start] = (byte)(0xFF & (value));
            buff[start + 1] = (byte)(0xFF & (value >> 8));
        }

        /// <summary>
        /// The sum is computed as an int. When the top byte is 0x80 or higher it goes negative, for
        /// example 01 00 00 80 gives int.MinValue + 1. In the default unchecked context the cast
        /// back to UInt32 yields 0x80000001 as intended.
        /// </summary>
        public static UInt32 BuffToUInt32(ref byte[] buff, int start)
        {
            return (UInt32)(buff[start] + (buff[start + 1] << 8) + (buff[start + 2] << 16) + (buff[start + 3] << 24));
        }

        /// <summary>
        /// Reads three bytes, low byte first, so the result never exceeds 0xFFFFFF.
        /// </summary>
        public static UInt32 BuffToUInt24(ref byte[] buff, int start)
        {
            return (UInt32)(buff[start] + (buff[start + 1] << 8) + (buff[start + 2] << 16));
        }

        /// <summary>
        /// Stores the four bytes low byte first, the inverse of BuffToUInt32.
        /// </summary>
        public static void UInt32ToBuff(ref byte[] buff, int start, UInt32 value)
        {
            buff[start] = (byte)(0xFF & (value));
            buff[start + 1] = (byte)(0xFF & (value >> 8));
            buff[start + 2] = (byte)(0xFF & (value >> 16));
            buff[start + 3] = (byte)(0xFF & (value >> 24));
        }

        /// <summary>
        /// Only the low 24 bits are kept: 0x01ABCDEF is written as EF CD AB, and the 0x01 is
        /// dropped.
        /// </summary>
        public static void UInt24ToBuff(ref byte[] buff, int start, UInt32 value)
        {
            buff[start] = (byte)(0xFF & (value));
            buff[start + 1] = (byte)(0xFF & (value >> 8));
            buff[start + 2] = (byte)(0xFF & (value >> 16));
        }

        /// <summary>
        /// Returns false if any configured sensor address falls in [MonitorAddress, MonitorAddress
        /// + RS485_OUTPUT_CHANNELS). For example, with MonitorAddress 10 and two output channels,
        /// address 10 or 11 conflicts but 12 does not. A monitor address of 0, or zero output
        /// channels, skips the check and returns true.
        /// </summary>
        public bool checkAddressIntersect()
        {
            bool ret = true;
            if ((this.MonitorAddress == 0) || (this.RS485_OUTPUT_CHANNELS == 0))
                return true;

            foreach (var b in this.Rs485Address)
                if (b >= this.MonitorAddress && b < this.MonitorAddress + this.RS485_OUTPUT_CHANNELS)
                {
                    ret = false;
                    break;
                }
            return ret;
        }

        public bool checkCalTable()
        {
            bool ret = true;
            List<Sources> lCalSens = new List<Sources>() { Sources.RS485_1, Sources.RS485_2, Sources.RS485_3, Sources.RS485_4, Sources.RS485_5, Sources.RS485_6 };
            // Only fuel sensors fed from an RS485_n source are checked; sensors on any other
            // source pass. Each checked table needs at least one row with x of 4095 or more. A
            // table whose largest x is 4000 makes ret false, and the loop stops at that sensor.
            for (int i = 0; i < this.FUEL_SENSORS; i++)
            {
                if (Array.IndexOf(lCalSens.ToArray(), this.sourceFuel[i]) != -1)
                {
                    ret = false;
                    for (int j = 0; j < FuelCalTable[i].rows.Length; j++)
                        if (FuelCalTable[i].rows[j].x >= 4095)
                            ret = true;
                    if (!ret)
                        break;
                }
            }
            return ret;
        }

    }

    /// <summary>
    /// Wraps an array of enum values as a read-only list of (value, localized text) pairs. The
    /// resource key for each value comes from ToResourceName. If the same value appears twice in
    /// the array, Dictionary.Add throws in the constructor. Count, the integer indexer and
    /// GetEnumerator return data.
    /// </summary>
    class EnumExtention<T> : System.Collections.IList
    {
        private Type EnumType;
        private T[] Enums;
        private Dictionary<T, string> dict;

        public bool IsReadOnly
        {
            get { return true; }
        }
        public bool IsFixedSize
        {
            get { return true; }
        }
        public int Count
        {
            get { return dict != null ? dict.Count() : 0; }
        }
        public object SyncRoot
        {
            get { throw new NotImplementedException(); }
        }
        public bool IsSynchronized
        {
            get { throw new NotImplementedException(); }
        }
        public System.Collections.ICollection Keys
        {
            get { throw new NotImplementedException(); }
        }
        public System.Collections.ICollection Values
        {
            get { throw new NotImplementedException(); }
        }
        public object this[object key]
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        public object this[int index]
        {
            // Returns a boxed KeyValuePair<T, string> that pairs the enum value with its text. An
            // index at or past Count makes ElementAt throw.
            get { return dict.ElementAt(index); }
            set { }
        }

        public EnumExtention(T[] e)
        {
            EnumType = typeof(T);
            this.Enums = e;
            this.ConvertToDict();
        }

        private void ConvertToDict()
        {
            dict = new Dictionary<T, string>();
            foreach (T item in this.Enums)
            {
                string rName = ToResourceName(item);
                string v = this.GetResourseString(rName);
                dict.Add(item, v);
            }
        }
        /// <summary>
        /// Builds the key from the upper-cased type name and the value's name: Languages.EN gives
        /// "LANGUAGES_EN", the same key the lang class reads for LANGUAGE_EN.
        /// </summary>
        public static string ToResourceName(T value)
        {
            return typeof(T).Name.ToUpper() + "_" + value;
        }
        /// <summary>
        /// No culture is passed, so the lookup uses the thread's current UI culture and ignores
        /// lang.Culture. A missing key returns null, and that null is stored as the item's text.
        /// </summary>
        public string GetResourseString(String resName)
        {
            return lang.ResourceManager.GetString(resName);
        }

        public int Add(object value)
        {
            throw new NotImplementedException();
        }

        public bool Contains(object value)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public int IndexOf(object value)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        public void Remove(object value)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return dict.GetEnumerator();
        }

    }

    /// <summary>
    /// One snapshot of device readings. It holds raw inputs per channel (ADC, RS-485 values and
    /// temperatures, 1-Wire values and ROM ids) and computed values per sensor (fuel, weight,
    /// temperature and their errors). Array lengths come from the constructor's counts, which must
    /// cover every index that getSensorValue or a subclass uses.
    /// </summary>
    public abstract class TelemetryBase
    {
        public Double Battery { get; set; }

        public UInt16[] AdcInput { get; internal set; }

        public UInt16[] Rs485Input { get; internal set; }

        public SByte[] Rs485Temp { get; internal set; }

        public Double[] OneWireInput { get; internal set; }

        public String[] OneWireROM { get; internal set; }

        public double[] Fuel { get; set; }

        public double[] Weight { get; set; }

        public Double WeightCargo { get; set; }

        public Double WeightTotal { get; set; }

        public Double[] Temp { get; set; }

        public FuelError[] FuelError { get; set; }

        public TempError[] TempError { get; set; }
        public WeightError WeightError { get; set; }
        public TelemetryBase(int AdcChannels, int Rs485Channels, int OneWireChannels, int tempSensorsCnt, int fuelSensorsCnt, int weightSensorsCnt)
        {
            this.AdcInput = new UInt16[AdcChannels];
            this.Rs485Input = new UInt16[Rs485Channels];
            this.Rs485Temp = new SByte[Rs485Channels];
            this.OneWireInput = new Double[OneWireChannels];
            this.OneWireROM = new String[OneWireChannels];
            this.Weight = new Double[weightSensorsCnt];
            this.Temp = new Double[tempSensorsCnt];
            this.Fuel = new Double[fuelSensorsCnt];

            this.FuelError = new FuelError[fuelSensorsCnt];
            this.TempError = new TempError[tempSensorsCnt];
        }
        /// <summary>
        /// Finds the index by subtracting the first member of the source's group from the source,
        /// so each group's enum members must be consecutive: RS485_3 minus RS485_1 gives
        /// Rs485Input[2]. 1-Wire values are truncated to whole units. RS-485 temperatures are
        /// scaled by 10, so 23 becomes 230 and -5 becomes -50, which the cast wraps to 65486. Any
        /// source not listed returns 0.
        /// </summary>
        public UInt16 getSensorValue(Sources source)
        {
            UInt16 v = 0;
            switch (source)
            {
                case Sources.AN1:
                case Sources.AN2:
                case Sources.AN3:
                case Sources.AN4:
                    {
                        int idx = (byte)source - (byte)Sources.AN1;
                        v = this.AdcInput[idx];
                        break;
                    }
                case Sources.FREQ1:
                case Sources.FREQ2:
                    {
                        int idx = (byte)source - (byte)Sources.FREQ1;
                        v = this.AdcInput[idx];
                        break;
                    }
                case Sources.RS485_1:
                case Sources.RS485_2:
                case Sources.RS485_3:
                case Sources.RS485_4:
                case Sources.RS485_5:
                case Sources.RS485_6:
                    {
                        int idx = (byte)source - (byte)Sources.RS485_1;
                        v = this.Rs485Input[idx];
                        break;
                    }
                case Sources.TEMP_ONEWIRE_1:
                case Sources.TEMP_ONEWIRE_2:
                    {
                        int idx = (byte)source - (byte)Sources.TEMP_ONEWIRE_1;
                        v = (ushort)this.OneWireInput[idx];
                        break;
                    }
                case Sources.TEMP_RS485_1:
                case Sources.TEMP_RS485_2:
                case Sources.TEMP_RS485_3:
                case Sources.TEMP_RS485_4:
                    {
                        int idx = (byte)source - (byte)Sources.TEMP_RS485_1;
                        v = (ushort)(this.Rs485Temp[idx] * 10);
                        break;
                    }
            }
            return v;
        }
    }
}
namespace privirex.Monitor.V1
{
    class Entity
    {
    }
}
