/*
 * Runs a window that talks to one converter over a serial port. A connect, whether from the chosen
 * port and address or from a new port found by polling, reads the settings and turns on the
 * settings and value panels. The 700 ms update timer then reads level and temperature on each
 * tick. A failed read drops the connection, and later ticks of the same timer search for a device
 * instead. Status messages blink by means of a second timer.
 */
namespace privirex.Converter
{
  using System;
  using System.Windows.Forms;

  using System.Drawing;
  using System.IO.Ports;
  using System.Collections.Generic;
  using System.Linq;

  public partial class ConverterConfigurator : Form
  {
    /// <summary>
    /// Null while not connected; updateTimer_Tick uses this to choose between polling the device
    /// and searching for a port.
    /// </summary>
    private Converter converter;
    /// <summary>
    /// Port names seen by the previous search; null until the first search runs.
    /// </summary>
    private String[] comPorts;

    public ConverterConfigurator() 
    {
      InitializeComponent();
    }

    #region // Вывод статусного сообщения
    /// <summary>
    /// Вывод сообщения об успешно или неуспешно проведенной операции
    /// </summary>
    /// <param name="text">Текст сообщений</param>
    /// <param name="isError">true - неуспешная операция</param>
    void showStatus(String text, Boolean isError = false) 
    {
      // Interval doubles as a tick counter: it starts at 1000 here and statusBlinkingTimer_Tick
      // adds one per tick, so even values show the colour and odd ones clear it.
      statusBlinkingTimer.Interval = 1000;
      statusBlinkingTimer.Start();
      statusBlinkingTimer.Tag = isError;
      statusLabel.Text = text;

      statusColorChange(isError, true);
    }
    #endregion

    #region // Ответ на события формы
    /// <summary>
    /// При открытии комбобокса заполняем список существующих (доступных) COM портов
    /// </summary>
    void port_Click(Object sender, EventArgs e)
    {
      port.Items.Clear();
      port.Items.AddRange(SerialPort.GetPortNames());
    }

    /// <summary>
    /// При подключении устройства, пытаемся установить соединение
    /// </summary>
    /// <returns></returns>
    void connect_Click(object sender, EventArgs e)
    {
      String _port = (String)port.SelectedItem;
      connect(_port);
    }

    /// <summary>
    /// Подключение к указанному COM порту
    /// </summary>
    /// <param name="portName"></param>
    /// <returns></returns>
    Boolean connect(String portName)
    {
      if (portName != "" &&  portName != null) {
        converter = new Converter(portName, (Byte)addr.Value);
        
        // Settings are read before connected() so a successful connect fills the settings fields
        // straight away.
        if (converter.connect()) {
          readSettings();
          connected();
          return true;
        }
        else showStatus("Конвертер не ответил на запрос подключения", true);
      }
      else showStatus("Не указан порт подключения", true);

      return false;
    }

    /// <summary>
    /// Событие после успешного установления соединения 
    /// </summary>
    void connected()
    {
      connectGroupBox.Enabled = false;
      settingsGroupBox.Enabled = true;
      valueGroupBox.Enabled = true;

      showStatus("Подключено", false);

      updateTimer.Start();
    }

    /// <summary>
    /// Отключение устройства от ПК
    /// </summary>
    void disconnected()
    {
      connectGroupBox.Enabled = true;
      settingsGroupBox.Enabled = false;
      valueGroupBox.Enabled = false;

      showStatus("Ошибка чтения, возможно устройство не подключено", true);
      
      if (converter != null) {
        converter.disconnect();
        converter = null;
      }
    }

    /// <summary>
    /// Таймер показывающий текущую температуру и уровень топлива
    /// </summary>
    void updateTimer_Tick(object sender, EventArgs e)
    {
      if (converter != null) {
        ConverterValue v = converter.readValue();

        // A null reply comes from a timeout, a port error or a bad checksum, and leads to
        // disconnected(), which drops the converter so later ticks search for a device instead.
        if (v != null) {
          level.Text = v.Level.ToString();
          temp.Text = v.Temp.ToString();
        }
        else disconnected();
      }
      else
        findConnectedDevice();
    }
    
