/*
 * Tests firmware flashing. The stubs folder goes on PATH, so dfu-programmer resolves to the stub
 * there, and ManagementObjectSearcher.Entities sets which USB devices the WMI query finds. HEX
 * files are written under the names the programmer reads from Application.StartupPath, and Dispose
 * deletes them after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using privirex.Monitor.FLI;
using privirex.Programmer;
using Xunit;

namespace privirex.Tests
{
    /// <summary>Firmware update through the DFU programmer stand-in (stubs/dfu-programmer.exe on PATH) and the WMI stand-in.</summary>
    public class FirmwareTests : IDisposable
    {
        readonly string afd = Path.Combine(Application.StartupPath, "melmetix_fli_afd.hex");
        readonly string v7 = Path.Combine(Application.StartupPath, "melmetix_fli_v7.hex");

        public FirmwareTests()
        {
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            // The stubs folder is put first, with a colon as the separator, so it is searched
            // before the existing PATH entries.
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        public void Dispose()
        {
            File.Delete(afd);
            File.Delete(v7);
        }

        /// <summary>An Intel HEX data record.</summary>
        static string Record(int address, params byte[] data)
        {
            // The record bytes are the data length, the high and low bytes of the address, record
            // type 0 (data), then the data.
            byte[] b = new byte[] { (byte)data.Length, (byte)(address >> 8), (byte)address, 0 }.Concat(data).ToArray();
            // The checksum is the two's complement of the byte sum, cut to one byte. For
            // Record(0x1A40, 0xAB) the bytes 01 1A 40 00 AB sum to 262, and (byte)-262 is 250, so
            // the record is :011A4000ABFA.
            return ":" + BitConverter.ToString(b).Replace("-", "") + ((byte)-b.Sum(x => x)).ToString("X2");
        }

        /// <summary>
        /// Two data records at 0x0100 and 0x1A40, then the end-of-file record.
        /// </summary>
        static readonly string Hex = Record(0x0100, 0x0C, 0x94, 0x5C) + "\n" + Record(0x1A40, 0xAB) + "\n:00000001FF\n";

        [Fact]
        public void FirmwareButtonFlashesABoardInBootloaderMode()
        {
            Helpers.InstallV1();
            // With no WMI entities the first click finds no bootloader device, and the status
            // label shows that message.
            ManagementObjectSearcher.Entities.Clear();
            using (main f = Helpers.Pick())
            {
                File.WriteAllText(afd, Hex);
                Helpers.Call(f, "firmwareButton_Click");
                Assert.Equal("Устройство в режиме загрузчика не найдено", Helpers.Field<ToolStripStatusLabel>(f, "statusLabel").Text);

                // A Win32_PnPEntity with this Description lets the second click find the board and
                // flash it.
                ManagementObjectSearcher.Entities.Add(new ManagementObject("Win32_PnPEntity", new Dictionary<string, object> {
                    { "DeviceID", "USB\\1" }, { "PNPDeviceID", "USB\\1" }, { "Description", "ATxmega32A4U" } }));
                Helpers.Call(f, "firmwareButton_Click");
                Assert.Equal("Успешно", Helpers.Field<ToolStripStatusLabel>(f, "statusLabel").Text);
            }
            // Entities is a static list, so it is emptied again for the other tests.
            ManagementObjectSearcher.Entities.Clear();
        }

        [Fact]
        public void TheFlashFileIsReadOrRefused()
        {
            // start runs before any flash file exists, so it must fail with the file-open error
            // text.
            mcuProgrammerFlip p = new mcuProgrammerFlip(new USBDeviceInfo("", "", ""));
            p.start();
            Assert.False(p.result.Success);
            Assert.Equal("Невозможно открыть файл с flash", p.result.ErrorText);

            File.WriteAllText(afd, Hex);
            Assert.True(p._prog_open_flash_file());
            // fw_flash.data is indexed by the absolute address from each record, so the bytes sit
            // at 0x100 and 0x1A40.
            Assert.Equal(new byte[] { 0x0C, 0x94, 0x5C }, p.fw_flash.data.Skip(0x100).Take(3));
            Assert.Equal(0xAB, p.fw_flash.data[0x1A40]);

            File.Delete(afd); // the reader above is left open: a new file
            // A line after the end-of-file record that is not a valid record makes reading the
            // file fail.
            File.WriteAllText(afd, Hex + "garbage\n");
            Assert.False(p._prog_open_flash_file());
        }

        [Fact]
        public void Indicatorv7ProgramRunsTheProgrammer()
        {
            // program returns false while the v7 HEX file is absent, and true once it exists.
            Assert.False(Indicatorv7.program());
            File.WriteAllText(v7, Hex);
            Assert.True(Indicatorv7.program());
        }
    }
}
