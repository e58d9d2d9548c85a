/*
 * Drives a fuel-level indicator over USB HID. Each exchange sends a 65-byte feature report holding
 * a command code, a payload and a Crc8 byte, then reads a 64-byte reply that must pass the same
 * check, echo the command and carry status 1. Device settings, alarm limits and two 100-row fuel
 * calibration tables are kept in fields the constructor sets up. The download methods fill those
 * fields from the device, the upload methods write them back, and Save and Load move the same
 * fields to and from an XML file. saveUsbHidDevice must run first, because every exchange uses the
 * stream it opens. ReadTelemetry combines two read-only requests into one snapshot, and program
 * runs an external firmware tool without using the device stream.
 */
using HidSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using privirex.Monitor;

namespace privirex.Monitor.FLI
{
    /// <summary>
    /// Request layout: index 0 stays 0 (the report ID), index 1 is the command, the payload follows
    /// from index 2, and index 64 receives Crc8.gen over the bytes from index 1. A reply is read
    /// into 64 bytes and accepted only when Crc8.gen from index 1 returns 0, index 1 repeats the
    /// command and index 2 is 1. Its payload then starts at index 3.
    /// </summary>
    class Indicatorv7 : MonitorBase
    {
        /// <summary>
        /// Each write command is its read command plus 0x10 (0x01/0x11, 0x02/0x12, 0x03/0x13,
        /// 0x20/0x30). The device echoes the code in reply byte 1, and every exchange here checks
        /// that echo.
        /// </summary>
        private const byte CMD_GET_FUELCAL = 0x01;
        private const byte CMD_SET_FUELCAL = 0x11;

        private const byte CMD_GET_WEIGHTCAL = 0x02;
        private const byte CMD_SET_WEIGHTCAL = 0x12;

        private const byte CMD_GET_ALARMS = 0x03;
        private const byte CMD_SET_ALARMS = 0x13;

        private const byte CMD_GET_SETT = 0x20;
        private const byte CMD_SET_SETT = 0x30;

        /// <summary>
        /// Both telemetry requests are read-only and carry no payload; ReadTelemetry sends them one
        /// after the other.
        /// </summary>
        private const byte CMD_GET_TELEMETRY_VALUES = 0x40;
        private const byte CMD_GET_TELEMETRY_INPUTS = 0x41;

        private const byte CMD_SET_SERIAL = 0x90;

        /// <summary>
        /// hid is kept so its serial number can be read. hid_stream is the open stream that every
        /// request and reply goes through, and it stays null until saveUsbHidDevice opens it.
        /// </summary>
        HidDevice hid = null;
        HidStream hid_stream = null;
                
        /// <summary>
        /// Fixes this model's channel and sensor counts and the choices offered for each source,
        /// then allocates every per-channel array from those counts.
        /// </summary>
        public Indicatorv7()
        {

            // Default
            RS485_CHANNELS = 2;
            RS485_OUTPUT_CHANNELS = 3;
            ADC_CHANNELS = 2;
            ONEWIRE_CHANNELS = 3;
            FUEL_SENSORS = 2;
            FUEL_CALTABLE_ROWS = 100;
            TEMP_SENSORS = 3;
            WEIGHT_SENSORS = 0;
            WEIGHT_AXIS = 0;

            AVAILABLE_LANGUAGES = new Languages[] { Languages.EN };

            AVAILABLE_FUEL_SOURCES = new Sources[] {
                Sources.NONE,
                Sources.RS485_1,
                Sources.RS485_2,
            };

            AVAILABLE_TEMP_SOURCES = new Sources[] {
                Sources.NONE,
                Sources.TEMP_ONEWIRE_1,
                Sources.TEMP_ONEWIRE_2,
                Sources.TEMP_ONEWIRE_3,
                Sources.TEMP_RS485_1,
                Sources.TEMP_RS485_2,
                Sources.TEMP_RS485_LEVEL_1,
                Sources.TEMP_RS485_LEVEL_2,
                
            };

            // This model has no weight sensors. The list holds one element with the enum's default
            // value, and sourceWeight below is allocated with length 0.
            AVAILABLE_WEIGHT_SOURCES = new Sources[1];

            AVAILABLE_SAVEMODE_SOURCES = new EnergySaveModes[] {
                EnergySaveModes.NONE,
                EnergySaveModes.MODE_BY_BUTTON,
                EnergySaveModes.MODE_TIMEOUT,
            };


            // These allocations read the counts set above, so the counts must be assigned first.
            // Each array index is one channel or sensor, 0-based, matching the fixed payload
            // offsets the exchange methods use.
            Rs485Address = new byte[RS485_CHANNELS];            
            Rs485Average = new byte[RS485_CHANNELS];            
            AdcKoef = new double[ADC_CHANNELS];            
            AdcAverage = new byte[ADC_CHANNELS];
            sourceFuel = new Sources[FUEL_SENSORS];
            sourceWeight = new Sources[WEIGHT_SENSORS];
            sourceTemp = new Sources[TEMP_SENSORS];
            FuelTankVolume = new uint[FUEL_SENSORS];
            FuelLowAlarm = new uint[FUEL_SENSORS];
            TempLowAlarm = new double[TEMP_SENSORS];
            TempHiAlarm = new double[TEMP_SENSORS];
            DS18B20_ROMS = new string[TEMP_SENSORS];

            FuelCalTable = new FuelCalTable[FUEL_SENSORS];
            WeightCalTable = new WeightCalTable();
            axis_config = new Axis_2();
        }
        /// <summary>
        /// Takes the device as object and casts it, so passing anything but a HidDevice throws
        /// InvalidCastException. The result of TryOpen is not checked here.
        /// </summary>
        public void saveUsbHidDevice(object USBDevice)
        {
            hid = (HidDevice)USBDevice;
            hid.TryOpen(out hid_stream);
        }
        /// <summary>
        /// Returns one snapshot filled by two requests, or null when either request fails for any
        /// reason: CRC, echoed command, status, or an exception from the stream. Callers must test
        /// for null before reading the result.
        /// </summary>
        public override TelemetryBase ReadTelemetry()
        {
            TelemetryBase res = new Telemetry(ADC_CHANNELS, RS485_CHANNELS, ONEWIRE_CHANNELS, TEMP_SENSORS, FUEL_SENSORS, WEIGHT_AXIS);
            try
            {
                // Values are read first, then raw inputs. If the second request fails, the partly
                // filled snapshot is still dropped, because res is set to null.
                ReadTelemetryValues(ref res);
                ReadTelemetryInputs(ref res);
            }

            catch
            {
                res = null;
            }

            return res;


        }



