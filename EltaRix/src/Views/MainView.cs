/*
 * Hosts the application's main screen: a toolbar whose buttons each call GoToPage with a control
 * name, and a NavigationFrame that holds one page per screen. GoToPage finds or adds a page named
 * "page" plus the control name and selects it; the frame then asks navigationFrame1_QueryControl
 * to build the control for that page's ControlName. Selecting a page runs
 * navigationFrame1_SelectedPageChanged, which drops the page being left unless it is a list
 * screen, hands the new page's Tag to its controls and asks them to refresh. The static Navigator
 * is shared state, so a MainView must be constructed before GoToPage is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraBars.Navigation;
using EltaRix.HelpersUI;
using EltaRix.Interface;
using EltaRix.NonPersistent;





namespace EltaRix.Views
{
    public partial class MainView : XtraUserControl
    {
        /// <summary>
        /// Static so GoToPage can be called without a MainView reference; it points at the frame of
        /// the most recently constructed MainView and stays null until one is built.
        /// </summary>
        public static NavigationFrame Navigator;

        public MainView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which is what creates navigationFrame1.
            Navigator = navigationFrame1;
            // Sets the skin on the default look-and-feel, so it affects every control that uses
            // the default, not only this view.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinSvgPalette.Bezier.OfficeColorful);






        }

        /// <summary>
        /// Example: "InvoiceList" gives "pageInvoiceList", which matches the page added in the
        /// designer, so that page is reused. For a name with no page yet, a new page is added with
        /// only ControlName set, and its control comes from navigationFrame1_QueryControl.
        /// </summary>
        public static void GoToPage(string controlName)
        {
            var pageName = "page" + controlName;
            var page = Navigator.Pages.FirstOrDefault(x => x.Name == pageName);
            if (page == null)
            {
                page = new DevExpress.XtraBars.Navigation.NavigationPage();
                page.Name = pageName;
                page.ControlName = controlName;
                Navigator.Pages.Add(page);

            }
            // Selecting a page, new or existing, raises SelectedPageChanged, which sets up and
            // refreshes the page's controls.
            Navigator.SelectedPage = page;

        }


        /// <summary>
        /// Builds the control for a page from its ControlName. A name with no case here leaves
        /// e.Control unset, so adding a screen needs a case here as well as a GoToPage call.
        /// </summary>
        private void navigationFrame1_QueryControl(object sender, QueryControlEventArgs e)
        {
            switch (e.ControlName)
            {
                case "InvoiceList":
                    e.Control = new InvoiceList();
                    break;
                case "InvoiceEdit":
                    e.Control = new InvoiceEdit();
                    break;
                case "QuoteList":
                    e.Control = new QuoteList();
                    break;

                case "QuoteEdit":
                    e.Control = new QuoteEdit();
                    break;
                case "UnitList":
                    e.Control = new UnitList();
                    break;

                case "TaxList":
                    e.Control = new TaxList();
                    break;

                case "CurrencyList":
                    e.Control = new CurrencyList();
                    break;

                case "FuzzyTypeList":
                    e.Control = new FuzzyTypeList();
                    break;

                case "FuzzyTypeKitList":
                    e.Control = new FuzzyTypeKitList();
                    break;

                case "FuzzyTypeKitEdit":
                    e.Control = new FuzzyTypeKitEdit();
                    break;

                case "DefaultPriceList":
                    e.Control = new DefaultPriceList();
                    break;

                case "LanguageList":
                    e.Control = new LanguageList();
                    break;

                case "LanguagePairList":
                    e.Control = new LanguagePairList();
                    break;

                case "ServiceList":
                    e.Control = new ServiceList();
                    break;

                case "SpecializationList":
                    e.Control = new SpecializationList();
                    break;

                case "CustomerList":
                    e.Control = new CustomerList();
                    break;
                case "CustomerEdit":
                    e.Control = new CustomerEdit();
                    break;

                case "UserEdit":
                    e.Control = new UserEdit();
                    break;
                case "TemplateList":
                    e.Control = new TemplateList();
                    break;

                case "Charts":
                    e.Control = new Charts();
                    break;

            }

        }



        private void navigationFrame1_SelectedPageChanged(object sender, SelectedPageChangedEventArgs e)
        {
            // On leaving a page, list pages (ControlName containing "List") are kept for reuse,
            // while any other page, such as an edit screen, Charts or UserEdit, is disposed and
            // removed, so the next GoToPage for it builds a fresh page and control.
            if (e.OldPage != null && e.OldPage is NavigationPage)
            {
                var old = e.OldPage as NavigationPage;
                if (old.ControlName.IsNullOrWhiteSpace() || !old.ControlName.Contains("List"))
                {
                    old.Dispose();
                    navigationFrame1.Pages.Remove(old);
                }
            }

            if (e.Page is NavigationPage)
            {
                var page = (NavigationPage)e.Page;

                // Only controls implementing IPageSupportRefresh are touched; other controls on
                // the page are left alone.
                foreach (Control ctr in page.Controls)
                {

                    if (ctr is IPageSupportRefresh)
                    {
                        // The Tag chooses the setup: a Guid sets CurrentId; a KeyValuePair sets
                        // CurrentId from its Value and turns on Clone; a list of
                        // TradosProjectDomain goes to BaseTradosProjects, but only on InvoiceEdit
                        // or QuoteEdit. Any other Tag, including null, sets nothing, and
                        // RefreshView is called afterwards in every case.
                        if (page.Tag is Guid)
                        {
                            (ctr as IPageSupportRefresh).CurrentId = (Guid)page.Tag;
                        }
                        else if (page.Tag is KeyValuePair<string, Guid>)
                        {
                            (ctr as IPageSupportRefresh).CurrentId = ((KeyValuePair<string, Guid>)page.Tag).Value;
                            (ctr as IPageSupportRefresh).Clone = true;

                        }
                        else if(page.Tag is List<TradosProjectDomain>)
                        {
                            if (ctr is InvoiceEdit)
                                (ctr as InvoiceEdit).BaseTradosProjects = (List<TradosProjectDomain>)page.Tag;
                            else if (ctr is QuoteEdit)
                                (ctr as QuoteEdit).BaseTradosProjects = (List<TradosProjectDomain>)page.Tag;

                        }

                        (ctr as IPageSupportRefresh).RefreshView();
                      
                    }
                    

                }
            }
            
        }

        #region toolbar
        /// <summary>
        /// Each toolbar handler only passes a control name to GoToPage; that name must match a case
        /// in navigationFrame1_QueryControl.
        /// </summary>
        private void barButtonInvoices_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("InvoiceList");
        }
        private void barButtonQuotes_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("QuoteList");
        }
        private void barButtonCustomers_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("CustomerList");
        }

        private void barButtonUnits_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("UnitList");
        }

        private void barButtonFuzzy_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("FuzzyTypeList");
        }

        private void barButtonService_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("ServiceList");
        }

        private void barButtonFuzzyKit_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("FuzzyTypeKitList");
        }

        private void barButtonLang_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("LanguageList");
        }

        private void barButtonLangPair_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("LanguagePairList");
        }

        private void barButtonCurrency_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("CurrencyList");
        }

        private void barButtonPrice_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("DefaultPriceList");
        }

        private void barButtonTax_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("TaxList");
        }

        private void barButtonSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Settings opens UserEdit, which has no "List" in its name, so it is rebuilt on each
            // visit.
            GoToPage("UserEdit");
        }



        #endregion

        /// <summary>
        /// Wired to the Templates button, barLargeButtonItem1, rather than to a field with a
        /// matching name.
        /// </summary>
        private void barButtonTemplates_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("TemplateList");
        }

        private void barButtonSpecializations_ItemClick(object sender, ItemClickEventArgs e)
        {
            GoToPage("SpecializationList");
        }

        private void barButtonCharts_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Charts has no "List" in its name, so its page is discarded when left and rebuilt
            // when reopened.
            GoToPage("Charts");
        }
    }
}
