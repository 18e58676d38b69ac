/*
 * Edits a customer's fields and its default rates, offering the stored invoice and quote template
 * names as the choices for the two template fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpo;
using EltaRix.Model;
using EltaRix.Model.Spr;

namespace EltaRix.Views
{
    public class CustomerEdit : EditPage<Customer>
    {
        public CustomerEdit() : base("Customer", "CustomerList",
            new[] { "Name", "NameShort", "Code", "Address", "VAT", "TaxNumber", "Round", "MinCharge", "DefaultCurrency", "DefaultTax1", "DefaultTax2",
                "DefaultFuzzyTypeSet", "DefaultInvoiceTemplate", "DefaultQuoteTemplate" },
            new Dictionary<string, Func<Session, IEnumerable<string>>>
            {
                ["DefaultInvoiceTemplate"] = s => TemplateList.Names(s, EntityType.Invoice),
                ["DefaultQuoteTemplate"] = s => TemplateList.Names(s, EntityType.Quote)
            })
        {
            // A new rate line takes the customer's currency when it is added; lines already there
            // keep their own.
            AddLines(typeof(CustomerDefaultRate), new[] { "WorkType", "LanguageCombination", "FuzzyType", "Unit", "RateValue", "Currency" },
                () => new CustomerDefaultRate(Uow) { Currency = Record.DefaultCurrency });
        }

        /// <summary>
        /// The lines grid shows and edits the customer's CustomerDefaultRateCollection.
        /// </summary>
        protected override IList LinesOf(Customer record) => record.CustomerDefaultRateCollection;
    }
}
