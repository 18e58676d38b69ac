using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using EltaRix.Interface;

namespace EltaRix.Views
{
    /// <summary>
    /// What every page MainView opens shares: a title with buttons at the top, one UnitOfWork, and
    /// CurrentId and Clone as MainView sets them from the page Tag.
    /// </summary>
    public class PageBase : XtraUserControl, IPageSupportRefresh
    {
        protected readonly FlowLayoutPanel ButtonBar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };

        public PageBase(string title)
        {
            ButtonBar.Controls.Add(new Label { Text = title, AutoSize = true, Font = new Font(Font.FontFamily, 12, FontStyle.Bold), Margin = new Padding(3, 6, 20, 3) });
            AddContent(ButtonBar);
        }

        public Guid CurrentId { get; set; }
        public bool Clone { get; set; }
        protected UnitOfWork Uow { get; private set; }

        /// <summary>Reads the data again in a new unit of work, so the page shows what other pages saved.</summary>
        public virtual void RefreshView()
        {
            Uow = new UnitOfWork();
            LoadData();
        }

        protected virtual void LoadData() { }

        /// <summary>Docks the control below those added before it.</summary>
        protected void AddContent(Control control)
        {
            Controls.Add(control);
            control.BringToFront();
        }

        protected Button AddButton(string text, Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            ButtonBar.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Refuses objects whose [Required] members are empty, with a message, else commits the
        /// unit of work. A failure is logged and shown.
        /// </summary>
        protected bool Save(IEnumerable toValidate)
        {
            foreach (var obj in toValidate)
            {
                var results = new List<ValidationResult>();
                if (!Validator.TryValidateObject(obj, new ValidationContext(obj), results, true))
                {
                    XtraMessageBox.Show(results[0].ErrorMessage, "Not saved", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            try
            {
                Uow.CommitChanges();
                return true;
            }
            catch (Exception ex)
            {
                Initializer.LogException(ex);
                XtraMessageBox.Show("Saving failed: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>Opens a page as the plug-in opens InvoiceEdit: a new NavigationPage named "page" plus
        /// the control name, with the Tag MainView reads.</summary>
        protected static void OpenPage(string controlName, object tag)
        {
            var page = new NavigationPage { Name = "page" + controlName, ControlName = controlName, Tag = tag };
            MainView.Navigator.Pages.Add(page);
            MainView.Navigator.SelectedPage = page;
        }
    }
}
