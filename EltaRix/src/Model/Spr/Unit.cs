/*
 * Persists a record with a required Name and a Guid key. The key is set when a new instance is
 * constructed, because the class derives directly from XPBaseObject. Hidden collections list the
 * default prices, customer rates, invoice lines, quote items and users that refer to it. isEditing
 * reports whether XPO is in the middle of loading, saving, invalidating or deleting the object.
 */
using System;
using DevExpress.Xpo;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using KeyAttribute = DevExpress.Xpo.KeyAttribute;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;

namespace EltaRix.Model.Spr
{
    public class Unit : XPBaseObject
    {
        public Unit(Session session) : base(session) { }

        private Guid fId;
        [Key(true)]
        public Guid Id { get => fId; set => SetPropertyValue("Id", ref fId, value); }

        /// <summary>
        /// NonPersistent keeps isEditing out of the database. It returns false while XPO is loading
        /// or saving the object, or once the object is invalidated or deleted, and true in every
        /// other state. It uses the same flags the TradosProjectDbTime setters check.
        /// </summary>
        [NonPersistent]
        public bool isEditing
        {
            get
            {
                if (IsInvalidated || IsDeleted || IsLoading || IsSaving)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Runs only for objects created in code, so loaded units keep their stored Id.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.Id = XpoDefault.NewGuid();
        }

        private string fName;

        /// <summary>
        /// DataAnnotations Required marks Name as mandatory to consumers that honour it. No Size is
        /// given, so XPO's default string length applies.
        /// </summary>
        [Required]
        public string Name { get => fName; set => SetPropertyValue("Name", ref fName, value); }

        /// <summary>
        /// Each unnamed association is paired by type with a Unit reference on the referring class,
        /// and Browsable(false) hides these lists from generated editors.
        /// </summary>
        [Association]
        [Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection { get { return GetCollection<DefaultPrice>("DefaultPriceCollection"); } }

        [Association]
        [Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection { get { return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Doc.InvoiceDetail> InvoiceDetailCollection { get { return GetCollection<EltaRix.Model.Doc.InvoiceDetail>("InvoiceDetailCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Doc.QuoteItem> QuoteItemCollection { get { return GetCollection<EltaRix.Model.Doc.QuoteItem>("QuoteItemCollection"); } }

        [Association]
        [Browsable(false)]
        public XPCollection<User> UserCollection { get { return GetCollection<User>("UserCollection"); } }
    }
}
