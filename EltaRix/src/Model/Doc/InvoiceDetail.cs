/*
 * One invoice line; its Invoice property is named like the Invoice type, which lets
 * DocumentEdit.CopyOf skip it when copying lines.
 */
using DevExpress.Xpo;

namespace EltaRix.Model.Doc
{
    /// <summary>
    /// One line of an invoice.
    /// </summary>
    public class InvoiceDetail : DocumentLineBase
    {
        Invoice fInvoice;

        public InvoiceDetail(Session session) : base(session) { }

        [Association]
        public Invoice Invoice
        {
            get { return fInvoice; }
            set { SetPropertyValue("Invoice", ref fInvoice, value); }
        }
    }
}
