/*
 * Adds a Printing templates button to the options ribbon group, which opens the template list page
 * in the main view when the management controller and its view content exist.
 */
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
    /// The description says the templates serve invoices and quotes; the layout shares
    /// RibbonOptions, ZIndex 1 and IsSeparator with the Options button.
    /// </summary>
    [Action("EvvavoOpenTemplatesAction", typeof(ManagementController), Name = "Printing templates", Icon = "Report", Description = "Invoice and quote templates")]
    [ActionLayout(typeof(RibbonOptions), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 1, IsSeparator = true)]
    public class OpenTemplatesAction : AbstractViewControllerAction<ManagementController>
    {
        protected override void Execute()
        {
			ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("TemplateList");
            }
		}
    }
}
