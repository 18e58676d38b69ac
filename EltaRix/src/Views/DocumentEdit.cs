using System;
using System.Collections.Generic;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.Extensions;
using DevExpress.XtraReports.UI;
using EltaRix.HelpersUI;
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.Model.Spr;
using EltaRix.NonPersistent;

namespace EltaRix.Views
{
    public enum ImportMode { LinePerMatchCategory, OneWeightedLine }

    public enum ImportContent { Counts, CountsAndHours, HoursOnly }

    public enum ImportUnits { Words, Characters, WordsAndCharacters }

    /// <summary>
    /// The choices HelpersAnalysisCalculations.PrepareAnalysisCalculations offers, in its order.
    /// </summary>
    public class ImportOptions
    {
        [DisplayName("Lines")]
        public ImportMode Mode { get; set; }
        [DisplayName("Include")]
        public ImportContent Content { get; set; }
        [DisplayName("Count")]
        public ImportUnits Units { get; set; }
        [DisplayName("Characters unit")]
        public Unit CharactersUnit { get; set; }
        [DisplayName("Convert into unit")]
        public Unit ConvertInto { get; set; }
        [DisplayName("Conversion factor")]
        public decimal ConversionFactor { get; set; } = 1;
    }

    /// <summary>
    /// What InvoiceEdit and QuoteEdit share: the document's header and lines, its totals, the
    /// defaults of a new document, line rates and amounts, lines from Studio projects, numbering on
    /// the first save, copies and printing.
    /// </summary>
    public abstract class DocumentEdit<TDoc, TLine> : EditPage<TDoc> where TDoc : DocumentBase where TLine : DocumentLineBase
    {
        static readonly string[] RateMembers = { "WorkType", "LanguagePair", "FuzzyType", "Unit" };
        readonly Label totals = new Label { AutoSize = true, Margin = new Padding(20, 8, 3, 3) };
        readonly FieldEditor import = new FieldEditor(typeof(ImportOptions),
            new[] { "Mode", "Content", "Units", "CharactersUnit", "ConvertInto", "ConversionFactor" });
        readonly ImportOptions importOptions = new ImportOptions();
        readonly Button importButton;

        protected DocumentEdit(string title, string listPage) : base(title, listPage,
            new[] { "Number", "Date", "Status", "Customer", "Currency", "FuzzyTypeSet", "Tax1", "Tax2", "Tax3" })
        {
            AddContent(import);
            AddLines(typeof(TLine), new[] { "Description", "WorkType", "LanguagePair", "FuzzyType", "Unit", "Quantity", "Rate", "Amount" }, NewLine);
            importButton = AddButton("Import from Studio", Import);
            AddButton("Print", Print);
            ButtonBar.Controls.Add(totals);
            Fields.ValueChanged += (s, e) =>
            {
                if (Fields.ChangedMember == "Customer" && IsNew)
                {
                    ApplyDefaults(Record);
                    Fields.ShowValues();
                }
                ShowTotals();
            };
            Lines.Editor.ValueChanged += (s, e) => LineChanged((TLine)Lines.Current, Lines.Editor.ChangedMember);
        }

        /// <summary>The Studio projects a new document is made from (MainView and the plug-in set them).</summary>
        public List<TradosProjectDomain> BaseTradosProjects { get; set; }

        bool IsNew => CurrentId == Guid.Empty || Clone;

        /// <summary>The customer's default template of this kind, else the user's.</summary>
        protected abstract string DefaultTemplate(Customer customer, User user);

        /// <summary>Gives the document its number from the user's numbering settings.</summary>
        protected abstract void AssignNumber(User user);

        protected override void LoadData()
        {
            base.LoadData();
            if (Clone && Record != null)
            {
                Record = CopyOf(Record);
                Fields.Bind(Uow, Record);
                Lines.Bind(Uow, LinesOf(Record));
            }
            import.Visible = importButton.Visible = BaseTradosProjects != null;
            import.Bind(Uow, importOptions);
            ShowTotals();
        }

        /// <summary>Today's date and the first status; the customer of the first Studio project, if
        /// it has one, and the defaults.</summary>
        protected override TDoc CreateRecord()
        {
            var doc = base.CreateRecord();
            doc.Date = DateTime.Today;
            var customerId = BaseTradosProjects?.FirstOrDefault()?.CustomerId;
            if (customerId != null) doc.Customer = Uow.GetObjectByKey<Customer>(customerId.Value);
            ApplyDefaults(doc);
            return doc;
        }

