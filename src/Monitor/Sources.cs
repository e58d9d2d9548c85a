/*
 * Byte codes for sources in ranges, with NONE as 0: four analog from 0x01, two frequency from
 * 0x0B, six RS485 from 0x15, four 1-Wire temperatures from 0x29, four RS485 temperatures from
 * 0x33, four RS485 temperature levels from 0x3D.
 */
namespace privirex.Monitor
{
    public enum Sources : byte
    {
        NONE = 0x00,
        AN1 = 0x01,
        AN2 = 0x02,
        AN3 = 0x03,
        AN4 = 0x04,
        FREQ1 = 0x0B,
        FREQ2 = 0x0C,
        RS485_1 = 0x15,
        RS485_2 = 0x16,
        RS485_3 = 0x17,
        RS485_4 = 0x18,
        RS485_5 = 0x19,
        RS485_6 = 0x1A,
        TEMP_ONEWIRE_1 = 0x29,
        TEMP_ONEWIRE_2 = 0x2A,
        TEMP_ONEWIRE_3 = 0x2B,
        TEMP_ONEWIRE_4 = 0x2C,
        TEMP_RS485_1 = 0x33,
        TEMP_RS485_2 = 0x34,
        TEMP_RS485_3 = 0x35,
        TEMP_RS485_4 = 0x36,
        TEMP_RS485_LEVEL_1 = 0x3D,
        TEMP_RS485_LEVEL_2 = 0x3E,
        TEMP_RS485_LEVEL_3 = 0x3F,
        TEMP_RS485_LEVEL_4 = 0x40
    }
}
