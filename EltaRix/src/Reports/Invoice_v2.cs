using DevExpress.Xpo;
using DevExpress.XtraReports.UI;

namespace EltaRix.Reports
{
    /// <summary>
    /// The newer predefined invoice layout, stored by Initializer as "Invoice v2".
    /// </summary>
    public class Invoice_v2 : XtraReport
    {
        public Invoice_v2()
        {
            DisplayName = "Invoice v2";
            DataSource = new XPObjectSource { EntityType = typeof(Model.Doc.Invoice), ConnectionString = Initializer.ConnectionStringReports };
        }
    }
}
