using System.Reflection;
using MonitorStandIn;
using privirex.Monitor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace privirex.Tests
{
    static class Helpers
    {
        /// <summary>A private field of a form, as the designer names it.</summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Runs a private handler of a form, as a click does.</summary>
        public static void Call(object o, string name)
        {
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, System.EventArgs.Empty });
        }

        /// <summary>The main window with a monitor found by search and picked.</summary>
        public static main Pick(int index = 0)
        {
            main f = new main();
            f.Show();
            Call(f, "searchButton_Click");
            Field<System.Windows.Forms.ToolStripComboBox>(f, "monitorsCombo").SelectedIndex = index;
            return f;
        }

        /// <summary>The first monitor FindMonitors hands out, read afresh from the stand-ins.</summary>
        public static MonitorBase Fresh(int index = 0)
        {
            MonitorBase m = MonitorBase.FindMonitors()[index];
            Assert.True(m.DownloadSettings().IsSuccess());
            return m;
        }

        public static V1StandIn InstallV1()
        {
            V1StandIn v1 = new V1StandIn();
            StandInDeviceList.Install(v1);
            return v1;
        }
    }
}
