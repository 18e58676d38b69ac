/*
 * Links one FuzzyTypeKit to one FuzzyType with a decimal Factor. Rows are owned by their kit
 * through an aggregated association and are deleted with it. Nothing here stops one kit from
 * having two rows for the same FuzzyType.
 */
using DevExpress.Xpo;

namespace EltaRix.Model.Spr
{
    public class FuzzyTypeKitDetail : EntityBase
    {
        public FuzzyTypeKitDetail(Session session) : base(session){}
        private FuzzyTypeKit fFuzzyTypeKit;
        private FuzzyType fFuzzyType;
        private decimal fFactor;

        [Association]
        public FuzzyTypeKit FuzzyTypeKit { get => fFuzzyTypeKit; set => SetPropertyValue("FuzzyTypeKit", ref fFuzzyTypeKit, value); }

        [Association]
        public FuzzyType FuzzyType { get => fFuzzyType; set => SetPropertyValue("FuzzyType", ref fFuzzyType, value); }
        public decimal Factor { get => fFactor; set => SetPropertyValue("Factor", ref fFactor, value); }
    }
}
