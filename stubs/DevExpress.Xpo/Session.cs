// Part of the replacement for DevExpress XPO (see README): sessions, the data layer and defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Holds one object per key. Save writes at once, with the new objects the saved one refers to
    /// and the changed objects of its [Aggregated] collections; Delete deletes at once.
    /// </summary>
    public class Session : IDisposable
    {
        readonly SimpleDataLayer dataLayer;
        readonly Dictionary<Tuple<Type, object>, XPBaseObject> objects = new Dictionary<Tuple<Type, object>, XPBaseObject>();
        readonly List<XPBaseObject> newObjects = new List<XPBaseObject>();
        readonly HashSet<IXPCollectionSync> collections = new HashSet<IXPCollectionSync>();
        internal readonly List<XPBaseObject> pendingDeletes = new List<XPBaseObject>();

        public Session()
        {
            // Unlike XPO, which works with any IDataLayer, this stub needs XpoDefault.DataLayer to
            // be a SimpleDataLayer set before the session is built. Another type throws
            // InvalidCastException here, and null throws NullReferenceException as soon as a
            // class's table is needed.
            dataLayer = (SimpleDataLayer)XpoDefault.DataLayer;
        }

        internal bool IsObjectsLoading { get; private set; }

        public XPQuery<T> Query<T>() => new XPQuery<T>(this);

        public XPQuery<T> QueryInTransaction<T>() => new XPQuery<T>(this, true);

        public T FindObject<T>(CriteriaOperator criteria)
        {
            // Only a BinaryOperator is accepted, read as member equals value. XPO takes any
            // CriteriaOperator, but any other operator throws InvalidCastException here. Objects
            // created in the session but not yet stored are not searched, since includeNew is
            // false.
            var binary = (BinaryOperator)criteria;
            return QueryObjects(typeof(T), binary.PropertyName, binary.Value, false).Cast<T>().FirstOrDefault();
        }

        public T GetObjectByKey<T>(object key) => GetObjectByKey<T>(key, false);

        /// <param name="alwaysGetFromDb">An object already held is read again from the database.</param>
        public T GetObjectByKey<T>(object key, bool alwaysGetFromDb) => (T)(object)GetObjectByKey(typeof(T), key, alwaysGetFromDb);

        public virtual void Save(object theObject)
        {
            var batch = new List<XPBaseObject>();
            Collect((XPBaseObject)theObject, batch);
            Write(batch, new List<XPBaseObject>());
        }

        public void Delete(object theObject) => Delete(new[] { theObject });

        /// <summary>Runs each object's OnDeleting, deletes its [Aggregated] objects with it and takes it
        /// out of every collection of the session.</summary>
        public void Delete(IEnumerable objects)
        {
            var deleted = new List<XPBaseObject>();
            foreach (XPBaseObject obj in objects.Cast<XPBaseObject>().ToList())
                MarkDeleted(obj, deleted);
            WriteDeletes(deleted);
        }

        internal virtual void WriteDeletes(List<XPBaseObject> deleted) => Write(new List<XPBaseObject>(), deleted);

        /// <summary>Writes the changed objects and the deletions not written yet.</summary>
        public void CommitTransaction()
        {
            var batch = new List<XPBaseObject>();
            foreach (var obj in PendingObjects.ToList())
                Collect(obj, batch);
            Write(batch, pendingDeletes.ToList());
            pendingDeletes.Clear();
        }

        /// <summary>Deletions are carried out at once here, so nothing is left to purge.</summary>
        public void PurgeDeletedObjects() { }

        public void Reload(XPBaseObject obj)
        {
            var info = Info(obj.GetType());
            var row = Select(info, info.KeyProperty.Name, info.KeyProperty.GetValue(obj)).FirstOrDefault();
            if (row != null) Materialize(info, row, true);
        }

        public void Dispose()
        {
            foreach (var obj in objects.Values.Concat(newObjects))
                obj.IsInvalidated = true;
        }

        protected virtual IEnumerable<XPBaseObject> PendingObjects => objects.Values.Where(o => o.IsDirty);

        protected IEnumerable<XPBaseObject> NewObjects => newObjects;

        internal void TrackNew(XPBaseObject obj) => newObjects.Add(obj);

        internal void Track(IXPCollectionSync collection) => collections.Add(collection);

        /// <summary>
        /// The stored objects of a class, or those whose member equals value, with the new objects of
        /// the session when includeNew is set. Members are compared as the session holds them.
        /// </summary>
        internal List<XPBaseObject> QueryObjects(Type type, string member, object value, bool includeNew)
        {
            var info = Info(type);
            var result = Select(info, member, value).Select(row => Materialize(info, row, false)).Where(o => !o.IsDeleted);
            if (includeNew) result = result.Concat(newObjects.Where(type.IsInstanceOfType));
            if (member != null)
                result = result.Where(o => Equals(XPClassInfo.ToDb(info.Member(member).GetValue(o)), XPClassInfo.ToDb(value)));
            return result.ToList();
        }

        XPBaseObject GetObjectByKey(Type type, object key, bool alwaysGetFromDb)
        {
            var info = Info(type);
            key = XPClassInfo.FromDb(XPClassInfo.ToDb(key), info.KeyProperty.PropertyType);
            if (!alwaysGetFromDb && objects.TryGetValue(Tuple.Create(type, key), out var held))
                return held.IsDeleted ? null : held;
            var created = newObjects.FirstOrDefault(o => o.GetType() == type && Equals(info.KeyProperty.GetValue(o), key));
            if (created != null) return created;
            var row = Select(info, info.KeyProperty.Name, key).FirstOrDefault();
            return row == null ? null : Materialize(info, row, alwaysGetFromDb);
        }

        XPClassInfo Info(Type type)
        {
            var info = XPClassInfo.Get(type);
            dataLayer.UpdateSchema(info);
            return info;
        }

        List<object[]> Select(XPClassInfo info, string member, object value)
        {
            string sql = "SELECT " + string.Join(", ", info.Members.Select(m => "[" + m.Name + "]")) + " FROM [" + info.TableName + "]";
            if (member == null) return dataLayer.ConnectionProvider.SelectData(sql);
            return dataLayer.ConnectionProvider.SelectData(sql + " WHERE [" + member + "] = @p0", XPClassInfo.ToDb(value));
        }

        /// <summary>The session's object for a row; a new one is built, or with reload an held one is
        /// set again, while IsLoading is true. A reference to a missing row reads as null.</summary>
        XPBaseObject Materialize(XPClassInfo info, object[] row, bool reload)
        {
            var key = Tuple.Create(info.ClassType, XPClassInfo.FromDb(row[0], info.KeyProperty.PropertyType));
            if (objects.TryGetValue(key, out var obj) && !reload) return obj;
            if (obj == null)
            {
                IsObjectsLoading = true;
                try { obj = (XPBaseObject)Activator.CreateInstance(info.ClassType, this); }
                finally { IsObjectsLoading = false; }
                objects[key] = obj;
            }
            obj.IsLoading = true;
            try
            {
                for (int i = 0; i < info.Members.Length; i++)
                {
                    var member = info.Members[i];
                    var type = member.PropertyType;
                    object value = XPClassInfo.IsPersistentType(type)
                        ? (row[i] is DBNull ? null : GetObjectByKey(type, row[i], false))
                        : XPClassInfo.FromDb(row[i], type);
                    member.SetValue(obj, value);
                }
            }
            finally { obj.IsLoading = false; }
            obj.IsDirty = false;
            return obj;
        }

        void Collect(XPBaseObject obj, List<XPBaseObject> batch)
        {
            if (obj == null || obj.IsDeleted || batch.Contains(obj)) return;
            batch.Add(obj);
            var info = XPClassInfo.Get(obj.GetType());
            foreach (var member in info.Members.Where(m => XPClassInfo.IsPersistentType(m.PropertyType)))
                if (member.GetValue(obj) is XPBaseObject referenced && referenced.IsNew)
                    Collect(referenced, batch);
            foreach (var property in info.AggregatedCollections)
                foreach (XPBaseObject item in (IEnumerable)property.GetValue(obj))
                    if (item.IsNew || item.IsDirty)
                        Collect(item, batch);
        }

        void MarkDeleted(XPBaseObject obj, List<XPBaseObject> deleted)
        {
            if (obj == null || obj.IsDeleted) return;
            obj.RaiseDeleting();
            foreach (var property in XPClassInfo.Get(obj.GetType()).AggregatedCollections)
                foreach (XPBaseObject item in ((IEnumerable)property.GetValue(obj)).Cast<XPBaseObject>().ToList())
                    MarkDeleted(item, deleted);
            obj.IsDeleted = true;
            newObjects.Remove(obj);
            foreach (var collection in collections)
                collection.Forget(obj);
            deleted.Add(obj);
        }

        /// <summary>Inserts, updates and deletes in one transaction of the provider.</summary>
        void Write(List<XPBaseObject> saves, List<XPBaseObject> deletes)
        {
            saves = saves.Where(o => o.IsNew || o.IsDirty).ToList();
            foreach (var obj in saves)
            {
                var info = Info(obj.GetType());
                if (obj.IsNew && info.AutoGenerateKey && Guid.Empty.Equals(info.KeyProperty.GetValue(obj)))
                    info.KeyProperty.SetValue(obj, XpoDefault.NewGuid());
            }
            var statements = new List<KeyValuePair<string, object[]>>();
            foreach (var obj in saves)
            {
                var info = XPClassInfo.Get(obj.GetType());
                obj.IsSaving = true;
                try
                {
                    var values = info.Members.Select(m => XPClassInfo.ToDb(m.GetValue(obj))).ToList();
                    var names = info.Members.Select(m => m.Name).ToList();
                    string sql = obj.IsNew
                        ? "INSERT INTO [" + info.TableName + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" + string.Join(", ", names.Select((n, i) => "@p" + i)) + ")"
                        : "UPDATE [" + info.TableName + "] SET " + string.Join(", ", names.Select((n, i) => "[" + n + "] = @p" + i)) + " WHERE [" + names[0] + "] = @p0";
                    statements.Add(new KeyValuePair<string, object[]>(sql, values.ToArray()));
                }
                finally { obj.IsSaving = false; }
            }
            foreach (var obj in deletes.Where(o => !o.IsNew))
            {
                var info = Info(obj.GetType());
                statements.Add(new KeyValuePair<string, object[]>("DELETE FROM [" + info.TableName + "] WHERE [" + info.KeyProperty.Name + "] = @p0",
                    new[] { XPClassInfo.ToDb(info.KeyProperty.GetValue(obj)) }));
            }
            if (statements.Count == 0) return;
            dataLayer.ConnectionProvider.ModifyData(statements);
            foreach (var obj in saves)
            {
                obj.IsNew = obj.IsDirty = false;
                newObjects.Remove(obj);
                objects[Tuple.Create(obj.GetType(), XPClassInfo.Get(obj.GetType()).KeyProperty.GetValue(obj))] = obj;
            }
            foreach (var obj in deletes)
                objects.Remove(Tuple.Create(obj.GetType(), XPClassInfo.Get(obj.GetType()).KeyProperty.GetValue(obj)));
        }
    }

    /// <summary>Keeps every change, new objects and deletions until CommitChanges writes them at once.</summary>
    public class UnitOfWork : Session
    {
        /// <summary>The object is written by CommitChanges.</summary>
        public override void Save(object theObject) { }

        public void CommitChanges() => CommitTransaction();

        internal override void WriteDeletes(List<XPBaseObject> deleted) => pendingDeletes.AddRange(deleted);

        protected override IEnumerable<XPBaseObject> PendingObjects => base.PendingObjects.Concat(NewObjects);
    }

    public interface IDataLayer
    {
        IDataStore ConnectionProvider { get; }
    }

    /// <summary>One provider, whose tables are brought up to date the first time each class is used.</summary>
    public class SimpleDataLayer : IDataLayer, IDisposable
    {
        readonly HashSet<Type> updated = new HashSet<Type>();
        readonly IDisposable[] objectsToDispose;

        public SimpleDataLayer(IDataStore provider, IDisposable[] objectsToDisposeOnDisconnect = null)
        {
            ConnectionProvider = provider;
            objectsToDispose = objectsToDisposeOnDisconnect ?? new IDisposable[0];
        }

        public IDataStore ConnectionProvider { get; }

        internal void UpdateSchema(XPClassInfo info)
        {
            lock (updated)
                if (updated.Add(info.ClassType))
                    ConnectionProvider.UpdateSchema(info.TableName,
                        info.Members.Select(m => new KeyValuePair<string, Type>(m.Name, XPClassInfo.StorageType(m.PropertyType))).ToList());
        }

        public void Dispose()
        {
            foreach (var obj in objectsToDispose)
                obj.Dispose();
        }
    }

    public static class XpoDefault
    {
        public static IDataLayer DataLayer { get; set; }

        /// <summary>The provider registered under the string's XpoProvider name, over the rest of the string.</summary>
        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // Only providers added through DataStoreBase.RegisterDataStoreProvider are found, with
            // no built-in ones as in XPO. A string without XpoProvider throws ArgumentException
            // from the builder's indexer, and an unregistered name throws KeyNotFoundException.
            // The whole string, XpoProvider part included, is passed on to the provider.
            var store = DataStoreBase.CreateProvider((string)builder["XpoProvider"], connectionString, autoCreateOption, out var objectsToDispose);
            return new SimpleDataLayer(store, objectsToDispose);
        }

        public static Guid NewGuid() => Guid.NewGuid();
    }
}
