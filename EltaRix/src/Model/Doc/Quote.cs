/*
 * A quote: DocumentBase's shared header plus a status, three tax slots and its items. The
 * overrides feed DocumentBase.Net and Total from QuoteItemCollection and from Tax1 to Tax3; the
 * tax associations have names of their own, apart from the invoice's.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;

namespace EltaRix.Model.Doc
{
    public class Quote : DocumentBase
    {
        QuoteStatus fStatus;
        /// <summary>
        /// DocumentEdit.ApplyDefaults sets Tax1 and Tax2 by property name through reflection, so
        /// these names must match Invoice's.
        /// </summary>
        Tax fTax1;
        Tax fTax2;
        Tax fTax3;

        public Quote(Session session) : base(session) { }

        public QuoteStatus Status
        {
            get { return fStatus; }
            set { SetPropertyValue("Status", ref fStatus, value); }
        }

        /// <summary>
        /// Each tax slot has its own association name, matching the collections on Tax.
        /// </summary>
        [Association("Tax-Quote1")]
        public Tax Tax1
        {
            get { return fTax1; }
            set { SetPropertyValue("Tax1", ref fTax1, value); }
        }

        [Association("Tax-Quote2")]
        public Tax Tax2
        {
            get { return fTax2; }
            set { SetPropertyValue("Tax2", ref fTax2, value); }
        }

        [Association("Tax-Quote3")]
        public Tax Tax3
        {
            get { return fTax3; }
            set { SetPropertyValue("Tax3", ref fTax3, value); }
        }

        /// <summary>
        /// Aggregated: the items are saved and deleted with the quote.
        /// </summary>
        [Association, Aggregated, Browsable(false)]
        public XPCollection<QuoteItem> QuoteItemCollection { get { return GetCollection<QuoteItem>("QuoteItemCollection"); } }

        /// <summary>
        /// The items are handed over as DocumentLineBase, so Net can sum their Amount.
        /// </summary>
        protected override IEnumerable<DocumentLineBase> DocumentLines => QuoteItemCollection;

        /// <summary>
        /// Empty slots stay in the array as null; DocumentBase.Total skips them.
        /// </summary>
        protected override IEnumerable<Tax> DocumentTaxes => new[] { Tax1, Tax2, Tax3 };
    }
}
