/*
 * Registers the plugin's main Studio view and turns project-list changes into notifications that
 * offer to open an invoice or a quote for each newly synced project. The constructor subscribes to
 * the projects controller's change event. That handler runs at most about once a minute, using a
 * static timestamp. It syncs the plugin database, builds one notification per new project with the
 * project Id stored as text, and publishes the shared group. Clicking a notification's action or
 * link reads the project again by that Id in a new session, sums its tracked durations, and
 * replaces any existing invoice or quote editor page in the main view. Only the invoice path then
 * removes the notification and republishes or removes the group.
 */
using EltaRix;
using EltaRix.HelpersUI;
using EltaRix.Model.Other;
using EltaRix.Model.Spr;
using EltaRix.NonPersistent;
using EltaRix.Views;
using DevExpress.XtraBars.Navigation;
using DevExpress.Xpo;
using DevExpress.XtraSplashScreen;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;
using Sdl.Desktop.IntegrationApi.Interfaces;
using Sdl.Desktop.IntegrationApi.Notifications.Events;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using Sdl.TranslationStudioAutomation.IntegrationApi.Presentation.DefaultLocations;
using EvvaVo_Plug_in.Other;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvvaVo_Plug_in.ViewControllers
{
    [ViewAttribute(Id = "EvvavoManagementView",
        Name = "EvvaVo TMS",
        Description = "Management tool",
        LocationByType = typeof(TranslationStudioDefaultViews.TradosStudioViewsLocation),
        Icon = "MainLogo",
        IsSeparator = true)]
    public class ManagementController : AbstractViewController
    {
        /// <summary>
        /// Created on first use by GetContentControl. The notification handlers call Activate while
        /// this is still null, then use it to reach navigationFrame1.
        /// </summary>
        public MainView viewContent;

        /// <summary>
        /// One group shared by every notification this controller creates; the handlers add to and
        /// remove from it and republish the same instance.
        /// </summary>
        private readonly EvvavoNotificationGroup _notificationGroup;

        /// <summary>
        /// Fetched from Studio on the first sync that reaches the publish step and reused after
        /// that, including by the invoice handler when it republishes or removes the group.
        /// </summary>
        private IStudioEventAggregator _eventAggregator;

        /// <summary>
        /// Static, so the one-minute throttle is shared by every instance of the controller;
        /// MinValue means no sync has been accepted yet.
        /// </summary>
        private static DateTime LastSyncTime = DateTime.MinValue;

        public ManagementController()
        {
            _notificationGroup = new EvvavoNotificationGroup("evvavo_notifications_group");
            _notificationGroup.Title = "EvvaVo plugin notifications";

            // If no projects controller is returned, nothing is subscribed and this controller
            // never produces notifications.
            ProjectsController projectsController = SdlTradosStudio.Application.GetController<ProjectsController>();

            if (projectsController != null)
                projectsController.ProjectsChanged += ProjectsController_ProjectsChanged;
        }

        private void ProjectsController_ProjectsChanged(object sender, EventArgs e)
        {
            // Changes that arrive within one minute of the last accepted one are dropped. For
            // example, if a change is accepted at T, one at T+40 s gives 0.67 minutes and returns,
            // while one at T+65 s gives 1.08 and is accepted. The timestamp is set before syncing,
            // so a failed sync still starts the one-minute wait.
            if (LastSyncTime == DateTime.MinValue || (DateTime.Now - LastSyncTime).TotalMinutes > 1)
                LastSyncTime = DateTime.Now;
            else
                return;

            try
            {
                var newProjects = HelpersUI.SyncProjects(new Session()); // First, the plugin database is updated, and result is stored for further notifications.

                // An empty sync result adds nothing to the group, but the group is still published
                // and the notifications view is still shown below.
                foreach(TradosProjectDb projectDb in newProjects)
                {
                    // Create a notification and its visual controls

                    EvvavoNotification notification = new EvvavoNotification(Guid.NewGuid());

                    notification.Title = "New project has been added";
                    notification.IsActionVisible = true;
                    notification.IsLinkVisible = true;

                    notification.AlwaysVisibleDetails.Add(projectDb.Name);
                    // The Id is stored as text in the first OtherDetails entry; both click
                    // handlers parse exactly this entry to look the project up again.
                    notification.OtherDetails.Add(projectDb.Id.ToString());

                    // Action button

                    var invoiceAction = new RelayCommand(() => { this.Notification_CreateInvoice(notification); });

                    invoiceAction.CommandText = "Create an invoice";
                    invoiceAction.CommandToolTip = "Allows to create a new invoice for a specified project";
                    invoiceAction.CommandIcon = PluginResources.Invoice;

                    // Each command's lambda captures its own notification, so a click tells the
                    // handler which entry to read and, for invoices, which entry to remove.
                    notification.Action = invoiceAction;

                    // Link button

                    var quoteAction = new RelayCommand(() => { this.Notification_CreateQuote(notification); });

                    quoteAction.CommandText = "Create a quote";
                    quoteAction.CommandToolTip = "Allows to create a new quote for a specified project";
                    quoteAction.CommandIcon = PluginResources.Quote;

                    notification.LinkAction = quoteAction;

                    // Notifications pile up across syncs in the same group, so earlier entries
                    // that were never clicked stay next to the new ones.
                    _notificationGroup.Notifications.Add(notification);
                }

                if (_eventAggregator == null)
                    _eventAggregator = SdlTradosStudio.Application.GetService<IStudioEventAggregator>();

                // The whole group is published on every accepted sync, followed by a request to
                // show the notifications view.
                var addNotificationEvent = new AddStudioGroupNotificationEvent(_notificationGroup);
                _eventAggregator.Publish(addNotificationEvent);

                var showNotificationEvent = new ShowStudioNotificationsViewEvent(true, true);
                _eventAggregator.Publish(showNotificationEvent);
            }
            catch (Exception ex)
            {
                // Any failure is logged, then only tries to close a wait form that may be open; a
                // second failure there is ignored.
                Initializer.LogException(ex);
                try
                {
                    SplashScreenManager.CloseDefaultWaitForm();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens a new invoice editor for the notification's project. The view is activated first
        /// so that viewContent exists before navigationFrame1 is used, and the Id is parsed before
        /// any database work, which then runs in its own session.
        /// </summary>
        private void Notification_CreateInvoice(EvvavoNotification notification)
        {
            Guid idProject;
            ManagementController viewController = SdlTradosStudio.Application.GetController<ManagementController>();

            if (viewController.viewContent == null)
                viewController.Activate();

            try
            {
                // An empty OtherDetails list throws on index 0, and a string that is not a Guid
                // fails to parse; either way the method returns without opening anything.
                if (!Guid.TryParse(notification.OtherDetails[0], out idProject))
                    return;
            }
            catch 
            {
                return;
            }

            using (Session session = new Session())
            {
                // A project deleted from the database since the notification opens nothing.
                TradosProjectDb projectDb = session.GetObjectByKey<TradosProjectDb>(idProject);
                if (projectDb == null) return;

                var tradosProject = new TradosProjectDomain()
                {
                    Id = projectDb.Id,
                    FilePath = projectDb.FilePath,
                    PONumber = projectDb.PONumber                    
                };

                // Time rows are merged per service type and language pair. For example, rows (A,
                // P, 30), (A, P, 45) and (B, P, 20) give two totals: 75 for A and 20 for B.
                foreach (var gr in projectDb.TradosProjectDbTimeCollection.GroupBy(x => new { x.ServiceType, x.LanguagePair }))
                {
                    tradosProject.TotalMins.Add(new TradosProjectDomainTime()
                    {
                        ServiceType = gr.Key.ServiceType,
                        LanguagePair = gr.Key.LanguagePair,
                        TotalMins = gr.Sum(x => x.Duration)
                    });
                }

                // Only one invoice editor page is kept: an existing page named pageInvoiceEdit is
                // disposed and removed before a new one is added.
                var inner = viewController.viewContent.navigationFrame1.Pages.FirstOrDefault(
                    x => x.Name == "pageInvoiceEdit"
                );

                if (inner != null)
                {
                    inner.Dispose();
                    viewController.viewContent.navigationFrame1.Pages.Remove(inner);                    
                }

                // InvoiceEdit page

                InvoiceEdit invEdit = new InvoiceEdit();

                // The project goes into the editor's Tag, the editor's BaseTradosProjects and the
                // page's Tag, each as its own one-item list.
                invEdit.Tag = new List<TradosProjectDomain>() { tradosProject };
                invEdit.BaseTradosProjects = new List<TradosProjectDomain>() { tradosProject };

                // The page is added through the static MainView.Navigator, while the lookup and
                // removal above go through viewContent.navigationFrame1.
                inner = MainView.Navigator.AddPage(invEdit);

                inner.Name = "pageInvoiceEdit";
                inner.ControlName = "InvoiceEdit";

                inner.Tag = new List<TradosProjectDomain>() { tradosProject };

                // Handling the invoice uses up the notification. The group is republished while
                // entries remain; otherwise it is removed by its key, which must match the key
                // given in the constructor.
                _notificationGroup.Notifications.Remove(notification);

                if (_notificationGroup.Notifications.Count > 0)
                {
                    var addNotificationEvent = new AddStudioGroupNotificationEvent(_notificationGroup);
                    _eventAggregator.Publish(addNotificationEvent);
                }
                else
                {
                    var removeNotificationEvent = new RemoveStudioGroupNotificationEvent("evvavo_notifications_group");
                    _eventAggregator.Publish(removeNotificationEvent);
                }

                // The new page is selected, then the view is activated and focused so the editor
                // is in front.
                MainView.Navigator.SelectedPage = inner;
                viewController.Activate();

                viewController.viewContent.Focus();
            }
        }

        /// <summary>
        /// Follows the same steps as the invoice handler but opens a quote editor page, and it
        /// leaves the notification in the group afterwards.
        /// </summary>
        private void Notification_CreateQuote(EvvavoNotification notification)
        {
            Guid idProject;
            ManagementController viewController = SdlTradosStudio.Application.GetController<ManagementController>();

            if (viewController.viewContent == null)
                viewController.Activate();

            try
            {
                if (!Guid.TryParse(notification.OtherDetails[0], out idProject))
                    return;
            }
            catch
            {
                return;
            }

            using (Session session = new Session())
            {
                TradosProjectDb projectDb = session.GetObjectByKey<TradosProjectDb>(idProject);
                if (projectDb == null) return;

                var tradosProject = new TradosProjectDomain()
                {
                    Id = projectDb.Id,
                    FilePath = projectDb.FilePath,
                    PONumber = projectDb.PONumber
                };

                foreach (var gr in projectDb.TradosProjectDbTimeCollection.GroupBy(x => new { x.ServiceType, x.LanguagePair }))
                {
                    tradosProject.TotalMins.Add(new TradosProjectDomainTime()
                    {
                        ServiceType = gr.Key.ServiceType,
                        LanguagePair = gr.Key.LanguagePair,
                        TotalMins = gr.Sum(x => x.Duration)
                    });
                }

                var inner = viewController.viewContent.navigationFrame1.Pages.FirstOrDefault(
                    x => x.Name == "pageQuoteEdit"
                );

                if (inner != null)
                {
                    inner.Dispose();
                    viewController.viewContent.navigationFrame1.Pages.Remove(inner);
                }

                // QuoteEdit page

                QuoteEdit quoEdit = new QuoteEdit();

                quoEdit.Tag = new List<TradosProjectDomain>() { tradosProject };
                quoEdit.BaseTradosProjects = new List<TradosProjectDomain>() { tradosProject };

                inner = MainView.Navigator.AddPage(quoEdit);

                inner.Name = "pageQuoteEdit";
                inner.ControlName = "QuoteEdit";

                inner.Tag = new List<TradosProjectDomain>() { tradosProject };

                MainView.Navigator.SelectedPage = inner;

                viewController.Activate();

                viewController.viewContent.Focus();
            }
        }

        // This method can create a "window" in trados
        protected override Control GetContentControl()
        {
            // The view is built once and cached, with bar1 hidden when it is created; the
            // notification handlers rely on this field being set after Activate.
            if (viewContent == null)
            {
                viewContent = new MainView();
                viewContent.bar1.Visible = false;
            }

            return viewContent;
        }

        // This method creates the control which shows in the upper-left menu in trados
        protected override Control GetExplorerBarControl()
        {
            // A new side view instance is returned on every call, unlike the cached main view.
            return new Views.Main.SideView();
        }

        protected override void Initialize(IViewContext context)
        {
        }
    }
}