        /// <summary>
        /// Fills the raw input fields of the snapshot from the payload of CMD_GET_TELEMETRY_INPUTS.
        /// Any protocol error throws, and ReadTelemetry turns that into a null result.
        /// </summary>
        void ReadTelemetryInputs(ref TelemetryBase telem)
        {
            byte[] buff = new byte[65];
            buff[1] = CMD_GET_TELEMETRY_INPUTS;
            // The request has no payload, so the CRC covers the command byte followed by zeros.
            buff[64] = Crc8.gen(buff, 1, 63);
            hid_stream.SetFeature(buff, 0, 65);
            // The reply is read into a fresh 64-byte buffer, one byte shorter than the request.
            buff = new byte[64];
            hid_stream.Read(buff, 0, 64);
            // Acceptance takes three checks in this order: CRC result 0, the echoed command, then
            // status byte 1. The first check that fails decides the error.
            byte crc = Crc8.gen(buff, 1, 63);
            if (crc != 0)
            {
                throw new Exception("CRC Error");
            }

            if (buff[1] != CMD_GET_TELEMETRY_INPUTS)
            {
                throw new Exception("CMD Error");
            }

            if (buff[2] != 1)
            {
                throw new Exception("CMD Execute Error");
            }

            // Drops indices 0 to 2, so payload index 0 below is reply index 3 and the payload is
            // 61 bytes long.
            buff = buff.Where((byte val, int idx) => idx > 2).ToArray();
            // Payload layout: two ADC inputs at 0 and 2; RS485 channel 1 value at 4 with its
            // temperature byte at 6; channel 2 value at 7 with its temperature at 9; three 1-Wire
            // readings at 10, 12 and 14; and three 9-byte ROM blocks at 16, 25 and 34.
            telem.AdcInput[0] = BuffToUInt16(ref buff, 0);
            telem.AdcInput[1] = BuffToUInt16(ref buff, 2);            
            telem.Rs485Input[0] = BuffToUInt16(ref buff, 4);
            // The RS485 temperature is one signed byte, so 0xF6 reads as -10.
            telem.Rs485Temp[0] = (sbyte)buff[6];
            telem.Rs485Input[1] = BuffToUInt16(ref buff, 7);
            telem.Rs485Temp[1] = (sbyte)buff[9];
            // Each 1-Wire reading is reinterpreted as signed 16-bit before the division by 10, so
            // 0xFF9C (-100) becomes -10.
            telem.OneWireInput[0] = (short)BuffToUInt16(ref buff, 10) / 10;
            telem.OneWireInput[1] = (short)BuffToUInt16(ref buff, 12) / 10;
            telem.OneWireInput[2] = (short)BuffToUInt16(ref buff, 14) / 10;
            // Each ROM block is 9 bytes and becomes 18 hex digits with the dashes removed; for
            // example, bytes 0A 1B … give "0A1B…". The settings ROMs are 8 bytes, so the two
            // string forms differ in length.
            telem.OneWireROM[0] = BitConverter.ToString(buff, 16, 9).Replace("-", "");
            telem.OneWireROM[1] = BitConverter.ToString(buff, 25, 9).Replace("-", "");
            telem.OneWireROM[2] = BitConverter.ToString(buff, 34, 9).Replace("-", "");

        }

        /// <summary>
        /// Fills the converted measurement fields of the snapshot from CMD_GET_TELEMETRY_VALUES,
        /// using the same request, checks and payload stripping as the input request.
        /// </summary>
        void ReadTelemetryValues(ref TelemetryBase telem)
        {
            byte[] buff = new byte[65];
            buff[1] = CMD_GET_TELEMETRY_VALUES;
            buff[64] = Crc8.gen(buff, 1, 63);            
            hid_stream.SetFeature(buff, 0, 65);            
            buff = new byte[64];            
            hid_stream.Read(buff, 0, 64);            
            byte crc = Crc8.gen(buff, 1, 63);
            if (crc != 0)
            {
                throw new Exception("CRC Error");
            }

            if (buff[1] != CMD_GET_TELEMETRY_VALUES)
            {
                throw new Exception("CMD Error");
            }

            if (buff[2] != 1)
            {
                throw new Exception("CMD Execute Error");
            }

            buff = buff.Where((byte val, int idx) => idx > 2).ToArray();
            // Battery is sent in thousandths, so a raw 3700 becomes 3.7.
            telem.Battery = (double)BuffToUInt16(ref buff, 0) / 1000;            
            // Fuel levels are two unsigned 16-bit values at payload offsets 2 and 4, stored as
            // they arrive.
            telem.Fuel[0] = BuffToUInt16(ref buff, 2);
            telem.Fuel[1] = BuffToUInt16(ref buff, 4);                
            // Temperatures are signed tenths: raw 0x00FA gives 25.0 and raw 0xFF9C (-100) gives
            // -10.0. The double division keeps the fraction, so 253 gives 25.3.
            telem.Temp[0] = (double)((Int16)BuffToUInt16(ref buff, 6)) / 10;
            telem.Temp[1] = (double)((Int16)BuffToUInt16(ref buff, 8)) / 10;
            telem.Temp[2] = (double)((Int16)BuffToUInt16(ref buff, 10)) / 10;
            // Offsets 12 to 16 hold one status byte per fuel sensor and per temperature sensor,
            // and each byte is passed whole to FuelError or TempError.
            telem.FuelError[0] = new FuelError(buff[12]);
            telem.FuelError[1] = new FuelError(buff[13]);          
            telem.TempError[0] = new TempError(buff[14]);
            telem.TempError[1] = new TempError(buff[15]);
            telem.TempError[2] = new TempError(buff[16]);
   
        }


        // Get fuel cal tables
        protected override MonitorResponse DownloadFuelCalTables()
        {
            // Downloads each sensor's table in turn. Any exception, including the one
            // DownloadFuelCalTable throws on a rejected part, becomes a failed response.
            MonitorResponse resp;
            try
            {
                // Fuel caltables
                for (byte i = 0; i < FUEL_SENSORS; i++)
                {
                    // Each table is stored as soon as it is complete, so a failure on the second
                    // sensor leaves the first sensor's new table already in place.
                    FuelCalTable[i] = DownloadFuelCalTable(i);
                }
            

                resp = new MonitorResponse(true);
            }
            catch
            {
                // Unlike the other download methods, this one reports error code 0 rather than a
                // specific code.
                resp = new MonitorResponse(false, 0, "Error get caltable");
            }

            return resp;
        }



