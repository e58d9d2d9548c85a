/*
 * Describes a target board's memory layout and its firmware file base name. The constructor fills
 * these by board id. get() ignores both of its arguments and always returns the MELMETIX_FLI_AFD
 * layout.
 */
using System.IO.Ports;
using HidSharp;

namespace privirex.Programmer
{
    class microcontroller
    {
        public const int MELMETIX_FLI_A = 0x01;
        public const int MELMETIX_FLI_D = 0x02;
        public const int MELMETIX_FLI_D2 = 0x03;
        public const int MELMETIX_FLI_AFD = 0x04;

        #region настройки платы

        public int TotalPagesInFlash = 0;

        public int TotalPagesInEEPROM = 0;

        public int WordsInFlashPage = 0;

        public int BytesInEEPROMPage = 0;

        public int ByteInFlashWord = 0;

        public int BOOTSIZE = 0;

        public byte deviceType = 0;

        /// <summary>
        /// Base name without an extension. The loaders append ".hex" or ".eep" and look for the
        /// file in the application startup folder.
        /// </summary>
        public string fw_file_name = "";

        #endregion настройки платы

        #region конструкторы

        public microcontroller(int id)
        {
            // Only MELMETIX_FLI_AFD sets values; any other id leaves every size at zero and the
            // file name empty.
            switch (id)
            {
                case MELMETIX_FLI_AFD:
                    TotalPagesInFlash = 256;
                    TotalPagesInEEPROM = 128;
                    // For this board the flash image is 256 pages × 64 words × 2 bytes = 32768
                    // bytes, which is the array size that memory allocates.
                    WordsInFlashPage = 64;
                    BytesInEEPROMPage = 4;
                    ByteInFlashWord = 2;
                    BOOTSIZE = 512;
                    deviceType = 1;
                    fw_file_name = "melmetix_fli_afd";
                    break;
            }
        }

        /// <summary>
        /// Both the serial port and the HID device are ignored, and every call builds a new
        /// MELMETIX_FLI_AFD instance.
        /// </summary>
        public static microcontroller get(SerialPort com_port = null, HidDevice usb_hid = null)
        {
            return new microcontroller(MELMETIX_FLI_AFD);
        }

        #endregion конструкторы        
    }
}
