// Part of the replacement for DevExpress XPO (see README): collections of persistent objects.
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Collections that read their objects from the session when built and on Reload, then register
    /// with it through Track; association ends also get Sync and Forget calls that add or drop an
    /// object without touching its reference. Unlike XPO, which accepts any CriteriaOperator, only
    /// a BinaryOperator's property name and value are used to filter.
    /// </summary>
    interface IXPCollectionSync
    {
        void Sync(XPBaseObject item, string referenceName, bool add);
        void Forget(XPBaseObject item);
    }

    /// <summary>
    /// Either the objects matching a criteria, or one end of an association: the objects whose
    /// reference points to the owner. Adding to an association sets that reference.
    /// </summary>
    public class XPCollection<T> : Collection<T>, IXPCollectionSync
    {
        readonly CriteriaOperator criteria;
        readonly XPBaseObject owner;
        readonly PropertyInfo reference;

        public XPCollection(Session session, CriteriaOperator criteria)
        {
            Session = session;
            this.criteria = criteria;
            Reload();
        }

        internal XPCollection(Session session, XPBaseObject owner, string propertyName)
        {
            Session = session;
            this.owner = owner;
            reference = XPClassInfo.Get(owner.GetType()).AssociationReference(propertyName, typeof(T));
            Reload();
        }

        public Session Session { get; }

        public void Reload()
        {
            Items.Clear();
            var query = criteria as BinaryOperator;
            var objects = owner != null
                ? Session.QueryObjects(typeof(T), reference.Name, owner, true)
                : Session.QueryObjects(typeof(T), query?.PropertyName, query?.Value, false);
            foreach (T item in objects.Cast<T>())
                Items.Add(item);
            Session.Track(this);
        }

        protected override void InsertItem(int index, T item)
        {
            if (owner != null && reference.GetValue(item) != owner)
                reference.SetValue(item, owner);
            if (!Items.Contains(item))
                base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            if (owner != null && reference.GetValue(item) == owner)
                reference.SetValue(item, null);
        }

        void IXPCollectionSync.Sync(XPBaseObject item, string referenceName, bool add)
        {
            if (reference == null || reference.Name != referenceName || !(item is T element)) return;
            if (add && !Items.Contains(element)) Items.Add(element);
            if (!add) Items.Remove(element);
        }

        void IXPCollectionSync.Forget(XPBaseObject item)
        {
            if (item is T element) Items.Remove(element);
        }
    }
}
