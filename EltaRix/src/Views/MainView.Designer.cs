namespace EltaRix.Views
{
    partial class MainView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainView));
            this.navigationFrame1 = new DevExpress.XtraBars.Navigation.NavigationFrame();
            this.pageInvoiceList = new DevExpress.XtraBars.Navigation.NavigationPage();
            this.MainViewlayoutControl1ConvertedLayout = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.navigationFrame1item = new DevExpress.XtraLayout.LayoutControlItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonInvoices = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonQuotes = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonCharts = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonCustomers = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonPrice = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonService = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonFuzzy = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonFuzzyKit = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonTax = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonLang = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonLangPair = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonSpecializations = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonCurrency = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonUnits = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItem1 = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barButtonSettings = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barHeaderItem1 = new DevExpress.XtraBars.BarHeaderItem();
            this.barLargeButtonItem2 = new DevExpress.XtraBars.BarLargeButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.navigationFrame1)).BeginInit();
            this.navigationFrame1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainViewlayoutControl1ConvertedLayout)).BeginInit();
            this.MainViewlayoutControl1ConvertedLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navigationFrame1item)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // navigationFrame1
            // 
            this.navigationFrame1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.navigationFrame1.Controls.Add(this.pageInvoiceList);
            this.navigationFrame1.Location = new System.Drawing.Point(2, 2);
            this.navigationFrame1.Name = "navigationFrame1";
            this.navigationFrame1.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.pageInvoiceList});
            this.navigationFrame1.SelectedPage = this.pageInvoiceList;
            this.navigationFrame1.Size = new System.Drawing.Size(1179, 404);
            this.navigationFrame1.TabIndex = 3;
            this.navigationFrame1.Text = "navigationFrame1";
            this.navigationFrame1.TransitionAnimationProperties.FrameInterval = 3000;
            this.navigationFrame1.SelectedPageChanged += new DevExpress.XtraBars.Navigation.SelectedPageChangedEventHandler(this.navigationFrame1_SelectedPageChanged);
            this.navigationFrame1.QueryControl += new DevExpress.XtraBars.Navigation.QueryControlEventHandler(this.navigationFrame1_QueryControl);
            // 
            // pageInvoiceList
            // 
            this.pageInvoiceList.ControlName = "InvoiceList";
            this.pageInvoiceList.Name = "pageInvoiceList";
            this.pageInvoiceList.Size = new System.Drawing.Size(1179, 404);
            // 
            // MainViewlayoutControl1ConvertedLayout
            // 
            this.MainViewlayoutControl1ConvertedLayout.Controls.Add(this.navigationFrame1);
            this.MainViewlayoutControl1ConvertedLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainViewlayoutControl1ConvertedLayout.Location = new System.Drawing.Point(0, 65);
            this.MainViewlayoutControl1ConvertedLayout.Name = "MainViewlayoutControl1ConvertedLayout";
            this.MainViewlayoutControl1ConvertedLayout.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1270, 195, 650, 400);
            this.MainViewlayoutControl1ConvertedLayout.Root = this.layoutControlGroup1;
            this.MainViewlayoutControl1ConvertedLayout.Size = new System.Drawing.Size(1183, 408);
            this.MainViewlayoutControl1ConvertedLayout.TabIndex = 4;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.navigationFrame1item});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(1183, 408);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // navigationFrame1item
            // 
            this.navigationFrame1item.Control = this.navigationFrame1;
            this.navigationFrame1item.Location = new System.Drawing.Point(0, 0);
            this.navigationFrame1item.Name = "navigationFrame1item";
            this.navigationFrame1item.Size = new System.Drawing.Size(1183, 408);
            this.navigationFrame1item.TextSize = new System.Drawing.Size(0, 0);
            this.navigationFrame1item.TextVisible = false;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonInvoices,
            this.barButtonQuotes,
            this.barButtonSettings,
            this.barButtonCustomers,
            this.barButtonUnits,
            this.barButtonFuzzy,
            this.barButtonService,
            this.barButtonFuzzyKit,
            this.barButtonLang,
            this.barButtonLangPair,
            this.barButtonCurrency,
            this.barButtonPrice,
            this.barButtonTax,
            this.barHeaderItem1,
            this.barLargeButtonItem1,
            this.barButtonSpecializations,
            this.barButtonCharts});
            this.barManager1.MaxItemId = 18;
            // 
            // bar1
            // 
            this.bar1.BarName = "Bar1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonInvoices),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonQuotes, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonCharts),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonCustomers, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonPrice, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonService, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonFuzzy, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonFuzzyKit, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonTax, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonLang, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonLangPair, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonSpecializations),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonCurrency, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonUnits, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem1, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonSettings, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Bar1";
            // 
            // barButtonInvoices
            // 
            this.barButtonInvoices.Caption = "Invoices";
            this.barButtonInvoices.Id = 0;
            this.barButtonInvoices.ImageOptions.Image = Res1.Invoice;
            this.barButtonInvoices.Name = "barButtonInvoices";
            this.barButtonInvoices.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonInvoices.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonInvoices_ItemClick);
            // 
            // barButtonQuotes
            // 
            this.barButtonQuotes.Caption = "Quotes";
            this.barButtonQuotes.Id = 1;
            this.barButtonQuotes.ImageOptions.Image = Res1.Quote;
            this.barButtonQuotes.Name = "barButtonQuotes";
            this.barButtonQuotes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonQuotes_ItemClick);
            // 
            // barButtonCharts
            // 
            this.barButtonCharts.Caption = "Charts";
            this.barButtonCharts.Id = 17;
            this.barButtonCharts.ImageOptions.Image = Res1.chart;
            this.barButtonCharts.Name = "barButtonCharts";
            this.barButtonCharts.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonCharts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonCharts_ItemClick);
            // 
            // barButtonCustomers
            // 
            this.barButtonCustomers.Caption = "Customers";
            this.barButtonCustomers.Id = 3;
            this.barButtonCustomers.ImageOptions.Image = Res1.Customer;
            this.barButtonCustomers.Name = "barButtonCustomers";
            this.barButtonCustomers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonCustomers_ItemClick);
            // 
            // barButtonPrice
            // 
            this.barButtonPrice.Caption = "Default prices";
            this.barButtonPrice.Id = 11;
            this.barButtonPrice.ImageOptions.Image = Res1.Price;
            this.barButtonPrice.Name = "barButtonPrice";
            this.barButtonPrice.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonPrice_ItemClick);
            // 
            // barButtonService
            // 
            this.barButtonService.Caption = "Service types";
            this.barButtonService.Id = 6;
            this.barButtonService.ImageOptions.Image = Res1.Service;
            this.barButtonService.Name = "barButtonService";
            this.barButtonService.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonService_ItemClick);
            // 
            // barButtonFuzzy
            // 
            this.barButtonFuzzy.Caption = "Fuzzy types";
            this.barButtonFuzzy.Id = 5;
            this.barButtonFuzzy.ImageOptions.Image = Res1.Fuzzy;
            this.barButtonFuzzy.Name = "barButtonFuzzy";
            this.barButtonFuzzy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonFuzzy_ItemClick);
            // 
            // barButtonFuzzyKit
            // 
            this.barButtonFuzzyKit.Caption = "Fuzzy schemes";
            this.barButtonFuzzyKit.Id = 7;
            this.barButtonFuzzyKit.ImageOptions.Image = Res1.FuzzyKit;
            this.barButtonFuzzyKit.Name = "barButtonFuzzyKit";
            this.barButtonFuzzyKit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonFuzzyKit_ItemClick);
            // 
            // barButtonTax
            // 
            this.barButtonTax.Caption = "Taxes";
            this.barButtonTax.Id = 12;
            this.barButtonTax.ImageOptions.Image = Res1.Tax;
            this.barButtonTax.Name = "barButtonTax";
            this.barButtonTax.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTax_ItemClick);
            // 
            // barButtonLang
            // 
            this.barButtonLang.Caption = "Languages";
            this.barButtonLang.Id = 8;
            this.barButtonLang.ImageOptions.Image = Res1.Lang;
            this.barButtonLang.Name = "barButtonLang";
            this.barButtonLang.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonLang_ItemClick);
            // 
            // barButtonLangPair
            // 
            this.barButtonLangPair.Caption = "Language pairs";
            this.barButtonLangPair.Id = 9;
            this.barButtonLangPair.ImageOptions.Image = Res1.LangPair;
            this.barButtonLangPair.Name = "barButtonLangPair";
            this.barButtonLangPair.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonLangPair_ItemClick);
            // 
            // barButtonSpecializations
            // 
            this.barButtonSpecializations.Caption = "Specializations";
            this.barButtonSpecializations.Id = 16;
            this.barButtonSpecializations.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonSpecializations.ImageOptions.Image")));
            this.barButtonSpecializations.Name = "barButtonSpecializations";
            this.barButtonSpecializations.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barButtonSpecializations.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSpecializations_ItemClick);
            // 
            // barButtonCurrency
            // 
            this.barButtonCurrency.Caption = "Currencies";
            this.barButtonCurrency.Id = 10;
            this.barButtonCurrency.ImageOptions.Image = Res1.Currency;
            this.barButtonCurrency.Name = "barButtonCurrency";
            this.barButtonCurrency.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonCurrency_ItemClick);
            // 
            // barButtonUnits
            // 
            this.barButtonUnits.Caption = "Units";
            this.barButtonUnits.Id = 4;
            this.barButtonUnits.ImageOptions.Image = Res1.Unit;
            this.barButtonUnits.Name = "barButtonUnits";
            this.barButtonUnits.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonUnits_ItemClick);
            // 
            // barLargeButtonItem1
            // 
            this.barLargeButtonItem1.Caption = "Templates";
            this.barLargeButtonItem1.Id = 15;
            this.barLargeButtonItem1.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barLargeButtonItem1.ImageOptions.Image")));
            this.barLargeButtonItem1.Name = "barLargeButtonItem1";
            this.barLargeButtonItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barLargeButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonTemplates_ItemClick);
            // 
            // barButtonSettings
            // 
            this.barButtonSettings.Caption = "Settings";
            this.barButtonSettings.Id = 2;
            this.barButtonSettings.ImageOptions.Image = Res1.Settings;
            this.barButtonSettings.Name = "barButtonSettings";
            this.barButtonSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSettings_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1183, 65);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 473);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1183, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 65);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 408);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1183, 65);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 408);
            // 
            // barHeaderItem1
            // 
            this.barHeaderItem1.Caption = "dfsdfsd";
            this.barHeaderItem1.Id = 13;
            this.barHeaderItem1.Name = "barHeaderItem1";
            // 
            // barLargeButtonItem2
            // 
            this.barLargeButtonItem2.Caption = "Invoices";
            this.barLargeButtonItem2.Id = 0;
            this.barLargeButtonItem2.ImageOptions.Image = Res1.Invoice;
            this.barLargeButtonItem2.Name = "barLargeButtonItem2";
            this.barLargeButtonItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // MainView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainViewlayoutControl1ConvertedLayout);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MainView";
            this.Size = new System.Drawing.Size(1183, 473);
            ((System.ComponentModel.ISupportInitialize)(this.navigationFrame1)).EndInit();
            this.navigationFrame1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainViewlayoutControl1ConvertedLayout)).EndInit();
            this.MainViewlayoutControl1ConvertedLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navigationFrame1item)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl MainViewlayoutControl1ConvertedLayout;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem navigationFrame1item;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonInvoices;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonQuotes;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonCustomers;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonUnits;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonFuzzy;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonService;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonFuzzyKit;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonLang;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonLangPair;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonCurrency;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonPrice;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonTax;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonSettings;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarHeaderItem barHeaderItem1;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem2;
        public DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Navigation.NavigationPage pageInvoiceList;
        public DevExpress.XtraBars.Navigation.NavigationFrame navigationFrame1;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem1;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonSpecializations;
        private DevExpress.XtraBars.BarLargeButtonItem barButtonCharts;
    }
}
