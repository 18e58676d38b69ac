/*
 * Gives typed access to bitmaps stored in the embedded Res1 resources, each looked up by its name
 * on demand.
 */
using System.Drawing;
using System.Resources;

namespace EltaRix.Views
{
    /// <summary>
    /// The toolbar images of MainView, from Res1.resx.
    /// </summary>
    internal static class Res1
    {
        static ResourceManager resourceManager;

        /// <summary>
        /// Created on first use and then kept; the base name must match the embedded resource's
        /// full name, or every lookup fails.
        /// </summary>
        static ResourceManager ResourceManager => resourceManager ?? (resourceManager = new ResourceManager("EltaRix.Views.Res1", typeof(Res1).Assembly));

        /// <summary>
        /// Each property reads the resource anew on every call; a name with no entry gives null,
        /// which the cast passes through.
        /// </summary>
        internal static Bitmap Currency => (Bitmap)ResourceManager.GetObject("Currency");
        internal static Bitmap Customer => (Bitmap)ResourceManager.GetObject("Customer");
        internal static Bitmap Fuzzy => (Bitmap)ResourceManager.GetObject("Fuzzy");
        internal static Bitmap FuzzyKit => (Bitmap)ResourceManager.GetObject("FuzzyKit");
        internal static Bitmap Invoice => (Bitmap)ResourceManager.GetObject("Invoice");
        internal static Bitmap Lang => (Bitmap)ResourceManager.GetObject("Lang");
        internal static Bitmap LangPair => (Bitmap)ResourceManager.GetObject("LangPair");
        internal static Bitmap Price => (Bitmap)ResourceManager.GetObject("Price");
        internal static Bitmap Quote => (Bitmap)ResourceManager.GetObject("Quote");
        internal static Bitmap Service => (Bitmap)ResourceManager.GetObject("Service");
        internal static Bitmap Settings => (Bitmap)ResourceManager.GetObject("Settings");
        internal static Bitmap Tax => (Bitmap)ResourceManager.GetObject("Tax");
        internal static Bitmap Unit => (Bitmap)ResourceManager.GetObject("Unit");
        /// <summary>
        /// The lower-case name stays as it is, since it must equal the key in the resource file.
        /// </summary>
        internal static Bitmap chart => (Bitmap)ResourceManager.GetObject("chart");
    }
}
