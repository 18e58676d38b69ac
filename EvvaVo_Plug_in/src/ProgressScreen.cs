/*
 * A small window centred on the screen, whose single filling label shows the current status text
 * of a long operation.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace EvvaVo_Plug_in
{
    /// <summary>
    /// A small window that tells how a long operation is going.
    /// </summary>
    public class ProgressScreen : XtraForm
    {
        public Label label1 = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public ProgressScreen()
        {
            Text = "EvvaVo";
            Width = 420;
            Height = 120;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(label1);
        }

        public void UpdateStatus(string status)
        {
            label1.Text = status;
            // Refresh repaints the label at once, so the new text shows even while the caller
            // keeps the UI thread busy.
            label1.Refresh();
        }
    }
}
