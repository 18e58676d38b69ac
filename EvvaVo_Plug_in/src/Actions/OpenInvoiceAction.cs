/*
 * Puts an Invoices command in the operations ribbon group rather than the reference-data group,
 * and on click switches the main view to the invoice list.
 */
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;
using Sdl.TranslationStudioAutomation.IntegrationApi.Internal;
using EvvaVo_Plug_in.ViewControllers;
using Sdl.ProjectAutomation.FileBased;
using DevExpress.Xpo;
using EltaRix;
using EltaRix.Views;

namespace EvvaVo_Plug_in.Actions
{
    /// <summary>
    /// ZIndex 13 orders this button within the operations group.
    /// </summary>
    [Action("EvvavoOpenInvoiceAction", typeof(ManagementController), Name = "Invoices", Icon = "Invoice", Description = "Invoices")]
    [ActionLayout(typeof(RibbonOperations), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 13)]
    public class OpenInvoiceAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
			ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
			// The page change runs only when the controller and its viewContent are both non-null.
			if (managementController != null && managementController.viewContent != null)
            {
				MainView.GoToPage("InvoiceList");
            }
		}
    }
}
