// The start of the program here: a stand-in window that plays Trados Studio's part, and no more.
// It loads the plug-in as Studio would (its initializer runs once), then shows what the plug-in
// adds: its views with their explorer bars, its ribbon, the projects list and its actions, the
// editor's view parts, and notifications.
using System;
using System.Reflection;
using System.Windows.Forms;
using Sdl.TranslationStudioAutomation.IntegrationApi;

namespace StudioHost
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            var window = new HostWindow();
            SdlTradosStudio.Application.LoadPlugin(Assembly.Load("EvvaVo_Plug_in"));
            window.ShowPlugin();
            Application.Run(window);
        }
    }
}
