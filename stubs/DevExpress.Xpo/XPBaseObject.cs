// Part of the replacement for DevExpress XPO (see README): the base of persistent classes.
using System.Collections.Generic;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// A persistent object of one session. Objects the session loads are built with IsLoading set and
    /// skip AfterConstruction; new ones are tracked by the session until they are stored.
    /// </summary>
    [NonPersistent]
    public class XPBaseObject
    {
        readonly Dictionary<string, IXPCollectionSync> collections = new Dictionary<string, IXPCollectionSync>();

        public XPBaseObject(Session session)
        {
            Session = session;
            IsNew = !session.IsObjectsLoading;
            if (!IsNew) return;
            session.TrackNew(this);
            AfterConstruction();
        }

        public Session Session { get; }
        public bool IsLoading { get; internal set; }
        public bool IsSaving { get; internal set; }
        public bool IsDeleted { get; internal set; }
        public bool IsInvalidated { get; internal set; }
        /// <summary>Not stored yet.</summary>
        internal bool IsNew { get; set; }
        /// <summary>Changed since it was loaded or stored.</summary>
        internal bool IsDirty { get; set; }
        internal IEnumerable<IXPCollectionSync> LoadedCollections => collections.Values;

        public virtual void AfterConstruction() { }

        protected virtual void OnDeleting() { }

        internal void RaiseDeleting() => OnDeleting();

        public void Save() => Session.Save(this);

        public void Delete() => Session.Delete(this);

        public void Reload() => Session.Reload(this);

        /// <summary>
        /// Sets a member and marks the object changed. A changed reference also moves the object
        /// between the loaded collections of its old and new owner.
        /// </summary>
        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (IsLoading)
            {
                propertyValueHolder = newValue;
                return true;
            }
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue)) return false;
            object oldValue = propertyValueHolder;
            propertyValueHolder = newValue;
            IsDirty = true;
            (oldValue as XPBaseObject)?.SyncCollections(this, propertyName, false);
            (newValue as XPBaseObject)?.SyncCollections(this, propertyName, true);
            return true;
        }

        protected XPCollection<T> GetCollection<T>(string propertyName)
        {
            if (!collections.TryGetValue(propertyName, out var collection))
                collections[propertyName] = collection = new XPCollection<T>(Session, this, propertyName);
            return (XPCollection<T>)collection;
        }

        void SyncCollections(XPBaseObject item, string referenceName, bool add)
        {
            foreach (var collection in collections.Values)
                collection.Sync(item, referenceName, add);
        }
    }

    /// <summary>The base EntityBase derives from; it adds nothing to XPBaseObject here.</summary>
    [NonPersistent]
    public class XPLiteObject : XPBaseObject
    {
        public XPLiteObject(Session session) : base(session) { }
    }
}
