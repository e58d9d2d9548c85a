using System;
using System.Windows.Forms;
using System.Xml;
using privirex.Monitor;

namespace privirex.Components
{
    /// <summary>
    /// Импорт тарировочной таблицы из XML выгрузки Omnicomm.
    /// </summary>
    public partial class OmnicommImportForm : Form
    {
        private FuelCalTable table;

        public OmnicommImportForm(ref FuelCalTable table)
        {
            InitializeComponent();
            this.table = table;
        }

        private void Browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "XML (*.xml)|*.xml|*.*|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                    FileName.Text = dlg.FileName;
            }
        }

        private void Import_Click(object sender, EventArgs e)
        {
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(FileName.Text);
            }
            catch
            {
                StatusLabel.Text = "Не удалось прочитать файл";
                return;
            }

            if (table.loadOmnicommLLSMonitorXML(xml, (int)Number.Value))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
                StatusLabel.Text = "Ошибка в данных файла";
        }
    }
}
