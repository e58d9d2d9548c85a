/*
 * Tests the V1 and FLI monitor classes as FindMonitors builds them over V1StandIn and Fli7StandIn.
 * Settings are uploaded through one object and downloaded through a new one to check that each
 * value comes back. Telemetry fixtures are decoded field by field. Failing command codes show how
 * errors come out of each step, and two checks run on objects built without a device.
 */
using System.Linq;
using MonitorStandIn;
using privirex.Monitor;
using privirex.Monitor.FLI;
using Xunit;

namespace privirex.Tests
{
    /// <summary>Both models through the real classes, as FindMonitors hands them out.</summary>
    public class MonitorTests
    {
        static StandInMonitor Install(string model)
        {
            // Each call installs one device, so Fresh() with index 0 always gets the monitor
            // created here.
            StandInMonitor s = model == "V1" ? (StandInMonitor)new V1StandIn() : new Fli7StandIn();
            s.Serial = "SN-" + model;
            StandInDeviceList.Install(s);
            return s;
        }

        [Theory]
        [InlineData("V1")]
        [InlineData("FLI")]
        public void UploadedSettingsComeBackOnTheNextDownload(string model)
        {
            Install(model);
            MonitorBase m = Helpers.Fresh();
            // The monitor class comes from the installed device: V1.Monitor for V1StandIn and
            // Indicatorv7 for Fli7StandIn.
            Assert.Equal(model == "V1" ? typeof(privirex.Monitor.V1.Monitor) : typeof(Indicatorv7), m.GetType());
            Assert.Equal("1.2", m.HardwareVersion);
            Assert.Equal("3.4", m.FirmwareVersion);
            Assert.Equal("SN-" + model, m.SerialNumber);

            m.MonitorAddress = 40;
            m.EnergySaveMode = EnergySaveModes.MODE_TIMEOUT;
            m.EnergySavingTimeout = 60;
            m.Rs485Active = true;
            m.Rs485Timeout = 150;
            m.Rs485Address[1] = 7;
            m.Rs485Average[1] = 9;
            m.AdcDelay = 30;
            m.AdcAverage[1] = 4;
            m.AdcKoef[1] = 1.5;
            m.sourceFuel[1] = Sources.RS485_2;
            m.sourceTemp[1] = Sources.TEMP_RS485_2;
            m.FuelTankVolume[1] = 500;
            m.FuelLowAlarm[1] = 50;
            m.TempLowAlarm[1] = -12.5;
            m.TempHiAlarm[1] = 85;
            m.DS18B20_ROMS[1] = "28FF0102030405AB";
            m.DS18B20_ROMS[0] = "0000000000000000";
            // The last row gets x 4095, the point that checkCalTable looks for with an RS485 fuel
            // source, as the last test shows; this tank uses RS485_2.
            m.FuelCalTable[1].rows[99] = new Point(4095, 480);
            // These settings are set and checked only for V1.
            if (model == "V1")
            {
                m.Brightless = 200;
                m.BuzzerEnable = true;
                m.Language = Languages.RU;
                m.AlarmInterval = 20;
                m.AlarmDuration = 3;
                m.sourceWeight[1] = Sources.AN2;
                // The axis config is set through getInstance and checked after the round trip by
                // comparing getId.
                m.axis_config = AxisConfig.getInstance(AxisConfig.AXIS_3_S1);
                m.WeightCalTable.Full.AxisWeight[3] = 12.5;
                m.WeightCalTable.Empty.SensorData[1] = 321;
                m.WeightHiAlarm = 40.5;
            }
            // r is a new object from a new download, so each assertion below shows that the value
            // reached the device.
            Assert.True(m.UploadSettings().IsSuccess());

            MonitorBase r = Helpers.Fresh();
            Assert.Equal(40, r.MonitorAddress);
            Assert.Equal(EnergySaveModes.MODE_TIMEOUT, r.EnergySaveMode);
            Assert.Equal(60, r.EnergySavingTimeout);
            Assert.True(r.Rs485Active);
            Assert.Equal(150, r.Rs485Timeout);
            Assert.Equal(7, r.Rs485Address[1]);
            Assert.Equal(9, r.Rs485Average[1]);
            Assert.Equal(30, r.AdcDelay);
            Assert.Equal(4, r.AdcAverage[1]);
            Assert.Equal(1.5, r.AdcKoef[1]);
            Assert.Equal(Sources.RS485_2, r.sourceFuel[1]);
            Assert.Equal(Sources.TEMP_RS485_2, r.sourceTemp[1]);
            Assert.Equal(500u, r.FuelTankVolume[1]);
            Assert.Equal(50u, r.FuelLowAlarm[1]);
            Assert.Equal(-12.5, r.TempLowAlarm[1]);
            Assert.Equal(85, r.TempHiAlarm[1]);
            Assert.Equal("28FF0102030405AB", r.DS18B20_ROMS[1]);
            Assert.Equal(4095, r.FuelCalTable[1].rows[99].x);
            Assert.Equal(480u, r.FuelCalTable[1].rows[99].y);
            if (model == "V1")
            {
                Assert.Equal(200, r.Brightless);
                Assert.True(r.BuzzerEnable);
                Assert.Equal(Languages.RU, r.Language);
                Assert.Equal(20, r.AlarmInterval);
                Assert.Equal(3, r.AlarmDuration);
                Assert.Equal(Sources.AN2, r.sourceWeight[1]);
                Assert.Equal(AxisConfig.AXIS_3_S1, r.axis_config.getId());
                Assert.Equal(12.5, r.WeightCalTable.Full.AxisWeight[3]);
                Assert.Equal(321, r.WeightCalTable.Empty.SensorData[1]);
                Assert.Equal(40.5, r.WeightHiAlarm);
            }
        }

