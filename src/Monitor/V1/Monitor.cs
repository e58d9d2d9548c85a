/*
 * Talks to a USB HID monitor through fixed-size feature-report exchanges, and keeps the monitor's
 * settings in arrays that the constructor sizes from the channel counts. Each exchange builds a
 * 0x41-byte request with the command in byte 1 and a CRC8 in byte 0x40, sends it with SetFeature,
 * and reads a 0x40-byte reply. A reply is accepted only when the checksum call over it gives zero,
 * byte 1 echoes the command and byte 2 is 0x01; after that its first three bytes are dropped, so
 * the parsing offsets start at zero. saveUsbHidDevice must run before any exchange, because every
 * exchange uses the stream it opens. Downloads fill the fields from the device and uploads send
 * the same fields back with the same scaling, while Save, Load and LoadDefault move those fields
 * to and from an XML file without touching the device.
 */
using HidSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
namespace privirex.Monitor.V1
{
    public class Monitor : MonitorBase
    {
        /// <summary>
        /// HID Commands
        /// </summary>
        private const byte CMD_GET_FUELCAL = 0x01;
        /// <summary>
        /// GET and SET codes for the same data differ by 0x10. Every reply must echo the code it
        /// answers in byte 1, and each exchange below checks that echo.
        /// </summary>
        private const byte CMD_SET_FUELCAL = 0x11;
        private const byte CMD_GET_WEIGHTCAL = 0x02;
        private const byte CMD_SET_WEIGHTCAL = 0x12;
        private const byte CMD_GET_ALARMS = 0x03;
        private const byte CMD_SET_ALARMS = 0x13;
        private const byte CMD_GET_SETT = 0x20;
        private const byte CMD_SET_SETT = 0x30;
        private const byte CMD_GET_TELEMETRY_VALUES = 0x40;
        private const byte CMD_GET_TELEMETRY_INPUTS = 0x41;
        private const byte CMD_SET_SERIAL = 0x90;

        /// <summary>
        /// Kept after opening so that DownloadMainSettings can read the device's SerialNumber from
        /// it.
        /// </summary>
        private HidDevice hid;
        /// <summary>
        /// The stream for every SetFeature request and reply Read in this class, opened by
        /// saveUsbHidDevice.
        /// </summary>
        private HidStream hid_stream;

        /// <summary>
        /// Fixes the channel counts for this hardware and sizes every per-channel array from them.
        /// The fixed wire offsets used below assume exactly these counts: 6 RS485, 4 ADC, 4 fuel, 2
        /// temperature and 2 weight sensors, and 6 axes. Changing a count here without changing the
        /// offsets would misalign the packets.
        /// </summary>
        public Monitor()
        {
            RS485_CHANNELS = 6;
            RS485_OUTPUT_CHANNELS = 6;
            ADC_CHANNELS = 4;
            ONEWIRE_CHANNELS = 2;
            FUEL_SENSORS = 4;
            TEMP_SENSORS = 2;
            WEIGHT_SENSORS = 2;
            WEIGHT_AXIS = 6;
            // These lists only define which choices are offered. The decoders below cast raw bytes
            // straight to Sources and Languages without checking them against these lists.
            AVAILABLE_LANGUAGES = new Languages[] { Languages.EN, Languages.RU };
            AVAILABLE_FUEL_SOURCES = new Sources[] { Sources.NONE, Sources.AN1, Sources.AN2, Sources.AN3, Sources.AN4, Sources.FREQ1, Sources.FREQ2, Sources.RS485_1, Sources.RS485_2, Sources.RS485_3, Sources.RS485_4, Sources.RS485_5, Sources.RS485_6 };
            AVAILABLE_TEMP_SOURCES = new Sources[] { Sources.NONE, Sources.TEMP_ONEWIRE_1, Sources.TEMP_ONEWIRE_2, Sources.TEMP_RS485_1, Sources.TEMP_RS485_2, Sources.TEMP_RS485_3, Sources.TEMP_RS485_4 };
            AVAILABLE_WEIGHT_SOURCES = new Sources[] { Sources.NONE, Sources.AN1, Sources.AN2, Sources.AN3, Sources.AN4, Sources.RS485_1, Sources.RS485_2, Sources.RS485_3, Sources.RS485_4, Sources.RS485_5, Sources.RS485_6 };
            AVAILABLE_SAVEMODE_SOURCES = new EnergySaveModes[] { EnergySaveModes.NONE, EnergySaveModes.MODE_TIMEOUT };
            AVAILABLE_BUZZER = true;
            Rs485Address = new byte[RS485_CHANNELS];
            Rs485Average = new byte[RS485_CHANNELS];
            AdcKoef = new double[ADC_CHANNELS];
            AdcAverage = new byte[ADC_CHANNELS];
            sourceFuel = new Sources[FUEL_SENSORS];
            sourceWeight = new Sources[WEIGHT_SENSORS];
            sourceTemp = new Sources[TEMP_SENSORS];
            FuelTankVolume = new UInt32[FUEL_SENSORS];
            FuelLowAlarm = new UInt32[FUEL_SENSORS];
            TempLowAlarm = new Double[TEMP_SENSORS];
            TempHiAlarm = new Double[TEMP_SENSORS];
            DS18B20_ROMS = new String[TEMP_SENSORS];
            FuelCalTable = new FuelCalTable[FUEL_SENSORS];
            // Empty tables and zero ROMs until a download, so defaults, files and uploads work
            // without one.
            for (int i = 0; i < FUEL_SENSORS; i++) FuelCalTable[i] = new FuelCalTable(100);
            for (int i = 0; i < TEMP_SENSORS; i++) DS18B20_ROMS[i] = "0000000000000000";
            // axis_config starts as an Axis_2 instance. A weight calibration download or Load
            // replaces it with the instance for the stored id.
            WeightCalTable = new WeightCalTable();
            axis_config = new Axis_2();
        }

        /// <summary>
        /// The argument is cast to HidDevice, so any other type throws InvalidCastException here.
        /// The result of TryOpen is not looked at, and every exchange afterwards goes through
        /// hid_stream.
        /// </summary>
        public void saveUsbHidDevice(object USBDevice)
        {
            hid = (HidDevice)USBDevice;
            hid.TryOpen(out hid_stream);
        }

        /// <summary>
        /// Builds a fresh telemetry object sized from the channel counts and fills it in two
        /// exchanges, values first and then inputs. Any exception from either one, including the
        /// CRC, echo and status checks, gives null instead of a half-filled object, so callers must
        /// test for null.
        /// </summary>
        public override TelemetryBase ReadTelemetry()
        {
            TelemetryBase telem = new Telemetry(ADC_CHANNELS, RS485_CHANNELS, ONEWIRE_CHANNELS, TEMP_SENSORS, FUEL_SENSORS, WEIGHT_AXIS);

            try
            {
                ReadTelemetryValues(ref telem);
                ReadTelemetryInputs(ref telem);
            }
            catch (Exception)
            {
                telem = null;
            }

            return telem;
        }

