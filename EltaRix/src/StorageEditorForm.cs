using System.Windows.Forms;

namespace EltaRix
{
    /// <summary>
    /// Asks ReportStorage for a template name (textBox1) and lists the stored ones (listBox1).
    /// </summary>
    public class StorageEditorForm : Form
    {
        public TextBox textBox1 = new TextBox { Dock = DockStyle.Top };
        public ListBox listBox1 = new ListBox { Dock = DockStyle.Fill };

        public StorageEditorForm()
        {
            Text = "Report name";
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.AddRange(new Control[] { listBox1, textBox1, buttons });
            AcceptButton = ok;
            CancelButton = cancel;
            // Picking a stored name fills it in, so an existing layout can be chosen.
            listBox1.SelectedIndexChanged += (s, e) => textBox1.Text = listBox1.SelectedItem as string;
        }
    }
}
