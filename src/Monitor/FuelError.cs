/*
 * Decodes a fuel sensor status byte into flags: bit 3 is Timeout, bit 4 is Overflow and bit 5 is
 * LowVolume. Other bits are ignored.
 */
using System;

namespace privirex.Monitor
{
    public class FuelError
    {
        public bool Overflow { get; internal set; }
        public bool LowVolume { get; internal set; }

        public bool Timeout { get; internal set; }

        public FuelError(byte code)
        {
            // Each flag is its bit shifted down to position 0 and masked. For example, code 0x30
            // sets Overflow and LowVolume but not Timeout.
            Overflow = Convert.ToBoolean(0x01 & (code >> 4));
            LowVolume = Convert.ToBoolean(0x01 & (code >> 5));
            Timeout = Convert.ToBoolean(0x01 & (code >> 3));
        }

        /// <summary>
        /// Перегрузка ToString
        /// </summary>
        public override string ToString()
        {
            string ret = "";

            if (LowVolume)
                ret += "Низкий уровень топлива\r\n";
            if (Overflow)
                ret += "Выход за тарировочную кривую\r\n";
            if (Timeout)
                ret += "Таймаут чтения информации с датчика \r\n";

            // Trim removes the trailing CRLF, so one message has no line break. With no flags set
            // the result is empty.
            ret = ret.Trim();

            return ret;
        }
    }
}
