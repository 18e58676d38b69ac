// Stand-in for Trados Studio's API (see README): the application, its controllers and services,
// and the projects view and editor. The host window listens to its events to show what plug-ins add.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;
using Sdl.Desktop.IntegrationApi.Interfaces;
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
        readonly List<object> services = new List<object> { new StudioEventAggregator() };
        readonly List<Assembly> plugins = new List<Assembly>();

        /// <summary>A view was activated; the host shows it.</summary>
        public event Action<AbstractViewController> ViewActivated;

        /// <summary>Studio's events, as plug-ins publish them.</summary>
        public StudioEventAggregator Events => GetService<StudioEventAggregator>();

        /// <summary>
        /// Loads a plug-in as Studio does at start: its application initializers run once, then its
        /// views are created. Its actions, ribbon groups and view parts are found by their attributes.
        /// </summary>
        public void LoadPlugin(Assembly plugin)
        {
            if (plugins.Contains(plugin)) return;
            plugins.Add(plugin);
            foreach (var type in plugin.GetTypes().Where(t => t.IsDefined(typeof(ApplicationInitializerAttribute))))
                ((IApplicationInitializer)Activator.CreateInstance(type)).Execute();
            foreach (var type in plugin.GetTypes().Where(t => t.IsDefined(typeof(ViewAttribute))))
                GetController(type);
        }

        public IEnumerable<Type> PluginTypes => plugins.SelectMany(p => p.GetTypes());

        public T GetController<T>() where T : class, new() => (T)GetController(typeof(T));

        public object GetController(Type type)
        {
            if (controllers.TryGetValue(type, out var controller)) return controller;
            controllers[type] = controller = Activator.CreateInstance(type);
            (controller as AbstractViewController)?.RunInitialize();
            (controller as AbstractViewPartController)?.RunInitialize();
            return controller;
        }

        public T GetService<T>() where T : class => services.OfType<T>().FirstOrDefault();

        public void ExecuteAction<T>() where T : AbstractAction, new() => new T().Run();

        internal void OnViewActivated(AbstractViewController controller) => ViewActivated?.Invoke(controller);
    }

    /// <summary>Passes each published event on to whoever listens, the host window above all.</summary>
    public class StudioEventAggregator : IStudioEventAggregator
    {
        public event Action<object> Published;

        public void Publish<TEvent>(TEvent studioEvent) => Published?.Invoke(studioEvent);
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

        /// <summary>Studio shows the project; the stand-in's list has nothing more to show.</summary>
        public void Open(FileBasedProject project) { }
    }

    /// <summary>A document open in the editor: here, a project as a whole.</summary>
    public class Document
    {
        public Document(FileBasedProject project) { Project = project; }

        public FileBasedProject Project { get; }
    }

    public class EditorController
    {
        public Document ActiveDocument { get; private set; }

        public void Open(FileBasedProject project) => ActiveDocument = new Document(project);
    }
}
