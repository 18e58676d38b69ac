/*
 * Exposes Trados Studio project operations as a WCF service for an outside client. The operations
 * list projects and return them as JSON, create a fully prepared project, open or delete a
 * project, add files, read analysis data, publish to a server and read the languages of a
 * termbase. Project-level calls take the path of a project file and build a fresh FileBasedProject
 * from it on each call, so no project state is kept between calls. The classes at the end are the
 * shapes that cross the wire: TradosProject and the analysis types go out as JSON, and TradosTM is
 * read from JSON in CreateProject.
 */
using Sdl.Desktop.IntegrationApi;
using Sdl.ProjectAutomation.FileBased;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.Core;
using EltaRix.HelpersUI;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Newtonsoft.Json;
using System.IO;

namespace EvvaVo_Plug_in.WCF
{
    /// <summary>
    /// With one shared instance and single concurrency, calls are handled strictly one at a time.
    /// UseSynchronizationContext makes calls run on the synchronization context captured when the
    /// host opened; the progress forms and message boxes shown below rely on this when that context
    /// is the UI thread. Exception details are returned to the client inside faults.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single,
    InstanceContextMode = InstanceContextMode.Single, //Single WCF service object was created by the host and all incoming calls are served by this object.
    IncludeExceptionDetailInFaults = true,
    UseSynchronizationContext = true)]

    public class TradosCommunicator : ITradosCommunicator
    {

        #region ServiceMethods
        /// <summary>
        /// Lets a client check that the endpoint answers; it does no work.
        /// </summary>
        public bool CheckService()
        {
            return true;
        }

        /// <summary>
        /// Builds one TradosProject per project known to the projects controller and returns the
        /// list as a JSON array. If the controller is unavailable, it returns "[]".
        /// </summary>
        public string GetProjects()
        {
            List<TradosProject> projects = new List<TradosProject>();
            ProjectsController pc = SdlTradosStudio.Application.GetController<ProjectsController>();
            if (pc != null)
            {
                var allProjects = pc.GetAllProjects();
                foreach (FileBasedProject fbp in allProjects)
                {
                    var info = fbp.GetProjectInfo();
                    var stats = fbp.GetProjectStatistics();
                    var p = new TradosProject();
                    // When project info is missing, the entry still goes into the list with only
                    // its word count filled in.
                    if (info != null)
                    {
                        p.Name = info.Name;
                        p.Date = info.CreatedAt;
                        p.Term = info.DueDate;
                        p.Id = info.Id;
                        if (info.SourceLanguage != null)
                            p.SourceLanguage = info.SourceLanguage.IsoAbbreviation;
                        if (info.TargetLanguages != null && info.TargetLanguages.Any())
                        {
                            // For example, German and French targets give "de-DE; fr-FR".
                            p.TargetLanguages = string.Join("; ", (from x in info.TargetLanguages select x.IsoAbbreviation));
                        }
                        p.ProjectFilePath = fbp.FilePath;
                    }
                    if (stats != null && stats.TargetLanguageStatistics != null)
                    {
                        // Adds the total confirmation word counts across every target language;
                        // two targets of 1000 words each give 2000. Languages without confirmation
                        // statistics are skipped.
                        p.TotalWords = (from x in stats.TargetLanguageStatistics where x.ConfirmationStatistics != null select x.ConfirmationStatistics.Total.Words).Sum();
                    }
                    projects.Add(p);
                }
            }
            return JsonConvert.SerializeObject(projects);
        }

        /// <summary>
        /// Creates a project in the Studio 2017 projects folder, adds the files from the folder and
        /// runs the preparation tasks. It returns (true, project file path) or (false, reason).
        /// Each failure path closes the progress form and shows a message box before it returns.
        /// </summary>
        public KeyValuePair<bool, string> CreateProject(string name, string description, string sourceLanguage,
            string[] targetLanguages, DateTime? term, string folder, bool recursive,
            string tm, string tb, string tbLangs, string template)
        {
            ProgressScreen progressScreen = new ProgressScreen();
            progressScreen.Show();
            progressScreen.UpdateStatus("Started to create a project");
            var pi = new ProjectInfo();
            try
            {
                // The source code is read as a .NET culture name, and any parse error is swallowed
                // here. A null SourceLanguage then triggers the check below.
                pi.SourceLanguage = new Language(new System.Globalization.CultureInfo(sourceLanguage));
            }
            catch { }
            var targetLangs = new List<Language>();
            // If any single target code fails, TargetLanguages is never assigned and stays null,
            // so the check below rejects the whole request and not just that code.
            try
            {
                foreach (string lang in targetLanguages)
                {
                    targetLangs.Add(new Language(lang));
                }
                pi.TargetLanguages = targetLangs.ToArray();
            }
            catch { }
            if (pi.SourceLanguage == null)
            {
                progressScreen.Close();
                DevExpress.XtraEditors.XtraMessageBox.Show("Can't determine source language from this code: " + sourceLanguage + ". Please check that this code is a correct culture.");
                return new KeyValuePair<bool, string>(false, "Wrong source language code");
            }
            else if (pi.TargetLanguages == null || pi.TargetLanguages.Length < 1)
            {
                progressScreen.Close();
                DevExpress.XtraEditors.XtraMessageBox.Show("Can't determine target languages. Please check that you provided correct ISO code for all target languages.");
                return new KeyValuePair<bool, string>(false, "Wrong target language code");
            }
            // The project goes to <Documents>\Studio 2017\Projects\<name>\, so the name is used
            // directly as a folder name.
            var projectsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + System.IO.Path.DirectorySeparatorChar + "Studio 2017" + @"\Projects\";
            var projectFolder = projectsFolder + name + @"\";
            // Rejects names that resolve outside the projects folder, such as "..\Other", and
            // names that make path resolution throw.
            if (!IsInsideFolder(projectFolder, projectsFolder))
            {
                progressScreen.Close();
                DevExpress.XtraEditors.XtraMessageBox.Show("Can't use this project name: " + name + ". Please provide a name that is a valid folder name.");
                return new KeyValuePair<bool, string>(false, "Wrong project name");
            }
            pi.LocalProjectFolder = projectFolder;
            if (term != null) pi.DueDate = term;
            pi.Description = description;
            pi.Name = name;
            try
            {
                progressScreen.UpdateStatus("Importing memories and termbases...");
                FileBasedProject project;
                // A template is used only when its file exists. In that case the tm and tb
                // arguments are ignored, and the template supplies the resources.
                if (!EltaRix.HelpersUI.Helpers.IsNullOrWhiteSpace(template) && System.IO.File.Exists(template))
                {
                    var tr = new ProjectTemplateReference(template);
                    project = new FileBasedProject(pi, tr);
                }
                else
                {
                    project = new FileBasedProject(pi);
                    if (!string.IsNullOrWhiteSpace(tm))
                    {
                        // Translation memories are configured for the first target language only.
                        var cfg = project.GetTranslationProviderConfiguration(pi.TargetLanguages[0]);
                        var tmsList = new List<TradosTM>();
                        // tm must be a JSON array of TradosTM objects, for example
                        // [{"FilePath":"a.sdltm","ReadOnly":true,"Penalty":0}].
                        var ser = new DataContractJsonSerializer(tmsList.GetType());
                        using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(tm)))
                        {
                            ms.Position = 0;
                            tmsList = (ser.ReadObject(ms) as List<TradosTM>);
                            if(tmsList != null && tmsList.Any())
                            {
                                foreach (var t in tmsList)
                                {
                                    // ReadOnly is inverted to become the update flag, so a
                                    // read-only memory is only searched. Both of the following
                                    // flags are set to true.
                                    cfg.Entries.Add(new TranslationProviderCascadeEntry(t.FilePath, !t.ReadOnly, true, true, t.Penalty));
                                }
                            }
                        }
                        // The configuration is written back only if at least one entry exists.
                        if (cfg.Entries.Any()) project.UpdateTranslationProviderConfiguration(cfg);
                    }
                    if (!string.IsNullOrWhiteSpace(tb))
                    {
                        var cfg = project.GetTermbaseConfiguration();
                        var langIdxs = new Dictionary<string, string>();
                        // tb is a comma-separated list of termbase paths. tbLangs is a flat
                        // comma-separated list of index-name and language-code pairs.
                        var tbs = tb.Split(new[] { ',' });
                        var idxs = (tbLangs ?? string.Empty).Split(new[] { ',' });
                        foreach (var t in tbs)
                        {
                            cfg.Termbases.Add(new LocalTermbase(t));
                        }

                        int i = 0;
                        // Pairs are taken two at a time. "English,en-US,German,de-DE" gives
                        // English→en-US and German→de-DE. An unpaired last item is ignored, and
                        // for a repeated index name the first pair wins.
                        while (i + 1 < idxs.Length)
                        {
                            if (langIdxs.ContainsKey(idxs[i]))
                            {
                                i += 2;
                                continue;
                            }
                            langIdxs.Add(idxs[i], idxs[i + 1]);
                            i += 2;
                        }
                        foreach (var l in langIdxs)
                        {
                            // The pair's second item becomes the Language, and the first item
                            // becomes the index name.
                            cfg.LanguageIndexes.Add(new TermbaseLanguageIndex(new Language(l.Value), l.Key));
                        }
                        if (cfg.Termbases.Any())
                        {
                            project.UpdateTermbaseConfiguration(cfg);
                        }
                    }
                }
                // Files must be added and the project saved before its source files can be read
                // back for the tasks.
                project.AddFolderWithFiles(folder, recursive);
                project.Save();
                var files = project.GetSourceLanguageFiles();
                progressScreen.UpdateStatus("Converting files...");
                // Scan, Conversion and Split run in this order on the source files. Analysis then
                // runs separately for each target language, on that language's files.
                project.RunAutomaticTask(files.GetIds(), "Sdl.ProjectApi.AutomaticTasks.Scan");
                project.RunAutomaticTask(files.GetIds(), "Sdl.ProjectApi.AutomaticTasks.Conversion");
                project.RunAutomaticTask(files.GetIds(), "Sdl.ProjectApi.AutomaticTasks.Split");
                progressScreen.UpdateStatus("Creating an analysis...");
                foreach (Language lang in pi.TargetLanguages)
                {
                    var targetFiles = project.GetTargetLanguageFiles(lang);
                    project.RunAutomaticTask(targetFiles.GetIds(), "Sdl.ProjectApi.AutomaticTasks.Analysis");
                }
                project.Save();
                progressScreen.Close();
                // The list is refreshed after saving, and the project is opened so it appears in
                // Studio.
                ProjectsController pc = SdlTradosStudio.Application.GetController<ProjectsController>();
                if (pc != null)
                {
                    pc.RefreshProjects();
                    pc.Open(project);
                }
                return new KeyValuePair<bool, string>(true, project.FilePath);
            }
            catch (Exception e)
            {
                progressScreen.Close();
                DevExpress.XtraEditors.XtraMessageBox.Show("There was an error during project creation:" + Environment.NewLine + e.Message);
                return new KeyValuePair<bool, string>(false, e.Message);
            }
        }

        /// <summary>
        /// Resolves both paths to full form and checks for an ordinal, case-insensitive prefix. A
        /// trailing separator is enforced on the base so that "Projects2" does not match
        /// "Projects". Any exception from path resolution counts as outside.
        /// </summary>
        private static bool IsInsideFolder(string path, string baseFolder)
        {
            try
            {
                var fullPath = Path.GetFullPath(path);
                var fullBase = Path.GetFullPath(baseFolder);
                if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    fullBase += Path.DirectorySeparatorChar;
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false when the controller is unavailable or opening throws. Errors from loading
        /// the project file are not caught here and reach the client as a fault.
        /// </summary>
        public bool OpenProjectInStudio(string projectPath)
        {
            var proj = new FileBasedProject(projectPath);
            ProjectsController pc = SdlTradosStudio.Application.GetController<ProjectsController>();
            if (pc != null)
            {
                try
                {
                    pc.Open(proj);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for a missing file or any error while deleting. The project list is
        /// refreshed only after a successful delete.
        /// </summary>
        public bool DeleteProject(string projectPath)
        {
            if (!System.IO.File.Exists(projectPath)) return false;
            var proj = new FileBasedProject(projectPath);
            ProjectsController pc = SdlTradosStudio.Application.GetController<ProjectsController>();
            if (proj != null)
            {
                try
                {
                    proj.Delete();
                    if (pc != null)
                    {
                        pc.RefreshProjects();
                    }
                    return true;
                }
                catch {}
            }
            return false;
        }

        /// <summary>
        /// The files are added and saved as ordinary project files. Errors are not caught, so they
        /// reach the client as faults.
        /// </summary>
        public bool AddFiles(string projectPath, string[] files)
        {
            if (!System.IO.File.Exists(projectPath)) return false;
            var proj = new FileBasedProject(projectPath);
            proj.AddFiles(files);
            proj.Save();
            return true;
        }

        public bool AddReferenceFiles(string projectPath, string[] files)
        {
            if (!System.IO.File.Exists(projectPath)) return false;
            var proj = new FileBasedProject(projectPath);
            // Adds the files, then marks exactly the ids just added as reference files.
            proj.SetFileRole(proj.AddFiles(files).GetIds(), FileRole.Reference);
            proj.Save();
            return true;
        }

        /// <summary>
        /// Unlike the other analysis calls, this one returns an empty string, not null, when the
        /// project file is missing.
        /// </summary>
        public string GetAnalysisFiles(string projectPath, string languageCode)
        {
            if (!System.IO.File.Exists(projectPath)) return string.Empty;
            var proj = new FileBasedProject(projectPath);
            return JsonConvert.SerializeObject(Helpers.GetJobAnalysisFiles(proj,new Language(languageCode)));
        }

        public string GetAnalysisFromFile(string analysisFile)
        {
            if (!System.IO.File.Exists(analysisFile)) return null;
            return JsonConvert.SerializeObject(Helpers.ParseJobAnalysisFile(analysisFile));
        }

        /// <summary>
        /// Returns null when the file is missing or the project has no target language statistics.
        /// Otherwise it returns the analysis from Helpers for all languages, since null is passed
        /// for the language.
        /// </summary>
        public string GetAnalysis(string projectPath)
        {
            if (!System.IO.File.Exists(projectPath)) return null;
            var proj = new FileBasedProject(projectPath);
            if (proj == null) return null;
            var langStats = proj.GetProjectStatistics().TargetLanguageStatistics;
            if (langStats == null) return null;
            var analysis = Helpers.GetJobAnalysisDomain(proj, null);
            return JsonConvert.SerializeObject(analysis);
        }

        public KeyValuePair<bool, string> PublishProject(string projectPath, string uri, string user, string password, string organisation)
        {
            if (!System.IO.File.Exists(projectPath)) return new KeyValuePair<bool, string>(false, "Project file does not exist.");
            var proj = new FileBasedProject(projectPath);
            // The using declaration disposes the form when the method exits, including when
            // publishing throws.
            using var progress = new ProgressScreen();
            progress.label1.Text = "Publishing the project...";
            progress.Show();
            // The callback shows each progress report's percentage and status on the form while
            // publishing runs.
            var result = proj.PublishProject(new Uri(uri), false, user, password, organisation,
                (sender, args) =>
                {
                    progress.UpdateStatus(string.Format("Publishing progress: {0}% completed, status: {1}", args.PercentComplete, args.Status));
                });
            if (result.Status == PublicationStatus.Succeeded)
            {
                progress.Close();
                return new KeyValuePair<bool, string>(true, string.Empty);
            }
            else
            {
                progress.Close();
                // On failure, every message from the publication result is returned, one per line.
                return new KeyValuePair<bool, string>(false, string.Join(Environment.NewLine, from x in result.Messages select x.Message));
            }
        }

        /// <summary>
        /// Connects to the local MultiTerm repository through COM with empty credentials, registers
        /// the termbase under its file name and returns the label of each index. On any error it
        /// returns false with the message as the only element. The repository is disconnected in
        /// every case.
        /// </summary>
        public KeyValuePair<bool,string[]> RetrieveTermbaseLanguages(string termbasePath)
        {
            var mtApp = new Sdl.MultiTerm.TMO.Interop.Application();
            var termbaseRepo = mtApp.LocalRepository;
            string error = "Unknown error";
            try
            {
                termbaseRepo.Connect(string.Empty, string.Empty);
                termbaseRepo.Termbases.Add(termbasePath, System.IO.Path.GetFileName(termbasePath), System.IO.Path.GetFileName(termbasePath));
                var languages = new List<string>();
                // An added termbase is named by its path in the repository.
                Sdl.MultiTerm.TMO.Interop.Termbase tb = termbaseRepo.Termbases[termbasePath];
                var def = tb.Definition;
                var idxs = def.Indexes;
                foreach (Sdl.MultiTerm.TMO.Interop.Index index in idxs)
                {
                    languages.Add(index.Label);
                }
                return new KeyValuePair<bool, string[]>(true, languages.ToArray());
            }
            catch (Exception e) { error = e.Message; }
            finally { termbaseRepo.Disconnect(); }
            return new KeyValuePair<bool, string[]>(false, new[] { error });
        }
        #endregion
    }

    /// <summary>
    /// Serialized with Json.NET in GetProjects, so the property names become the JSON keys. Term
    /// holds the due date and may be null.
    /// </summary>
    public class TradosProject
    {
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public DateTime? Term { get; set; }
        public string ProjectFilePath { get; set; }
        public Guid Id { get; set; }
        public string SourceLanguage { get; set; }
        public string TargetLanguages { get; set; }
        public int TotalWords { get; set; }
    }

    /// <summary>
    /// Data contract for analysis results. Word and character counts are kept per match category,
    /// and the fuzzy bands are held in Fuzzies.
    /// </summary>
    [DataContract]
    public class TradosAnalysis
    {
        [DataMember]
        public TradosPluginLanguageDomain SourceLanguage { get; set; }
        [DataMember]
        public TradosPluginLanguageDomain TargetLanguage { get; set; }
        [DataMember]
        public int ContextWords { get; set; }
        [DataMember]
        public int ContextChars { get; set; }
        [DataMember]
        public int ExactWords { get; set; }
        [DataMember]
        public int ExactChars { get; set; }
        [DataMember]
        public int NewWords { get; set; }
        [DataMember]
        public int NewChars { get; set; }
        [DataMember]
        public int RepetitionsWords { get; set; }
        [DataMember]
        public int RepetitionsChars { get; set; }
        [DataMember]
        public TradosAnalysisFuzzy[] Fuzzies { get; set; }
    }

    public class TradosAnalysisFile
    {
        public string AnalysisFilePath { get; set; }
        public DateTime FileDate { get; set; }
        public string AnalysisFileName { get; set; }
    }

    /// <summary>
    /// One entry of TradosAnalysis.Fuzzies, holding words and characters together with Min and Max
    /// values.
    /// </summary>
    [DataContract]
    public class TradosAnalysisFuzzy
    {
        [DataMember]
        public int Min { get; set; }
        [DataMember]
        public int Max { get; set; }
        [DataMember]
        public int Words { get; set; }
        [DataMember]
        public int Chars { get; set; }
    }

    /// <summary>
    /// Read by DataContractJsonSerializer in CreateProject, so these member names must match the
    /// keys in the tm JSON.
    /// </summary>
    [DataContract]
    public class TradosTM
    {
        [DataMember]
        public string FilePath { get; set; }
        [DataMember]
        public bool ReadOnly { get; set; }
        [DataMember]
        public int Penalty { get; set; }
    }
}
