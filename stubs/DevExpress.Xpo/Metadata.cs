// Part of the replacement for DevExpress XPO (see README): how a persistent class maps to a table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DevExpress.Xpo.Metadata
{
    /// <summary>
    /// The table of one persistent class: named after the class, one column per public read-write
    /// property that is not [NonPersistent] and not a collection. References are stored as the
    /// referenced key.
    /// </summary>
    public sealed class XPClassInfo
    {
        static readonly Dictionary<Type, XPClassInfo> cache = new Dictionary<Type, XPClassInfo>();

        XPClassInfo(Type type)
        {
            ClassType = type;
            TableName = type.Name;
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            KeyProperty = properties.Single(p => p.IsDefined(typeof(KeyAttribute), true));
            AutoGenerateKey = KeyProperty.GetCustomAttribute<KeyAttribute>(true).AutoGenerate;
            Members = properties.Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
                    && !p.IsDefined(typeof(NonPersistentAttribute), true) && !IsCollection(p.PropertyType))
                .OrderBy(p => p == KeyProperty ? 0 : 1).ToArray();
        }

        public Type ClassType { get; }
        public string TableName { get; }
        public PropertyInfo KeyProperty { get; }
        public bool AutoGenerateKey { get; }
        /// <summary>The stored members, the key first.</summary>
        public PropertyInfo[] Members { get; }

        public static XPClassInfo Get(Type type)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(type, out var info))
                    cache[type] = info = new XPClassInfo(type);
                return info;
            }
        }

        public static bool IsPersistentType(Type type) =>
            typeof(XPBaseObject).IsAssignableFrom(type) && !type.IsDefined(typeof(NonPersistentAttribute), false);

        static bool IsCollection(Type type) => type != typeof(string) && type != typeof(byte[]) && typeof(IEnumerable).IsAssignableFrom(type);

        public PropertyInfo Member(string name) => Members.Single(m => m.Name == name);

        /// <summary>The [Aggregated] collections, whose objects are saved and deleted with the owner.</summary>
        public IEnumerable<PropertyInfo> AggregatedCollections =>
            ClassType.GetProperties().Where(p => IsCollection(p.PropertyType) && p.IsDefined(typeof(AggregatedAttribute), true));

        /// <summary>
        /// The reference on elementType that pairs with the owner's collection property: its
        /// [Association] has the same name (or both are unnamed) and it can point to the owner.
        /// </summary>
        public PropertyInfo AssociationReference(string collectionName, Type elementType)
        {
            string name = ClassType.GetProperty(collectionName).GetCustomAttribute<AssociationAttribute>(true)?.Name;
            return Get(elementType).Members.Single(m => m.PropertyType.IsAssignableFrom(ClassType)
                && m.GetCustomAttribute<AssociationAttribute>(true) is AssociationAttribute a && a.Name == name);
        }

        /// <summary>The column type a member type is stored as: text, integer, real or bytes.</summary>
        public static Type StorageType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (IsPersistentType(type)) return StorageType(Get(type).KeyProperty.PropertyType);
            if (type == typeof(bool) || type.IsEnum || type == typeof(int) || type == typeof(short) || type == typeof(long) || type == typeof(byte))
                return typeof(long);
            if (type == typeof(double) || type == typeof(float)) return typeof(double);
            return type == typeof(byte[]) ? typeof(byte[]) : typeof(string);
        }

        /// <summary>A value as it is stored. Guids, dates and decimals are invariant text, so
        /// decimals keep every digit.</summary>
        public static object ToDb(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case XPBaseObject obj: return ToDb(Get(obj.GetType()).KeyProperty.GetValue(obj));
                case Guid g: return g.ToString();
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
                case decimal m: return m.ToString(CultureInfo.InvariantCulture);
                case Enum e: return Convert.ToInt64(e);
                case string _: case byte[] _: return value;
            }
            return StorageType(value.GetType()) == typeof(long) ? Convert.ToInt64(value) : Convert.ToDouble(value);
        }

        /// <summary>A stored value read back as the member's type; references are resolved by the session.</summary>
        public static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(Guid)) return value is Guid g ? g : new Guid(value.ToString());
            if (type == typeof(DateTime)) return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(value));
            if (type == typeof(byte[])) return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
