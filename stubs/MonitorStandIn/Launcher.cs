// Launcher for a machine without the hardware: puts one V1 and one FLI v7 stand-in in place,
// with some readings and the memory they kept from the last run, and off Windows a board in
// bootloader mode in the WMI stand-in, and runs the program's own Main with this launcher's arguments.
namespace MonitorStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    static class Launcher
    {
        [STAThread]
        static void Main(string[] args)
        {
            V1StandIn v1 = new V1StandIn { Serial = "V1-0001", Battery = 12.6, Cargo = 5, Total = 12 };
            v1.Fuel[0] = 120; v1.Temp[0] = 21.5; v1.Weight[0] = 3; v1.Weight[1] = 4;
            v1.Adc[0] = 1024; v1.Rs485[0] = 2048; v1.Rs485Temp[0] = 19; v1.OneWire[0] = 22;
            v1.TempErrors[1] = 0x04;
            Fli7StandIn fli = new Fli7StandIn { Serial = "FLI-0001", Battery = 24.1 };
            fli.Fuel[0] = 80; fli.Temp[0] = -5.5; fli.Rs485[0] = 1500; fli.Rs485Temp[0] = -3; fli.OneWire[1] = 18;
            fli.FuelErrors[1] = 0x08;
            // The stand-ins keep their memory between runs, as the devices do.
            string v1Memory = Path.Combine(Path.GetTempPath(), "standin-v1.bin");
            string fliMemory = Path.Combine(Path.GetTempPath(), "standin-fli7.bin");
            v1.LoadMemory(v1Memory);
            fli.LoadMemory(fliMemory);
            StandInDeviceList.Install(v1, fli);
#if WMI_STANDIN
            System.Management.ManagementObjectSearcher.Entities.Add(new System.Management.ManagementObject("Win32_PnPEntity", new Dictionary<string, object> {
                { "DeviceID", @"USB\VID_03EB&PID_2FE4\5&1A2B3C4D&0&1" }, { "PNPDeviceID", @"USB\VID_03EB&PID_2FE4\5&1A2B3C4D&0&1" }, { "Description", "ATxmega32A4U" } }));
#endif

            Type program = typeof(privirex.Monitor.MonitorBase).Assembly.GetType("privirex.Program");
            program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            v1.SaveMemory(v1Memory);
            fli.SaveMemory(fliMemory);
        }
    }
}
