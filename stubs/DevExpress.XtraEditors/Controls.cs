// Part of the replacement for the DevExpress WinForms controls (see README): the plain controls,
// the look and feel and the wait form, on System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl { }

    public class XtraForm : Form { }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>A named colour palette of a skin; no skins are drawn here, the name is kept.</summary>
    public class SkinSvgPalette
    {
        SkinSvgPalette(string name) { Name = name; }

        public string Name { get; }

        public static class Bezier
        {
            public static SkinSvgPalette OfficeColorful { get; } = new SkinSvgPalette("Bezier, Office Colorful");
        }
    }

    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public SkinSvgPalette Palette { get; private set; }

        public void SetSkinStyle(SkinSvgPalette palette) => Palette = palette;
    }
}

namespace DevExpress.XtraSplashScreen
{
    public static class SplashScreenManager
    {
        /// <summary>Nothing here shows a wait form, so there is none to close.</summary>
        public static void CloseDefaultWaitForm() { }
    }
}
