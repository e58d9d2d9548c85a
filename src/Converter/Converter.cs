namespace privirex.Converter
{
  using System;
  using System.IO.Ports;
  
  internal class Converter
  {
    SerialPort port;
    String portName;
    Byte addr;

    /// <summary>
    /// Request frames are 49, address, command, CRC8 of the first three bytes; replies are always
    /// read as 9 bytes.
    /// </summary>
    const Byte cmd_read_value = 6;
    const Byte cmd_read_sett  = 240;
    const Byte cmd_write_sett = 241;

    public Converter(String comPortName, Byte addr)
    {
      this.portName = comPortName;
      this.addr     = addr;
    }

    /// <summary>
    /// Установка соединения с COM портом
    /// если конвертры отвечают, то устанавливаем порт
    /// и пытаемся читать данные (если читает, то все Ok)
    /// </summary>
    /// <returns>true если устройсов было ответ</returns>
    public Boolean connect()
    {
      // If the port is already open this returns true without asking the device again.
      Boolean ret = false;

      try {
        if (port == null) {
          port = new SerialPort(portName, 19200);
          port.ReadTimeout  = 500;
          port.WriteTimeout = 1000;
          port.Open();

          // The port counts as connected only if a value read succeeds; otherwise it is closed, so
          // the next call opens it afresh and asks the device again.
          ConverterValue v = readValue();
          ret = (v != null);
          if (!ret) disconnect();
        }
        else {
          ret = true;
        }
      }
      catch {
        disconnect();
      }

      return ret;
    }
    
    /// <summary>
    /// Отключение от последовательного порта
    /// </summary>
    /// <returns></returns>
    public Boolean disconnect()
    {
      if (port != null) {
        try {
          port.Close();
          port.Dispose();
        }
        catch { }
 
        port = null;
      }
      
      return port == null;
    }

    /// <summary>
    /// Чтение уровня топлива и температуры
    /// </summary>
    /// <returns></returns>
    public ConverterValue readValue()
    {
      ConverterValue ret = null;
      // The CRC goes in the last byte, computed over bytes 0..2.
      Byte[] data_out = new Byte[] { 49, addr, cmd_read_value, 0 };
      Byte[] data_in  = new Byte[9];

      data_out[3] = Crc8.gen(data_out, 0, 3);

      try
      {
        port.Write(data_out, 0, 4);
        // The 30 ms pause gives the device time to answer; the reads then wait at most 500 ms each
        // until all 9 bytes are in.
        System.Threading.Thread.Sleep(30);
        for (int n = 0; n < 9; ) n += port.Read(data_in, n, 9 - n);

        // The CRC runs over all 9 bytes including the received CRC byte, so an intact frame gives
        // 0.
        if (Crc8.gen(data_in) == 0) {
          // Level is little-endian: byte 4 = 0x10 and byte 5 = 0x02 give 0x0210 = 528.
          UInt16 _level = (UInt16)((data_in[5] << 8) + data_in[4]);
          // Temperature is a signed byte: 0xF6 reads as -10.
          SByte _t = (SByte)data_in[3];

          ret = new ConverterValue(_level, _t);
        }
      }
      catch {
        // Any failure, including a call after the port was closed, closes the port and returns
        // null.
        disconnect();
      }

      return ret;
    }

    /// <summary>
    /// Чтение настроек
    /// </summary>
    /// <returns></returns>
    public ConverterSettings readSettings()
    {
      ConverterSettings ret = null;
      Byte[] data_out = new Byte[] { 49, addr, cmd_read_sett, 0 };
      Byte[] data_in  = new Byte[9];

      data_out[3] = Crc8.gen(data_out, 0, 3);

      try
      {
        port.Write(data_out, 0, 4);
        System.Threading.Thread.Sleep(30);
        for (int n = 0; n < 9; ) n += port.Read(data_in, n, 9 - n);
        
        if (Crc8.gen(data_in) == 0) {
          ret = new ConverterSettings();
          ret.addr    = data_in[3];
          ret.average = data_in[4];
          ret.startup = data_in[5];
        }
      }
      catch {
        disconnect();
      }

      return ret;
    }

    /// <summary>
    /// Запись конфигурации в конвертер
    /// При любом исходе пытаемся вернуть устройство в рабочее состояние
    /// при этом запоминаем успешность операции записи
    /// </summary>
    /// <param name="sett">Класс настроек</param>
    /// <returns>True - прошло успешно, инача false</returns>
    public Boolean saveSettings(ConverterSettings sett)
    {
      Boolean ret = false;
      Byte[] data_out = new Byte[] { 49, addr, cmd_write_sett, 0, 0, 0, 0, 0, 0 };
      Byte[] data_in  = new Byte[9];

      data_out[3] = sett.addr;
      data_out[4] = sett.average;
      data_out[5] = sett.startup;
      // The request is 9 bytes, with the CRC over bytes 0..7 and bytes 6 and 7 left at 0.
      data_out[8] = Crc8.gen(data_out, 0, 8);

      try
      {
        port.Write(data_out, 0, 9);
        System.Threading.Thread.Sleep(30);
        for (int n = 0; n < 9; ) n += port.Read(data_in, n, 9 - n);
        
        if (Crc8.gen(data_in) == 0) {
        ConverterSettings cs = new ConverterSettings();
          cs.addr    = data_in[3];
          cs.average = data_in[4];
          cs.startup = data_in[5];

          // The write counts only if the device echoes back exactly the sent settings. Only then
          // does the instance switch to the new address for later requests.
          ret = sett.Equals(cs);
          if (ret) addr = sett.addr;
        }
      }
      catch {
        disconnect();
      }

      return ret;
    }
  }

  #region // Конвертер настроек и данных
  
  /// <summary>
  /// Класс хранения параметров настройки конвертера уровня топлива KM2QTT
  /// </summary>
  class ConverterSettings
  {
    /// <summary>
    /// Сетевой адрес устройства, от 1 до 254
    /// </summary>
    public Byte addr;

    /// <summary>
    /// Кол-во усреднений уровня во время работы устройства
    /// доступные значения от 1 до 32
    /// </summary>
    public Byte average;

    /// <summary>
    /// Кол-во усреднений уровня при включении при старте устройства
    /// доступные значения от 1 до 255
    /// </summary>
    public Byte startup;
    
    /// <summary>
    /// Сравнивает два объекта класса на эквивалентность
    /// </summary>
    /// <param name="p">Объект класса</param>
    /// <returns></returns>
    public Boolean Equals(ConverterSettings p)
    {
      // If parameter is null return false.
      if (p == null) return false;
        
      // Return true if the fields match:
      return this.addr == p.addr && this.average == p.average && this.startup == p.startup;
    }
  }

  /// <summary>
  /// Данные по уровню топлива и температуре
  /// </summary>
  class ConverterValue
  {
    private UInt16 level;
    private SByte temp;

    public UInt16 Level
    {
      get { return level; }
      private set {}
    }

    public SByte Temp {
      get { return temp; }
      private set {}
    }

    public ConverterValue(UInt16 Level, SByte Temp)
    {
      this.level = Level;
      this.temp = Temp;
    }
  }

  #endregion
}
