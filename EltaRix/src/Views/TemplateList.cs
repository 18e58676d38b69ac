/*
 * Shows the stored report templates in a grid bound to the page's unit of work, sorted by name,
 * and lets the user open one in the report designer or delete it. The designer gets only the
 * template's name, so which template it loads and where its changes go are decided by the globally
 * registered report storage. The page reloads after the designer closes. Names gives other pages
 * the sorted names of one kind of template, as a finished list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UserDesigner;
using EltaRix.Model;

namespace EltaRix.Views
{
    /// <summary>
    /// The stored report templates. The designer loads and saves them through the globally
    /// registered ReportStorage; the program's templates can't be deleted.
    /// </summary>
    public class TemplateList : PageBase
    {
        readonly RecordGrid records = new RecordGrid(typeof(ReportTemplate), new[] { "Name", "EntityType", "Predefined" }, false);

        public TemplateList() : base("Printing templates")
        {
            AddContent(records);
            AddButton("Open in designer", OpenDesigner);
            AddButton("Delete", Delete);
        }

        /// <summary>The names of the stored templates of one kind.</summary>
        public static IEnumerable<string> Names(Session session, EntityType kind) =>
            session.Query<ReportTemplate>().Where(x => x.EntityType == kind).Select(x => x.Name).OrderBy(x => x).ToList();

        /// <summary>
        /// Rebinds the grid to the current unit of work on each load.
        /// </summary>
        protected override void LoadData() => records.Bind(Uow, Uow.Query<ReportTemplate>().OrderBy(x => x.Name).ToList());

        void OpenDesigner()
        {
            // Nothing happens when no row is selected.
            if (!(records.Current is ReportTemplate template)) return;
            using (var designer = new XRDesignForm())
            {
                designer.OpenReport(template.Name);
                designer.ShowDialog();
            }
            // Reloads after the dialog closes, so changes the designer saved through the storage
            // show in the grid.
            RefreshView();
        }

        void Delete()
        {
            if (!(records.Current is ReportTemplate template)) return;
            // Predefined templates are refused before anything is deleted.
            if (template.Predefined)
            {
                XtraMessageBox.Show("The program's own templates can't be deleted.", "Templates", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            records.DeleteCurrent();
            // The deletion is saved before the view is refreshed.
            Save(new object[0]);
            RefreshView();
        }
    }
}
