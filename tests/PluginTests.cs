/*
 * Runs the plug-in inside the Studio application the tests provide and checks what it does there.
 * Management loads the plug-in and activates its ManagementController. It puts the controller's
 * view into one shared window and hands that view's navigation frame to MainView, so later page
 * changes and Shown read from it. The tests cover start-up, the ribbon actions, new-project
 * notifications that open an invoice with imported lines, the create-invoice action on selected
 * projects, and the time tracker. Events published while a project is created are captured in a
 * list so its notifications can be run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraReports.Extensions;
using EltaRix;
using EltaRix.Model.Doc;
using EltaRix.Model.Other;
using EltaRix.Model.Spr;
using EltaRix.ViewPart;
using EltaRix.Views;
using EvvaVo_Plug_in;
using EvvaVo_Plug_in.ViewControllers;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;
using Sdl.Desktop.IntegrationApi.Interfaces;
using Sdl.Desktop.IntegrationApi.Notifications.Events;
using Sdl.ProjectAutomation.FileBased;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using Xunit;
using static Tests.ViewHost;

namespace Tests
{
    /// <summary>The plug-in as the Studio stand-in loads and runs it.</summary>
    [Collection("Database")]
    public class PluginTests
    {
        /// <summary>
        /// One window serves all tests, so the view is added and shown only once.
        /// </summary>
        static readonly Form window = new Form { Width = 1200, Height = 800 };

        /// <summary>The plug-in loaded, its management view shown in a window and in charge of MainView's navigation.</summary>
        static ManagementController Management()
        {
            SdlTradosStudio.Application.LoadPlugin(typeof(ManagementController).Assembly);
            var management = SdlTradosStudio.Application.GetController<ManagementController>();
            management.Activate();
            // Management runs at the start of each test; the parent check keeps the view from
            // being added to the window again.
            if (management.viewContent.Parent != window)
            {
                window.Controls.Add(management.viewContent);
                window.Show();
            }
            MainView.Navigator = management.viewContent.navigationFrame1;
            return management;
        }

        /// <summary>
        /// A page's first control is the view it shows.
        /// </summary>
        static T Shown<T>() where T : Control => (T)MainView.Navigator.SelectedPage.Controls[0];

        [Fact]
        public void StartOpensTheDatabaseRegistersTheReportStorageAndOpensTheService()
        {
            Management();
            Assert.IsType<ReportStorage>(ReportStorageExtension.Registered);
            // Quote v1 is served from the database, so its data must not be empty.
            Assert.NotEmpty(ReportStorageExtension.Registered.GetData("Quote v1"));
            Assert.Equal(System.ServiceModel.CommunicationState.Opened, PluginInitializer.ServiceHost.State);
        }

        [Fact]
        public void EachRibbonActionOpensItsPage()
        {
            Management();
            // Actions are found by a layout attribute that places them in a ribbon group. The
            // count of 16 fails if one is added or lost.
            var actions = typeof(ManagementController).Assembly.GetTypes()
                .Where(t => t.GetCustomAttributes<ActionLayoutAttribute>().Any(l => typeof(AbstractRibbonGroup).IsAssignableFrom(l.LocationByType))).ToList();
            Assert.Equal(16, actions.Count);
            foreach (var action in actions)
            {
                // Each action starts from Charts, so a page change proves it opened its own page.
                // Only OpenChartsAction may stay on Charts.
                MainView.GoToPage("Charts");
                ((AbstractAction)Activator.CreateInstance(action)).Run();
                var page = MainView.Navigator.SelectedPage;
                Assert.True(action == typeof(EvvaVo_Plug_in.Actions.OpenChartsAction) || page.ControlName != "Charts", action.Name);
                // Every page's name is "page" followed by its control name.
                Assert.Equal("page" + page.ControlName, page.Name);
            }
            // Run through the application rather than created directly, the action must also show
            // the units list.
            SdlTradosStudio.Application.ExecuteAction<EvvaVo_Plug_in.Actions.OpenUnitsAction>();
            Assert.IsType<UnitList>(Shown<Control>());
        }

        [Fact]
        public void NewProjectIsStoredAndItsNotificationOpensAnInvoiceWithItsLines()
        {
            Management();
            Guid customerId;
            using (var uow = new UnitOfWork())
            {
                var customer = new Customer(uow) { Name = "Notified" };
                customer.CustomerDefaultRateCollection.Add(new CustomerDefaultRate(uow)
                {
                    WorkType = uow.Query<Service>().First(x => x.Name == "Translation"),
                    Unit = uow.Query<Unit>().First(x => x.Name == "Words"),
                    Currency = uow.Query<Currency>().First(x => x.Name == "USD"),
                    RateValue = 0.10m
                });
                uow.CommitChanges();
                customerId = customer.Id;
            }
            var events = new List<object>();
            // Only events published while the project is created are collected.
            SdlTradosStudio.Application.Events.Published += events.Add;
            // The sync runs at most once a minute; this test's project must not wait for the next one.
            typeof(ManagementController).GetField("LastSyncTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
            string file = StudioProjects.Create("Notified", StudioProjects.Report, "de-DE");
            // The handler is removed so later tests don't add to this list.
            SdlTradosStudio.Application.Events.Published -= events.Add;

            using (var session = new Session())
                Assert.Single(session.Query<TradosProjectDb>(), x => x.FilePath == file);
            // The notification to run is the last group's one that carries the project's name in
            // its details.
            var notification = events.OfType<AddStudioGroupNotificationEvent>().Last().Group.Notifications.Single(x => x.AlwaysVisibleDetails.Contains("Notified"));
            Assert.Contains(events, x => x is ShowStudioNotificationsViewEvent);

            // Running the notification opens an invoice editor holding the project.
            notification.Action.Execute(null);
            var editor = Shown<InvoiceEdit>();
            Assert.Equal(file, editor.BaseTradosProjects.Single().FilePath);
            var invoice = (Invoice)Header(editor).Current;
            // The customer is loaded into the editor's session before the import.
            invoice.Customer = invoice.Session.GetObjectByKey<Customer>(customerId);
            Click(editor, "Import from Studio");
            // The import gives one line per match category, eight as in counts mode.
            Assert.Equal(8, invoice.InvoiceDetailCollection.Count);
            Assert.All(invoice.InvoiceDetailCollection, x => Assert.Equal("Notified", x.TradosProjectName));
            // The lines take the customer's rates, and their amounts follow.
            var noMatch = invoice.InvoiceDetailCollection.Single(x => x.FuzzyType.Name == "No match");
            Assert.Equal(0.10m, noMatch.Rate);
            // 100 new words at the customer's rate of 0.10 give 10.
            Assert.Equal(10m, noMatch.Amount);

            // A notification whose project is gone from the database opens nothing.
            using (var uow = new UnitOfWork())
            {
                uow.Delete(uow.Query<TradosProjectDb>().Single(x => x.FilePath == file));
                uow.CommitChanges();
            }
            // After the delete, both the action and the link run, and the shown editor must stay
            // the same object.
            notification.Action.Execute(null);
            notification.LinkAction.Execute(null);
            Assert.Same(editor, Shown<InvoiceEdit>());
        }

        [Fact]
        public void CreateInvoiceActionOpensTheEditorForTheSelectedProjects()
        {
            Management();
            var projects = SdlTradosStudio.Application.GetController<ProjectsController>();
            string file = StudioProjects.Create("Selected", StudioProjects.Report, "de-DE");
            Guid customerId;
            using (var session = new Session())
            {
                // The sync may already have stored the project; otherwise it is stored here.
                var stored = session.Query<TradosProjectDb>().FirstOrDefault(x => x.FilePath == file) ?? EltaRix.HelpersUI.TradosProjects.Store(session, new FileBasedProject(file));
                stored.Customer = new Customer(session) { Name = "Selector" };
                stored.Customer.Save();
                stored.Save();
                customerId = stored.Customer.Id;
            }

            projects.SelectedProjects = new FileBasedProject[0];
            // An empty selection raises an Error dialog instead of opening an editor.
            Assert.Equal("Error", Answer(DialogResult.OK, () => SdlTradosStudio.Application.ExecuteAction<CreateInvoiceInAction>()));

            // Starting from the invoice list means the editor shown afterwards is one the action
            // opened.
            MainView.GoToPage("InvoiceList");
            projects.SelectedProjects = projects.GetAllProjects().Where(x => x.FilePath == file).ToList();
            SdlTradosStudio.Application.ExecuteAction<CreateInvoiceInAction>();
            var editor = Shown<InvoiceEdit>();
            Assert.Equal(file, editor.BaseTradosProjects.Single().FilePath);
            // The invoice takes the customer linked to the stored project.
            Assert.Equal(customerId, ((Invoice)Header(editor).Current).Customer.Id);
        }

        [Fact]
        public void TimeTrackerWritesAnEntryIntoTheProjectsTotal()
        {
            Management();
            string file = StudioProjects.Create("Tracked", StudioProjects.Report, "de-DE");
            // Opening the project in the editor gives the tracker a project to time.
            SdlTradosStudio.Application.GetController<EditorController>().Open(new FileBasedProject(file));
            var tracker = (TimeTrackerViewPart)SdlTradosStudio.Application.GetController<TimeTrackerViewPartController>().ContentControl;
            // Stopping straight away must still write one finished entry.
            tracker.Start();
            tracker.Stop();

            using (var session = new Session())
            {
                var project = session.Query<TradosProjectDb>().Single(x => x.FilePath == file);
                var entry = project.TradosProjectDbTimeCollection.Single();
                Assert.NotNull(entry.DateEnd);
                // Duration is the entry's span rounded to whole minutes, and the project's total
                // is that single entry.
                Assert.Equal((int)Math.Round((entry.DateEnd.Value - entry.DateStart).TotalMinutes), entry.Duration);
                Assert.Equal("Translation", entry.ServiceType.Name);
                Assert.Equal(entry.Duration, project.TotalTime);
            }
        }
    }
}
