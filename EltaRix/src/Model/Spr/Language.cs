/*
 * Holds a language name and an Iso code. Two named associations tie it to LanguageCombination, so
 * the combinations where this language is the source are listed apart from those where it is the
 * target.
 */
using System.ComponentModel;
using DevExpress.Xpo;

namespace EltaRix.Model.Spr
{
    public class Language : EntityBase
    {
        public Language(Session session) : base(session)
        { }

        private string fName;
        private string fIso;

        public string Name { get => fName; set => SetPropertyValue("Name", ref fName, value); }
        public string Iso { get => fIso; set => SetPropertyValue("Iso", ref fIso, value); }

        /// <summary>
        /// The association names must match exactly on both sides. "LanguageCombination1-Language"
        /// pairs with LanguageSource and "LanguageCombination2-Language" pairs with LanguageTarget.
        /// </summary>
        [Association("LanguageCombination1-Language"), Browsable(false)]
        public XPCollection<LanguageCombination> LanguageCombinationSourceCollection { get { return GetCollection<LanguageCombination>("LanguageCombinationSourceCollection"); } }

        [Association("LanguageCombination2-Language"), Browsable(false)]
        public XPCollection<LanguageCombination> LanguageCombinationTargetCollection { get { return GetCollection<LanguageCombination>("LanguageCombinationTargetCollection"); } }        
    }
}
