// Stand-in for Trados Studio's API (see README): what a plug-in declares and derives from. Studio
// itself is not rebuilt; the stand-in application (Application.cs) reads these to show them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;

namespace Sdl.Desktop.IntegrationApi
{
    public interface IViewContext { }

    /// <summary>Run once when the application starts, for each class marked [ApplicationInitializer].</summary>
    public interface IApplicationInitializer
    {
        void Execute();
    }

    public abstract class AbstractAction
    {
        protected abstract void Execute();

        /// <summary>What Studio does when the action's button is pressed.</summary>
        public void Run() => Execute();
    }

    public abstract class AbstractViewControllerAction<T> : AbstractAction where T : AbstractViewController { }

    /// <summary>A view: its content and explorer bar are made once, when first asked for.</summary>
    public abstract class AbstractViewController
    {
        Control content;
        Control explorerBar;

        protected abstract Control GetContentControl();

        protected virtual Control GetExplorerBarControl() => null;

        protected virtual void Initialize(IViewContext context) { }

        public Control ContentControl => content ?? (content = GetContentControl());
        public Control ExplorerBarControl => explorerBar ?? (explorerBar = GetExplorerBarControl());

        internal void RunInitialize() => Initialize(null);

        /// <summary>Makes the content if needed and brings the view to the front.</summary>
        public void Activate()
        {
            var control = ContentControl;
            ApplicationHost<TranslationStudioAutomation.IntegrationApi.Internal.SdlTradosStudioApplication>.Application.OnViewActivated(this);
        }
    }

    /// <summary>A part of a view; its content is asked for each time the part is shown.</summary>
    public abstract class AbstractViewPartController
    {
        protected abstract Control GetContentControl();

        protected abstract void Initialize();

        public Control ContentControl => GetContentControl();

        internal void RunInitialize() => Initialize();
    }

    public abstract class AbstractRibbonGroup { }
}

namespace Sdl.Desktop.IntegrationApi.Extensions
{
    public enum DisplayType { Default, Large }

    public enum DockType { Bottom }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationInitializerAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewAttribute : Attribute
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Type LocationByType { get; set; }
        public string Icon { get; set; }
        public bool IsSeparator { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewPartAttribute : Attribute
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
    }

    /// <summary>Where a view part docks, in the view of the LocationByType controller.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewPartLayoutAttribute : Attribute
    {
        public DockType Dock { get; set; }
        public Type LocationByType { get; set; }
    }

    /// <summary>An action of the view whose controller is contextByType.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionAttribute : Attribute
    {
        public ActionAttribute(string id, Type contextByType = null)
        {
            Id = id;
        }

        public string Id { get; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Description { get; set; }
    }

    /// <summary>Places an action in a ribbon group or menu, ordered by ZIndex.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ActionLayoutAttribute : Attribute
    {
        public ActionLayoutAttribute(Type locationByType, int zIndex = 0, DisplayType displayType = DisplayType.Default, string name = "", bool isSeparator = false)
        {
            LocationByType = locationByType;
            ZIndex = zIndex;
        }

        public Type LocationByType { get; }
        public int ZIndex { get; set; }
        public DisplayType DisplayType { get; set; }
        public bool IsSeparator { get; set; }
    }

    /// <summary>A ribbon group, shown with the view of ContextByType.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RibbonGroupAttribute : Attribute
    {
        public RibbonGroupAttribute(string id, Type contextByType = null) { }

        public string Name { get; set; }
    }
}

namespace Sdl.Desktop.IntegrationApi.Interfaces
{
    public interface IStudioNotificationCommand : ICommand
    {
        string CommandText { get; set; }
        string CommandToolTip { get; set; }
        Image CommandIcon { get; set; }
    }

    public interface IStudioNotification
    {
        Guid Id { get; }
        string Title { get; }
        List<string> AlwaysVisibleDetails { get; }
        List<string> OtherDetails { get; }
        IStudioNotificationCommand Action { get; }
        bool IsActionVisible { get; }
        IStudioNotificationCommand LinkAction { get; }
        bool IsLinkVisible { get; }
        bool IsExpanderVisible { get; }
    }

    public interface IStudioGroupNotification
    {
        string Key { get; }
        string Title { get; }
        IStudioNotificationCommand Action { get; }
        bool IsActionVisible { get; }
        ObservableCollection<IStudioNotification> Notifications { get; }
    }

    public interface IStudioEventAggregator
    {
        void Publish<TEvent>(TEvent studioEvent);
    }
}

namespace Sdl.Desktop.IntegrationApi.Notifications.Events
{
    using Sdl.Desktop.IntegrationApi.Interfaces;

    public class AddStudioGroupNotificationEvent
    {
        public AddStudioGroupNotificationEvent(IStudioGroupNotification group) { Group = group; }

        public IStudioGroupNotification Group { get; }
    }

    public class RemoveStudioGroupNotificationEvent
    {
        public RemoveStudioGroupNotificationEvent(string key) { Key = key; }

        public string Key { get; }
    }

    public class ShowStudioNotificationsViewEvent
    {
        public ShowStudioNotificationsViewEvent(bool show, bool setFocus)
        {
            Show = show;
        }

        public bool Show { get; }
    }
}

namespace Sdl.TranslationStudioAutomation.IntegrationApi.Presentation.DefaultLocations
{
    public static class TranslationStudioDefaultViews
    {
        public class TradosStudioViewsLocation { }
    }

    public static class TranslationStudioDefaultContextMenus
    {
        public class ProjectsContextMenuLocation { }
    }
}
