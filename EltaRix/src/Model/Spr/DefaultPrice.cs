/*
 * Global default rate with the same key fields as CustomerDefaultRate but no customer: service,
 * fuzzy type, unit and language combination, with a decimal amount and a currency. Str builds a
 * display label from it.
 */
using DevExpress.Xpo;

namespace EltaRix.Model.Spr
{
    public class DefaultPrice : EntityBase
    {
        Service fWorkType;
        FuzzyType fFuzzyType;
        Unit fUnit;
        LanguageCombination _fLanguageCombination;
        decimal fRateValue;
        Currency fCurrency;

        [NonPersistent]
        public string Str
        {
            // The label is computed on each read and never stored. It starts from the fixed
            // prefix, appends a space and the service name when WorkType is set, then " - " and
            // the fuzzy type name when FuzzyType is set. With both null the result is just the
            // prefix. Unit, language combination and amount are left out of it.
            get
            {
                string ret = "Default price (";
                if (WorkType != null)
                    ret += " " + WorkType.Name;
                if (FuzzyType != null)
                    ret += " - " + FuzzyType.Name;
                return ret;
            }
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
        public Unit Unit
        {
            get => fUnit;
            set => SetPropertyValue("Unit", ref fUnit, value);
        }

        [Association]
        public LanguageCombination LanguageCombination
        {
            get => _fLanguageCombination;
            set => SetPropertyValue("LanguageCombination", ref _fLanguageCombination, value);
        }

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

        public DefaultPrice(Session session) : base(session) { }
    }
}
