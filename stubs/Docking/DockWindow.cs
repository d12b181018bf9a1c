// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Controls.Docking
{
    /// <summary>
    /// The document area (filling the panel) or one side of it. A side is as wide (or high) as
    /// the panel's Dock*Portion says and has a splitter at its inner edge; it shows only while
    /// one of its panes shows something.
    /// </summary>
    public class DockWindow : Panel, INestedPanesContainer
    {
        private readonly Control m_splitter;
        private int m_dragOrigin = -1;

        internal DockWindow(DockPanel dockPanel, DockState dockState)
        {
            DockPanel = dockPanel;
            DockState = dockState;
            NestedPanes = new NestedPaneCollection(this, RefreshChanges);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);

            switch (dockState)
            {
                case DockState.DockLeft: Dock = DockStyle.Left; break;
                case DockState.DockRight: Dock = DockStyle.Right; break;
                case DockState.DockTop: Dock = DockStyle.Top; break;
                case DockState.DockBottom: Dock = DockStyle.Bottom; break;
                default: Dock = DockStyle.Fill; break;
            }

            if (dockState != DockState.Document)
            {
                m_splitter = new Control { BackColor = SystemColors.ControlDark };
                bool vertical = dockState == DockState.DockLeft || dockState == DockState.DockRight;
                m_splitter.Cursor = vertical ? Cursors.VSplit : Cursors.HSplit;
                if (vertical) m_splitter.Width = Measures.SplitterSize; else m_splitter.Height = Measures.SplitterSize;
                switch (dockState)
                {
                    case DockState.DockLeft: m_splitter.Dock = DockStyle.Right; break;
                    case DockState.DockRight: m_splitter.Dock = DockStyle.Left; break;
                    case DockState.DockTop: m_splitter.Dock = DockStyle.Bottom; break;
                    default: m_splitter.Dock = DockStyle.Top; break;
                }
                m_splitter.MouseDown += Splitter_MouseDown;
                m_splitter.MouseMove += Splitter_MouseMove;
                m_splitter.MouseUp += (s, e) => { m_dragOrigin = -1; m_splitter.Capture = false; };
                Controls.Add(m_splitter);
                Visible = false;
            }
        }

        public DockPanel DockPanel { get; private set; }

        public DockState DockState { get; private set; }

        public bool IsFloat { get { return false; } }

        public NestedPaneCollection NestedPanes { get; private set; }

        public VisibleNestedPaneCollection VisibleNestedPanes { get { return NestedPanes.VisibleNestedPanes; } }

        /// <summary>
        /// The room for panes: the window less its splitter.
        /// </summary>
        public Rectangle DisplayingRectangle
        {
            get
            {
                Rectangle rect = ClientRectangle;
                int s = m_splitter == null ? 0 : Measures.SplitterSize;
                switch (DockState)
                {
                    case DockState.DockLeft: rect.Width -= s; break;
                    case DockState.DockRight: rect.X += s; rect.Width -= s; break;
                    case DockState.DockTop: rect.Height -= s; break;
                    case DockState.DockBottom: rect.Y += s; rect.Height -= s; break;
                }
                if (rect.Width < 0) rect.Width = 0;
                if (rect.Height < 0) rect.Height = 0;
                return rect;
            }
        }

        internal void RefreshChanges()
        {
            if (IsDisposed)
                return;
            bool visible = DockState == DockState.Document || VisibleNestedPanes.Count > 0;
            if (Visible != visible)
                Visible = visible;
            PerformLayout();
            DockPanel.PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            NestedPanes.LayoutPanes(DisplayingRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (DockState == DockState.Document && VisibleNestedPanes.Count == 0)
                e.Graphics.Clear(DockPanel.DockBackColor);
        }

        private void Splitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            m_dragOrigin = DockState == DockState.DockLeft || DockState == DockState.DockRight ? Width : Height;
            m_splitter.Capture = true;
        }

        /// <summary>
        /// Dragging the splitter sets the side's portion: a fraction of the panel when it was one,
        /// pixels otherwise.
        /// </summary>
        private void Splitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_dragOrigin < 0)
                return;
            Point pt = DockPanel.PointToClient(m_splitter.PointToScreen(e.Location));
            int size;
            int whole;
            switch (DockState)
            {
                case DockState.DockLeft: size = pt.X; whole = DockPanel.ClientSize.Width; break;
                case DockState.DockRight: size = DockPanel.ClientSize.Width - pt.X; whole = DockPanel.ClientSize.Width; break;
                case DockState.DockTop: size = pt.Y; whole = DockPanel.ClientSize.Height; break;
                default: size = DockPanel.ClientSize.Height - pt.Y; whole = DockPanel.ClientSize.Height; break;
            }
            if (whole <= 0)
                return;
            size = Math.Max(MeasurePane.MinSize, Math.Min(whole - MeasurePane.MinSize, size));
            double portion = DockPanel.GetDockPortion(DockState);
            DockPanel.SetDockPortion(DockState, portion > 1 ? size : (double)size / whole);
        }
    }

    /// <summary>
    /// A window of its own, owned by the panel's form, holding floating panes.
    /// </summary>
    public class FloatWindow : Form, INestedPanesContainer
    {
        protected internal FloatWindow(DockPanel dockPanel, DockPane pane)
            : this(dockPanel, pane, new Rectangle(dockPanel.DefaultFloatLocation(), dockPanel.DefaultFloatWindowSize))
        {
        }

        protected internal FloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds)
        {
            DockPanel = dockPanel;
            NestedPanes = new NestedPaneCollection(this, RefreshChanges);
            // No caption of its own: its pane's strip is its title bar (moved by a drag, closed by its x),
            // so that the window is 10 x 32 px larger than its content, as the terminal sizes it.
            FormBorderStyle = FormBorderStyle.Sizable;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            // The terminal tells float windows apart by their Tag.
            Tag = new object();
            if (bounds.Width <= 0 || bounds.Height <= 0)
                bounds.Size = dockPanel.DefaultFloatWindowSize;
            Bounds = bounds;
            dockPanel.AddFloatWindow(this);
            if (pane != null)
                pane.DockTo(this);
        }

        public DockPanel DockPanel { get; private set; }

        public DockState DockState { get { return DockState.Float; } }

        public bool IsFloat { get { return true; } }

        public NestedPaneCollection NestedPanes { get; private set; }

        public VisibleNestedPaneCollection VisibleNestedPanes { get { return NestedPanes.VisibleNestedPanes; } }

        public Rectangle DisplayingRectangle { get { return Rectangle.Inflate(ClientRectangle, -1, -1); } }

        /// <summary>
        /// Appearing (a layout being restored) does not take the activation; activating a content
        /// activates its window.
        /// </summary>
        protected override bool ShowWithoutActivation { get { return true; } }

        /// <summary>
        /// Set while the window is being shown: the focus it gets then activates no content.
        /// </summary>
        internal bool IsAppearing { get; private set; }

        /// <summary>
        /// Shown while one of its panes shows something, titled by that pane's active content;
        /// gone once it has no pane left.
        /// </summary>
        internal void RefreshChanges()
        {
            if (IsDisposed || Disposing)
                return;
            if (NestedPanes.Count == 0)
            {
                DockPanel.RemoveFloatWindow(this);
                Dispose();
                return;
            }
            VisibleNestedPaneCollection visible = VisibleNestedPanes;
            if (visible.Count > 0 && visible[0].ActiveContent != null)
            {
                Form content = visible[0].ActiveContent.DockHandler.Form;
                if (content.Icon != null && Icon != content.Icon)
                    Icon = content.Icon;
            }
            PerformLayout();
            if (visible.Count > 0 && !Visible && !DockPanel.IsLayoutSuspended)
            {
                Form owner = DockPanel.FindForm();
                IsAppearing = true;
                try
                {
                    if (owner != null && owner != this)
                        Show(owner);
                    else
                        Show();
                }
                finally
                {
                    IsAppearing = false;
                }
            }
            else if (visible.Count == 0 && Visible)
                Hide();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (NestedPanes != null)
                NestedPanes.LayoutPanes(DisplayingRectangle);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            VisibleNestedPaneCollection visible = VisibleNestedPanes;
            if (visible.Count > 0 && visible[0].ActiveContent != null)
                DockPanel.SetActiveContent(visible[0].ActiveContent);
        }

        /// <summary>
        /// Closing the window by its frame closes (or hides) each content shown in it, once the
        /// click on the frame is handled: the last content gone takes the window away.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                BeginInvoke(new Action(() =>
                {
                    foreach (DockPane pane in VisibleNestedPanes)
                        foreach (IDockContent content in pane.DisplayingContents)
                            content.DockHandler.Close();
                }));
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && DockPanel != null)
                DockPanel.RemoveFloatWindow(this);
            base.Dispose(disposing);
        }
    }

    public interface IDockPaneFactory
    {
        DockPane CreateDockPane(IDockContent content, DockState visibleState, bool show);
    }

    public interface IFloatWindowFactory
    {
        FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane);
        FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds);
    }

    internal class DefaultDockPaneFactory : IDockPaneFactory
    {
        public DockPane CreateDockPane(IDockContent content, DockState visibleState, bool show)
        {
            return new DockPane(content, visibleState, show);
        }
    }

    internal class DefaultFloatWindowFactory : IFloatWindowFactory
    {
        public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane)
        {
            return new FloatWindow(dockPanel, pane);
        }

        public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds)
        {
            return new FloatWindow(dockPanel, pane, bounds);
        }
    }
}
