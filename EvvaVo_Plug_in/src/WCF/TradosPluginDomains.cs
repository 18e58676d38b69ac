using System;
using System.Collections.Generic;

namespace EvvaVo_Plug_in.WCF
{
    // What the plug-in and the management application exchange, as JSON. ToString is what the
    // plug-in's forms show in their lists.

    public class TradosPluginJobDomain
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string TradosProjectId { get; set; }
        public string TradosProjectFile { get; set; }
        public DateTime Date { get; set; }
        public DateTime? Term { get; set; }
        public string Notes { get; set; }
        /// <summary>The job's analyses (a list of TradosAnalysis) as JSON.</summary>
        public string Analysis { get; set; }
        public TradosPluginLanguageDomain SourceLanguage { get; set; }
        public List<TradosPluginLanguageDomain> TargetLanguages { get; set; } = new List<TradosPluginLanguageDomain>();
        public Guid? CurrencyId { get; set; }
        public Guid? CustomerId { get; set; }
        public string CustomerName { get; set; }
        public Guid? FieldId { get; set; }
        public Guid? ProjectId { get; set; }

        public override string ToString() => Name;
    }

    public class TradosPluginLanguageDomain
    {
        public string Iso { get; set; }
        public string LanguageName { get; set; }

        public override string ToString() => LanguageName;
    }

    /// <summary>A record of the management application, by its id and name.</summary>
    public class TradosPluginItemDomain
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public override string ToString() => Name;
    }

    public class TradosPluginCurrencyDomain : TradosPluginItemDomain { }

    public class TradosPluginCustomerDomain : TradosPluginItemDomain { }

    public class TradosPluginFieldDomain : TradosPluginItemDomain { }

    public class TradosPluginProjectDomain : TradosPluginItemDomain { }
}
