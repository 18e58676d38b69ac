// Stand-in for Trados Studio's API (see README): the application and its projects view.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sdl.ProjectAutomation.FileBased;
using Sdl.TranslationStudioAutomation.IntegrationApi.Internal;

namespace Sdl.Desktop.IntegrationApi
{
    /// <summary>The one running application of a kind.</summary>
    public static class ApplicationHost<T> where T : class, new()
    {
        static T application;

        public static T Application => application ?? (application = new T());
    }
}

namespace Sdl.TranslationStudioAutomation.IntegrationApi.Internal
{
    public class SdlTradosStudioApplication
    {
        readonly Dictionary<Type, object> controllers = new Dictionary<Type, object>();

        public T GetController<T>() where T : class, new()
        {
            if (!controllers.TryGetValue(typeof(T), out var controller))
                controllers[typeof(T)] = controller = new T();
            return (T)controller;
        }
    }
}

namespace Sdl.TranslationStudioAutomation.IntegrationApi
{
    using Sdl.Desktop.IntegrationApi;

    public static class SdlTradosStudio
    {
        public static SdlTradosStudioApplication Application => ApplicationHost<SdlTradosStudioApplication>.Application;
    }

    /// <summary>
    /// The projects Studio lists: every project file under $HOME/Studio 2017/Projects, read again by
    /// RefreshProjects.
    /// </summary>
    public class ProjectsController
    {
        List<FileBasedProject> projects;

        public static string ProjectsFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Studio 2017", "Projects");

        public event EventHandler ProjectsChanged;

        /// <summary>The projects picked in the list; the host window and tests set them.</summary>
        public IEnumerable<FileBasedProject> SelectedProjects { get; set; } = new FileBasedProject[0];

        public IEnumerable<FileBasedProject> GetAllProjects()
        {
            if (projects == null) RefreshProjects();
            return projects;
        }

        public void RefreshProjects()
        {
            projects = Directory.Exists(ProjectsFolder)
                ? Directory.GetFiles(ProjectsFolder, "*.sdlproj", SearchOption.AllDirectories).OrderBy(x => x).Select(x => new FileBasedProject(x)).ToList()
                : new List<FileBasedProject>();
            ProjectsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
