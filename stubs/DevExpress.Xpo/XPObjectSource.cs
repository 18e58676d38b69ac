// Part of the replacement for DevExpress XPO (see README): a report's data source.
using System;

namespace DevExpress.Xpo
{
    /// <summary>The objects of EntityType in the database that ConnectionString names.</summary>
    public class XPObjectSource
    {
        public Type EntityType { get; set; }
        public string ConnectionString { get; set; }
    }
}
