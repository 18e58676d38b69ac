// Stand-in for the XtraReports end-user designer (see README): no layout is drawn or edited here.
// It shows a stored layout's name and data source and saves it through the registered storage.
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraReports.Extensions;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    /// <summary>
    /// A small form that stands in for the report designer, with no design surface: it edits only
    /// the display name and shows the data source's type. Save writes the report back under the URL
    /// it was opened from, and Save as opens the URL that SetNewData returns.
    /// </summary>
    public class XRDesignForm : Form
    {
        readonly TextBox displayName = new TextBox { Dock = DockStyle.Top };
        readonly Label source = new Label { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 6, 0, 6) };
        XtraReport report;
        string url;

        public XRDesignForm()
        {
            Text = "Report designer";
            ClientSize = new Size(420, 140);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            var save = new Button { Text = "Save", AutoSize = true };
            var saveAs = new Button { Text = "Save as...", AutoSize = true };
            save.Click += (s, e) => Storage.SetData(Edited(), url);
            saveAs.Click += (s, e) =>
            {
                string newUrl = Storage.SetNewData(Edited(), url);
                if (!string.IsNullOrEmpty(newUrl)) OpenReport(newUrl);
            };
            buttons.Controls.AddRange(new Control[] { save, saveAs });
            Controls.AddRange(new Control[] { source, displayName, new Label { Text = "Report name:", Dock = DockStyle.Top }, buttons });
        }

        static ReportStorageExtension Storage => ReportStorageExtension.Registered;

        /// <summary>Loads the layout stored under the URL.</summary>
        public void OpenReport(string url)
        {
            this.url = url;
            report = new XtraReport();
            report.LoadLayout(new MemoryStream(Storage.GetData(url)));
            Text = "Report designer - " + url;
            displayName.Text = report.DisplayName;
            source.Text = report.DataSource is XPObjectSource objects ? "Data: " + objects.EntityType?.Name : "No data source";
        }

        XtraReport Edited()
        {
            report.DisplayName = displayName.Text;
            return report;
        }
    }
}