        /// <summary>
        /// Reads the raw inputs: four 16-bit ADC values at payload offsets 0 to 7, six RS485
        /// channels of three bytes from offset 8, two signed 1-Wire readings at 26 and 28, and two
        /// 8-byte sensor ROM codes at 30 and 38. A failed check throws, and ReadTelemetry catches
        /// it.
        /// </summary>
        private void ReadTelemetryInputs(ref TelemetryBase telem)
        {
            //array for send + check sum byte
            byte[] buff = new byte[0x41];
            buff[0x01] = CMD_GET_TELEMETRY_INPUTS;
            // The request carries no payload, so the checksum covers only the command byte and
            // zeros.
            buff[0x40] = Crc8.gen(buff, 1, 0x3F);


            hid_stream.SetFeature(buff);
            buff = new Byte[0x40];
            hid_stream.Read(buff);

            // The check runs over the whole reply, including the device's own checksum byte, and
            // an intact reply gives zero. These three checks throw rather than return a status.
            byte checksum = Crc8.gen(buff, 1, 0x3F);
            if (checksum != 0) throw new Exception("CRC Error");
            if (buff[1] != CMD_GET_TELEMETRY_INPUTS) throw new Exception("CMD Error");
            if (buff[2] != 0x01) throw new Exception("CMD Execute Error");

            // Drops reply bytes 0 to 2 (the leading byte, the echoed command and the status), so
            // offset 0 below is reply byte 3.
            buff = buff.Where((val, idx) => idx > 0x02).ToArray();

            telem.AdcInput[0] = BuffToUInt16(ref buff, 0);
            telem.AdcInput[1] = BuffToUInt16(ref buff, 2);
            telem.AdcInput[2] = BuffToUInt16(ref buff, 4);
            telem.AdcInput[3] = BuffToUInt16(ref buff, 6);

            // Each RS485 channel takes three bytes, a 16-bit reading followed by a signed
            // temperature byte, so channel n starts at 8 + 3n. For example, channel 2 has its
            // reading at 14 and its temperature at 0x10 (16).
            telem.Rs485Input[0] = BuffToUInt16(ref buff, 8);
            telem.Rs485Temp[0] = (sbyte)buff[0x0A];
            telem.Rs485Input[1] = BuffToUInt16(ref buff, 11);
            telem.Rs485Temp[1] = (sbyte)buff[0x0D];
            telem.Rs485Input[2] = BuffToUInt16(ref buff, 14);
            telem.Rs485Temp[2] = (sbyte)buff[0x10];
            telem.Rs485Input[3] = BuffToUInt16(ref buff, 17);
            telem.Rs485Temp[3] = (sbyte)buff[0x13];
            telem.Rs485Input[4] = BuffToUInt16(ref buff, 20);
            telem.Rs485Temp[4] = (sbyte)buff[0x16];
            telem.Rs485Input[5] = BuffToUInt16(ref buff, 23);
            telem.Rs485Temp[5] = (sbyte)buff[0x19];

            // The 1-Wire readings are reinterpreted as signed 16-bit values, so 0xFFF6 gives -10.
            telem.OneWireInput[0] = (Int16)BuffToUInt16(ref buff, 26);
            telem.OneWireInput[1] = (Int16)BuffToUInt16(ref buff, 28);
            // Each 8-byte ROM becomes 16 uppercase hex digits once BitConverter's dashes are
            // removed. This is the same form DS18B20_ROMS holds and StringToByteArray parses.
            telem.OneWireROM[0] = BitConverter.ToString(buff, 30, 8).Replace("-", "");
            telem.OneWireROM[1] = BitConverter.ToString(buff, 38, 8).Replace("-", "");
        }

        /// <summary>
        /// Reads the computed values: battery, four 32-bit fuel values, six axis weights, cargo and
        /// total weight, two temperatures and one status byte per sensor group. Payload offsets 18
        /// to 21 are not read.
        /// </summary>
        private void ReadTelemetryValues(ref TelemetryBase telem)
        {
            //array for send + check sum byte
            byte[] buff = new byte[0x41];
            buff[0x01] = CMD_GET_TELEMETRY_VALUES;
            buff[0x40] = Crc8.gen(buff, 1, 0x3F);


            hid_stream.SetFeature(buff);
            buff = new Byte[0x40];
            hid_stream.Read(buff);

            byte checksum = Crc8.gen(buff, 1, 0x3F);
            if (checksum != 0) throw new Exception("CRC Error");
            if (buff[1] != CMD_GET_TELEMETRY_VALUES) throw new Exception("CMD Error");
            if (buff[2] != 0x01) throw new Exception("CMD Execute Error");

            buff = buff.Where((val, idx) => idx > 0x02).ToArray();

            // Integer division drops the remainder, so a raw 12850 becomes 12.
            telem.Battery = (UInt16)(BuffToUInt16(ref buff, 0) / 1000);
            // The four fuel values are 32-bit and sit back to back at offsets 2, 6, 10 and 14.
            telem.Fuel[0] = BuffToUInt32(ref buff, 2);
            telem.Fuel[1] = BuffToUInt32(ref buff, 6);
            telem.Fuel[2] = BuffToUInt32(ref buff, 10);
            telem.Fuel[3] = BuffToUInt32(ref buff, 14);
            telem.Weight[0] = BuffToUInt16(ref buff, 22);
            telem.Weight[1] = BuffToUInt16(ref buff, 24);
            telem.Weight[2] = BuffToUInt16(ref buff, 26);
            telem.Weight[3] = BuffToUInt16(ref buff, 28);
            telem.Weight[4] = BuffToUInt16(ref buff, 30);
            telem.Weight[5] = BuffToUInt16(ref buff, 32);
            // The cargo and total weights are stored raw as 16-bit values, with no scaling, unlike
            // the calibration weights.
            telem.WeightCargo = BuffToUInt16(ref buff, 34);
            telem.WeightTotal = BuffToUInt16(ref buff, 36);
            // Temperatures are signed tenths: 0x00FB (251) gives 25.1 and 0xFF9C (-100) gives
            // -10.0.
            telem.Temp[0] = ((Int16)(BuffToUInt16(ref buff, 38))) / 10.0;
            telem.Temp[1] = ((Int16)(BuffToUInt16(ref buff, 40))) / 10.0;
            // Offsets 42 to 48 hold one status byte per fuel sensor, one per temperature sensor
            // and one for weight. Each byte is handed to the constructor of its error type.
            telem.FuelError[0] = new FuelError(buff[42]);
            telem.FuelError[1] = new FuelError(buff[43]);
            telem.FuelError[2] = new FuelError(buff[44]);
            telem.FuelError[3] = new FuelError(buff[45]);
            telem.TempError[0] = new TempError(buff[46]);
            telem.TempError[1] = new TempError(buff[47]);
            telem.WeightError = new WeightError(buff[48]);
        }

        /// <summary>
        /// Downloads the table for every fuel channel and turns any exception into a failed
        /// response.
        /// </summary>
        protected override MonitorResponse DownloadFuelCalTables()
        {
            MonitorResponse response;
            try
            {
                for (byte i = 0; i < FUEL_SENSORS; i++)
                {
                    // Tables are replaced one channel at a time. If channel 2 fails, channels 0
                    // and 1 already hold the new tables while channels 2 and 3 keep the old ones.
                    FuelCalTable[i] = DownloadFuelCalTable(i);
                }
                response = new MonitorResponse(true);
            }
            catch
            {
                // Every failure lands here with code 0 and the same message, whether it was a
                // stream error or a rejected part, so the response does not say which channel or
                // part failed.
                response = new MonitorResponse(false, 0, "Error get caltable");
            }
            return response;
        }

        /// <summary>
        /// Assembles a 100-row table from ten parts of ten rows each. k keeps counting across
        /// parts, so part j fills rows 10j to 10j+9; for example, part 3 fills rows 30 to 39. Each
        /// row is 5 bytes: a 16-bit x followed by a 24-bit y. A rejected part throws, and the
        /// caller catches it.
        /// </summary>
        private FuelCalTable DownloadFuelCalTable(byte ch)
        {
            FuelCalTable fct = new FuelCalTable(100);
            byte k = 0;
            for (byte j = 0; j < 10; j++)
            {

                byte[] buff = DownloadFuelCalTablePart(ch, j);
                if (buff == null)
                    throw new Exception("Error read fuel caltable");

                for (byte i = 0; i < 10; i++)
                {
                    UInt16 x = BuffToUInt16(ref buff, 5 * i);

                    // y is built from three bytes, low byte first: the bytes 0x12 0x34 0x56 give
                    // 0x563412 (5649426). This matches the byte order UploadFuelCalTablePart
                    // writes.
                    UInt32 y = Convert.ToUInt32(buff[5 * i + 2] + (buff[5 * i + 3] << 8) + (buff[5 * i + 4] << 16));
                    fct.rows[k++] = new Point(x, y);
                }
            }
            return fct;
        }

