/*
 * Defines a match category: a name, a sort order, a lower and an upper match value, a
 * FuzzyTypeMatch kind and a Predefined flag. The class stores these values and does no calculation
 * with them. Five hidden associations expose the records that point at a category: default prices,
 * customer rates, kit details, invoice lines and quote items. Every property setter goes through
 * SetPropertyValue, which marks the object as modified and raises change notification.
 */
using EltaRix.Model.Enum;
using DevExpress.Xpo;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;

namespace EltaRix.Model.Spr
{
    public class FuzzyType : EntityBase
    {
        public FuzzyType(Session session) : base(session){}

        private string fName;
        private int fSortOrder;
        private int fMatchValueMin;
        private int fMatchValueMax;
        private FuzzyTypeMatch fFuzzyTypeMatch;
        private bool fPredefined;

        public string Name  { get => fName; set => SetPropertyValue("Name", ref fName, value); }
        public int SortOrder { get => fSortOrder; set => SetPropertyValue("SortOrder", ref fSortOrder, value); }
        public int MatchValueMin { get => fMatchValueMin; set => SetPropertyValue("MatchValueMin", ref fMatchValueMin, value); }
        public int MatchValueMax { get => fMatchValueMax; set => SetPropertyValue("MatchValueMax", ref fMatchValueMax, value); }
        
        /// <summary>
        /// Display sets the caption "Match type" for this enum-typed property.
        /// </summary>
        [Display(Name = "Match type")]
        public FuzzyTypeMatch FuzzyTypeMatch { get => fFuzzyTypeMatch; set => SetPropertyValue("FuzzyTypeMatch", ref fFuzzyTypeMatch, value); }
        public bool Predefined { get => fPredefined; set => SetPropertyValue("Predefined", ref fPredefined, value); }

        /// <summary>
        /// Each unnamed association is paired by type with a FuzzyType reference on the other
        /// class. Browsable(false) keeps these back-reference lists out of generated editors.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection { get { return GetCollection<DefaultPrice>("DefaultPriceCollection"); } }
        
        [Association, Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection { get { return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection"); } }
        
        [Association, Browsable(false)]
        public XPCollection<FuzzyTypeKitDetail> FuzzyTypeKitDetailCollection { get { return GetCollection<FuzzyTypeKitDetail>("FuzzyTypeKitDetailCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Doc.InvoiceDetail> InvoiceDetailCollection { get { return GetCollection<EltaRix.Model.Doc.InvoiceDetail>("InvoiceDetailCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Doc.QuoteItem> QuoteItemCollection { get { return GetCollection<EltaRix.Model.Doc.QuoteItem>("QuoteItemCollection"); } }
    }
}
