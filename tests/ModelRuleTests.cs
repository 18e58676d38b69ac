/*
 * Checks rules kept by the model classes themselves. These are how Tax computes its amount, how
 * time entries give durations and a project total, and that deleting a customer removes what hangs
 * off it. Each test works on new objects of its own in the shared database. The later two tests
 * reload from a fresh Session, so they see what was stored rather than the unit of work's cache.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.Model.Other;
using EltaRix.Model.Spr;
using Xunit;

namespace Tests
{
    /// <summary>Taxes, time entries and deleting, through the model classes.</summary>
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
                // The rate is edited after commit and not saved again.
                net.Rate = 50;

                // The stored rate counts, not the unsaved edit.
                Assert.Equal(20m, net.CalculateTaxAmount(100m, 2));
                // At a gross-based 20%, the amount is what makes 100 the net of a gross: 100 / 0.8
                // − 100 = 25.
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
                // The id is taken before commit so the project can be reloaded afterwards.
                projectId = project.Id;
                var first = new TradosProjectDbTime(uow) { Project = project, DateStart = start };
                // An end 29 min 40 s after the start rounds to a Duration of 30 minutes.
                first.DateEnd = start.AddMinutes(29).AddSeconds(40);
                var second = new TradosProjectDbTime(uow) { Project = project, DateStart = start, DateEnd = start.AddMinutes(15) };
                Assert.Equal(30, first.Duration);
                // TotalTime already sums the entries before anything is saved: 30 + 15 = 45.
                Assert.Equal(45, project.TotalTime);
                uow.CommitChanges();
            }

            using (var session = new Session())
            {
                var project = session.GetObjectByKey<TradosProjectDb>(projectId);
                Assert.Equal(45, project.TotalTime);
                // After the reload, the total and both durations are unchanged.
                Assert.Equal(new[] { 15, 30 }, project.TradosProjectDbTimeCollection.Select(x => x.Duration).OrderBy(x => x));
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
                // The ids are kept so a new session can look for each object after the delete.
                ids = new[] { customer.Id, rate.Id, quote.Id, item.Id, invoice.Id };
                uow.CommitChanges();
            }

            using (var uow = new UnitOfWork())
            {
                // Only the customer is deleted explicitly; its rate, quote, quote item and invoice
                // must go with it.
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
    }
}
