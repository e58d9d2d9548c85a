/*
 * Decodes a weight status byte. Bits 0 to 5 each flag an overload on axes 1 to 6, bit 6 flags a
 * sensor read timeout, and bit 7 is ignored. ToString lists one line per set flag.
 */
using System;

namespace privirex.Monitor
{
    public class WeightError
    {
        public bool HiWeight1 { get; internal set; }
        public bool HiWeight2 { get; internal set; }
        public bool HiWeight3 { get; internal set; }
        public bool HiWeight4 { get; internal set; }
        public bool HiWeight5 { get; internal set; }
        public bool HiWeight6 { get; internal set; }


        public bool Timeout { get; internal set; }


        public WeightError(byte code)
        {
            // Bit n maps to axis n+1. For example, code 0x41 sets HiWeight1 and Timeout, and 0x24
            // sets HiWeight3 and HiWeight6.
            HiWeight1 = Convert.ToBoolean(0x01 & (code));
            HiWeight2 = Convert.ToBoolean(0x01 & (code >> 1));
            HiWeight3 = Convert.ToBoolean(0x01 & (code >> 2));
            HiWeight4 = Convert.ToBoolean(0x01 & (code >> 3));
            HiWeight5 = Convert.ToBoolean(0x01 & (code >> 4));
            HiWeight6 = Convert.ToBoolean(0x01 & (code >> 5));
            Timeout = Convert.ToBoolean(0x01 & (code >> 6));
        }

        public override string ToString()
        {
            string ret = "";

            // Messages appear in axis order, followed by the timeout message, and are joined with
            // CRLF.
            if (HiWeight1)
                ret += "Перегрузка по 1 оси \r\n";
            if (HiWeight2)
                ret += "Перегрузка по 2 оси \r\n";
            if (HiWeight3)
                ret += "Перегрузка по 3 оси \r\n";
            if (HiWeight4)
                ret += "Перегрузка по 4 оси \r\n";
            if (HiWeight5)
                ret += "Перегрузка по 5 оси \r\n";
            if (HiWeight6)
                ret += "Перегрузка по 6 оси \r\n";
            if (Timeout)
                ret += "Таймаут чтения информации с датчиков \r\n";

            // The trailing CRLF and space are trimmed, so a code of 0 produces an empty string.
            ret = ret.Trim();

            return ret;
        }
    }
}
