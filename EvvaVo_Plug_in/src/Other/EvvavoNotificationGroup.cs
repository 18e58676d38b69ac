/*
 * Keeps the plugin's notifications under one fixed key so Studio can publish them as a single
 * group. The list is created once in the constructor, and its setter ignores assignments, so
 * callers can only add to or remove from that same collection.
 */
using Sdl.Desktop.IntegrationApi.Interfaces;
using System;
using System.Collections.ObjectModel;

namespace EvvaVo_Plug_in.Other
{
    public class EvvavoNotificationGroup : IStudioGroupNotification
    {
        private readonly ObservableCollection<IStudioNotification> _notifications;

        public EvvavoNotificationGroup(string key)
        {
            Key = key;
            _notifications = new ObservableCollection<IStudioNotification>();
        }

        public string Title { get; set; }
        public IStudioNotificationCommand Action { get; set; }
        public bool IsActionVisible { get; set; }
        public string Key { get; }

        public ObservableCollection<IStudioNotification> Notifications 
        { 
            get => _notifications; 
            set { } 
        }
    }
}
