/*
 * Stores a single Name for a kind of service. Hidden collections list the records that refer to
 * it: default prices, customer rates, invoice lines, quote items, users and time entries. Each
 * unnamed association is paired by type with a Service reference on the referring class, and XPO
 * keeps both sides in step when that reference changes.
 */
using System.ComponentModel;
using DevExpress.Xpo;

namespace EltaRix.Model.Spr
{
    public class Service : EntityBase
    {
        public Service(Session session) : base(session){}

        private string fName;

        public string Name { get => fName; set => SetPropertyValue("Name", ref fName, value); }

        [Association, Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection { get { return GetCollection<DefaultPrice>("DefaultPriceCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection { get { return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Doc.InvoiceDetail> InvoiceDetailCollection { get { return GetCollection<EltaRix.Model.Doc.InvoiceDetail>("InvoiceDetailCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Doc.QuoteItem> QuoteItemCollection { get { return GetCollection<EltaRix.Model.Doc.QuoteItem>("QuoteItemCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<User> UserCollection { get { return GetCollection<User>("UserCollection"); } }

        /// <summary>
        /// Paired with TradosProjectDbTime.ServiceType, so an entry appears here once its
        /// ServiceType is set to this service.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Other.TradosProjectDbTime> TradosProjectDbTimeCollection { get { return GetCollection<EltaRix.Model.Other.TradosProjectDbTime>("TradosProjectDbTimeCollection"); } }
    }
}