        [Theory]
        [InlineData("V1")]
        [InlineData("FLI")]
        public void SetSerialNumberChangesTheSerialOfTheNextDownload(string model)
        {
            Install(model);
            Assert.True(Helpers.Fresh().SetSerialNumber("NEW-7").IsSuccess());
            Assert.Equal("NEW-7", Helpers.Fresh().SerialNumber);
        }

        [Fact]
        public void V1TelemetryDecodesTheReadings()
        {
            // The three error bytes decode as follows: fuel 0x20 sets LowVolume, temperature 0x80
            // sets LowTemp, and weight 0x41 sets both HiWeight1 and Timeout.
            V1StandIn s = new V1StandIn { Battery = 12.6, Cargo = 5, Total = 12, WeightErrors = 0x41 };
            s.Fuel[3] = 70000; s.Temp[1] = -20; s.Weight[5] = 9; s.FuelErrors[2] = 0x20; s.TempErrors[0] = 0x80;
            s.Adc[3] = 1000; s.Rs485[5] = 3000; s.Rs485Temp[5] = -7; s.OneWire[1] = -3;
            s.OneWireRom[1] = new byte[] { 0x28, 1, 2, 3, 4, 5, 6, 0xAB };
            StandInDeviceList.Install(s);
            TelemetryBase t = Helpers.Fresh().ReadTelemetry();

            // A battery of 12.6 comes back as 12 for V1, while the FLI test gets 12.45 to three
            // places.
            Assert.Equal(12, t.Battery);
            // 70000 does not fit in 16 bits but is decoded intact.
            Assert.Equal(70000, t.Fuel[3]);
            Assert.Equal(-20, t.Temp[1]);
            Assert.Equal(9, t.Weight[5]);
            Assert.Equal(5, t.WeightCargo);
            Assert.Equal(12, t.WeightTotal);
            Assert.True(t.FuelError[2].LowVolume);
            Assert.True(t.TempError[0].LowTemp);
            Assert.True(t.WeightError.HiWeight1 && t.WeightError.Timeout);
            Assert.Equal(1000, t.AdcInput[3]);
            Assert.Equal(3000, t.Rs485Input[5]);
            Assert.Equal(-7, t.Rs485Temp[5]);
            Assert.Equal(-3, t.OneWireInput[1]);
            // The eight ROM bytes come back as sixteen uppercase hex digits in the order sent.
            Assert.Equal("28010203040506AB", t.OneWireROM[1]);
            // getSensorValue maps RS485_6 to Rs485Input[5] (3000) and AN4 to AdcInput[3] (1000).
            Assert.Equal(3000, t.getSensorValue(Sources.RS485_6));
            Assert.Equal(1000, t.getSensorValue(Sources.AN4));
        }

