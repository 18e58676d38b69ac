/*
 * Calls TradosCommunicator's operations directly and parses the JSON strings they return with
 * Newtonsoft into TradosProject, TradosAnalysisFile and TradosAnalysis lists. Projects are written
 * with StudioProjects.Create and then inspected through the ProjectsController and
 * FileBasedProject. Failure comes back as false, or as a pair whose Key is false and whose Value
 * holds a message. Calls that may show a message box are wrapped in Answer so the window gets
 * closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using EvvaVo_Plug_in;
using EvvaVo_Plug_in.WCF;
using Newtonsoft.Json;
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.Core;
using Sdl.ProjectAutomation.FileBased;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using Xunit;
using static Tests.ViewHost;

namespace Tests
{
    /// <summary>The workbench service's operations, called on the class itself (named pipes take no calls under Mono).</summary>
    [Collection("Database")]
    public class WorkbenchServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance of the test class for each test, so each test gets its own
        /// communicator.
        /// </summary>
        readonly TradosCommunicator service = new TradosCommunicator();

        /// <summary>
        /// The controller is fetched again on every use.
        /// </summary>
        static ProjectsController Projects => SdlTradosStudio.Application.GetController<ProjectsController>();

        /// <summary>A project with German and French; French's report has 5 words in the 75% - 84% band instead of 12.</summary>
        static string TwoLanguageProject(string name)
        {
            // Both reports start with 12 words in the 75-84 band. French's file is then rewritten
            // with 5, so a reader that mixed up languages would give the wrong band.
            string file = StudioProjects.Create(name, StudioProjects.Report, "de-DE", "fr-FR");
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(file), "Reports", "Analyze Files en-US_fr-FR.xml"),
                StudioProjects.Report.Replace("min='75' max='84' words='12'", "min='75' max='84' words='5'"));
            return file;
        }

        static string Folder(params string[] files)
        {
            // Each call gets a fresh temporary folder whose files all contain the text "text".
            // Called with no names, it gives an empty folder.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            foreach (var file in files)
                File.WriteAllText(Path.Combine(folder, file), "text");
            return folder;
        }

        [Fact]
        public void ProjectsAreListedWithTheirWordTotals()
        {
            string file = TwoLanguageProject("Counted");
            var project = XElement.Load(file);
            foreach (var language in project.Elements("TargetLanguage"))
                language.SetAttributeValue("Words", (string)language.Attribute("Iso") == "de-DE" ? 1200 : 300);
            project.Save(file);
            Projects.RefreshProjects();

            var listed = JsonConvert.DeserializeObject<List<TradosProject>>(service.GetProjects()).Single(x => x.Name == "Counted");
            Assert.Equal(1500, listed.TotalWords);
            Assert.Equal("en-US", listed.SourceLanguage);
            // Target codes are joined with a semicolon and a space, in the order they appear in
            // the project file.
            Assert.Equal("de-DE; fr-FR", listed.TargetLanguages);
        }

        [Fact]
        public void CreateProjectRefusesAWrongLanguageOrNameAndCreatesAGoodOne()
        {
            string folder = Folder("a.txt", "b.txt");
            KeyValuePair<bool, string> result = default;
            // A failing call shows a window, which Answer closes. The error message is returned in
            // Value.
            Answer(DialogResult.OK, () => result = service.CreateProject("Bad", "", "not-a-culture", new[] { "de-DE" }, null, folder, false, null, null, null, null));
            Assert.Equal("Wrong source language code", result.Value);
            // A name containing a parent-folder path segment is refused.
            Answer(DialogResult.OK, () => result = service.CreateProject("../Outside", "", "en-US", new[] { "de-DE" }, null, folder, false, null, null, null, null));
            Assert.Equal("Wrong project name", result.Value);

            string tm = "[{\"FilePath\":\"/memories/main.sdltm\",\"ReadOnly\":false,\"Penalty\":1}]";
            result = service.CreateProject("Created", "New one", "en-US", new[] { "de-DE", "fr-FR" }, new DateTime(2027, 1, 5), folder, false,
                tm, "/terms/main.sdltb", "English,en-US,German,de-DE", null);

            // On failure the message in Value is shown by the assertion. On success Value is the
            // project file path.
            Assert.True(result.Key, result.Value);
            // The path is made absolute before it is compared with the FilePath the controller
            // lists.
            string path = Path.GetFullPath(result.Value);
            Assert.Contains(Projects.GetAllProjects(), x => x.FilePath == path);
            var created = new FileBasedProject(path);
            Assert.Equal(new DateTime(2027, 1, 5), created.GetProjectInfo().DueDate);
            // Both files in the folder, a.txt and b.txt, become source files.
            Assert.Equal(2, created.GetSourceLanguageFiles().Length);
            Assert.Equal("/memories/main.sdltm", created.GetTranslationProviderConfiguration(new Language("de-DE")).Entries.Single().Path);
            Assert.Equal(2, created.GetTermbaseConfiguration().LanguageIndexes.Count);
        }

        [Fact]
        public void FilesAreAddedAndProjectsDeleted()
        {
            string file = StudioProjects.Create("Filed", StudioProjects.Report, "de-DE");
            string folder = Folder("source.docx", "glossary.pdf");

            // Translatable files and reference files go through separate calls. A project file
            // that does not exist makes AddFiles return false.
            Assert.True(service.AddFiles(file, new[] { Path.Combine(folder, "source.docx") }));
            Assert.True(service.AddReferenceFiles(file, new[] { Path.Combine(folder, "glossary.pdf") }));
            Assert.False(service.AddFiles(Path.Combine(folder, "missing.sdlproj"), new[] { "x" }));
            var roles = new FileBasedProject(file).GetSourceLanguageFiles().ToDictionary(x => Path.GetFileName(x.LocalFilePath), x => x.Role);
            Assert.Equal(FileRole.Translatable, roles["source.docx"]);
            Assert.Equal(FileRole.Reference, roles["glossary.pdf"]);

            // Deleting removes the file and the listing. A second delete of the same path returns
            // false.
            Assert.True(service.DeleteProject(file));
            Assert.False(File.Exists(file));
            Assert.DoesNotContain(Projects.GetAllProjects(), x => x.FilePath == file);
            Assert.False(service.DeleteProject(file));
        }

        [Fact]
        public void AnalysisFilesAreFoundInTheProjectFolderAndRead()
        {
            string file = TwoLanguageProject("Reported");

            var files = JsonConvert.DeserializeObject<List<TradosAnalysisFile>>(service.GetAnalysisFiles(file, "fr-FR"));
            var analysis = JsonConvert.DeserializeObject<TradosAnalysis>(service.GetAnalysisFromFile(files.Single().AnalysisFilePath));

            // ExactWords 60 is 10 perfect plus 20 in-context plus 30 exact. RepetitionsWords 20 is
            // 5 cross-file plus 15 repeated. The band from 75 reads French's 5.
            Assert.Equal(60, analysis.ExactWords);
            Assert.Equal(100, analysis.NewWords);
            Assert.Equal(20, analysis.RepetitionsWords);
            Assert.Equal(5, analysis.Fuzzies.Single(x => x.Min == 75).Words);
        }

        [Fact]
        public void AnalysisKeepsEachLanguagesFuzzyBands()
        {
            string file = TwoLanguageProject("Banded");

            var analyses = JsonConvert.DeserializeObject<List<TradosAnalysis>>(service.GetAnalysis(file));

            Assert.Equal(12, analyses.Single(x => x.TargetLanguage.Iso == "de-DE").Fuzzies.Single(x => x.Min == 75).Words);
            Assert.Equal(5, analyses.Single(x => x.TargetLanguage.Iso == "fr-FR").Fuzzies.Single(x => x.Min == 75).Words);
            // ContextWords 30 is 10 perfect plus 20 in-context exact from the French report.
            Assert.Equal(30, analyses.Single(x => x.TargetLanguage.Iso == "fr-FR").ContextWords);
        }

        [Fact]
        public void TermbaseGivesItsIndexLabels()
        {
            string termbase = Path.Combine(Folder(), "terms.sdltb");
            // The termbase is plain XML here, and its Index labels are expected back in document
            // order. A path that does not exist gives Key false.
            File.WriteAllText(termbase, "<Termbase><Index Label='English'/><Index Label='German'/></Termbase>");

            Assert.Equal(new[] { "English", "German" }, service.RetrieveTermbaseLanguages(termbase).Value);
            Assert.False(service.RetrieveTermbaseLanguages(termbase + ".missing").Key);
        }

        [Fact]
        public void JobIsPreparedForOneOrAllTargetLanguages()
        {
            var project = new FileBasedProject(TwoLanguageProject("Prepared"));

            var french = Helpers.PrepareJob(project, new Language("fr-FR"));
            Assert.Equal("fr-FR", french.TargetLanguages.Single().Iso);
            Assert.Equal("fr-FR", JsonConvert.DeserializeObject<List<TradosAnalysis>>(french.Analysis).Single().TargetLanguage.Iso);

            var all = Helpers.PrepareJob(project, null);
            Assert.Equal(new[] { "de-DE", "fr-FR" }, all.TargetLanguages.Select(x => x.Iso));
            Assert.Equal(2, JsonConvert.DeserializeObject<List<TradosAnalysis>>(all.Analysis).Count);
            Assert.Equal("Prepared", all.Name);
        }

        [Fact]
        public void SendingAJobWithoutTheManagementApplicationTellsTheUser()
        {
            // Running the job action when no management application is present shows a message
            // captioned Information.
            Assert.Equal("Information", Answer(DialogResult.OK, () => SdlTradosStudio.Application.ExecuteAction<CreateJobAction>()));
        }
    }
}
