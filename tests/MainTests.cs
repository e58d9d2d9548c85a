using System.IO;
using System.Windows.Forms;
using MonitorStandIn;
using privirex.Components;
using privirex.Monitor;
using Xunit;

namespace privirex.Tests
{
    /// <summary>The main window, driven as a user does, with the stand-ins in place.</summary>
    public class MainTests
    {
        [Fact]
        public void WriteStoresTheEditedSettingsInTheMonitor()
        {
            Helpers.InstallV1();
            using (main f = Helpers.Pick())
            {
                // Address 33 and Russian are set in the form's controls; only the write handler
                // sends them to the device.
                Helpers.Field<NumericUpDown>(f, "address").Value = 33;
                Helpers.Field<ComboBox>(f, "language").SelectedValue = Languages.RU;
                Helpers.Call(f, "writeButton_Click");
                Assert.Equal("Настройки записаны", Helpers.Field<ToolStripStatusLabel>(f, "statusLabel").Text);
            }
            MonitorBase m = Helpers.Fresh();
            Assert.Equal(33, m.MonitorAddress);
            Assert.Equal(Languages.RU, m.Language);
        }

        [Fact]
        public void WriteRefusesAnRs485AddressInsideTheOutputAddresses()
        {
            Helpers.InstallV1();
            using (main f = Helpers.Pick())
            {
                Helpers.Field<NumericUpDown>(f, "address").Value = 10;
                // A monitor address of 10 with an RS485 address of 12 falls in the block that
                // checkAddressIntersect rejects, so the write stops with a message naming RS485.
                Helpers.Field<NumericUpDown[]>(f, "rs485Address")[0].Value = 12;
                Helpers.Call(f, "writeButton_Click");
                Assert.Contains("RS485", Helpers.Field<ToolStripStatusLabel>(f, "statusLabel").Text);
            }
            // Address 0 is the fresh V1StandIn's own, which shows nothing was written.
            Assert.Equal(0, Helpers.Fresh().MonitorAddress);
        }

        [Fact]
        public void DefaultsAreWrittenAfterAFailedRead()
        {
            V1StandIn s = new V1StandIn();
            s.Failing.Add(0x20);
            StandInDeviceList.Install(s);
            using (main f = Helpers.Pick())
            {
                // Failing is cleared after Pick, so the defaults can be written; the re-read
                // address of 10 is the default.
                s.Failing.Clear();
                Helpers.Call(f, "defaultsButton_Click");
                Helpers.Call(f, "writeButton_Click");
                Assert.Equal("Настройки записаны", Helpers.Field<ToolStripStatusLabel>(f, "statusLabel").Text);
            }
            Assert.Equal(10, Helpers.Fresh().MonitorAddress);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void SavedSettingsOpenAgain(int model)
        {
            // Two devices are installed, so index 0 is the V1 and index 1 is the FLI model.
            StandInDeviceList.Install(new V1StandIn(), new Fli7StandIn());
            MonitorBase m = Helpers.Fresh(model);
            m.MonitorAddress = 21;
            m.Rs485Address[1] = 5;
            m.AdcKoef[0] = 0.25;
            m.DS18B20_ROMS[1] = "28FF0102030405AB";
            m.FuelCalTable[1].rows[3] = new Point(100, 200);
            string file = Path.GetTempFileName();
            Assert.True(m.Save(file));
            // The same file also has to load into a second monitor object from a new FindMonitors
            // call.
            Assert.True(MonitorBase.FindMonitors()[model].Load(file));

            // r is read from the device, which never received these values, so the asserted values
            // can only come from the file.
            MonitorBase r = Helpers.Fresh(model);
            Assert.True(r.Load(file));
            Assert.Equal(21, r.MonitorAddress);
            Assert.Equal(5, r.Rs485Address[1]);
            Assert.Equal(0.25, r.AdcKoef[0]);
            Assert.Equal(200u, r.FuelCalTable[1].rows[3].y);
            // The ROM string is asserted only for model 1.
            if (model == 1) Assert.Equal("28FF0102030405AB", r.DS18B20_ROMS[1]);
            File.Delete(file);
        }

        [Fact]
        public void ATimerTickShowsTheReadings()
        {
            V1StandIn s = new V1StandIn { Battery = 24 };
            s.Fuel[0] = 150; s.Temp[1] = 36.6; s.Weight[1] = 8;
            StandInDeviceList.Install(s);
            using (main f = Helpers.Pick())
            {
                Helpers.Call(f, "telemetryTimer_Tick");
                Assert.Equal("150", Helpers.Field<TextBox>(Helpers.Field<FuelChannel[]>(f, "fuel")[0], "Fuel").Text);
                Assert.StartsWith("36.6", Helpers.Field<Label[]>(f, "tempValue")[1].Text);
                Assert.Equal("8", Helpers.Field<Label[]>(f, "weightValue")[1].Text);
                // The battery label shows the value followed by a space and the letter В.
                Assert.Equal("24 В", Helpers.Field<Label>(f, "battery").Text);

                // Once 0x40 fails, the next tick leaves a no-answer message in the status label.
                s.Failing.Add(0x40);
                Helpers.Call(f, "telemetryTimer_Tick");
                Assert.Equal("Нет ответа на запрос показаний", Helpers.Field<ToolStripStatusLabel>(f, "statusLabel").Text);
            }
        }
    }
}
