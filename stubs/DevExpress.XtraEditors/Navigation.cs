// Part of the replacement for the DevExpress WinForms controls (see README): a frame that shows one
// page at a time and asks for a page's control the first time the page is selected.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public class NavigationPageBase : Panel
    {
        /// <summary>Handed to QueryControl when the page is selected without a control.</summary>
        public string ControlName { get; set; }
        public string Caption { get; set; }
    }

    public class NavigationPage : NavigationPageBase { }

    /// <summary>The frame's pages; a page added here becomes a child of the frame.</summary>
    public class NavigationPageCollection : Collection<NavigationPageBase>
    {
        readonly NavigationFrame frame;

        internal NavigationPageCollection(NavigationFrame frame)
        {
            this.frame = frame;
        }

        public void AddRange(NavigationPageBase[] pages)
        {
            foreach (var page in pages)
                Add(page);
        }

        protected override void InsertItem(int index, NavigationPageBase item)
        {
            base.InsertItem(index, item);
            item.Dock = DockStyle.Fill;
            item.Visible = item == frame.SelectedPage;
            if (item.Parent != frame) frame.Controls.Add(item);
        }

        protected override void RemoveItem(int index)
        {
            var page = this[index];
            base.RemoveItem(index);
            frame.Controls.Remove(page);
        }
    }

    public class QueryControlEventArgs : EventArgs
    {
        public QueryControlEventArgs(NavigationPageBase page)
        {
            Page = page;
        }

        public NavigationPageBase Page { get; }
        public string ControlName => Page.ControlName;
        /// <summary>Set by the handler: the control the page shows.</summary>
        public Control Control { get; set; }
    }

    public delegate void QueryControlEventHandler(object sender, QueryControlEventArgs e);

    public class SelectedPageChangedEventArgs : EventArgs
    {
        public SelectedPageChangedEventArgs(NavigationPageBase oldPage, NavigationPageBase page)
        {
            OldPage = oldPage;
            Page = page;
        }

        public NavigationPageBase OldPage { get; }
        public NavigationPageBase Page { get; }
    }

    public delegate void SelectedPageChangedEventHandler(object sender, SelectedPageChangedEventArgs e);

    public class TransitionAnimationProperties
    {
        public int FrameInterval { get; set; }
    }

    /// <summary>
    /// Shows its selected page. A selection made between BeginInit and EndInit takes effect at
    /// EndInit, when the handlers are attached.
    /// </summary>
    public class NavigationFrame : Panel, ISupportInitialize
    {
        NavigationPageBase selectedPage;
        NavigationPageBase pendingPage;
        bool initializing;

        public NavigationFrame()
        {
            Pages = new NavigationPageCollection(this);
        }

        public NavigationPageCollection Pages { get; }
        public TransitionAnimationProperties TransitionAnimationProperties { get; } = new TransitionAnimationProperties();

        public event QueryControlEventHandler QueryControl;
        public event SelectedPageChangedEventHandler SelectedPageChanged;

        public NavigationPageBase SelectedPage
        {
            get => initializing ? pendingPage : selectedPage;
            set
            {
                if (initializing) pendingPage = value;
                else Select(value);
            }
        }

        /// <summary>A new page holding the control, added to Pages.</summary>
        public NavigationPage AddPage(Control control)
        {
            var page = new NavigationPage();
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            Pages.Add(page);
            return page;
        }

        public void BeginInit() => initializing = true;

        public void EndInit()
        {
            initializing = false;
            if (pendingPage != null) Select(pendingPage);
            pendingPage = null;
        }

        void Select(NavigationPageBase page)
        {
            if (page == selectedPage) return;
            foreach (var item in Pages)
                item.Visible = item == page;
            if (page != null && page.Controls.Count == 0 && !string.IsNullOrEmpty(page.ControlName))
            {
                var e = new QueryControlEventArgs(page);
                QueryControl?.Invoke(this, e);
                if (e.Control != null)
                {
                    e.Control.Dock = DockStyle.Fill;
                    page.Controls.Add(e.Control);
                }
            }
            var oldPage = selectedPage;
            selectedPage = page;
            SelectedPageChanged?.Invoke(this, new SelectedPageChangedEventArgs(oldPage, page));
        }
    }
}
