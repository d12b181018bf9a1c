/*
 * Shows a dockable, read-only text panel of personal notifications that Program.DataManager
 * delivers. On connect it clears its state, subscribes to the "*PERSONAL" channel on the first
 * connect only, and asks for today's history. Live pushes (MessageReceived) and history replies
 * (HistoryMessageReceived) both merge new messages by id into one list. After each merge, SetText
 * rebuilds the whole text box, the panel is brought forward or docked, and a sound may play on a
 * pool thread. Theme colors are reapplied on each global palette change and after each rebuild.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PelteTra;
using PelviZa;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Controls.Docking;
using SmartX.Controls.Parents;
using SmartX.Properties;

namespace SmartX.Controls
{
	public class ctlIQMessages : InfoControl, IMessagesSubscriber
	{
		private RichTextBox nTextBox1;

		/// <summary>
		/// Holds every message shown so far, unique by id; it is cleared on each connect and sorted
		/// in place by SetText.
		/// </summary>
		private readonly List<SmartMessage> messages = new List<SmartMessage>();

		public override Size DefaultFloatSize { get { return new Size(520, 320); } }

		public ctlIQMessages()
		{
			InitializeComponent();

			HideOnClose = true;

			NUIManager.GlobalPaletteChange += NUIManager_GlobalPaletteChange;
			// Called once with null arguments so the current palette is applied before any change
			// event fires.
			NUIManager_GlobalPaletteChange(null, null);

			Text = GetTitle();
		}

		public void MessageReceived(List<SmartMessage> _messages)
		{
			if (_messages != null)
			{
				if (_messages.Count > 0)
				{
					nTextBox1.SuspendLayout();
					foreach (var msg in _messages)
					{
						// Skips ids already held, so a message that arrives both live and in the
						// history reply is listed once.
						if (messages.Count(m => m.id == msg.id) == 0)
							messages.Add(msg);
					}
					SetText();
					nTextBox1.ResumeLayout(true);

					// If this panel already sits in a dock tab it is only brought forward; otherwise
					// it is docked into the selected tab. The sound plays in both cases.
					for (int i = 0; i < Program.MainForm.DockTabControl.TabPages.Count; i++)
					{
						var target = (DockPanel)Program.MainForm.DockTabControl.TabPages[i].Controls[0];
						if (target.Contents.Contains(this))
						{
							if (!IsHidden)
								DockHandler.Activate();
							else
								Show();
							if (Properties.Settings.Default.PlayIQMessagesSound)
								ThreadPool.QueueUserWorkItem(DoPlaySound, null);
							return;
						}
					}

					// Reached only when no tab's DockPanel contains this panel; it is then docked
					// as a document into the selected tab.
					int pageIndex = Program.MainForm.DockTabControl.TabPages.IndexOf(Program.MainForm.DockTabControl.SelectedTab);
					var doc = (DockPanel)Program.MainForm.DockTabControl.TabPages[pageIndex].Controls[0];
					Show(doc, DockState.Document);

                    if (Properties.Settings.Default.PlayIQMessagesSound)
                        ThreadPool.QueueUserWorkItem(DoPlaySound, null);
				}
			}
		}

		public override string GetTitle()
		{
			return Common.L.T("Оповещения");
		}

		protected override void OnSaveTemplate(XmlNodeManager manager)
		{
			manager.SetAttribute("ContentType", "IQMessages");
		}

		protected override void OnConnected(bool reconnect)
		{
			messages.Clear();
			nTextBox1.Text = "";
			// On a reconnect the subscription is not added again, but history is requested every
			// time because the list was just cleared.
			if (!reconnect)
				Program.DataManager.SubscribeMessages("*PERSONAL", this);
			// The range runs from today's midnight to the next midnight, so only today's messages
			// are loaded.
			Program.DataManager.GetMessages("*PERSONAL", DateTime.Today, DateTime.Today.AddDays(1), HistoryMessageReceived);
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			nTextBox1.DeselectAll();
		}

		private void SetText()
		{
			// Sort uses SmartMessage's own ordering, and the loop walks it backwards, so the last
			// item in that order is shown at the top.
			messages.Sort();
			string text = "";
			for (int i = messages.Count - 1; i >= 0; i--)
			{
				text += GetMessage(messages[i]);
			}
			nTextBox1.Text = text;
			nTextBox1.DeselectAll();
			// Reapplies the theme colors after the text has been replaced.
			NUIManager_GlobalPaletteChange(null, null);
		}

		public void HistoryMessageReceived(string channel, List<SmartMessage> _messages)
		{
			if (_messages != null)
			{
				if (_messages.Count > 0)
				{
					nTextBox1.SuspendLayout();
					foreach (var msg in _messages)
					{
						if (messages.Count(m => m.id == msg.id) == 0)
							messages.Add(msg);
					}

					SetText();
					nTextBox1.ResumeLayout(true);
					// Unlike MessageReceived, a history reply activates the panel directly,
					// without searching the dock tabs.
					this.DockHandler.Activate();
					if (Settings.Default.PlayIQMessagesSound)
						ThreadPool.QueueUserWorkItem(DoPlaySound, null);
				}
			}
		}

		private void NUIManager_GlobalPaletteChange(object sender, EventArgs e)
		{
			NUIManager.ApplyPalette(this);
			BackColor = ColorThemeManager.BackColor;
			nTextBox1.BackColor = ColorThemeManager.BackColor;
			nTextBox1.ForeColor = ColorThemeManager.ForeColor;
		}

		private static string GetMessage(SmartMessage msg)
		{
			// Each entry is the sender label, the time as HH:mm:ss, the body, and a dashed
			// separator; for example, a message at 14:05:09 reads "<label> (14:05:09): <body>".
			return GetSender(msg.sender) + " (" + msg.datetime.ToString("HH:mm:ss") + "): " + msg.body + "\r\n\r\n" +
				   "------------------------------------------------------------\r\n\r\n\r\n";
		}

		private static string GetSender(string sender)
		{
			switch (sender)
			{
				case "ADMIN_EMAIL":
					return Common.L.T("Техническая служба");
				case "CLGRP_EMAIL":
					return Common.L.T("Клиентская группа");
				case "BOGRP_EMAIL":
					return Common.L.T("Отдел внутреннего учета");
				case "TRGRP_EMAIL":
					return Common.L.T("Отдел брокерских операций");
				case "CCGRP_EMAIL":
					return Common.L.T("Контролер компании");
			}
			// Unknown sender codes give an empty label, so the entry begins with " (".
			return "";
		}

		private void InitializeComponent()
		{
			this.nTextBox1 = new RichTextBox();
			this.SuspendLayout();
			// 
			// nTextBox1
			// 
			this.nTextBox1.Font = new Font("Courier New", 10.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.nTextBox1.Dock = DockStyle.Fill;
			this.nTextBox1.Location = new Point(0, 0);
			this.nTextBox1.Multiline = true;
			this.nTextBox1.Name = "nTextBox1";
			this.nTextBox1.ReadOnly = true;
			this.nTextBox1.TabIndex = 0;
			this.nTextBox1.DetectUrls = true;
			this.nTextBox1.LinkClicked += NTextBox1_LinkClicked;
			// 
			// ctlIQMessages
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(284, 262);
			this.Controls.Add(this.nTextBox1);
			this.Name = "ctlIQMessages";
			this.Text = Common.L.T("Оповещения");
			this.Icon = Resources.information;

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private static void NTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.LinkText))
				return;

			var linkText = e.LinkText.Trim();
			if (linkText.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
				linkText = Uri.UriSchemeHttp + Uri.SchemeDelimiter + linkText;

			// Only http, https and mailto URIs are passed to the shell; any other link click is
			// ignored.
			if (!Uri.TryCreate(linkText, UriKind.Absolute, out var uri) ||
				(uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeMailto))
				return;

			var sInfo = new System.Diagnostics.ProcessStartInfo()
			{
				FileName = uri.AbsoluteUri,
				UseShellExecute = true
			};
			System.Diagnostics.Process.Start(sInfo);
		}

		private static void DoPlaySound(object state)
		{
			// Runs on a thread-pool thread queued by the receive methods, so playback does not
			// hold the UI thread.
			UnmanagedMethods.PlaySound(Settings.Default.IQMessageSoundPath);
		}
	}
}
