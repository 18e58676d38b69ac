/*
 * Persists a project record through XPO, keyed by a Guid that is assigned when a new instance is
 * constructed. It holds descriptive fields and references to a Customer and a Specialization. It
 * owns two child collections: time-tracker entries and analysis reports. The time entries write
 * back into this object: when a TradosProjectDbTime's Duration is set outside loading or saving,
 * that entry recomputes TotalTime here as the sum of every entry's Duration. Languages, Invoices
 * and Quotes are plain text columns rather than associations.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EltaRix.Model.Doc;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;
using DevExpress.Xpo;
using KeyAttribute = DevExpress.Xpo.KeyAttribute;
using DisplayNameAttribute = DevExpress.Xpo.DisplayNameAttribute;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;

namespace EltaRix.Model.Other
{
    public class TradosProjectDb : XPBaseObject
    {
        public TradosProjectDb(Session session) : base(session) { }
        private Guid fId;
        [Key(true)]
        public Guid Id { get => fId; set => SetPropertyValue("Id", ref fId, value); }

        /// <summary>
        /// XPO calls AfterConstruction only for objects created in code, not for objects loaded
        /// from the database. A stored Id is therefore never replaced, while a new project has its
        /// key before the first commit.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.Id = XpoDefault.NewGuid();
        }

        private string fName;

        /// <summary>
        /// Size(500) sets the column length, and the DataAnnotations Required marks Name as
        /// mandatory to consumers that honour it.
        /// </summary>
        [Required]
        [Size(500)]
        public string Name { get => fName; set => SetPropertyValue("Name", ref fName, value); }

        private string fFilePath;
        [Size(2000)]
        public string FilePath { get => fFilePath; set => SetPropertyValue("FilePath", ref fFilePath, value); }

        /// <summary>
        /// Browsable(false) hides FileCount from generated editors and grids, but it is still
        /// persisted.
        /// </summary>
        private int fFileCount;
        [Browsable(false)]
        public int FileCount { get => fFileCount; set => SetPropertyValue("FileCount", ref fFileCount, value); }

        private DateTime fDate;
        public DateTime Date { get => fDate; set => SetPropertyValue("Date", ref fDate, value); }

        private DateTime? fTerm;
        public DateTime? Term { get => fTerm; set => SetPropertyValue("Term", ref fTerm, value); }

        private Customer fCustomer;
        [Association]
        [DisplayName("Customer")]
        public Customer Customer { get => fCustomer; set => SetPropertyValue("Customer", ref fCustomer, value); }

        private string fPONumber;
        [Display(Name = "PO Number")]
        public string PONumber { get => fPONumber; set => SetPropertyValue("PONumber", ref fPONumber, value); }

        private Specialization fSpecialization;
        [Association]
        [DisplayName("Specialization")]
        public Specialization Specialization { get => fSpecialization; set => SetPropertyValue("Specialization", ref fSpecialization, value); }

        /// <summary>
        /// Shown under the label "Average volume". WordCountCalculated and WordCountTotal below are
        /// persisted but hidden from the UI.
        /// </summary>
        private int fWordcount;
        [DisplayName("Average volume")]
        public int Wordcount { get => fWordcount; set => SetPropertyValue("Wordcount", ref fWordcount, value); }
        
        private bool fWordCountCalculated;
        [Browsable(false)]
        public bool WordCountCalculated { get => fWordCountCalculated; set => SetPropertyValue("WordCountCalculated", ref fWordCountCalculated, value); }

        private int fWordCountTotal;
        [Browsable(false)]
        public int WordCountTotal { get => fWordCountTotal; set => SetPropertyValue("WordCountTotal", ref fWordCountTotal, value); }
        
        /// <summary>
        /// Languages, Invoices and Quotes are free text of up to 2000 characters, so they are not
        /// linked to any LanguageCombination, Invoice or Quote objects.
        /// </summary>
        private string fLanguages;
        [Display(Name = "Language pairs")]
        [Size(2000)]
        public string Languages { get => fLanguages; set => SetPropertyValue("Languages", ref fLanguages, value); }

        private string fInvoices;
        [Size(2000)]
        public string Invoices { get => fInvoices; set => SetPropertyValue("Invoices", ref fInvoices, value); }

        private string fQuotes;
        [Size(2000)]
        public string Quotes { get => fQuotes; set => SetPropertyValue("Quotes", ref fQuotes, value); }

        /// <summary>
        /// TotalTime is in minutes. Any change to an entry's Duration overwrites it with the sum
        /// over TradosProjectDbTimeCollection, so a value typed here only lasts until that happens.
        /// </summary>
        private int fTotalTime;
        [DisplayName("Time, mins")]
        public int TotalTime { get => fTotalTime; set => SetPropertyValue("TotalTime", ref fTotalTime, value); }

        /// <summary>
        /// The unnamed association is paired by type with TradosProjectDbTime.Project. Setting an
        /// entry's Project adds the entry to this collection, and XPO loads the collection lazily
        /// on first access.
        /// </summary>
        [Association]
        [DisplayName("Time tracker data")]
        public XPCollection<TradosProjectDbTime> TradosProjectDbTimeCollection { get { return GetCollection<TradosProjectDbTime>("TradosProjectDbTimeCollection"); } }

        /// <summary>
        /// An unnamed association, paired by type with the reference to TradosProjectDb on
        /// TradosProjectStat.
        /// </summary>
        [Association]
        [DisplayName("Analysis reports")]
        public XPCollection<TradosProjectStat> TradosProjectStatCollection { get { return GetCollection<TradosProjectStat>("TradosProjectStatCollection"); } }

        public void FillInvoices()
        {
        }

        public void FillQuotes()
        {
        }
    }
}
