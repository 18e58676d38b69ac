using System;
using System.Linq;
using DevExpress.Xpo;
using EltaRix.HelpersUI;
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.Model.Enum;
using EltaRix.Model.Other;
using EltaRix.Model.Spr;
using Xunit;

namespace Tests
{
    /// <summary>Taxes, time entries, stored values and deleting, through the model classes.</summary>
    [Collection("Database")]
    public class ModelRuleTests
    {
        [Fact]
        public void TaxIsAddedToNetOrTakenFromGross()
        {
            using (var uow = new UnitOfWork())
            {
                var net = new Tax(uow) { Name = "VAT", Rate = 20 };
                var gross = new Tax(uow) { Name = "Withholding", Rate = 20, GrossBased = true };
                uow.CommitChanges();
                net.Rate = 50;

                // The stored rate counts, not the unsaved edit.
                Assert.Equal(20m, net.CalculateTaxAmount(100m, 2));
                Assert.Equal(25m, gross.CalculateTaxAmount(100m, 2));
            }
        }

        [Fact]
        public void TimeEntryDurationsAddUpToTheProjectTotal()
        {
            var start = new DateTime(2026, 3, 2, 10, 0, 0);
            Guid projectId;
            using (var uow = new UnitOfWork())
            {
                var project = new TradosProjectDb(uow) { Name = "Manual" };
                projectId = project.Id;
                var first = new TradosProjectDbTime(uow) { Project = project, DateStart = start };
                first.DateEnd = start.AddMinutes(29).AddSeconds(40);
                var second = new TradosProjectDbTime(uow) { Project = project, DateStart = start, DateEnd = start.AddMinutes(15) };
                Assert.Equal(30, first.Duration);
                Assert.Equal(45, project.TotalTime);
                uow.CommitChanges();
            }

            using (var session = new Session())
            {
                var project = session.GetObjectByKey<TradosProjectDb>(projectId);
                Assert.Equal(45, project.TotalTime);
                Assert.Equal(new[] { 15, 30 }, project.TradosProjectDbTimeCollection.Select(x => x.Duration).OrderBy(x => x));
            }
        }

        [Fact]
        public void ValuesSurviveANewSession()
        {
            Guid invoiceId;
            var logo = new System.IO.MemoryStream();
            new System.Drawing.Bitmap(2, 2).Save(logo, System.Drawing.Imaging.ImageFormat.Png);
            using (var uow = new UnitOfWork())
            {
                var customer = new Customer(uow) { Name = "Stored", MinCharge = 12.345m, DefaultCurrency = uow.Query<Currency>().First(x => x.Name == "EUR") };
                var invoice = new Invoice(uow) { Number = "0001", Date = new DateTime(2026, 5, 6, 7, 8, 9), Status = InvoiceStatus.PartiallyPaid, Customer = customer };
                invoice.InvoiceDetailCollection.Add(new InvoiceDetail(uow) { Quantity = 1.5m, Rate = 0.125m, TradosProjectId = Guid.Empty });
                invoiceId = invoice.Id;
                var user = uow.Query<User>().First();
                user.LogoEmbed = logo.ToArray();
                user.InvoiceNumberResetDate = new DateTime(2026, 1, 1);
                uow.CommitChanges();
            }

            using (var session = new Session())
            {
                var invoice = session.GetObjectByKey<Invoice>(invoiceId);
                Assert.Equal(new DateTime(2026, 5, 6, 7, 8, 9), invoice.Date);
                Assert.Equal(InvoiceStatus.PartiallyPaid, invoice.Status);
                Assert.Equal(12.345m, invoice.Customer.MinCharge);
                Assert.Equal(2, invoice.Customer.Round);
                Assert.Equal("EUR", invoice.Customer.DefaultCurrency.Name);
                Assert.Same(invoice, invoice.Customer.InvoiceCollection.Single());
                var line = invoice.InvoiceDetailCollection.Single();
                Assert.Equal(0.125m, line.Rate);
                Assert.Equal(Guid.Empty, line.TradosProjectId);
                Assert.Null(line.Unit);
                var user = session.Query<User>().First();
                Assert.Equal(logo.ToArray(), user.LogoEmbed);
                Assert.Equal(new DateTime(2026, 1, 1), user.InvoiceNumberResetDate);
            }
        }

        [Fact]
        public void DeletingACustomerTakesItsDocumentsAndRates()
        {
            Guid[] ids;
            using (var uow = new UnitOfWork())
            {
                var customer = new Customer(uow) { Name = "Leaving" };
                var rate = new CustomerDefaultRate(uow) { RateValue = 1 };
                customer.CustomerDefaultRateCollection.Add(rate);
                var quote = new Quote(uow) { Customer = customer };
                var item = new QuoteItem(uow);
                quote.QuoteItemCollection.Add(item);
                var invoice = new Invoice(uow) { Customer = customer };
                ids = new[] { customer.Id, rate.Id, quote.Id, item.Id, invoice.Id };
                uow.CommitChanges();
            }

            using (var uow = new UnitOfWork())
            {
                uow.Delete(uow.GetObjectByKey<Customer>(ids[0]));
                uow.CommitChanges();
            }

            using (var session = new Session())
            {
                Assert.Null(session.GetObjectByKey<Customer>(ids[0]));
                Assert.Null(session.GetObjectByKey<CustomerDefaultRate>(ids[1]));
                Assert.Null(session.GetObjectByKey<Quote>(ids[2]));
                Assert.Null(session.GetObjectByKey<QuoteItem>(ids[3]));
                Assert.Null(session.GetObjectByKey<Invoice>(ids[4]));
            }
        }

        [Fact]
        public void ClearingUserDataLeavesTheUserWithoutReferenceData()
        {
            using (new FreshDatabase())
            {
                using (var uow = new UnitOfWork())
                {
                    var customer = new Customer(uow) { Name = "Gone", DefaultCurrency = uow.Query<Currency>().First() };
                    customer.CustomerDefaultRateCollection.Add(new CustomerDefaultRate(uow) { RateValue = 1 });
                    var invoice = new Invoice(uow) { Customer = customer };
                    invoice.InvoiceDetailCollection.Add(new InvoiceDetail(uow));
                    uow.CommitChanges();
                }

                Helpers.ClearUserData();

                using (var session = new Session())
                {
                    var user = session.Query<User>().Single();
                    Assert.Null(user.Currency);
                    Assert.Null(user.DefaultFuzzyTypeSet);
                    Assert.Empty(session.Query<Customer>());
                    Assert.Empty(session.Query<CustomerDefaultRate>());
                    Assert.Empty(session.Query<Invoice>());
                    Assert.Empty(session.Query<InvoiceDetail>());
                    Assert.Empty(session.Query<Currency>());
                    Assert.Empty(session.Query<FuzzyTypeKitDetail>());
                    Assert.Empty(session.Query<Unit>());
                }
            }
        }
    }
}
