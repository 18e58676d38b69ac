using System.Collections;
using System.Linq;
using EltaRix.HelpersUI;
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;

namespace EltaRix.Views
{
    public class InvoiceEdit : DocumentEdit<Invoice, InvoiceDetail>
    {
        public InvoiceEdit() : base("Invoice", "InvoiceList") { }

        protected override IList LinesOf(Invoice record) => record.InvoiceDetailCollection;

        protected override string DefaultTemplate(Customer customer, User user) =>
            customer != null && !customer.DefaultInvoiceTemplate.IsNullOrWhiteSpace() ? customer.DefaultInvoiceTemplate : user?.SetInvoiceVariant;

        /// <summary>
        /// One counter for all invoices, or one per customer code written before the number; it
        /// restarts each year or month of the invoice date when set, and counts from the reset date.
        /// </summary>
        protected override void AssignNumber(User user)
        {
            var counted = Uow.Query<Invoice>().ToList().Where(x => x.Counter > 0);
            bool perCode = user?.NumberingSystemInvoices == NumberingSystem.PerClientCode;
            string code = Record.Customer?.Code;
            if (perCode) counted = counted.Where(x => x.Customer?.Code == code);
            if (user != null && (user.InvoiceNumberResetEachYear || user.InvoiceNumberResetEachMonth)) counted = counted.Where(x => x.Date.Year == Record.Date.Year);
            if (user != null && user.InvoiceNumberResetEachMonth) counted = counted.Where(x => x.Date.Month == Record.Date.Month);
            if (user?.InvoiceNumberResetDate != null) counted = counted.Where(x => x.Date >= user.InvoiceNumberResetDate.Value);
            Number(counted, user, perCode ? code : "");
        }
    }
}
