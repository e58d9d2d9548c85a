/*
 * Values for memory.typeBlock: 0 marks a flash image and 1 marks an EEPROM image.
 */
namespace privirex.Programmer
{
    public class memBlockTypes
    {
        public const int FLASH = 0x00;
        public const int EEPROM = 0x01;
    }
}