        [Fact]
        public void FliTelemetryDecodesTheReadings()
        {
            Fli7StandIn s = new Fli7StandIn { Battery = 12.45 };
            // For FLI, fuel error 0x08 sets Timeout and temperature error 0x40 sets HiTemp.
            s.Fuel[1] = 300; s.Temp[2] = -10; s.FuelErrors[1] = 0x08; s.TempErrors[2] = 0x40;
            s.Adc[1] = 700; s.Rs485[1] = 2500; s.Rs485Temp[1] = 30; s.OneWire[2] = -25;
            s.OneWireRom[2] = new byte[] { 0x28, 1, 2, 3, 4, 5, 6, 7, 8 };
            StandInDeviceList.Install(s);
            TelemetryBase t = Helpers.Fresh().ReadTelemetry();

            Assert.Equal(12.45, t.Battery, 3);
            Assert.Equal(300, t.Fuel[1]);
            Assert.Equal(-10, t.Temp[2]);
            Assert.True(t.FuelError[1].Timeout);
            Assert.True(t.TempError[2].HiTemp);
            Assert.Equal(700, t.AdcInput[1]);
            Assert.Equal(2500, t.Rs485Input[1]);
            Assert.Equal(30, t.Rs485Temp[1]);
            Assert.Equal(-25, t.OneWireInput[2]);
            // A nine-byte ROM gives eighteen hex digits.
            Assert.Equal("280102030405060708", t.OneWireROM[2]);
            Assert.Equal(300, t.getSensorValue(Sources.TEMP_RS485_2));
        }

        [Theory]
        [InlineData("V1")]
        [InlineData("FLI")]
        public void AFailedRequestFailsTheStep(string model)
        {
            StandInMonitor s = Install(model);
            MonitorBase m = Helpers.Fresh();

            // Codes added to Failing stay there, so each later step runs with the earlier codes
            // still failing. 0x41 makes ReadTelemetry return null, 0x03 fails the download, and
            // 0x11 fails the upload with the step name UploadFuelCalTablePart added to the
            // message.
            s.Failing.Add(0x41);
            Assert.Null(m.ReadTelemetry());

            s.Failing.Add(0x03);
            MonitorResponse r = m.DownloadSettings();
            Assert.False(r.IsSuccess());
            Assert.Equal("CMD execute error", r.getMessage());

            s.Failing.Add(0x11);
            r = m.UploadSettings();
            Assert.False(r.IsSuccess());
            Assert.Equal("CMD execute error UploadFuelCalTablePart", r.getMessage());
        }

        [Fact]
        public void AddressesInsideTheOutputBlockIntersect()
        {
            // checkAddressIntersect returns true when the RS485 address is clear of the block
            // starting at MonitorAddress. With 10, address 16 passes while 15 and 10 fail, so the
            // block covers 10 through 15. With MonitorAddress 0, address 10 passes again.
            privirex.Monitor.V1.Monitor m = new privirex.Monitor.V1.Monitor { MonitorAddress = 10 };
            m.Rs485Address[2] = 16;
            Assert.True(m.checkAddressIntersect());
            m.Rs485Address[2] = 15;
            Assert.False(m.checkAddressIntersect());
            m.Rs485Address[2] = 10;
            Assert.False(m.checkAddressIntersect());
            m.MonitorAddress = 0;
            Assert.True(m.checkAddressIntersect());
        }

        [Fact]
        public void AnRs485FuelSensorNeedsAPointAt4095()
        {
            Indicatorv7 m = new Indicatorv7();
            m.LoadDefault();
            // The defaults give fuel channel 0 an RS485_1 source and a table that passes the
            // check.
            Assert.Equal(Sources.RS485_1, m.sourceFuel[0]);
            Assert.True(m.checkCalTable());
            // Overwriting row 1 makes the check fail, so row 1 held the 4095 point in the
            // defaults.
            m.FuelCalTable[0].rows[1] = new Point(4000, 4000);
            Assert.False(m.checkCalTable());
            // With an analog source, the same table passes.
            m.sourceFuel[0] = Sources.AN1;
            Assert.True(m.checkCalTable());
            m.sourceFuel[0] = Sources.RS485_1;
            // A 4095 point in row 5 satisfies the check too, so the point may sit in any row.
            m.FuelCalTable[0].rows[5] = new Point(4095, 100);
            Assert.True(m.checkCalTable());
        }
    }
}
