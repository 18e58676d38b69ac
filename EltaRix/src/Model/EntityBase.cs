/*
 * Base class for the model's entities: it gives each new object a Guid key at construction and
 * exposes isEditing for the UI. Being NonPersistent, it maps no table of its own, so each subclass
 * maps its own.
 */
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace EltaRix.Model
{
    [NonPersistent, Localizable(false)]
    public class EntityBase : XPLiteObject
    {
        Guid fId;

        public EntityBase(Session session) : base(session) { }

        [Key(true), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public Guid Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        [NonPersistent()]
        [Browsable(false)]
        public bool isEditing
        {
            get
            {
                // True only while the object is valid and not deleted, loading or saving.
                if (IsInvalidated)
                    return false;
                else if (!IsDeleted && !IsLoading && !IsSaving)
                    return true;
                else
                    return false;
            }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // XPO calls this only for newly created objects, so every new instance has its key
            // before its first save.
            Id = XpoDefault.NewGuid();
        }
    }
}
