using DevExpress.Xpo;
using DevExpress.XtraReports.Extensions;
using EltaRix;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;

namespace EvvaVo_Plug_in
{
    /// <summary>
    /// Runs when Studio starts: the database comes first (Initializer "should be initialized first
    /// in boot"), then the report storage the designer and printing use.
    /// </summary>
    [ApplicationInitializer]
    public class PluginInitializer : IApplicationInitializer
    {
        public void Execute()
        {
            cpSQLCEProvider.Register();
            Initializer.Initialize();
            ReportStorageExtension.RegisterExtensionGlobal(new ReportStorage(new UnitOfWork()));
        }
    }
}
