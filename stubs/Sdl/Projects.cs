// Stand-in for Trados Studio's project API (see README). A project is a plain ".sdlproj" XML file of
// the stand-in's own format; its analysis reports lie in the "Reports" folder beside it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sdl.Core.Globalization;

namespace Sdl.ProjectAutomation.Core
{
    public class ProjectInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime? DueDate { get; set; }
        public Language SourceLanguage { get; set; }
        public Language[] TargetLanguages { get; set; }
        public string LocalProjectFolder { get; set; }
    }

    public enum FileRole { Translatable, Reference }

    public class ProjectFile
    {
        public Guid Id { get; set; }
        public string LocalFilePath { get; set; }
        public FileRole Role { get; set; }
    }

    public static class ProjectFileExtensions
    {
        public static Guid[] GetIds(this ProjectFile[] files) => files.Select(x => x.Id).ToArray();
    }

    /// <summary>A project template: a project file whose memories and termbases a new project takes.</summary>
    public class ProjectTemplateReference
    {
        public ProjectTemplateReference(string filePath) { FilePath = filePath; }

        public string FilePath { get; }
    }

    public class TranslationProviderCascadeEntry
    {
        /// <summary>
        /// The performNormalSearch and performConcordanceSearch arguments are dropped in this stub,
        /// so the entry keeps no search flags, whereas Studio's cascade entry keeps both as
        /// properties.
        /// </summary>
        public TranslationProviderCascadeEntry(string path, bool performUpdate, bool performNormalSearch, bool performConcordanceSearch, int penalty)
        {
            Path = path;
            PerformUpdate = performUpdate;
            Penalty = penalty;
        }

        public string Path { get; }
        public bool PerformUpdate { get; }
        public int Penalty { get; }
    }

    public class TranslationProviderConfiguration
    {
        public List<TranslationProviderCascadeEntry> Entries { get; } = new List<TranslationProviderCascadeEntry>();
    }

    public class LocalTermbase
    {
        public LocalTermbase(string filePath) { FilePath = filePath; }

        public string FilePath { get; }
    }

    public class TermbaseLanguageIndex
    {
        public TermbaseLanguageIndex(Language language, string termbaseIndex)
        {
            Language = language;
            TermbaseIndex = termbaseIndex;
        }

        public Language Language { get; }
        public string TermbaseIndex { get; }
    }

    public class TermbaseConfiguration
    {
        public List<LocalTermbase> Termbases { get; } = new List<LocalTermbase>();
        public List<TermbaseLanguageIndex> LanguageIndexes { get; } = new List<TermbaseLanguageIndex>();
    }

    public class CountData
    {
        public int Words { get; set; }
    }

    public class ConfirmationStatistics
    {
        public CountData Total { get; set; }
    }

    public class TargetLanguageStatistics
    {
        public Language TargetLanguage { get; set; }
        public ConfirmationStatistics ConfirmationStatistics { get; set; }
    }

    public class ProjectStatistics
    {
        public TargetLanguageStatistics[] TargetLanguageStatistics { get; set; }
    }

    public enum PublicationStatus { Succeeded, Failed }

    public class ExecutionMessage
    {
        public string Message { get; set; }
    }

    public class PublicationResult
    {
        public PublicationStatus Status { get; set; }
        public ExecutionMessage[] Messages { get; set; }
    }

    public class PublishProjectEventArgs : EventArgs
    {
        public int PercentComplete { get; set; }
        public string Status { get; set; }
    }
}

namespace Sdl.ProjectAutomation.FileBased
{
    using Sdl.ProjectAutomation.Core;

    /// <summary>
    /// A project file: &lt;Project Id Name CreatedAt DueDate Description SourceLanguage&gt; with a
    /// &lt;TargetLanguage Iso Words&gt; per target (Words is its word total), a &lt;File Id Path
    /// Role&gt; per file, and the &lt;TranslationMemory&gt;, &lt;Termbase&gt;, &lt;TermbaseIndex&gt;
    /// and &lt;Task&gt; elements the project's settings and automatic tasks leave.
    /// </summary>
    public class FileBasedProject
    {
        readonly XElement project;
        ProjectInfo info;

