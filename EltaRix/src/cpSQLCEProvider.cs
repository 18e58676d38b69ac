/*
 * Makes XPO use a SQL Server Compact provider with its own transaction handling. Register adds it
 * under the name cpSQLCEProvider, so a connection string from GetConnectionString resolves to
 * CreateProviderFromString, which opens an SqlCeConnection and wraps it. BeginTransactionCore
 * opens the connection, starts a SqlCeTransaction only when no ambient System.Transactions
 * transaction exists, and creates the command pool. Commit and rollback release that pool and
 * clear the transaction. The pool is a non-public field of a base class, reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Reflection;
using System.Transactions;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;

namespace EltaRix
{
  #region Main classes

  public class cpSQLCEProvider : MSSqlCEConnectionProvider
  {
    /// <summary>
    /// Holds the transaction this class opened; it is null after a commit or rollback, and stays
    /// null while an ambient transaction is in use.
    /// </summary>
    public override IDbTransaction Transaction => sqlCeTransaction;
    SqlCeTransaction sqlCeTransaction;
    FieldInfo commandPoolFieldInfo;
    public const string XpoProviderTypeString = "cpSQLCEProvider";

    public cpSQLCEProvider(IDbConnection connection, AutoCreateOption autoCreateOption)
      : base(connection, autoCreateOption)
    {
    }

    #region db connection commands

    void DoReconnect()
    {
      OpenConnectionInternal();
      OnReconnected();
    }

    /// <summary>
    /// A null il uses the connection's default isolation level; otherwise the boxed value is cast
    /// to System.Data.IsolationLevel.
    /// </summary>
    IDbTransaction ConnectionBeginTransaction(object il)
    {
      if (il == null)
        return Connection.BeginTransaction();
      return Connection.BeginTransaction((System.Data.IsolationLevel)il);
    }

    /// <summary>
    /// Reads and writes the base class's private commandPool field, two levels above this runtime
    /// type; the FieldInfo is looked up once and then cached.
    /// </summary>
    public List<IDbCommand> commandPool
    {
      get
      {
        if (commandPoolFieldInfo == null)
          this.commandPoolFieldInfo = base.GetType().BaseType.BaseType.GetField("commandPool", BindingFlags.Instance | BindingFlags.NonPublic);
        return this.commandPoolFieldInfo.GetValue(this) as List<IDbCommand>;
      }
      set
      {
        if (commandPoolFieldInfo == null)
          this.commandPoolFieldInfo = base.GetType().BaseType.BaseType.GetField("commandPool", BindingFlags.Instance | BindingFlags.NonPublic);
        this.commandPoolFieldInfo.SetValue(this, value);
      }
    }

    void CreateCommandPool()
    {
      // When commands can't be prepared, no pool is created and the field keeps its current value.
      if (!SupportCommandPrepare)
        return;
      commandPool = new List<IDbCommand>();
    }

    void ReleaseCommandPool()
    {
      if (commandPool == null)
        return;
      // Disposes every pooled command, then sets the field to null so a second release returns at
      // once.
      for (int i = 0; i < commandPool.Count; ++i)
        commandPool[i].Dispose();
      commandPool = null;
    }
    #endregion

    #region Transactions

    protected override void BeginTransactionCore(object il)
    {
      try
      {
        OpenConnection();
        if (System.Transactions.Transaction.Current == null)
          sqlCeTransaction = (SqlCeTransaction)ConnectionBeginTransaction(il);
        CreateCommandPool();
      }
      catch (Exception e)
      {
        // On a broken connection it reconnects and retries once; a failure in the retry
        // propagates, as does any other error.
        if (IsConnectionBroken(e))
        {
          DoReconnect();
          if (System.Transactions.Transaction.Current == null)
            sqlCeTransaction = (SqlCeTransaction)ConnectionBeginTransaction(il);
          CreateCommandPool();
        }
        else
          throw;
      }
    }

    protected override void CommitTransactionCore()
    {
      ReleaseCommandPool();
      if (sqlCeTransaction != null)
        sqlCeTransaction.Commit(CommitMode.Immediate);
      sqlCeTransaction = null;
    }

    protected override void RollbackTransactionCore()
    {
      ReleaseCommandPool();
      if (sqlCeTransaction != null)
      {
        try
        {
          sqlCeTransaction.Rollback();
        }
        catch
        {
          // The transaction cannot be rolled back on a pending transaction
        }

        // Cleared whether or not the rollback succeeded, so the next begin starts a fresh
        // transaction.
        sqlCeTransaction = null;
      }
    }
    #endregion

    public static IDataStore CreateProviderFromString(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
    {
      IDbConnection dbConnection = ReflectConnectionHelper.GetConnection("System.Data.SqlServerCe", "System.Data.SqlServerCe.SqlCeConnection", connectionString);
      // The connection is returned so that it is disposed when the data store disconnects.
      objectsToDisposeOnDisconnect = new IDisposable[1] { dbConnection };
      return CreateProviderFromConnection(dbConnection, autoCreateOption);
    }

    public static IDataStore CreateProviderFromConnection(IDbConnection connection, AutoCreateOption autoCreateOption)
    {
      return new cpSQLCEProvider(connection, autoCreateOption);
    }

    public static string GetConnectionString(string database, string password)
    {
      // For "C:\d\a.sdf" this gives "XpoProvider=cpSQLCEProvider;data
      // source=C:\d\a.sdf;Mode=Exclusive;AutoShrink Threshold=100", and ";password=..." when a
      // password is given. Exclusive mode lets only one process open the file.
      return string.Format(CultureInfo.InvariantCulture, "{1}={2};data source={0};Mode=Exclusive;AutoShrink Threshold={3}", database, "XpoProvider", XpoProviderTypeString, "100")
        + (string.IsNullOrEmpty(password) ? string.Empty : ";password=" + password);
    }

    public static string GetConnectionString(string database)
    {
      return GetConnectionString(database, string.Empty);
    }

    public static void Register()
    {
      try
      {
        // An ArgumentException is swallowed, so calling Register again does not throw on that
        // exception.
        DataStoreBase.RegisterDataStoreProvider(XpoProviderTypeString, new DataStoreCreationFromStringDelegate(CreateProviderFromString));
      }
      catch (ArgumentException)
      {
      }
    }
  }
  #endregion

}
