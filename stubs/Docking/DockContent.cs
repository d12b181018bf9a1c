// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SmartX.Common;

namespace SmartX.Controls.Docking
{
    /// <summary>
    /// A form that is shown inside a DockPanel: as a document tab, docked at a side, floating or
    /// hidden. Its placement is kept by its DockHandler.
    /// </summary>
    public class DockContent : Form, IDockContent
    {
        private readonly DockContentHandler m_dockHandler;

        public DockContent()
        {
            m_dockHandler = new DockContentHandler(this);
        }

        [Browsable(false)]
        public DockContentHandler DockHandler { get { return m_dockHandler; } }

        [Browsable(false)]
        public DockPanel DockPanel
        {
            get { return DockHandler.DockPanel; }
            set { DockHandler.DockPanel = value; }
        }

        [Browsable(false)]
        public DockState DockState
        {
            get { return DockHandler.DockState; }
            set { DockHandler.DockState = value; }
        }

        [DefaultValue(DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document)]
        public DockAreas DockAreas
        {
            get { return DockHandler.DockAreas; }
            set { DockHandler.DockAreas = value; }
        }

        [DefaultValue(false)]
        public bool HideOnClose
        {
            get { return DockHandler.HideOnClose; }
            set { DockHandler.HideOnClose = value; }
        }

        [DefaultValue(DockState.Unknown)]
        public DockState ShowHint
        {
            get { return DockHandler.ShowHint; }
            set { DockHandler.ShowHint = value; }
        }

        [DefaultValue(0.25)]
        public double AutoHidePortion
        {
            get { return DockHandler.AutoHidePortion; }
            set { DockHandler.AutoHidePortion = value; }
        }

        [DefaultValue(true)]
        public bool CloseButton
        {
            get { return DockHandler.CloseButton; }
            set { DockHandler.CloseButton = value; }
        }

        [DefaultValue(true)]
        public bool AllowEndUserDocking
        {
            get { return DockHandler.AllowEndUserDocking; }
            set { DockHandler.AllowEndUserDocking = value; }
        }

        /// <summary>
        /// Text of the tab; the window text when not set.
        /// </summary>
        public string TabText
        {
            get { return DockHandler.TabText; }
            set { DockHandler.TabText = value; }
        }

        [Browsable(false)]
        public bool IsHidden
        {
            get { return DockHandler.IsHidden; }
            set { DockHandler.IsHidden = value; }
        }

        [Browsable(false)]
        public bool IsFloat
        {
            get { return DockHandler.IsFloat; }
            set { DockHandler.IsFloat = value; }
        }

        [Browsable(false)]
        public bool IsActivated { get { return DockHandler.IsActivated; } }

        [Browsable(false)]
        public DockPane Pane
        {
            get { return DockHandler.Pane; }
            set { DockHandler.Pane = value; }
        }

        [Browsable(false)]
        public DockPane PanelPane
        {
            get { return DockHandler.PanelPane; }
            set { DockHandler.PanelPane = value; }
        }

        [Browsable(false)]
        public DockPane FloatPane
        {
            get { return DockHandler.FloatPane; }
            set { DockHandler.FloatPane = value; }
        }

        /// <summary>
        /// Size of the window made when the content is floated; empty keeps the form's size.
        /// </summary>
        [Browsable(false)]
        public virtual Size DefaultFloatSize { get { return Size.Empty; } }

        public new void Activate()
        {
            DockHandler.Activate();
        }

        public new void Hide()
        {
            DockHandler.Hide();
        }

        public new void Show()
        {
            DockHandler.Show();
        }

        public void Show(DockPanel dockPanel)
        {
            DockHandler.Show(dockPanel);
        }

        public void Show(DockPanel dockPanel, DockState dockState)
        {
            DockHandler.Show(dockPanel, dockState);
        }

        public void Show(DockPanel dockPanel, Rectangle floatWindowBounds)
        {
            DockHandler.Show(dockPanel, floatWindowBounds);
        }

        public void Show(DockPane pane, IDockContent beforeContent)
        {
            DockHandler.Show(pane, beforeContent);
        }

        public void FloatAt(Rectangle floatWindowBounds)
        {
            DockHandler.FloatAt(floatWindowBounds);
        }

        public void DockTo(DockPanel panel, DockStyle dockStyle)
        {
            DockHandler.DockTo(panel, dockStyle);
        }

        /// <summary>
        /// Asked before the workspace, the desktop or the program closes every window: set
        /// e.Cancel (and e.Message) to object.
        /// </summary>
        public virtual void AskForClose(BeforeCloseEventArgs e)
        {
        }

        /// <summary>
        /// Writes the window's own data into its workspace node.
        /// </summary>
        public virtual void SaveTemplate(XmlNodeManager nodemanager)
        {
        }

        /// <summary>
        /// Reads back what SaveTemplate wrote.
        /// </summary>
        public virtual void LoadTemplate(XmlNodeManager nodemanager)
        {
        }

        /// <summary>
        /// The user clicked the icon on the content's tab.
        /// </summary>
        protected internal virtual void OnTabIconClick(EventArgs e)
        {
        }

        void IDockContent.OnActivated(EventArgs e)
        {
            OnActivated(e);
        }

        void IDockContent.OnDeactivate(EventArgs e)
        {
            OnDeactivate(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            DockHandler.RefreshTab();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // A closed window leaves its panel; hosted (non top-level) forms are disposed here
            // as a top-level form would be.
            DockHandler.DockPanel = null;
            if (!TopLevel && !IsDisposed)
                Dispose();
        }
    }

    /// <summary>
    /// Placeholder for a workspace entry that could not be restored; the loader closes it once
    /// the layout is rebuilt.
    /// </summary>
    public class DummyContent : DockContent
    {
    }

    /// <summary>
    /// Question put to a content before a mass close (<see cref="DockClosingCase"/>).
    /// </summary>
    public class BeforeCloseEventArgs : CancelEventArgs
    {
        public BeforeCloseEventArgs(DockContent content, DockClosingCase closingCase)
        {
            Content = content;
            ClosingCase = closingCase;
            Message = string.Empty;
        }

        public DockContent Content { get; private set; }

        public DockClosingCase ClosingCase { get; private set; }

        /// <summary>
        /// Why the content objects; listed to the user next to its title.
        /// </summary>
        public string Message { get; set; }
    }
}
