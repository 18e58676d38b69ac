using Sdl.Desktop.IntegrationApi.Interfaces;
using System;
using System.Collections.Generic;

namespace EvvaVo_Plug_in.Other
{
    /// <summary>
    /// Notification shown inside the EvvaVo group; the project Id string in OtherDetails[0] is what
    /// the invoice and quote handlers parse back.
    /// </summary>
    public class EvvavoNotification : IStudioNotification
    {
        public EvvavoNotification(Guid id)
        {
            Id = id;

            // Both detail lists start empty so callers can Add without null checks.
            AlwaysVisibleDetails = new List<String>();
            OtherDetails = new List<String>();
        }

        public Guid Id { get; }
        public string Title { get; set; }
        public IStudioNotificationCommand LinkAction { get; set; }
        public bool IsExpanderVisible { get; set; }
        public bool IsLinkVisible { get; set; }

        public List<String> AlwaysVisibleDetails { get; set; }
        public List<String> OtherDetails { get; set; }

        public IStudioNotificationCommand Action { get; set; }
        public bool IsActionVisible { get; set; }
    }
}
