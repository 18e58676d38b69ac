// Stand-in for Trados Studio's API (see README). A project is a plain ".sdlproj" XML file of the
// stand-in's own format; its analysis reports lie in the "Reports" folder beside it.
using System;
using System.Globalization;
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
}

namespace Sdl.ProjectAutomation.FileBased
{
    using Sdl.ProjectAutomation.Core;

    public class FileBasedProject
    {
        readonly ProjectInfo info;

        /// <summary>Opens a project file: &lt;Project Id Name CreatedAt DueDate Description
        /// SourceLanguage&gt; with one &lt;TargetLanguage Iso&gt; element per target.</summary>
        public FileBasedProject(string projectFilePath)
        {
            FilePath = projectFilePath;
            var project = XElement.Load(projectFilePath);
            info = new ProjectInfo
            {
                Id = (Guid)project.Attribute("Id"),
                Name = (string)project.Attribute("Name"),
                Description = (string)project.Attribute("Description"),
                CreatedAt = DateTime.Parse((string)project.Attribute("CreatedAt"), CultureInfo.InvariantCulture),
                DueDate = project.Attribute("DueDate") == null ? (DateTime?)null : DateTime.Parse((string)project.Attribute("DueDate"), CultureInfo.InvariantCulture),
                SourceLanguage = new Language((string)project.Attribute("SourceLanguage")),
                TargetLanguages = project.Elements("TargetLanguage").Select(x => new Language((string)x.Attribute("Iso"))).ToArray(),
                LocalProjectFolder = System.IO.Path.GetDirectoryName(projectFilePath)
            };
        }

        public string FilePath { get; }

        public ProjectInfo GetProjectInfo() => info;
    }
}
