/*
 * Tests pasting into a FuelChannel's calibration grid, as a user does. The text is put on the
 * clipboard, then the private CalTable_KeyUp handler is called with Ctrl+V. The grid is then read
 * back through getFuelCalTable.
 */
using System.Reflection;
using System.Windows.Forms;
using privirex.Components;
using privirex.Monitor;
using Xunit;

namespace privirex.Tests
{
    /// <summary>A fuel channel's calibration grid, edited as a user does.</summary>
    public class FuelChannelTests
    {
        static void Paste(FuelChannel c, DataGridView grid, string text)
        {
            Clipboard.SetText(text);
            typeof(FuelChannel).GetMethod("CalTable_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { grid, new KeyEventArgs(Keys.Control | Keys.V) });
        }

        [Fact]
        public void PastedRowsStayInsideTheTableAndOnlyNumbersAreTaken()
        {
            using (Form f = new Form())
            {
                FuelChannel c = new FuelChannel { Text = "Бак 1" };
                f.Controls.Add(c);
                f.Show();
                c.setFuelCalTable(new FuelCalTable(100));
                DataGridView grid = Helpers.Field<DataGridView>(c, "CalTable");

                grid.ClearSelection();
                // The paste starts at row 98 of 100. Only two rows remain, so the first two lines
                // fill rows 98 and 99, the third is dropped, and the row count stays 100.
                grid[1, 98].Selected = true;
                Paste(c, grid, "10\t100\r\n20\t200\r\n30\t300\r\n");
                Assert.Equal(100, grid.Rows.Count);

                grid.ClearSelection();
                grid[1, 0].Selected = true;
                // This paste starts at row 0. The cells "1.5", "-7" and "abc" are not taken, which
                // leaves row 0 x at 0 and row 1 y at 0, while "5 50" fills row 2. Row 99 still
                // holds 20 and 200 from the first paste.
                Paste(c, grid, "1.5\t-7\r\n70000\tabc\r\n5\t50\r\n");
                FuelCalTable t = c.getFuelCalTable();
                Assert.Equal(0, t.rows[0].x);
                Assert.Equal(0u, t.rows[1].y);
                Assert.Equal(50u, t.rows[2].y);
                Assert.Equal(20, t.rows[99].x);
                Assert.Equal(200u, t.rows[99].y);
            }
        }
    }
}
