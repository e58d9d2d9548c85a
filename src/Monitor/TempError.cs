/*
 * Decodes a temperature sensor status byte: bit 7 is LowTemp, bit 6 is HiTemp and bit 2 is
 * Timeout.
 */
using System;

namespace privirex.Monitor
{
    public class TempError
    {
        public bool LowTemp { get; internal set; }
        public bool HiTemp { get; internal set; }

        public bool Timeout { get; internal set; }

        public TempError(byte code)
        {
            // For example, code 0xC4 sets all three flags, while 0x40 sets only HiTemp.
            LowTemp = Convert.ToBoolean(0x01 & (code >> 7));
            HiTemp = Convert.ToBoolean(0x01 & (code >> 6));
            Timeout = Convert.ToBoolean(0x01 & (code >> 2));
        }

        public override string ToString()
        {
            string ret = "";

            if (LowTemp)
                ret += "Низкая температура \r\n";
            if (HiTemp)
                ret += "Превышение температуры \r\n";
            if (Timeout)
                ret += "Таймаут чтения информации с датчика \r\n";

            // Removes the final CRLF and trailing space. With no flags set the result is an empty
            // string.
            ret = ret.Trim();

            return ret;
        }
    }
}
