/*
 * Docks a time-tracking panel at the bottom of the editor view. A single panel, created on first
 * use, is shared by all instances of the controller. Each time the content is requested, the panel
 * is told about the editor's active document, if there is one, before it is returned.
 */
using EltaRix.ViewPart;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using System;
using System.Windows.Forms;

namespace EvvaVo_Plug_in.ViewControllers
{
    [ViewPartAttribute(Id = "EvvavoTimeTrackerViewPart",
        Name = "EvvaVo time tracker",
        Description = "Track working time for invoicing",
        Icon = "Time"
        )]
    [ViewPartLayout(
        Dock = DockType.Bottom, 
        LocationByType = typeof(EditorController))]
    public class TimeTrackerViewPartController : AbstractViewPartController
    {
        private static readonly Lazy<TimeTrackerViewPart> _control = new Lazy<TimeTrackerViewPart>(() => new TimeTrackerViewPart());

        protected override Control GetContentControl()
        {            
            TimeTrackerViewPart c = _control.Value;
            EditorController ed = SdlTradosStudio.Application.GetController<EditorController>();

            // With no editor controller or no open document, the panel is returned without being
            // given a document.
            if (ed?.ActiveDocument != null)
            {
                c?.DetermineDocumentOnViewPartOpening(ed.ActiveDocument);
            }

            return _control.Value;
        }

        protected override void Initialize()
        {
        }
    }
}
