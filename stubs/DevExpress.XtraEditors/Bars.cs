// Part of the replacement for the DevExpress WinForms controls (see README): a bar manager whose bars
// are tool strips with a button per link.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// At BarManager.EndInit each bar becomes a wrapping row of flat buttons, one per link, and
    /// each button raises its item's ItemClick. The bar then goes into the dock control whose Dock
    /// has the same name as the bar's DockStyle. Only Top exists here, where DevExpress also docks
    /// bars at the other sides.
    /// </summary>
    public enum BarDockStyle { Top }

    public enum BarItemPaintStyle { CaptionGlyph }

    public enum BarLinkUserDefines { PaintStyle }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItemImageOptions
    {
        public Image Image { get; set; }
    }

    public class BarItem : Component
    {
        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();

        public event ItemClickEventHandler ItemClick;

        public void PerformClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
    }

    public class BarLargeButtonItem : BarItem { }

    public class BarHeaderItem : BarItem { }

    /// <summary>One link of a bar: the item it shows.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        /// <summary>
        /// The user defines and paint style are dropped here, so every link shows its caption under
        /// its image.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, BarItemPaintStyle paintStyle) : this(item) { }

        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string keyTip, bool beginGroup, bool mostRecentlyUsed, bool visible,
            int width, Image image, BarItemPaintStyle paintStyle) : this(item, beginGroup) { }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    public class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }
    }

    /// <summary>A row of buttons, one per link, that wraps when the row is full.</summary>
    public class Bar : FlowLayoutPanel
    {
        public Bar()
        {
            AutoSize = true;
            Dock = System.Windows.Forms.DockStyle.Top;
        }

        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public OptionsBar OptionsBar { get; } = new OptionsBar();
    }

    public class BarDockControl : Panel
    {
        public BarManager Manager { get; set; }
    }

    /// <summary>At EndInit each bar goes into the dock control on its side, with a button per link.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            container?.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public Control Form { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (var bar in Bars)
            {
                bar.Controls.Clear();
                foreach (var link in bar.LinksPersistInfo)
                {
                    var item = link.Item;
                    var button = new Button
                    {
                        Text = item.Caption,
                        Name = item.Name,
                        Image = item.ImageOptions.Image,
                        TextImageRelation = TextImageRelation.ImageAboveText,
                        FlatStyle = FlatStyle.Flat,
                        AutoSize = true,
                        Margin = new Padding(link.BeginGroup ? 12 : 2, 2, 2, 2)
                    };
                    button.FlatAppearance.BorderSize = 0;
                    button.Click += (s, e) => item.PerformClick();
                    bar.Controls.Add(button);
                }
                // A bar with no dock control on its side keeps its buttons but is never put on the
                // form.
                var dock = DockControls.FirstOrDefault(x => x.Dock.ToString() == bar.DockStyle.ToString());
                if (dock == null) continue;
                dock.Controls.Add(bar);
                // The dock control follows the bar: its height when the bar wraps, none when it is hidden.
                EventHandler fit = (s, e) => dock.Height = bar.Visible ? bar.Height : 0;
                bar.SizeChanged += fit;
                bar.VisibleChanged += fit;
                fit(bar, EventArgs.Empty);
            }
        }
    }
}
