using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace EltaRix.Views
{
    /// <summary>
    /// The shared editor of one record: its fields, and optionally a grid of its lines. An empty
    /// CurrentId makes a new record; Save commits and reads the record again.
    /// </summary>
    public class EditPage<T> : PageBase where T : XPBaseObject
    {
        public EditPage(string title, string listPage, string[] fields, IDictionary<string, Func<Session, IEnumerable<string>>> choices = null) : base(title)
        {
            Fields = new FieldEditor(typeof(T), fields, choices);
            AddContent(Fields);
            AddButton("Save", SaveRecord);
            if (listPage != null) AddButton("Close", () => MainView.GoToPage(listPage));
        }

        protected FieldEditor Fields { get; }
        protected RecordGrid Lines { get; private set; }
        protected T Record { get; set; }

        /// <summary>Shows the record's lines below its fields, with buttons to add and delete them.</summary>
        protected void AddLines(Type lineType, string[] columns, Func<object> newLine)
        {
            Lines = new RecordGrid(lineType, columns, true);
            AddContent(Lines);
            AddButton("Add line", () => Lines.Add(newLine()));
            AddButton("Delete line", () => Lines.DeleteCurrent());
        }

        protected override void LoadData()
        {
            Record = CurrentId == Guid.Empty ? CreateRecord() : Uow.GetObjectByKey<T>(CurrentId);
            Fields.Bind(Uow, Record);
            if (Lines != null) Lines.Bind(Uow, LinesOf(Record));
        }

        protected virtual T CreateRecord() => (T)Activator.CreateInstance(typeof(T), Uow);

        protected virtual System.Collections.IList LinesOf(T record) => null;

        protected virtual void SaveRecord()
        {
            var toValidate = new List<object> { Record };
            if (Lines != null) toValidate.AddRange(Lines.Items.Cast<object>());
            if (!Save(toValidate)) return;
            CurrentId = (Guid)typeof(T).GetProperty("Id").GetValue(Record);
            Clone = false;
            RefreshView();
        }
    }
}
