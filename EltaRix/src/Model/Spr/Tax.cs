/*
 * Stores a named tax Rate, given as a percentage, and computes tax amounts in one of two modes
 * chosen by GrossBased. Named associations record which slot a tax fills on each referring record.
 * A customer can hold it as tax 1 or 2, an invoice or quote as tax 1, 2 or 3, and a user as tax 1
 * or 2.
 */
using System;
using System.ComponentModel;
using EltaRix;
using DevExpress.Xpo;
using EltaRix.Model.Doc;

namespace EltaRix.Model.Spr
{
    public class Tax : EntityBase
    {
        public Tax(Session session) : base(session){}
        private string fName;
        private decimal fRate;
        private bool fGrossBased;

        public string Name { get => fName; set => SetPropertyValue("Name", ref fName, value); }
        public decimal Rate { get => fRate; set => SetPropertyValue("Rate", ref fRate, value); }
        public bool GrossBased { get => fGrossBased; set => SetPropertyValue("GrossBased", ref fGrossBased, value); }
        
        public decimal CalculateTaxAmount(decimal sourceAmount, int round)
        {
            // Reload re-reads this tax from the data store, so Rate and GrossBased are the stored
            // values. Any unsaved edits to this object are discarded first.
            this.Reload();
            // Gross-based mode treats sourceAmount as the net left after tax. Example: 90 at 10%
            // gives 90*100/90 − 90 = 10. A Rate of 100 makes the divisor zero, and decimal
            // division then throws DivideByZeroException.
            if (GrossBased)
                return Math.Round(sourceAmount * 100 / (100 - Rate) - sourceAmount, round);

            // Example: 200 at Rate 7.5 with round 2 gives 15.00. Decimal Math.Round rounds halves
            // to even, and round must lie between 0 and 28.
            return Math.Round(sourceAmount * Rate / 100, round);
        }
                
        /// <summary>
        /// Each slot has its own association name, and the matching reference on Customer, Invoice,
        /// Quote or User must carry the same name. Renaming one side breaks the pairing.
        /// </summary>
        [Association("CustomerTax1-Tax"), Browsable(false)]
        public XPCollection<Customer> CustomerTax1Collection { get { return GetCollection<Customer>("CustomerTax1Collection"); } }
        [Association("CustomerTax2-Tax"), Browsable(false)]
        public XPCollection<Customer> CustomerTax2Collection { get { return GetCollection<Customer>("CustomerTax2Collection"); } }

        [Association("InvoiceTax1-Tax"), Browsable(false)]
        public XPCollection<Invoice> InvoiceTax1Collection { get { return GetCollection<Invoice>("InvoiceTax1Collection"); } }
        [Association("InvoiceTax2-Tax"), Browsable(false)]
        public XPCollection<Invoice> InvoiceTax2Collection { get { return GetCollection<Invoice>("InvoiceTax2Collection"); } }
        [Association("InvoiceTax3-Tax"), Browsable(false)]
        public XPCollection<Invoice> InvoiceTax3Collection { get { return GetCollection<Invoice>("InvoiceTax3Collection"); } }

        [Association("Tax-Quote1"), Browsable(false)]
        public XPCollection<Quote> Quote1Collection { get { return GetCollection<Quote>("Quote1Collection"); } }
        [Association("Tax-Quote2"), Browsable(false)]
        public XPCollection<Quote> Quote2Collection { get { return GetCollection<Quote>("Quote2Collection"); } }
        [Association("Tax-Quote3"), Browsable(false)]
        public XPCollection<Quote> Quote3Collection { get { return GetCollection<Quote>("Quote3Collection"); } }

        [Association("User-Tax1"), Browsable(false)]
        public XPCollection<User> User1Collection { get { return GetCollection<User>("User1Collection"); } }
        [Association("User-Tax2"), Browsable(false)]
        public XPCollection<User> User2Collection { get { return GetCollection<User>("User2Collection"); } }
    }
}
