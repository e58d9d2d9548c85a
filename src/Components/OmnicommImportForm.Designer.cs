namespace privirex.Components
{
    partial class OmnicommImportForm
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
            this.FileLabel = new System.Windows.Forms.Label();
            this.FileName = new System.Windows.Forms.TextBox();
            this.Browse = new System.Windows.Forms.Button();
            this.NumberLabel = new System.Windows.Forms.Label();
            this.Number = new System.Windows.Forms.NumericUpDown();
            this.Import = new System.Windows.Forms.Button();
            this.StatusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.Number)).BeginInit();
            this.SuspendLayout();
            // 
            // FileLabel
            // 
            this.FileLabel.Location = new System.Drawing.Point(10, 14);
            this.FileLabel.Name = "FileLabel";
            this.FileLabel.Size = new System.Drawing.Size(90, 20);
            this.FileLabel.Text = "Файл";
            // 
            // FileName
            // 
            this.FileName.Location = new System.Drawing.Point(105, 12);
            this.FileName.Name = "FileName";
            this.FileName.Size = new System.Drawing.Size(220, 20);
            // 
            // Browse
            // 
            this.Browse.Location = new System.Drawing.Point(330, 10);
            this.Browse.Name = "Browse";
            this.Browse.Size = new System.Drawing.Size(30, 24);
            this.Browse.Text = "...";
            this.Browse.Click += new System.EventHandler(this.Browse_Click);
            // 
            // NumberLabel
            // 
            this.NumberLabel.Location = new System.Drawing.Point(10, 44);
            this.NumberLabel.Name = "NumberLabel";
            this.NumberLabel.Size = new System.Drawing.Size(90, 20);
            this.NumberLabel.Text = "Номер датчика";
            // 
            // Number
            // 
            this.Number.Location = new System.Drawing.Point(105, 42);
            this.Number.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.Number.Name = "Number";
            this.Number.Size = new System.Drawing.Size(60, 20);
            // 
            // Import
            // 
            this.Import.Location = new System.Drawing.Point(250, 40);
            this.Import.Name = "Import";
            this.Import.Size = new System.Drawing.Size(110, 24);
            this.Import.Text = "Импорт";
            this.Import.Click += new System.EventHandler(this.Import_Click);
            // 
            // StatusLabel
            // 
            this.StatusLabel.ForeColor = System.Drawing.Color.DarkRed;
            this.StatusLabel.Location = new System.Drawing.Point(10, 72);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(350, 20);
            // 
            // OmnicommImportForm
            // 
            this.ClientSize = new System.Drawing.Size(370, 100);
            this.Controls.Add(this.FileLabel);
            this.Controls.Add(this.FileName);
            this.Controls.Add(this.Browse);
            this.Controls.Add(this.NumberLabel);
            this.Controls.Add(this.Number);
            this.Controls.Add(this.Import);
            this.Controls.Add(this.StatusLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OmnicommImportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Импорт из Omnicomm XML";
            ((System.ComponentModel.ISupportInitialize)(this.Number)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label FileLabel;
        private System.Windows.Forms.TextBox FileName;
        private System.Windows.Forms.Button Browse;
        private System.Windows.Forms.Label NumberLabel;
        private System.Windows.Forms.NumericUpDown Number;
        private System.Windows.Forms.Button Import;
        private System.Windows.Forms.Label StatusLabel;
    }
}
