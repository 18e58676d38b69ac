// Part of the replacement for DevExpress XPO (see README): the mapping attributes the model uses.
using System;

namespace DevExpress.Xpo
{
    /// <summary>A class gets no table of its own, or a member is not stored.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false)]
    public sealed class NonPersistentAttribute : Attribute { }

    /// <summary>Marks the key; AutoGenerate gives an empty Guid key a new value on insert.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute() { }
        public KeyAttribute(bool autoGenerate) { AutoGenerate = autoGenerate; }
        public bool AutoGenerate { get; }
    }

    /// <summary>Pairs a reference with the collection of the same name on the other class; unnamed
    /// ends pair by type.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AssociationAttribute : Attribute
    {
        public AssociationAttribute() { }
        public AssociationAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>The collection's objects belong to the owner: saved and deleted with it.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AggregatedAttribute : Attribute { }

    /// <summary>Column length; SQLite keeps any length, so it only documents the model.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SizeAttribute : Attribute
    {
        public SizeAttribute(int size) { }
    }

    /// <summary>No lock field is kept by this ORM, so the setting only documents the model.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class OptimisticLockingAttribute : Attribute
    {
        public OptimisticLockingAttribute(bool enabled) { }
    }

    /// <summary>Caption shown for a member or an enum value.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute(string displayName) { DisplayName = displayName; }
        public string DisplayName { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class MemberDesignTimeVisibilityAttribute : Attribute
    {
        public MemberDesignTimeVisibilityAttribute(bool isVisible) { IsVisible = isVisible; }
        public bool IsVisible { get; }
    }
}
