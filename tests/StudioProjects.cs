/*
 * Builds a minimal project on disk for the tests. It writes a folder under
 * ProjectsController.ProjectsFolder with a Reports subfolder, an .sdlproj XML file and one
 * analysis report per target language. It then asks the projects controller to reload so the new
 * project is listed. The Report constant gives batch totals per match category and four fuzzy
 * bands, with characters at five per word throughout.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sdl.TranslationStudioAutomation.IntegrationApi;

namespace Tests
{
    /// <summary>Writes project files and analysis reports where the Studio stand-in lists them.</summary>
    public static class StudioProjects
    {
        /// <summary>
        /// Words per category: 10 perfect, 20 in-context exact, 30 exact, 5 cross-file repeated, 15
        /// repeated and 100 new. The fuzzy bands 50-74, 75-84, 85-94 and 95-99 hold 8, 12, 0 and 40
        /// words.
        /// </summary>
        public const string Report = @"<task name='analyse'><batchTotal><analyse>
            <perfect words='10' characters='50'/><inContextExact words='20' characters='100'/><exact words='30' characters='150'/>
            <crossFileRepeated words='5' characters='25'/><repeated words='15' characters='75'/><new words='100' characters='500'/>
            <fuzzy min='50' max='74' words='8' characters='40'/><fuzzy min='75' max='84' words='12' characters='60'/>
            <fuzzy min='85' max='94' words='0' characters='0'/><fuzzy min='95' max='99' words='40' characters='200'/>
            </analyse></batchTotal></task>";

        /// <summary>The project file's path; each target language gets the report.</summary>
        public static string Create(string name, string report, params string[] targets)
        {
            // The name is used both for the folder and for the project file, so a second call with
            // the same name writes over the first one's files.
            string folder = Path.Combine(ProjectsController.ProjectsFolder, name);
            Directory.CreateDirectory(Path.Combine(folder, "Reports"));
            string file = Path.Combine(folder, name + ".sdlproj");
            // The Id is a fresh Guid on each call. Each target becomes a TargetLanguage element
            // with an Iso attribute, and the source is always en-US.
            new XElement("Project", new XAttribute("Id", Guid.NewGuid()), new XAttribute("Name", name), new XAttribute("CreatedAt", "2026-12-01T10:00:00"),
                new XAttribute("SourceLanguage", "en-US"), targets.Select(t => new XElement("TargetLanguage", new XAttribute("Iso", t)))).Save(file);
            foreach (string target in targets)
                File.WriteAllText(Path.Combine(folder, "Reports", "Analyze Files en-US_" + target + ".xml"), report);
            // Without this refresh the controller would not list the project that was just
            // written.
            SdlTradosStudio.Application.GetController<ProjectsController>().RefreshProjects();
            return file;
        }
    }
}
