/*
 * Provides the Service types button in the reference-data ribbon group; when it is pressed and the
 * management controller's view content is present, the main view moves to the service list page.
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
    /// ZIndex 9 orders it after Fuzzy schemes (8) and before Default prices (10).
    /// </summary>
    [Action("EvvavoOpenServiceAction", typeof(ManagementController), Name = "Service types", Icon = "Service", Description = "Service types")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 9)]
    public class OpenServiceAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
            ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // Both null checks must pass, otherwise nothing happens.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("ServiceList");
            }
        }
    }
}
