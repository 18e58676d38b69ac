using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using EltaRix.HelpersUI;
using EltaRix.Model.Other;
using Sdl.TranslationStudioAutomation.IntegrationApi;

namespace EvvaVo_Plug_in
{
    public static class HelpersUI
    {
        /// <summary>
        /// Stores each project Studio lists that the database doesn't hold yet (matched by file
        /// path) and returns the ones it added.
        /// </summary>
        public static List<TradosProjectDb> SyncProjects(Session session)
        {
            var stored = new HashSet<string>(session.Query<TradosProjectDb>().Select(x => x.FilePath));
            return SdlTradosStudio.Application.GetController<ProjectsController>().GetAllProjects()
                .Where(x => !stored.Contains(x.FilePath))
                .Select(x => TradosProjects.Store(session, x))
                .ToList();
        }
    }
}
