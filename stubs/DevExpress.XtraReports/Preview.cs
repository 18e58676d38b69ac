// Stand-in for the XtraReports print preview (see README): nothing is laid out or printed. The
// window lists the report's data: each object's fields, its collections as rows, and its totals.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// ShowPreviewDialog shows no pages but a read-only monospace listing of the data source, with
    /// each object's printable properties and its collections written as indented rows. A related
    /// object is printed through its Name property.
    /// </summary>
    public class ReportPrintTool
    {
        readonly XtraReport report;

        public ReportPrintTool(XtraReport report)
        {
            this.report = report;
        }

        public void ShowPreviewDialog()
        {
            using (var form = new Form { Text = "Preview - " + report.DisplayName, ClientSize = new Size(800, 600) })
            {
                var listing = new TextBox
                {
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Both,
                    Dock = DockStyle.Fill,
                    Font = new Font(FontFamily.GenericMonospace, 9),
                    Text = Listing(report.DataSource)
                };
                form.Controls.Add(listing);
                form.Shown += (s, e) => listing.Select(0, 0);
                form.ShowDialog();
            }
        }

        static string Listing(object data)
        {
            var text = new StringBuilder();
            foreach (var item in data as IEnumerable ?? new[] { data })
            {
                foreach (var property in Shown(item.GetType()))
                {
                    var value = property.GetValue(item);
                    if (value is IEnumerable rows && !(value is string) && !(value is byte[]))
                    {
                        text.AppendLine(property.Name + ":");
                        foreach (var row in rows)
                            text.AppendLine("    " + string.Join(" | ", Shown(row.GetType()).Where(p => !(p.GetValue(row) is XPBaseObject owner && owner == item))
                                .Select(p => Text(p.GetValue(row)))));
                    }
                    else
                        text.AppendLine(property.Name + ": " + Text(value));
                }
                text.AppendLine();
            }
            return text.ToString();
        }

        /// <summary>The members a report can print: not the ORM's own, not hidden ones, and not a
        /// record's other collections.</summary>
        static PropertyInfo[] Shown(Type type) => type.GetProperties().Where(p => p.DeclaringType.Assembly != typeof(XPBaseObject).Assembly
            && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(NonPersistentAttribute), true)
            && !(p.GetCustomAttribute<MemberDesignTimeVisibilityAttribute>()?.IsVisible == false)
            && !(p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(XPCollection<>) && !p.IsDefined(typeof(AggregatedAttribute), true))).ToArray();

        static string Text(object value) =>
            value is XPBaseObject ? value.GetType().GetProperty("Name")?.GetValue(value) as string : value?.ToString();
    }
}
