/*
 * Tests the Converter class over a serial link opened by stubs/converter_standin.py, started in
 * python3 with command-line options for the address, readings and faults. The script prints the
 * port path as its first output line, and each test connects to that path. xUnit builds a new
 * instance for each test, so each test starts with a converter at address 3 reporting level 1500
 * and temperature -4, and Dispose stops it.
 */
using System;
using System.Diagnostics;
using System.IO;
using privirex.Converter;
using Xunit;

namespace privirex.Tests
{
    /// <summary>The Converter class on the converter stand-in's pseudo-terminal.</summary>
    public class ConverterTests : IDisposable
    {
        Process standIn;
        string port;

        public ConverterTests()
        {
            Start("--address 3 --level 1500 --temp -4");
        }

        void Start(string args)
        {
            // The path climbs four directories from the test output directory to the stubs folder.
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/converter_standin.py");
            standIn = Process.Start(new ProcessStartInfo("python3", script + " " + args)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until the script prints its port, so no test starts before the link
            // exists.
            port = standIn.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // SIGTERM lets the stand-in remove its link
            Process.Start("kill", "-TERM " + standIn.Id).WaitForExit();
            // The first WaitForExit waits for kill itself; this one waits for the script, so its
            // link is gone before Start opens a new one.
            standIn.WaitForExit();
        }

        [Fact]
        public void ConnectReadsTheLevelAndTemperature()
        {
            Converter.Converter c = new Converter.Converter(port, 3);
            Assert.True(c.connect());
            ConverterValue v = c.readValue();
            Assert.Equal(1500, v.Level);
            Assert.Equal(-4, v.Temp);
            c.disconnect();
        }

        [Fact]
        public void ADamagedReplyIsAskedAgainAndASlowOneIsReadWhole()
        {
            // The script is restarted with faults: each of the first two garbled replies makes one
            // connect return false, the third connect succeeds, and a reply split into pieces is
            // still read whole, giving level 1234.
            Dispose();
            Start("--address 3 --garble 2 --split 100");
            Converter.Converter c = new Converter.Converter(port, 3);
            Assert.False(c.connect());
            Assert.False(c.connect());
            Assert.True(c.connect());
            Assert.Equal(1234, c.readValue().Level);
            c.disconnect();
        }

        [Fact]
        public void SavedSettingsReadBackAndMoveTheAddress()
        {
            // Address 255 still reaches the converter set to 3, as the connect assertion shows.
            Converter.Converter c = new Converter.Converter(port, 255);
            Assert.True(c.connect());
            ConverterSettings s = new ConverterSettings { addr = 9, average = 16, startup = 100 };
            Assert.True(c.saveSettings(s));
            Assert.True(s.Equals(c.readSettings()));
            Assert.NotNull(c.readValue());
            c.disconnect();

            // After the save moved the converter to 9, address 3 no longer answers.
            Converter.Converter old = new Converter.Converter(port, 3);
            Assert.False(old.connect());
        }

        [Fact]
        public void AConverterAtAnotherAddressDoesNotAnswer()
        {
            Assert.False(new Converter.Converter(port, 4).connect());
        }
    }
}
