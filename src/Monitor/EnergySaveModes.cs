/*
 * Byte codes for energy saving: none, by timeout, or by button.
 */
namespace privirex.Monitor
{
    public enum EnergySaveModes : byte
    {
        NONE = 0x00,
        MODE_TIMEOUT = 0x01,
        MODE_BY_BUTTON = 0x02
    }
}
