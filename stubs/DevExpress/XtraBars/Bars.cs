// Stand-in for the DevExpress XtraBars bar system on Windows Forms tool strips: a Bar is a ToolStrip
// docked on the manager's Form, a PopupMenu is a ContextMenuStrip, a BarSubItem is a drop-down.
// One BarItem can be linked into several bars and menus; each link is its own ToolStripItem that
// mirrors the item's caption, hint, image, visibility, enabled and pressed state, and a click on any
// link raises the item's ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Only Always and Never exist here, and only Always shows a link. DevExpress's
    /// BarItemVisibility also has OnlyInCustomizing and OnlyInRuntime.
    /// </summary>
    public enum BarItemVisibility
    {
        Always,
        Never
    }

    /// <summary>
    /// DevExpress also has CheckDropDown. Here only Check changes what a click does, by toggling
    /// Down, and DropDown makes a plain button like Default, whereas DevExpress gives a DropDown
    /// button an arrow that opens its drop-down control.
    /// </summary>
    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown
    }

    public enum BarItemPaintStyle
    {
        Standard,
        CaptionGlyph,
        CaptionInMenu
    }

    public enum BarLinkUserDefines
    {
        PaintStyle
    }

    public enum BarDockStyle
    {
        /// <summary>
        /// Top is the only value here, while DevExpress's BarDockStyle also has None, Left, Right,
        /// Bottom and Standalone. BarManager.EndInit docks every bar at the top, whatever DockStyle
        /// holds.
        /// </summary>
        Top
    }

    public enum BarCanDockStyle
    {
        Top
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarManagerCategory
    {
        public BarManagerCategory(string name, Guid guid)
        {
            Name = name;
            Guid = guid;
        }

        public string Name { get; }
        public Guid Guid { get; }
    }

    // One place of an item in a bar, menu or sub menu.
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, BarItemPaintStyle paintStyle)
            : this(item, false)
        {
            PaintStyle = paintStyle;
        }

        /// <summary>
        /// userDefines, keyTip, recent, visible, width and userValue are dropped here, and
        /// paintStyle is always applied, so a link given visible = false still shows. DevExpress
        /// keeps these values on the link and applies those that userDefines flags.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string keyTip, bool beginGroup, bool recent, bool visible, int width, object userValue, BarItemPaintStyle paintStyle)
            : this(item, beginGroup)
        {
            PaintStyle = paintStyle;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
        public BarItemPaintStyle PaintStyle { get; }

        // Adds the ToolStripItems of these links to a bar or menu.
        internal static void Build(ToolStripItemCollection target, IEnumerable<LinkPersistInfo> links, BarManager manager, bool inMenu)
        {
            foreach (var info in links)
            {
                if (info.Item != null)
                {
                    info.Item.AddLink(target, info, manager, inMenu);
                }
            }
        }
    }

    public class BarItem : Component
    {
        private readonly List<Link> m_links = new List<Link>();
        private string m_caption = string.Empty;
        private string m_hint = string.Empty;
        private int m_imageIndex = -1;
        private bool m_enabled = true;
        private BarItemVisibility m_visibility;
        private ImageList m_imageSource;
        private int m_imageSourceIndex = -1;
        private Image m_image;

        public string Name { get; set; }
        public int Id { get; set; }
        public Guid CategoryGuid { get; set; }
        public string Description { get; set; }
        public BarManager Manager { get; set; }

        public string Caption
        {
            get => m_caption;
            set { m_caption = value; UpdateLinks(); }
        }

        public string Hint
        {
            get => m_hint;
            set { m_hint = value; UpdateLinks(); }
        }

        // Index into the manager's Images.
        public int ImageIndex
        {
            get => m_imageIndex;
            set { m_imageIndex = value; UpdateLinks(); }
        }

        public bool Enabled
        {
            get => m_enabled;
            set { m_enabled = value; UpdateLinks(); }
        }

        public BarItemVisibility Visibility
        {
            get => m_visibility;
            set { m_visibility = value; UpdateLinks(); }
        }

        public event ItemClickEventHandler ItemClick;

        internal void AddLink(ToolStripItemCollection target, LinkPersistInfo info, BarManager manager, bool inMenu)
        {
            Manager = Manager ?? manager;
            var link = new Link { Style = info.PaintStyle, InMenu = inMenu, Ui = CreateLinkItem(inMenu) };
            link.Ui.Tag = this;
            if (info.BeginGroup && target.Count > 0)
            {
                link.Separator = new ToolStripSeparator();
                target.Add(link.Separator);
            }
            link.Ui.Click += (s, e) => OnLinkClick();
            target.Add(link.Ui);
            m_links.Add(link);
            UpdateLink(link);
        }

        internal virtual ToolStripItem CreateLinkItem(bool inMenu)
        {
            return inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
        }

        internal virtual void OnLinkClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        internal virtual void UpdateLink(Link link)
        {
            Image image = CurrentImage();
            bool visible = m_visibility == BarItemVisibility.Always;
            link.Ui.Text = m_caption;
            link.Ui.ToolTipText = m_hint;
            link.Ui.Image = image;
            link.Ui.Enabled = m_enabled;
            link.Ui.Available = visible;
            link.Ui.DisplayStyle = link.InMenu || image == null || link.Style == BarItemPaintStyle.CaptionGlyph
                ? ToolStripItemDisplayStyle.ImageAndText
                : ToolStripItemDisplayStyle.Image;
            if (link.Separator != null)
            {
                link.Separator.Available = visible;
            }
        }

        // The image at ImageIndex in the manager's Images, fetched again only when either changes.
        private Image CurrentImage()
        {
            var images = Manager?.Images;
            if (images != m_imageSource || m_imageIndex != m_imageSourceIndex)
            {
                m_imageSource = images;
                m_imageSourceIndex = m_imageIndex;
                m_image = images != null && m_imageIndex >= 0 && m_imageIndex < images.Images.Count ? images.Images[m_imageIndex] : null;
            }
            return m_image;
        }

        internal void UpdateLinks()
        {
            foreach (var link in m_links)
            {
                UpdateLink(link);
            }
        }

        internal class Link
        {
            public ToolStripItem Ui;
            public ToolStripSeparator Separator;
            public BarItemPaintStyle Style;
            public bool InMenu;
        }
    }

    public class BarButtonItem : BarItem
    {
        private bool m_down;

        public BarButtonStyle ButtonStyle { get; set; }

        // Pressed state of a Check button; a change raises DownChanged.
        public bool Down
        {
            get => m_down;
            set
            {
                if (m_down == value)
                {
                    return;
                }
                m_down = value;
                UpdateLinks();
                DownChanged?.Invoke(this, new ItemClickEventArgs(this));
            }
        }

        public event ItemClickEventHandler DownChanged;

        internal override void OnLinkClick()
        {
            if (ButtonStyle == BarButtonStyle.Check)
            {
                Down = !Down;
            }
            base.OnLinkClick();
        }

        internal override void UpdateLink(Link link)
        {
            base.UpdateLink(link);
            if (link.Ui is ToolStripButton button)
            {
                button.Checked = m_down;
            }
            else if (link.Ui is ToolStripMenuItem menuItem)
            {
                menuItem.Checked = m_down;
            }
        }
    }

    // A drop-down holding its own links.
    public class BarSubItem : BarItem
    {
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        internal override ToolStripItem CreateLinkItem(bool inMenu)
        {
            var item = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            LinkPersistInfo.Build(item.DropDownItems, LinksPersistInfo, Manager, true);
            return item;
        }
    }

    /// <summary>
    /// The body is empty. DevExpress fills this item with the open MDI child windows, while here it
    /// is a plain button or menu entry that only shows its caption and raises ItemClick.
    /// </summary>
    public class BarMdiChildrenListItem : BarItem
    {
    }

    public class OptionsBar
    {
        public bool UseWholeRow { get; set; }
    }

    // A tool bar: its links are built and it is docked on the manager's Form when the manager's
    // initialisation ends.
    public class Bar : ToolStrip
    {
        public string BarName { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
    }

    // The bars dock on the manager's Form directly; a BarDockControl only holds its place.
    public class BarDockControl : Control
    {
    }

    public class PopupMenu : ContextMenuStrip, ISupportInitialize
    {
        private int m_built;

        public PopupMenu(IContainer container)
            : base(container)
        {
        }

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarManager Manager { get; set; }

        public event CancelEventHandler BeforePopup;

        protected override void OnOpening(CancelEventArgs e)
        {
            BuildPending();
            BeforePopup?.Invoke(this, e);
            base.OnOpening(e);
        }

        // Links added after initialisation join the menu when it next opens.
        private void BuildPending()
        {
            LinkPersistInfo.Build(Items, LinksPersistInfo.GetRange(m_built, LinksPersistInfo.Count - m_built), Manager, true);
            m_built = LinksPersistInfo.Count;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            BuildPending();
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        private ImageList m_images;

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public Docking.DockManager DockManager { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public Control Form { get; set; }
        public int MaxItemId { get; set; }

        public ImageList Images
        {
            get => m_images;
            set
            {
                m_images = value;
                foreach (var item in Items)
                {
                    item.UpdateLinks();
                }
            }
        }

        public void BeginInit()
        {
        }

        // Builds the bars' links and docks the bars on Form.
        public void EndInit()
        {
            foreach (var item in Items)
            {
                item.Manager = item.Manager ?? this;
            }
            foreach (var bar in Bars)
            {
                if (bar.Parent == null)
                {
                    LinkPersistInfo.Build(bar.Items, bar.LinksPersistInfo, this, false);
                    bar.Dock = System.Windows.Forms.DockStyle.Top;
                    Form?.Controls.Add(bar);
                }
            }
        }

        public void BeginUpdate()
        {
            foreach (var bar in Bars)
            {
                bar.SuspendLayout();
            }
        }

        public void EndUpdate()
        {
            foreach (var bar in Bars)
            {
                bar.ResumeLayout(true);
            }
        }

        // A right click on the control opens the menu.
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            menu.Manager = menu.Manager ?? this;
            control.ContextMenuStrip = menu;
        }
    }
}

namespace DevExpress.XtraBars.Docking
{
    public class DockingOptions
    {
        public bool ShowAutoHideButton { get; set; }
        public bool ShowCloseButton { get; set; }
    }

    // No dock panels are used; the manager only keeps what the designer sets.
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager(IContainer container)
        {
            container.Add(this);
        }

        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public Control Form { get; set; }
        public List<string> TopZIndexControls { get; } = new List<string>();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
