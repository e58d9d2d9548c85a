// Stand-in for a monitor on USB HID (vendor 33410): a device is not rebuilt here.
// It answers the monitors' HID protocol from its own memory: what a SET command writes,
// the matching GET returns; telemetry is built from the readings its user sets.
namespace MonitorStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using HidSharp;

    public abstract class StandInMonitor : HidDevice
    {
        public const int Vendor = 33410;

        readonly int productId;
        readonly int fuelSensors;
        readonly int versionAt;
        readonly byte[] settings = new byte[60];
        readonly byte[] alarms = new byte[60];
        readonly byte[] weight = new byte[60];
        readonly Dictionary<int, byte[]> fuelParts = new Dictionary<int, byte[]>();

        /// <summary>Commands answered with a failed status, set by the stand-in's user.</summary>
        public HashSet<byte> Failing = new HashSet<byte>();

        public string Serial = "0001";
        public double Battery = 12.5;
        public double[] Fuel, Temp, Weight, OneWire;
        public double Cargo, Total;
        public byte[] FuelErrors, TempErrors;
        public byte WeightErrors;
        public ushort[] Adc, Rs485;
        public sbyte[] Rs485Temp;
        public byte[][] OneWireRom;

        protected StandInMonitor(int productId, int fuel, int temp, int weight, int adc, int rs485, int oneWire, int romLength, int versionAt)
        {
            this.productId = productId;
            this.fuelSensors = fuel;
            this.versionAt = versionAt;
            Fuel = new double[fuel];
            FuelErrors = new byte[fuel];
            Temp = new double[temp];
            TempErrors = new byte[temp];
            Weight = new double[weight];
            Adc = new ushort[adc];
            Rs485 = new ushort[rs485];
            Rs485Temp = new sbyte[rs485];
            OneWire = new double[oneWire];
            OneWireRom = new byte[oneWire][];
            for (int i = 0; i < oneWire; i++) OneWireRom[i] = new byte[romLength];
            SetVersions();
        }

        /// <summary>Hardware 1.2 and firmware 3.4, kept where the model reads them.</summary>
        void SetVersions()
        {
            settings[versionAt] = 1;
            settings[versionAt + 1] = 2;
            settings[versionAt + 2] = 3;
            settings[versionAt + 3] = 4;
        }

        /// <summary>Keeps what the device keeps over a power cycle: settings, alarms, tables and serial.</summary>
        public void SaveMemory(string path)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(settings); w.Write(alarms); w.Write(weight);
                for (int key = 0; key < fuelSensors * 10; key++)
                    w.Write(fuelParts.ContainsKey(key) ? fuelParts[key] : new byte[50]);
                w.Write(Serial);
            }
        }

        public void LoadMemory(string path)
        {
            if (!File.Exists(path)) return;
            using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
            {
                r.Read(settings, 0, 60); r.Read(alarms, 0, 60); r.Read(weight, 0, 60);
                for (int key = 0; key < fuelSensors * 10; key++) fuelParts[key] = r.ReadBytes(50);
                Serial = r.ReadString();
            }
        }

        protected abstract byte[] TelemetryValues();
        protected abstract byte[] TelemetryInputs();

        /// <summary>Answers one 65-byte request with a 64-byte reply.</summary>
        public byte[] Answer(byte[] request)
        {
            byte cmd = request[1];
            byte[] payload = null;
            bool ok = Crc(request, 1, 64) == 0 && !Failing.Contains(cmd);
            if (ok)
            {
                switch (cmd)
                {
                    case 0x30: Array.Copy(request, 2, settings, 0, 60); SetVersions(); payload = new byte[0]; break;
                    case 0x20: payload = settings; break;
                    case 0x13: Array.Copy(request, 2, alarms, 0, 60); payload = new byte[0]; break;
                    case 0x03: payload = alarms; break;
                    case 0x12: Array.Copy(request, 2, weight, 0, 60); payload = new byte[0]; break;
                    case 0x02: payload = weight; break;
                    case 0x11:
                    case 0x01:
                        if (request[2] >= fuelSensors || request[3] >= 10) break;
                        int key = request[2] * 10 + request[3];
                        if (!fuelParts.ContainsKey(key)) fuelParts[key] = new byte[50];
                        if (cmd == 0x11) { Array.Copy(request, 4, fuelParts[key], 0, 50); payload = new byte[0]; }
                        else payload = fuelParts[key];
                        break;
                    case 0x90: Serial = Encoding.ASCII.GetString(request, 2, 16).TrimEnd('\0'); payload = new byte[0]; break;
                    case 0x40: payload = TelemetryValues(); break;
                    case 0x41: payload = TelemetryInputs(); break;
                }
            }
            byte[] reply = new byte[64];
            reply[1] = cmd;
            reply[2] = (byte)(payload != null ? 0x01 : 0x00);
            if (payload != null) Array.Copy(payload, 0, reply, 3, Math.Min(payload.Length, 60));
            reply[63] = Crc(reply, 1, 62);
            return reply;
        }

        /// <summary>Dallas/Maxim CRC-8 (reflected polynomial 0x8C).</summary>
        public static byte Crc(byte[] data, int start, int count)
        {
            byte crc = 0;
            for (int i = start; i < start + count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (byte)((crc & 1) != 0 ? (crc >> 1) ^ 0x8C : crc >> 1);
            }
            return crc;
        }

        protected static void Put16(byte[] b, int at, double value)
        {
            int v = (int)Math.Round(value);
            b[at] = (byte)v;
            b[at + 1] = (byte)(v >> 8);
        }

        protected static void Put32(byte[] b, int at, double value)
        {
            uint v = (uint)Math.Round(value);
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (8 * i));
        }

        #region HidDevice
        public override int VendorID { get { return Vendor; } }
        public override int ProductID { get { return productId; } }
        public override int ReleaseNumberBcd { get { return 0x0100; } }
        public override string DevicePath { get { return "standin:" + productId + ":" + GetHashCode(); } }
        public override int GetMaxInputReportLength() { return 64; }
        public override int GetMaxOutputReportLength() { return 65; }
        public override int GetMaxFeatureReportLength() { return 65; }
        public override string GetFileSystemName() { return DevicePath; }
        public override string GetFriendlyName() { return GetType().Name; }
        public override string GetManufacturer(GetStringFlags flags) { return "stand-in"; }
        public override string GetProductName(GetStringFlags flags) { return GetType().Name; }
        public override string GetSerialNumber(GetStringFlags flags) { return Serial; }
        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig) { return new StandInStream(this); }
        #endregion
    }

    /// <summary>The HID stream of a stand-in: SetFeature sends a request, Read takes its reply.</summary>
    class StandInStream : HidStream
    {
        readonly StandInMonitor monitor;
        byte[] reply;

        public StandInStream(StandInMonitor monitor) : base(monitor)
        {
            this.monitor = monitor;
        }

        /// <summary>
        /// Both timeouts are only stored and are never used here. HidSharp applies them while
        /// waiting on the device.
        /// </summary>
        public override int ReadTimeout { get; set; }
        public override int WriteTimeout { get; set; }

        /// <summary>
        /// SetFeature sends nothing to hardware. It answers the request at once and keeps only that
        /// reply, so a second SetFeature before Read replaces the first reply. Requests longer than
        /// 65 bytes are cut off, and shorter ones are padded with zeros.
        /// </summary>
        public override void SetFeature(byte[] buffer, int offset, int count)
        {
            byte[] request = new byte[65];
            Array.Copy(buffer, offset, request, 0, Math.Min(count, 65));
            reply = monitor.Answer(request);
        }

        public override void GetFeature(byte[] buffer, int offset, int count)
        {
            // Always throws, unlike HidSharp's HidStream, which reads a feature report from the
            // device.
            throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Fails at once when no request is pending, where HidSharp waits up to ReadTimeout for
            // an input report before throwing TimeoutException. Each reply can be read only once.
            if (reply == null) throw new TimeoutException("No request to answer");
            int n = Math.Min(count, reply.Length);
            Array.Copy(reply, 0, buffer, offset, n);
            reply = null;
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Always throws, unlike HidSharp's HidStream, which sends an output report to the
            // device.
            throw new NotSupportedException();
        }
    }

    /// <summary>V1 monitor (product 46893): 4 fuel, 2 temperature, 6 axle weights.</summary>
    public class V1StandIn : StandInMonitor
    {
        public V1StandIn() : base(46893, 4, 2, 6, 4, 6, 2, 8, 14) { }

        protected override byte[] TelemetryValues()
        {
            byte[] b = new byte[60];
            Put16(b, 0, Battery * 1000);
            for (int i = 0; i < 4; i++) Put32(b, 2 + 4 * i, Fuel[i]);
            for (int i = 0; i < 6; i++) Put16(b, 22 + 2 * i, Weight[i]);
            Put16(b, 34, Cargo);
            Put16(b, 36, Total);
            for (int i = 0; i < 2; i++) Put16(b, 38 + 2 * i, Temp[i] * 10);
            Array.Copy(FuelErrors, 0, b, 42, 4);
            Array.Copy(TempErrors, 0, b, 46, 2);
            b[48] = WeightErrors;
            return b;
        }

        protected override byte[] TelemetryInputs()
        {
            byte[] b = new byte[60];
            for (int i = 0; i < 4; i++) Put16(b, 2 * i, Adc[i]);
            for (int i = 0; i < 6; i++)
            {
                Put16(b, 8 + 3 * i, Rs485[i]);
                b[10 + 3 * i] = (byte)Rs485Temp[i];
            }
            for (int i = 0; i < 2; i++)
            {
                Put16(b, 26 + 2 * i, OneWire[i]);
                Array.Copy(OneWireRom[i], 0, b, 30 + 8 * i, 8);
            }
            return b;
        }
    }

    /// <summary>FLI v7 indicator (product 46879): 2 fuel, 3 temperature, no weights.</summary>
    public class Fli7StandIn : StandInMonitor
    {
        public Fli7StandIn() : base(46879, 2, 3, 0, 2, 2, 3, 9, 53) { }

        protected override byte[] TelemetryValues()
        {
            byte[] b = new byte[60];
            Put16(b, 0, Battery * 1000);
            for (int i = 0; i < 2; i++) Put16(b, 2 + 2 * i, Fuel[i]);
            for (int i = 0; i < 3; i++) Put16(b, 6 + 2 * i, Temp[i] * 10);
            Array.Copy(FuelErrors, 0, b, 12, 2);
            Array.Copy(TempErrors, 0, b, 14, 3);
            return b;
        }

        protected override byte[] TelemetryInputs()
        {
            byte[] b = new byte[60];
            for (int i = 0; i < 2; i++)
            {
                Put16(b, 2 * i, Adc[i]);
                Put16(b, 4 + 3 * i, Rs485[i]);
                b[6 + 3 * i] = (byte)Rs485Temp[i];
            }
            for (int i = 0; i < 3; i++)
            {
                Put16(b, 10 + 2 * i, OneWire[i] * 10);
                Array.Copy(OneWireRom[i], 0, b, 16 + 9 * i, 9);
            }
            return b;
        }
    }
}
