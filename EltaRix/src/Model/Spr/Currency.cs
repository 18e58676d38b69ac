/*
 * Currency reference record that other entities point to for their default or document currency.
 * Apart from Name and Symbol, every member is the collection side of a one-to-many link, loaded on
 * demand through GetCollection and hidden from browsable UI.
 */
using DevExpress.Xpo;
using System.ComponentModel;

namespace EltaRix.Model.Spr
{
    public class Currency : EntityBase
    {
        string fName;
        string fSymbol;

        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        [Size(10)]
        public string Symbol
        {
            get { return fSymbol; }
            set { SetPropertyValue("Symbol", ref fSymbol, value); }
        }

        /// <summary>
        /// These associations carry no names, so XPO pairs each one with the single unnamed
        /// Currency reference on the other type, such as Customer.DefaultCurrency. A second
        /// Currency reference on any of those types would need named associations, as Customer and
        /// User use for their two Tax links.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<Customer> CustomerCollection { get { return GetCollection<Customer>("CustomerCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection { get { return GetCollection<DefaultPrice>("DefaultPriceCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection { get { return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<Doc.Invoice> InvoiceCollection { get { return GetCollection<Doc.Invoice>("InvoiceCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<Doc.Quote> QuoteCollection { get { return GetCollection<Doc.Quote>("QuoteCollection"); } }
        
        [Association, Browsable(false)]
        public XPCollection<User> UserCollection { get { return GetCollection<User>("UserCollection"); } }

        public Currency(Session session) : base(session) { }
    }
}
