// Replacement for SQL Server Compact (System.Data.SqlServerCe), a Windows-only native engine that no
// registry serves here. It keeps the API names the project uses and hands the work on to SQLite
// through Mono.Data.Sqlite: the ".sdf" file named by "data source" is an SQLite database.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>How a commit reaches the file; SQLite always writes through, so both modes act alike.</summary>
    public enum CommitMode
    {
        Immediate
    }

    public sealed class SqlCeConnection : DbConnection
    {
        readonly SqliteConnection inner;
        string connectionString;

        public SqlCeConnection(string connectionString)
        {
            this.connectionString = connectionString;
            // Only the file is taken over; SQL CE's own options (Mode, AutoShrink Threshold) have
            // no SQLite counterpart.
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            inner = new SqliteConnection("Data Source=" + builder["data source"] + ";Version=3");
        }

        /// <summary>
        /// Setting the string here leaves the SQLite connection made in the constructor untouched,
        /// so Open still uses the first file, whereas a new connection string on a closed
        /// SqlCeConnection takes effect at the next Open.
        /// </summary>
        public override string ConnectionString { get => connectionString; set => connectionString = value; }
        public override string Database => inner.Database;
        public override string DataSource => inner.DataSource;
        public override string ServerVersion => inner.ServerVersion;
        public override ConnectionState State => inner.State;
        public override void ChangeDatabase(string databaseName) => inner.ChangeDatabase(databaseName);
        public override void Open() => inner.Open();
        public override void Close() => inner.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => new SqlCeTransaction(this, inner.BeginTransaction());
        protected override DbCommand CreateDbCommand() => new SqlCeCommand(this, inner.CreateCommand());

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        readonly SqlCeConnection connection;
        internal readonly SqliteTransaction Inner;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() => Inner.Commit();
        public void Commit(CommitMode mode) => Inner.Commit();
        public override void Rollback() => Inner.Rollback();
    }

    public sealed class SqlCeCommand : DbCommand
    {
        readonly SqliteCommand inner;
        DbConnection connection;
        SqlCeTransaction transaction;

        internal SqlCeCommand(SqlCeConnection connection, SqliteCommand inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        public override string CommandText { get => inner.CommandText; set => inner.CommandText = value; }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        protected override DbConnection DbConnection { get => connection; set => connection = value; }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;

        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set
            {
                transaction = (SqlCeTransaction)value;
                inner.Transaction = transaction?.Inner;
            }
        }

        public override void Cancel() => inner.Cancel();
        public override void Prepare() => inner.Prepare();
        public override int ExecuteNonQuery() => inner.ExecuteNonQuery();
        public override object ExecuteScalar() => inner.ExecuteScalar();
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => inner.ExecuteReader(behavior);

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
