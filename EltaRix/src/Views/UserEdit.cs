/*
 * Edits the single user record that holds the profile, invoice numbering, defaults, timer settings
 * and logo, and offers a button that wipes the stored data. The field names go to the base edit
 * page. Its two template fields take their choices from TemplateList.Names: invoice templates for
 * SetInvoiceVariant and quote templates for QuoteTemplate. The logo is kept on the record as raw
 * bytes and decoded into the preview on each load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using EltaRix.HelpersUI;
using EltaRix.Model;

namespace EltaRix.Views
{
    /// <summary>
    /// Settings: the user's profile, numbering, defaults and timer, the logo, and clearing all data.
    /// </summary>
    public class UserEdit : EditPage<User>
    {
        readonly PictureBox logo = new PictureBox { Dock = DockStyle.Top, Height = 80, SizeMode = PictureBoxSizeMode.Zoom };

        public UserEdit() : base("Settings", null,
            new[] { "FirstName", "LastName", "CompanyName", "Address", "VAT", "TaxId", "Email", "Phone", "Skype", "Web", "WebProz", "WebLinkedIn",
                "WebFacebook", "WebTwitter", "NumberingSystemInvoices", "InvoiceNumberFormat", "InvoiceNumberResetEachYear", "InvoiceNumberResetEachMonth",
                "InvoiceNumberResetDate", "Currency", "DefaultTax1", "DefaultTax2", "DefaultFuzzyTypeSet", "DefaultServiceType", "DefaultUnit",
                "SetInvoiceAccent", "SetInvoiceVariant", "QuoteTemplate", "PaymentMethod", "InvoiceSetSubscription", "TimerAutoLaunch",
                "StopTimerInactivityMinutes" },
            new Dictionary<string, Func<Session, IEnumerable<string>>>
            {
                ["SetInvoiceVariant"] = s => TemplateList.Names(s, EntityType.Invoice),
                ["QuoteTemplate"] = s => TemplateList.Names(s, EntityType.Quote)
            })
        {
            AutoScroll = true;
            AddContent(logo);
            AddButton("Logo...", ChooseLogo);
            AddButton("Clear all data", ClearData);
        }

        /// <summary>
        /// Uses the first user found, so every visit edits the same record; a new User is created
        /// in Uow only when none is stored.
        /// </summary>
        protected override User CreateRecord() => Uow.Query<User>().FirstOrDefault() ?? new User(Uow);

        protected override void LoadData()
        {
            base.LoadData();
            // A null LogoEmbed clears the preview; otherwise the stored bytes are decoded into an
            // image.
            logo.Image = Record.LogoEmbed == null ? null : Image.FromStream(new MemoryStream(Record.LogoEmbed));
        }

        void ChooseLogo()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif" })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                // The preview is loaded from the file, while the record keeps the file's raw
                // bytes, which LoadData decodes on the next load.
                logo.Image = Image.FromFile(dialog.FileName);
                Record.LogoEmbed = File.ReadAllBytes(dialog.FileName);
            }
        }

        void ClearData()
        {
            // Clearing runs only on an explicit Yes; No or closing the box leaves the data
            // untouched.
            if (XtraMessageBox.Show("All customers, documents, rates and reference data will be deleted. Continue?", "Clear all data",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            Helpers.ClearUserData();
            // Reloads so the page shows the state of the data after clearing.
            RefreshView();
        }
    }
}
