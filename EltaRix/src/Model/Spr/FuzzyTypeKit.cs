/*
 * Names a set of FuzzyTypeKitDetail rows, each giving a Factor for one FuzzyType. Customers,
 * users, invoices and quotes refer to the kit, and hidden collections list them. The kit owns its
 * detail rows through an aggregated association.
 */
using System.ComponentModel;
using DevExpress.Xpo;

namespace EltaRix.Model.Spr
{
    public class FuzzyTypeKit : EntityBase
    {
        public FuzzyTypeKit(Session session) : base(session){}
        private string fName;

        public string Name { get => fName; set => SetPropertyValue("Name", ref fName, value); }

        [Association, Browsable(false)]
        public XPCollection<Customer> CustomerCollection { get { return GetCollection<Customer>("CustomerCollection"); } }

        /// <summary>
        /// Aggregated makes the detail rows part of the kit: deleting the kit deletes them, and
        /// they are shown and saved as part of the kit.
        /// </summary>
        [Association, Aggregated]
        public XPCollection<FuzzyTypeKitDetail> FuzzyTypeKitDetailCollection { get { return GetCollection<FuzzyTypeKitDetail>("FuzzyTypeKitDetailCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<User> UserCollection { get { return GetCollection<User>("UserCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Doc.Invoice> InvoiceCollection { get { return GetCollection<EltaRix.Model.Doc.Invoice>("InvoiceCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Doc.Quote> QuoteCollection { get { return GetCollection<EltaRix.Model.Doc.Quote>("QuoteCollection"); } }
    }
}
