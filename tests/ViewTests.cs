/*
 * Drives MainView through ViewHost by opening pages by name, selecting grid rows, clicking buttons
 * by their text and answering modal windows. Outcomes are then checked in a new Session or
 * UnitOfWork, so assertions read what was committed rather than what the controls show. Data saved
 * by one test can still be present for a later one, so checks match on distinct names or Ids. Only
 * the clear-all test runs inside FreshDatabase.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using EltaRix;
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;
using EltaRix.Views;
using Xunit;
using static Tests.ViewHost;

namespace Tests
{
    /// <summary>MainView's navigation and the pages it opens, used through their buttons.</summary>
    [Collection("Database")]
    public class ViewTests
    {
        /// <summary>
        /// Commits an invoice dated today for a new customer, Viewer, with one line of 2 × 5 = 10.
        /// It returns the Id so the invoice can be picked out among other rows.
        /// </summary>
        static Guid SavedInvoice(string number)
        {
            using (var uow = new UnitOfWork())
            {
                var invoice = new Invoice(uow) { Number = number, Date = DateTime.Today, Customer = new Customer(uow) { Name = "Viewer" } };
                invoice.InvoiceDetailCollection.Add(new InvoiceDetail(uow) { Description = "Line of " + number, Quantity = 2, Rate = 5, Amount = 10 });
                uow.CommitChanges();
                return invoice.Id;
            }
        }

        /// <summary>
        /// Makes the matching bound row current by setting CurrentCell on its first cell in the
        /// first grid of the page. First throws if no row matches.
        /// </summary>
        static void Select(Control page, Func<object, bool> match)
        {
            var grid = Find<DataGridView>(page);
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => match(r.DataBoundItem)).Cells[0];
        }

        [Fact]
        public void ListPagesAreKeptAndEditPagesAreDisposedWhenLeft()
        {
            using (new ViewHost())
            {
                MainView.GoToPage("UnitList");
                var units = MainView.Navigator.SelectedPage;
                MainView.GoToPage("CustomerEdit");
                var edit = MainView.Navigator.SelectedPage;
                // This is read before leaving because Page always returns the control of whichever
                // page is selected.
                var editor = Page;
                // Going back shows the same list page object again, while the edit page is removed
                // and its editor disposed.
                MainView.GoToPage("UnitList");

                Assert.Same(units, MainView.Navigator.SelectedPage);
                Assert.True(editor.IsDisposed);
                Assert.DoesNotContain(edit, MainView.Navigator.Pages);
            }
        }

        [Fact]
        public void OpenShowsTheRecordAndCopyANewDocumentWithItsLines()
        {
            var id = SavedInvoice("V-1");
            using (var uow = new UnitOfWork())
            {
                var invoice = uow.GetObjectByKey<Invoice>(id);
                invoice.Date = new DateTime(2025, 2, 3);
                invoice.Status = InvoiceStatus.Paid;
                uow.CommitChanges();
            }
            using (new ViewHost())
            {
                MainView.GoToPage("InvoiceList");
                Select(Page, x => ((Invoice)x).Id == id);
                Click(Page, "Open");
                Assert.Equal(id, ((Invoice)Header(Page).Current).Id);

                MainView.GoToPage("InvoiceList");
                Select(Page, x => ((Invoice)x).Id == id);
                // The copy gets a new Id, no number, status Created and today's date, but keeps
                // the customer and copies the invoice lines.
                Click(Page, "Copy");
                var copy = (Invoice)Header(Page).Current;
                Assert.NotEqual(id, copy.Id);
                Assert.Null(copy.Number);
                Assert.Equal(InvoiceStatus.Created, copy.Status);
                Assert.Equal(DateTime.Today, copy.Date);
                Assert.Equal("Viewer", copy.Customer.Name);
                Assert.Equal("Line of V-1", copy.InvoiceDetailCollection.Single().Description);
            }
        }

        [Fact]
        public void UnitIsSavedAndAUnitWithoutNameIsRefused()
        {
            using (new ViewHost())
            {
                MainView.GoToPage("UnitList");
                Click(Page, "Add");
                Find<TextBox>(Page).Text = "Pages";
                Click(Page, "Save");
                Click(Page, "Add");
                // The second Add leaves the name empty, so Save raises a window captioned Not
                // saved. Answer closes it with OK.
                Assert.Equal("Not saved", Answer(DialogResult.OK, () => Click(Page, "Save")));
            }
            // The new session checks that exactly one unit named Pages and no unit without a name
            // reached the database.
            using (var session = new Session())
            {
                Assert.Single(session.Query<Unit>(), x => x.Name == "Pages");
                Assert.DoesNotContain(session.Query<Unit>(), x => x.Name == null);
            }
        }

        [Fact]
        public void CustomerIsSavedWithItsRates()
        {
            using (new ViewHost())
            {
                MainView.GoToPage("CustomerEdit");
                // Header narrows the search to the customer's own fields, so the TextBox found is
                // not one inside the rates grid.
                Find<TextBox>(Header(Page)).Text = "Rated";
                Click(Page, "Add line");
                // Add line makes a new rate current in the grid's editor. Its value is set on the
                // object directly rather than through a control.
                var rate = (CustomerDefaultRate)Find<RecordGrid>(Page).Editor.Current;
                rate.RateValue = 0.12m;
                Click(Page, "Save");
            }
            using (var session = new Session())
                Assert.Equal(0.12m, session.Query<Customer>().Single(x => x.Name == "Rated").CustomerDefaultRateCollection.Single().RateValue);
        }

        [Fact]
        public void NewFuzzySchemeHasEveryTypeAtTheFullRate()
        {
            using (new ViewHost())
            {
                MainView.GoToPage("FuzzyTypeKitList");
                Click(Page, "New");
                Find<TextBox>(Header(Page)).Text = "Flat";
                Click(Page, "Save");
            }
            using (var session = new Session())
            {
                var kit = session.Query<FuzzyTypeKit>().Single(x => x.Name == "Flat");
                Assert.Equal(session.Query<FuzzyType>().Count(), kit.FuzzyTypeKitDetailCollection.Count);
                Assert.All(kit.FuzzyTypeKitDetailCollection, x => Assert.Equal(100m, x.Factor));
            }
        }

        [Fact]
        public void OnlyUserTemplatesAreDeleted()
        {
            // Saved under a new name, a quote layout is a quote template.
            var storage = new ReportStorage(new UnitOfWork());
            // A data source whose entity type is Quote makes the stored layout appear among the
            // Quote templates.
            storage.SetData(new XtraReport { DataSource = new XPObjectSource { EntityType = typeof(Quote) } }, "Scratch");
            using (var session = new Session())
                Assert.Contains("Scratch", TemplateList.Names(session, EntityType.Quote));
            using (new ViewHost())
            {
                MainView.GoToPage("TemplateList");
                Select(Page, x => ((ReportTemplate)x).Name == "Invoice v1");
                Assert.Equal("Templates", Answer(DialogResult.OK, () => Click(Page, "Delete")));
                Select(Page, x => ((ReportTemplate)x).Name == "Scratch");
                Click(Page, "Delete");
            }
            using (var session = new Session())
            {
                Assert.Contains(session.Query<ReportTemplate>(), x => x.Name == "Invoice v1");
                Assert.DoesNotContain(session.Query<ReportTemplate>(), x => x.Name == "Scratch");
            }
            // The storage created before the deletion also stops listing Scratch.
            Assert.DoesNotContain("Scratch", storage.GetStandardUrls(null));
        }

        [Fact]
        public void ChartsSumTheMonthsInvoices()
        {
            SavedInvoice("C-1");
            SavedInvoice("C-2");
            using (new ViewHost())
            {
                MainView.GoToPage("Charts");
                using (var session = new Session())
                {
                    var thisMonth = session.Query<Invoice>().Where(x => x.Date.Year == DateTime.Today.Year && x.Date.Month == DateTime.Today.Month).ToList();
                    // The last entry of Months must equal this month's summed Total.
                    Assert.Equal(thisMonth.Sum(x => x.Total), ((Charts)Page).Months.Last().Item2);
                    Assert.True(((Charts)Page).Months.Last().Item2 >= 20);
                }
            }
        }

        [Fact]
        public void ClearingDataFromSettingsLeavesTheUserWithoutReferenceData()
        {
            using (new FreshDatabase())
            {
                using (var uow = new UnitOfWork())
                {
                    // The customer links to a currency and has a rate, and the invoice has a line.
                    // Clearing therefore has to remove rows that reference one another.
                    var customer = new Customer(uow) { Name = "Cleared", DefaultCurrency = uow.Query<Currency>().First() };
                    customer.CustomerDefaultRateCollection.Add(new CustomerDefaultRate(uow) { RateValue = 1 });
                    var invoice = new Invoice(uow) { Customer = customer };
                    invoice.InvoiceDetailCollection.Add(new InvoiceDetail(uow));
                    uow.CommitChanges();
                }
                using (new ViewHost())
                {
                    MainView.GoToPage("UserEdit");
                    // Yes answers the confirmation window that Clear all data opens.
                    Answer(DialogResult.Yes, () => Click(Page, "Clear all data"));
                }
                using (var session = new Session())
                {
                    // The single user row remains, but its Currency and DefaultFuzzyTypeSet are
                    // cleared. The rows it referred to, along with units and fuzzy scheme details,
                    // are gone.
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