        /// <summary>
        /// Requests one part, with the channel (0 to 3) in byte 2 and the part (0 to 9) in byte 3.
        /// Unlike the other readers, it reports failed checks by returning null rather than
        /// throwing, and stream exceptions pass up to the caller. The returned payload starts at
        /// reply byte 3, and ten rows use its first 50 bytes.
        /// </summary>
        private byte[] DownloadFuelCalTablePart(Byte ch, byte part)
        {
            byte[] buff = new byte[0x41];
            buff[0x01] = CMD_GET_FUELCAL;
            buff[0x02] = ch;
            buff[0x03] = part;
            buff[0x40] = Crc8.gen(buff, 1, 0x3F);

            hid_stream.SetFeature(buff);
            buff = new Byte[0x40];
            hid_stream.Read(buff);

            byte checksum = Crc8.gen(buff, 1, 0x3F);
            if (checksum != 0)
                return null;
            if (buff[1] != CMD_GET_FUELCAL)
                return null;

            if (buff[2] != 0x01)
            {
                return null;
            }

            buff = buff.Where((val, idx) => idx > 0x02).ToArray();

            return buff;
        }

        /// <summary>
        /// Runs the four downloads in the order main settings, alarms, fuel tables, weight tables,
        /// and returns the first failed response. Fields filled by the steps before a failure keep
        /// their new values.
        /// </summary>
        public override MonitorResponse DownloadSettings()
        {
            MonitorResponse response;

            response = DownloadMainSettings();
            if (response.IsSuccess()) response = DownloadAlarms();
            if (response.IsSuccess()) response = DownloadFuelCalTables();
            if (response.IsSuccess()) response = DownloadWeightCalTables();

            return response;
        }

        /// <summary>
        /// The reply holds the axis configuration id, then the empty and full calibration points.
        /// Each point is six axis weights in tenths followed by two raw sensor values. The new
        /// table is built aside and assigned only after every field has been read, so a failed
        /// download leaves WeightCalTable unchanged.
        /// </summary>
        protected override MonitorResponse DownloadWeightCalTables()
        {
            MonitorResponse response;

            byte[] buff = new byte[0x41];
            buff[0x01] = CMD_GET_WEIGHTCAL;

            buff[0x40] = Crc8.gen(buff, 1, 0x3F);


            try
            {
                hid_stream.SetFeature(buff);
                buff = new Byte[0x40];
                hid_stream.Read(buff);

                byte checksum = Crc8.gen(buff, 1, 0x3F);
                if (checksum != 0)
                {
                    response = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error");
                    return response;
                }
                if (buff[1] != CMD_GET_WEIGHTCAL)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error");
                    return response;
                }
                if (buff[2] != 0x01)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error");
                    return response;
                }

                buff = buff.Where((val, idx) => idx > 0x02).ToArray();

                // Byte 0 is the axis configuration id, and axis_config is replaced here, before
                // the weights are read.
                axis_config = AxisConfig.getInstance(buff[0]);

                WeightCalTable calTable = new WeightCalTable();

                // Axis weights arrive in tenths, so 12345 gives 1234.5. The empty point uses
                // offsets 1 to 15 and the full point uses 17 to 31.
                calTable.Empty.AxisWeight[0] = ((double)BuffToUInt16(ref buff, 1)) / 10;
                calTable.Empty.AxisWeight[1] = ((double)BuffToUInt16(ref buff, 3)) / 10;
                calTable.Empty.AxisWeight[2] = ((double)BuffToUInt16(ref buff, 5)) / 10;
                calTable.Empty.AxisWeight[3] = ((double)BuffToUInt16(ref buff, 7)) / 10;
                calTable.Empty.AxisWeight[4] = ((double)BuffToUInt16(ref buff, 9)) / 10;
                calTable.Empty.AxisWeight[5] = ((double)BuffToUInt16(ref buff, 11)) / 10;
                calTable.Empty.SensorData[0] = BuffToUInt16(ref buff, 13);
                calTable.Empty.SensorData[1] = BuffToUInt16(ref buff, 15);

                calTable.Full.AxisWeight[0] = ((double)BuffToUInt16(ref buff, 17)) / 10;
                calTable.Full.AxisWeight[1] = ((double)BuffToUInt16(ref buff, 19)) / 10;
                calTable.Full.AxisWeight[2] = ((double)BuffToUInt16(ref buff, 21)) / 10;
                calTable.Full.AxisWeight[3] = ((double)BuffToUInt16(ref buff, 23)) / 10;
                calTable.Full.AxisWeight[4] = ((double)BuffToUInt16(ref buff, 25)) / 10;
                calTable.Full.AxisWeight[5] = ((double)BuffToUInt16(ref buff, 27)) / 10;
                calTable.Full.SensorData[0] = BuffToUInt16(ref buff, 29);
                calTable.Full.SensorData[1] = BuffToUInt16(ref buff, 31);

                WeightCalTable = calTable;
                response = new MonitorResponse(true);
            }
            catch
            {
                // Any exception inside the try block, whether from the stream or from building the
                // axis configuration, is reported as a parse error.
                response = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error");
                return response;
            }

