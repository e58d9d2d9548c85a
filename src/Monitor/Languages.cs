/*
 * Byte codes for two languages: English is 0, Russian is 1.
 */
namespace privirex.Monitor
{
    public enum Languages : byte
    {
        EN = 0x00,
        RU = 0x01
    }
}
