/*
 * Shows the management application's jobs one page at a time, with buttons that step between
 * pages, and on OK exposes the id of the selected job. The connection is taken when the form
 * loads, and page 0 is shown then. Each page change clears the list and refills it from the JSON
 * that GetJobs returns for that page number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EvvaVo_Plug_in.WCF;
using Newtonsoft.Json;

namespace EvvaVo_Plug_in.Forms
{
    /// <summary>
    /// The management application's jobs, a page at a time; OK gives the chosen job's id.
    /// </summary>
    public class JobList : XtraForm
    {
        readonly ListBox jobs = new ListBox { Dock = DockStyle.Fill };
        ITradosPluginResponder manager;
        int page;

        public JobList()
        {
            Text = "Link with a job";
            Width = 420;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var next = new Button { Text = "Next page" };
            var previous = new Button { Text = "Previous page" };
            next.Click += (s, e) => ShowPage(page + 1);
            // Previous stops at page 0: clicking it there reloads page 0.
            previous.Click += (s, e) => ShowPage(Math.Max(0, page - 1));
            buttons.Controls.AddRange(new Control[] { cancel, ok, next, previous });
            Controls.Add(jobs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Gives Guid.Empty when nothing is selected or the selection is not a job.
        /// </summary>
        public Guid SelectedId => (jobs.SelectedItem as TradosPluginJobDomain)?.Id ?? Guid.Empty;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            manager = Helpers.GetConnector();
            // With no connection, no page is loaded and the list stays empty.
            if (manager != null) ShowPage(0);
        }

        void ShowPage(int number)
        {
            // The page number is stored first, so the next click counts on from it.
            page = number;
            jobs.Items.Clear();
            // A JSON body of null becomes an empty list, which leaves the list cleared.
            foreach (var job in JsonConvert.DeserializeObject<List<TradosPluginJobDomain>>(manager.GetJobs(page)) ?? new List<TradosPluginJobDomain>())
                jobs.Items.Add(job);
        }
    }
}
