/*
 * Adds a Languages button to the reference-data ribbon; pressing it opens the language list page
 * in the main view when the management controller is ready.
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
    /// ZIndex 5 comes just after Language pairs (4) among the reference-data buttons.
    /// </summary>
    [Action("EvvavoOpenLanguageAction", typeof(ManagementController), Name = "Languages", Icon = "Language", Description = "Languages")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 5)]
    public class OpenLanguageAction : AbstractViewControllerAction<ManagementController>
    {    
        protected override void Execute()
        {
			ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // With no controller or view content yet, the click is silently ignored.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("LanguageList");
            }
		}
    }
}
