/*
 * Opens the fuzzy scheme list from a large ribbon button in the reference-data group, with a guard
 * so that nothing happens before the management controller's view content is set.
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
    /// The ribbon shows it as Fuzzy schemes, though its page key is FuzzyTypeKitList.
    /// </summary>
    [Action("EvvavoOpenFuzzyKitAction", typeof(ManagementController), Name = "Fuzzy schemes", Icon = "FuzzyKit", Description = "Fuzzy schemes")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 8)]
    public class OpenFuzzyKitAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
            // Execute looks the controller up again on every click instead of caching it.
            ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("FuzzyTypeKitList");
            }
        }
    }
}
