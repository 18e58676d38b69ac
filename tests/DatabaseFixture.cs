using System;
using System.IO;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using EltaRix;
using EltaRix.HelpersUI;
using Xunit;

namespace Tests
{
    /// <summary>Starts the database as the program does: the provider is registered, then Initialize runs.</summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            cpSQLCEProvider.Register();
            Initializer.Initialize();
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }

    /// <summary>
    /// Points XPO at a new database file holding only what CreateUser makes, for tests whose data
    /// must not meet other tests' rows; the started database comes back on Dispose.
    /// </summary>
    public sealed class FreshDatabase : IDisposable
    {
        readonly IDataLayer started = XpoDefault.DataLayer;

        public FreshDatabase()
        {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Guid.NewGuid() + ".sdf");
            XpoDefault.DataLayer = XpoDefault.GetDataLayer(cpSQLCEProvider.GetConnectionString(file), AutoCreateOption.DatabaseAndSchema);
            Helpers.CreateUser();
        }

        public void Dispose() => XpoDefault.DataLayer = started;
    }
}
