using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;

namespace EltaRix.Views
{
    /// <summary>
    /// A grid of records; when editable, the selected record is edited in a FieldEditor below it.
    /// </summary>
    public class RecordGrid : Panel
    {
        readonly BindingSource source = new BindingSource();
        Session session;

        public RecordGrid(Type type, string[] columns, bool editable)
        {
            Dock = DockStyle.Fill;
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                MultiSelect = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = System.Drawing.SystemColors.Window
            };
            foreach (var column in columns)
                Grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = FieldEditor.Caption(type.GetProperty(column)) });
            // Read from the record itself: binding leaves out members marked [Browsable(false)].
            Grid.CellFormatting += (s, e) =>
            {
                var record = Grid.Rows[e.RowIndex].DataBoundItem;
                e.Value = record == null ? null : FieldEditor.Text(type.GetProperty(columns[e.ColumnIndex]).GetValue(record));
                e.FormattingApplied = true;
            };
            Controls.Add(Grid);
            if (!editable) return;
            Editor = new FieldEditor(type, columns.Where(x => type.GetProperty(x).CanWrite).ToArray()) { Dock = DockStyle.Bottom };
            Editor.ValueChanged += (s, e) => source.ResetCurrentItem();
            source.CurrentChanged += (s, e) => Editor.Bind(session, source.Current);
            Controls.Add(Editor);
        }

        public DataGridView Grid { get; }
        public FieldEditor Editor { get; }
        public object Current => source.Current;
        public IList Items => source.List;

        public void Bind(Session session, IList items)
        {
            this.session = session;
            source.DataSource = items;
            // Bound again each time: Mono's grid shows empty cells when the list under its source
            // changes after the grid is shown.
            Grid.DataSource = null;
            Grid.DataSource = source;
            Editor?.Bind(session, source.Current);
        }

        /// <summary>Adds the record to the list shown and selects it.</summary>
        public void Add(object item)
        {
            source.Add(item);
            source.Position = source.IndexOf(item);
            Editor?.Bind(session, source.Current);
        }

        /// <summary>Takes the selected record out of the list and deletes it in the session.</summary>
        public void DeleteCurrent()
        {
            var item = source.Current;
            if (item == null) return;
            source.Remove(item);
            session.Delete(item);
            Editor?.Bind(session, source.Current);
        }
    }
}
