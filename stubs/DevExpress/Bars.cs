// Stand-in: replaces DevExpress.XtraBars (bar items, Ribbon, FluentDesignSystem, Navigation's
// AccordionControl) with small System.Windows.Forms controls holding only the members the program uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs { }

    /// <summary>A command; every button showing it follows its Caption and Enabled.</summary>
    public class BarItem : Component
    {
        internal readonly List<Button> Views = new List<Button>();
        string caption = "";
        bool enabled = true;

        public string Caption { get => caption; set { caption = value ?? ""; Views.ForEach(b => b.Text = caption); } }
        public bool Enabled { get => enabled; set { enabled = value; Views.ForEach(b => b.Enabled = value); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public bool VisibleInSearchMenu { get; set; } = true;
        public event ItemClickEventHandler ItemClick;

        public void PerformClick() { if (enabled) ItemClick?.Invoke(this, new ItemClickEventArgs()); }
    }

    public class BarButtonItem : BarItem
    {
        public RibbonItemStyles RibbonStyle { get; set; }
    }

    public class BarItemLink
    {
        public BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class BarItemLinkCollection : DXCollection<BarItemLink>
    {
        /// <summary>
        /// The beginGroup argument is ignored in this stub. In DevExpress, true starts a new group,
        /// drawing a separator before the link.
        /// </summary>
        public BarItemLink Add(BarItem item, bool beginGroup = false)
        {
            var link = new BarItemLink(item);
            Add(link);
            return link;
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonItemStyles { Large, SmallWithText }
    public enum RibbonControlColorScheme { Orange }
    public enum ShowPageHeadersMode { Hide }
    public enum RibbonQuickAccessToolbarLocation { Hidden }

    public class RibbonPageGroup
    {
        internal RibbonPage Page;
        public RibbonPageGroup() { ItemLinks.Changed = () => Page?.Ribbon?.Rebuild(); }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public string Text { get; set; } = "";
        public string Name { get; set; }
        public bool AllowTextClipping { get; set; }
    }

    public class RibbonPage
    {
        internal RibbonControl Ribbon;
        public RibbonPage()
        {
            Groups.Added = g => g.Page = this;
            Groups.Changed = () => Ribbon?.Rebuild();
        }
        public DXCollection<RibbonPageGroup> Groups { get; } = new DXCollection<RibbonPageGroup>();
        public string Text { get; set; } = "";
        public string Name { get; set; }
    }

    /// <summary>Shows the first page's groups as wrapping rows of buttons, each group led by its caption.</summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        int init;
        readonly List<BarItem> shown = new List<BarItem>();

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            BackColor = Color.FromArgb(245, 245, 245);
            Pages.Added = p => p.Ribbon = this;
            Pages.Changed = Rebuild;
        }

        public DXCollection<RibbonPage> Pages { get; } = new DXCollection<RibbonPage>();
        public DXCollection<BarItem> Items { get; } = new DXCollection<BarItem>();
        public BarItem ExpandCollapseItem { get; } = new BarButtonItem();
        public BarItem SearchEditItem { get; } = new BarButtonItem();
        public int MaxItemId { get; set; }
        public RibbonControlColorScheme ColorScheme { get; set; }
        /// <summary>
        /// These display options are only stored in this stub, and no drawing reads them.
        /// DevExpress uses them to show or hide the ribbon's buttons and page headers.
        /// </summary>
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowDisplayOptionsMenuButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public DefaultBoolean ShowMoreCommandsButton { get; set; }
        public DefaultBoolean ShowPageHeadersInFormCaption { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public bool ShowQatLocationSelector { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }

        internal void Rebuild()
        {
            if (init > 0) return;
            SuspendLayout();
            foreach (Control c in Controls.Cast<Control>().ToList()) c.Dispose();
            shown.ForEach(i => i.Views.Clear());
            shown.Clear();
            // Only the first page's groups are shown, and no page tabs are drawn. A DevExpress
            // ribbon shows the selected page and lets the user switch pages.
            foreach (var group in Pages.FirstOrDefault()?.Groups ?? Enumerable.Empty<RibbonPageGroup>())
            {
                Controls.Add(new Label { Text = group.Text, AutoSize = true, ForeColor = Color.Gray });
                foreach (var link in group.ItemLinks)
                {
                    var item = link.Item;
                    var button = new Button { Text = item.Caption, Enabled = item.Enabled, ForeColor = SystemColors.ControlText };
                    button.Size = new Size(TextRenderer.MeasureText(item.Caption, button.Font).Width + 20, 26);
                    button.Click += (s, e) => item.PerformClick();
                    item.Views.Add(button);
                    shown.Add(item);
                    Controls.Add(button);
                }
            }
            ResumeLayout(true);
        }

        /// <summary>Left to right, wrapping; a group caption always stays on the line of its first button.</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            var cs = Controls.Cast<Control>().ToList();
            int x = 4, y = 4;
            for (int i = 0; i < cs.Count; i++)
            {
                var c = cs[i];
                bool caption = c is Label;
                if (caption && x > 4) x += 10;
                int need = c.Width + (caption && i + 1 < cs.Count && !(cs[i + 1] is Label) ? cs[i + 1].Width + 4 : 0);
                if (x > 4 && x + need > Width - 4) { x = 4; y += 30; }
                c.Location = new Point(x, y + (caption ? (26 - c.Height) / 2 : 0));
                x += c.Width + 4;
            }
            int h = cs.Count == 0 ? 0 : y + 34;
            if (Height != h) Height = h;
        }

        public void BeginInit() => init++;
        public void EndInit() { if (--init <= 0) { init = 0; Rebuild(); } }
    }
}

namespace DevExpress.XtraBars.FluentDesignSystem
{
    public class FluentDesignForm : XtraEditors.XtraForm
    {
        public FluentDesignFormContainer ControlContainer { get; set; }
        public FluentDesignFormControl FluentDesignFormControl { get; set; }
        public Control NavigationControl { get; set; }
    }

    /// <summary>The panel that hosts the pages.</summary>
    public class FluentDesignFormContainer : Panel { }

    /// <summary>Title strip docked on top; shows the form's caption.</summary>
    public class FluentDesignFormControl : Control, ISupportInitialize
    {
        FluentDesignForm form;
        public FluentDesignFormControl()
        {
            Dock = DockStyle.Top;
            Height = 31;
            BackColor = Color.FromArgb(96, 44, 132);
            ForeColor = Color.White;
            ResizeRedraw = true;
        }
        public FluentDesignForm FluentDesignForm
        {
            get => form;
            set { form = value; if (value != null) value.TextChanged += (s, e) => Invalidate(); }
        }
        public DXCollection<BarItem> Items { get; } = new DXCollection<BarItem>();
        public FluentFormDefaultManager Manager { get; set; }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, form?.Text ?? Text, Font, new Rectangle(10, 0, Width - 10, Height), ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class FluentFormDefaultManager : Component, ISupportInitialize
    {
        public FluentFormDefaultManager() { }
        public FluentFormDefaultManager(IContainer container) { container?.Add(this); }
        public bool DockingEnabled { get; set; }
        public Form Form { get; set; }
        public DXCollection<BarItem> Items { get; } = new DXCollection<BarItem>();
        public int MaxItemId { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    public enum ElementStyle { Item }
    public enum HeaderElementType { Text, Image, HeaderControl, ContextButtons }
    public enum ScrollBarMode { Touch }
    public enum AccordionControlViewType { HamburgerMenu }

    public class HeaderElementInfo
    {
        /// <summary>
        /// The header element type is discarded in this stub, so HeaderTemplate changes nothing on
        /// screen. DevExpress arranges an element's header from these entries.
        /// </summary>
        public HeaderElementInfo(HeaderElementType type) { }
    }

    public class AccordionAppearances
    {
        public AppearanceObject AccordionControl { get; } = new AppearanceObject();
    }

    public class ElementAppearances
    {
        public AppearanceObject Default { get; } = new AppearanceObject();
    }

    /// <summary>One entry of the menu.</summary>
    public class AccordionControlElement
    {
        internal AccordionControl Control;
        bool visible = true;
        string text = "";

        void Refresh() => Control?.Invalidate();

        public string Text { get => text; set { text = value ?? ""; Refresh(); } }
        public string Name { get; set; }
        public ElementStyle Style { get; set; }
        /// <summary>
        /// Only stored in this stub, which has no child elements to expand or collapse. In
        /// DevExpress, Expanded shows or hides a group's children.
        /// </summary>
        public bool Expanded { get; set; }
        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value) return;
                visible = value;
                Refresh();
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public bool VisibleInFooter { get; set; } = true;
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public ElementAppearances Appearance { get; } = new ElementAppearances();
        public DXCollection<HeaderElementInfo> HeaderTemplate { get; } = new DXCollection<HeaderElementInfo>();
        public event EventHandler Click;
        public event EventHandler VisibleChanged;

        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A vertical list of the visible elements' texts; a click raises the element's Click.</summary>
    public class AccordionControl : Control, ISupportInitialize
    {
        AccordionControlElement selected, hot;

        public AccordionControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.FromArgb(235, 235, 240);
            Width = 260;
            Elements.Added = e => e.Control = this;
            Elements.Changed = Invalidate;
        }

        public DXCollection<AccordionControlElement> Elements { get; } = new DXCollection<AccordionControlElement>();
        public AccordionAppearances Appearance { get; } = new AccordionAppearances();
        /// <summary>
        /// ScrollBarMode and ViewType are only stored in this stub. There is no scrolling, and the
        /// hamburger view does not collapse the menu as it does in DevExpress.
        /// </summary>
        public ScrollBarMode ScrollBarMode { get; set; }
        public AccordionControlViewType ViewType { get; set; }

        IEnumerable<(AccordionControlElement element, Rectangle bounds, Font font)> Rows()
        {
            int y = 8;
            foreach (var e in Elements.Where(e => e.Visible))
            {
                var font = e.Appearance.Default.Font ?? Appearance.AccordionControl.Font ?? Font;
                int h = font.Height + 20;
                yield return (e, new Rectangle(0, y, Width, h), font);
                y += h;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var (el, r, font) in Rows())
            {
                const int indent = 16;
                if (el == selected || el == hot)
                    using (var b = new SolidBrush(el == selected ? Color.FromArgb(200, 190, 220) : Color.FromArgb(220, 215, 230)))
                        e.Graphics.FillRectangle(b, r);
                TextRenderer.DrawText(e.Graphics, el.Text, font, new Rectangle(indent, r.Y, r.Width - indent, r.Height), ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        AccordionControlElement At(Point p) => Rows().FirstOrDefault(r => r.bounds.Contains(p)).element;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var h = At(e.Location);
            if (h != hot) { hot = h; Cursor = h != null ? Cursors.Hand : Cursors.Default; Invalidate(); }
        }

        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); hot = null; Invalidate(); }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var el = At(e.Location);
            if (el == null || e.Button != MouseButtons.Left) return;
            selected = el;
            Invalidate();
            el.PerformClick();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
