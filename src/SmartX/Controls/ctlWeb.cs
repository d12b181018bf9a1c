/*
 * A dockable panel that shows one web page in an embedded browser. The constructor only stores the
 * address and title. The page is loaded when the panel first connects, and both values are written
 * to the layout template so the panel can be rebuilt from them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartX.Common;
using SmartX.Controls;
using SmartX.Controls.Parents;
using SmartX.Forms;

namespace SmartX.Controls
{
	internal class ctlWeb : InfoControl
	{
		/// <summary>
		/// Nothing is loaded here. The browser stays on about:blank until the first connection
		/// navigates to Url.
		/// </summary>
		public ctlWeb(string sUrl, string sTitle, frmMain oMain = null)
		{
			InitializeComponent();

			Icon = global::SmartX.Properties.Resources.brouser;
			// Allows floating, docking to every edge and opening as a document tab.
			DockAreas = Docking.DockAreas.Float | Docking.DockAreas.DockLeft | Docking.DockAreas.DockRight | Docking.DockAreas.DockTop | Docking.DockAreas.DockBottom | Docking.DockAreas.Document;
			Url = sUrl;
			Title = sTitle;
		}

		public string Title { get; set; }

		/// <summary>
		/// A new value is only loaded if it is set before the first connection. It is always saved
		/// to the template.
		/// </summary>
		public string Url { get; set; }

		internal System.Windows.Forms.WebBrowser WebBrowser1;

		/// <summary>
		/// This size is used when the panel floats. It is separate from the 620 by 405 client size
		/// set in InitializeComponent.
		/// </summary>
		public override Size DefaultFloatSize
		{
			get { return new Size(640, 480); }
		}

		public override string GetTitle()
		{
			return Title;
		}

		private void InitializeComponent()
		{
			this.WebBrowser1 = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// WebBrowser1
			// 
			this.WebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.WebBrowser1.IsWebBrowserContextMenuEnabled = false;
			this.WebBrowser1.Name = "WebBrowser1";
			this.WebBrowser1.ScriptErrorsSuppressed = true;
			this.WebBrowser1.TabIndex = 138;
			this.WebBrowser1.Url = new System.Uri("about:blank", System.UriKind.Absolute);
			this.WebBrowser1.WebBrowserShortcutsEnabled = false;
			this.WebBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.WebBrowser1_DocumentCompleted);
			this.WebBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.WebBrowser1_Navigating);
			// 
			// ctlWeb
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(620, 405);
			this.Controls.Add(this.WebBrowser1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "ctlWeb";
			this.ResumeLayout(false);
		}
		#region Service Func

		protected override void OnConnected(bool reconnect)
		{
			// Navigates only on the first connection so a reconnect does not reload the page the
			// user moved to.
			if (!reconnect) this.WebBrowser1.Navigate(Url);
		}

		/// <summary>
		/// These attributes are what the layout stores to rebuild this panel.
		/// </summary>
		protected override void OnSaveTemplate(XmlNodeManager manager)
		{
			manager.SetAttribute("ContentType", "URL");
			manager.SetAttribute("URL", Url);
			manager.SetAttribute("Title", Title);
		}

		#endregion

		private void WebBrowser1_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
		{

		}

		private void WebBrowser1_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
		{

		}
	}; //end ctlWeb
}
