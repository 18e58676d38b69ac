/*
 * Hosts the plug-in in a window laid out like the application. Ribbon groups run across the top.
 * On the left are the active view's explorer bar and the project list with its context actions.
 * The view sits in the middle, editor view parts below it, and notifications on the right.
 * ShowPlugin finds the ribbon groups, actions and first view through attributes on the plug-in's
 * types and builds buttons for them. After that the window follows the application's events: the
 * project list mirrors ProjectsController, view activation swaps the centre and explorer controls,
 * and published notification events rebuild the right-hand column.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;
using Sdl.Desktop.IntegrationApi.Interfaces;
using Sdl.Desktop.IntegrationApi.Notifications.Events;
using Sdl.ProjectAutomation.FileBased;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using Sdl.TranslationStudioAutomation.IntegrationApi.Presentation.DefaultLocations;

namespace StudioHost
{
    /// <summary>
    /// The stand-in Studio window: the ribbon on top; the view's explorer bar and the projects on
    /// the left; the active view in the middle; the editor's view parts below it; notifications on
    /// the right.
    /// </summary>
    public class HostWindow : Form
    {
        readonly FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        readonly Panel explorerBar = new Panel { Dock = DockStyle.Top, Height = 330 };
        /// <summary>
        /// Items are ProjectItem objects shown through their Name; extended multi-selection lets
        /// several projects be selected at once.
        /// </summary>
        readonly ListBox projects = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, DisplayMember = "Name" };
        readonly FlowLayoutPanel projectActions = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
        readonly Panel view = new Panel { Dock = DockStyle.Fill };
        /// <summary>
        /// Hidden until a project is opened in the editor.
        /// </summary>
        readonly Panel viewParts = new Panel { Dock = DockStyle.Bottom, Height = 180, Visible = false };
        /// <summary>
        /// Hidden until a ShowStudioNotificationsViewEvent asks for it.
        /// </summary>
        readonly FlowLayoutPanel notifications = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 260, FlowDirection = FlowDirection.TopDown, AutoScroll = true, Visible = false };
        readonly ProjectsController projectsController = SdlTradosStudio.Application.GetController<ProjectsController>();
        readonly EditorController editor = SdlTradosStudio.Application.GetController<EditorController>();

        /// <summary>A project in the list, by its name.</summary>
        class ProjectItem
        {
            public FileBasedProject Project;
            /// <summary>
            /// Read from the project's info each time the list asks for the name.
            /// </summary>
            public string Name => Project.GetProjectInfo().Name;
        }

        public HostWindow()
        {
            Text = "Studio (stand-in)";
            Width = 1400;
            Height = 860;
            var projectButtons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            projectButtons.Controls.Add(new Label { Text = "Projects", AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 8, 3, 3) });
            projectButtons.Controls.Add(NewButton("Refresh", () => projectsController.RefreshProjects()));
            projectButtons.Controls.Add(NewButton("Open in editor", OpenInEditor));
            var left = new Panel { Dock = DockStyle.Left, Width = 280 };
            // Docking works from the last control added, so explorerBar takes the top, the buttons
            // go below it, the actions go to the bottom, and the project list fills the space
            // left.
            left.Controls.AddRange(new Control[] { projects, projectActions, projectButtons, explorerBar });
            // By the same rule the ribbon spans the full width at the top, the left panel comes
            // next, then the notifications on the right and the view parts at the bottom, and the
            // view fills the rest.
            Controls.AddRange(new Control[] { view, viewParts, notifications, left, ribbon });

            // On every selection change a fresh list of the selected projects is written to the
            // controller.
            projects.SelectedIndexChanged += (s, e) => projectsController.SelectedProjects = projects.SelectedItems.Cast<ProjectItem>().Select(x => x.Project).ToList();
            // The list is rebuilt whenever the controller reports that its projects changed.
            projectsController.ProjectsChanged += (s, e) => ShowProjects();
            SdlTradosStudio.Application.ViewActivated += ShowView;
            SdlTradosStudio.Application.Events.Published += ShowEvent;
        }

        static Button NewButton(string text, Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            return button;
        }

        /// <summary>
        /// Returns null for types without an Action attribute, and ActionsAt uses that to skip
        /// them.
        /// </summary>
        static ActionAttribute ActionOf(Type type) => type.GetCustomAttribute<ActionAttribute>();

        /// <summary>Shows the ribbon groups with their actions, the projects' actions, and the plug-in's first view.</summary>
        public void ShowPlugin()
        {
            // Listed once, so the groups, the project actions and the first view all come from the
            // same set.
            var types = SdlTradosStudio.Application.PluginTypes.ToList();
            foreach (var group in types.Where(t => t.IsDefined(typeof(RibbonGroupAttribute))))
            {
                var box = new GroupBox { Text = group.GetCustomAttribute<RibbonGroupAttribute>().Name, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                // Placed under the group box caption; WrapContents false keeps a group's buttons
                // in a single row.
                var buttons = new FlowLayoutPanel { Location = new Point(3, 18), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
                // An action belongs to a group when one of its ActionLayout attributes names the
                // group type as its location.
                foreach (var action in ActionsAt(types, group))
                    buttons.Controls.Add(ActionButton(action));
                box.Controls.Add(buttons);
                ribbon.Controls.Add(box);
            }
            foreach (var action in ActionsAt(types, typeof(TranslationStudioDefaultContextMenus.ProjectsContextMenuLocation)))
                projectActions.Controls.Add(ActionButton(action));
            ShowProjects();
            var firstView = types.FirstOrDefault(t => t.IsDefined(typeof(ViewAttribute)));
            // Only the first type with a View attribute is activated, in the order PluginTypes
            // lists them.
            if (firstView != null) ((AbstractViewController)SdlTradosStudio.Application.GetController(firstView)).Activate();
        }

        /// <summary>
        /// Sorted ascending by the ZIndex of the layout for this location. For the projects menu
        /// (ZIndex 6 to 10) the order starts with Send invoice (6) and ends with Create invoice
        /// (10).
        /// </summary>
        static IOrderedEnumerable<Type> ActionsAt(System.Collections.Generic.IEnumerable<Type> types, Type location) =>
            types.Where(t => ActionOf(t) != null && t.GetCustomAttributes<ActionLayoutAttribute>().Any(l => l.LocationByType == location))
                .OrderBy(t => t.GetCustomAttributes<ActionLayoutAttribute>().First(l => l.LocationByType == location).ZIndex);

        static Button ActionButton(Type action)
        {
            // Each click creates a new instance of the action and runs it; no instance is kept
            // between clicks.
            var button = NewButton(ActionOf(action).Name, () => ((AbstractAction)Activator.CreateInstance(action)).Run());
            button.Name = ActionOf(action).Id;
            return button;
        }

        void ShowProjects()
        {
            var all = projectsController.GetAllProjects().ToList();
            // The list is cleared and rebuilt from the controller's projects.
            projects.Items.Clear();
            foreach (var project in all)
                projects.Items.Add(new ProjectItem { Project = project });
        }

        void ShowView(AbstractViewController controller)
        {
            Show(view, controller.ContentControl);
            Show(explorerBar, controller.ExplorerBarControl);
        }

        static void Show(Control host, Control content)
        {
            // Skips a null control and one already shown in this host, so activating the same view
            // again does not clear it and add it back.
            if (content == null || content.Parent == host) return;
            host.Controls.Clear();
            // Docked to fill, so the content takes the whole host area.
            content.Dock = DockStyle.Fill;
            host.Controls.Add(content);
        }

        /// <summary>Opens the selected project in the editor, with the view parts the editor shows.</summary>
        void OpenInEditor()
        {
            if (!(projects.SelectedItem is ProjectItem item)) return;
            editor.Open(item.Project);
            // Parts are the plug-in types whose ViewPartLayout places them at EditorController;
            // types without that attribute give null and are left out.
            var parts = SdlTradosStudio.Application.PluginTypes.Where(t => t.GetCustomAttribute<ViewPartLayoutAttribute>()?.LocationByType == typeof(EditorController));
            foreach (var part in parts)
                Show(viewParts, ((AbstractViewPartController)SdlTradosStudio.Application.GetController(part)).ContentControl);
            viewParts.Visible = true;
        }

        /// <summary>Notification groups as a plug-in publishes them: each notification with its two buttons.</summary>
        void ShowEvent(object studioEvent)
        {
            // An added group replaces the whole column: its title in bold comes first, then one
            // box per notification.
            if (studioEvent is AddStudioGroupNotificationEvent add)
            {
                notifications.Controls.Clear();
                notifications.Controls.Add(new Label { Text = add.Group.Title, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
                foreach (var notification in add.Group.Notifications)
                    notifications.Controls.Add(NotificationBox(notification));
            }
            else if (studioEvent is RemoveStudioGroupNotificationEvent)
                notifications.Controls.Clear();
            else if (studioEvent is ShowStudioNotificationsViewEvent show)
                notifications.Visible = show.Show;
        }

        /// <summary>
        /// Each box holds the title and every always-visible detail as labels.
        /// </summary>
        static Control NotificationBox(IStudioNotification notification)
        {
            var box = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, BorderStyle = BorderStyle.FixedSingle };
            box.Controls.Add(new Label { Text = notification.Title, AutoSize = true });
            foreach (var detail in notification.AlwaysVisibleDetails)
                box.Controls.Add(new Label { Text = detail, AutoSize = true });
            // The action button is added only when the notification marks it visible and has a
            // command; a click runs the command with a null parameter.
            if (notification.IsActionVisible && notification.Action != null)
                box.Controls.Add(NewButton(notification.Action.CommandText, () => notification.Action.Execute(null)));
            // The link button follows the same rule, using the link command.
            if (notification.IsLinkVisible && notification.LinkAction != null)
                box.Controls.Add(NewButton(notification.LinkAction.CommandText, () => notification.LinkAction.Execute(null)));
            return box;
        }
    }
}
