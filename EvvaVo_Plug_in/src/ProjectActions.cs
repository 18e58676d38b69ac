/*
 * Declares five entries of the projects context menu, each of which forwards to one Helpers method
 * that acts on the projects selected there. Two of them create an invoice or a quote locally. The
 * other three send a job, a quote or an invoice to the management application. The second
 * ActionLayout argument, from 10 down to 6, sets each entry's place.
 */
using EvvaVo_Plug_in.ViewControllers;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;
using Sdl.TranslationStudioAutomation.IntegrationApi.Presentation.DefaultLocations;

namespace EvvaVo_Plug_in
{
    // The actions of the projects view: they act on the projects selected there.

    [Action("EvvavoCreateInvoiceInAction", Name = "Create invoice", Icon = "Invoice", Description = "New invoice from the selected projects")]
    [ActionLayout(typeof(TranslationStudioDefaultContextMenus.ProjectsContextMenuLocation), 10)]
    public class CreateInvoiceInAction : AbstractAction
    {
        /// <summary>
        /// Creates the invoice locally, unlike CreateInvoiceAction, which sends one to the other
        /// application.
        /// </summary>
        protected override void Execute() => Helpers.ExecuteCreateInvoiceInAction();
    }

    [Action("EvvavoCreateQuoteInAction", Name = "Create quote", Icon = "Quote", Description = "New quote from the selected projects")]
    [ActionLayout(typeof(TranslationStudioDefaultContextMenus.ProjectsContextMenuLocation), 9)]
    public class CreateQuoteInAction : AbstractAction
    {
        /// <summary>
        /// Creates the quote locally, unlike CreateQuoteAction.
        /// </summary>
        protected override void Execute() => Helpers.ExecuteCreateQuoteInAction();
    }

    [Action("EvvavoCreateJobAction", Name = "Send job to EvvaVo", Icon = "Report", Description = "New job in the EvvaVo application from the selected project")]
    [ActionLayout(typeof(TranslationStudioDefaultContextMenus.ProjectsContextMenuLocation), 8)]
    public class CreateJobAction : AbstractAction
    {
        /// <summary>
        /// Sends a job built from the selected project to the management application.
        /// </summary>
        protected override void Execute() => Helpers.ExecuteCreateJobAction();
    }

    [Action("EvvavoCreateQuoteAction", Name = "Send quote to EvvaVo", Icon = "Quote", Description = "New quote in the EvvaVo application from the selected project")]
    [ActionLayout(typeof(TranslationStudioDefaultContextMenus.ProjectsContextMenuLocation), 7)]
    public class CreateQuoteAction : AbstractAction
    {
        /// <summary>
        /// Sends a quote to the management application rather than storing one locally.
        /// </summary>
        protected override void Execute() => Helpers.ExecuteCreateQuoteAction();
    }

    [Action("EvvavoCreateInvoiceAction", Name = "Send invoice to EvvaVo", Icon = "Invoice", Description = "New invoice in the EvvaVo application for the selected project")]
    [ActionLayout(typeof(TranslationStudioDefaultContextMenus.ProjectsContextMenuLocation), 6)]
    public class CreateInvoiceAction : AbstractAction
    {
        /// <summary>
        /// Has the lowest ZIndex of the five, 6.
        /// </summary>
        protected override void Execute() => Helpers.ExecuteCreateInvoiceAction();
    }
}
