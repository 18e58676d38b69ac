using System.Linq;
using DevExpress.Xpo;
using EltaRix.Model.Other;
using Sdl.ProjectAutomation.FileBased;

namespace EltaRix.HelpersUI
{
    public static class TradosProjects
    {
        /// <summary>
        /// Stores a Studio project as a TradosProjectDb: its name, file path, dates and language
        /// pairs ("en-US => de-DE; en-US => fr-FR").
        /// </summary>
        public static TradosProjectDb Store(Session session, FileBasedProject project)
        {
            var info = project.GetProjectInfo();
            var stored = new TradosProjectDb(session)
            {
                Name = info.Name,
                FilePath = project.FilePath,
                Date = info.CreatedAt,
                Term = info.DueDate,
                Languages = string.Join("; ", info.TargetLanguages.Select(x => info.SourceLanguage.IsoAbbreviation + " => " + x.IsoAbbreviation))
            };
            stored.Save();
            return stored;
        }
    }
}
