namespace privirex.Components
{
    partial class FuelChannel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FuelChannel));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.Group = new System.Windows.Forms.GroupBox();
            this.Import = new System.Windows.Forms.Button();
            this.Clear = new System.Windows.Forms.Button();
            this.VolumeProgress = new FuelTankLevel();
            this.Alarm = new System.Windows.Forms.NumericUpDown();
            this.TankVolume = new System.Windows.Forms.NumericUpDown();
            this.Level = new System.Windows.Forms.TextBox();
            this.ErrorLabel = new System.Windows.Forms.Label();
            this.LevelLabel = new System.Windows.Forms.Label();
            this.FuelLabel = new System.Windows.Forms.Label();
            this.AlarmLebel = new System.Windows.Forms.Label();
            this.Fuel = new System.Windows.Forms.TextBox();
            this.TankVolumeLabel = new System.Windows.Forms.Label();
            this.CalTable = new System.Windows.Forms.DataGridView();
            this.Num0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Input0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Output0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Group.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Alarm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TankVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CalTable)).BeginInit();
            this.SuspendLayout();
            // 
            // Group
            // 
            this.Group.Controls.Add(this.Import);
            this.Group.Controls.Add(this.Clear);
            this.Group.Controls.Add(this.VolumeProgress);
            this.Group.Controls.Add(this.Alarm);
            this.Group.Controls.Add(this.TankVolume);
            this.Group.Controls.Add(this.Level);
            this.Group.Controls.Add(this.ErrorLabel);
            this.Group.Controls.Add(this.LevelLabel);
            this.Group.Controls.Add(this.FuelLabel);
            this.Group.Controls.Add(this.AlarmLebel);
            this.Group.Controls.Add(this.Fuel);
            this.Group.Controls.Add(this.TankVolumeLabel);
            this.Group.Controls.Add(this.CalTable);
            resources.ApplyResources(this.Group, "Group");
            this.Group.Name = "Group";
            this.Group.TabStop = false;
            // 
            // Import
            // 
            resources.ApplyResources(this.Import, "Import");
            this.Import.Name = "Import";
            this.Import.UseVisualStyleBackColor = true;
            this.Import.Click += new System.EventHandler(this.Import_Click);
            // 
            // Clear
            // 
            resources.ApplyResources(this.Clear, "Clear");
            this.Clear.Name = "Clear";
            this.Clear.UseVisualStyleBackColor = true;
            this.Clear.Click += new System.EventHandler(this.Clear_Click);
            // 
            // VolumeProgress
            // 
            resources.ApplyResources(this.VolumeProgress, "VolumeProgress");
            this.VolumeProgress.DUTImg = global::privirex.Properties.Resources.dut;
            this.VolumeProgress.ForeColor = System.Drawing.Color.Transparent;
            this.VolumeProgress.Name = "VolumeProgress";
            // 
            // Alarm
            // 
            resources.ApplyResources(this.Alarm, "Alarm");
            this.Alarm.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.Alarm.Name = "Alarm";
            // 
            // TankVolume
            // 
            resources.ApplyResources(this.TankVolume, "TankVolume");
            this.TankVolume.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.TankVolume.Name = "TankVolume";
            this.TankVolume.ValueChanged += new System.EventHandler(this.TankVolume_ValueChanged);
            // 
            // Level
            // 
            resources.ApplyResources(this.Level, "Level");
            this.Level.Name = "Level";
            this.Level.ReadOnly = true;
            // 
            // ErrorLabel
            // 
            this.ErrorLabel.ForeColor = System.Drawing.Color.DarkRed;
            resources.ApplyResources(this.ErrorLabel, "ErrorLabel");
            this.ErrorLabel.Name = "ErrorLabel";
            // 
            // LevelLabel
            // 
            resources.ApplyResources(this.LevelLabel, "LevelLabel");
            this.LevelLabel.Name = "LevelLabel";
            // 
            // FuelLabel
            // 
            resources.ApplyResources(this.FuelLabel, "FuelLabel");
            this.FuelLabel.Name = "FuelLabel";
            // 
            // AlarmLebel
            // 
            resources.ApplyResources(this.AlarmLebel, "AlarmLebel");
            this.AlarmLebel.Name = "AlarmLebel";
            // 
            // Fuel
            // 
            resources.ApplyResources(this.Fuel, "Fuel");
            this.Fuel.Name = "Fuel";
            this.Fuel.ReadOnly = true;
            // 
            // TankVolumeLabel
            // 
            resources.ApplyResources(this.TankVolumeLabel, "TankVolumeLabel");
            this.TankVolumeLabel.Name = "TankVolumeLabel";
            // 
            // CalTable
            // 
            this.CalTable.AllowUserToAddRows = false;
            this.CalTable.AllowUserToDeleteRows = false;
            this.CalTable.AllowUserToResizeRows = false;
            resources.ApplyResources(this.CalTable, "CalTable");
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.CalTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.CalTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CalTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Num0,
            this.Input0,
            this.Output0});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.NullValue = "0";
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.CalTable.DefaultCellStyle = dataGridViewCellStyle2;
            this.CalTable.Name = "CalTable";
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.CalTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.CalTable.RowHeadersVisible = false;
            this.CalTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.NullValue = null;
            this.CalTable.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.CalTable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CalTable_CellContentClick);
            this.CalTable.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CalTable_CellEndEdit);
            this.CalTable.CellStateChanged += new System.Windows.Forms.DataGridViewCellStateChangedEventHandler(this.CalTable_CellStateChanged);
            this.CalTable.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.CalTable_EditingControlShowing);
            this.CalTable.SelectionChanged += new System.EventHandler(this.CalTable_SelectionChanged);
            this.CalTable.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CalTable_KeyUp);
            // 
            // Num0
            // 
            this.Num0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Format = "F0";
            this.Num0.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.Num0, "Num0");
            this.Num0.MaxInputLength = 5;
            this.Num0.Name = "Num0";
            this.Num0.ReadOnly = true;
            this.Num0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Num0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Input0
            // 
            this.Input0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle6.Format = "F0";
            dataGridViewCellStyle6.NullValue = "0";
            this.Input0.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.Input0, "Input0");
            this.Input0.Name = "Input0";
            this.Input0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Input0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Output0
            // 
            this.Output0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle7.Format = "F0";
            dataGridViewCellStyle7.NullValue = "0";
            this.Output0.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.Output0, "Output0");
            this.Output0.Name = "Output0";
            this.Output0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Output0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FuelChannel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Group);
            this.Name = "FuelChannel";
            this.Group.ResumeLayout(false);
            this.Group.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Alarm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TankVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CalTable)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox Group;
        private System.Windows.Forms.NumericUpDown Alarm;
        private System.Windows.Forms.NumericUpDown TankVolume;
        private System.Windows.Forms.TextBox Level;
        private System.Windows.Forms.Label LevelLabel;
        private System.Windows.Forms.Label FuelLabel;
        private System.Windows.Forms.Label AlarmLebel;
        private System.Windows.Forms.TextBox Fuel;
        private System.Windows.Forms.Label TankVolumeLabel;
        private System.Windows.Forms.DataGridView CalTable;
        private FuelTankLevel VolumeProgress;
        private System.Windows.Forms.Label ErrorLabel;
        private System.Windows.Forms.Button Import;
        private System.Windows.Forms.Button Clear;
        private System.Windows.Forms.DataGridViewTextBoxColumn Num0;
        private System.Windows.Forms.DataGridViewTextBoxColumn Input0;
        private System.Windows.Forms.DataGridViewTextBoxColumn Output0;
    }
}
