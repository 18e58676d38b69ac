/*
 * One quote item; its Quote property is named like the Quote type, which lets DocumentEdit.CopyOf
 * skip it when copying items.
 */
using DevExpress.Xpo;

namespace EltaRix.Model.Doc
{
    /// <summary>
    /// One item of a quote.
    /// </summary>
    public class QuoteItem : DocumentLineBase
    {
        Quote fQuote;

        public QuoteItem(Session session) : base(session) { }

        [Association]
        public Quote Quote
        {
            get { return fQuote; }
            set { SetPropertyValue("Quote", ref fQuote, value); }
        }
    }
}
