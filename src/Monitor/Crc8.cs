/*
 * Computes an 8-bit checksum over a byte range. Bits are taken least significant first, and the
 * register is shifted right with the feedback value 24 (0x18).
 */
namespace privirex.Monitor
{
    /// <summary>
    /// Класс для расчета контрольных сумм
    /// </summary>
    public static class Crc8
    {
        /// <summary>
        /// Генерация контрольной суммы
        /// </summary>
        public static byte gen(byte[] data_in, int indx_start=0, int byte_count=-1)
        {
            // -1 means the count is data_in.Length, counted from indx_start. An empty array with
            // the defaults returns 0.
            if (byte_count == -1)
                byte_count = data_in.Length;

            byte crc = 0x00;

            byte POLYNOMIA = 24;

            for (int i = 0; i < byte_count; i++)
            {
                byte inByte = data_in[indx_start + i];
                for (byte j = 8; j > 0; j--)
                {
                    // If the low bits of crc and input differ, the register is XORed with 0x18,
                    // shifted right, and has bit 7 set. Traced on the single byte 0x01, this gives
                    // 0x8C, 0x46, 0x23, 0x9D, 0xC2, 0x61, 0xBC and finally 0x5E.
                    byte mix = (byte)((crc ^ inByte) & 0x01);
                    if (mix == 0x01)
                        crc = (byte)(crc ^ POLYNOMIA);
                    crc = (byte)((crc >> 1) & 0x7F);
                    if (mix == 0x01)
                        crc = (byte)(crc | 0x80);
                    inByte = (byte)(inByte >> 1);
                }
            }
            return crc;
        }
    }
}
