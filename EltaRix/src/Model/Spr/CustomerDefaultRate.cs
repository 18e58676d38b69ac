/*
 * One customer-specific rate: the price for a given service, fuzzy type, language combination and
 * unit, in a given currency. Each reference is one end of an association, so the rate appears in
 * the matching collection on Customer, Currency and the other referenced types. The Customer side
 * is aggregated, so these rows are deleted together with their customer.
 */
using DevExpress.Xpo;

namespace EltaRix.Model.Spr
{
    public class CustomerDefaultRate : EntityBase
    {
        Customer fCustomer;
        Service fWorkType;
        FuzzyType fFuzzyType;
        LanguageCombination _fLanguageCombination;
        Unit fUnit;
        decimal fRateValue;
        Currency fCurrency;

        [Association]
        public Customer Customer
        {
            get => fCustomer;
            set => SetPropertyValue("Customer", ref fCustomer, value);
        }

        [Association]
        public Service WorkType
        {
            get => fWorkType;
            set => SetPropertyValue("WorkType", ref fWorkType, value);
        }

        [Association]
        public FuzzyType FuzzyType
        {
            get => fFuzzyType;
            set => SetPropertyValue("FuzzyType", ref fFuzzyType, value);
        }

        [Association]
        public LanguageCombination LanguageCombination
        {
            get => _fLanguageCombination;
            set => SetPropertyValue("LanguageCombination", ref _fLanguageCombination, value);
        }

        [Association]
        public Unit Unit
        {
            get => fUnit;
            set => SetPropertyValue("Unit", ref fUnit, value);
        }

        /// <summary>
        /// Plain decimal amount. Nothing here checks its sign, or checks that the rate's key
        /// combination is unique per customer.
        /// </summary>
        public decimal RateValue
        {
            get => fRateValue;
            set => SetPropertyValue("RateValue", ref fRateValue, value);
        }

        [Association]
        public Currency Currency
        {
            get => fCurrency;
            set => SetPropertyValue("Currency", ref fCurrency, value);
        }

        public CustomerDefaultRate(Session session) : base(session) { }
    }
}
