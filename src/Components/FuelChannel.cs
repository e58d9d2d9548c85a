/*
 * A user control for one fuel channel: tank volume, alarm threshold, the current fuel reading with
 * a level bar, and a calibration table edited in a grid. setFuelCalTable must run before Clear,
 * Import or getFuelCalTable, since all of them work on the held table object. CalTableRedraw
 * copies that object into the grid, and getFuelCalTable copies the grid back into it. A key
 * filter, a paste parser and an empty-to-zero rule keep grid cells to unsigned whole numbers. Two
 * selection handlers keep the numbering column out of the selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using privirex.Monitor;
using System.Data;
using privirex;

namespace privirex.Components
{
    public partial class FuelChannel : UserControl
    {
        /// <summary>
        /// Held by reference, not copied: the grid shows it and getFuelCalTable writes back into
        /// it. It stays null until setFuelCalTable is called.
        /// </summary>
        private FuelCalTable tables;
        /// <summary>
        /// Last value given to FuelVolume; after setError the Fuel box may show "-" instead.
        /// </summary>
        private uint fuelVolume;

        /// <summary>
        /// Backing field for Text; the setter also copies it to the group box caption.
        /// </summary>
        [Localizable(true)]
        private string text;
        /// <summary>
        /// Backs Enable; its setter also enables or disables the whole group box.
        /// </summary>
        private bool enable = false;

        [Localizable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                Group.Text = text;
            }
        }

        public uint FuelTankVolume
        {
            get
            {
                return (UInt32)TankVolume.Value;
            }
            set
            {
                // NumericUpDown throws ArgumentOutOfRangeException above its Maximum of 99999. A
                // change raises ValueChanged, which rescales the level bar.
                TankVolume.Value = value;
            }
        }
        public uint FuelVolume
        {
            get
            {
                return fuelVolume;
            }
            set
            {
                fuelVolume = value;
                Fuel.Text = value.ToString();
                // The bar cannot go past the tank volume, so an over-full reading empties it: with
                // a tank of 500, a volume of 600 shows "600" as text but an empty bar.
                VolumeProgress.Value = VolumeProgress.Maximum >= value ? (int)value : 0;
            }
        }

        public uint FuelAlarm
        {
            get
            {
                return (UInt32)Alarm.Value;
            }
            set
            {
                // Values above the Maximum of 99999 are ignored, and the previous alarm value
                // stays.
                if (Alarm.Maximum >= value)
                {
                    Alarm.Value = (int)value;
                }
            }
        }

        public ushort RelativeLevel
        {
            get
            {
                return Convert.ToUInt16(Level.Text);
            }
            set
            {
                try
                {
                    Level.Text = Convert.ToUInt16(value).ToString();
                }
                catch { Level.Text = "error"; }
            }
        }

        public void setError(string Error)
        {
            ErrorLabel.Text = Error;
            // A non-empty message replaces the fuel reading with "-". An empty string only clears
            // the label, and Fuel keeps its text until FuelVolume is set again.
            if (Error != "") Fuel.Text = "-";
        }

        public bool Enable
        {
            get
            {
                return enable;
            }

            set
            {
                enable = value;
                Group.Enabled = value;
            }
        }

        public FuelChannel()
        {
            InitializeComponent();
        }

        public bool setFuelCalTable(FuelCalTable table)
        {
            tables = table;
            CalTableRedraw();
            // Always reports success.
            return true;
        }

        /// <summary>
        /// Writes grid values back into the same table object passed to setFuelCalTable and returns
        /// it. The grid has as many rows as tables.rows; pasting never adds rows.
        /// </summary>
        public FuelCalTable getFuelCalTable()
        {
            for (int i = 0; i < CalTable.Rows.Count; i++)
            {
                // Renumbers the first column as well, keeping it 1-based.
                CalTable.Rows[i].Cells[0].Value = i + 1;
                // Column 1 converts to ushort and column 2 to uint; pasting lets only such numbers
                // in, while a typed number too large for its column throws.
                tables.rows[i].x = Convert.ToUInt16(CalTable.Rows[i].Cells[1].Value);
                tables.rows[i].y = Convert.ToUInt32(CalTable.Rows[i].Cells[2].Value);
            }
            return tables;
        }

        private void CalTableRedraw()
        {
            // Rows are rebuilt from scratch, one grid row per table row, so grid row i always
            // matches tables.rows[i].
            CalTable.Rows.Clear();
            CalTable.Rows.Add(tables.rows.Length);
            for (int i = 0; i < tables.rows.Length; i++)
            {
                // The first column holds the 1-based row number: the third table row shows 3.
                CalTable.Rows[i].Cells[0].Value = i + 1;
                CalTable.Rows[i].Cells[1].Value = tables.rows[i].x;
                CalTable.Rows[i].Cells[2].Value = tables.rows[i].y;
            }
        }

        private void TankVolume_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the bar's scale equal to the tank volume; the 99999 limit fits in an int.
            VolumeProgress.Maximum = (int)TankVolume.Value;
        }

        private void Clear_Click(object sender, EventArgs e)
        {
            // Clears the table object in place, then redraws so the grid matches it.
            tables.clear();
            CalTableRedraw();
        }

        private void Import_Click(object sender, EventArgs e)
        {
            // Passing the field by ref lets the form assign a different table object to it.
            // ShowDialog blocks until the form closes, so the redraw sees the result.
            OmnicommImportForm form = new OmnicommImportForm(ref tables);
            form.ShowDialog();
            CalTableRedraw();
        }

        private void CalTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void CalTable_KeyUp(object sender, KeyEventArgs e)
        {
            //Очистка ячеек клавишей delete 
            if (e.KeyCode == Keys.Delete)
            {
                DataGridView dataGridView = (DataGridView)sender;
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    // The numbering column is never zeroed.
                    if (cell.ColumnIndex == 0) continue;
                    cell.Value = 0;
                }
            }

            //вставка при помощи ctrl+V
            if ((e.Shift && e.KeyCode == Keys.Insert) || (e.Control && e.KeyCode == Keys.V))
            {
                DataGridView dataGridView = (DataGridView)sender;
                // Splitting on both CR and LF with empty entries removed turns "\r\n" line ends
                // into single breaks. Blank lines are dropped, not pasted as empty rows.
                char[] rowSplitter = { '\r', '\n' };
                char[] columnSplitter = { '\t' };

                // Get clipboard content via IDataObject.
                // More at http://msdn.microsoft.com/en-us/library/windows/desktop/ms649036(v=vs.85).aspx
                IDataObject dataInClipboard = Clipboard.GetDataObject();
                string stringInClipboard = (string)dataInClipboard.GetData(DataFormats.Text);
                if (stringInClipboard == null)
                    return;

                // Split string into rows
                string[] rowsInClipboard = stringInClipboard.Split(rowSplitter, StringSplitOptions.RemoveEmptyEntries);

                // Get the very first selected cell/row
                if (dataGridView.SelectedCells.Count == 0)
                    return; // To avoid an exception
                // Pasting starts at the top-left cell of the selection.
                int rowIndex = dataGridView.SelectedCells[0].RowIndex;
                int colIndex = dataGridView.SelectedCells[0].ColumnIndex;
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    // Selected cells come in no set order, so the minimum row and column give the
                    // top-left corner.
                    rowIndex = Math.Min(rowIndex, cell.RowIndex);
                    colIndex = Math.Min(colIndex, cell.ColumnIndex);
                }

                // Rows past the grid's end have no slot in the table and are not pasted

                // Apply to grid
                for (int r = 0; r < rowsInClipboard.Length && rowIndex + r < dataGridView.Rows.Count; r++)
                {
                    // Get columns
                    string[] valuesInRow = rowsInClipboard[r].Split(columnSplitter);
                    // Like the digit filter, only unsigned whole numbers that fit the column
                    // (ushort for column 1, uint for column 2) are pasted; other text is skipped.
                    for (int c = 0; c < valuesInRow.Length; c++)
                    {
                        // Make sure we don't paste outside the grid's range
                        if (dataGridView.ColumnCount - 1 < colIndex + c)
                            continue;
                        uint number;
                        // Example: pasting "100\t2000\r\n70000\t90000" at row 0, column 1 sets row
                        // 0 to 100 and 2000. In row 1 only 90000 goes in, because 70000 exceeds
                        // 65535 for column 1.
                        if (!UInt32.TryParse(valuesInRow[c], out number) || (colIndex + c == 1 && number > UInt16.MaxValue))
                            continue;
                        // Apply!
                        dataGridView.Rows[rowIndex + r].Cells[colIndex + c].Value = valuesInRow[c];
                    }
                }
            }
        }

        private void CalTable_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            if (e.Cell == null) return;
            if (e.StateChanged != DataGridViewElementStates.Selected) return;
            // Deselecting a numbering cell as soon as it becomes selected keeps column 0 out of
            // Delete and out of the paste anchor.
            if (e.Cell.ColumnIndex == 0) e.Cell.Selected = false;
        }

        private void CalTable_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            // Clears any column 0 cells still in the selection after it changes, alongside the
            // CellStateChanged handler.
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ColumnIndex == 0) cell.Selected = false;
            }
        }

        private void CalTable_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // первым делом удаляем подписку на событие, т.к. потом мы можем подписаться второй раз
            e.Control.KeyPress -= new KeyPressEventHandler(CalTableColumn_KeyPress);
            // Only text box editors get the digit filter.
            TextBox tb = e.Control as TextBox;
            if (tb != null)
            {
                tb.KeyPress += new KeyPressEventHandler(CalTableColumn_KeyPress);
            }
        }

        private void CalTableColumn_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Blocks all characters except control and digit ones
            if (!(Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar)))
            {
                // Marking the key handled drops it, so '-', '.' or letters never reach the cell.
                // Backspace and other control characters still edit.
                e.Handled = true;
            }
        }

        private void CalTable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;

            // Convert.ToString gives "" for both null and empty text, so either case is stored as
            // "0". Otherwise getFuelCalTable would have to convert an empty string, which
            // Convert.ToUInt16 rejects.
            if (Convert.ToString(dataGridView[e.ColumnIndex, e.RowIndex].Value) == "")
            {
                dataGridView[e.ColumnIndex, e.RowIndex].Value = "0";
            }
        }
    }
}
