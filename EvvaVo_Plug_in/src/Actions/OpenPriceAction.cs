/*
 * Registers a Default prices button whose click shows the default price list in the main view,
 * provided the management controller already holds its view content.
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
    /// Name and Description differ: the button reads Default prices while the description says
    /// Default price-list.
    /// </summary>
    [Action("EvvavoOpenPriceAction", typeof(ManagementController), Name = "Default prices", Icon = "Price", Description = "Default price-list")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 10)]
    public class OpenPriceAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
            ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // A missing controller or view content turns the click into a no-op.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("DefaultPriceList");
            }
        }
    }
}
