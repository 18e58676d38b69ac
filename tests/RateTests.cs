/*
 * Checks which rate Helpers.GetCustomerDefaultRate returns for translation in words paid in USD.
 * Rate asks for a given customer and match type. AddPrice stores either a general DefaultPrice or
 * a rate in the customer's collection. Each test runs in a FreshDatabase, so only the prices it
 * adds and the data a first start makes exist. The expected values show three rules: a customer
 * rate wins over a default price, a rate without a match type is scaled by the Default scheme's
 * factor, and a rate stored for the match type is used as it is.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using EltaRix.HelpersUI;
using EltaRix.Model.Spr;
using Xunit;

namespace Tests
{
    /// <summary>Helpers.GetCustomerDefaultRate, on the data a first start makes.</summary>
    [Collection("Database")]
    public class RateTests
    {
        /// <summary>
        /// Only the customer and match type vary; currency, unit, service and date are fixed.
        /// </summary>
        static decimal? Rate(UnitOfWork uow, Customer customer, string fuzzyType) =>
            Helpers.GetCustomerDefaultRate(uow, customer, uow.Query<Currency>().First(x => x.Name == "USD"), null,
                uow.Query<FuzzyType>().FirstOrDefault(x => x.Name == fuzzyType), uow.Query<Unit>().First(x => x.Name == "Words"),
                uow.Query<Service>().First(x => x.Name == "Translation"), null, null, DateTime.Today);

        static void AddPrice(UnitOfWork uow, Customer customer, decimal value, string fuzzyType = null)
        {
            var usd = uow.Query<Currency>().First(x => x.Name == "USD");
            var words = uow.Query<Unit>().First(x => x.Name == "Words");
            var translation = uow.Query<Service>().First(x => x.Name == "Translation");
            var type = uow.Query<FuzzyType>().FirstOrDefault(x => x.Name == fuzzyType);
            // A null customer makes a general price. It is created in the unit of work without
            // being kept in a variable, and the commit stores it.
            if (customer == null)
                new DefaultPrice(uow) { Currency = usd, Unit = words, WorkType = translation, FuzzyType = type, RateValue = value };
            else
                customer.CustomerDefaultRateCollection.Add(new CustomerDefaultRate(uow) { Currency = usd, Unit = words, WorkType = translation, FuzzyType = type, RateValue = value });
        }

        [Fact]
        public void CustomerRateWinsOverDefaultPriceAndTakesTheSchemeFactor()
        {
            using (new FreshDatabase())
            using (var uow = new UnitOfWork())
            {
                var customer = new Customer(uow) { Name = "Acme" };
                AddPrice(uow, null, 0.20m);
                AddPrice(uow, customer, 0.10m);
                uow.CommitChanges();

                // With no match type, the customer's 0.10 is returned rather than the 0.20
                // default.
                Assert.Equal(0.10m, Rate(uow, customer, null));
                // The default scheme bills 75% - 84% matches at 80 percent.
                Assert.Equal(0.08m, Rate(uow, customer, "75% - 84%"));
            }
        }

        [Fact]
        public void RateStoredForTheMatchTypeIsNotDiscountedAgain()
        {
            using (new FreshDatabase())
            using (var uow = new UnitOfWork())
            {
                var customer = new Customer(uow) { Name = "Acme" };
                AddPrice(uow, customer, 0.10m);
                AddPrice(uow, customer, 0.05m, "75% - 84%");
                uow.CommitChanges();

                // The stored 0.05 is returned as it is; scaling it by 80 percent would give 0.04.
                Assert.Equal(0.05m, Rate(uow, customer, "75% - 84%"));
            }
        }

        [Fact]
        public void DefaultPriceServesACustomerWithoutRatesAndNoCustomerGetsNoRate()
        {
            using (new FreshDatabase())
            using (var uow = new UnitOfWork())
            {
                var customer = new Customer(uow) { Name = "Acme" };
                AddPrice(uow, null, 0.20m);
                uow.CommitChanges();

                // The customer has no rates, so the 0.20 default applies, halved by the Default
                // scheme's 50 percent for 95% - 99% matches.
                Assert.Equal(0.10m, Rate(uow, customer, "95% - 99%"));
                // Without a customer no rate is found, even though a default price exists.
                Assert.Null(Rate(uow, null, null));
            }
        }
    }
}
