using System;
using System.Drawing;
using Sdl.Desktop.IntegrationApi.Interfaces;

namespace EvvaVo_Plug_in.Other
{
    /// <summary>
    /// A notification button: its text, tooltip and icon, and the action it runs.
    /// </summary>
    public class RelayCommand : IStudioNotificationCommand
    {
        readonly Action action;

        public RelayCommand(Action action)
        {
            this.action = action;
        }

        public string CommandText { get; set; }
        public string CommandToolTip { get; set; }
        public Image CommandIcon { get; set; }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => action();
    }
}
