/*
 * Computes a CRC-8 bit by bit, least significant bit first, applying the 0x18 feedback before each
 * right shift in the Dallas/Maxim 1-Wire form. Run over a frame plus its appended CRC it gives 0,
 * which is how converter replies are checked.
 */
namespace privirex.Converter
{
  using System;

  public static class Crc8
  {
    public static Byte gen(Byte[] data_in, int indx_start = 0, int byte_count = -1)
    {
      if (byte_count == -1) byte_count = data_in.Length;
      Byte crc8_poly = 0x18; // Polynomial from Dallas manual 
      Byte crc8 = 0;    // Start value as 0 
      Byte buf;
      Byte i;
      Byte odng;
      Byte cn = crc8;
      
      for(int count = 0; count < byte_count; count++) {
        buf = data_in[indx_start + count];
        i = 8;
        
        do {
          odng = (Byte)((cn ^ buf) & 1); //odng=byte_CRC + buffer (XOR) 
          if (odng == 1) cn ^= crc8_poly; // byte_CRC=byte_CRC+Polynomial 
          cn = (Byte)((cn >> 1) & 0x7F);
          if (odng == 1) cn |= 0x80;
          buf >>= 1;
          i--;
        }
        while (i > 0);
      }
      
      return cn;
    }
  }
}
