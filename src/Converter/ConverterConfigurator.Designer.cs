using System.Windows.Forms;
namespace privirex.Converter
{
  partial class ConverterConfigurator
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConverterConfigurator));
      this.connectGroupBox = new System.Windows.Forms.GroupBox();
      this.connectButton = new System.Windows.Forms.Button();
      this.addr = new System.Windows.Forms.NumericUpDown();
      this.addressLabel = new System.Windows.Forms.Label();
      this.portLabel = new System.Windows.Forms.Label();
      this.port = new System.Windows.Forms.ComboBox();
      this.settingsGroupBox = new System.Windows.Forms.GroupBox();
      this.readButton = new System.Windows.Forms.Button();
      this.saveButton = new System.Windows.Forms.Button();
      this.settAddr = new System.Windows.Forms.NumericUpDown();
      this.settSturtup = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.settAverage = new System.Windows.Forms.NumericUpDown();
      this.averageLevelLabel = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.valueGroupBox = new System.Windows.Forms.GroupBox();
      this.temp = new System.Windows.Forms.TextBox();
      this.tempLabel = new System.Windows.Forms.Label();
      this.level = new System.Windows.Forms.TextBox();
      this.levelLabel = new System.Windows.Forms.Label();
      this.updateTimer = new System.Windows.Forms.Timer(this.components);
      this.bottomStrip = new System.Windows.Forms.StatusStrip();
      this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusBlinkingTimer = new System.Windows.Forms.Timer(this.components);
      this.findButton = new System.Windows.Forms.Button();
      this.connectGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.addr)).BeginInit();
      this.settingsGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.settAddr)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.settSturtup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.settAverage)).BeginInit();
      this.valueGroupBox.SuspendLayout();
      this.bottomStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // connectGroupBox
      // 
      this.connectGroupBox.Controls.Add(this.findButton);
      this.connectGroupBox.Controls.Add(this.connectButton);
      this.connectGroupBox.Controls.Add(this.addr);
      this.connectGroupBox.Controls.Add(this.addressLabel);
      this.connectGroupBox.Controls.Add(this.portLabel);
      this.connectGroupBox.Controls.Add(this.port);
      resources.ApplyResources(this.connectGroupBox, "connectGroupBox");
      this.connectGroupBox.Name = "connectGroupBox";
      this.connectGroupBox.TabStop = false;
      // 
      // connectButton
      // 
      resources.ApplyResources(this.connectButton, "connectButton");
      this.connectButton.Name = "connectButton";
      this.connectButton.UseVisualStyleBackColor = true;
      this.connectButton.Click += new System.EventHandler(this.connect_Click);
      // 
      // addr
      // 
      resources.ApplyResources(this.addr, "addr");
      this.addr.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      this.addr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.addr.Name = "addr";
      this.addr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // addressLabel
      // 
      resources.ApplyResources(this.addressLabel, "addressLabel");
      this.addressLabel.Name = "addressLabel";
      // 
      // portLabel
      // 
      resources.ApplyResources(this.portLabel, "portLabel");
      this.portLabel.Name = "portLabel";
      // 
      // port
      // 
      this.port.FormattingEnabled = true;
      resources.ApplyResources(this.port, "port");
      this.port.Name = "port";
      this.port.Click += new System.EventHandler(this.port_Click);
      // 
      // settingsGroupBox
      // 
      this.settingsGroupBox.Controls.Add(this.readButton);
      this.settingsGroupBox.Controls.Add(this.saveButton);
      this.settingsGroupBox.Controls.Add(this.settAddr);
      this.settingsGroupBox.Controls.Add(this.settSturtup);
      this.settingsGroupBox.Controls.Add(this.label3);
      this.settingsGroupBox.Controls.Add(this.settAverage);
      this.settingsGroupBox.Controls.Add(this.averageLevelLabel);
      this.settingsGroupBox.Controls.Add(this.label1);
      resources.ApplyResources(this.settingsGroupBox, "settingsGroupBox");
      this.settingsGroupBox.Name = "settingsGroupBox";
      this.settingsGroupBox.TabStop = false;
      // 
      // readButton
      // 
      resources.ApplyResources(this.readButton, "readButton");
      this.readButton.Name = "readButton";
      this.readButton.UseVisualStyleBackColor = true;
      this.readButton.Click += new System.EventHandler(this.readButton_Click);
      // 
      // saveButton
      // 
      resources.ApplyResources(this.saveButton, "saveButton");
      this.saveButton.Name = "saveButton";
      this.saveButton.UseVisualStyleBackColor = true;
      this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
      // 
      // settAddr
      // 
      resources.ApplyResources(this.settAddr, "settAddr");
      this.settAddr.Maximum = new decimal(new int[] {
            254,
            0,
            0,
            0});
      this.settAddr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.settAddr.Name = "settAddr";
      this.settAddr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // settSturtup
      // 
      resources.ApplyResources(this.settSturtup, "settSturtup");
      this.settSturtup.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
      this.settSturtup.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.settSturtup.Name = "settSturtup";
      this.settSturtup.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // settAverage
      // 
      resources.ApplyResources(this.settAverage, "settAverage");
      this.settAverage.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
      this.settAverage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.settAverage.Name = "settAverage";
      this.settAverage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // averageLevelLabel
      // 
      resources.ApplyResources(this.averageLevelLabel, "averageLevelLabel");
      this.averageLevelLabel.Name = "averageLevelLabel";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // valueGroupBox
      // 
      this.valueGroupBox.Controls.Add(this.temp);
      this.valueGroupBox.Controls.Add(this.tempLabel);
      this.valueGroupBox.Controls.Add(this.level);
      this.valueGroupBox.Controls.Add(this.levelLabel);
      resources.ApplyResources(this.valueGroupBox, "valueGroupBox");
      this.valueGroupBox.Name = "valueGroupBox";
      this.valueGroupBox.TabStop = false;
      // 
      // temp
      // 
      resources.ApplyResources(this.temp, "temp");
      this.temp.Name = "temp";
      this.temp.ReadOnly = true;
      // 
      // tempLabel
      // 
      resources.ApplyResources(this.tempLabel, "tempLabel");
      this.tempLabel.Name = "tempLabel";
      // 
      // level
      // 
      resources.ApplyResources(this.level, "level");
      this.level.Name = "level";
      this.level.ReadOnly = true;
      // 
      // levelLabel
      // 
      resources.ApplyResources(this.levelLabel, "levelLabel");
      this.levelLabel.Name = "levelLabel";
      // 
      // updateTimer
      // 
      this.updateTimer.Interval = 700;
      this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
      // 
      // bottomStrip
      // 
      this.bottomStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
      resources.ApplyResources(this.bottomStrip, "bottomStrip");
      this.bottomStrip.Name = "bottomStrip";
      // 
      // statusLabel
      // 
      this.statusLabel.Name = "statusLabel";
      resources.ApplyResources(this.statusLabel, "statusLabel");
      // 
      // statusBlinkingTimer
      // 
      this.statusBlinkingTimer.Interval = 1000;
      this.statusBlinkingTimer.Tick += new System.EventHandler(this.statusBlinkingTimer_Tick);
      // 
      // findButton
      // 
      resources.ApplyResources(this.findButton, "findButton");
      this.findButton.Name = "findButton";
      this.findButton.UseVisualStyleBackColor = true;
      this.findButton.Click += new System.EventHandler(this.findButton_Click);
      // 
      // ConverterConfigurator
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.bottomStrip);
      this.Controls.Add(this.valueGroupBox);
      this.Controls.Add(this.settingsGroupBox);
      this.Controls.Add(this.connectGroupBox);
      this.Name = "ConverterConfigurator";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConverterConfigurator_FormClosing);
      this.connectGroupBox.ResumeLayout(false);
      this.connectGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.addr)).EndInit();
      this.settingsGroupBox.ResumeLayout(false);
      this.settingsGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.settAddr)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.settSturtup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.settAverage)).EndInit();
      this.valueGroupBox.ResumeLayout(false);
      this.valueGroupBox.PerformLayout();
      this.bottomStrip.ResumeLayout(false);
      this.bottomStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private GroupBox connectGroupBox;
    private Button connectButton;
    private NumericUpDown addr;
    private Label addressLabel;
    private Label portLabel;
    private ComboBox port;
    private GroupBox settingsGroupBox;
    private GroupBox valueGroupBox;
    private NumericUpDown settAddr;
    private NumericUpDown settSturtup;
    private Label label3;
    private NumericUpDown settAverage;
    private Label averageLevelLabel;
    private Label label1;
    private Button saveButton;
    private TextBox temp;
    private Label tempLabel;
    private TextBox level;
    private Label levelLabel;
    private Timer updateTimer;
    private Button readButton;
    private StatusStrip bottomStrip;
    private ToolStripStatusLabel statusLabel;
    private Timer statusBlinkingTimer;
    private Button findButton;
    
  }
}
