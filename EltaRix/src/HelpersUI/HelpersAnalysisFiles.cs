using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.FileBased;

namespace EltaRix.HelpersUI
{
    /// <summary>
    /// Reads the analysis reports Studio writes to a project's Reports folder ("Analyze*.xml", the
    /// target language's code in the name).
    /// </summary>
    public static class HelpersAnalysisFiles
    {
        /// <summary>
        /// For each target language of the project, its earliest analysis report, so later
        /// analyses (which count the work already done as matches) do not lower the bill.
        /// Languages without a report are left out.
        /// </summary>
        public static List<TradosAnalysis> GetMostInitialAnalysisByProject(FileBasedProject project)
        {
            var result = new List<TradosAnalysis>();
            string reports = Path.Combine(Path.GetDirectoryName(project.FilePath), "Reports");
            if (!Directory.Exists(reports)) return result;

            var files = Directory.GetFiles(reports, "Analyze*.xml").Select(x => new FileInfo(x)).OrderBy(x => x.CreationTime).ThenBy(x => x.Name).ToList();
            foreach (Language language in project.GetProjectInfo().TargetLanguages)
            {
                var file = files.FirstOrDefault(x => x.Name.ToLower().Contains(language.IsoAbbreviation.ToLower()));
                if (file != null)
                    result.Add(new TradosAnalysis { TargetLanguage = language, Analysis = ReadAnalysis(file.FullName) });
            }
            return result;
        }

        /// <summary>
        /// The rows of /task/batchTotal/analyse; a missing count reads as zero.
        /// </summary>
        static TradosAnalysisStatistics ReadAnalysis(string path)
        {
            var analysis = new TradosAnalysisStatistics();
            var doc = new XmlDocument();
            doc.Load(path);
            var rows = doc.SelectNodes("/task/batchTotal/analyse/*");
            foreach (XmlElement row in rows)
            {
                int.TryParse(row.GetAttribute("words"), out int words);
                int.TryParse(row.GetAttribute("characters"), out int characters);
                TradosAnalysisStatisticsCount count;
                switch (row.Name)
                {
                    case "new": count = analysis.New; break;
                    case "exact": count = analysis.Exact; break;
                    case "inContextExact": count = analysis.InContextExact; break;
                    case "perfect": count = analysis.Perfect; break;
                    case "repeated":
                    case "crossFileRepeated": count = analysis.Repetitions; break;
                    case "fuzzy":
                        int.TryParse(row.GetAttribute("min"), out int min);
                        int.TryParse(row.GetAttribute("max"), out int max);
                        count = new TradosAnalysisStatisticsFuzzy { Min = min, Max = max };
                        analysis.Fuzzy.Add((TradosAnalysisStatisticsFuzzy)count);
                        break;
                    default: continue;
                }
                count.Words += words;
                count.Characters += characters;
            }
            return analysis;
        }
    }
}
