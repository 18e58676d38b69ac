/*
 * Represents an ordered pair of a source and a target Language. The two references use the named
 * associations that Language declares, which keeps the source and target roles apart. Name is
 * built from the two language names on every read. Default prices, customer rates, quote items,
 * invoice lines and time entries refer to a combination, and hidden collections list them.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using EltaRix.Model.Doc;

namespace EltaRix.Model.Spr
{
    public class LanguageCombination : EntityBase
    {
        public LanguageCombination(Session session) : base(session) { }

        Language _fLanguageSource;
        Language _fLanguageTarget;

        [Association("LanguageCombination1-Language")]
        public Language LanguageSource { get => _fLanguageSource; set => SetPropertyValue("LanguageSource", ref _fLanguageSource, value); }

        [Association("LanguageCombination2-Language")]
        public Language LanguageTarget { get => _fLanguageTarget; set => SetPropertyValue("LanguageTarget", ref _fLanguageTarget, value); }

        /// <summary>
        /// Name has no setter or backing field, so it reflects the current languages. Example:
        /// English and German give "English =&gt; German". A missing target gives "English =&gt; ".
        /// With both languages missing the result is " =&gt; ". A null language Name also
        /// concatenates as empty.
        /// </summary>
        public string Name {
            get {
                string ls = "";
                string lt = "";
                if (LanguageSource != null) ls = LanguageSource.Name;
                if (LanguageTarget != null) lt = LanguageTarget.Name;
                
                return ls + " => " + lt;
            }
        }

        /// <summary>
        /// These unnamed associations are paired by type with a LanguageCombination reference on
        /// each referring class. For TradosProjectDbTime that reference is LanguagePair.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection { get { return GetCollection<DefaultPrice>("DefaultPriceCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection { get { return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection"); } }
        
        [Association, Browsable(false)]
        public XPCollection<QuoteItem> QuoteItemCollection { get { return GetCollection<QuoteItem>("QuoteItemCollection"); } }

        [Association, Browsable(false)]
        public XPCollection<InvoiceDetail> InvoiceDetailCollection { get { return GetCollection<InvoiceDetail>("InvoiceDetailCollection"); } }

        /// <summary>
        /// Lists time entries whose LanguagePair is this combination.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<EltaRix.Model.Other.TradosProjectDbTime> TradosProjectDbTimeCollection { get { return GetCollection<EltaRix.Model.Other.TradosProjectDbTime>("TradosProjectDbTimeCollection"); } }

    }
}
