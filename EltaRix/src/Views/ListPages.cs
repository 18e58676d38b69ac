/*
 * Declares the list pages: each names its record type, title, edit page and grid columns, and
 * ListPage does the rest. A null edit page makes the grid editable in place with Add, Delete and
 * Save; a name makes New and Open go to that page.
 */
using System.Collections.Generic;
using System.Linq;
using EltaRix.Model.Doc;
using EltaRix.Model.Spr;

namespace EltaRix.Views
{
    // The list pages MainView opens, all served by ListPage.

    public class UnitList : ListPage<Unit>
    {
        public UnitList() : base("Units", null, "Name") { }
    }

    public class TaxList : ListPage<Tax>
    {
        public TaxList() : base("Taxes", null, "Name", "Rate", "GrossBased") { }
    }

    public class CurrencyList : ListPage<Currency>
    {
        public CurrencyList() : base("Currencies", null, "Name", "Symbol") { }
    }

    public class FuzzyTypeList : ListPage<FuzzyType>
    {
        /// <summary>
        /// Each column must be a property of the record type; it becomes both a grid column and,
        /// where writable, a field of the editor below the grid.
        /// </summary>
        public FuzzyTypeList() : base("Fuzzy types", null, "Name", "FuzzyTypeMatch", "MatchValueMin", "MatchValueMax", "SortOrder", "Predefined") { }

        /// <summary>
        /// Shown by ascending SortOrder.
        /// </summary>
        protected override IEnumerable<FuzzyType> Query() => Uow.Query<FuzzyType>().OrderBy(x => x.SortOrder);
    }

    public class ServiceList : ListPage<Service>
    {
        public ServiceList() : base("Service types", null, "Name") { }
    }

    public class LanguageList : ListPage<Language>
    {
        public LanguageList() : base("Languages", null, "Name", "Iso") { }
    }

    public class LanguagePairList : ListPage<LanguageCombination>
    {
        public LanguagePairList() : base("Language pairs", null, "Name", "LanguageSource", "LanguageTarget") { }
    }

    public class SpecializationList : ListPage<Specialization>
    {
        public SpecializationList() : base("Specializations", null, "Category", "Name") { }
    }

    public class DefaultPriceList : ListPage<DefaultPrice>
    {
        public DefaultPriceList() : base("Default prices", null, "WorkType", "LanguageCombination", "FuzzyType", "Unit", "RateValue", "Currency") { }
    }

    public class FuzzyTypeKitList : ListPage<FuzzyTypeKit>
    {
        /// <summary>
        /// The edit page is given by its control name, which OpenPage sets as the new page's
        /// ControlName.
        /// </summary>
        public FuzzyTypeKitList() : base("Fuzzy schemes", "FuzzyTypeKitEdit", "Name") { }
    }

    public class CustomerList : ListPage<Customer>
    {
        public CustomerList() : base("Customers", "CustomerEdit", "Name", "Code", "DefaultCurrency", "MinCharge") { }
    }

    public class InvoiceList : ListPage<Invoice>
    {
        public InvoiceList() : base("Invoices", "InvoiceEdit", "Number", "Date", "Customer", "Status", "Total")
        {
            // Copy opens the edit page with a Copy tag holding the selected record's key.
            AddButton("Copy", CopyCurrent);
        }

        /// <summary>
        /// Newest invoices first.
        /// </summary>
        protected override IEnumerable<Invoice> Query() => Uow.Query<Invoice>().OrderByDescending(x => x.Date);
    }

    public class QuoteList : ListPage<Quote>
    {
        public QuoteList() : base("Quotes", "QuoteEdit", "Number", "Date", "Customer", "Status", "Total")
        {
            AddButton("Copy", CopyCurrent);
        }

        /// <summary>
        /// Newest quotes first, as for invoices.
        /// </summary>
        protected override IEnumerable<Quote> Query() => Uow.Query<Quote>().OrderByDescending(x => x.Date);
    }
}
