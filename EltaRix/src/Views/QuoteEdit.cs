/*
 * Edits a quote and its items through the shared document editor, choosing the template and the
 * number for quotes.
 */
using System.Collections;
using System.Linq;
using EltaRix.HelpersUI;
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.Model.Spr;

namespace EltaRix.Views
{
    public class QuoteEdit : DocumentEdit<Quote, QuoteItem>
    {
        public QuoteEdit() : base("Quote", "QuoteList") { }

        protected override IList LinesOf(Quote record) => record.QuoteItemCollection;

        /// <summary>
        /// A customer template of only white space counts as none, so the user's quote template is
        /// used; with neither, the result is null.
        /// </summary>
        protected override string DefaultTemplate(Customer customer, User user) =>
            customer != null && !customer.DefaultQuoteTemplate.IsNullOrWhiteSpace() ? customer.DefaultQuoteTemplate : user?.QuoteTemplate;

        /// <summary>Quotes share one counter, in the invoices' number format.</summary>
        protected override void AssignNumber(User user) => Number(Uow.Query<Quote>().ToList(), user, "");
    }
}
