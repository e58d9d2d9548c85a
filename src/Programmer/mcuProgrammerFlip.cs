/*
 * Programs a board through the external dfu-programmer tool. The board is found through WMI as a
 * PnP entity described as ATxmega32A4U. start() runs open, then loads the flash file, then calls
 * startDFUprogrammer; it stops at the first failure and records the outcome in result. The flash
 * text loaded by the base class is written to a temporary temp.hex, passed to the tool for erase,
 * flash and launch, and deleted afterwards.
 */
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;

using System.Management;

using HidSharp;
using System.Windows.Forms;

namespace privirex.Programmer
{
    class mcuProgrammerFlip : mcuProgrammer
    {
        #region поля

        private USBDeviceInfo usb = null;

        #endregion

        #region конструкторы

        /// <summary>
        /// The target is fixed to MELMETIX_FLI_AFD, so the firmware file loaded is
        /// melmetix_fli_afd.hex.
        /// </summary>
        public mcuProgrammerFlip(USBDeviceInfo u)
        {
            usb = u;
            mcu = new microcontroller(microcontroller.MELMETIX_FLI_AFD);
        }

        #endregion конструкторы

        #region методы

        /// <summary>
        /// Получить список Flip устройств
        /// </summary>
        static public List<USBDeviceInfo> GetFlipDevices()
        {
            // Each matching PnP entity becomes one USBDeviceInfo built from its DeviceID,
            // PNPDeviceID and Description. If nothing matches, the list is empty.
            List<USBDeviceInfo> l = new List<USBDeviceInfo>();
            ManagementObjectCollection moc;
            using (ManagementObjectSearcher mosearch = new ManagementObjectSearcher("Select * From Win32_PnPEntity WHERE Description='ATxmega32A4U'"))
            {
                moc = mosearch.Get();
            }
            foreach (ManagementObject mo in moc)
            {
                l.Add(new USBDeviceInfo((string)mo.GetPropertyValue("DeviceID"), (string)mo.GetPropertyValue("PNPDeviceID"), (string)mo.GetPropertyValue("Description")));
            }
            moc.Dispose();

            return l;
        }

        /// <summary>
        /// Requires decrypt_flash to be filled by _prog_open_flash_file first. It returns true only
        /// when the flash step exits with code 0.
        /// </summary>
        public bool startDFUprogrammer()
        {
            bool ret = false;
            string path = Path.GetDirectoryName(Application.ExecutablePath) + "\\temp.hex";

            StreamWriter writer = new StreamWriter(path);
            writer.Write(decrypt_flash);
            writer.Close();

            using (Process extProc = new Process())
            {
                extProc.StartInfo.WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                extProc.StartInfo.FileName = "dfu-programmer.exe";
                extProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // A nonzero exit code from erase returns false, and the flash step is never run.
                extProc.StartInfo.Arguments = "atxmega32a4u erase --force";
                extProc.Start();

                extProc.WaitForExit();

                if (extProc.ExitCode != 0)
                    return false;

                // The path is quoted so that a folder containing spaces still reaches the tool as
                // one argument.
                extProc.StartInfo.Arguments = "atxmega32a4u flash --suppress-bootloader-mem \"" + path + "\"";
                extProc.Start();

                extProc.WaitForExit();

                ret = extProc.ExitCode == 0;

                // Launch runs whether or not flashing succeeded, and its exit code does not affect
                // ret.
                extProc.StartInfo.Arguments = "atxmega32a4u launch";
                extProc.Start();

                extProc.WaitForExit();
            }

            File.Delete(path);

            return ret;
        }

        /// <summary>
        /// Always returns true. Success or failure is reported only through result, whose ErrorText
        /// names the first step that failed.
        /// </summary>
        public override bool start()
        {
            if (!open())
            {
                result.Success = false;
                result.Error = true;
                result.ErrorText = "Невозможно открыть usb устройство";
            }
            else if (!_prog_open_flash_file())
            {
                result.Success = false;
                result.Error = true;
                result.ErrorText = "Невозможно открыть файл с flash";
            }
            else if (!startDFUprogrammer())
            {
                result.Success = false;
                result.Error = true;
                result.ErrorText = "Возникла ошибка при прошивки (flip)";
            }
            else
            {
                result.Success = true;
                result.Error = false;
                // Percent is set only on success. A failure leaves it at whatever value it held
                // before.
                result.Percent = 100;
                result.ErrorText = "Успешно";
            }

            return true;
        }

        public override bool stop()
        {
            return true;
        }

        /// <summary>
        /// Always reports success, so the first real check in start() is loading the flash file.
        /// </summary>
        private bool open()
        {
            return true;
        }
  
        private bool hid_write(byte[] buff)
        {
            return true;
        }

        #endregion методы
    }
}
