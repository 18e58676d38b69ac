/*
 * Profile and settings record for the user of the application: personal and company details,
 * contact and web links, invoice numbering options, defaults applied to new documents (currency,
 * two taxes, fuzzy scheme, service, unit, templates, payment text) and timer settings. It derives
 * from XPBaseObject and repeats EntityBase's key handling itself: a Guid Id assigned in
 * AfterConstruction and the same isEditing check. CompanyName falls back to the person's name when
 * blank, and FullName exposes that same value for display.
 */
using EltaRix.Model.Doc;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace EltaRix.Model
{
    public class User : XPBaseObject
    {
        Guid fId;
        string fFirstName;
        string fLastName;
        string fCompanyName;
        string fAddress;
        string fVAT;
        string fTaxId;
        byte[] fLogoEmbed;

        /// <summary>
        /// Invoice numbering settings: the scheme, a format string, yearly and monthly reset
        /// switches and an optional reset date. This class only stores them.
        /// </summary>
        NumberingSystem fNumberingSystemInvoices;
        string fInvoiceNumberFormat;
        bool fInvoiceNumberResetEachYear;
        bool fInvoiceNumberResetEachMonth;
        DateTime? fInvoiceNumberResetDate;

        string fEmail;
        string fPhone;
        string fSkype;
        string fWeb;
        string fWebProz;
        string fWebLinkedIn;
        string fWebFacebook;
        string fWebTwitter;

        Currency fCurrency;
        Tax fDefaultTax1;
        Tax fDefaultTax2;
        FuzzyTypeKit fDefaultFuzzyTypeSet;

        string fSetInvoiceAccent;
        string fSetInvoiceVariant;
        string fQuoteTemplate;
        Service fDefaultServiceType;
        Unit fDefaultUnit;
        string fPaymentMethod;

        /// <summary>
        /// A new user starts with these at 0, null and false, because AfterConstruction sets only
        /// Id.
        /// </summary>
        int fDatabaseVersion;
        string fInvoiceSetSubscription;
        bool fTimerAutoLaunch;
        int fStopTimerInactivityMinutes;

        public User(Session session) : base(session) { }

        [Key(true)]
        public Guid Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        [NonPersistent(), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public bool isEditing
        {
            // Same rule as EntityBase.isEditing: true only when the object is not invalidated,
            // deleted, loading or saving. It is not stored and is hidden at design time.
            get
            {
                if (IsInvalidated)
                    return false;
                else if (!IsDeleted && !IsLoading && !IsSaving)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Called for newly created users only, so loaded users keep their stored Id.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Id = XpoDefault.NewGuid();
        }

        [Size(100)]
        public string FirstName
        {
            get { return fFirstName; }
            set { SetPropertyValue("FirstName", ref fFirstName, value); }
        }

        [Size(100)]
        public string LastName
        {
            get { return fLastName; }
            set { SetPropertyValue("LastName", ref fLastName, value); }
        }

        [Size(100)]
        public string CompanyName
        {
            // When the stored value is null or whitespace, the getter returns FirstName + " " +
            // LastName instead: first name X and last name Y give "X Y". With both names null it
            // returns a single space, because C# string concatenation treats null as empty. The
            // setter stores the raw value, so the fallback applies whenever the stored text is
            // blank.
            get
            {
                if (String.IsNullOrWhiteSpace(fCompanyName))
                    return FirstName + " " + LastName;
                else
                    return fCompanyName;
            }
            set { SetPropertyValue("CompanyName", ref fCompanyName, value); }
        }

        /// <summary>
        /// Read-only alias for CompanyName, so it carries the same fallback to first and last name;
        /// it is not stored.
        /// </summary>
        [NonPersistent]
        public String FullName => CompanyName;

        /// <summary>
        /// No Size attribute, so Address takes XPO's default string length, unlike the 1000
        /// characters that Customer.Address allows.
        /// </summary>
        public string Address
        {
            get { return fAddress; }
            set { SetPropertyValue("Address", ref fAddress, value); }
        }

        [Size(100)]
        public string VAT
        {
            get { return fVAT; }
            set { SetPropertyValue("VAT", ref fVAT, value); }
        }

        [Size(100)]
        public string TaxId
        {
            get { return fTaxId; }
            set { SetPropertyValue("TaxId", ref fTaxId, value); }
        }

        /// <summary>
        /// Size(-1) maps the logo to an unlimited-size column, so the whole byte array is stored
        /// with no length cap. Unlike the numbering fields, it is visible at design time.
        /// </summary>
        [Size(-1), DevExpress.Xpo.MemberDesignTimeVisibility(true)]
        public byte[] LogoEmbed
        {
            get { return fLogoEmbed; }
            set { SetPropertyValue("LogoEmbed", ref fLogoEmbed, value); }
        }

        [DevExpress.Xpo.DisplayName("Numbering system"), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public NumberingSystem NumberingSystemInvoices
        {
            get { return fNumberingSystemInvoices; }
            set { SetPropertyValue("NumberingSystemInvoices", ref fNumberingSystemInvoices, value); }
        }

        [DevExpress.Xpo.DisplayName("Invoice number format"), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public string InvoiceNumberFormat
        {
            get { return fInvoiceNumberFormat; }
            set { SetPropertyValue("InvoiceNumberFormat", ref fInvoiceNumberFormat, value); }
        }

        [DevExpress.Xpo.DisplayName("Reset numbering each year"), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public bool InvoiceNumberResetEachYear
        {
            get { return fInvoiceNumberResetEachYear; }
            set { SetPropertyValue("InvoiceNumberResetEachYear", ref fInvoiceNumberResetEachYear, value); }
        }

        [DevExpress.Xpo.DisplayName("Reset numbering each month"), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public bool InvoiceNumberResetEachMonth
        {
            get { return fInvoiceNumberResetEachMonth; }
            set { SetPropertyValue("InvoiceNumberResetEachMonth", ref fInvoiceNumberResetEachMonth, value); }
        }

        /// <summary>
        /// Nullable, so a user may have no reset date at all; the reset switches above do not set
        /// it in this class.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Numbering reset date"), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public DateTime? InvoiceNumberResetDate
        {
            get { return fInvoiceNumberResetDate; }
            set { SetPropertyValue("InvoiceNumberResetDate", ref fInvoiceNumberResetDate, value); }
        }

        /// <summary>
        /// Contact and profile links are free text of up to 100 characters each, and nothing here
        /// checks their format.
        /// </summary>
        [DevExpress.Xpo.DisplayName("E-mail"), Size(100)]
        public string Email
        {
            get { return fEmail; }
            set { SetPropertyValue("Email", ref fEmail, value); }
        }

        [Size(100)]
        public string Phone
        {
            get { return fPhone; }
            set { SetPropertyValue("Phone", ref fPhone, value); }
        }

        [Size(100)]
        public string Skype
        {
            get { return fSkype; }
            set { SetPropertyValue("Skype", ref fSkype, value); }
        }

        [DevExpress.Xpo.DisplayName("Personal web-page"), Size(100)]
        public string Web
        {
            get { return fWeb; }
            set { SetPropertyValue("Web", ref fWeb, value); }
        }

        [DevExpress.Xpo.DisplayName("ProZ.com profile"), Size(100)]
        public string WebProz
        {
            get { return fWebProz; }
            set { SetPropertyValue("WebProz", ref fWebProz, value); }
        }

        [DevExpress.Xpo.DisplayName("LinkedIn profile"), Size(100)]
        public string WebLinkedIn
        {
            get { return fWebLinkedIn; }
            set { SetPropertyValue("WebLinkedIn", ref fWebLinkedIn, value); }
        }

        [DevExpress.Xpo.DisplayName("Facebook profile"), Size(100)]
        public string WebFacebook
        {
            get { return fWebFacebook; }
            set { SetPropertyValue("WebFacebook", ref fWebFacebook, value); }
        }

        [DevExpress.Xpo.DisplayName("Twitter profile"), Size(100)]
        public string WebTwitter
        {
            get { return fWebTwitter; }
            set { SetPropertyValue("WebTwitter", ref fWebTwitter, value); }
        }

        /// <summary>
        /// Unnamed association that pairs with Currency.UserCollection, so this user appears in
        /// that currency's collection.
        /// </summary>
        [Association, DevExpress.Xpo.DisplayName("Default currency")]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue("Currency", ref fCurrency, value); }
        }

        /// <summary>
        /// User points at Tax twice, so each link has its own association name to keep the two
        /// apart; the collections on Tax must use the same names.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Default tax 1"), Association("User-Tax1")]
        public Tax DefaultTax1
        {
            get { return fDefaultTax1; }
            set { SetPropertyValue("DefaultTax1", ref fDefaultTax1, value); }
        }

        [DevExpress.Xpo.DisplayName("Default tax 2"), Association("User-Tax2")]
        public Tax DefaultTax2
        {
            get { return fDefaultTax2; }
            set { SetPropertyValue("DefaultTax2", ref fDefaultTax2, value); }
        }

        [Association, DevExpress.Xpo.DisplayName("Default fuzzy type scheme")]
        public FuzzyTypeKit DefaultFuzzyTypeSet
        {
            get { return fDefaultFuzzyTypeSet; }
            set { SetPropertyValue("DefaultFuzzyTypeSet", ref fDefaultFuzzyTypeSet, value); }
        }

        /// <summary>
        /// Stored as text of up to 100 characters; this class neither parses nor checks the color.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Invoice accent color"), Size(100)]
        public string SetInvoiceAccent
        {
            get { return fSetInvoiceAccent; }
            set { SetPropertyValue("SetInvoiceAccent", ref fSetInvoiceAccent, value); }
        }

        /// <summary>
        /// Templates are chosen by a string name of up to 300 characters, not by a reference to a
        /// ReportTemplate record.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Invoice template"), Size(300)]
        public string SetInvoiceVariant
        {
            get { return fSetInvoiceVariant; }
            set { SetPropertyValue("SetInvoiceVariant", ref fSetInvoiceVariant, value); }
        }

        [DevExpress.Xpo.DisplayName("Quote template"), Size(300)]
        public string QuoteTemplate
        {
            get { return fQuoteTemplate; }
            set { SetPropertyValue("QuoteTemplate", ref fQuoteTemplate, value); }
        }

        /// <summary>
        /// The label comes from the DataAnnotations Display attribute, which UIs that read that
        /// attribute will show; the other properties here use XPO's DisplayName.
        /// </summary>
        [Association, System.ComponentModel.DataAnnotations.Display(Name = "Default service type")]
        public Service DefaultServiceType
        {
            get { return fDefaultServiceType; }
            set { SetPropertyValue("DefaultServiceType", ref fDefaultServiceType, value); }
        }

        [Association, DevExpress.Xpo.DisplayName("Default unit")]
        public Unit DefaultUnit
        {
            get { return fDefaultUnit; }
            set { SetPropertyValue("DefaultUnit", ref fDefaultUnit, value); }
        }

        /// <summary>
        /// Carries both DisplayName and Display with the same label, so either kind of UI shows it
        /// the same way; it holds up to 2000 characters.
        /// </summary>
        [Size(2000), DevExpress.Xpo.DisplayName("Payment method"), System.ComponentModel.DataAnnotations.Display(Name = "Payment method")]
        public string PaymentMethod
        {
            get { return fPaymentMethod; }
            set { SetPropertyValue("PaymentMethod", ref fPaymentMethod, value); }
        }

        /// <summary>
        /// Hidden from both runtime browsing and design time, so it is read and written only from
        /// code.
        /// </summary>
        [Browsable(false), DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public int DatabaseVersion
        {
            get { return fDatabaseVersion; }
            set { SetPropertyValue("DatabaseVersion", ref fDatabaseVersion, value); }
        }

        /// <summary>
        /// No Size attribute, so this text takes XPO's default string length.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Invoice subscription text"), System.ComponentModel.DataAnnotations.Display(Name = "Invoice subscription text")]
        public string InvoiceSetSubscription
        {
            get { return fInvoiceSetSubscription; }
            set { SetPropertyValue("InvoiceSetSubscription", ref fInvoiceSetSubscription, value); }
        }

        [DevExpress.Xpo.DisplayName("Automatically launch timer")]
        public bool TimerAutoLaunch
        {
            get { return fTimerAutoLaunch; }
            set { SetPropertyValue("TimerAutoLaunch", ref fTimerAutoLaunch, value); }
        }

        /// <summary>
        /// Whole minutes. A new user starts at 0, and no range is enforced here.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Stop timer after minutes of inactivity")]
        public int StopTimerInactivityMinutes
        {
            get { return fStopTimerInactivityMinutes; }
            set { SetPropertyValue("StopTimerInactivityMinutes", ref fStopTimerInactivityMinutes, value); }
        }
    }
}
