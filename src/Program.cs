namespace privirex
{
  using System;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Класс запуска приложения.
  /// </summary>
  static class Program
  {
    [DllImport("kernel32.dll")]
    static extern bool AllocConsole();
    [DllImport("kernel32.dll")]
    static extern bool AttachConsole(int pid);

    /// <summary>
    /// Главная точка входа для приложения.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      // With no arguments the window opens; any argument switches to command-line mode and skips
      // the GUI setup entirely.
      if (args.Length == 0) { 
        // GUI
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new main());
      }
      else { 
        // command_line
        if (!AttachConsole(-1)) // Attach to a parent process.
          AllocConsole(); // Error, create a new one

        // The console is attached to the parent or newly created first, so anything cli writes has
        // a console to appear in.
        new cli(args);
      }
    }
  }
}
