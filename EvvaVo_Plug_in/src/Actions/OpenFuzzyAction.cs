/*
 * Gives the reference-data ribbon group a Fuzzy types button that, when pressed, asks the main
 * view for the fuzzy type list page.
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
    /// ZIndex 7 places it between Currencies (6) and Fuzzy schemes (8) in the group's ordering.
    /// </summary>
    [Action("EvvavoOpenFuzzyAction", typeof(ManagementController), Name = "Fuzzy types", Icon = "Fuzzy", Description = "Fuzzy types")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 7)]
    public class OpenFuzzyAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
            ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // Navigation is skipped without notice until the controller and its viewContent are
            // available.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("FuzzyTypeList");
            }
        } 
    }
}