        public FileBasedProject(string projectFilePath)
        {
            FilePath = projectFilePath;
            project = XElement.Load(projectFilePath);
            info = new ProjectInfo
            {
                Id = (Guid)project.Attribute("Id"),
                Name = (string)project.Attribute("Name"),
                Description = (string)project.Attribute("Description"),
                CreatedAt = DateTime.Parse((string)project.Attribute("CreatedAt"), CultureInfo.InvariantCulture),
                DueDate = project.Attribute("DueDate") == null ? (DateTime?)null : DateTime.Parse((string)project.Attribute("DueDate"), CultureInfo.InvariantCulture),
                SourceLanguage = new Language((string)project.Attribute("SourceLanguage")),
                TargetLanguages = project.Elements("TargetLanguage").Select(x => new Language((string)x.Attribute("Iso"))).ToArray(),
                LocalProjectFolder = Path.GetDirectoryName(projectFilePath)
            };
        }

        /// <summary>A new project in info's LocalProjectFolder; Save writes its file.</summary>
        public FileBasedProject(ProjectInfo info) : this(info, null) { }

        public FileBasedProject(ProjectInfo info, ProjectTemplateReference template)
        {
            Directory.CreateDirectory(info.LocalProjectFolder);
            info.Id = Guid.NewGuid();
            info.CreatedAt = DateTime.Now;
            this.info = info;
            FilePath = Path.Combine(info.LocalProjectFolder, info.Name + ".sdlproj");
            project = new XElement("Project", template == null ? null
                : XElement.Load(template.FilePath).Elements().Where(x => x.Name == "TranslationMemory" || x.Name == "Termbase" || x.Name == "TermbaseIndex"));
        }

        public string FilePath { get; }

        public ProjectInfo GetProjectInfo() => info;

        public void UpdateProject(ProjectInfo projectInfo)
        {
            info = projectInfo;
            Save();
        }

        public void Save()
        {
            project.SetAttributeValue("Id", info.Id);
            project.SetAttributeValue("Name", info.Name);
            project.SetAttributeValue("Description", info.Description);
            project.SetAttributeValue("CreatedAt", info.CreatedAt.ToString("s", CultureInfo.InvariantCulture));
            project.SetAttributeValue("DueDate", info.DueDate?.ToString("s", CultureInfo.InvariantCulture));
            project.SetAttributeValue("SourceLanguage", info.SourceLanguage.IsoAbbreviation);
            var words = project.Elements("TargetLanguage").ToDictionary(x => (string)x.Attribute("Iso"), x => x.Attribute("Words"));
            project.Elements("TargetLanguage").Remove();
            project.AddFirst(info.TargetLanguages.Select(x => new XElement("TargetLanguage", new XAttribute("Iso", x.IsoAbbreviation),
                words.TryGetValue(x.IsoAbbreviation, out var count) ? count : null)));
            project.Save(FilePath);
        }

        /// <summary>Deletes the project's folder with its file and reports.</summary>
        public void Delete() => Directory.Delete(Path.GetDirectoryName(FilePath), true);

        public ProjectFile[] AddFiles(string[] filePaths)
        {
            var files = filePaths.Select(x => new ProjectFile { Id = Guid.NewGuid(), LocalFilePath = x, Role = FileRole.Translatable }).ToArray();
            foreach (var file in files)
                project.Add(new XElement("File", new XAttribute("Id", file.Id), new XAttribute("Path", file.LocalFilePath), new XAttribute("Role", file.Role)));
            return files;
        }

        public void AddFolderWithFiles(string folder, bool recursive) =>
            AddFiles(Directory.GetFiles(folder, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));

        public void SetFileRole(Guid[] fileIds, FileRole role)
        {
            foreach (var file in project.Elements("File").Where(x => fileIds.Contains((Guid)x.Attribute("Id"))))
                file.SetAttributeValue("Role", role);
        }

        public ProjectFile[] GetSourceLanguageFiles() => Files();

