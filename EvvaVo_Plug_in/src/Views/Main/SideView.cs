/*
 * Builds a vertical, scrollable column of links, one per row of Pages, in the table's order.
 * Clicking a link asks MainView to show the page named in the second column of that row.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EltaRix.Views;

namespace EvvaVo_Plug_in.Views.Main
{
    /// <summary>
    /// The explorer bar of the management view: a link per management page.
    /// </summary>
    public class SideView : XtraUserControl
    {
        /// <summary>
        /// Each row holds a caption and the page name passed to MainView.GoToPage; adding a row
        /// adds a link.
        /// </summary>
        static readonly string[,] Pages =
        {
            { "Invoices", "InvoiceList" }, { "Quotes", "QuoteList" }, { "Customers", "CustomerList" }, { "Charts", "Charts" },
            { "Default prices", "DefaultPriceList" }, { "Service types", "ServiceList" }, { "Fuzzy types", "FuzzyTypeList" },
            { "Fuzzy schemes", "FuzzyTypeKitList" }, { "Taxes", "TaxList" }, { "Languages", "LanguageList" },
            { "Language pairs", "LanguagePairList" }, { "Specializations", "SpecializationList" }, { "Currencies", "CurrencyList" },
            { "Units", "UnitList" }, { "Printing templates", "TemplateList" }, { "Settings", "UserEdit" }
        };

        public SideView()
        {
            var links = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, BackColor = Color.White };
            for (int i = 0; i < Pages.GetLength(0); i++)
            {
                // Copied into a variable inside the loop, so each click handler captures its own
                // page name and not the shared counter i, which ends at the row count.
                string page = Pages[i, 1];
                var link = new LinkLabel { Text = Pages[i, 0], AutoSize = true, Margin = new Padding(8, 4, 8, 4) };
                link.LinkClicked += (s, e) => MainView.GoToPage(page);
                links.Controls.Add(link);
            }
            Controls.Add(links);
        }
    }
}
