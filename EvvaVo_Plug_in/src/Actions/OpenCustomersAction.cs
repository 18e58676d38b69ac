/*
 * Registers a Customers ribbon command under the management controller; when clicked it sends the
 * main view to the customer list, provided the controller has been created and holds view content.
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
	/// IsSeparator marks a separator at this button, and ZIndex 11 is the highest among the shown
	/// reference-data actions.
	/// </summary>
	[Action("EvvavoOpenCustomersAction", typeof(ManagementController), Name = "Customers", Icon = "Customer", Description = "Customers")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 11, IsSeparator = true)]
	public class OpenCustomersAction : AbstractViewControllerAction<ManagementController>
	{
		protected override void Execute()
		{			
            ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
            // A null controller or view content leaves the page unchanged.
            if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("CustomerList");
            }
		}
    }
}
