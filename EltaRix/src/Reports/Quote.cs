using DevExpress.Xpo;
using DevExpress.XtraReports.UI;

namespace EltaRix.Reports
{
    /// <summary>
    /// The predefined quote layout, stored by Initializer as "Quote v1".
    /// </summary>
    public class Quote : XtraReport
    {
        public Quote()
        {
            DisplayName = "Quote v1";
            DataSource = new XPObjectSource { EntityType = typeof(Model.Doc.Quote), ConnectionString = Initializer.ConnectionStringReports };
        }
    }
}
