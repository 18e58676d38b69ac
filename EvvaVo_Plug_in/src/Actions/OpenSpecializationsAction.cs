/*
 * Adds a Specializations command to the reference-data ribbon; clicking it sends the main view to
 * the specialization list if the management controller and its view content are available.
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
	/// ZIndex 3 places it after Units (2) and before Language pairs (4).
	/// </summary>
	[Action("EvvavoOpenSpecializationsAction", typeof(ManagementController), Name="Specializations", Icon = "Specialization", Description="Specializations")]
    [ActionLayout(typeof(RibbonReferenceData), 0, DisplayType.Default, "", false, DisplayType=DisplayType.Large, ZIndex=3)]
	public class OpenSpecializationsAction : AbstractViewControllerAction<ManagementController>
	{
        protected override void Execute()
        {
			ManagementController managementController = ApplicationHost<SdlTradosStudioApplication>.Application.GetController<ManagementController>();
			// If either value is null, Execute ends without navigating.
			if (managementController != null && managementController.viewContent != null)
            {
                MainView.GoToPage("SpecializationList");
            }			
		}
    }
}
