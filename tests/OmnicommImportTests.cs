/*
 * Tests the Omnicomm import dialog without showing it. The helper sets the private file name and
 * sensor number controls, then calls Import_Click. It returns "ok" when the dialog's result is OK,
 * or the status label's text otherwise. Rows are read back from the table passed in.
 */
using System.IO;
using System.Windows.Forms;
using privirex.Components;
using privirex.Monitor;
using Xunit;

namespace privirex.Tests
{
    /// <summary>Import of a fuel table from an Omnicomm XML export, through the dialog.</summary>
    public class OmnicommImportTests
    {
        static string Import(FuelCalTable table, int number, string file = "data/omnicomm.xml")
        {
            // The form fills the rows of the FuelCalTable object it is handed, so the caller's
            // table sees the imported values.
            using (OmnicommImportForm f = new OmnicommImportForm(ref table))
            {
                Helpers.Field<TextBox>(f, "FileName").Text = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, file);
                Helpers.Field<NumericUpDown>(f, "Number").Value = number;
                Helpers.Call(f, "Import_Click");
                return f.DialogResult == DialogResult.OK ? "ok" : Helpers.Field<Label>(f, "StatusLabel").Text;
            }
        }

        [Fact]
        public void AMatchingSensorGivesItsRows()
        {
            FuelCalTable table = new FuelCalTable(100);
            // Sensor 1 in the sample file gives row 1 as 2048 and 1234 and row 2 as 4095 and 2500.
            Assert.Equal("ok", Import(table, 1));
            Assert.Equal(2048, table.rows[1].x);
            Assert.Equal(1234u, table.rows[1].y);
            Assert.Equal(4095, table.rows[2].x);
            Assert.Equal(2500u, table.rows[2].y);
        }

        [Fact]
        public void ANumberWithNoSensorLeavesTheRows()
        {
            FuelCalTable table = new FuelCalTable(100);
            table.rows[0] = new Point(7, 70);
            // Sensor 5 is not in the file, yet the import still succeeds and row 0 keeps its value
            // of 70.
            Assert.Equal("ok", Import(table, 5));
            Assert.Equal(70u, table.rows[0].y);
        }

        [Fact]
        public void ABadValueOrFileIsSaidInTheDialog()
        {
            // Sensor 2 holds data the dialog rejects, and a missing file gives a different
            // message.
            Assert.Equal("Ошибка в данных файла", Import(new FuelCalTable(100), 2));
            Assert.Equal("Не удалось прочитать файл", Import(new FuelCalTable(100), 1, "data/missing.xml"));
        }
    }
}