    /// <summary>
    /// Перебирает доступные порты 
    /// и подключается, если на нем есть устройство
    /// </summary>
    void findConnectedDevice()
    {
      String[] _comPorts = SerialPort.GetPortNames();
      String   _connectedPort = null;
            
      // After the first search only a port missing from the previous list is tried, so ports
      // already present are not retried; the first search takes the first port listed.
      if (comPorts != null) {
        // поиск добавленных на системе устройств
        foreach (String s in _comPorts) {
          if (!comPorts.Contains(s)) {
            _connectedPort = s;
            break;
          }
        }
      }
      else {
        // иначе выбираем первый найденный порт
        if (_comPorts.Length > 0)
          _connectedPort = _comPorts[0];
      }
      
      if (_connectedPort != null)
        if (connect(_connectedPort)) {
          port.Items.Clear();
          port.Items.Add(_connectedPort);
          port.SelectedIndex = 0;
        }

      // The snapshot is updated whether or not the connect worked, so a port that failed is tried
      // again only after it disappears and reappears.
      comPorts = _comPorts;
    }

    void statusBlinkingTimer_Tick(object sender, EventArgs e)
    {
      statusBlinkingTimer.Interval++;
      Boolean isErr = (Boolean)statusBlinkingTimer.Tag;
      Boolean colorized = (statusBlinkingTimer.Interval % 2) == 0;
      statusColorChange(isErr, colorized);

      // 0x3EB is 1003: after showStatus, 1001 clears, 1002 colours, and 1003 clears and stops, so
      // the strip ends uncoloured.
      if (statusBlinkingTimer.Interval == 0x3EB) statusBlinkingTimer.Stop();
    }
    
    // переключение цвета строки статуса
    void statusColorChange(Boolean isError, Boolean colorized) 
    {
      bottomStrip.BackColor = colorized ? (isError ? Color.Red : Color.Green) : Color.Transparent;
      statusLabel.ForeColor = colorized ? Color.White : Color.Black;
    }

    /// <summary>
    /// Чтение настроек с устройства
    /// </summary>
    void readButton_Click(object sender, EventArgs e)
    {
      readSettings();
    }

    /// <summary>
    /// Чтение настроек с устройства
    /// </summary>
    void readSettings()
    {
      // converter must be non-null here; stopping and restarting the timer makes the next poll
      // come a full interval after this exchange.
      updateTimer.Stop();
      ConverterSettings _sett = converter.readSettings();

      if (_sett != null) {
        settAddr.Value    = _sett.addr;
        settAverage.Value = _sett.average;
        settSturtup.Value = _sett.startup;
        
        showStatus("Настройки успешно считаны", false);
      }
      else showStatus("Ошибка чтения настроек", true);
      
      updateTimer.Start();
    }

    /// <summary>
    /// Сохранение настроек в память устройства
    /// </summary>
    void saveButton_Click(object sender, EventArgs e)
    {
      updateTimer.Stop();
      ConverterSettings _sett = new ConverterSettings();
      _sett.addr    = (Byte)settAddr.Value;
      _sett.average = (Byte)settAverage.Value;
      _sett.startup = (Byte)settSturtup.Value;

      Boolean isOk = converter.saveSettings(_sett);
      
      if (!isOk) showStatus("Ошибка сохранения настроек", true);
      else {
        // Converter switches its own address only when the echoed settings match, and this keeps
        // the address box in step so a later connect uses the new address.
        addr.Value = settAddr.Value;
        showStatus("Настройки успешно записаны", false);
      }

      updateTimer.Start();
    }
    #endregion
    

    void ConverterConfigurator_FormClosing(Object sender, FormClosingEventArgs e)
    {
      // Closing the form goes through disconnected() so the serial port is closed and released.
      disconnected();
    }

    void findButton_Click(Object sender, EventArgs e)
    {
      // Sets the connect address to 255, the top of the address box's range, above the 254 allowed
      // for a stored address.
      addr.Value = 0xFF;
      connect_Click(sender, null);
    }
  }
}