        /// <summary>The customer's currency, taxes and scheme; the user's where the customer has none.</summary>
        void ApplyDefaults(TDoc doc)
        {
            var user = Uow.Query<User>().FirstOrDefault();
            var customer = doc.Customer;
            doc.Currency = customer?.DefaultCurrency ?? user?.Currency;
            typeof(TDoc).GetProperty("Tax1").SetValue(doc, customer?.DefaultTax1 ?? user?.DefaultTax1);
            typeof(TDoc).GetProperty("Tax2").SetValue(doc, customer?.DefaultTax2 ?? user?.DefaultTax2);
            doc.FuzzyTypeSet = customer?.DefaultFuzzyTypeSet ?? user?.DefaultFuzzyTypeSet;
        }

        object NewLine() => Activator.CreateInstance(typeof(TLine), Uow);

        /// <summary>A changed service, pair, fuzzy type or unit looks up the rate; the amount follows.</summary>
        void LineChanged(TLine line, string member)
        {
            if (RateMembers.Contains(member)) FindRate(line);
            line.Amount = Math.Round(line.Quantity * line.Rate, Record.Round);
            Lines.Editor.ShowValues();
            ShowTotals();
        }

        /// <summary>With no rate found the line keeps the one it has.</summary>
        void FindRate(TLine line)
        {
            var rate = Helpers.GetCustomerDefaultRate(Uow, Record.Customer, Record.Currency, Record.FuzzyTypeSet, line.FuzzyType, line.Unit, line.WorkType,
                line.LanguagePair, null, Record.Date);
            if (rate != null) line.Rate = rate.Value;
        }

        /// <summary>Adds the lines PrepareAnalysisCalculations makes from BaseTradosProjects, with their rates.</summary>
        void Import()
        {
            if (Record.Customer == null)
            {
                XtraMessageBox.Show("Please choose the customer first.", "Import from Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var items = HelpersAnalysisCalculations.PrepareAnalysisCalculations(Uow, Record.Customer, Record.FuzzyTypeSet, BaseTradosProjects,
                (int)importOptions.Mode, (int)importOptions.Content, (int)importOptions.Units, importOptions.CharactersUnit?.Id,
                importOptions.ConvertInto?.Id, importOptions.ConversionFactor);
            foreach (var item in items)
            {
                var line = (TLine)NewLine();
                line.Description = item.Description;
                line.WorkType = item.WorkType;
                line.LanguagePair = item.LanguagePair;
                line.FuzzyType = item.FuzzyType;
                line.Unit = item.Unit;
                line.Quantity = item.Quantity;
                line.TradosProjectId = item.TradosProjectId;
                line.TradosProjectName = item.TradosProjectName;
                FindRate(line);
                line.Amount = Math.Round(line.Quantity * line.Rate, Record.Round);
                Lines.Add(line);
            }
            ShowTotals();
        }

        /// <summary>A new document with the source's fields and lines; its number, date and status are
        /// those of a new document.</summary>
        TDoc CopyOf(TDoc source)
        {
            var copy = CreateRecord();
            Copy(source, copy, "Id", "Number", "Date", "Status", "Counter");
            foreach (TLine line in LinesOf(source))
            {
                var newLine = (TLine)NewLine();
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

        /// <summary>A document is numbered on its first save, unless a number was typed.</summary>
        protected override void SaveRecord()
        {
            if (Record.Counter == 0 && string.IsNullOrWhiteSpace(Record.Number))
                AssignNumber(Uow.Query<User>().FirstOrDefault());
            base.SaveRecord();
        }

        /// <summary>One past the highest counter among the documents, formatted as the user's
        /// InvoiceNumberFormat sets.</summary>
        protected void Number(IEnumerable<TDoc> counted, User user, string prefix)
        {
            Record.Counter = counted.Where(x => x != Record).Select(x => x.Counter).DefaultIfEmpty().Max() + 1;
            string format = string.IsNullOrWhiteSpace(user?.InvoiceNumberFormat) ? "{0}" : user.InvoiceNumberFormat;
            Record.Number = prefix + string.Format(format, Record.Counter);
        }

        /// <summary>
        /// Prints with the customer's or the user's default template, loaded through the registered
        /// ReportStorage and given this document alone as its data.
        /// </summary>
        void Print()
        {
            string name = DefaultTemplate(Record.Customer, Uow.Query<User>().FirstOrDefault());
            byte[] layout = string.IsNullOrWhiteSpace(name) ? new byte[0] : ReportStorageExtension.Registered.GetData(name);
            if (layout.Length == 0)
            {
                XtraMessageBox.Show("The printing template \"" + name + "\" can't be found.", "Print", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var report = new XtraReport();
            report.LoadLayout(new MemoryStream(layout));
            report.DataSource = new List<TDoc> { Record };
            new ReportPrintTool(report).ShowPreviewDialog();
        }

        protected void ShowTotals()
        {
            if (Record == null) return;
            totals.Text = string.Format("Net {0:N2}   Total {1:N2}", Record.Net, Record.Total);
        }
    }
}
