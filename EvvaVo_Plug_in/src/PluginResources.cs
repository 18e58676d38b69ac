using System.Drawing;
using System.Resources;

namespace EvvaVo_Plug_in
{
    /// <summary>
    /// The plug-in's images, from PluginResources.resx; Studio finds the icons its attributes name there.
    /// </summary>
    internal static class PluginResources
    {
        static ResourceManager resourceManager;

        static ResourceManager ResourceManager => resourceManager ?? (resourceManager = new ResourceManager("EvvaVo_Plug_in.PluginResources", typeof(PluginResources).Assembly));

        internal static Bitmap Invoice => (Bitmap)ResourceManager.GetObject("Invoice");
        internal static Bitmap Quote => (Bitmap)ResourceManager.GetObject("Quote");
    }
}
