/*
 * An invoice: DocumentBase's shared header plus a status, three tax slots and its lines. The two
 * overrides at the end feed DocumentBase.Net and Total, which read the lines from
 * InvoiceDetailCollection and the taxes from Tax1 to Tax3.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;

namespace EltaRix.Model.Doc
{
    public class Invoice : DocumentBase
    {
        InvoiceStatus fStatus;
        /// <summary>
        /// DocumentEdit.ApplyDefaults sets Tax1 and Tax2 by property name through reflection, so
        /// renaming them breaks the defaults of a new invoice.
        /// </summary>
        Tax fTax1;
        Tax fTax2;
        Tax fTax3;

        public Invoice(Session session) : base(session) { }

        public InvoiceStatus Status
        {
            get { return fStatus; }
            set { SetPropertyValue("Status", ref fStatus, value); }
        }

        /// <summary>
        /// Each tax slot has its own association name, matching the collections on Tax.
        /// </summary>
        [Association("InvoiceTax1-Tax")]
        public Tax Tax1
        {
            get { return fTax1; }
            set { SetPropertyValue("Tax1", ref fTax1, value); }
        }

        [Association("InvoiceTax2-Tax")]
        public Tax Tax2
        {
            get { return fTax2; }
            set { SetPropertyValue("Tax2", ref fTax2, value); }
        }

        [Association("InvoiceTax3-Tax")]
        public Tax Tax3
        {
            get { return fTax3; }
            set { SetPropertyValue("Tax3", ref fTax3, value); }
        }

        /// <summary>
        /// Aggregated: the lines are saved and deleted with the invoice.
        /// </summary>
        [Association, Aggregated, Browsable(false)]
        public XPCollection<InvoiceDetail> InvoiceDetailCollection { get { return GetCollection<InvoiceDetail>("InvoiceDetailCollection"); } }

        /// <summary>
        /// The lines are handed over as DocumentLineBase, so Net can sum their Amount.
        /// </summary>
        protected override IEnumerable<DocumentLineBase> DocumentLines => InvoiceDetailCollection;

        /// <summary>
        /// Empty slots stay in the array as null; DocumentBase.Total skips them.
        /// </summary>
        protected override IEnumerable<Tax> DocumentTaxes => new[] { Tax1, Tax2, Tax3 };
    }
}
