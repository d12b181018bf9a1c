/*
 * Hosts an OutputWindow as a dockable panel that hides instead of closing and can be floated,
 * docked on any side or shown as a document. Its alert list takes colors from ColorThemeManager
 * when the panel is shown and from the NUIManager palette on each later palette change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartX.Common;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Controls.Parents;
using SmartX.Properties;
using Nevron.UI.WinForm.Controls;

namespace SmartX.Controls
{
	class ctlLogView : InfoControl
	{
		#region Form Controls

		internal OutputWindow OutputWindow1;

		private System.ComponentModel.IContainer components;

		#endregion Form Controls

        public ctlLogView()
		{
			InitializeComponent();

			HideOnClose = true;

            Icon = Resources.logi;
            this.Text = GetTitle();

            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;

            NUIManager.GlobalPaletteChange += OnPaletteChanged;

            this.Shown += CtlLogView_Shown;
		}

        /// <summary>
        /// These colors come from ColorThemeManager, while OnPaletteChanged uses
        /// NUIManager.Palette, so the two sources set the list colors at different times.
        /// </summary>
        private void CtlLogView_Shown(object sender, EventArgs e)
        {
            OutputWindow1.m_ListAlerts.BackColor = ColorThemeManager.BackColor;
            OutputWindow1.m_ListAlerts.ForeColor = ColorThemeManager.ForeColor;
        }

        private void OnPaletteChanged(object sender, EventArgs e)
        {
            OutputWindow1.m_ListAlerts.BackColor = NUIManager.Palette.Control;
            OutputWindow1.m_ListAlerts.ForeColor = NUIManager.Palette.ControlText;
        }

        public override string GetTitle()
        {
            return SmartX.Common.L.T("Логи и события");
        }

		public override Size DefaultFloatSize { get { return new Size(640, 280); } }

		protected override void OnSaveTemplate(XmlNodeManager nodemanager)
		{
			// Writes the ContentType attribute that marks this panel's entry when a template is
			// saved.
			nodemanager.SetAttribute("ContentType", "Logs and alerts");
		}

		#region Windows Controls code

		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit dispose and only if it was created.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.OutputWindow1 = new SmartX.Controls.OutputWindow();
            this.SuspendLayout();
            // 
            // OutputWindow1
            // 
            this.OutputWindow1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OutputWindow1.Location = new System.Drawing.Point(0, 0);
            this.OutputWindow1.Margin = new System.Windows.Forms.Padding(4);
            this.OutputWindow1.Name = "OutputWindow1";
            this.OutputWindow1.Size = new System.Drawing.Size(899, 472);
            this.OutputWindow1.TabIndex = 28;
            // 
            // ctlLogView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.OutputWindow1);
            this.Name = "ctlLogView";
            this.Size = new System.Drawing.Size(899, 472);
            this.ResumeLayout(false);

		}

		#endregion Windows Controls code
	}
}
