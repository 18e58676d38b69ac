/*
 * Checks what Initializer.Initialize leaves in the database on a first start, and that running it
 * again adds no second copy. The fixture has already run Initialize once, so the call inside the
 * test is the repeat. The Single and sorted-list assertions fail if any row was doubled. The test
 * covers the user's defaults, currencies, units, services, the Default fuzzy scheme and the
 * predefined report templates.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using EltaRix;
using EltaRix.Model;
using EltaRix.Model.Spr;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class DatabaseStartTests
    {
        [Fact]
        public void FirstStartCreatesTheDatabaseAndLaterStartsAddNoDuplicates()
        {
            // The database file that the first start is expected to have created.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "EvvaVo", "TradosDatabase", "baccsdbl.sdf");
            Assert.True(File.Exists(file));
            Initializer.Initialize();

            using (var session = new Session())
            {
                // Single fails if a second user was added.
                var user = session.Query<User>().Single();
                Assert.Equal("USD", user.Currency.Name);
                Assert.Equal(new[] { "EUR", "GBP", "USD" }, session.Query<Currency>().Select(x => x.Name).OrderBy(x => x));
                Assert.Equal("Words", user.DefaultUnit.Name);
                Assert.Equal("Translation", user.DefaultServiceType.Name);
                Assert.Equal(new[] { "Characters", "Flat rate", "Hours", "Words" }, session.Query<Unit>().Select(x => x.Name).OrderBy(x => x));
                Assert.Equal(new[] { "DTP", "Editing", "Proofreading", "Translation" }, session.Query<Service>().Select(x => x.Name).OrderBy(x => x));

                var kit = session.Query<FuzzyTypeKit>().Single(x => x.Name == "Default");
                Assert.Same(kit, user.DefaultFuzzyTypeSet);
                var factors = kit.FuzzyTypeKitDetailCollection.ToDictionary(x => x.FuzzyType.Name, x => x.Factor);
                // The Default scheme holds eleven match types, each with its own factor.
                Assert.Equal(11, factors.Count);
                Assert.Equal(80m, factors["75% - 84%"]);
                Assert.Equal(0m, factors["Perfect Match"]);

                var templates = session.Query<ReportTemplate>().Where(x => x.Predefined).ToList();
                Assert.Equal(new[] { "Invoice v1", "Invoice v2", "Quote v1" }, templates.Select(x => x.Name).OrderBy(x => x));
                var quote = templates.Single(x => x.Name == "Quote v1");
                Assert.Equal(EntityType.Quote, quote.EntityType);
                var layout = new XtraReport();
                // The template's Contents bytes are a saved XtraReport layout. Loading them
                // exposes its name and data source.
                layout.LoadLayout(new MemoryStream(quote.Contents));
                Assert.Equal("Quote v1", layout.DisplayName);
                Assert.Equal(typeof(EltaRix.Model.Doc.Quote), ((XPObjectSource)layout.DataSource).EntityType);

                // The user's default templates name predefined ones.
                Assert.Equal("Invoice v1", user.SetInvoiceVariant);
                Assert.Equal("Quote v1", user.QuoteTemplate);
            }
        }
    }
}
