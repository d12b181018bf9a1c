// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Controls.Docking
{
    /// <summary>
    /// Keeps where one content is shown: its panel, the pane it has when docked (PanelPane) and
    /// when floating (FloatPane), which of the two is in use (IsFloat) and whether it is hidden.
    /// </summary>
    public class DockContentHandler : IDisposable
    {
        private DockPanel m_dockPanel;
        private DockPane m_panelPane;
        private DockPane m_floatPane;
        private bool m_isHidden = true;
        private bool m_isFloat;
        private string m_tabText;

        public DockContentHandler(Form form)
        {
            Form = form;
            Content = form as IDockContent;
            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            AutoHidePortion = 0.25;
            CloseButton = true;
            AllowEndUserDocking = true;
            ShowHint = DockState.Unknown;
            form.Disposed += (s, e) => DockPanel = null;
        }

        public Form Form { get; private set; }

        public IDockContent Content { get; private set; }

        public DockAreas DockAreas { get; set; }

        public bool HideOnClose { get; set; }

        public DockState ShowHint { get; set; }

        public double AutoHidePortion { get; set; }

        public bool CloseButton { get; set; }

        public bool AllowEndUserDocking { get; set; }

        public string TabText
        {
            get { return string.IsNullOrEmpty(m_tabText) ? Form.Text : m_tabText; }
            set { m_tabText = value; RefreshTab(); }
        }

        /// <summary>
        /// The panel the content belongs to. Setting another panel takes the content out of the
        /// old one (and out of its panes); null detaches it.
        /// </summary>
        public DockPanel DockPanel
        {
            get { return m_dockPanel; }
            set
            {
                if (m_dockPanel == value)
                    return;
                DockPanel old = m_dockPanel;
                if (old != null)
                {
                    if (old.ActiveContent == Content)
                        old.SetActiveContent(null);
                    SetPane(ref m_panelPane, null);
                    SetPane(ref m_floatPane, null);
                    old.RemoveContent(Content);
                    if (Form.Parent != null && !Form.IsDisposed)
                        Form.Parent.Controls.Remove(Form);
                }
                m_dockPanel = value;
                m_isHidden = true;
                if (value != null)
                    value.AddContent(Content);
            }
        }

        public DockPane PanelPane
        {
            get { return m_panelPane; }
            set
            {
                if (value != null && value.DockState == DockState.Float)
                    throw new InvalidOperationException("PanelPane: a floating pane");
                SetPane(ref m_panelPane, value);
            }
        }

        public DockPane FloatPane
        {
            get { return m_floatPane; }
            set
            {
                if (value != null && value.DockState != DockState.Float)
                    throw new InvalidOperationException("FloatPane: a docked pane");
                SetPane(ref m_floatPane, value);
            }
        }

        /// <summary>
        /// The pane in use: FloatPane while floating, PanelPane otherwise. Setting a pane also
        /// switches IsFloat to match it.
        /// </summary>
        public DockPane Pane
        {
            get { return m_isFloat ? m_floatPane : m_panelPane; }
            set
            {
                if (value == null)
                {
                    if (m_isFloat) FloatPane = null; else PanelPane = null;
                    return;
                }
                if (value.DockState == DockState.Float)
                    FloatPane = value;
                else
                    PanelPane = value;
                IsFloat = value.DockState == DockState.Float;
            }
        }

        public bool IsFloat
        {
            get { return m_isFloat; }
            set
            {
                if (m_isFloat == value)
                    return;
                DockPane old = Pane;
                m_isFloat = value;
                if (old != null) old.RefreshChanges();
                if (Pane != null) Pane.RefreshChanges();
            }
        }

        public bool IsHidden
        {
            get { return m_isHidden; }
            set
            {
                if (m_isHidden == value)
                    return;
                m_isHidden = value;
                if (value && DockPanel != null && DockPanel.ActiveContent == Content)
                    DockPanel.SetActiveContent(null);
                if (m_panelPane != null) m_panelPane.RefreshChanges();
                if (m_floatPane != null) m_floatPane.RefreshChanges();
            }
        }

        public bool IsActivated
        {
            get { return DockPanel != null && DockPanel.ActiveContent == Content; }
        }

        /// <summary>
        /// Hidden while hidden; Unknown while in no pane; otherwise the state of the pane in use.
        /// Setting a state shows the content there.
        /// </summary>
        public DockState DockState
        {
            get
            {
                if (DockPanel == null || Pane == null)
                    return DockState.Unknown;
                return IsHidden ? DockState.Hidden : Pane.DockState;
            }
            set
            {
                if (value == DockState.Hidden)
                {
                    IsHidden = true;
                    return;
                }
                if (value == DockState.Unknown || DockPanel == null)
                    return;
                SetDockState(value);
            }
        }

        internal void SetPane(ref DockPane field, DockPane value)
        {
            if (field == value)
                return;
            DockPane old = field;
            field = value;
            if (old != null)
                old.RemoveContent(Content);
            if (value != null)
            {
                if (value.DockPanel != DockPanel)
                    DockPanel = value.DockPanel;
                value.AddContent(Content);
            }
        }

        private void SetDockState(DockState value)
        {
            value = DockHelper.ToShownState(value);
            if (!DockHelper.IsDockStateValid(value, DockAreas))
                throw new InvalidOperationException("DockState " + value + " is not allowed for " + Form.Text);

            DockPanel.SuspendLayout(true);
            if (value == DockState.Float)
            {
                if (FloatPane == null)
                {
                    Rectangle bounds = new Rectangle(DockPanel.DefaultFloatLocation(), Form.Size);
                    var size = (Content as DockContent)?.DefaultFloatSize;
                    if (size.HasValue && !size.Value.IsEmpty)
                        bounds.Size = size.Value;
                    DockPane pane = DockPanel.DockPaneFactory.CreateDockPane(Content, DockState.Float, false);
                    DockPanel.FloatWindowFactory.CreateFloatWindow(DockPanel, pane, bounds);
                }
                IsFloat = true;
            }
            else
            {
                if (PanelPane == null || PanelPane.DockState != value)
                {
                    DockPane existing = DockPanel.FindPane(value);
                    if (existing != null)
                        PanelPane = existing;
                    else
                        DockPanel.DockPaneFactory.CreateDockPane(Content, value, false);
                }
                IsFloat = false;
            }
            IsHidden = false;
            DockPanel.ResumeLayout(true, true);
        }

        public void Activate()
        {
            if (DockPanel == null)
            {
                if (Form.TopLevel && Form.Visible)
                    Form.Activate();
                return;
            }
            if (Pane == null)
            {
                Show(DockPanel);
                return;
            }
            IsHidden = false;
            Pane.ActiveContent = Content;
            if (Pane.FloatWindow != null && Pane.FloatWindow.Visible)
                Pane.FloatWindow.Activate();
            DockPanel.SetActiveContent(Content);
            if (Form.CanFocus)
                Form.Focus();
        }

        public void Show()
        {
            if (DockPanel == null)
                Form.Show();
            else
                Show(DockPanel);
        }

        /// <summary>
        /// Shows the content back where it was, or, new to the panel, at its ShowHint or the first
        /// allowed of Document, right, left, bottom, top, float.
        /// </summary>
        public void Show(DockPanel dockPanel)
        {
            if (dockPanel == null)
                throw new ArgumentNullException("dockPanel");
            if (DockPanel == dockPanel && Pane != null)
            {
                IsHidden = false;
                Activate();
                return;
            }
            Show(dockPanel, DefaultShowState);
        }

        public void Show(DockPanel dockPanel, DockState dockState)
        {
            if (dockPanel == null)
                throw new ArgumentNullException("dockPanel");
            if (dockState == DockState.Unknown || dockState == DockState.Hidden)
                dockState = DefaultShowState;
            DockPanel = dockPanel;
            SetDockState(dockState);
            Activate();
        }

        public void Show(DockPanel dockPanel, Rectangle floatWindowBounds)
        {
            if (dockPanel == null)
                throw new ArgumentNullException("dockPanel");
            DockPanel = dockPanel;
            FloatAt(floatWindowBounds);
            Activate();
        }

        public void Show(DockPane pane, IDockContent beforeContent)
        {
            if (pane == null)
                throw new ArgumentNullException("pane");
            DockPanel = pane.DockPanel;
            Pane = pane;
            pane.SetContentIndex(Content, beforeContent == null ? -1 : pane.Contents.IndexOf(beforeContent));
            IsHidden = false;
            Activate();
        }

        /// <summary>
        /// Floats the content alone in a new window at the given screen bounds.
        /// </summary>
        public void FloatAt(Rectangle floatWindowBounds)
        {
            if (DockPanel == null)
                return;
            DockPanel.SuspendLayout(true);
            DockPane pane = DockPanel.DockPaneFactory.CreateDockPane(Content, DockState.Float, false);
            DockPanel.FloatWindowFactory.CreateFloatWindow(DockPanel, pane, floatWindowBounds);
            IsFloat = true;
            IsHidden = false;
            DockPanel.ResumeLayout(true, true);
        }

        public void DockTo(DockPanel panel, DockStyle dockStyle)
        {
            DockPanel = panel;
            switch (dockStyle)
            {
                case DockStyle.Top: Show(panel, DockState.DockTop); break;
                case DockStyle.Bottom: Show(panel, DockState.DockBottom); break;
                case DockStyle.Left: Show(panel, DockState.DockLeft); break;
                case DockStyle.Right: Show(panel, DockState.DockRight); break;
                default: Show(panel, DockState.Document); break;
            }
        }

        public void Hide()
        {
            IsHidden = true;
        }

        /// <summary>
        /// Hides the content when HideOnClose is set, otherwise closes (and so disposes) it.
        /// </summary>
        public void Close()
        {
            if (HideOnClose)
            {
                Hide();
                return;
            }
            Form.Close();
            // A form whose window was never made closes without events: it still leaves.
            if (!Form.IsDisposed)
            {
                DockPanel = null;
                Form.Dispose();
            }
        }

        public DockState DefaultShowState
        {
            get
            {
                if (ShowHint != DockState.Unknown && ShowHint != DockState.Hidden && DockHelper.IsDockStateValid(ShowHint, DockAreas))
                    return DockHelper.ToShownState(ShowHint);
                foreach (DockState state in new[] { DockState.Document, DockState.DockRight, DockState.DockLeft, DockState.DockBottom, DockState.DockTop, DockState.Float })
                    if (DockHelper.IsDockStateValid(state, DockAreas))
                        return state;
                return DockState.Float;
            }
        }

        internal void RefreshTab()
        {
            if (m_panelPane != null) m_panelPane.RefreshTabs();
            if (m_floatPane != null) m_floatPane.RefreshTabs();
        }

        public void Dispose()
        {
            DockPanel = null;
        }
    }
}
