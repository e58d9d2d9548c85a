namespace privirex
{
  using System;
  using System.Collections.Generic;
  using privirex.Monitor;

  /// <summary>
  /// Режим командной строки: работает с первым найденным монитором.
  /// </summary>
  class cli
  {
    const string usage =
      "Usage:\n" +
      "  list             list the monitors found\n" +
      "  download FILE    read the settings of the first monitor into FILE\n" +
      "  upload FILE      write the settings in FILE to the first monitor\n" +
      "  serial NUMBER    set the serial number of the first monitor";

    public cli(string[] args)
    {
      List<MonitorBase> monitors = MonitorBase.FindMonitors();
      string cmd = args.Length > 0 ? args[0] : "";
      bool needsArg = cmd == "download" || cmd == "upload" || cmd == "serial";

      if (monitors.Count == 0 || (cmd != "list" && !needsArg) || (needsArg && args.Length < 2)) {
        if (monitors.Count == 0) Console.WriteLine("No monitor found");
        Console.WriteLine(usage);
        return;
      }

      MonitorBase m = monitors[0];
      MonitorResponse r;
      switch (cmd) {
        case "list":
          foreach (MonitorBase mon in monitors) {
            r = mon.DownloadSettings();
            Console.WriteLine(r.IsSuccess() ? mon.ToString() + " SN " + mon.SerialNumber : "Error: " + r.getMessage());
          }
          break;
        case "download":
          r = m.DownloadSettings();
          if (!r.IsSuccess()) Console.WriteLine("Error: " + r.getMessage());
          else if (!m.Save(args[1])) Console.WriteLine("Error: cannot save " + args[1]);
          else Console.WriteLine("Settings saved to " + args[1]);
          break;
        case "upload":
          r = m.DownloadSettings();
          if (!r.IsSuccess()) Console.WriteLine("Error: " + r.getMessage());
          else if (!m.Load(args[1])) Console.WriteLine("Error: cannot load " + args[1]);
          else if (!m.checkAddressIntersect()) Console.WriteLine("Error: an RS485 address is inside the monitor's output addresses");
          else if (!m.checkCalTable()) Console.WriteLine("Error: an RS485 fuel sensor has no calibration point at 4095");
          else {
            r = m.UploadSettings();
            Console.WriteLine(r.IsSuccess() ? "Settings written" : "Error: " + r.getMessage());
          }
          break;
        case "serial":
          r = m.SetSerialNumber(args[1]);
          Console.WriteLine(r.IsSuccess() ? "Serial number set to " + args[1] : "Error: " + r.getMessage());
          break;
      }
    }
  }
}
