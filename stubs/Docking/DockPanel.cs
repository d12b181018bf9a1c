// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SmartX.Controls.Docking
{
    /// <summary>
    /// The area dock contents are shown in: documents as tabs in the middle, tool windows at the
    /// four sides (each with a splitter), floating windows of their own, or hidden.
    /// </summary>
    public partial class DockPanel : Panel
    {
        private readonly DockContentCollection m_contents = new DockContentCollection();
        private readonly DockPaneCollection m_panes = new DockPaneCollection();
        private readonly FloatWindowCollection m_floatWindows = new FloatWindowCollection();
        private readonly DockWindowCollection m_dockWindows;
        private double m_dockLeftPortion = 0.25;
        private double m_dockRightPortion = 0.25;
        private double m_dockTopPortion = 0.25;
        private double m_dockBottomPortion = 0.25;
        private IDockContent m_activeContent;
        private bool m_activeIsFloat;
        private DockPane m_activeDocumentPane;
        private int m_suspendCount;
        private int m_floatCascade;
        private Color m_dockBackColor = SystemColors.Control;

        public DockPanel()
        {
            DockPaneFactory = new DefaultDockPaneFactory();
            FloatWindowFactory = new DefaultFloatWindowFactory();
            DefaultFloatWindowSize = new Size(300, 300);
            DocumentStyle = DocumentStyle.DockingMdi;
            SuspendLayout();
            m_dockWindows = new DockWindowCollection(this);
            // The document window is first (front-most), so the sides are laid out around it.
            foreach (DockWindow window in m_dockWindows)
                Controls.Add(window);
            ResumeLayout(false);
        }

        #region Collections

        [Browsable(false)]
        public DockContentCollection Contents { get { return m_contents; } }

        [Browsable(false)]
        public DockPaneCollection Panes { get { return m_panes; } }

        [Browsable(false)]
        public FloatWindowCollection FloatWindows { get { return m_floatWindows; } }

        [Browsable(false)]
        public DockWindowCollection DockWindows { get { return m_dockWindows; } }

        /// <summary>
        /// The contents shown as documents.
        /// </summary>
        [Browsable(false)]
        public IDockContent[] Documents
        {
            get { return m_contents.Where(c => c.DockHandler.DockState == DockState.Document).ToArray(); }
        }

        internal void AddContent(IDockContent content)
        {
            if (m_contents.Contains(content))
                return;
            m_contents.Add(content);
        }

        internal void RemoveContent(IDockContent content)
        {
            if (!m_contents.Contains(content))
                return;
            m_contents.Remove(content);
            if (m_activeContent == content)
                SetActiveContent(null);
        }

        internal void AddPane(DockPane pane)
        {
            m_panes.Add(pane);
        }

        internal void RemovePane(DockPane pane)
        {
            m_panes.Remove(pane);
            if (m_activeDocumentPane == pane)
                m_activeDocumentPane = null;
        }

        internal void AddFloatWindow(FloatWindow window)
        {
            m_floatWindows.Add(window);
        }

        internal void RemoveFloatWindow(FloatWindow window)
        {
            m_floatWindows.Remove(window);
        }

        /// <summary>
        /// The pane a content shown at this state joins: the active document pane for documents,
        /// otherwise the activated pane of that state, or the first one.
        /// </summary>
        internal DockPane FindPane(DockState state)
        {
            if (state == DockState.Document && m_activeDocumentPane != null && !m_activeDocumentPane.IsDisposed && m_activeDocumentPane.DockState == DockState.Document)
                return m_activeDocumentPane;
            DockPane found = null;
            foreach (DockPane pane in m_panes)
            {
                if (pane.DockState != state || pane.IsDisposed)
                    continue;
                if (found == null || pane.IsActivated)
                    found = pane;
                if (pane.IsActivated)
                    break;
            }
            return found;
        }

        #endregion

        #region Settings

        public IDockPaneFactory DockPaneFactory { get; set; }

        public IFloatWindowFactory FloatWindowFactory { get; set; }

        public DocumentStyle DocumentStyle { get; set; }

        public Size DefaultFloatWindowSize { get; set; }

        public Color DockBackColor
        {
            get { return m_dockBackColor; }
            set { m_dockBackColor = value; Invalidate(true); }
        }

        /// <summary>
        /// Auto-hide is shown as plain docking here, so no content ever slides out.
        /// </summary>
        [Browsable(false)]
        public IDockContent ActiveAutoHideContent { get; set; }

        /// <summary>
        /// Width of the left side: a fraction of the panel up to 1, pixels above.
        /// </summary>
        public double DockLeftPortion
        {
            get { return m_dockLeftPortion; }
            set { SetDockPortion(DockState.DockLeft, value); }
        }

        public double DockRightPortion
        {
            get { return m_dockRightPortion; }
            set { SetDockPortion(DockState.DockRight, value); }
        }

        public double DockTopPortion
        {
            get { return m_dockTopPortion; }
            set { SetDockPortion(DockState.DockTop, value); }
        }

        public double DockBottomPortion
        {
            get { return m_dockBottomPortion; }
            set { SetDockPortion(DockState.DockBottom, value); }
        }

        internal double GetDockPortion(DockState state)
        {
            switch (state)
            {
                case DockState.DockLeft: return m_dockLeftPortion;
                case DockState.DockRight: return m_dockRightPortion;
                case DockState.DockTop: return m_dockTopPortion;
                default: return m_dockBottomPortion;
            }
        }

        internal void SetDockPortion(DockState state, double value)
        {
            // A zero, negative or NaN portion is silently ignored here, while the library's
            // portion setters throw ArgumentOutOfRangeException for any value not above zero.
            if (value <= 0 || double.IsNaN(value))
                return;
            switch (state)
            {
                case DockState.DockLeft: m_dockLeftPortion = value; break;
                case DockState.DockRight: m_dockRightPortion = value; break;
                case DockState.DockTop: m_dockTopPortion = value; break;
                case DockState.DockBottom: m_dockBottomPortion = value; break;
                default: return;
            }
            PerformLayout();
        }

        #endregion

        #region Activation

        public event EventHandler ActiveContentChanged;

        [Browsable(false)]
        public IDockContent ActiveContent { get { return m_activeContent; } }

        [Browsable(false)]
        public DockPane ActivePane
        {
            get { return m_activeContent == null ? null : m_activeContent.DockHandler.Pane; }
        }

        [Browsable(false)]
        public DockPane ActiveDocumentPane
        {
            get
            {
                if (m_activeDocumentPane != null && (m_activeDocumentPane.IsDisposed || m_activeDocumentPane.DockState != DockState.Document))
                    m_activeDocumentPane = null;
                return m_activeDocumentPane ?? m_panes.FirstOrDefault(p => p.DockState == DockState.Document);
            }
        }

        [Browsable(false)]
        public IDockContent ActiveDocument
        {
            get { return ActiveDocumentPane == null ? null : ActiveDocumentPane.ActiveContent; }
        }

        /// <summary>
        /// Makes a content the active one: the one deactivated and the one activated are told,
        /// and ActiveContentChanged is raised.
        /// </summary>
        internal void SetActiveContent(IDockContent content)
        {
            if (m_activeContent == content)
            {
                // The active content moved between floating and docked: told as a change too.
                if (content != null && content.DockHandler.IsFloat != m_activeIsFloat)
                {
                    m_activeIsFloat = content.DockHandler.IsFloat;
                    OnActiveContentChanged(EventArgs.Empty);
                }
                return;
            }
            m_activeIsFloat = content != null && content.DockHandler.IsFloat;
            IDockContent old = m_activeContent;
            m_activeContent = content;
            if (content != null && content.DockHandler.Pane != null && content.DockHandler.Pane.DockState == DockState.Document)
                m_activeDocumentPane = content.DockHandler.Pane;
            if (old != null && !old.DockHandler.Form.IsDisposed)
                old.OnDeactivate(EventArgs.Empty);
            if (content != null)
                content.OnActivated(EventArgs.Empty);
            OnActiveContentChanged(EventArgs.Empty);
        }

        protected virtual void OnActiveContentChanged(EventArgs e)
        {
            ActiveContentChanged?.Invoke(this, e);
        }

        #endregion

        #region Layout

        internal bool IsLayoutSuspended { get { return m_suspendCount > 0; } }

        /// <summary>
        /// allWindows is not used when suspending, only when resuming; the library also suspends
        /// its MDI client layout when it is true.
        /// </summary>
        public void SuspendLayout(bool allWindows)
        {
            m_suspendCount++;
            SuspendLayout();
        }

        public void ResumeLayout(bool performLayout, bool allWindows)
        {
            if (m_suspendCount > 0)
                m_suspendCount--;
            ResumeLayout(performLayout);
            if (m_suspendCount == 0 && allWindows)
            {
                foreach (DockWindow window in m_dockWindows)
                    window.RefreshChanges();
                foreach (FloatWindow window in m_floatWindows.ToArray())
                    window.RefreshChanges();
            }
        }

        /// <summary>
        /// Where the next floating window opens: cascading down from the panel's top-left corner.
        /// </summary>
        internal Point DefaultFloatLocation()
        {
            Point origin = IsHandleCreated ? PointToScreen(Point.Empty) : new Point(100, 100);
            int step = 24 * (m_floatCascade++ % 10);
            return new Point(origin.X + 40 + step, origin.Y + 40 + step);
        }

        private int SideSize(double portion, int whole)
        {
            int size = portion > 1 ? (int)portion : (int)(whole * portion);
            return Math.Max(MeasurePane.MinSize, Math.Min(size, Math.Max(MeasurePane.MinSize, whole - MeasurePane.MinSize)));
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (m_dockWindows != null)
            {
                DockWindow document = m_dockWindows[DockState.Document];
                // The document window must stay front-most to fill what the sides leave.
                if (Controls.IndexOf(document) != 0)
                    Controls.SetChildIndex(document, 0);
                Size client = ClientSize;
                m_dockWindows[DockState.DockLeft].Width = SideSize(m_dockLeftPortion, client.Width);
                m_dockWindows[DockState.DockRight].Width = SideSize(m_dockRightPortion, client.Width);
                m_dockWindows[DockState.DockTop].Height = SideSize(m_dockTopPortion, client.Height);
                m_dockWindows[DockState.DockBottom].Height = SideSize(m_dockBottomPortion, client.Height);
            }
            base.OnLayout(levent);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (FloatWindow window in m_floatWindows.ToArray())
                    window.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
