using System.Collections;
using DevExpress.Xpo;
using EltaRix.Model.Spr;

namespace EltaRix.Views
{
    /// <summary>
    /// A fuzzy scheme: its name and a factor (percent of the full rate) per fuzzy type.
    /// </summary>
    public class FuzzyTypeKitEdit : EditPage<FuzzyTypeKit>
    {
        public FuzzyTypeKitEdit() : base("Fuzzy scheme", "FuzzyTypeKitList", new[] { "Name" })
        {
            AddLines(typeof(FuzzyTypeKitDetail), new[] { "FuzzyType", "Factor" }, () => new FuzzyTypeKitDetail(Uow) { Factor = 100 });
        }

        protected override IList LinesOf(FuzzyTypeKit record) => record.FuzzyTypeKitDetailCollection;

        /// <summary>A new scheme starts with every fuzzy type at the full rate.</summary>
        protected override FuzzyTypeKit CreateRecord()
        {
            var kit = new FuzzyTypeKit(Uow);
            foreach (var fuzzyType in Uow.Query<FuzzyType>())
                kit.FuzzyTypeKitDetailCollection.Add(new FuzzyTypeKitDetail(Uow) { FuzzyType = fuzzyType, Factor = 100 });
            return kit;
        }
    }
}
