/*
 * Persistent record for a report template: a display name, the template body stored as raw bytes,
 * a predefined flag and the entity type it applies to. It derives straight from XPBaseObject
 * rather than EntityBase, so no AfterConstruction assigns Id here; the key comes only from the
 * Key(true) auto-generation or from callers.
 */
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace EltaRix.Model
{
    public class ReportTemplate : XPBaseObject
    {
        Guid fId;
        string fName;
        byte[] fContents;
        bool fPredefined;
        EntityType fEntityType;

        public ReportTemplate(Session session)
            : base(session)
        { }

        [Key(true), Browsable(false)]
        public Guid Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        [System.ComponentModel.DisplayName("Report name")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        /// <summary>
        /// Raw template bytes, hidden from grids and property editors.
        /// </summary>
        [Browsable(false)]
        public byte[] Contents
        {
            get { return fContents; }
            set { SetPropertyValue("Contents", ref fContents, value); }
        }

        [Browsable(false)]
        public bool Predefined
        {
            get { return fPredefined; }
            set { SetPropertyValue("Predefined", ref fPredefined, value); }
        }

        [DevExpress.Xpo.DisplayName("Entity type")]
        public EntityType EntityType
        {
            get { return fEntityType; }
            set { SetPropertyValue("EntityType", ref fEntityType, value); }
        }
    }
}
