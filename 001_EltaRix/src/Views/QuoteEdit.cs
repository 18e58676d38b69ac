using System.Collections;
using EltaRix.Model;
using EltaRix.Model.Doc;

namespace EltaRix.Views
{
    public class QuoteEdit : DocumentEdit<Quote, QuoteItem>
    {
        public QuoteEdit() : base("Quote", "QuoteList", EntityType.Quote) { }

        protected override IList LinesOf(Quote record) => record.QuoteItemCollection;
    }
}
