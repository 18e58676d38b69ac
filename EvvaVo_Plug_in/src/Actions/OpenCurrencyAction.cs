/*
 * Adds a Currencies button to the reference-data ribbon group; clicking it sends the main view to
 * the currency list page, but only once the management controller and its view content exist.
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
    /// The action string is its identifier, and ZIndex 6 orders it among the reference-data
    /// buttons, whose shown values run from 1 to 11.
    /// </summary>
    [Action("EvvavoOpenCurrencyAction", typeof(ManagementController), Name = "Currencies", Icon = "Currency", Description = "Currencies")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 6)]
    public class OpenCurrencyAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
			ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // If either is null, the click does nothing and shows no message.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("CurrencyList");
            }
		}
    }
}
