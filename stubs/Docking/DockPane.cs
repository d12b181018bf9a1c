// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SmartX.Controls.Docking
{
    /// <summary>
    /// A group of contents shown as tabs over one area: the document area, a side of the panel
    /// or a floating window. One content (ActiveContent) is visible at a time.
    /// </summary>
    public class DockPane : UserControl
    {
        private readonly DockContentCollection m_contents = new DockContentCollection();
        private readonly PaneStrip m_strip;
        private readonly Panel m_contentArea;
        private IDockContent m_activeContent;
        private bool m_closing;
        private bool m_constructing;

        protected internal DockPane(IDockContent content, DockState dockState, bool show)
        {
            if (content == null)
                throw new ArgumentNullException("content");
            DockPanel = content.DockHandler.DockPanel;
            if (DockPanel == null)
                throw new ArgumentException("The content has no DockPanel");
            // Auto-hide states are folded into the plain side here, so the pane is always docked
            // open at that side; the library's DockPane keeps the auto-hide state as its DockState
            // and shows such contents from a strip at the panel's edge.
            DockState = DockHelper.ToShownState(dockState);
            NestedDockingStatus = new NestedDockingStatus(this);

            m_contentArea = new Panel { Dock = DockStyle.Fill };
            m_strip = new PaneStrip(this) { Dock = DockStyle.Top };
            Controls.Add(m_contentArea);
            Controls.Add(m_strip);

            DockPanel.AddPane(this);
            // Until its first content is in, the pane is not taken for an empty one.
            m_constructing = true;
            if (DockState != DockState.Float)
                DockTo(DockPanel.DockWindows[DockState]);
            m_constructing = false;

            if (show)
                content.DockHandler.Pane = this;
            else if (DockState == DockState.Float)
                content.DockHandler.FloatPane = this;
            else
                content.DockHandler.PanelPane = this;
        }

        public DockPanel DockPanel { get; private set; }

        public DockState DockState { get; private set; }

        public bool IsFloat { get { return DockState == DockState.Float; } }

        public DockContentCollection Contents { get { return m_contents; } }

        /// <summary>
        /// The contents this pane shows now: those that use it as their pane and are not hidden.
        /// </summary>
        public DockContentCollection DisplayingContents
        {
            get
            {
                var list = new DockContentCollection();
                foreach (IDockContent c in m_contents)
                    if (c.DockHandler.Pane == this && !c.DockHandler.IsHidden)
                        list.Add(c);
                return list;
            }
        }

        public bool IsHidden { get { return DisplayingContents.Count == 0; } }

        public NestedDockingStatus NestedDockingStatus { get; private set; }

        public INestedPanesContainer NestedPanesContainer { get; private set; }

        public FloatWindow FloatWindow { get { return NestedPanesContainer as FloatWindow; } }

        public DockWindow DockWindow { get { return NestedPanesContainer as DockWindow; } }

        public bool IsActivated
        {
            get { return m_activeContent != null && DockPanel.ActiveContent == m_activeContent; }
        }

        public IDockContent ActiveContent
        {
            get { return m_activeContent; }
            set
            {
                // A content that is not displayed here is ignored without a word, and null picks
                // the first displayed content; the library's DockPane setter throws
                // InvalidOperationException for a value not in DisplayingContents, and for null
                // while contents are still displayed.
                if (value != null && (!m_contents.Contains(value) || value.DockHandler.Pane != this))
                    return;
                if (m_activeContent == value)
                    return;
                m_activeContent = value;
                // None active: the first content shown takes its place, if any.
                if (value == null)
                    RefreshChanges();
                else
                    ShowActive();
            }
        }

        public void Activate()
        {
            if (m_activeContent != null)
                m_activeContent.DockHandler.Activate();
            else if (FloatWindow != null && FloatWindow.Visible)
                FloatWindow.Activate();
        }

        /// <summary>
        /// Puts this pane into a window (a side, the document area or a floating window), placed
        /// at the alignment side of previousPane and taking proportion of its room.
        /// </summary>
        public void DockTo(INestedPanesContainer container, DockPane previousPane, DockAlignment alignment, double proportion)
        {
            if (container == null)
                throw new ArgumentNullException("container");
            if ((container.DockState == DockState.Float) != IsFloat)
                throw new InvalidOperationException("A floating pane goes to a floating window only, a docked pane to the panel only");
            if (NestedPanesContainer != container)
            {
                if (NestedPanesContainer != null)
                    NestedPanesContainer.NestedPanes.Remove(this);
                NestedPanesContainer = container;
                container.NestedPanes.Add(this);
                Control host = (Control)container;
                if (Parent != host)
                    host.Controls.Add(this);
                DockState = container.DockState;
            }
            if (previousPane == this)
                previousPane = null;
            NestedDockingStatus.SetStatus(container.NestedPanes, previousPane, alignment, proportion);
            container.NestedPanes.PerformLayout();
            RefreshChanges();
        }

        public void DockTo(INestedPanesContainer container)
        {
            DockPane prev = container.NestedPanes.GetDefaultPreviousPane(this);
            DockAlignment alignment = container.DockState == DockState.DockLeft || container.DockState == DockState.DockRight ? DockAlignment.Bottom : DockAlignment.Right;
            DockTo(container, prev, alignment, 0.5);
        }

        internal void AddContent(IDockContent content)
        {
            if (!m_contents.Contains(content))
                m_contents.Add(content);
            RefreshChanges();
        }

        internal void RemoveContent(IDockContent content)
        {
            if (!m_contents.Contains(content))
                return;
            m_contents.Remove(content);
            if (content.DockHandler.Form.Parent == m_contentArea)
            {
                content.DockHandler.Form.Visible = false;
                m_contentArea.Controls.Remove(content.DockHandler.Form);
            }
            if (m_activeContent == content)
                m_activeContent = null;
            RefreshChanges();
        }

        internal void SetContentIndex(IDockContent content, int index)
        {
            if (!m_contents.Contains(content))
                return;
            m_contents.Remove(content);
            if (index < 0 || index > m_contents.Count)
                m_contents.Add(content);
            else
                m_contents.Insert(index, content);
            RefreshTabs();
        }

        /// <summary>
        /// Brings the pane in line with its contents: the tabs, the content shown, the window
        /// around it. A pane left with no contents goes away.
        /// </summary>
        internal void RefreshChanges()
        {
            if (m_closing || m_constructing || IsDisposed)
                return;
            if (m_contents.Count == 0)
            {
                Close();
                return;
            }
            DockContentCollection displaying = DisplayingContents;
            if (m_activeContent == null || !displaying.Contains(m_activeContent))
                m_activeContent = displaying.Count > 0 ? displaying[0] : null;
            ShowActive();
            if (NestedPanesContainer != null)
                NestedPanesContainer.NestedPanes.PerformLayout();
        }

        private void ShowActive()
        {
            if (IsDisposed)
                return;
            foreach (IDockContent c in m_contents)
            {
                Form form = c.DockHandler.Form;
                if (form.IsDisposed)
                    continue;
                bool mine = c.DockHandler.Pane == this;
                bool show = mine && !c.DockHandler.IsHidden && c == m_activeContent;
                if (show)
                {
                    if (form.Parent != m_contentArea)
                    {
                        form.Visible = false;
                        form.TopLevel = false;
                        form.FormBorderStyle = FormBorderStyle.None;
                        form.Dock = DockStyle.Fill;
                        m_contentArea.Controls.Add(form);
                    }
                    form.Visible = true;
                    form.BringToFront();
                }
                else if (form.Parent == m_contentArea)
                {
                    form.Visible = false;
                    if (!mine)
                        m_contentArea.Controls.Remove(form);
                }
            }
            RefreshTabs();
        }

        internal void RefreshTabs()
        {
            m_strip.Invalidate();
            if (FloatWindow != null)
                FloatWindow.RefreshChanges();
        }

        private void Close()
        {
            m_closing = true;
            if (NestedPanesContainer != null)
            {
                INestedPanesContainer container = NestedPanesContainer;
                NestedPanesContainer = null;
                container.NestedPanes.Remove(this);
                container.NestedPanes.PerformLayout();
            }
            DockPanel.RemovePane(this);
            if (Parent != null)
                Parent.Controls.Remove(this);
            Dispose();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (m_activeContent != null && (FloatWindow == null || !FloatWindow.IsAppearing))
                DockPanel.SetActiveContent(m_activeContent);
        }

        #region Tab strip

        /// <summary>
        /// Tabs of the displayed contents with a close button; a right click offers the places
        /// the active content may move to; a double click floats or docks it back.
        /// </summary>
        private class PaneStrip : Control
        {
            private const int StripHeight = 22;
            private const int CloseSize = 16;
            private const int IconSize = 16;
            private readonly DockPane m_pane;
            private readonly List<KeyValuePair<Rectangle, IDockContent>> m_tabs = new List<KeyValuePair<Rectangle, IDockContent>>();

            public PaneStrip(DockPane pane)
            {
                m_pane = pane;
                Height = StripHeight;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            }

            private Rectangle CloseRect
            {
                get { return new Rectangle(Width - CloseSize - 3, (Height - CloseSize) / 2, CloseSize, CloseSize); }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                Color back = m_pane.DockPanel.DockBackColor;
                g.Clear(back);
                m_tabs.Clear();
                int x = 2;
                foreach (IDockContent c in m_pane.DisplayingContents)
                {
                    string text = c.DockHandler.TabText ?? "";
                    Icon icon = c.DockHandler.Form.Icon;
                    int iconWidth = icon != null ? IconSize + 3 : 0;
                    int w = Math.Min(200 + iconWidth, (int)g.MeasureString(text, Font).Width + 12 + iconWidth);
                    var rect = new Rectangle(x, 2, w, Height - 2);
                    bool active = c == m_pane.ActiveContent;
                    using (var brush = new SolidBrush(active ? SystemColors.Window : SystemColors.Control))
                        g.FillRectangle(brush, rect);
                    g.DrawRectangle(active ? SystemPens.Highlight : SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    if (icon != null)
                        g.DrawIcon(icon, IconRect(rect));
                    TextRenderer.DrawText(g, text, active ? new Font(Font, FontStyle.Bold) : Font, new Rectangle(rect.X + iconWidth, rect.Y, rect.Width - iconWidth, rect.Height), SystemColors.ControlText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                    m_tabs.Add(new KeyValuePair<Rectangle, IDockContent>(rect, c));
                    x += w + 1;
                }
                IDockContent activeContent = m_pane.ActiveContent;
                if (activeContent != null && activeContent.DockHandler.CloseButton)
                {
                    Rectangle r = CloseRect;
                    g.DrawLine(SystemPens.ControlText, r.Left + 4, r.Top + 4, r.Right - 4, r.Bottom - 4);
                    g.DrawLine(SystemPens.ControlText, r.Right - 4, r.Top + 4, r.Left + 4, r.Bottom - 4);
                }
            }

            private static Rectangle IconRect(Rectangle tab)
            {
                return new Rectangle(tab.X + 3, tab.Y + (tab.Height - IconSize) / 2, IconSize, IconSize);
            }

            private IDockContent HitTest(Point pt)
            {
                foreach (var tab in m_tabs)
                    if (tab.Key.Contains(pt))
                        return tab.Value;
                return null;
            }

            private Point m_dragFrom;

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                m_dragFrom = Cursor.Position;
                IDockContent content = HitTest(e.Location);
                if (content != null)
                    content.DockHandler.Activate();
                if (e.Button == MouseButtons.Right)
                {
                    content = content ?? m_pane.ActiveContent;
                    if (content != null)
                        ShowMenu(content, e.Location);
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                // A float window has no caption: a drag on its strip moves it.
                if (e.Button == MouseButtons.Left && FindForm() is FloatWindow window)
                {
                    Point at = Cursor.Position;
                    window.Location += new Size(at.X - m_dragFrom.X, at.Y - m_dragFrom.Y);
                    m_dragFrom = at;
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                IDockContent active = m_pane.ActiveContent;
                if (e.Button == MouseButtons.Left && active != null && active.DockHandler.CloseButton && CloseRect.Contains(e.Location))
                    active.DockHandler.Close();
                else if (e.Button == MouseButtons.Left)
                {
                    // A click on a tab's icon goes to its content, and the tab shows the icon it has then.
                    foreach (var tab in m_tabs)
                        if (IconRect(tab.Key).Contains(e.Location) && tab.Value.DockHandler.Form is DockContent content)
                        {
                            content.OnTabIconClick(EventArgs.Empty);
                            m_pane.RefreshTabs();
                            break;
                        }
                }
            }

            protected override void OnMouseDoubleClick(MouseEventArgs e)
            {
                base.OnMouseDoubleClick(e);
                IDockContent content = HitTest(e.Location);
                if (content != null && content.DockHandler.AllowEndUserDocking)
                    ToggleFloat(content.DockHandler);
            }

            private static void ToggleFloat(DockContentHandler handler)
            {
                if (handler.IsFloat)
                {
                    if (handler.PanelPane != null)
                        handler.IsFloat = false;
                    else
                        handler.DockState = handler.DefaultShowState == DockState.Float ? DockState.Document : handler.DefaultShowState;
                    handler.Activate();
                }
                else if (DockHelper.IsDockStateValid(DockState.Float, handler.DockAreas))
                {
                    if (handler.FloatPane != null)
                        handler.IsFloat = true;
                    else
                        handler.DockState = DockState.Float;
                    handler.Activate();
                }
            }

            private void ShowMenu(IDockContent content, Point location)
            {
                DockContentHandler handler = content.DockHandler;
                var menu = new ContextMenuStrip();
                if (handler.AllowEndUserDocking)
                {
                    AddMove(menu, handler, "Плавающее", DockState.Float);
                    AddMove(menu, handler, "Документ", DockState.Document);
                    AddMove(menu, handler, "Слева", DockState.DockLeft);
                    AddMove(menu, handler, "Справа", DockState.DockRight);
                    AddMove(menu, handler, "Сверху", DockState.DockTop);
                    AddMove(menu, handler, "Снизу", DockState.DockBottom);
                    menu.Items.Add(new ToolStripSeparator());
                }
                if (handler.CloseButton)
                    menu.Items.Add("Закрыть", null, (s, e) => handler.Close());
                menu.Closed += (s, e) => BeginInvoke(new Action(menu.Dispose));
                menu.Show(this, location);
            }

            private static void AddMove(ContextMenuStrip menu, DockContentHandler handler, string text, DockState state)
            {
                if (!DockHelper.IsDockStateValid(state, handler.DockAreas))
                    return;
                var item = new ToolStripMenuItem(text) { Checked = handler.DockState == state };
                item.Click += (s, e) =>
                {
                    if (state == DockState.Float)
                        handler.FloatAt(new Rectangle(Cursor.Position, handler.Form.Size));
                    else
                        handler.DockState = state;
                    handler.Activate();
                };
                menu.Items.Add(item);
            }
        }

        #endregion
    }

    /// <summary>
    /// Where a pane sits in its window: at the Alignment side of PreviousPane, taking Proportion
    /// of the room that pane had.
    /// </summary>
    public sealed class NestedDockingStatus
    {
        internal NestedDockingStatus(DockPane pane)
        {
            DockPane = pane;
            Alignment = DockAlignment.Left;
            Proportion = 0.5;
        }

        public DockPane DockPane { get; private set; }

        public NestedPaneCollection NestedPanes { get; private set; }

        public DockPane PreviousPane { get; private set; }

        public DockAlignment Alignment { get; private set; }

        public double Proportion { get; private set; }

        public Rectangle PaneBounds { get; internal set; }

        internal void SetStatus(NestedPaneCollection nestedPanes, DockPane previousPane, DockAlignment alignment, double proportion)
        {
            NestedPanes = nestedPanes;
            PreviousPane = previousPane;
            Alignment = alignment;
            Proportion = proportion;
        }

        internal void SetPreviousPane(DockPane previousPane)
        {
            PreviousPane = previousPane;
        }
    }
}
