using System.ServiceModel;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraReports.Extensions;
using EltaRix;
using EvvaVo_Plug_in.WCF;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;

namespace EvvaVo_Plug_in
{
    /// <summary>
    /// Runs when Studio starts: the database comes first (Initializer "should be initialized first
    /// in boot"), then the report storage the designer and printing use, then the service the
    /// management application calls, on the same kind of binding Helpers.GetConnector calls it on.
    /// </summary>
    [ApplicationInitializer]
    public class PluginInitializer : IApplicationInitializer
    {
        public void Execute()
        {
            cpSQLCEProvider.Register();
            Initializer.Initialize();
            ReportStorageExtension.RegisterExtensionGlobal(new ReportStorage(new UnitOfWork()));

            var binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                MaxBufferSize = int.MaxValue
            };
            ServiceHost = new ServiceHost(new TradosCommunicator());
            ServiceHost.AddServiceEndpoint(typeof(ITradosCommunicator), binding, "net.pipe://localhost/TradosCommunicator/TradosCommunicator");
            ServiceHost.Open();
            System.Console.WriteLine("EvvaVo workbench service: " + ServiceHost.State + " at " + ServiceHost.Description.Endpoints[0].Address);
            Application.ApplicationExit += (s, e) => ServiceHost.Close();
        }

        /// <summary>The host of the workbench service, open while the application runs.</summary>
        public static ServiceHost ServiceHost { get; private set; }
    }
}
