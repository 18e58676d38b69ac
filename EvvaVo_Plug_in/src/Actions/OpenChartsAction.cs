/*
 * Adds a large Charts button to the RibbonOperations group of Trados Studio. When clicked, it
 * looks up the ManagementController from the running Studio application and, if that controller
 * has view content, calls MainView.GoToPage with the page name "Charts".
 */
using EltaRix.Views;
using EvvaVo_Plug_in.ViewControllers;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;

namespace EvvaVo_Plug_in.Actions
{
    [Action("EvvavoOpenChartsAction", typeof(ManagementController), Name = "Charts", Icon = "Chart",
        Description = "Charts")]
    [ActionLayout(typeof(RibbonOperations), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 12)]
    public class OpenChartsAction : AbstractViewControllerAction<ManagementController>
    {
        public OpenChartsAction()
        {
        }

        protected override void Execute()
        {
            ManagementController controller =
                ApplicationHost<Sdl.TranslationStudioAutomation.IntegrationApi.Internal.SdlTradosStudioApplication>.Application
                    .GetController<ManagementController>();

            // If GetController returns null or viewContent is still null, the click does nothing
            // and no page change is attempted.
            if (controller != null && controller.viewContent != null)
            {
                MainView.GoToPage("Charts");
            }
        }
    }
}
