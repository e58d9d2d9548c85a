namespace privirex
{
  partial class main
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.topBar = new System.Windows.Forms.Panel();
      this.appIcon = new System.Windows.Forms.PictureBox();
      this.titleLabel = new System.Windows.Forms.Label();
      this.minimizeButton = new System.Windows.Forms.Button();
      this.maximizeButton = new System.Windows.Forms.Button();
      this.closeButton = new System.Windows.Forms.Button();
      this.toolBar = new System.Windows.Forms.ToolStrip();
      this.monitorsCombo = new System.Windows.Forms.ToolStripComboBox();
      this.serialText = new System.Windows.Forms.ToolStripTextBox();
      this.searchButton = new System.Windows.Forms.ToolStripButton();
      this.readButton = new System.Windows.Forms.ToolStripButton();
      this.writeButton = new System.Windows.Forms.ToolStripButton();
      this.openButton = new System.Windows.Forms.ToolStripButton();
      this.saveButton = new System.Windows.Forms.ToolStripButton();
      this.defaultsButton = new System.Windows.Forms.ToolStripButton();
      this.serialButton = new System.Windows.Forms.ToolStripButton();
      this.convertersButton = new System.Windows.Forms.ToolStripButton();
      this.firmwareButton = new System.Windows.Forms.ToolStripButton();
      this.tabs = new System.Windows.Forms.TabControl();
      this.tabGeneral = new System.Windows.Forms.TabPage();
      this.generalPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.tabInputs = new System.Windows.Forms.TabPage();
      this.inputsPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.tabFuel = new System.Windows.Forms.TabPage();
      this.fuelPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.tabTemp = new System.Windows.Forms.TabPage();
      this.tempPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.tabWeight = new System.Windows.Forms.TabPage();
      this.weightPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.tabTelemetry = new System.Windows.Forms.TabPage();
      this.telemetryPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.monitorLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.telemetryTimer = new System.Windows.Forms.Timer(this.components);
      this.topBar.SuspendLayout();
      this.toolBar.SuspendLayout();
      this.tabs.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // topBar
      // 
      this.topBar.BackColor = System.Drawing.Color.SteelBlue;
      this.topBar.Controls.Add(this.titleLabel);
      this.topBar.Controls.Add(this.appIcon);
      this.topBar.Controls.Add(this.minimizeButton);
      this.topBar.Controls.Add(this.maximizeButton);
      this.topBar.Controls.Add(this.closeButton);
      this.topBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.topBar.Name = "topBar";
      this.topBar.Size = new System.Drawing.Size(1000, 28);
      this.topBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topBar_MouseDown);
      this.topBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topBar_MouseMove);
      // 
      // appIcon
      // 
      this.appIcon.Dock = System.Windows.Forms.DockStyle.Left;
      this.appIcon.Image = global::privirex.Properties.Resources.app_icon.ToBitmap();
      this.appIcon.Name = "appIcon";
      this.appIcon.Size = new System.Drawing.Size(28, 28);
      this.appIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      // 
      // titleLabel
      // 
      this.titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.titleLabel.ForeColor = System.Drawing.Color.White;
      this.titleLabel.Name = "titleLabel";
      this.titleLabel.Text = "Конфигуратор мониторов";
      this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.titleLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topBar_MouseDown);
      this.titleLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topBar_MouseMove);
      // 
      // minimizeButton
      // 
      this.minimizeButton.Dock = System.Windows.Forms.DockStyle.Right;
      this.minimizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.minimizeButton.Image = global::privirex.Properties.Resources.window_minimize;
      this.minimizeButton.Name = "minimizeButton";
      this.minimizeButton.Size = new System.Drawing.Size(28, 28);
      this.minimizeButton.Text = "_";
      this.minimizeButton.Click += new System.EventHandler(this.minimizeButton_Click);
      // 
      // maximizeButton
      // 
      this.maximizeButton.Dock = System.Windows.Forms.DockStyle.Right;
      this.maximizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.maximizeButton.Image = global::privirex.Properties.Resources.window_maximize;
      this.maximizeButton.Name = "maximizeButton";
      this.maximizeButton.Size = new System.Drawing.Size(28, 28);
      this.maximizeButton.Text = "□";
      this.maximizeButton.Click += new System.EventHandler(this.maximizeButton_Click);
      // 
      // closeButton
      // 
      this.closeButton.Dock = System.Windows.Forms.DockStyle.Right;
      this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.closeButton.Image = global::privirex.Properties.Resources.close;
      this.closeButton.Name = "closeButton";
      this.closeButton.Size = new System.Drawing.Size(28, 28);
      this.closeButton.Text = "X";
      this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
      // 
      // toolBar
      // 
      this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchButton,
            this.monitorsCombo,
            this.readButton,
            this.writeButton,
            this.openButton,
            this.saveButton,
            this.defaultsButton,
            this.serialText,
            this.serialButton,
            this.convertersButton,
            this.firmwareButton});
      this.toolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
      this.toolBar.Name = "toolBar";
      // 
      // monitorsCombo
      // 
      this.monitorsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.monitorsCombo.Name = "monitorsCombo";
      this.monitorsCombo.Size = new System.Drawing.Size(260, 25);
      this.monitorsCombo.SelectedIndexChanged += new System.EventHandler(this.monitorsCombo_SelectedIndexChanged);
      // 
      // serialText
      // 
      this.serialText.AutoSize = false;
      this.serialText.MaxLength = 16;
      this.serialText.Name = "serialText";
      this.serialText.Size = new System.Drawing.Size(120, 25);
      // 
      // searchButton
      // 
      this.searchButton.Image = global::privirex.Properties.Resources.connect;
      this.searchButton.Name = "searchButton";
      this.searchButton.Text = "Поиск";
      this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
      // 
      // readButton
      // 
      this.readButton.Image = global::privirex.Properties.Resources.download_20;
      this.readButton.Name = "readButton";
      this.readButton.Text = "Прочитать";
      this.readButton.Click += new System.EventHandler(this.readButton_Click);
      // 
      // writeButton
      // 
      this.writeButton.Image = global::privirex.Properties.Resources.upload_20;
      this.writeButton.Name = "writeButton";
      this.writeButton.Text = "Записать";
      this.writeButton.Click += new System.EventHandler(this.writeButton_Click);
      // 
      // openButton
      // 
      this.openButton.Image = global::privirex.Properties.Resources.open_20;
      this.openButton.Name = "openButton";
      this.openButton.Text = "Открыть";
      this.openButton.Click += new System.EventHandler(this.openButton_Click);
      // 
      // saveButton
      // 
      this.saveButton.Image = global::privirex.Properties.Resources.save_20;
      this.saveButton.Name = "saveButton";
      this.saveButton.Text = "Сохранить";
      this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
      // 
      // defaultsButton
      // 
      this.defaultsButton.Image = global::privirex.Properties.Resources.settings;
      this.defaultsButton.Name = "defaultsButton";
      this.defaultsButton.Text = "По умолчанию";
      this.defaultsButton.Click += new System.EventHandler(this.defaultsButton_Click);
      // 
      // serialButton
      // 
      this.serialButton.Name = "serialButton";
      this.serialButton.Text = "Задать серийный №";
      this.serialButton.Click += new System.EventHandler(this.serialButton_Click);
      // 
      // convertersButton
      // 
      this.convertersButton.Image = global::privirex.Properties.Resources.converters;
      this.convertersButton.Name = "convertersButton";
      this.convertersButton.Text = "Конвертеры";
      this.convertersButton.Click += new System.EventHandler(this.convertersButton_Click);
      // 
      // firmwareButton
      // 
      this.firmwareButton.Image = global::privirex.Properties.Resources.tune;
      this.firmwareButton.Name = "firmwareButton";
      this.firmwareButton.Text = "Прошивка";
      this.firmwareButton.Click += new System.EventHandler(this.firmwareButton_Click);
      // 
      // tabs
      // 
      this.tabs.Controls.Add(this.tabGeneral);
      this.tabs.Controls.Add(this.tabInputs);
      this.tabs.Controls.Add(this.tabFuel);
      this.tabs.Controls.Add(this.tabTemp);
      this.tabs.Controls.Add(this.tabWeight);
      this.tabs.Controls.Add(this.tabTelemetry);
      this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabs.Name = "tabs";
      // 
      // tabGeneral
      // 
      this.tabGeneral.Controls.Add(this.generalPanel);
      this.tabGeneral.Name = "tabGeneral";
      this.tabGeneral.Text = "Общие";
      // 
      // generalPanel
      // 
      this.generalPanel.AutoScroll = true;
      this.generalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.generalPanel.Name = "generalPanel";
      // 
      // tabInputs
      // 
      this.tabInputs.Controls.Add(this.inputsPanel);
      this.tabInputs.Name = "tabInputs";
      this.tabInputs.Text = "Входы";
      // 
      // inputsPanel
      // 
      this.inputsPanel.AutoScroll = true;
      this.inputsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.inputsPanel.Name = "inputsPanel";
      // 
      // tabFuel
      // 
      this.tabFuel.Controls.Add(this.fuelPanel);
      this.tabFuel.Name = "tabFuel";
      this.tabFuel.Text = "Топливо";
      // 
      // fuelPanel
      // 
      this.fuelPanel.AutoScroll = true;
      this.fuelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fuelPanel.Name = "fuelPanel";
      // 
      // tabTemp
      // 
      this.tabTemp.Controls.Add(this.tempPanel);
      this.tabTemp.Name = "tabTemp";
      this.tabTemp.Text = "Температура";
      // 
      // tempPanel
      // 
      this.tempPanel.AutoScroll = true;
      this.tempPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tempPanel.Name = "tempPanel";
      // 
      // tabWeight
      // 
      this.tabWeight.Controls.Add(this.weightPanel);
      this.tabWeight.Name = "tabWeight";
      this.tabWeight.Text = "Вес";
      // 
      // weightPanel
      // 
      this.weightPanel.AutoScroll = true;
      this.weightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.weightPanel.Name = "weightPanel";
      // 
      // tabTelemetry
      // 
      this.tabTelemetry.Controls.Add(this.telemetryPanel);
      this.tabTelemetry.Name = "tabTelemetry";
      this.tabTelemetry.Text = "Показания";
      // 
      // telemetryPanel
      // 
      this.telemetryPanel.AutoScroll = true;
      this.telemetryPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.telemetryPanel.Name = "telemetryPanel";
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.monitorLabel});
      this.statusStrip.Name = "statusStrip";
      // 
      // statusLabel
      // 
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Spring = true;
      this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // monitorLabel
      // 
      this.monitorLabel.Name = "monitorLabel";
      // 
      // telemetryTimer
      // 
      this.telemetryTimer.Interval = 1000;
      this.telemetryTimer.Tick += new System.EventHandler(this.telemetryTimer_Tick);
      // 
      // main
      // 
      this.ClientSize = new System.Drawing.Size(1100, 720);
      this.Controls.Add(this.tabs);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.toolBar);
      this.Controls.Add(this.topBar);
      this.Icon = global::privirex.Properties.Resources.app_icon;
      this.Name = "main";
      this.Padding = new System.Windows.Forms.Padding(0, 0, 8, 8);
      this.Text = "Конфигуратор мониторов";
      this.topBar.ResumeLayout(false);
      this.toolBar.ResumeLayout(false);
      this.toolBar.PerformLayout();
      this.tabs.ResumeLayout(false);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Panel topBar;
    private System.Windows.Forms.PictureBox appIcon;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Button minimizeButton;
    private System.Windows.Forms.Button maximizeButton;
    private System.Windows.Forms.Button closeButton;
    private System.Windows.Forms.ToolStrip toolBar;
    private System.Windows.Forms.ToolStripComboBox monitorsCombo;
    private System.Windows.Forms.ToolStripTextBox serialText;
    private System.Windows.Forms.ToolStripButton searchButton;
    private System.Windows.Forms.ToolStripButton readButton;
    private System.Windows.Forms.ToolStripButton writeButton;
    private System.Windows.Forms.ToolStripButton openButton;
    private System.Windows.Forms.ToolStripButton saveButton;
    private System.Windows.Forms.ToolStripButton defaultsButton;
    private System.Windows.Forms.ToolStripButton serialButton;
    private System.Windows.Forms.ToolStripButton convertersButton;
    private System.Windows.Forms.ToolStripButton firmwareButton;
    private System.Windows.Forms.TabControl tabs;
    private System.Windows.Forms.TabPage tabGeneral;
    private System.Windows.Forms.FlowLayoutPanel generalPanel;
    private System.Windows.Forms.TabPage tabInputs;
    private System.Windows.Forms.FlowLayoutPanel inputsPanel;
    private System.Windows.Forms.TabPage tabFuel;
    private System.Windows.Forms.FlowLayoutPanel fuelPanel;
    private System.Windows.Forms.TabPage tabTemp;
    private System.Windows.Forms.FlowLayoutPanel tempPanel;
    private System.Windows.Forms.TabPage tabWeight;
    private System.Windows.Forms.FlowLayoutPanel weightPanel;
    private System.Windows.Forms.TabPage tabTelemetry;
    private System.Windows.Forms.FlowLayoutPanel telemetryPanel;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    private System.Windows.Forms.ToolStripStatusLabel monitorLabel;
    private System.Windows.Forms.Timer telemetryTimer;
  }
}
