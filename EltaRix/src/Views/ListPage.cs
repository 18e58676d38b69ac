using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace EltaRix.Views
{
    /// <summary>
    /// The shared list page: with no edit page the records are added, changed and deleted in place
    /// and saved together; with one, New and Open go to that page (Open with the record's Guid as
    /// Tag) and Delete deletes at once.
    /// </summary>
    public class ListPage<T> : PageBase where T : XPBaseObject
    {
        readonly string editPage;

        public ListPage(string title, string editPage, params string[] columns) : base(title)
        {
            this.editPage = editPage;
            Records = new RecordGrid(typeof(T), columns, editPage == null);
            AddContent(Records);
            if (editPage == null)
            {
                AddButton("Add", () => Records.Add(Activator.CreateInstance(typeof(T), Uow)));
                AddButton("Delete", Records.DeleteCurrent);
                AddButton("Save", () => { if (Save(Records.Items)) RefreshView(); });
                return;
            }
            AddButton("New", () => OpenPage(editPage, null));
            AddButton("Open", () => { if (Records.Current != null) OpenPage(editPage, CurrentKey); });
            AddButton("Delete", () =>
            {
                Records.DeleteCurrent();
                Save(new object[0]);
                RefreshView();
            });
        }

        protected RecordGrid Records { get; }

        protected Guid CurrentKey => (Guid)typeof(T).GetProperty("Id").GetValue(Records.Current);

        /// <summary>Opens a copy of the selected record in the edit page.</summary>
        protected void CopyCurrent()
        {
            if (Records.Current != null) OpenPage(editPage, new KeyValuePair<string, Guid>("Copy", CurrentKey));
        }

        protected override void LoadData() => Records.Bind(Uow, Query().ToList());

        protected virtual IEnumerable<T> Query() => Uow.Query<T>();
    }
}