        /// <summary>
        /// Builds a table of FUEL_CALTABLE_ROWS (100) rows from 10 parts of 10 rows each.
        /// </summary>
        private FuelCalTable DownloadFuelCalTable(byte ch)
        {

            // The table is built fresh and returned only when whole, so a failed part throws
            // before anything in FuelCalTable is replaced.
            FuelCalTable table = new FuelCalTable(FUEL_CALTABLE_ROWS);
            byte cnt = 0;
            // Part p carries rows 10p to 10p+9. The fixed count of 10 parts with 10 rows each
            // fills exactly the 100 rows that FUEL_CALTABLE_ROWS sets, and changing that constant
            // alone does not change how many rows are read.
            for (byte part = 0; part < 10; part++)
            {
                byte[] buff = DownloadFuelCalTablePart(ch, part);
                if (buff == null) { throw new Exception("Error read fuel caltable"); }
                for (byte i = 0; i < 10; i++)
                {
                    // Each row takes 5 payload bytes: x as 16 bits at 5i, then y as 24 bits
                    // little-endian at 5i+2. For example, y bytes 10 27 00 give 0x002710 = 10000.
                    ushort x = BuffToUInt16(ref buff, 5 * i);
                    uint y = Convert.ToUInt32(buff[5 * i + 2] + (buff[5 * i + 3] << 8) + (buff[5 * i + 4] << 16));
                    table.rows[cnt++] = new Point(x, y);                    
                }
            }
            return table;
        }
   

        /// <summary>
        /// Sends CMD_GET_FUELCAL for one channel and part and returns the 61 payload bytes, or null
        /// when the CRC, echoed command or status check fails. Stream errors are not caught here
        /// and reach DownloadFuelCalTables.
        /// </summary>
        private byte[] DownloadFuelCalTablePart(byte ch, byte part)
        {            
            byte[] buff = new byte[65];
            buff[1] = CMD_GET_FUELCAL; // read flash fuel caltable            
            // The channel is 0-based and sits at index 2; the part number sits at index 3.
            buff[2] = ch;
            buff[3] = part;
            buff[64] = Crc8.gen(buff, 1, 63);            
            hid_stream.SetFeature(buff, 0, 65);            
            buff = new byte[64];            
            hid_stream.Read(buff, 0, 64);
            byte crc = Crc8.gen(buff, 1, 63);
            if (crc != 0)
            {
                return null;             
            }

            if (buff[1] != CMD_GET_FUELCAL)
            {
                return null;             
            }

            if (buff[2] != 1)
            {
                return null;             
            }

            buff = buff.Where((byte val, int idx) => idx > 2).ToArray();            
            return buff;
        }
        /// <summary>
        /// Reads main settings, then alarms, then fuel tables, stopping at the first failure. It
        /// returns the first failed response or the last success, and fields filled by a step that
        /// succeeded stay changed when a later step fails.
        /// </summary>
        public override MonitorResponse DownloadSettings()
        {
            MonitorResponse resp = DownloadMainSettings();
            if (resp.IsSuccess()) resp = DownloadAlarms();
            if (resp.IsSuccess()) resp = DownloadFuelCalTables();            
            return resp;
        }
        /// <summary>
        /// This model has no weight sensors, so there is nothing to fetch and the step always
        /// succeeds.
        /// </summary>
        protected override MonitorResponse DownloadWeightCalTables()
        {
            return new MonitorResponse(true);
        }
        /// <summary>
        /// Reads CMD_GET_SETT and spreads its payload over the source, energy, RS485, ADC, tank,
        /// ROM, address and version fields. Protocol failures return coded responses, and anything
        /// thrown, including stream errors, becomes PARSE_ERROR.
        /// </summary>
        MonitorResponse DownloadMainSettings()
        {
            MonitorResponse resp = null;
            byte[] buff = new byte[65];
            buff[1] = CMD_GET_SETT;
            buff[64] = Crc8.gen(buff, 1, 63);
            try
            {
                hid_stream.SetFeature(buff, 0, 65);                
                buff = new byte[64];                
                hid_stream.Read(buff, 0, 64);                
                byte crc = Crc8.gen(buff, 1, 63);
                if (crc != 0)
                {
                    // Each check has its own MonitorResponse code, so callers can tell a corrupt
                    // reply from a wrong echo or a refused command.
                    resp = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error");
                    return resp;
                }

                if (buff[1] != CMD_GET_SETT)
                {                    
                    resp = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error");
                    return resp;
                }

                if (buff[2] != 1)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error");
                    return resp;
                }

                // After stripping, the offsets below equal the cmd offsets in UploadMainSettings,
                // which keeps the two layouts aligned.
                buff = buff.Where((byte val, int idx) => idx > 2).ToArray();
                // Source bytes are cast straight to Sources with no range check, so an unknown
                // code is kept as an unnamed enum value.
                sourceFuel[0] = (Sources) (buff[0]);            
                sourceFuel[1] = (Sources) (buff[1]);            
                sourceTemp[0] = (Sources) (buff[2]);
                sourceTemp[1] = (Sources) (buff[3]);
                sourceTemp[2] = (Sources) (buff[4]);
                EnergySaveMode = (EnergySaveModes)buff[5];
                // Timeouts and the ADC delay travel in units of 10: a byte of 6 means 60, and 255
                // gives the maximum of 2550.
                EnergySavingTimeout = (ushort)(buff[6] * 10);                
                // Byte 7 is a flag byte: bit 0 is Rs485Active and bit 1 is FuelDiffMode, so 0x03
                // sets both and 0x02 sets only the second.
                Rs485Active = Convert.ToBoolean((0x01 & buff[7]));                
                FuelDiffMode = Convert.ToBoolean((0x01 & (buff[7] >> 1)));
                Rs485Address[0] = buff[8];
                Rs485Address[1] = buff[9];
                Rs485Average[0] = buff[10];
                Rs485Average[1] = buff[11];
                Rs485Timeout = (ushort)(buff[12] * 10);
                AdcAverage[0] = buff[13];
                AdcAverage[1] = buff[14];
                AdcDelay = (ushort)(buff[15] * 10);                
                // ADC coefficients are thousandths, so raw 1250 gives 1.25.
                AdcKoef[0] = (double)BuffToUInt16(ref buff, 16) / 1000;
                AdcKoef[1] = (double)BuffToUInt16(ref buff, 18) / 1000;
                FuelTankVolume[0] = BuffToUInt16(ref buff, 20);
                FuelTankVolume[1] = BuffToUInt16(ref buff, 22);
                // Each ROM is 8 bytes followed by one gap byte that is not read, so the blocks
                // start 9 apart at 24, 33 and 42, and each gives a 16-digit hex string.
                DS18B20_ROMS[0] = BitConverter.ToString(buff, 24, 8).Replace("-", "");
                DS18B20_ROMS[1] = BitConverter.ToString(buff, 33, 8).Replace("-", "");
                DS18B20_ROMS[2] = BitConverter.ToString(buff, 42, 8).Replace("-", "");                
                // Bytes 51 to 56 hold the address, Brightless, and the hardware and firmware
                // major/minor pairs.
                MonitorAddress = buff[51];
                Brightless = buff[52];                
                // Versions are joined as major.minor text, so bytes 2 and 5 give "2.5".
                HardwareVersion = Convert.ToString((buff[53])) + "." + Convert.ToString((buff[54]));
                FirmwareVersion = Convert.ToString((buff[55])) + "." + Convert.ToString((buff[56]));
                // The serial number comes from the HidDevice itself, not from the payload.
                SerialNumber = hid.SerialNumber;
                                
    

                resp = new MonitorResponse(true);
            }
            catch
            {
                // Every exception lands here, whether from the stream, a null stream or the
                // parsing above, and all of them become PARSE_ERROR.
                resp = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error");              
                return resp;
            }

