/*
 * Base class for firmware programmers. It holds the target description in mcu and loads Intel HEX
 * firmware files from the application folder into memory images. When UseEncription is set, file
 * text is BlowFish CBC-decrypted before parsing. The plain text of the flash file is kept in
 * decrypt_flash for subclasses that pass it to an external tool. Subclasses implement start and
 * stop and report through result, and mcu must be set before either loader is called.
 */
using System;
using System.IO;
using System.IO.Ports;
using BlowFishCS;
using System.ComponentModel;
using System.Windows.Forms;

using HidSharp;

namespace privirex.Programmer
{
    abstract class mcuProgrammer
    {
        /// <summary>
        /// Key handed to BlowFish, used only when UseEncription is true.
        /// </summary>
        private string ENC_KEY = "ENCRYPTION_KEY_PLACEHOLDER";

        public microcontroller mcu = null;

        public int mcu_type = 0;

        /// <summary>
        /// False here, so both loaders read the files as plain text.
        /// </summary>
        private bool UseEncription = false;

        /// <summary>
        /// The full text of the last loaded file. decrypt_eep is filled only on the encrypted path.
        /// </summary>
        protected string decrypt_eep;
        protected string decrypt_flash;

        public memory fw_flash;
        public memory fw_eeprom;

        /// <summary>
        /// Shared outcome object that start() writes to and callers read after it returns.
        /// </summary>
        public mcuProgrammResult result = new mcuProgrammResult();

        protected BackgroundWorker bw;

        #region методы

        abstract public bool start();

        abstract public bool stop();

        /// <summary>
        /// Reads mcu.fw_file_name + ".hex" from the startup folder and copies data records into a
        /// flash image sized from mcu's geometry. It returns true only after every line parses, and
        /// only then assigns fw_flash.
        /// </summary>
        public bool _prog_open_flash_file()
        {
            try
            {
                using (StreamReader reader = new StreamReader(Application.StartupPath + "\\" + mcu.fw_file_name + ".hex"))
                {
                    if (UseEncription)
                    {
                        BlowFish fish = new BlowFish(ENC_KEY);
                        decrypt_flash = fish.Decrypt_CBC(reader.ReadToEnd());
                    }
                    else
                    {
                        decrypt_flash = reader.ReadToEnd();
                    }
                }

                // Records are read at fixed character positions, so a trailing '\r' left by
                // splitting only on '\n' does not change the parsed fields.
                string[] lines = decrypt_flash.Split('\n');

                int s = 0;

                memory m = new memory(mcu.WordsInFlashPage, mcu.ByteInFlashWord, mcu.TotalPagesInFlash, memBlockTypes.FLASH);

                foreach (string line in lines)
                {
                    // Skips the empty piece that follows a final newline.
                    if (line == "")
                        continue;

                    // Any line that is not a record aborts the whole load and leaves fw_flash
                    // unchanged.
                    if (line[0] != ':')
                        return false;

                    // Characters 7 and 8 hold the record type. Only "00" data records are copied,
                    // so end-of-file and address-extension records are skipped, and addresses are
                    // the 16-bit offsets alone.
                    if (line[0] == ':' && line[7] == '0' && line[8] == '0')
                    {
                        // data_len is overwritten by each data record, so after the loop it holds
                        // the byte count of the last record.
                        m.data_len = int.Parse(line.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                        // The address is built from its high byte and low byte. For
                        // ":10010000...", the count is 0x10=16 and the address is 0x0100=256, so
                        // hex pairs starting at character 9 fill data[256] through data[271].
                        s = (((byte)int.Parse(line.Substring(3, 2), System.Globalization.NumberStyles.HexNumber)) << 8);
                        s |= (byte)int.Parse(line.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);

                        for (int i = 0; i < m.data_len; i++)
                        {
                            m.data[s++] = (byte)int.Parse(line.Substring((9 + i * 2), 2), System.Globalization.NumberStyles.HexNumber);
                        }
                    }
                }

                fw_flash = m;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same parsing as the flash loader, but it reads the ".eep" file, marks the image as
        /// EEPROM, keeps each record's count in a local variable, and assigns fw_eeprom.
        /// </summary>
        public bool _prog_open_eeprom_file()
        {
            try
            {
                string[] lines;

                using (StreamReader reader = new StreamReader(Application.StartupPath + "\\" + mcu.fw_file_name + ".eep"))
                {
                    if (UseEncription)
                    {
                        BlowFish fish = new BlowFish(ENC_KEY);
                        decrypt_eep = fish.Decrypt_CBC(reader.ReadToEnd());
                        lines = decrypt_eep.Split('\n');
                    }
                    else
                    {
                        lines = reader.ReadToEnd().Split('\n');
                    }
                }

                int s = 0;

                memory m = new memory(mcu.WordsInFlashPage, mcu.ByteInFlashWord, mcu.TotalPagesInFlash, memBlockTypes.EEPROM);

                foreach (string line in lines)
                {
                    if (line == "")
                        continue;

                    if (line[0] != ':')
                        return false;

                    if (line[0] == ':' && line[7] == '0' && line[8] == '0')
                    {
                        int l = int.Parse(line.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                        s = (((byte)int.Parse(line.Substring(3, 2), System.Globalization.NumberStyles.HexNumber)) << 8);
                        s |= (byte)int.Parse(line.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);

                        for (int i = 0; i < l; i++)
                        {
                            m.data[s++] = (byte)int.Parse(line.Substring((9 + i * 2), 2), System.Globalization.NumberStyles.HexNumber);
                        }
                    }
                }

                fw_eeprom = m;

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion методы
    }
}
