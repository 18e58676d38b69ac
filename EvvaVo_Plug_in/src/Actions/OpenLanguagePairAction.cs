/*
 * Exposes a Language pairs ribbon command bound to the management controller. Its Execute checks
 * that the controller and its view content exist and then directs the main view to the language
 * pair list page.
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
    /// ZIndex 4 places it before Languages (5) in the reference-data group.
    /// </summary>
    [Action("EvvavoOpenLanguagePairAction", typeof(ManagementController), Name = "Language pairs", Icon = "LanguagePair", Description = "Language pairs")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 4)]
    public class OpenLanguagePairAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
            ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            if (managementController != null && managementController.viewContent != null)
            {
                // Page keys are plain strings, so a typo here is not caught at compile time.
                MainView.GoToPage("LanguagePairList");
            }
        }
    }
}
