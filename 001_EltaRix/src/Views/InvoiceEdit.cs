using System.Collections;
using EltaRix.Model;
using EltaRix.Model.Doc;

namespace EltaRix.Views
{
    public class InvoiceEdit : DocumentEdit<Invoice, InvoiceDetail>
    {
        public InvoiceEdit() : base("Invoice", "InvoiceList", EntityType.Invoice) { }

        protected override IList LinesOf(Invoice record) => record.InvoiceDetailCollection;
    }
}
