/*
 * Adds an Options button to the options ribbon group that opens the UserEdit page in the main
 * view, once the management controller and its view content exist.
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
    /// Although it is labelled Options, the action leads to the page keyed UserEdit; IsSeparator
    /// and ZIndex 1 position it in the options group.
    /// </summary>
    [Action("EvvavoOpenSettingsAction", typeof(ManagementController), Name = "Options", Icon = "Settings", Description = "Options")]
    [ActionLayout(typeof(RibbonOptions), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 1, IsSeparator = true)]
    public class OpenSettingsAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
            ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // Otherwise the click has no effect.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("UserEdit");
            }
        }               
    }
}
