using System;
using EltaRix.Model.Spr;

namespace EltaRix.HelpersUI
{
    /// <summary>
    /// One billing line that HelpersAnalysisCalculations builds from a Studio project, before it
    /// becomes an invoice line or a quote item.
    /// </summary>
    public class CalculationItem
    {
        public int Sort { get; set; }
        public string Description { get; set; }
        public Service WorkType { get; set; }
        public LanguageCombination LanguagePair { get; set; }
        public FuzzyType FuzzyType { get; set; }
        public Unit Unit { get; set; }
        public decimal Quantity { get; set; }
        public Guid TradosProjectId { get; set; }
        public string TradosProjectName { get; set; }
    }
}
