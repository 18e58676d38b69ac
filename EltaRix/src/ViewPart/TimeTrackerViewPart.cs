/*
 * Times work on the Studio project of the open document: each start creates a TradosProjectDbTime
 * with a start date and each stop fills in its end, committing both at once.
 * DetermineDocumentOnViewPartOpening must run first, as it creates the unit of work and binds the
 * project that Start needs. A one-second timer refreshes the elapsed time and checks for
 * inactivity, which PreFilterMessage tracks.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using EltaRix.HelpersUI;
using EltaRix.Model;
using EltaRix.Model.Other;
using EltaRix.Model.Spr;
using EltaRix.Views;
using Sdl.TranslationStudioAutomation.IntegrationApi;

namespace EltaRix.ViewPart
{
    /// <summary>
    /// The editor's time tracker: the time spent on the open document's project, per service and
    /// language pair, kept as TradosProjectDbTime entries. It starts by itself when the user's
    /// TimerAutoLaunch is set and stops after StopTimerInactivityMinutes without keyboard or mouse.
    /// </summary>
    public class TimeTrackerViewPart : XtraUserControl, IMessageFilter
    {
        readonly Label title = new Label { AutoSize = true, Margin = new Padding(3, 8, 12, 3) };
        readonly ComboBox services = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        readonly ComboBox pairs = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        readonly Label elapsed = new Label { AutoSize = true, Margin = new Padding(12, 8, 3, 3) };
        readonly Button start = new Button { Text = "Start", AutoSize = true };
        readonly Button stop = new Button { Text = "Stop", AutoSize = true, Enabled = false };
        readonly RecordGrid entries = new RecordGrid(typeof(TradosProjectDbTime), new[] { "DateStart", "DateEnd", "Duration", "ServiceType", "LanguagePair" }, false);
        /// <summary>
        /// Runs only while an entry is running, so Tick can rely on running being set.
        /// </summary>
        readonly Timer clock = new Timer { Interval = 1000 };
        UnitOfWork uow;
        User user;
        TradosProjectDb project;
        TradosProjectDbTime running;
        DateTime lastActivity;

        public TimeTrackerViewPart()
        {
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            bar.Controls.AddRange(new Control[] { title, services, pairs, start, stop, elapsed });
            Controls.Add(entries);
            Controls.Add(bar);
            services.DisplayMember = pairs.DisplayMember = "Name";
            start.Click += (s, e) => Start();
            stop.Click += (s, e) => Stop();
            clock.Tick += (s, e) => Tick();
            // Registers the control as an application-wide filter, so PreFilterMessage sees input
            // sent to any window of this thread.
            Application.AddMessageFilter(this);
        }

        /// <summary>Binds the tracker to the document's project, storing the project if the
        /// database doesn't hold it yet.</summary>
        public void DetermineDocumentOnViewPartOpening(Document document)
        {
            // A document of the same project keeps the running entry; another project stops it
            // first, while uow is still the one holding it, since uow is replaced just below.
            if (running != null && running.Project.FilePath == document.Project.FilePath) return;
            if (running != null) Stop();
            uow = new UnitOfWork();
            user = uow.Query<User>().FirstOrDefault();
            // Projects are matched by file path; an unknown one is stored, and the commit writes
            // it.
            project = uow.Query<TradosProjectDb>().FirstOrDefault(x => x.FilePath == document.Project.FilePath)
                ?? TradosProjects.Store(uow, document.Project);
            uow.CommitChanges();
            title.Text = project.Name;
            services.Items.Clear();
            services.Items.AddRange(uow.Query<Service>().Cast<object>().ToArray());
            services.SelectedItem = user?.DefaultServiceType;
            var info = document.Project.GetProjectInfo();
            pairs.Items.Clear();
            pairs.Items.AddRange(uow.Query<LanguageCombination>().Cast<object>().ToArray());
            // The first stored pair whose source is the project's source and whose target is any
            // of its targets; for en-US into de-DE and fr-FR either pair may win, by query order,
            // and none matching leaves no selection.
            pairs.SelectedItem = pairs.Items.Cast<LanguageCombination>().FirstOrDefault(x => x.LanguageSource?.Iso == info.SourceLanguage.IsoAbbreviation
                && info.TargetLanguages.Any(t => t.IsoAbbreviation == x.LanguageTarget?.Iso));
            ShowEntries();
            if (user != null && user.TimerAutoLaunch) Start();
        }

        public void Start()
        {
            // A second Start while one runs, or a Start before any project is bound, does nothing.
            if (project == null || running != null) return;
            running = new TradosProjectDbTime(uow)
            {
                Project = project,
                ServiceType = services.SelectedItem as Service,
                LanguagePair = pairs.SelectedItem as LanguageCombination,
                DateStart = DateTime.Now
            };
            // Committed at once, so the entry is stored with its start and no end until Stop.
            uow.CommitChanges();
            // Resetting activity here keeps an old timestamp from stopping the new run on its
            // first tick.
            lastActivity = DateTime.Now;
            clock.Start();
            start.Enabled = false;
            stop.Enabled = true;
            ShowEntries();
        }

        /// <summary>Ends the running entry; its duration goes into the project's total.</summary>
        public void Stop()
        {
            if (running == null) return;
            running.DateEnd = DateTime.Now;
            uow.CommitChanges();
            running = null;
            clock.Stop();
            start.Enabled = true;
            stop.Enabled = false;
            elapsed.Text = "";
            ShowEntries();
        }

        void Tick()
        {
            elapsed.Text = (DateTime.Now - running.DateStart).ToString(@"hh\:mm\:ss");
            // A limit of 0 turns this off; with 10, the first tick after ten idle minutes stops
            // the entry, its end being the stop time, not the last activity.
            if (user != null && user.StopTimerInactivityMinutes > 0 && (DateTime.Now - lastActivity).TotalMinutes >= user.StopTimerInactivityMinutes)
                Stop();
        }

        /// <summary>
        /// Newest first; rebound after every start, stop and project change.
        /// </summary>
        void ShowEntries() => entries.Bind(uow, project.TradosProjectDbTimeCollection.OrderByDescending(x => x.DateStart).ToList());

        /// <summary>Keys and mouse clicks anywhere in the program count as activity.</summary>
        public bool PreFilterMessage(ref Message m)
        {
            const int WM_KEYDOWN = 0x0100, WM_LBUTTONDOWN = 0x0201, WM_MOUSEWHEEL = 0x020A;
            // Only key presses, left clicks and wheel turns count; moving the mouse does not.
            if (m.Msg == WM_KEYDOWN || m.Msg == WM_LBUTTONDOWN || m.Msg == WM_MOUSEWHEEL) lastActivity = DateTime.Now;
            // Returning false lets every message go on to its control.
            return false;
        }
    }
}
