/*
 * Adds a large Quotes button to the RibbonOperations group of Trados Studio. When clicked, it
 * fetches the ManagementController from the running Studio application and, if its view content
 * exists, passes "QuoteList" to MainView.GoToPage.
 */
using EltaRix.Views;
using EvvaVo_Plug_in.ViewControllers;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;

namespace EvvaVo_Plug_in.Actions
{
    [Action("EvvavoOpenQuoteAction", typeof(ManagementController), Name = "Quotes", Icon = "Quote",
        Description = "Quotes")]
    [ActionLayout(typeof(RibbonOperations), 0, DisplayType.Default, "", false, DisplayType = DisplayType.Large, ZIndex = 12)]
    public class OpenQuoteAction : AbstractViewControllerAction<ManagementController>
    {
        public OpenQuoteAction()
        {
        }

        protected override void Execute()
        {
            ManagementController controller =
                ApplicationHost<Sdl.TranslationStudioAutomation.IntegrationApi.Internal.SdlTradosStudioApplication>.Application
                    .GetController<ManagementController>();

            // The click is ignored when the controller is missing or its viewContent is null, so
            // MainView is never driven without a loaded view.
            if (controller != null && controller.viewContent != null)
            {
                MainView.GoToPage("QuoteList");
            }
        }
    }
}
