using DevExpress.Xpo;
using DevExpress.XtraReports.UI;

namespace EltaRix.Reports
{
    /// <summary>
    /// The first predefined invoice layout, stored by Initializer as "Invoice v1".
    /// </summary>
    public class Invoice_v1 : XtraReport
    {
        public Invoice_v1()
        {
            DisplayName = "Invoice v1";
            DataSource = new XPObjectSource { EntityType = typeof(Model.Doc.Invoice), ConnectionString = Initializer.ConnectionStringReports };
        }
    }
}
