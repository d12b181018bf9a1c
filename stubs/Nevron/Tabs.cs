// Stand-in for the Nevron UI control library (not served by any registry), written from the calls in
// this project: a tab control whose first child is the tab strip and whose pages follow it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    /// <summary>What the strip does when the tabs are wider than it: both modes narrow the tabs to fit.</summary>
    public enum TabFitMode
    {
        None,
        SquishTabs,
        ShrinkShowScrollButtons
    }

    /// <summary>A page of a tab control; its caption is its <see cref="Control.Text"/>.</summary>
    public class NTabPage : Panel
    {
        /// <summary>Inside a tab control a page shows exactly when it is the selected one.</summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(Parent is NTabControl owner ? owner.SelectedTab == this : value);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            (Parent as NTabControl)?.Strip.Invalidate();
        }
    }

    /// <summary>The pages of a tab control, in their order.</summary>
    public class NTabPageCollection
    {
        private readonly NTabControl owner;

        internal NTabPageCollection(NTabControl owner) { this.owner = owner; }

        public NTabPage this[int index] => owner.Pages[index];
        public int Count => owner.Pages.Count;
        public int IndexOf(NTabPage page) => page == null ? -1 : owner.Pages.IndexOf(page);
        public void Insert(int index, NTabPage page) => owner.InsertPage(index, page);
        public void RemoveAt(int index) => owner.Controls.Remove(owner.Pages[index]);
    }

    /// <summary>
    /// The row of tabs at the top of a tab control. Its <see cref="Tabs"/> are the pages in the order
    /// shown, which dragging a tab changes when the control allows it.
    /// </summary>
    public class NTabStrip : Control
    {
        private readonly NTabControl owner;
        internal readonly List<NTabPage> Order = new List<NTabPage>();
        private NTabPage pressed;

        internal NTabStrip(NTabControl owner)
        {
            this.owner = owner;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint, true);
        }

        public IReadOnlyList<NTabPage> Tabs => Order;

        private Rectangle[] TabBounds(Graphics g)
        {
            var widths = new int[Order.Count];
            int total = 0;
            for (int i = 0; i < Order.Count; i++)
            {
                widths[i] = TextRenderer.MeasureText(g, Order[i].Text, Font).Width + 20;
                total += widths[i];
            }
            int room = Width - 4;
            var r = new Rectangle[Order.Count];
            int x = 2;
            for (int i = 0; i < Order.Count; i++)
            {
                int w = total > room && owner.TabFitMode != TabFitMode.None ? Math.Max(24, widths[i] * room / total) : widths[i];
                r[i] = new Rectangle(x, 2, w, Height - 2);
                x += w;
            }
            return r;
        }

        private NTabPage TabAt(Point p)
        {
            using (var g = CreateGraphics())
            {
                var r = TabBounds(g);
                for (int i = 0; i < r.Length; i++)
                    if (r[i].Contains(p))
                        return Order[i];
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = TabAt(e.Location);
            if (pressed != null && owner.Selectable && (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right))
                owner.SelectedTab = pressed;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            var target = TabAt(e.Location);
            if (e.Button == MouseButtons.Left && owner.AllowTabReorder && pressed != null && target != null && target != pressed)
            {
                int to = Order.IndexOf(target);
                Order.Remove(pressed);
                Order.Insert(to, pressed);
                Invalidate();
            }
            pressed = null;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var pal = owner.Palette;
            using (var back = new SolidBrush(owner.BackColor))
                e.Graphics.FillRectangle(back, ClientRectangle);
            var r = TabBounds(e.Graphics);
            using (var border = new Pen(pal.ControlBorder))
            {
                e.Graphics.DrawLine(border, 0, Height - 1, Width, Height - 1);
                for (int i = 0; i < r.Length; i++)
                {
                    bool selected = Order[i] == owner.SelectedTab;
                    var tab = selected ? r[i] : new Rectangle(r[i].X, r[i].Y + 2, r[i].Width, r[i].Height - 2);
                    using (var fill = new SolidBrush(selected ? pal.ControlLight : pal.ControlDark))
                        e.Graphics.FillRectangle(fill, tab.X, tab.Y, tab.Width - 1, tab.Height);
                    e.Graphics.DrawRectangle(border, tab.X, tab.Y, tab.Width - 1, tab.Height - (selected ? 0 : 1));
                    TextRenderer.DrawText(e.Graphics, Order[i].Text, Font, tab, owner.ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                }
            }
        }
    }

    /// <summary>
    /// A tab control: <c>Controls[0]</c> is its <see cref="NTabStrip"/>, every <see cref="NTabPage"/> added
    /// to it becomes a page, and only the selected page shows.
    /// </summary>
    public class NTabControl : Control, NControlBase
    {
        private readonly NPalette palette;
        internal readonly List<NTabPage> Pages = new List<NTabPage>();
        internal readonly NTabStrip Strip;
        private int selectedIndex = -1;
        private NTabPage shown;

        public NTabControl()
        {
            palette = PaletteHelper.Init(this, false);
            Strip = new NTabStrip(this);
            Controls.Add(Strip);
            TabPages = new NTabPageCollection(this);
        }

        public NTabPageCollection TabPages { get; }
        public bool AllowTabReorder { get; set; }
        public bool Selectable { get; set; } = true;
        public TabFitMode TabFitMode { get; set; }

        public event EventHandler SelectedTabChanged;

        /// <summary>
        /// The index of the selected page. An index with no page yet is kept and selects the page that is
        /// later inserted there.
        /// </summary>
        public int SelectedIndex
        {
            get => selectedIndex >= 0 && selectedIndex < Pages.Count ? selectedIndex : -1;
            set
            {
                selectedIndex = value;
                ShowSelected();
            }
        }

        public NTabPage SelectedTab
        {
            get => SelectedIndex >= 0 ? Pages[selectedIndex] : null;
            set
            {
                int i = Pages.IndexOf(value);
                if (i >= 0)
                    SelectedIndex = i;
            }
        }

        public NPalette Palette { get => palette; set => ApplyPalette(value); }

        public void ApplyPalette(NPalette p)
        {
            PaletteHelper.Apply(this, palette, p, false);
            Strip.Invalidate();
        }

        internal void InsertPage(int index, NTabPage page)
        {
            Pages.Insert(index, page);
            if (index <= selectedIndex && index != selectedIndex)
                selectedIndex++;
            Controls.Add(page);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is NTabPage page)
            {
                if (!Pages.Contains(page))
                    Pages.Add(page);
                Strip.Order.Insert(Math.Min(Pages.IndexOf(page), Strip.Order.Count), page);
                page.Visible = false;
                if (selectedIndex < 0)
                    selectedIndex = 0;
                ShowSelected();
                PerformLayout();
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is NTabPage page && Pages.Contains(page))
            {
                int i = Pages.IndexOf(page);
                Pages.RemoveAt(i);
                Strip.Order.Remove(page);
                if (i < selectedIndex || selectedIndex >= Pages.Count)
                    selectedIndex = Math.Max(Pages.Count > 0 ? 0 : -1, selectedIndex - 1);
                ShowSelected();
            }
        }

        private void ShowSelected()
        {
            var page = SelectedTab;
            foreach (var p in Pages)
                if (p != page)
                    p.Visible = false;
            if (page != null)
            {
                page.Visible = true;
            }
            Strip.Invalidate();
            if (page != shown)
            {
                shown = page;
                SelectedTabChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                ShowSelected();
        }

        /// <summary>The strip across the top, each page in the rest less the padding.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            int top = Math.Max(Padding.Top, 24);
            Strip.SetBounds(0, 0, Width, top - 2);
            var area = new Rectangle(Padding.Left, top, Math.Max(0, Width - Padding.Left - Padding.Right),
                Math.Max(0, Height - top - Padding.Bottom));
            foreach (var p in Pages)
                p.Bounds = area;
        }
    }
}
