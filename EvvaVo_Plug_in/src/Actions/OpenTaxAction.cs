/*
 * Gives the reference-data ribbon a Taxes button that opens the tax list page in the main view,
 * guarded by a check on the management controller.
 */
using System;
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
    /// ZIndex 1 is the lowest among the shown reference-data actions.
    /// </summary>
    [Action("EvvavoOpenTaxAction", typeof(ManagementController), Name = "Taxes", Icon = "Tax", Description = "List of taxes")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 1)]
    public class OpenTaxAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
			ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // The controller's viewContent must be set, not just the controller, before navigation
            // runs.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("TaxList");
            }
		}
    }
}
