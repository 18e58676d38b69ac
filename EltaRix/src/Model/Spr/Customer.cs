/*
 * Customer record holding contact and tax identifiers, plus the defaults used when billing that
 * customer: currency, two taxes, rounding, fuzzy scheme, minimum charge and template names. It
 * owns its rate table through an aggregated collection and is linked to its quotes, invoices and
 * project databases. Deleting a customer also deletes its quotes and invoices explicitly in
 * OnDeleting, while the aggregated default rates go with it through XPO aggregation.
 */
using EltaRix.Model.Doc;
using EltaRix.Model.Other;
using DevExpress.Xpo;
using System.ComponentModel;

namespace EltaRix.Model.Spr
{
    public class Customer : EntityBase
    {
        string fName;
        string fNameShort;
        short fRound;
        string fAddress;
        string fCode;
        string fVAT;
        Currency fDefaultCurrency;
        Tax fDefaultTax1;
        Tax fDefaultTax2;
        string fTaxNumber;
        string fDefaultInvoiceTemplate;
        string fDefaultQuoteTemplate;
        FuzzyTypeKit fDefaultFuzzyTypeSet;
        decimal fMinCharge;

        /// <summary>
        /// Name has no Size attribute, so its column uses XPO's default string length, unlike the
        /// sized fields below.
        /// </summary>
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        [Size(100), DevExpress.Xpo.DisplayName("Name short")]
        public string NameShort
        {
            get { return fNameShort; }
            set { SetPropertyValue("NameShort", ref fNameShort, value); }
        }

        /// <summary>
        /// Default number of decimal places for this customer. New objects get 2 in
        /// AfterConstruction, while loaded ones keep their stored value.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Default rounding")]
        public short Round
        {
            get => fRound;
            set => SetPropertyValue("Round", ref fRound, value);
        }

        [Size(1000)]
        public string Address
        {
            get { return fAddress; }
            set { SetPropertyValue("Address", ref fAddress, value); }
        }

        [Size(100)]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue("Code", ref fCode, value); }
        }

        [Size(100)]
        public string VAT
        {
            get { return fVAT; }
            set { SetPropertyValue("VAT", ref fVAT, value); }
        }

        [Association, DevExpress.Xpo.DisplayName("Default currency")]
        public Currency DefaultCurrency
        {
            get { return fDefaultCurrency; }
            set { SetPropertyValue("DefaultCurrency", ref fDefaultCurrency, value); }
        }

        /// <summary>
        /// Customer points at Tax twice, so each link needs its own association name to keep the
        /// two apart; the collection side on Tax must use the same name.
        /// </summary>
        [Association("CustomerTax1-Tax"), DevExpress.Xpo.DisplayName("Default tax 1")]
        public Tax DefaultTax1
        {
            get { return fDefaultTax1; }
            set { SetPropertyValue("DefaultTax1", ref fDefaultTax1, value); }
        }

        [Association("CustomerTax2-Tax"), DevExpress.Xpo.DisplayName("Default tax 2")]
        public Tax DefaultTax2
        {
            get { return fDefaultTax2; }
            set { SetPropertyValue("DefaultTax2", ref fDefaultTax2, value); }
        }

        [Size(100), DevExpress.Xpo.DisplayName("Tax number")]
        public string TaxNumber
        {
            get { return fTaxNumber; }
            set { SetPropertyValue("TaxNumber", ref fTaxNumber, value); }
        }

        /// <summary>
        /// Templates are referenced by a string of up to 300 characters rather than by an
        /// association, and they are hidden at design time.
        /// </summary>
        [Size(300), DevExpress.Xpo.DisplayName("Default invoice template"), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public string DefaultInvoiceTemplate
        {
            get { return fDefaultInvoiceTemplate; }
            set { SetPropertyValue("DefaultInvoiceTemplate", ref fDefaultInvoiceTemplate, value); }
        }

        [Size(300), DevExpress.Xpo.DisplayName("Default quote template"), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public string DefaultQuoteTemplate
        {
            get { return fDefaultQuoteTemplate; }
            set { SetPropertyValue("DefaultQuoteTemplate", ref fDefaultQuoteTemplate, value); }
        }

        [Association, DevExpress.Xpo.DisplayName("Default fuzzy scheme")]
        public FuzzyTypeKit DefaultFuzzyTypeSet
        {
            get { return fDefaultFuzzyTypeSet; }
            set { SetPropertyValue("DefaultFuzzyTypeSet", ref fDefaultFuzzyTypeSet, value); }
        }

        [DevExpress.Xpo.DisplayName("Minimal charge")]
        public decimal MinCharge
        {
            get { return fMinCharge; }
            set { SetPropertyValue("MinCharge", ref fMinCharge, value); }
        }

        [Association, DevExpress.Xpo.DisplayName("Quotes")]
        public XPCollection<Quote> QuoteCollection { get { return GetCollection<Quote>("QuoteCollection"); } }

        [Association, DevExpress.Xpo.DisplayName("Invoices")]
        public XPCollection<Invoice> InvoiceCollection { get { return GetCollection<Invoice>("InvoiceCollection"); } }

        [Association, DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public XPCollection<TradosProjectDb> TradosProjectDbCollection { get { return GetCollection<TradosProjectDb>("TradosProjectDbCollection"); } }
        
        /// <summary>
        /// Aggregated makes these rates owned by the customer, so XPO deletes them together with
        /// it.
        /// </summary>
        [Association, Aggregated]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection { get { return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection"); } }

        public Customer(Session session) : base(session) { }

        /// <summary>
        /// Quotes and invoices are not aggregated, so they are deleted here explicitly.
        /// base.OnDeleting runs first, and then both collections are passed to Session.Delete in
        /// the customer's own session. TradosProjectDbCollection is not touched.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();
            Session.Delete(QuoteCollection);
            Session.Delete(InvoiceCollection);
        }

        /// <summary>
        /// Only new objects reach this, so a loaded customer keeps its stored rounding.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Round = 2;
        }
    }
}
