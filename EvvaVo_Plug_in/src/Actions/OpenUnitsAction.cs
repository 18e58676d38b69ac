/*
 * Registers a Units ribbon command in the reference-data group that moves the main view to the
 * unit list page when clicked.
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
    /// ZIndex 2 comes between Taxes (1) and Specializations (3).
    /// </summary>
    [Action("EvvavoOpenUnitsAction", typeof(ManagementController), Name = "Units", Icon = "Unit", Description = "Units")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 2)]
    public class OpenUnitsAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
			ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // The null checks cover the case where the controller or its view content does not
            // exist yet, and the click then does nothing.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("UnitList");
            }
		}
    }
}
