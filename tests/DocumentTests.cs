/*
 * Tests invoices and quotes through the model and through the views that ViewHost shows. Customer
 * commits a customer in its own unit of work and returns only its id, so views and later sessions
 * load their own copy. NewInvoice drives the invoice pages: it opens the list, then the editor,
 * sets customer and date on the header's current object, and saves. The tests cover the minimal
 * charge and both tax kinds, and the customer's defaults and rates on a new quote. They also cover
 * invoice numbering, refusing an import without a customer, and which report template printing
 * picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraReports.Extensions;
using EltaRix;
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;
using EltaRix.NonPersistent;
using EltaRix.Views;
using Xunit;
using static Tests.ViewHost;

namespace Tests
{
    /// <summary>Invoices and quotes: totals, rates, numbering, lines from Studio, printing.</summary>
    [Collection("Database")]
    public class DocumentTests
    {
        /// <summary>
        /// Six characters of a new GUID make the name unique, so tests sharing the database don't
        /// choose each other's customers by name.
        /// </summary>
        static Guid Customer(Action<Customer, UnitOfWork> setUp)
        {
            using (var uow = new UnitOfWork())
            {
                var customer = new Customer(uow) { Name = "Customer " + Guid.NewGuid().ToString("N").Substring(0, 6) };
                setUp(customer, uow);
                uow.CommitChanges();
                return customer.Id;
            }
        }

        /// <summary>
        /// With a null fuzzyType no type is found, so the rate has no match type.
        /// </summary>
        static void AddRate(Customer customer, UnitOfWork uow, string fuzzyType, decimal value) =>
            customer.CustomerDefaultRateCollection.Add(new CustomerDefaultRate(uow)
            {
                WorkType = uow.Query<Service>().First(x => x.Name == "Translation"),
                Unit = uow.Query<Unit>().First(x => x.Name == "Words"),
                Currency = uow.Query<Currency>().First(x => x.Name == "USD"),
                FuzzyType = uow.Query<FuzzyType>().FirstOrDefault(x => x.Name == fuzzyType),
                RateValue = value
            });

        static Invoice NewInvoice(Guid customerId, DateTime date)
        {
            MainView.GoToPage("InvoiceList");
            MainView.GoToPage("InvoiceEdit");
            var invoice = (Invoice)Header(Page).Current;
            // The customer is loaded through the invoice's own session, so both objects belong to
            // the same session.
            invoice.Customer = invoice.Session.GetObjectByKey<Customer>(customerId);
            invoice.Date = date;
            Click(Page, "Save");
            // The number is read from the object the header shows after Save.
            return (Invoice)Header(Page).Current;
        }

        [Fact]
        public void TotalsTakeTheMinimalChargeAndBothKindsOfTax()
        {
            using (var uow = new UnitOfWork())
            {
                var invoice = new Invoice(uow)
                {
                    Customer = new Customer(uow) { MinCharge = 100 },
                    Tax1 = new Tax(uow) { Rate = 20 },
                    Tax2 = new Tax(uow) { Rate = 10, GrossBased = true }
                };
                uow.CommitChanges();
                // A document with no lines totals 0, even though the customer has a minimal charge
                // of 100.
                Assert.Equal(0m, invoice.Total);

                invoice.InvoiceDetailCollection.Add(new InvoiceDetail(uow) { Amount = 30 });
                invoice.InvoiceDetailCollection.Add(new InvoiceDetail(uow) { Amount = 40 });
                // The lines sum to 30 + 40 = 70, below the minimal charge, so Net is raised to
                // 100.
                Assert.Equal(100m, invoice.Net);
                // Tax1 adds 20% of net, which is 20. The gross-based Tax2 at 10% adds 100 / 0.9 −
                // 100, which is 11.11. Total is 131.11.
                Assert.Equal(100m + 20m + 11.11m, invoice.Total);
            }
        }

        [Fact]
        public void NewDocumentTakesTheCustomersDefaultsAndLinesTheirRates()
        {
            var customerId = Customer((c, uow) =>
            {
                // Round = 1 keeps one decimal on amounts.
                c.Round = 1;
                c.DefaultCurrency = uow.Query<Currency>().First(x => x.Name == "USD");
                c.DefaultTax1 = new Tax(uow) { Name = "VAT 21", Rate = 21 };
                AddRate(c, uow, null, 0.123m);
            });
            using (new ViewHost())
            {
                MainView.GoToPage("QuoteEdit");
                var header = Header(Page);
                // Choosing the customer in the header combo fills the quote's tax and other
                // defaults from that customer.
                Choose(Field<ComboBox>(header, "Customer"), new Session().GetObjectByKey<Customer>(customerId).Name);
                var quote = (Quote)header.Current;
                Assert.Equal("VAT 21", quote.Tax1.Name);
                Assert.Equal(DateTime.Today, quote.Date);

                Click(Page, "Add line");
                var line = Find<RecordGrid>(Page).Editor;
                Choose(Field<ComboBox>(line, "Service"), "Translation");
                Choose(Field<ComboBox>(line, "Unit"), "Words");
                Field<NumericUpDown>(line, "Quantity").Value = 1234;
                var item = quote.QuoteItemCollection.Single();
                // The rate has no match type, so it serves this line. The amount is 1234 × 0.123 =
                // 151.782, rounded to the customer's one decimal as 151.8.
                Assert.Equal(0.123m, item.Rate);
                Assert.Equal(151.8m, item.Amount);
            }
        }

        [Fact]
        public void InvoicesAreNumberedGloballyPerCustomerCodeAndFromEachYear()
        {
            // A fresh database means no earlier invoices affect the numbers.
            using (new FreshDatabase())
            {
                var first = Customer((c, uow) => c.Code = "AC");
                var second = Customer((c, uow) => c.Code = "BE");
                using (new ViewHost())
                {
                    // Global numbering gives each new invoice the next number across all
                    // customers.
                    Assert.Equal("0001", NewInvoice(first, DateTime.Today).Number);
                    Assert.Equal("0002", NewInvoice(second, DateTime.Today).Number);

                    using (var uow = new UnitOfWork())
                    {
                        var user = uow.Query<User>().Single();
                        user.NumberingSystemInvoices = NumberingSystem.PerClientCode;
                        user.InvoiceNumberResetEachYear = true;
                        uow.CommitChanges();
                    }
                    // Per client code, BE already holds 0002, so its next number is BE0003, and
                    // AC, holding 0001, gets AC0002.
                    Assert.Equal("BE0003", NewInvoice(second, DateTime.Today).Number);
                    Assert.Equal("AC0002", NewInvoice(first, DateTime.Today).Number);
                    // With the yearly reset, a date one year ahead starts AC again at 0001.
                    Assert.Equal("AC0001", NewInvoice(first, DateTime.Today.AddYears(1)).Number);
                }
            }
        }

        [Fact]
        public void ImportWithoutCustomerIsRefused()
        {
            var project = new TradosProjectDomain { FilePath = StudioProjects.Create("Unbilled", StudioProjects.Report, "de-DE") };
            using (new ViewHost())
            {
                // The editor is built directly with a project list and added as a page, so the
                // import runs with no customer chosen.
                var page = MainView.Navigator.AddPage(new InvoiceEdit { BaseTradosProjects = new List<TradosProjectDomain> { project } });
                page.ControlName = "InvoiceEdit";
                MainView.Navigator.SelectedPage = page;
                // Answer gives OK to the dialog the click raises. Its returned text must name the
                // import.
                Assert.Equal("Import from Studio", Answer(DialogResult.OK, () => Click(Page, "Import from Studio")));
                // Once refused, the import adds no lines.
                Assert.Empty(((Invoice)Header(Page).Current).InvoiceDetailCollection);
            }
        }

        [Fact]
        public void PrintTakesTheCustomersTemplateOverTheUsersAndReportsAMissingOne()
        {
            // Templates are served from the database through ReportStorage, for the preview to
            // load.
            ReportStorageExtension.RegisterExtensionGlobal(new ReportStorage(new UnitOfWork()));
            var customerId = Customer((c, uow) => c.DefaultInvoiceTemplate = "Invoice v2");
            using (new ViewHost())
            {
                var invoice = NewInvoice(customerId, DateTime.Today);
                // The customer's own template is used while it is set.
                Assert.Equal("Preview - Invoice v2", Answer(DialogResult.OK, () => Click(Page, "Print")));
                invoice.Customer.DefaultInvoiceTemplate = null;
                // Without one, the user's Invoice v1 from the first start applies.
                Assert.Equal("Preview - Invoice v1", Answer(DialogResult.OK, () => Click(Page, "Print")));

                invoice.Customer.DefaultInvoiceTemplate = "Gone";
                // A template name with no stored layout raises a Print dialog instead of a
                // preview.
                Assert.Equal("Print", Answer(DialogResult.OK, () => Click(Page, "Print")));
            }
        }
    }
}
