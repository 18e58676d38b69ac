/*
 * Builds the dialogs the plug-in shows before a quote or job is sent to the management
 * application. Each dialog is a two-column grid of labelled drop-down lists above OK and Cancel
 * buttons. On load the form asks Helpers.GetConnector for the service and fills the currency,
 * customer and project lists from the JSON it returns. A subclass adds its own lists through the
 * virtual Fill, which runs after the shared ones. With no connection the lists stay empty and the
 * form still opens. JobForm adds a field list and separate deadline date and time pickers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EvvaVo_Plug_in.WCF;
using Newtonsoft.Json;

namespace EvvaVo_Plug_in.Forms
{
    /// <summary>
    /// What QuoteForm and JobForm share: the target language, and the currency, customer and
    /// project lists, which come from the management application when the form opens.
    /// </summary>
    public class ConnectorForm : XtraForm
    {
        public ComboBox comboLanguages = NewCombo();
        public ComboBox comboCurrency = NewCombo();
        public ComboBox comboCustomer = NewCombo();
        public ComboBox comboProjects = NewCombo();
        /// <summary>
        /// Each AddField call adds a label and then a control, so with two columns every call fills
        /// exactly one row.
        /// </summary>
        protected readonly TableLayoutPanel Fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };

        public ConnectorForm(string title)
        {
            Text = title;
            Width = 420;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            AddField("Target language", comboLanguages);
            AddField("Currency", comboCurrency);
            AddField("Customer", comboCustomer);
            AddField("Project", comboProjects);
            // With right-to-left flow the first control added, Cancel, sits at the right edge, and
            // OK sits to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(Fields);
            Controls.Add(buttons);
            // Enter and Escape close the form through these buttons, whose DialogResult becomes
            // the form's result.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// DropDownList lets the user pick only one of the loaded items, with no free typing.
        /// </summary>
        protected static ComboBox NewCombo() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };

        protected void AddField(string caption, Control control)
        {
            Fields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            Fields.Controls.Add(control);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var manager = Helpers.GetConnector();
            // With no connection, no list is filled and the form shows empty choices.
            if (manager == null) return;
            Fill<TradosPluginCurrencyDomain>(comboCurrency, manager.GetCurrencies());
            Fill<TradosPluginCustomerDomain>(comboCustomer, manager.GetCustomers());
            Fill<TradosPluginProjectDomain>(comboProjects, manager.GetProjects());
            // Runs after the shared lists are filled, so a subclass adds to a form that already
            // holds them.
            Fill(manager);
        }

        /// <summary>Fills the lists a form adds.</summary>
        protected virtual void Fill(ITradosPluginResponder manager) { }

        /// <summary>
        /// A JSON body of null deserializes to null and becomes an empty list. Items are appended
        /// rather than replaced, and each one shows through its ToString, which is its Name.
        /// </summary>
        protected static void Fill<T>(ComboBox combo, string json) =>
            combo.Items.AddRange((JsonConvert.DeserializeObject<List<T>>(json) ?? new List<T>()).Cast<object>().ToArray());
    }

    /// <summary>The choices for a quote made from the selected project.</summary>
    public class QuoteForm : ConnectorForm
    {
        public QuoteForm() : base("New quote in EvvaVo") { }
    }

    /// <summary>The choices for jobs made from the selected project, with the deadline.</summary>
    public class JobForm : ConnectorForm
    {
        public ComboBox comboField = NewCombo();
        public DateTimePicker dateDeadline = new DateTimePicker { Format = DateTimePickerFormat.Short };
        /// <summary>
        /// Time-only picker with spin buttons, kept apart from the date picker.
        /// </summary>
        public DateTimePicker dateDeadlineTime = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };

        public JobForm() : base("New job in EvvaVo")
        {
            // These rows come after the four shared rows, because the base constructor has already
            // added those.
            AddField("Field", comboField);
            AddField("Deadline", dateDeadline);
            AddField("Deadline time", dateDeadlineTime);
        }

        protected override void Fill(ITradosPluginResponder manager) => Fill<TradosPluginFieldDomain>(comboField, manager.GetFields());
    }
}
