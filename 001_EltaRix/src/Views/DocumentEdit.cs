using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.NonPersistent;

namespace EltaRix.Views
{
    /// <summary>
    /// What InvoiceEdit and QuoteEdit share: the document's header and lines, its totals, and a
    /// Clone page that opens a new document copied from the one in CurrentId.
    /// </summary>
    public abstract class DocumentEdit<TDoc, TLine> : EditPage<TDoc> where TDoc : DocumentBase where TLine : DocumentLineBase
    {
        readonly Label totals = new Label { AutoSize = true, Margin = new Padding(20, 8, 3, 3) };

        protected DocumentEdit(string title, string listPage, EntityType kind) : base(title, listPage,
            new[] { "Number", "Date", "Status", "Customer", "Currency", "FuzzyTypeSet", "Tax1", "Tax2", "Tax3", "TemplateName", "Notes" },
            new Dictionary<string, Func<Session, IEnumerable<string>>> { ["TemplateName"] = s => TemplateList.Names(s, kind) })
        {
            AddLines(typeof(TLine), new[] { "Description", "WorkType", "LanguagePair", "FuzzyType", "Unit", "Quantity", "Rate", "Amount" },
                () => Activator.CreateInstance(typeof(TLine), Uow));
            ButtonBar.Controls.Add(totals);
            Fields.ValueChanged += (s, e) => ShowTotals();
            Lines.Editor.ValueChanged += (s, e) => ShowTotals();
        }

        /// <summary>The Studio projects a new document is made from (MainView and the plug-in set them).</summary>
        public List<TradosProjectDomain> BaseTradosProjects { get; set; }

        protected override void LoadData()
        {
            base.LoadData();
            if (Clone && Record != null)
            {
                Record = CopyOf(Record);
                Fields.Bind(Uow, Record);
                Lines.Bind(Uow, LinesOf(Record));
            }
            ShowTotals();
        }

        /// <summary>A new document with the source's fields and lines; its number, date and status are
        /// those of a new document.</summary>
        protected virtual TDoc CopyOf(TDoc source)
        {
            var copy = CreateRecord();
            Copy(source, copy, "Id", "Number", "Date", "Status");
            foreach (TLine line in LinesOf(source))
            {
                var newLine = (TLine)Activator.CreateInstance(typeof(TLine), Uow);
                Copy(line, newLine, "Id", typeof(TDoc).Name);
                LinesOf(copy).Add(newLine);
            }
            return copy;
        }

        static void Copy(object source, object target, params string[] except)
        {
            foreach (var member in XPClassInfo.Get(source.GetType()).Members.Where(x => !except.Contains(x.Name)))
                member.SetValue(target, member.GetValue(source));
        }

        protected void ShowTotals()
        {
            if (Record == null) return;
            totals.Text = string.Format("Net {0:N2}   Total {1:N2}", Record.Net, Record.Total);
        }
    }
}