            return resp;
        }
        /// <summary>
        /// Reads CMD_GET_ALARMS into the fuel low limits and the temperature high and low limits,
        /// with the same checks and error codes as DownloadMainSettings.
        /// </summary>
        MonitorResponse DownloadAlarms()
        {
            MonitorResponse resp = null;
            byte[] buff = new byte[65];
            buff[1] = CMD_GET_ALARMS;
            buff[64] = Crc8.gen(buff, 1, 63);
            try
            {
                hid_stream.SetFeature(buff, 0, 65);                
                buff = new byte[64];            
                hid_stream.Read(buff, 0, 64);                
                byte crc = Crc8.gen(buff, 1, 63);
                if (crc != 0)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error");
                    return resp;
                }

                if (buff[1] != CMD_GET_ALARMS)
                {                    
                    resp = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error");
                    return resp;
                }

                if (buff[2] != 1)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error");
                    return resp;
                }

                buff = buff.Where((byte val, int idx) => idx > 2).ToArray();
                // Payload layout: fuel low limits at 0 and 2 as unsigned 16-bit values, then three
                // high temperatures at 4, 6 and 8, and three low temperatures at 10, 12 and 14.
                FuelLowAlarm[0] = BuffToUInt16(ref buff, 0);
                FuelLowAlarm[1] = BuffToUInt16(ref buff, 2);
                // Temperature limits are signed tenths: raw 0xFF38 (-200) gives -20.0, and 255
                // gives 25.5.
                TempHiAlarm[0] = (short)BuffToUInt16(ref buff, 4) / 10.0;
                TempHiAlarm[1] = (short)BuffToUInt16(ref buff, 6) / 10.0;
                TempHiAlarm[2] = (short)BuffToUInt16(ref buff, 8) / 10.0;
                TempLowAlarm[0] = (short)BuffToUInt16(ref buff, 10) / 10.0;
                TempLowAlarm[1] = (short)BuffToUInt16(ref buff, 12) / 10.0;
                TempLowAlarm[2] = (short)BuffToUInt16(ref buff, 14) / 10.0;

