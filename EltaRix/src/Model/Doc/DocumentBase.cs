using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using EltaRix.Model.Spr;

namespace EltaRix.Model.Doc
{
    /// <summary>
    /// What invoices and quotes share; not mapped to a table of its own. The taxes, status and lines
    /// are declared on each document, because their associations are named per document kind.
    /// </summary>
    [NonPersistent]
    public abstract class DocumentBase : EntityBase
    {
        string fNumber;
        DateTime fDate;
        Customer fCustomer;
        Currency fCurrency;
        FuzzyTypeKit fFuzzyTypeSet;
        int fCounter;

        public DocumentBase(Session session) : base(session) { }

        [Size(100)]
        public string Number
        {
            get { return fNumber; }
            set { SetPropertyValue("Number", ref fNumber, value); }
        }

        public DateTime Date
        {
            get { return fDate; }
            set { SetPropertyValue("Date", ref fDate, value); }
        }

        [Association]
        public Customer Customer
        {
            get { return fCustomer; }
            set { SetPropertyValue("Customer", ref fCustomer, value); }
        }

        [Association]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue("Currency", ref fCurrency, value); }
        }

        [Association, DevExpress.Xpo.DisplayName("Fuzzy scheme")]
        public FuzzyTypeKit FuzzyTypeSet
        {
            get { return fFuzzyTypeSet; }
            set { SetPropertyValue("FuzzyTypeSet", ref fFuzzyTypeSet, value); }
        }

        /// <summary>
        /// The counter Number was made from on the first save; 0 until then.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Counter
        {
            get { return fCounter; }
            set { SetPropertyValue("Counter", ref fCounter, value); }
        }

        /// <summary>
        /// Decimals of amounts: the customer's rounding, else 2.
        /// </summary>
        public int Round => Customer?.Round ?? 2;

        /// <summary>
        /// Sum of the line amounts, raised to the customer's minimal charge when there are lines.
        /// </summary>
        public decimal Net
        {
            get
            {
                var lines = DocumentLines.ToList();
                decimal net = lines.Sum(x => x.Amount);
                return lines.Count > 0 && Customer != null && net < Customer.MinCharge ? Customer.MinCharge : net;
            }
        }

        /// <summary>
        /// Net plus each of the three taxes.
        /// </summary>
        public decimal Total
        {
            get
            {
                decimal net = Net;
                return net + DocumentTaxes.Where(x => x != null).Sum(x => x.CalculateTaxAmount(net, Round));
            }
        }

        protected abstract IEnumerable<DocumentLineBase> DocumentLines { get; }

        protected abstract IEnumerable<Tax> DocumentTaxes { get; }
    }
}
