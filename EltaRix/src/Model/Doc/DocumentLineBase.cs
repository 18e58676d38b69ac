/*
 * Holds the members a billing line has in both InvoiceDetail and QuoteItem, each setter going
 * through SetPropertyValue so XPO sees the change. DocumentEdit fills a line by hand or from a
 * CalculationItem, looks up Rate from the customer's default rates and stores Amount, which
 * DocumentBase.Net sums.
 */
using System;
using DevExpress.Xpo;
using EltaRix.Model.Spr;

namespace EltaRix.Model.Doc
{
    /// <summary>
    /// What invoice lines and quote items share; not mapped to a table of its own.
    /// </summary>
    [NonPersistent]
    public class DocumentLineBase : EntityBase
    {
        string fDescription;
        Service fWorkType;
        LanguageCombination fLanguagePair;
        FuzzyType fFuzzyType;
        Unit fUnit;
        decimal fQuantity;
        /// <summary>
        /// FindRate overwrites this only when a customer default rate is found; otherwise the line
        /// keeps the rate it already had.
        /// </summary>
        decimal fRate;
        decimal fAmount;
        /// <summary>
        /// Null on lines typed by hand; DocumentEdit.Import sets it from the CalculationItem's
        /// project id.
        /// </summary>
        Guid? fTradosProjectId;
        string fTradosProjectName;

        public DocumentLineBase(Session session) : base(session) { }

        [Size(1000)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue("Description", ref fDescription, value); }
        }

        /// <summary>
        /// WorkType, LanguagePair, FuzzyType and Unit are DocumentEdit's RateMembers, so editing
        /// any of them looks up the rate again.
        /// </summary>
        [Association, DevExpress.Xpo.DisplayName("Service")]
        public Service WorkType
        {
            get { return fWorkType; }
            set { SetPropertyValue("WorkType", ref fWorkType, value); }
        }

        [Association, DevExpress.Xpo.DisplayName("Language pair")]
        public LanguageCombination LanguagePair
        {
            get { return fLanguagePair; }
            set { SetPropertyValue("LanguagePair", ref fLanguagePair, value); }
        }

        [Association]
        public FuzzyType FuzzyType
        {
            get { return fFuzzyType; }
            set { SetPropertyValue("FuzzyType", ref fFuzzyType, value); }
        }

        [Association]
        public Unit Unit
        {
            get { return fUnit; }
            set { SetPropertyValue("Unit", ref fUnit, value); }
        }

        public decimal Quantity
        {
            get { return fQuantity; }
            set { SetPropertyValue("Quantity", ref fQuantity, value); }
        }

        public decimal Rate
        {
            get { return fRate; }
            set { SetPropertyValue("Rate", ref fRate, value); }
        }

        /// <summary>
        /// Stored, not computed: DocumentEdit rewrites it after each line edit as Quantity × Rate
        /// rounded to Round decimals, e.g. 1250 × 0.085 at 2 decimals gives 106.25.
        /// </summary>
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue("Amount", ref fAmount, value); }
        }

        /// <summary>
        /// The Studio project the line was made from, if any.
        /// </summary>
        public Guid? TradosProjectId
        {
            get { return fTradosProjectId; }
            set { SetPropertyValue("TradosProjectId", ref fTradosProjectId, value); }
        }

        [Size(500)]
        public string TradosProjectName
        {
            get { return fTradosProjectName; }
            set { SetPropertyValue("TradosProjectName", ref fTradosProjectName, value); }
        }
    }
}
