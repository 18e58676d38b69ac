/*
 * Holds a Name and an optional Category for grouping. FullPath combines the two into one label.
 * Projects refer to a specialization, and before one is deleted every linked project has its
 * reference cleared, so the projects survive the deletion.
 */
using System.Linq;
using DevExpress.Xpo;

namespace EltaRix.Model.Spr
{
    public class Specialization : EntityBase
    {
        public Specialization(Session session) : base(session) {}


        /// <summary>
        /// ToList takes a snapshot first. Setting p.Specialization to null removes the project from
        /// TradosProjectDbCollection, and doing that while enumerating the live collection would
        /// change it mid-loop.
        /// </summary>
        protected override void OnDeleting()
        {
            foreach (var p in TradosProjectDbCollection.ToList())
            {
                p.Specialization = null;

            }
        }

        private string fName;
        private string fCategory;

        public string FullPath { get {
                // When HelpersUI.Helpers.IsNullOrWhiteSpace returns true for Category, only Name
                // is returned. Otherwise the result is, for example, Category "Legal" and Name
                // "Contracts" giving "Legal/Contracts".
                if (HelpersUI.Helpers.IsNullOrWhiteSpace(Category)) return Name;
                else return Category + "/" + Name;
            } }

        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }

        [DisplayName("Category"),
         Size(100)]
        public string Category
        {
            get { return fCategory; }
            set { SetPropertyValue<string>("Category", ref fCategory, value); }
        }

        [Association, DisplayName("Projects")]
        public XPCollection<EltaRix.Model.Other.TradosProjectDb> TradosProjectDbCollection { get { return GetCollection<EltaRix.Model.Other.TradosProjectDb>("TradosProjectDbCollection"); } }
    }
}