        /// <summary>
        /// The language is ignored in this stub and every File element of the project comes back,
        /// whereas Studio returns only the files of that target language.
        /// </summary>
        public ProjectFile[] GetTargetLanguageFiles(Language language) => Files();

        ProjectFile[] Files() => project.Elements("File").Select(x => new ProjectFile
        {
            Id = (Guid)x.Attribute("Id"),
            LocalFilePath = (string)x.Attribute("Path"),
            Role = (FileRole)Enum.Parse(typeof(FileRole), (string)x.Attribute("Role"))
        }).ToArray();

        /// <summary>Nothing is converted or analysed here; the task is recorded in the project.</summary>
        public void RunAutomaticTask(Guid[] fileIds, string taskId) =>
            project.Add(new XElement("Task", new XAttribute("Id", taskId), new XAttribute("Files", fileIds.Length)));

        /// <summary>
        /// Word totals come only from the Words attribute each TargetLanguage element carries, 0
        /// where it is absent, whereas Studio fills these statistics from the project's analysis.
        /// </summary>
        public ProjectStatistics GetProjectStatistics() => new ProjectStatistics
        {
            TargetLanguageStatistics = project.Elements("TargetLanguage").Select(x => new TargetLanguageStatistics
            {
                TargetLanguage = new Language((string)x.Attribute("Iso")),
                ConfirmationStatistics = new ConfirmationStatistics { Total = new CountData { Words = (int?)x.Attribute("Words") ?? 0 } }
            }).ToArray()
        };

        /// <summary>
        /// The language is ignored here and each TranslationMemory element of the project gives an
        /// entry, whereas Studio returns the configuration set for that language.
        /// </summary>
        public TranslationProviderConfiguration GetTranslationProviderConfiguration(Language language)
        {
            var configuration = new TranslationProviderConfiguration();
            configuration.Entries.AddRange(project.Elements("TranslationMemory")
                .Select(x => new TranslationProviderCascadeEntry((string)x.Attribute("Path"), (bool)x.Attribute("Update"), true, true, (int)x.Attribute("Penalty"))));
            return configuration;
        }

        public void UpdateTranslationProviderConfiguration(TranslationProviderConfiguration configuration)
        {
            project.Elements("TranslationMemory").Remove();
            project.Add(configuration.Entries.Select(x => new XElement("TranslationMemory",
                new XAttribute("Path", x.Path), new XAttribute("Update", x.PerformUpdate), new XAttribute("Penalty", x.Penalty))));
        }

        public TermbaseConfiguration GetTermbaseConfiguration()
        {
            var configuration = new TermbaseConfiguration();
            configuration.Termbases.AddRange(project.Elements("Termbase").Select(x => new LocalTermbase((string)x.Attribute("Path"))));
            configuration.LanguageIndexes.AddRange(project.Elements("TermbaseIndex")
                .Select(x => new TermbaseLanguageIndex(new Language((string)x.Attribute("Language")), (string)x.Attribute("Index"))));
            return configuration;
        }

        public void UpdateTermbaseConfiguration(TermbaseConfiguration configuration)
        {
            project.Elements("Termbase").Remove();
            project.Elements("TermbaseIndex").Remove();
            project.Add(configuration.Termbases.Select(x => new XElement("Termbase", new XAttribute("Path", x.FilePath))));
            project.Add(configuration.LanguageIndexes.Select(x => new XElement("TermbaseIndex",
                new XAttribute("Language", x.Language.IsoAbbreviation), new XAttribute("Index", x.TermbaseIndex))));
        }

        /// <summary>No publishing server can be had here: progress is reported, and the answer is
        /// that the server could not be reached.</summary>
        public PublicationResult PublishProject(Uri serverUri, bool isWindowsUser, string userName, string password, string organizationPath,
            EventHandler<PublishProjectEventArgs> progress)
        {
            progress?.Invoke(this, new PublishProjectEventArgs { PercentComplete = 0, Status = "Connecting to " + serverUri });
            return new PublicationResult
            {
                Status = PublicationStatus.Failed,
                Messages = new[] { new ExecutionMessage { Message = "The server " + serverUri + " could not be reached." } }
            };
        }
    }
}
