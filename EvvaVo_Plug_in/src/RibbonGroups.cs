using EvvaVo_Plug_in.ViewControllers;
using Sdl.Desktop.IntegrationApi;
using Sdl.Desktop.IntegrationApi.Extensions;

namespace EvvaVo_Plug_in
{
    // The ribbon groups of the management view that the actions are laid out in.

    [RibbonGroup("EvvavoRibbonOperations", typeof(ManagementController), Name = "Operations")]
    public class RibbonOperations : AbstractRibbonGroup { }

    [RibbonGroup("EvvavoRibbonReferenceData", typeof(ManagementController), Name = "Reference data")]
    public class RibbonReferenceData : AbstractRibbonGroup { }

    [RibbonGroup("EvvavoRibbonOptions", typeof(ManagementController), Name = "Options")]
    public class RibbonOptions : AbstractRibbonGroup { }
}
