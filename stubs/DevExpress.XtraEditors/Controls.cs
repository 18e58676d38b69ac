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
        True
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>A colour palette of a skin; no skins are drawn here.</summary>
    public class SkinSvgPalette
    {
        public static class Bezier
        {
            public static SkinSvgPalette OfficeColorful { get; } = new SkinSvgPalette();
        }
    }

    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public void SetSkinStyle(SkinSvgPalette palette) { }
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
