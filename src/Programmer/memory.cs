namespace privirex.Programmer
{
    /// <summary>
    /// Класс для представления памяти устройства
    /// </summary>
    public class memory
    {
        /// <summary>
        /// Сами байтики
        /// </summary>
        public byte[] data = null;

        /// <summary>
        /// Размер
        /// </summary>
        public int data_len = 0;

        /// <summary>
        /// Тип (flash или eeprom)
        /// </summary>
        public int typeBlock = 0;


        #region конструкторы

        /// <summary>
        /// Size is words per page * bytes per word * pages; all three must be set or the buffer is
        /// empty.
        /// </summary>
        public memory(int WordsInFlashPage, int ByteInFlashWord, int TotalPagesInFlash, int type)
        {
            data = new byte[WordsInFlashPage * ByteInFlashWord * TotalPagesInFlash];
            typeBlock = type;
        }

        #endregion конструкторы
    }
}