                resp = new MonitorResponse(true);
            }
            catch
            {
                resp = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error");              
                return resp;
            }
            return resp;
        }

        #region Upload settings to device

        /// <summary>
        /// Writes fuel tables first, then alarms, then main settings, stopping at the first
        /// failure. Steps already completed are not undone.
        /// </summary>
        public override MonitorResponse UploadSettings()
        {
            MonitorResponse resp;
            resp = UploadFuelCalTables();
            if (resp.IsSuccess()) resp = UploadAlarms();
            if (resp.IsSuccess()) resp = UploadMainSettings();
            return resp;
        }

        /// <summary>
        /// Builds the CMD_SET_SETT payload from the current fields at the offsets
        /// DownloadMainSettings reads, sends it, and checks the echo and status. Payload bytes
        /// after 51 stay zero, so Brightless and the version fields are not sent.
        /// </summary>
        MonitorResponse UploadMainSettings()
        {
            MonitorResponse resp = null;
            byte[] buff = new byte[65];
            
            buff[1] = CMD_SET_SETT;
            // Now its time to assign config values in the buffer
            byte[] cmd = new byte[63];
            cmd[0] = (byte)sourceFuel[0];
            cmd[1] = (byte)sourceFuel[1];
            cmd[2] = (byte)sourceTemp[0];
            cmd[3] = (byte)sourceTemp[1];
            cmd[4] = (byte)sourceTemp[2];
            cmd[5] = (byte)EnergySaveMode;
            // Dividing by 10 truncates, so a timeout of 25 goes out as 2 and comes back as 20.
            // Values above 2550 do not fit in one byte.
            cmd[6] = (byte)(EnergySavingTimeout / 10);
            // Packs the two flags back into byte 7, so Rs485Active true with FuelDiffMode false
            // gives 0x01.
            cmd[7] = (byte)(Convert.ToUInt16(Rs485Active) | (Convert.ToUInt16(FuelDiffMode) << 1));
            cmd[8] = Rs485Address[0];
            cmd[9] = Rs485Address[1];
            cmd[10] = Rs485Average[0];
            cmd[11] = Rs485Average[1];
            cmd[12] = (byte)(Rs485Timeout / 10);
            cmd[13] = AdcAverage[0];
            cmd[14] = AdcAverage[1];
            cmd[15] = (byte)(AdcDelay / 10);
            // Coefficients go out in thousandths, truncated, so 1.2345 becomes 1234. Only values
            // up to 65.535 fit in 16 bits.
            UInt16ToBuff(ref cmd, 16, (UInt16)(AdcKoef[0] * 1000));
            UInt16ToBuff(ref cmd, 18, (UInt16)(AdcKoef[1] * 1000));
            // The tank volume is held as uint but sent as 16 bits. The cast keeps the low 16 bits,
            // so 70000 goes out as 4464.
            UInt16ToBuff(ref cmd, 20, (UInt16)FuelTankVolume[0]);
            UInt16ToBuff(ref cmd, 22, (UInt16)FuelTankVolume[1]);
            // Each ROM string is converted to bytes two hex digits at a time, and its first 8
            // bytes are copied. A string shorter than 16 digits, of odd length or with non-hex
            // text throws here, before the try block, so the exception leaves the method instead
            // of becoming a failed response.
            Array.Copy(StringToByteArray(DS18B20_ROMS[0]), 0, cmd, 24, 8);
            // Gap bytes between ROM blocks are written as 0, so the blocks land at 24, 33 and 42
            // as they do on download.
            cmd[32] = 0x00;
            Array.Copy(StringToByteArray(DS18B20_ROMS[1]), 0, cmd, 33, 8);
            cmd[41] = 0x00;
            Array.Copy(StringToByteArray(DS18B20_ROMS[2]), 0, cmd, 42, 8);
            cmd[50] = 0x00;
            cmd[51] = MonitorAddress;
                        
            // cmd fills request indices 2 to 64. Its last byte lands on index 64 and is
            // overwritten by the CRC, so only cmd[0] to cmd[61] reach the device.
            Array.Copy(cmd, 0, buff, 2, cmd.Length);         
            buff[64] = Crc8.gen(buff, 1, 63);

            try 
            {
                // Both timeouts are 2000 ms, and they stay set on the shared stream for every
                // later exchange because nothing resets them.
                hid_stream.WriteTimeout = 2000;
                hid_stream.SetFeature(buff, 0, 65);                
                buff = new byte[64];            
                hid_stream.ReadTimeout = 2000;
                hid_stream.Read(buff, 0, 64);                
                byte crc = Crc8.gen(buff, 1, 63);
                if (crc != 0)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error UploadMainSettings");
                    return resp;
                }

                if (buff[1] != CMD_SET_SETT)
                {                    
                    resp = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error UploadMainSettings");
                    return resp;
                }

                if (buff[2] != 1)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error UploadMainSettings");
                    return resp;
                }

                resp = new MonitorResponse(true);

            }
            catch
            {
                resp = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error UploadMainSettings");              
                return resp;
            }

            return resp;
        }

        /// <summary>
        /// Converts hex text two characters at a time, so "0A1B" gives {0x0A, 0x1B}. An odd length
        /// makes the final Substring throw, and a non-hex pair makes Convert.ToByte throw.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// Builds the CMD_SET_ALARMS payload at the offsets DownloadAlarms reads and sends it. Any
        /// exception during sending becomes PARSE_ERROR.
        /// </summary>
        MonitorResponse UploadAlarms()
        {
            MonitorResponse resp = null;
            byte[] buff = new byte[65];
            
            buff[1] = CMD_SET_ALARMS;
            // Now its time to assign config values in the buffer
            byte[] cmd = new byte[63];
            // Fuel limits are held as uint and sent as their low 16 bits, so only values from 0 to
            // 65535 come back unchanged.
            UInt16ToBuff(ref cmd, 0, (UInt16)FuelLowAlarm[0]);
            UInt16ToBuff(ref cmd, 2, (UInt16)FuelLowAlarm[1]);
            // Temperatures are sent as tenths and the cast truncates, so 25.57 goes out as 255.
            // The signed cast first turns negative values into their two's-complement form, which
            // the download reads back as signed.
            UInt16ToBuff(ref cmd, 4, (UInt16)(Int16)(10 * TempHiAlarm[0]));
            UInt16ToBuff(ref cmd, 6, (UInt16)(Int16)(10 * TempHiAlarm[1]));
            UInt16ToBuff(ref cmd, 8, (UInt16)(Int16)(10 * TempHiAlarm[2]));
            UInt16ToBuff(ref cmd, 10, (UInt16)(Int16)(10 * TempLowAlarm[0]));
            UInt16ToBuff(ref cmd, 12, (UInt16)(Int16)(10 * TempLowAlarm[1]));
            UInt16ToBuff(ref cmd, 14, (UInt16)(Int16)(10 * TempLowAlarm[2]));
                        
            Array.Copy(cmd, 0, buff, 2, cmd.Length);         
            buff[64] = Crc8.gen(buff, 1, 63);
            try
            {
                hid_stream.SetFeature(buff, 0, 65);                
                buff = new byte[64];            
                hid_stream.Read(buff, 0, 64);                
                byte crc = Crc8.gen(buff, 1, 63);
                if (crc != 0)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error UploadAlarms");
                    return resp;
                }

                if (buff[1] != CMD_SET_ALARMS)
                {                    
                    resp = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error UploadAlarms");
                    return resp;
                }

                if (buff[2] != 1)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error UploadAlarms");
                    return resp;
                }

                resp = new MonitorResponse(true);

            }
            catch
            {
                resp = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error UploadAlarms");              
                return resp;
            }
            return resp;
        }


        /// <summary>
        /// Sends all 10 parts of every fuel table, channel by channel, and returns the first
        /// failure. Parts sent before a failure are not undone.
        /// </summary>
        protected MonitorResponse UploadFuelCalTables()
        {
            // Starts as a failure, so with FUEL_SENSORS at 0 the method reports failure without
            // sending anything.
            MonitorResponse resp = new MonitorResponse(false);

            for (byte ch = 0; ch < FUEL_SENSORS; ch++)
            {
                for (byte part = 0; part < 10; part++)
                {
                    resp = UploadFuelCalTablePart(ch, part);
                    if (!resp.IsSuccess()) return resp;
                }
            }

            return resp;
        }

        /// <summary>
        /// Encodes rows 10·part to 10·part+9 of one channel's table into a CMD_SET_FUELCAL request
        /// and checks the reply. Any exception, including a null table, a short rows array or a
        /// stream error, becomes PARSE_ERROR.
        /// </summary>
        protected MonitorResponse UploadFuelCalTablePart(byte ch, byte part)
        {
            MonitorResponse resp;
            try
            {
                byte[] buff = new byte[65];
                int j = 1;
                // Header: command at index 1, channel at 2, part at 3. Rows start at index 4, one
                // byte later than in the download payload, and 10 rows of 5 bytes end at index 53.
                buff[j++] = CMD_SET_FUELCAL;
                buff[j++] = ch;
                buff[j++] = part;
                for (int i = 10 * part; i < (10 * (part + 1)); i++)
                {
                    // A missing row is sent as five zero bytes, the same bytes as a row of (0, 0).
                    if (FuelCalTable[ch].rows[i] != null)
                    {
                        // Row bytes are x low then high, then y low, middle and high, matching
                        // what DownloadFuelCalTable reads. Only 24 bits of y are sent, so y =
                        // 10000 goes out as 10 27 00, and anything above 16777215 loses its top
                        // byte.
                        buff[j++] = (byte)(FuelCalTable[ch].rows[i].x & 0xFF);
                        buff[j++] = (byte)((FuelCalTable[ch].rows[i].x & 0xFF00) >> 8);
                        buff[j++] = (byte)(FuelCalTable[ch].rows[i].y & 0xFF);
                        buff[j++] = (byte)((FuelCalTable[ch].rows[i].y & 0xFF00) >> 8);
                        buff[j++] = (byte)((FuelCalTable[ch].rows[i].y & 0xFF0000) >> 16);
                    }
                    else
                    {
                        buff[j++] = 0x00;
                        buff[j++] = 0x00;
                        buff[j++] = 0x00;
                        buff[j++] = 0x00;
                        buff[j++] = 0x00;
                    }
                }

                buff[64] = Crc8.gen(buff, 1, 63);                
                hid_stream.SetFeature(buff, 0, 65);                
                buff = new byte[64];                
                hid_stream.Read(buff, 0, 64);                
                byte crc = Crc8.gen(buff, 1, 63);
                if (crc != 0)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error UploadFuelCalTablePart");
                    return resp;
                }

                if (buff[1] != CMD_SET_FUELCAL)
                {                    
                    resp = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error UploadFuelCalTablePart");
                    return resp;
                }

                if (buff[2] != 1)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error UploadFuelCalTablePart");
                    return resp;
                }

                resp = new MonitorResponse(true);
            }
            catch (Exception)
            {

                resp = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error UploadFuelCalTablePart");              
                return resp;
            }

            return resp;
        }

        /// <summary>
        /// This model has no weight sensors, so the upload has nothing to send and always succeeds.
        /// </summary>
        protected MonitorResponse UploadWeightCalTables()
        {
            return new MonitorResponse(true);
        }

        /// <summary>
        /// Writes a new serial number to the device with CMD_SET_SERIAL and checks the echo and
        /// status.
        /// </summary>
        public override MonitorResponse SetSerialNumber(string sn)
        {
            // The field changes before the request is sent and is not restored when the request
            // fails.
            SerialNumber = sn;
            MonitorResponse resp;

            byte[] buff = new byte[65];
            buff[1] = CMD_SET_SERIAL;
            strToByteArray(ref buff, SerialNumber, 2, 16);            
            buff[64] = Crc8.gen(buff, 1, 63);
            try 
            {
                hid_stream.SetFeature(buff, 0, 65);                
                buff = new byte[64];            
                // Only the read timeout is set here (2000 ms), and it stays on the shared stream
                // afterwards.
                hid_stream.ReadTimeout = 2000;
                hid_stream.Read(buff, 0, 64);                
                byte crc = Crc8.gen(buff, 1, 63);
                if (crc != 0)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error SetSerialNumber");
                    return resp;
                }

                if (buff[1] != CMD_SET_SERIAL)
                {                    
                    resp = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error SetSerialNumber");
                    return resp;
                }

                if (buff[2] != 1)
                {
                    resp = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error SetSerialNumber");
                    return resp;
                }

                resp = new MonitorResponse(true);

            }
            catch
            {
                resp = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error SetSerialNumber");              
                return resp;
            }

            return resp;
        }
        #endregion

        #region Load and Save settings

        /// <summary>
        /// The filter uses the .fli-7 extension, as LoadDefault's default.fli-7 does.
        /// </summary>
        public override string GetSettingsFileFilter()
        {
            return "Monitor settings (*.fli-7)|*.fli-7";
        }
        /// <summary>
        /// Save file format XML 
        /// </summary>
        public override bool Save(string FileName)
        {
            // Writes the settings as one XML element with nested Sources, RS485, ADC, FUEL and
            // TEMP sections. Load reads the same element and attribute names, so the two must
            // change together.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement elSett = xmlDoc.CreateElement("melmetix-indicator-7");
            // The energy save mode is written as its number and the sources as enum names, which
            // is what Convert.ToByte and Enum.TryParse in Load expect.
            elSett.SetAttribute("EnergySaving", ((byte)EnergySaveMode).ToString());
            elSett.SetAttribute("EnergySavingTimeout", EnergySavingTimeout.ToString());
            elSett.SetAttribute("Brightless", Brightless.ToString());
            elSett.SetAttribute("Address", MonitorAddress.ToString());
            elSett.SetAttribute("FuelDiffMode", FuelDiffMode.ToString());
            XmlElement elSources = xmlDoc.CreateElement("Sources");
            elSources.SetAttribute("FUEL1", sourceFuel[0].ToString());
            elSources.SetAttribute("FUEL2", sourceFuel[1].ToString());
            elSources.SetAttribute("TEMP1", sourceTemp[0].ToString());
            elSources.SetAttribute("TEMP2", sourceTemp[1].ToString());
            elSources.SetAttribute("TEMP3", sourceTemp[2].ToString());
            elSett.AppendChild(elSources);
            XmlElement elRS485 = xmlDoc.CreateElement("RS485");
            elRS485.SetAttribute("Rs485Timeout", Rs485Timeout.ToString());
            elRS485.SetAttribute("Rs485Active", Rs485Active.ToString());
            for (byte i = 0; i < RS485_CHANNELS; i++)
            {
                XmlElement channel = xmlDoc.CreateElement("channel");
                // Channel, tank, point and sensor indices are written 1-based, and Load subtracts
                // 1 to get the array slot.
                channel.SetAttribute("Index", (i + 1).ToString());
                channel.SetAttribute("Average", Rs485Average[i].ToString());
                channel.SetAttribute("Address", Rs485Address[i].ToString());
                elRS485.AppendChild(channel);
            }
            elSett.AppendChild(elRS485);
            XmlElement elADC = xmlDoc.CreateElement("ADC");
           
            elADC.SetAttribute("AdcDelay", AdcDelay.ToString());
            for (byte i = 0; i < ADC_CHANNELS; i++)
            {
                XmlElement channel = xmlDoc.CreateElement("channel");
                channel.SetAttribute("Index", (i + 1).ToString());
                channel.SetAttribute("Average", AdcAverage[i].ToString());
                // Doubles use the current culture's text form both here and in Load, so the
                // decimal separator in the file follows the machine's settings.
                channel.SetAttribute("Koef", AdcKoef[i].ToString());
                elADC.AppendChild(channel);
            }
            elSett.AppendChild(elADC);
            XmlElement elFUEL = xmlDoc.CreateElement("FUEL");
            for (byte g = 0; g < FUEL_SENSORS; g++)
            {
                XmlElement tank = xmlDoc.CreateElement("tank");
                tank.SetAttribute("Index", (g + 1).ToString());
                tank.SetAttribute("Volume", FuelTankVolume[g].ToString());
                tank.SetAttribute("AlarmLow", FuelLowAlarm[g].ToString());

                XmlElement el = xmlDoc.CreateElement("CalTable");
                // Every row of each table is written, including rows still at (0, 0). A null row
                // or table throws here, outside the try, instead of making Save return false.
                for (int r = 0; r < FuelCalTable[g].rows.Length; r++)
                {
                    XmlElement point = xmlDoc.CreateElement("point");
                    point.SetAttribute("Index", (r + 1).ToString());
                    point.SetAttribute("x", FuelCalTable[g].rows[r].x.ToString());
                    point.SetAttribute("y", FuelCalTable[g].rows[r].y.ToString());
                    el.AppendChild(point);
                }
                tank.AppendChild(el);
                elFUEL.AppendChild(tank);
            }
            elSett.AppendChild(elFUEL);
            XmlElement elTEMP = xmlDoc.CreateElement("TEMP");
            for (byte i = 0; i < TEMP_SENSORS; i++)
            {
                XmlElement temp = xmlDoc.CreateElement("temp");
                temp.SetAttribute("Index", (i + 1).ToString());
                temp.SetAttribute("TempHiAlarm", TempHiAlarm[i].ToString());
                temp.SetAttribute("TempLowAlarm", TempLowAlarm[i].ToString());
                temp.SetAttribute("TempRom", DS18B20_ROMS[i]);
                
                elTEMP.AppendChild(temp);
            }
            elSett.AppendChild(elTEMP);
           
            // Only attaching the root and writing the file are guarded, so a file that cannot be
            // written gives false.
            try
            {
                xmlDoc.AppendChild(elSett);
                xmlDoc.Save(FileName);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Load default.fli-7
        /// </summary>
        /// <returns></returns>
        public override bool LoadDefault()
        {
            // The default file sits beside the executable.
            string default_file_name = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "/default.fli-7";
            // Setup default settings
            MonitorAddress = 10;
            Language = Languages.EN;
            EnergySavingTimeout = 20;
            
            sourceFuel[0] = Sources.RS485_1;
            sourceFuel[1] = Sources.NONE;            
            sourceTemp[0] = Sources.TEMP_RS485_1;
            sourceTemp[1] = Sources.NONE;            
            // ROMs default to 16 zero digits, the length UploadMainSettings needs to copy 8 bytes.
            for (int i = 0; i < TEMP_SENSORS; i++)
            {
                DS18B20_ROMS[i] = "0000000000000000";
            }
            for (int i = 0; i < RS485_CHANNELS; i++)
            {
                // The two RS485 channels get addresses 1 and 2 and an averaging of 5.
                Rs485Address[i] = (byte)(i + 1);
                Rs485Average[i] = 5;
            }

            AdcDelay = 20;
            for (int i = 0; i < ADC_CHANNELS; i++)
            {
                // ADC channels default to averaging 5 and coefficient 1.0, which uploads as 1000.
                AdcAverage[i] = 5;
                AdcKoef[i] = 1.0;                
            }
            for (int i = 0; i < FUEL_SENSORS; i++)
            {
                FuelCalTable[i] = new FuelCalTable(FUEL_CALTABLE_ROWS);
                // A two-point table maps 0 to 0 and 4096 to 4096; the remaining rows stay at 0, 0
                // from the table's constructor.
                FuelCalTable[i].rows[0] = new Point(0, 0);      //default
                FuelCalTable[i].rows[1] = new Point(4096,4096);  //default
            }

            // Override default settings with default settings file; a broken one fails the call
            if (System.IO.File.Exists(default_file_name))
            {
                return Load(default_file_name);
            }

            return true;
        }
        /// <summary>
        /// Reads a file written by Save into the fields and returns false on any exception. Fields
        /// are assigned as each one is read, so a failure partway leaves the earlier ones changed.
        /// </summary>
        public override bool Load(string FileName)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the document loads without fetching external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(FileName);
                // Takes the first element with the root name. If there is none, the next line
                // throws and Load returns false.
                XmlNode elSett = xmlDoc.GetElementsByTagName("melmetix-indicator-7").Item(0);

                EnergySaveMode = (EnergySaveModes)Convert.ToByte(elSett.Attributes.GetNamedItem("EnergySaving").Value);
                EnergySavingTimeout = Convert.ToUInt16(elSett.Attributes.GetNamedItem("EnergySavingTimeout").Value);
                Brightless = Convert.ToByte(elSett.Attributes.GetNamedItem("Brightless").Value);
                // Address is optional, and when it is absent MonitorAddress keeps its current
                // value. The other root attributes are required.
                if (elSett.Attributes.GetNamedItem("Address") != null)
                {
                    MonitorAddress = Convert.ToByte(elSett.Attributes.GetNamedItem("Address").Value);
                }
                FuelDiffMode = Convert.ToBoolean(elSett.Attributes.GetNamedItem("FuelDiffMode").Value);

                XmlNode elSources = xmlDoc.GetElementsByTagName("Sources").Item(0);
                // Enum.TryParse sets the source to the enum's default when the name is unknown,
                // and its result is not checked, so an unknown name does not fail the load.
                Enum.TryParse(elSources.Attributes.GetNamedItem("FUEL1").Value, out sourceFuel[0]);
                Enum.TryParse(elSources.Attributes.GetNamedItem("FUEL2").Value, out sourceFuel[1]);
                Enum.TryParse(elSources.Attributes.GetNamedItem("TEMP1").Value, out sourceTemp[0]);
                Enum.TryParse(elSources.Attributes.GetNamedItem("TEMP2").Value, out sourceTemp[1]);
                Enum.TryParse(elSources.Attributes.GetNamedItem("TEMP3").Value, out sourceTemp[2]);                

                XmlNode elRS485 = xmlDoc.GetElementsByTagName("RS485").Item(0);
                Rs485Timeout = Convert.ToUInt16(elRS485.Attributes.GetNamedItem("Rs485Timeout").Value);
                Rs485Active = Convert.ToBoolean(elRS485.Attributes.GetNamedItem("Rs485Active").Value);
                // Each child must be an element, so an XML comment among them makes the cast
                // throw. An Index outside 1 to the channel count also throws.
                System.Collections.IEnumerator ienum = elRS485.ChildNodes.GetEnumerator();
                while (ienum.MoveNext())
                {
                    XmlElement el = (XmlElement)ienum.Current;
                    int idx = Convert.ToInt16(el.Attributes.GetNamedItem("Index").Value) - 1;
                    Rs485Average[idx] = Convert.ToByte(el.Attributes.GetNamedItem("Average").Value);
                    Rs485Address[idx] = Convert.ToByte(el.Attributes.GetNamedItem("Address").Value);
                }


                XmlNode elADC = xmlDoc.GetElementsByTagName("ADC").Item(0);
                AdcDelay = Convert.ToUInt16(elADC.Attributes.GetNamedItem("AdcDelay").Value);
                ienum = elADC.ChildNodes.GetEnumerator();
                while (ienum.MoveNext())
                {
                    XmlElement el = (XmlElement)ienum.Current;
                    int idx = Convert.ToInt16(el.Attributes.GetNamedItem("Index").Value) - 1;
                    AdcAverage[idx] = Convert.ToByte(el.Attributes.GetNamedItem("Average").Value);
                    AdcKoef[idx] = Convert.ToDouble(el.Attributes.GetNamedItem("Koef").Value);
                }

                XmlNode elFUEL = xmlDoc.GetElementsByTagName("FUEL").Item(0);
                ienum = elFUEL.ChildNodes.GetEnumerator();
                while (ienum.MoveNext())
                {
                    XmlElement el = (XmlElement)ienum.Current;
                    int idx = Convert.ToInt16(el.Attributes.GetNamedItem("Index").Value) - 1;
                    FuelTankVolume[idx] = Convert.ToUInt32(el.Attributes.GetNamedItem("Volume").Value);
                    FuelLowAlarm[idx] = Convert.ToUInt32(el.Attributes.GetNamedItem("AlarmLow").Value);
                    // The first child of each tank is taken as its CalTable. Each point's 1-based
                    // Index picks its row, and rows the file leaves out keep a new table's values.
                    System.Collections.IEnumerator epoint = el.FirstChild.ChildNodes.GetEnumerator();
                    FuelCalTable tableFUEL = new FuelCalTable(FUEL_CALTABLE_ROWS);
                    while (epoint.MoveNext())
                    {
                        XmlElement point = (XmlElement)epoint.Current;
                        int row = Convert.ToInt16(point.Attributes.GetNamedItem("Index").Value) - 1;
                        ushort x = Convert.ToUInt16(point.Attributes.GetNamedItem("x").Value);
                        uint y = Convert.ToUInt32(point.Attributes.GetNamedItem("y").Value);
                        tableFUEL.rows[row] = new Point(x, y);
                    }
                    // The table is replaced whole, so points from an earlier table never survive a
                    // load.
                    FuelCalTable[idx] = tableFUEL;
                }

                XmlNode elTEMP = xmlDoc.GetElementsByTagName("TEMP").Item(0);

                ienum = elTEMP.ChildNodes.GetEnumerator();
                while (ienum.MoveNext())
                {
                    XmlElement temp = (XmlElement)ienum.Current;
                    int idx = Convert.ToInt16(temp.Attributes.GetNamedItem("Index").Value) - 1;
                    TempHiAlarm[idx] = Convert.ToDouble(temp.Attributes.GetNamedItem("TempHiAlarm").Value);
                    TempLowAlarm[idx] = Convert.ToDouble(temp.Attributes.GetNamedItem("TempLowAlarm").Value);
                    // TempRom is optional; without it the ROM becomes 16 zeros, the same default
                    // LoadDefault sets.
                    if (temp.HasAttribute("TempRom"))
                    {
                        DS18B20_ROMS[idx] = temp.Attributes.GetNamedItem("TempRom").Value;
                    }
                    else
                    {
                        DS18B20_ROMS[idx] = "0000000000000000";
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        #endregion

        /// <summary>
        /// Reports the hardware and firmware versions, which DownloadMainSettings fills in.
        /// </summary>
        public override string ToString()
        {
            return "Melmetix FLI (HW " + HardwareVersion + ", FW " + FirmwareVersion + ")";
        }

        #region FirmwareUpdate
        /// <summary>
        /// The name returned matches the hex file name that program() flashes.
        /// </summary>
        public static string getCodeName()
        {
            return "melmetix_fli_v7";
        }
        public override string getCode()
        {
            return getCodeName();
        }
        /// <summary>
        /// Runs the external programmer tool, hidden, from the executable's directory three times:
        /// erase, flash, then launch. Each step must exit with 0 before the next one starts, and a
        /// nonzero code returns false at once. If the tool cannot be started, Process.Start throws
        /// and the exception leaves this method.
        /// </summary>
        public static bool program()
        {
            using (Process p = new Process())
            {
                p.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                p.StartInfo.FileName = "dfu-programmer.exe";
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                // The same Process object is reused for every step, with only Arguments changed
                // between them.
                p.StartInfo.Arguments = "atxmega32a4u erase --force";
                p.Start();
                p.WaitForExit();
                if (p.ExitCode != 0) return false;
                // The hex file is found relative to the working directory set above.
                p.StartInfo.Arguments = "atxmega32a4u flash --suppress-bootloader-mem melmetix_fli_v7.hex";
                p.Start();
                p.WaitForExit();
                if (p.ExitCode != 0) return false;
                // A failure at this last step still returns false, even after erase and flash have
                // succeeded.
                p.StartInfo.Arguments = "atxmega32a4u launch";
                p.Start();
                p.WaitForExit();
                if (p.ExitCode != 0) return false;
            }

            return true;
        }
        #endregion        

    }

}
