// Part of the replacement for DevExpress XPO (see README): the data store providers. SQL is kept to
// what SQL Server Compact and SQLite both read, and every value goes in as a parameter.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption
    {
        DatabaseAndSchema
    }

    public delegate IDataStore DataStoreCreationFromStringDelegate(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect);

    public interface IDataStore
    {
        /// <summary>Creates the table, or the columns it lacks; the first column is the key.</summary>
        void UpdateSchema(string table, IList<KeyValuePair<string, Type>> columns);
        List<object[]> SelectData(string sql, params object[] parameters);
        /// <summary>Runs the statements in one transaction.</summary>
        void ModifyData(IList<KeyValuePair<string, object[]>> statements);
    }

    public abstract class DataStoreBase
    {
        static readonly Dictionary<string, DataStoreCreationFromStringDelegate> providers = new Dictionary<string, DataStoreCreationFromStringDelegate>();

        /// <summary>A name can be registered once; a second time throws ArgumentException.</summary>
        public static void RegisterDataStoreProvider(string providerKey, DataStoreCreationFromStringDelegate createFromStringDelegate)
        {
            lock (providers) providers.Add(providerKey, createFromStringDelegate);
        }

        internal static IDataStore CreateProvider(string providerKey, string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDispose)
        {
            DataStoreCreationFromStringDelegate create;
            lock (providers) create = providers[providerKey];
            return create(connectionString, autoCreateOption, out objectsToDispose);
        }
    }

    /// <summary>
    /// Runs SQL on one connection. Every write goes through BeginTransactionCore, CommitTransactionCore
    /// and RollbackTransactionCore, and every command runs on Transaction, so a subclass that keeps
    /// its own transaction does the committing.
    /// </summary>
    public abstract class ConnectionProviderSql : DataStoreBase, IDataStore
    {
        /// <summary>While a transaction lasts, its commands are kept here when the subclass made a pool.</summary>
        List<IDbCommand> commandPool;
        IDbTransaction transaction;

        protected ConnectionProviderSql(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            Connection = connection;
        }

        public IDbConnection Connection { get; }
        public virtual IDbTransaction Transaction => transaction;
        protected virtual bool SupportCommandPrepare => false;

        public void OpenConnection()
        {
            if (Connection.State != ConnectionState.Open) OpenConnectionInternal();
        }

        protected virtual void OpenConnectionInternal() => Connection.Open();

        protected virtual void OnReconnected() { }

        protected virtual bool IsConnectionBroken(Exception e) => Connection.State != ConnectionState.Open;

        protected virtual void BeginTransactionCore(object il)
        {
            OpenConnection();
            transaction = Connection.BeginTransaction();
        }

        protected virtual void CommitTransactionCore()
        {
            transaction.Commit();
            transaction = null;
        }

        protected virtual void RollbackTransactionCore()
        {
            transaction.Rollback();
            transaction = null;
        }

        public void UpdateSchema(string table, IList<KeyValuePair<string, Type>> columns)
        {
            var existing = GetColumns(table);
            var statements = existing == null
                ? new[] { "CREATE TABLE [" + table + "] (" + string.Join(", ", columns.Select((c, i) => "[" + c.Key + "] " + GetSqlTypeName(c.Value) + (i == 0 ? " PRIMARY KEY" : ""))) + ")" }
                : columns.Where(c => !existing.Contains(c.Key)).Select(c => "ALTER TABLE [" + table + "] ADD [" + c.Key + "] " + GetSqlTypeName(c.Value));
            var list = statements.Select(sql => new KeyValuePair<string, object[]>(sql, new object[0])).ToList();
            if (list.Count > 0) ModifyData(list);
        }

        public List<object[]> SelectData(string sql, params object[] parameters)
        {
            OpenConnection();
            var rows = new List<object[]>();
            using (var command = CreateCommand(sql, parameters))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            return rows;
        }

        public void ModifyData(IList<KeyValuePair<string, object[]>> statements)
        {
            BeginTransactionCore(null);
            try
            {
                foreach (var statement in statements)
                {
                    var command = CreateCommand(statement.Key, statement.Value);
                    command.ExecuteNonQuery();
                    if (commandPool != null) commandPool.Add(command);
                    else command.Dispose();
                }
                CommitTransactionCore();
            }
            catch
            {
                RollbackTransactionCore();
                throw;
            }
        }

        /// <summary>Stored types are text, integer, real and bytes (see XPClassInfo.StorageType).</summary>
        protected virtual string GetSqlTypeName(Type storageType) =>
            storageType == typeof(long) ? "bigint" : storageType == typeof(double) ? "float" : storageType == typeof(byte[]) ? "image" : "nvarchar(4000)";

        /// <summary>The table's column names, or null when there is no such table.</summary>
        HashSet<string> GetColumns(string table)
        {
            OpenConnection();
            try
            {
                using (var command = CreateCommand("SELECT * FROM [" + table + "] WHERE 1 = 0", new object[0]))
                using (var reader = command.ExecuteReader())
                    return new HashSet<string>(Enumerable.Range(0, reader.FieldCount).Select(reader.GetName), StringComparer.OrdinalIgnoreCase);
            }
            catch (DbException)
            {
                return null;
            }
        }

        IDbCommand CreateCommand(string sql, object[] parameters)
        {
            var command = Connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = Transaction;
            for (int i = 0; i < parameters.Length; i++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = parameters[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }

    public class MSSqlCEConnectionProvider : ConnectionProviderSql
    {
        public MSSqlCEConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption) : base(connection, autoCreateOption) { }

        /// <summary>SQL Server Compact prepares commands, so a subclass may pool them per transaction.</summary>
        protected override bool SupportCommandPrepare => true;
    }
}

namespace DevExpress.Xpo.DB.Helpers
{
    public static class ReflectConnectionHelper
    {
        /// <summary>Loads the named assembly and creates its connection type over the string.</summary>
        public static IDbConnection GetConnection(string assemblyName, string typeName, string connectionString) =>
            (IDbConnection)Activator.CreateInstance(Assembly.Load(assemblyName).GetType(typeName, true), connectionString);
    }
}
