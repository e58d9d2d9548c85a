/*
 * Runs the cli command-line class against a freshly installed V1StandIn and checks what it prints,
 * with Console output captured for each run. The tests round-trip a settings file by downloading
 * it, editing its text and uploading it, and check that a rule on fuel calibration rejects an
 * upload. They also cover the serial command, the list output and the usage text.
 */
using System;
using System.IO;
using Xunit;

namespace privirex.Tests
{
    /// <summary>The command line on the first monitor found.</summary>
    public class CliTests
    {
        /// <summary>
        /// Console.Out is swapped for a StringWriter only while the cli constructor runs, and the
        /// finally block puts it back even if a command throws, so later tests don't write into
        /// this buffer.
        /// </summary>
        static string Run(params string[] args)
        {
            TextWriter old = Console.Out;
            StringWriter w = new StringWriter();
            Console.SetOut(w);
            try { new cli(args); }
            finally { Console.SetOut(old); }
            return w.ToString();
        }

        [Fact]
        public void AnEditedFileIsUploaded()
        {
            Helpers.InstallV1();
            string file = Path.GetTempFileName();
            Assert.Contains("Settings saved", Run("download", file));
            // The edit depends on the downloaded file holding the attribute as Brightless="0",
            // which is the fresh V1StandIn's value; otherwise Replace finds nothing and the
            // assertion on 99 fails.
            File.WriteAllText(file, File.ReadAllText(file).Replace("Brightless=\"0\"", "Brightless=\"99\""));
            Assert.Contains("Settings written", Run("upload", file));
            Assert.Equal(99, Helpers.Fresh().Brightless);
            File.Delete(file);
        }

        [Fact]
        public void UploadRefusesAFuelSensorWithoutAPointAt4095()
        {
            Helpers.InstallV1();
            string file = Path.GetTempFileName();
            Run("download", file);
            // Only the fuel source changes; the calibration table is left without a point at x
            // 4095, so the upload output must name 4095 as the reason for refusing.
            File.WriteAllText(file, File.ReadAllText(file).Replace("FUEL1=\"NONE\"", "FUEL1=\"RS485_1\""));
            Assert.Contains("4095", Run("upload", file));
            File.Delete(file);
        }

        [Fact]
        public void SerialSetsTheSerialNumber()
        {
            Helpers.InstallV1();
            Assert.Contains("Serial number set", Run("serial", "CLI-5"));
            Assert.Equal("CLI-5", Helpers.Fresh().SerialNumber);
            Assert.Contains("SN CLI-5", Run("list"));
        }

        [Fact]
        public void AnUnknownCommandPrintsTheUsage()
        {
            Helpers.InstallV1();
            // An unknown command and a download with no file name both fall back to the usage
            // text.
            Assert.StartsWith("Usage:", Run("format"));
            Assert.StartsWith("Usage:", Run("download"));
        }
    }
}
