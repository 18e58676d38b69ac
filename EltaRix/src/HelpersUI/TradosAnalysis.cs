using System.Collections.Generic;
using Sdl.Core.Globalization;

namespace EltaRix.HelpersUI
{
    /// <summary>
    /// One analysis report of a Studio project: the counts for one target language.
    /// </summary>
    public class TradosAnalysis
    {
        public Language TargetLanguage { get; set; }
        public TradosAnalysisStatistics Analysis { get; set; }
    }

    /// <summary>
    /// Counts per match category. Repetitions hold the repeated and the cross-file repeated rows
    /// together.
    /// </summary>
    public class TradosAnalysisStatistics
    {
        public TradosAnalysisStatisticsCount New { get; } = new TradosAnalysisStatisticsCount();
        public TradosAnalysisStatisticsCount Exact { get; } = new TradosAnalysisStatisticsCount();
        public TradosAnalysisStatisticsCount InContextExact { get; } = new TradosAnalysisStatisticsCount();
        public TradosAnalysisStatisticsCount Perfect { get; } = new TradosAnalysisStatisticsCount();
        public TradosAnalysisStatisticsCount Repetitions { get; } = new TradosAnalysisStatisticsCount();
        public List<TradosAnalysisStatisticsFuzzy> Fuzzy { get; } = new List<TradosAnalysisStatisticsFuzzy>();
    }

    public class TradosAnalysisStatisticsCount
    {
        public int Words { get; set; }
        public int Characters { get; set; }
    }

    /// <summary>
    /// Counts of one fuzzy band, from Min to Max percent.
    /// </summary>
    public class TradosAnalysisStatisticsFuzzy : TradosAnalysisStatisticsCount
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }
}
