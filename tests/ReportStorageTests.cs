/*
 * Checks ReportStorage against a unit of work. It saves a report layout and reads it back through
 * GetData to see what the storage rewrites on the way. It also checks which template names the
 * designer is offered, and that saving over a predefined template is refused. The Database
 * collection keeps these tests from running alongside the other database tests.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using EltaRix;
using EltaRix.Model.Doc;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection name one after another, not in parallel, so
    /// this class never touches the database at the same time as ViewTests or
    /// WorkbenchServiceTests.
    /// </summary>
    [Collection("Database")]
    public class ReportStorageTests
    {
        /// <summary>The designer's context when it asks for the URLs a subreport may show.</summary>
        class SubreportContext : ITypeDescriptorContext
        {
            /// <summary>
            /// This is the only member the test sets, and it carries the XRSubreport. Every other
            /// member returns null or does nothing.
            /// </summary>
            public object Instance { get; set; }
            public IContainer Container => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type serviceType) => null;
        }

        [Fact]
        public void StoredLayoutComesBackPointingAtTheDatabaseAndOnlyUserTemplatesAreListed()
        {
            using (var uow = new UnitOfWork())
            {
                var storage = new ReportStorage(uow);
                var report = new XtraReport { DisplayName = "Own", DataSource = new XPObjectSource { EntityType = typeof(Invoice), ConnectionString = "elsewhere" } };
                storage.SetData(report, "Own invoice");

                var loaded = new XtraReport();
                loaded.LoadLayout(new MemoryStream(storage.GetData("Own invoice")));
                Assert.Equal("Own", loaded.DisplayName);
                Assert.Equal(Initializer.ConnectionStringReports, ((XPObjectSource)loaded.DataSource).ConnectionString);
                // The loaded layout carries a StorageID extension holding the stored item's Id as
                // text, which ties it back to its database row.
                Assert.Equal(storage.FindItem("Own invoice").Id.ToString(), loaded.Extensions["StorageID"]);
                // Invoice v1 exists without being saved by this test, and an unknown name gives an
                // empty array rather than null or an exception.
                Assert.NotEmpty(storage.GetData("Invoice v1"));
                Assert.Empty(storage.GetData("No such template"));

                // Only the user's own template is listed, although Invoice v1 and Invoice v2 are
                // in storage. A null context stands for no subreport.
                Assert.Equal(new[] { "Own invoice" }, storage.GetStandardUrls(null));
                // A subreport of the stored report is not offered that report itself.
                var subreport = new XRSubreport { RootReport = loaded };
                Assert.Empty(storage.GetStandardUrls(new SubreportContext { Instance = subreport }));

                // Saving under a predefined template's name, which the list does not show, is refused.
                byte[] predefined = storage.FindItem("Invoice v2").Contents;
                string saved = null;
                Assert.Equal("Report name", ViewHost.Answer(DialogResult.OK, () => saved = storage.SetNewData(loaded, "Invoice v2")));
                Assert.Equal("", saved);
                Assert.Equal(predefined, storage.FindItem("Invoice v2").Contents);
            }
        }
    }
}