            return response;
        }

        /// <summary>
        /// Reads the main settings block. Byte 0 is brightness, byte 1 holds the flags, bytes 2 to
        /// 13 hold the RS485 and ADC channel settings, bytes 14 to 17 the versions, 18 to 25 the
        /// sensor sources, 26 to 45 the ADC factors and tank volumes, and 46 to 50 the timing
        /// values. Fields are assigned as they are parsed, so a throw part-way leaves the earlier
        /// ones changed.
        /// </summary>
        private MonitorResponse DownloadMainSettings()
        {
            MonitorResponse response;

            byte[] buffer = new byte[0x41];
            buffer[0x01] = CMD_GET_SETT;
            buffer[0x40] = Crc8.gen(buffer, 1, 0x3F);
            try
            {
                hid_stream.SetFeature(buffer);
                buffer = new Byte[0x40];
                hid_stream.Read(buffer);

                byte checksum = Crc8.gen(buffer, 1, 0x3F);
                if (checksum != 0)
                {
                    response = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error");
                    return response;
                }
                if (buffer[1] != CMD_GET_SETT)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error");
                    return response;
                }
                if (buffer[2] != 0x01)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error");
                    return response;
                }

                buffer = buffer.Where((val, idx) => idx > 0x02).ToArray();

                Brightless = buffer[0];
                // Flags in byte 1: bit 7 is the buzzer, bit 6 selects the timeout energy-saving
                // mode, bit 5 is RS485 active and bit 4 is the fuel difference mode.
                BuzzerEnable = Convert.ToBoolean((buffer[1] >> 7) & 0x01);
                EnergySaveMode = ((buffer[1] >> 6) & 0x01) == 1 ? EnergySaveModes.MODE_TIMEOUT : EnergySaveModes.NONE;

                Rs485Active = Convert.ToBoolean((buffer[1] >> 5) & 0x01);
                FuelDiffMode = Convert.ToBoolean((buffer[1] >> 4) & 0x01);
                // The language is the low three bits of the flags byte, cast straight to Languages
                // with no range check.
                Language = (Languages)(buffer[1] & 0x07);
                for (int i = 0; i < RS485_CHANNELS; i++)
                {
                    Rs485Address[i] = buffer[2 + i];
                }
                // Averages are packed two per byte with the even channel in the high nibble: byte
                // 8 = 0x53 gives channel 0 an average of 5 and channel 1 an average of 3. The step
                // of 2 needs an even channel count.
                for (int i = 0; i < (RS485_CHANNELS); i += 2)
                {
                    Rs485Average[i] = (byte)((buffer[8 + i / 2] >> 4) & 0x000F);
                    Rs485Average[i + 1] = (byte)((buffer[8 + i / 2]) & 0x000F);
                }
                // The timeout is stored in tens, so 25 gives 250. The same ×10 scaling applies to
                // EnergySavingTimeout, AdcDelay and AlarmInterval below.
                Rs485Timeout = (UInt16)(buffer[11] * 10);
                for (int i = 0; i < ADC_CHANNELS; i += 2)
                {
                    AdcAverage[i] = (byte)((buffer[12 + i / 2] >> 4) & 0x000F);
                    AdcAverage[i + 1] = (byte)((buffer[12 + i / 2]) & 0x000F);
                }
                for (int i = 0; i < FUEL_SENSORS; i++)
                {
                    // Source bytes are cast straight to Sources, so a value with no named member
                    // is kept as a number.
                    sourceFuel[i] = (Sources)(buffer[18 + i]);
                }
                for (int i = 0; i < WEIGHT_SENSORS; i++)
                {
                    sourceWeight[i] = (Sources)(buffer[22 + i]);
                }
                for (int i = 0; i < TEMP_SENSORS; i++)
                {
                    sourceTemp[i] = (Sources)(buffer[24 + i]);
                }

                // ADC factors are stored in thousandths, so 1500 gives 1.5.
                AdcKoef[0] = (((double)BuffToUInt16(ref buffer, 26)) / 1000);
                AdcKoef[1] = (((double)BuffToUInt16(ref buffer, 28)) / 1000);
                AdcKoef[2] = (((double)BuffToUInt16(ref buffer, 30)) / 1000);
                AdcKoef[3] = (((double)BuffToUInt16(ref buffer, 32)) / 1000);

                // Tank volumes are 24-bit values, three bytes apart at offsets 34, 37, 40 and 43.
                FuelTankVolume[0] = (BuffToUInt24(ref buffer, 34));
                FuelTankVolume[1] = (BuffToUInt24(ref buffer, 37));
                FuelTankVolume[2] = (BuffToUInt24(ref buffer, 40));
                FuelTankVolume[3] = (BuffToUInt24(ref buffer, 43));

                EnergySavingTimeout = ((ushort)(buffer[46] * 10));
                MonitorAddress = buffer[47];

                AdcDelay = ((ushort)(buffer[48] * 10));
                AlarmInterval = ((ushort)(10 * buffer[49]));
                AlarmDuration = (buffer[50]);

                // Bytes 14 to 17 are printed in decimal as major.minor, so bytes 2 and 1 give
                // "2.1".
                HardwareVersion = Convert.ToString(buffer[14]) + "." + Convert.ToString(buffer[15]);
                FirmwareVersion = Convert.ToString(buffer[16]) + "." + Convert.ToString(buffer[17]);

                // The serial number comes from the USB device through hid, not from the reply
                // payload.
                SerialNumber = hid.SerialNumber;
                response = new MonitorResponse(true);
            }
            catch
            {
                response = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error");
                return response;
            }

            return response;
        }

        /// <summary>
        /// Reads the alarm block: two 8-byte temperature sensor ROM codes, four signed temperature
        /// thresholds, four 24-bit fuel low thresholds and one weight threshold in tenths.
        /// </summary>
        private MonitorResponse DownloadAlarms()
        {
            MonitorResponse response;

            byte[] buff = new byte[0x41];
            buff[0x01] = CMD_GET_ALARMS;

            buff[0x40] = Crc8.gen(buff, 1, 0x3F);

            try
            {
                hid_stream.SetFeature(buff);
                buff = new Byte[0x40];
                hid_stream.Read(buff);

                byte checksum = Crc8.gen(buff, 1, 0x3F);
                if (checksum != 0)
                {
                    response = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error");
                    return response;
                }
                if (buff[1] != CMD_GET_ALARMS)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error");
                    return response;
                }
                if (buff[2] != 0x01)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error");
                    return response;
                }

                buff = buff.Where((val, idx) => idx > 0x02).ToArray();

                // The ROM codes are stored as 16 uppercase hex digits, which UploadAlarms turns
                // back into bytes.
                DS18B20_ROMS[0] = BitConverter.ToString(buff, 0, 8).Replace("-", "");
                DS18B20_ROMS[1] = BitConverter.ToString(buff, 8, 8).Replace("-", "");

                // Thresholds are signed tenths, in the order low 1, high 1, low 2, high 2; 0xFF83
                // gives -12.5.
                TempLowAlarm[0] = ((Int16)BuffToUInt16(ref buff, 16)) / 10.0;
                TempHiAlarm[0] = ((Int16)BuffToUInt16(ref buff, 18)) / 10.0;
                TempLowAlarm[1] = ((Int16)BuffToUInt16(ref buff, 20)) / 10.0;
                TempHiAlarm[1] = ((Int16)BuffToUInt16(ref buff, 22)) / 10.0;
                // The fuel low thresholds are 24-bit values at 24, 27, 30 and 33, and the weight
                // threshold at 36 is in tenths.
                FuelLowAlarm[0] = BuffToUInt24(ref buff, 24);
                FuelLowAlarm[1] = BuffToUInt24(ref buff, 27);
                FuelLowAlarm[2] = BuffToUInt24(ref buff, 30);
                FuelLowAlarm[3] = BuffToUInt24(ref buff, 33);

                WeightHiAlarm = (((double)BuffToUInt16(ref buff, 36)) / 10);
                response = new MonitorResponse(true);
            }
            catch
            {
                response = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error");
                return response;
            }


            return response;
        }

        /// <summary>
        /// Sends alarms, fuel tables, weight tables and main settings in that order, and stops at
        /// the first failed response. Steps that already succeeded are not undone when a later one
        /// fails. An exception thrown while the alarm or main settings request is being built
        /// happens before that method's try block, so it reaches the caller instead of becoming a
        /// response.
        /// </summary>
        public override MonitorResponse UploadSettings()
        {
            MonitorResponse response;

            response = UploadAlarms();
            if (response.IsSuccess()) response = UploadFuelCalTables();
            if (response.IsSuccess()) response = UploadWeightCalTables();
            if (response.IsSuccess()) response = UploadMainSettings();

            return response;
        }

        /// <summary>
        /// Builds a 63-byte payload with the same offsets and scaling that DownloadMainSettings
        /// reads, and places it from request byte 2 onward. The reply is only checked, not parsed.
        /// </summary>
        private MonitorResponse UploadMainSettings()
        {
            MonitorResponse response;

            byte[] buff = new byte[0x41];
            buff[0x01] = CMD_SET_SETT;

            byte[] send_buf = new byte[0x3F];

            send_buf[0] = Brightless;
            // Packs the flags in the bit positions the download reads, with the language masked to
            // its low two bits. For example, buzzer on, timeout mode on, RS485 off, fuel
            // difference off and a language value of 1 give 0xC1.
            send_buf[1] = Convert.ToByte((Convert.ToByte(BuzzerEnable) << 7)
                | (Convert.ToByte(EnergySaveMode == EnergySaveModes.MODE_TIMEOUT) << 6)
                | (Convert.ToByte(Rs485Active) << 5)
                | (Convert.ToByte(FuelDiffMode) << 4)
                | (0x03 & (byte)Language));

            for (int i = 0; i < RS485_CHANNELS; i++)
            {
                send_buf[2 + i] = Rs485Address[i];
            }
            for (int i = 0; i < RS485_CHANNELS; i += 2)
            {
                // Each average must fit a nibble (0 to 15). A larger value shifted by four exceeds
                // a byte, and Convert.ToByte throws before the try block is reached.
                send_buf[8 + i / 2] = Convert.ToByte(Rs485Average[i] << 4);
                send_buf[8 + i / 2] |= Convert.ToByte(Rs485Average[i + 1]);
            }
            // The division rounds down to tens, so 255 is sent as 25 and reads back as 250.
            send_buf[11] = ((byte)(Rs485Timeout / 10));

            for (int i = 0; i < ADC_CHANNELS; i += 2)
            {
                send_buf[12 + i / 2] = Convert.ToByte(AdcAverage[i] << 4);
                send_buf[12 + i / 2] |= Convert.ToByte(AdcAverage[i + 1]);
            }
            for (int i = 0; i < FUEL_SENSORS; i++)
            {
                send_buf[18 + i] = (byte)(sourceFuel[i]);
            }
            for (int i = 0; i < WEIGHT_SENSORS; i++)
            {
                send_buf[22 + i] = (byte)(sourceWeight[i]);
            }
            for (int i = 0; i < TEMP_SENSORS; i++)
            {
                send_buf[24 + i] = (byte)(sourceTemp[i]);
            }
            // ADC factors are sent in thousandths and truncated, so 1.5 becomes 1500 and 1.2345
            // becomes 1234.
            UInt16ToBuff(ref send_buf, 26, (UInt16)(AdcKoef[0] * 1000));
            UInt16ToBuff(ref send_buf, 28, (UInt16)(AdcKoef[1] * 1000));
            UInt16ToBuff(ref send_buf, 30, (UInt16)(AdcKoef[2] * 1000));
            UInt16ToBuff(ref send_buf, 32, (UInt16)(AdcKoef[3] * 1000));


            UInt24ToBuff(ref send_buf, 34, FuelTankVolume[0]);
            UInt24ToBuff(ref send_buf, 37, FuelTankVolume[1]);
            UInt24ToBuff(ref send_buf, 40, FuelTankVolume[2]);
            UInt24ToBuff(ref send_buf, 43, FuelTankVolume[3]);

            // A zero is sent when the timeout mode is off, so a later download reads back an
            // EnergySavingTimeout of 0.
            send_buf[46] = ((byte)(EnergySaveMode == EnergySaveModes.MODE_TIMEOUT ? (EnergySavingTimeout / 10) : 0));

            send_buf[47] = MonitorAddress;

            send_buf[48] = ((byte)(AdcDelay / 10));
            send_buf[49] = ((byte)(AlarmInterval / 10));
            send_buf[50] = AlarmDuration;

            // The copy fills request bytes 2 to 0x40, and the checksum then overwrites byte 0x40,
            // so payload offsets above 61 cannot carry data.
            Array.Copy(send_buf, 0, buff, 2, send_buf.Length);

            buff[0x40] = Crc8.gen(buff, 1, 0x3F);

            try
            {
                hid_stream.SetFeature(buff);
                buff = new byte[0x40];
                hid_stream.Read(buff);

                byte checksum = Crc8.gen(buff, 1, 0x3F);
                if (checksum != 0)
                {
                    response = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error UploadMainSettings");
                    return response;
                }
                if (buff[1] != CMD_SET_SETT)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error UploadMainSettings");
                    return response;
                }
                if (buff[2] != 0x01)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error UploadMainSettings");
                    return response;
                }
                response = new MonitorResponse(true);
            }
            catch
            {
                response = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error UploadMainSettings");
                return response;
            }


            return response;
        }

        /// <summary>
        /// Parses pairs of hex digits from the even positions, so "0A1B" gives 0x0A, 0x1B. An
        /// odd-length string throws on its last character, and a non-hex pair throws
        /// FormatException.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                     .Where(x => x % 2 == 0)
                     .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                     .ToArray();
        }

        /// <summary>
        /// Sends the alarm block in the layout DownloadAlarms reads, placed from request byte 2
        /// onward, and only checks the reply.
        /// </summary>
        private MonitorResponse UploadAlarms()
        {
            MonitorResponse response;

            byte[] buff = new byte[0x41];
            buff[0x01] = CMD_SET_ALARMS;

            byte[] send_buf = new byte[0x3F];

            // Each ROM string must hold at least 16 hex digits. A shorter or non-hex string throws
            // here, before the try block, so the exception leaves this method and UploadSettings.
            Array.Copy(StringToByteArray(DS18B20_ROMS[0]), 0, send_buf, 0, 8);
            Array.Copy(StringToByteArray(DS18B20_ROMS[1]), 0, send_buf, 8, 8);

            // Thresholds go through a signed cast first, so negative ones are sent as two's
            // complement, which matches the signed decode on download.
            UInt16ToBuff(ref send_buf, 16, (UInt16)(Int16)(10 * TempLowAlarm[0]));
            UInt16ToBuff(ref send_buf, 18, (UInt16)(Int16)(10 * TempHiAlarm[0]));
            UInt16ToBuff(ref send_buf, 20, (UInt16)(Int16)(10 * TempLowAlarm[1]));
            UInt16ToBuff(ref send_buf, 22, (UInt16)(Int16)(10 * TempHiAlarm[1]));

            // The 24-bit writes keep only the low three bytes of each fuel threshold, the same
            // width the download reads.
            UInt24ToBuff(ref send_buf, 24, FuelLowAlarm[0]);
            UInt24ToBuff(ref send_buf, 27, FuelLowAlarm[1]);
            UInt24ToBuff(ref send_buf, 30, FuelLowAlarm[2]);
            UInt24ToBuff(ref send_buf, 33, FuelLowAlarm[3]);

            // The weight threshold is sent in tenths and truncated, so 12.37 becomes 123.
            UInt16ToBuff(ref send_buf, 36, (UInt16)(10 * WeightHiAlarm));

            Array.Copy(send_buf, 0, buff, 2, send_buf.Length);

            buff[0x40] = Crc8.gen(buff, 1, 0x3F);

            try
            {
                hid_stream.SetFeature(buff);
                buff = new byte[0x40];
                hid_stream.Read(buff);

                byte checksum = Crc8.gen(buff, 1, 0x3F);
                if (checksum != 0)
                {
                    response = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error UploadAlarms");
                    return response;
                }
                if (buff[1] != CMD_SET_ALARMS)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error UploadAlarms");
                    return response;
                }
                if (buff[2] != 0x01)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error UploadAlarms");
                    return response;
                }
                response = new MonitorResponse(true);
            }
            catch
            {
                response = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error UploadAlarms");
                return response;
            }


            return response;
        }

        /// <summary>
        /// Sends every fuel table as ten parts per channel, which is 40 exchanges for four sensors,
        /// and returns either the first failed response or the success of the last part. The
        /// starting failed response is returned only when there are no fuel sensors.
        /// </summary>
        protected MonitorResponse UploadFuelCalTables()
        {
            MonitorResponse response = new MonitorResponse(false);
            for (byte ch = 0; ch < FUEL_SENSORS; ch++)
            {
                for (byte part = 0; part < 10; part++)
                {
                    response = UploadFuelCalTablePart(ch, part);
                    if (!response.IsSuccess()) return response;
                }
            }
            return response;
        }

        /// <summary>
        /// Request bytes 1 to 3 carry the command, channel and part, followed by rows 10·part to
        /// 10·part+9 at five bytes each, ending at request byte 53. A table with fewer rows throws
        /// inside the try block and returns a parse error.
        /// </summary>
        protected MonitorResponse UploadFuelCalTablePart(byte ch, byte part)
        {
            MonitorResponse response;
            try
            {
                byte[] buff = new byte[0x41];
                int idx = 1;

                buff[idx++] = CMD_SET_FUELCAL;
                buff[idx++] = ch;
                buff[idx++] = part;

                // Each row is written as x low byte first, then y as three bytes low byte first,
                // so bits of y above 24 are dropped. For example, x = 0x1000 and y = 0x001000
                // become 00 10 00 10 00.
                for (int i = 10 * part; i < 10 * (part + 1); i++)
                {
                    buff[idx++] = (byte)(0x00FF & FuelCalTable[ch].rows[i].x);
                    buff[idx++] = (byte)((0xFF00 & FuelCalTable[ch].rows[i].x) >> 8);
                    buff[idx++] = (byte)(0x0000FF & FuelCalTable[ch].rows[i].y);
                    buff[idx++] = (byte)((0x00FF00 & FuelCalTable[ch].rows[i].y) >> 8);
                    buff[idx++] = (byte)((0xFF0000 & FuelCalTable[ch].rows[i].y) >> 16);
                }
                buff[0x40] = Crc8.gen(buff, 1, 0x3F);

                hid_stream.SetFeature(buff);
                buff = new Byte[0x40];
                hid_stream.Read(buff);

                byte checksum = Crc8.gen(buff, 1, 0x3F);
                if (checksum != 0)
                {
                    response = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error UploadFuelCalTablePart");
                    return response;
                }
                if (buff[1] != CMD_SET_FUELCAL)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error UploadFuelCalTablePart");
                    return response;
                }
                if (buff[2] != 0x01)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error UploadFuelCalTablePart");
                    return response;
                }
                response = new MonitorResponse(true);
            }
            catch
            {
                response = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error UploadFuelCalTablePart");
                return response;
            }
            return response;
        }

        /// <summary>
        /// Writes the fields straight into the request with no separate payload buffer. Byte 2 is
        /// the axis configuration id and the weights start at byte 3, matching the reply layout in
        /// which the id is the first payload byte. Axis weights are sent in tenths and truncated,
        /// and sensor values are sent raw.
        /// </summary>
        protected MonitorResponse UploadWeightCalTables()
        {
            MonitorResponse response;
            try
            {
                byte[] buff = new byte[0x41];

                buff[1] = CMD_SET_WEIGHTCAL;
                // The id sent here is the one DownloadWeightCalTables passes to
                // AxisConfig.getInstance on the way back.
                buff[2] = axis_config.getId();

                UInt16ToBuff(ref buff, 3, (UInt16)(WeightCalTable.Empty.AxisWeight[0] * 10));
                UInt16ToBuff(ref buff, 5, (UInt16)(WeightCalTable.Empty.AxisWeight[1] * 10));
                UInt16ToBuff(ref buff, 7, (UInt16)(WeightCalTable.Empty.AxisWeight[2] * 10));
                UInt16ToBuff(ref buff, 9, (UInt16)(WeightCalTable.Empty.AxisWeight[3] * 10));
                UInt16ToBuff(ref buff, 11, (UInt16)(WeightCalTable.Empty.AxisWeight[4] * 10));
                UInt16ToBuff(ref buff, 13, (UInt16)(WeightCalTable.Empty.AxisWeight[5] * 10));
                UInt16ToBuff(ref buff, 15, WeightCalTable.Empty.SensorData[0]);
                UInt16ToBuff(ref buff, 17, WeightCalTable.Empty.SensorData[1]);

                UInt16ToBuff(ref buff, 19, (UInt16)(WeightCalTable.Full.AxisWeight[0] * 10));
                UInt16ToBuff(ref buff, 21, (UInt16)(WeightCalTable.Full.AxisWeight[1] * 10));
                UInt16ToBuff(ref buff, 23, (UInt16)(WeightCalTable.Full.AxisWeight[2] * 10));
                UInt16ToBuff(ref buff, 25, (UInt16)(WeightCalTable.Full.AxisWeight[3] * 10));
                UInt16ToBuff(ref buff, 27, (UInt16)(WeightCalTable.Full.AxisWeight[4] * 10));
                UInt16ToBuff(ref buff, 29, (UInt16)(WeightCalTable.Full.AxisWeight[5] * 10));
                UInt16ToBuff(ref buff, 31, WeightCalTable.Full.SensorData[0]);
                UInt16ToBuff(ref buff, 33, WeightCalTable.Full.SensorData[1]);
                buff[0x40] = Crc8.gen(buff, 1, 0x3F);

                hid_stream.SetFeature(buff);
                buff = new Byte[0x40];
                hid_stream.Read(buff);

                byte checksum = Crc8.gen(buff, 1, 0x3F);
                if (checksum != 0)
                {
                    response = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error UploadWeightCalTables");
                    return response;
                }
                if (buff[1] != CMD_SET_WEIGHTCAL)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error UploadWeightCalTables");
                    return response;
                }
                if (buff[2] != 0x01)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error UploadWeightCalTables");
                    return response;
                }
                response = new MonitorResponse(true);
            }
            catch
            {
                response = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error UploadWeightCalTables");
                return response;
            }

            return response;
        }

        /// <summary>
        /// SerialNumber is updated before sending, so it holds the new value even when the exchange
        /// fails. A later DownloadMainSettings overwrites it with the serial number the USB device
        /// reports.
        /// </summary>
        public override MonitorResponse SetSerialNumber(String sn)
        {
            SerialNumber = sn;
            MonitorResponse response;

            byte[] buff = new byte[0x41];
            buff[0x01] = CMD_SET_SERIAL;

            // The text is written by strToByteArray starting at request byte 2, with a size
            // argument of 16.
            strToByteArray(ref buff, SerialNumber, 0x02, 16);

            buff[0x40] = Crc8.gen(buff, 1, 0x3F);

            try
            {
                hid_stream.SetFeature(buff);
                buff = new byte[0x40];
                hid_stream.Read(buff);

                byte checksum = Crc8.gen(buff, 1, 0x3F);
                if (checksum != 0)
                {
                    response = new MonitorResponse(false, MonitorResponse.CRC_ERROR, "CRC Error SetSerialNumber");
                    return response;
                }
                if (buff[1] != CMD_SET_SERIAL)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_ERROR, "CMD Error SetSerialNumber");
                    return response;
                }
                if (buff[2] != 0x01)
                {
                    response = new MonitorResponse(false, MonitorResponse.CMD_EXEC_ERROR, "CMD execute error SetSerialNumber");
                    return response;
                }
                response = new MonitorResponse(true);
            }
            catch
            {
                response = new MonitorResponse(false, MonitorResponse.PARSE_ERROR, "Parse error SetSerialNumber");
                return response;
            }


            return response;
        }

        /// <summary>
        /// The extension matches the files that Save writes and Load reads, and the default.mon-2
        /// file that LoadDefault looks for.
        /// </summary>
        public override string GetSettingsFileFilter()
        {
            return "Monitor settings (*.mon-2)|*.mon-2";
        }

        /// <summary>
        /// Writes the settings as XML under one root element: main settings go in attributes, and
        /// the child elements Sources, RS485, ADC, FUEL, TEMP and WEIGHT have the structure Load
        /// reads back. Channel, tank, point and axis elements carry 1-based Index attributes. ROM
        /// codes, versions and the serial number are not written. Numbers are formatted with the
        /// current culture, which is also how Load parses them.
        /// </summary>
        public override bool Save(string FileName)
        {
            XmlDocument xdoc = new XmlDocument();

            XmlElement mainSettings = xdoc.CreateElement("melmetix-monitor-2");
            mainSettings.SetAttribute("EnergySaving", EnergySaveMode.ToString());
            mainSettings.SetAttribute("EnergySavingTimeout", EnergySavingTimeout.ToString());

            mainSettings.SetAttribute("AlarmDuration", AlarmDuration.ToString());
            mainSettings.SetAttribute("AlarmInterval", AlarmInterval.ToString());

            mainSettings.SetAttribute("Brightless", Brightless.ToString());
            mainSettings.SetAttribute("Address", MonitorAddress.ToString());
            mainSettings.SetAttribute("Language", Language.ToString());
            mainSettings.SetAttribute("BuzzerEnable", BuzzerEnable.ToString());
            mainSettings.SetAttribute("FuelDiffMode", FuelDiffMode.ToString());

            XmlElement eSources = xdoc.CreateElement("Sources");
            eSources.SetAttribute("FUEL1", sourceFuel[0].ToString());
            eSources.SetAttribute("FUEL2", sourceFuel[1].ToString());
            eSources.SetAttribute("FUEL3", sourceFuel[2].ToString());
            eSources.SetAttribute("FUEL4", sourceFuel[3].ToString());
            eSources.SetAttribute("TEMP1", sourceTemp[0].ToString());
            eSources.SetAttribute("TEMP2", sourceTemp[1].ToString());
            eSources.SetAttribute("WEIGHT1", sourceWeight[0].ToString());
            eSources.SetAttribute("WEIGHT2", sourceWeight[1].ToString());

            mainSettings.AppendChild(eSources);

            XmlElement eRS485 = xdoc.CreateElement("RS485");
            eRS485.SetAttribute("Rs485Timeout", Rs485Timeout.ToString());
            eRS485.SetAttribute("Rs485Active", Rs485Active.ToString());

            for (byte i = 0; i < RS485_CHANNELS; i++)
            {
                XmlElement eRS485_Channel = xdoc.CreateElement("channel");
                eRS485_Channel.SetAttribute("Index", (i + 1).ToString());

                eRS485_Channel.SetAttribute("Average", Rs485Average[i].ToString());
                eRS485_Channel.SetAttribute("Address", Rs485Address[i].ToString());

                eRS485.AppendChild(eRS485_Channel);
            }

            mainSettings.AppendChild(eRS485);

            XmlElement eADC = xdoc.CreateElement("ADC");
            eADC.SetAttribute("AdcDelay", AdcDelay.ToString());

            for (byte i = 0; i < ADC_CHANNELS; i++)
            {
                XmlElement eADC_Channel = xdoc.CreateElement("channel");
                eADC_Channel.SetAttribute("Index", (i + 1).ToString());
                eADC_Channel.SetAttribute("Average", AdcAverage[i].ToString());
                eADC_Channel.SetAttribute("Koef", AdcKoef[i].ToString());

                eADC.AppendChild(eADC_Channel);
            }

            mainSettings.AppendChild(eADC);

            XmlElement eFUEL = xdoc.CreateElement("FUEL");
            for (byte ch = 0; ch < FUEL_SENSORS; ch++)
            {
                XmlElement eTank = xdoc.CreateElement("tank");

                eTank.SetAttribute("Index", (ch + 1).ToString());
                eTank.SetAttribute("Volume", FuelTankVolume[ch].ToString());
                eTank.SetAttribute("AlarmLow", FuelLowAlarm[ch].ToString());

                XmlElement eCalTable = xdoc.CreateElement("CalTable");

                // Every row of each table is written, including rows that were never filled, so a
                // 100-row table gives 100 point elements.
                for (int r = 0; r < FuelCalTable[ch].rows.Length; r++)
                {
                    XmlElement eCalPoint = xdoc.CreateElement("point");
                    eCalPoint.SetAttribute("Index", (r + 1).ToString());
                    eCalPoint.SetAttribute("x", FuelCalTable[ch].rows[r].x.ToString());
                    eCalPoint.SetAttribute("y", FuelCalTable[ch].rows[r].y.ToString());

                    eCalTable.AppendChild(eCalPoint);
                }

                eTank.AppendChild(eCalTable);
                eFUEL.AppendChild(eTank);
            }

            mainSettings.AppendChild(eFUEL);


            XmlElement eTEMP = xdoc.CreateElement("TEMP");
            for (byte ch = 0; ch < TEMP_SENSORS; ch++)
            {
                XmlElement eTemp = xdoc.CreateElement("temp");

                eTemp.SetAttribute("Index", (ch + 1).ToString());
                eTemp.SetAttribute("TempHiAlarm", TempHiAlarm[ch].ToString());
                eTemp.SetAttribute("TempLowAlarm", TempLowAlarm[ch].ToString());

                eTEMP.AppendChild(eTemp);
            }

            mainSettings.AppendChild(eTEMP);

            XmlElement eWEIGHT = xdoc.CreateElement("WEIGHT");
            eWEIGHT.SetAttribute("WeightHiAlarm", WeightHiAlarm.ToString());
            // The axis configuration is saved by its id, which Load passes to
            // AxisConfig.getInstance.
            eWEIGHT.SetAttribute("AxisConfig", axis_config.getId().ToString());

            for (byte ch = 0; ch < WEIGHT_AXIS; ch++)
            {
                XmlElement eWeight = xdoc.CreateElement("axis-weight");

                eWeight.SetAttribute("Index", (ch + 1).ToString());
                eWeight.SetAttribute("EmptyAxisWeight", WeightCalTable.Empty.AxisWeight[ch].ToString());
                eWeight.SetAttribute("FullAxisWeight", WeightCalTable.Full.AxisWeight[ch].ToString());

                eWEIGHT.AppendChild(eWeight);
            }

            for (byte ch = 0; ch < WEIGHT_SENSORS; ch++)
            {
                XmlElement eWeight = xdoc.CreateElement("axis-sensor");

                eWeight.SetAttribute("Index", (ch + 1).ToString());
                eWeight.SetAttribute("EmptySensorData", WeightCalTable.Empty.SensorData[ch].ToString());
                eWeight.SetAttribute("FullSensorData", WeightCalTable.Full.SensorData[ch].ToString());

                eWEIGHT.AppendChild(eWeight);
            }

            mainSettings.AppendChild(eWEIGHT);

            // Only adding the root and writing the file are guarded, so an I/O or access failure
            // returns false.
            try
            {
                xdoc.AppendChild(mainSettings);

                xdoc.Save(FileName);

                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// When the file is absent, only the fields set below change. Brightness, alarms, tank
        /// volumes, flags and the weight settings keep their current values, and the method returns
        /// true.
        /// </summary>
        public override bool LoadDefault()
        {
            // default.mon-2 next to the executable takes priority, and a broken one fails the
            // call.
            String Filename = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "/default.mon-2";
            if (File.Exists(Filename))
            {
                return Load(Filename);
            }
            else
            {
                // The RS485 channels get addresses 1 to 6 and an average of 5, and each ADC
                // channel gets an average of 5 and a factor of 1.0.
                MonitorAddress = 10;
                EnergySavingTimeout = 20;
                Language = Languages.EN;

                sourceFuel[0] = Sources.RS485_1;
                sourceFuel[1] = Sources.NONE;
                sourceFuel[2] = Sources.NONE;
                sourceFuel[3] = Sources.NONE;
                sourceTemp[0] = Sources.TEMP_RS485_1;
                sourceTemp[1] = Sources.NONE;
                sourceWeight[0] = Sources.NONE;
                sourceWeight[1] = Sources.NONE;

                for (int i = 0; i < RS485_CHANNELS; i++)
                {
                    Rs485Address[i] = (byte)(i + 1);
                    Rs485Average[i] = 5;
                }
                AdcDelay = 20;
                for (int i = 0; i < ADC_CHANNELS; i++)
                {
                    AdcAverage[i] = 5;
                    AdcKoef[i] = 1.0;
                }
                // After clear(), each table gets two points, raw 0 mapped to 0 and raw 0x1000
                // mapped to 0x1000, a one-to-one line.
                for (int i = 0; i < FUEL_SENSORS; i++)
                {
                    FuelCalTable[i].clear();
                    FuelCalTable[i].rows[0] = new Point(0x0000, 0x000000);
                    FuelCalTable[i].rows[1] = new Point(0x1000, 0x001000);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a file in the form Save writes and assigns fields as it goes. Any exception
        /// returns false and leaves the fields already assigned changed. Causes include a missing
        /// element or attribute (GetNamedItem gives null), a number that does not parse, an Index
        /// outside the arrays, or a child node that is not an element.
        /// </summary>
        public override bool Load(string FileName)
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(FileName);

                XmlNode eMainSettings = xdoc.GetElementsByTagName("melmetix-monitor-2").Item(0);

                EnergySaveModes saveMode;
                // EnergySaveMode is parsed through a local, so an unknown name keeps the current
                // mode. Language and the sources below are TryParse out targets, so they become
                // the enum's zero value when a name does not parse.
                if (Enum.TryParse<EnergySaveModes>(eMainSettings.Attributes.GetNamedItem("EnergySaving").Value, out saveMode))
                    EnergySaveMode = saveMode;
                EnergySavingTimeout = Convert.ToUInt16(eMainSettings.Attributes.GetNamedItem("EnergySavingTimeout").Value);

                AlarmDuration = Convert.ToByte(eMainSettings.Attributes.GetNamedItem("AlarmDuration").Value);
                AlarmInterval = Convert.ToUInt16(eMainSettings.Attributes.GetNamedItem("AlarmInterval").Value);

                Brightless = Convert.ToByte(eMainSettings.Attributes.GetNamedItem("Brightless").Value);
                MonitorAddress = Convert.ToByte(eMainSettings.Attributes.GetNamedItem("Address").Value);
                Enum.TryParse<Languages>(eMainSettings.Attributes.GetNamedItem("Language").Value, out Language);
                BuzzerEnable = Convert.ToBoolean(eMainSettings.Attributes.GetNamedItem("BuzzerEnable").Value);
                FuelDiffMode = Convert.ToBoolean(eMainSettings.Attributes.GetNamedItem("FuelDiffMode").Value);

                XmlNode eSources = xdoc.GetElementsByTagName("Sources").Item(0);
                Enum.TryParse<Sources>(eSources.Attributes.GetNamedItem("FUEL1").Value, out sourceFuel[0]);
                Enum.TryParse<Sources>(eSources.Attributes.GetNamedItem("FUEL2").Value, out sourceFuel[1]);
                Enum.TryParse<Sources>(eSources.Attributes.GetNamedItem("FUEL3").Value, out sourceFuel[2]);
                Enum.TryParse<Sources>(eSources.Attributes.GetNamedItem("FUEL4").Value, out sourceFuel[3]);
                Enum.TryParse<Sources>(eSources.Attributes.GetNamedItem("TEMP1").Value, out sourceTemp[0]);
                Enum.TryParse<Sources>(eSources.Attributes.GetNamedItem("TEMP2").Value, out sourceTemp[1]);
                Enum.TryParse<Sources>(eSources.Attributes.GetNamedItem("WEIGHT1").Value, out sourceWeight[0]);
                Enum.TryParse<Sources>(eSources.Attributes.GetNamedItem("WEIGHT2").Value, out sourceWeight[1]);


                XmlNode eRS485 = xdoc.GetElementsByTagName("RS485").Item(0);

                Rs485Timeout = Convert.ToUInt16(eRS485.Attributes.GetNamedItem("Rs485Timeout").Value);
                Rs485Active = Convert.ToBoolean(eRS485.Attributes.GetNamedItem("Rs485Active").Value);




                IEnumerator eChannels = eRS485.ChildNodes.GetEnumerator();
                while (eChannels.MoveNext())
                {
                    XmlElement eChannel = (XmlElement)eChannels.Current;
                    // Index is 1-based in the file, so an Index of 7 with six channels throws and
                    // makes the load fail.
                    int ch = Convert.ToInt16(eChannel.Attributes.GetNamedItem("Index").Value) - 1;

                    Rs485Average[ch] = Convert.ToByte(eChannel.Attributes.GetNamedItem("Average").Value);
                    Rs485Address[ch] = Convert.ToByte(eChannel.Attributes.GetNamedItem("Address").Value);
                }


                XmlNode eADC = xdoc.GetElementsByTagName("ADC").Item(0);

                AdcDelay = Convert.ToUInt16(eADC.Attributes.GetNamedItem("AdcDelay").Value);
                eChannels = eADC.ChildNodes.GetEnumerator();
                while (eChannels.MoveNext())
                {
                    XmlElement eChannel = (XmlElement)eChannels.Current;
                    int ch = Convert.ToInt16(eChannel.Attributes.GetNamedItem("Index").Value) - 1;

                    AdcAverage[ch] = Convert.ToByte(eChannel.Attributes.GetNamedItem("Average").Value);
                    AdcKoef[ch] = Convert.ToDouble(eChannel.Attributes.GetNamedItem("Koef").Value);
                }



                XmlNode eFUEL = xdoc.GetElementsByTagName("FUEL").Item(0);

                IEnumerator eTank = eFUEL.ChildNodes.GetEnumerator();
                while (eTank.MoveNext())
                {
                    XmlElement eCh = (XmlElement)eTank.Current;
                    int ch = Convert.ToInt16(eCh.Attributes.GetNamedItem("Index").Value) - 1;

                    FuelTankVolume[ch] = Convert.ToUInt32(eCh.Attributes.GetNamedItem("Volume").Value);
                    FuelLowAlarm[ch] = Convert.ToUInt32(eCh.Attributes.GetNamedItem("AlarmLow").Value);

                    // The first child of each tank element is taken as its CalTable element.
                    IEnumerator ePoints = eCh.FirstChild.ChildNodes.GetEnumerator();

                    // The replacement table is sized from table 0. Points missing from the file
                    // keep what a new table holds, and the old table for that channel is
                    // discarded.
                    FuelCalTable FuelTable = new FuelCalTable(FuelCalTable[0].rows.Length);
                    while (ePoints.MoveNext())
                    {
                        XmlElement ePoint = (XmlElement)ePoints.Current;

                        int index = Convert.ToInt16(ePoint.Attributes.GetNamedItem("Index").Value) - 1;

                        UInt16 x = Convert.ToUInt16(ePoint.Attributes.GetNamedItem("x").Value);
                        UInt32 y = Convert.ToUInt32(ePoint.Attributes.GetNamedItem("y").Value);

                        FuelTable.rows[index] = new Point(x, y);
                    }

                    FuelCalTable[ch] = FuelTable;
                }


                XmlNode eTEMP = xdoc.GetElementsByTagName("TEMP").Item(0);
                IEnumerator eTemp = eTEMP.ChildNodes.GetEnumerator();
                while (eTemp.MoveNext())
                {
                    XmlElement eT = (XmlElement)eTemp.Current;
                    int ch = Convert.ToInt16(eT.Attributes.GetNamedItem("Index").Value) - 1;

                    TempHiAlarm[ch] = Convert.ToDouble(eT.Attributes.GetNamedItem("TempHiAlarm").Value);
                    TempLowAlarm[ch] = Convert.ToDouble(eT.Attributes.GetNamedItem("TempLowAlarm").Value);
                }

                XmlNode eWEIGHT = xdoc.GetElementsByTagName("WEIGHT").Item(0);
                WeightHiAlarm = Convert.ToDouble(eWEIGHT.Attributes.GetNamedItem("WeightHiAlarm").Value);
                byte id = Convert.ToByte(eWEIGHT.Attributes.GetNamedItem("AxisConfig").Value);
                // The axis configuration is rebuilt from the stored id, as a weight download does.
                this.axis_config = AxisConfig.getInstance(id);
                // axis-weight and axis-sensor elements are searched across the whole document, and
                // their values are written into the existing WeightCalTable in place.
                IEnumerator eWeights = xdoc.GetElementsByTagName("axis-weight").GetEnumerator();
                while (eWeights.MoveNext())
                {
                    XmlElement eW = (XmlElement)eWeights.Current;
                    int ch = Convert.ToInt16(eW.Attributes.GetNamedItem("Index").Value) - 1;

                    WeightCalTable.Empty.AxisWeight[ch] = Convert.ToDouble(eW.Attributes.GetNamedItem("EmptyAxisWeight").Value);
                    WeightCalTable.Full.AxisWeight[ch] = Convert.ToDouble(eW.Attributes.GetNamedItem("FullAxisWeight").Value);
                }

                IEnumerator eSensors = xdoc.GetElementsByTagName("axis-sensor").GetEnumerator();
                while (eSensors.MoveNext())
                {
                    XmlElement eS = (XmlElement)eSensors.Current;
                    int ch = Convert.ToInt16(eS.Attributes.GetNamedItem("Index").Value) - 1;

                    WeightCalTable.Empty.SensorData[ch] = Convert.ToUInt16(eS.Attributes.GetNamedItem("EmptySensorData").Value);
                    WeightCalTable.Full.SensorData[ch] = Convert.ToUInt16(eS.Attributes.GetNamedItem("FullSensorData").Value);
                }
                return true;
            }
            catch
            {
                return false;
            }


        }

        /// <summary>
        /// The version strings are set by DownloadMainSettings.
        /// </summary>
        public override String ToString()
        {
            return "Melmetix monitor (HW " + HardwareVersion + ", FW " + FirmwareVersion + ")";
        }

        /// <summary>
        /// Fixed code for this monitor type; getCode returns the same string through the instance.
        /// </summary>
        public static string getCodeName()
        {
            return "monitor_v1";
        }

        public override String getCode()
        {
            return Monitor.getCodeName();
        }
    }
}
