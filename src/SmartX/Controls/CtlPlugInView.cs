/*
 * Shows one plug-in as a card built from an XML description and lets the user install, update or
 * remove it. The nested PlugInXmlHelper reads the node once into fields with defaults and works
 * out a status from the plug-in files on disk. UpdateButton turns that status into the action
 * button's caption and enabled state and shows or hides the remove button. Installing runs on a
 * thread-pool thread, sets the status from the install result, and hands the button refresh back
 * through the main form's invoke. Removing deletes the files on the calling thread and marks the
 * plug-in Ignored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using SmartX.Common;
using SmartX.PlugIns;

namespace SmartX.Controls
{
	public class CtlPlugInView : UserControl
	{
		#region constructor
		/// <summary>
		/// The helper must exist before InitializeComponent, because the layout reads its title,
		/// description, version and company.
		/// </summary>
		public CtlPlugInView(XmlNode xmlNode)
		{
			helper = new PlugInXmlHelper(xmlNode);
			this.InitializeComponent();
		}
		#endregion
		#region Init
		/// <summary>
		/// Controls are placed top-down, each from the Bottom of the one above, so an AutoSize
		/// label gets its text before the next control is positioned. Both buttons sit 5 px below
		/// whichever is lower, the image or the developer label. The control's height is the action
		/// button's bottom plus 10.
		/// </summary>
		private void InitializeComponent()
		{
			this.nDecorator1 = new global::Nevron.UI.WinForm.Controls.NDecorator();
			this.btnAction = new global::Nevron.UI.WinForm.Controls.NButton();
			this.btnRemove = new global::Nevron.UI.WinForm.Controls.NButton();
			this.pbxImage = new global::System.Windows.Forms.PictureBox();
			this.lblDescription = new Label();
			this.lblTitle = new Label();
			this.lblVersion = new Label();
			this.lblDev = new Label();
			this.lblUrl = new LinkLabel();
			((global::System.ComponentModel.ISupportInitialize)(this.nDecorator1)).BeginInit();
			this.nDecorator1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.pbxImage)).BeginInit();
			this.SuspendLayout();
			// 
			// nDecorator1
			// 
			this.nDecorator1.Controls.Add(this.lblUrl);
			this.nDecorator1.Controls.Add(this.lblDev);
			this.nDecorator1.Controls.Add(this.lblVersion);
			this.nDecorator1.Controls.Add(this.btnAction);
			this.nDecorator1.Controls.Add(this.btnRemove);
			this.nDecorator1.Controls.Add(this.pbxImage);
			this.nDecorator1.Controls.Add(this.lblDescription);
			this.nDecorator1.Controls.Add(this.lblTitle);
			this.nDecorator1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nDecorator1.Name = "nDecorator1";
			this.nDecorator1.TabIndex = 0;
			this.nDecorator1.Text = "nDecorator1";
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.BackColor = global::System.Drawing.Color.Transparent;
			this.lblTitle.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 14.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblTitle.Location = new global::System.Drawing.Point(10, 10);
			this.lblTitle.MaximumSize = new global::System.Drawing.Size(580, 100);
			this.lblTitle.MinimumSize = new global::System.Drawing.Size(580, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = L.T(helper.Title);
			// 
			// pbxImage
			// 
			this.pbxImage.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbxImage.Location = new global::System.Drawing.Point(15, this.lblTitle.Bottom + 5);
			this.pbxImage.Name = "pbxImage";
			this.pbxImage.Size = new global::System.Drawing.Size(66, 66);
			this.pbxImage.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbxImage.TabIndex = 1;
			this.pbxImage.TabStop = false;
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.BackColor = global::System.Drawing.Color.Transparent;
			this.lblDescription.Location = new global::System.Drawing.Point(90, this.pbxImage.Top);
			this.lblDescription.MaximumSize = new global::System.Drawing.Size(490, 600);
			this.lblDescription.MinimumSize = new global::System.Drawing.Size(490, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = L.T(helper.Description);
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.BackColor = global::System.Drawing.Color.Transparent;
			this.lblVersion.Location = new global::System.Drawing.Point(90, this.lblDescription.Bottom + 5);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.TabIndex = 3;
			this.lblVersion.Text = L.T("Версия: ") + helper.Version;
			// 
			// lblDev
			// 
			this.lblDev.AutoSize = true;
			this.lblDev.BackColor = global::System.Drawing.Color.Transparent;
			this.lblDev.Location = new global::System.Drawing.Point(90, this.lblVersion.Bottom + 5);
			this.lblDev.Name = "lblDev";
			this.lblDev.TabIndex = 4;
			this.lblDev.Text = L.T("");
			// 
			// lblUrl
			// 
			this.lblUrl.AutoSize = true;
			this.lblUrl.BackColor = global::System.Drawing.Color.Transparent;
			this.lblUrl.Location = new global::System.Drawing.Point(lblDev.Right, lblDev.Top);
			this.lblUrl.Name = "lblUrl";
			this.lblUrl.TabIndex = 5;
			this.lblUrl.TabStop = true;
			this.lblUrl.Text = helper.Company;
			this.lblUrl.LinkClicked += lblURL_LinkClicked;
			this.lblUrl.Visible = false;
			// 
			// btnAction
			// 
			this.btnAction.Location = new global::System.Drawing.Point(410, Math.Max(this.pbxImage.Bottom, this.lblDev.Bottom) + 5);
			this.btnAction.Name = "btnAction";
			this.btnAction.Size = new global::System.Drawing.Size(180, 40);
			this.btnAction.TabIndex = 2;
			this.btnAction.Text = "";
			this.btnAction.UseVisualStyleBackColor = false;
			this.btnAction.Click += btnAction_Click;
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new global::System.Drawing.Point(220, Math.Max(this.pbxImage.Bottom, this.lblDev.Bottom) + 5);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new global::System.Drawing.Size(180, 40);
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = L.T("Удалить");
			this.btnRemove.Enabled = true;
			this.btnRemove.UseVisualStyleBackColor = false;
			this.btnRemove.Click += btnRemove_Click;
			this.btnRemove.Visible = false;
			// 
			// ctlPlugInView
			// 
			this.Font = new Font(this.Font.FontFamily, 8.25f);
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.nDecorator1);
			this.MaximumSize = new global::System.Drawing.Size(700, 2000);
			this.MinimumSize = new global::System.Drawing.Size(600, 160);
			this.Name = "ctlPlugInView";
			this.Size = new global::System.Drawing.Size(600, this.btnAction.Bottom + 10);
			((global::System.ComponentModel.ISupportInitialize)(this.nDecorator1)).EndInit();
			this.nDecorator1.ResumeLayout(false);
			this.nDecorator1.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.pbxImage)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Holds the parsed plug-in data and the only mutable state, PluginStatus, which both the
		/// UI thread and the install worker write.
		/// </summary>
		private readonly PlugInXmlHelper helper;
		private global::Nevron.UI.WinForm.Controls.NButton btnAction;
		private global::Nevron.UI.WinForm.Controls.NButton btnRemove;
		private Label lblDescription;
		private Label lblDev;
		private Label lblTitle;
		private LinkLabel lblUrl;
		private Label lblVersion;
		private global::Nevron.UI.WinForm.Controls.NDecorator nDecorator1;
		private PictureBox pbxImage;
		#endregion
		#region Events
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The 600 subtracted here is the designed width, so the buttons keep their distance
			// from the right edge. At width 700 the action button moves to X 510 and the remove
			// button to X 320.
			this.btnAction.Location = new global::System.Drawing.Point(Width - 600 + 410, Math.Max(this.pbxImage.Bottom, this.lblDev.Bottom) + 5);
			this.btnRemove.Location = new global::System.Drawing.Point(Width - 600 + 220, Math.Max(this.pbxImage.Bottom, this.lblDev.Bottom) + 5);
		}
		protected override void OnLoad(EventArgs e)
		{
			// An empty icon value, or any exception from loading WebUrl plus the icon path, falls
			// back to the built-in default image.
			if (string.IsNullOrEmpty(helper.Icon))
				this.pbxImage.Image = global::SmartX.Properties.Resources.plugin_deficon;
			else
				try
				{
					this.pbxImage.Load(PlugInManager.WebUrl + helper.Icon);
				}
				catch
				{
					this.pbxImage.Image = global::SmartX.Properties.Resources.plugin_deficon;
				}
			UpdateButton();
			base.OnLoad(e);
		}
		/// <summary>
		/// Sets both buttons from the current status. The remove button is visible only for
		/// NeedUpdate and UpToDate, the same two cases btnRemove_Click acts on.
		/// </summary>
		private void UpdateButton()
		{
			switch (helper.PluginStatus)
			{
				case PlugInXmlHelper.Status.Ignored:
					this.btnAction.Text = L.T("Удален");
					this.btnAction.Enabled = false;
					this.btnRemove.Visible = false;
					break;
				case PlugInXmlHelper.Status.Invalid:
					this.btnAction.Text = L.T("Недоступен");
					this.btnAction.Enabled = false;
					this.btnRemove.Visible = false;
					break;
				case PlugInXmlHelper.Status.NeedUpdate:
					this.btnAction.Text = L.T("Обновить");
					this.btnAction.Enabled = true;
					this.btnRemove.Visible = true;
					break;
				case PlugInXmlHelper.Status.NotInstalled:
					this.btnAction.Text = L.T("Установить");
					this.btnAction.Enabled = true;
					this.btnRemove.Visible = false;
					break;
				case PlugInXmlHelper.Status.UpToDate:
					this.btnAction.Text = L.T("Установлен");
					this.btnAction.Enabled = false;
					this.btnRemove.Visible = true;
					break;
			}
		}
		private void lblURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the link through the shell only when the URL is absolute and uses http or
			// https. Any other value is ignored.
			if (Uri.TryCreate(helper.Url, UriKind.Absolute, out var uri) &&
				(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
				Process.Start(new ProcessStartInfo { FileName = uri.AbsoluteUri, UseShellExecute = true });
		}
		static readonly string bit_str = Environment.Is64BitProcess ? "64" : "";
		private void btnAction_Click(object sender, EventArgs e)
		{
			switch (helper.PluginStatus)
			{
				case PlugInXmlHelper.Status.Invalid:
				case PlugInXmlHelper.Status.Ignored:
				case PlugInXmlHelper.Status.UpToDate:
					return;

				case PlugInXmlHelper.Status.NeedUpdate:
				case PlugInXmlHelper.Status.NotInstalled:
					// The button is disabled before the work is queued, so a second click cannot
					// start another install while the first is running.
					this.btnAction.Enabled = false;
					this.btnAction.Text = L.T("Устанавливаю");
					System.Threading.ThreadPool.QueueUserWorkItem(PerformInstall);
					break;
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			switch (helper.PluginStatus)
			{
				case PlugInXmlHelper.Status.Invalid:
				case PlugInXmlHelper.Status.NotInstalled:
				case PlugInXmlHelper.Status.Ignored:
					return;

				case PlugInXmlHelper.Status.NeedUpdate:
				case PlugInXmlHelper.Status.UpToDate:
					// Needs a Yes from the user before any file is touched.
					if (UnmanagedMethods.ShowMessage(L.T("При удалении расширения будут закрыты все связанные с ним окна\r\nУдалить расширение '") + helper.Title + "'?", L.T("Подтвердите удаление"),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						return;
					foreach (var file in helper.Files)
					{
						var path = PlugInManager.PlugInUserPath + file.Filename;
						// The loop stops at the first file that is missing or cannot be removed.
						// In that case the status stays unchanged, and files already deleted stay
						// deleted.
						if (!System.IO.File.Exists(path)) return;
						if (!PlugInManager.RemoveFile(path)) return;
					}
					// The status becomes Ignored only after every file is removed, which makes
					// UpdateButton disable the action and hide the remove button.
					helper.PluginStatus = PlugInXmlHelper.Status.Ignored;
					UpdateButton();
					UnmanagedMethods.ShowMessage(L.T("Расширение '") + helper.Title + string.Format(L.T("' успешно удалено!{0}Для его повторной установки необходимо перезапустить {1}"), Environment.NewLine, Properties.WhiteLabel.ProductName), L.T("Удаление расширения"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					break;
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. It maps the install result to a new status and a message,
		/// and only UI work goes through MainForm.TryInvoke.
		/// </summary>
		private void PerformInstall(object state)
		{
			var message = "";
			switch (PlugInManager.InstallPlugIn(helper.Node))
			{
				case PlugInManager.InstallResult.Failed:
					helper.PluginStatus = PlugInXmlHelper.Status.Invalid;
					message = L.T("Расширение '") + helper.Title + L.T("' не было установлено!");
					break;

				case PlugInManager.InstallResult.NeedRestart:
					helper.PluginStatus = PlugInXmlHelper.Status.UpToDate;
					message = L.T("Расширение '") + helper.Title + string.Format(L.T("' успешно установлено!\r\nДля работы с ним необходимо перезапустить {0}"), Properties.WhiteLabel.ProductName);
					break;

				case PlugInManager.InstallResult.OK:
					helper.PluginStatus = PlugInXmlHelper.Status.UpToDate;
					message = L.T("Расширение '") + helper.Title + L.T("' успешно установлено и доступно в меню 'Расширения'!");
					Program.MainForm.TryInvoke(new Action<bool>(Program.MainForm.UpdatePlugInButtons), true);
					break;

				// NotPerformed leaves the status as it was, so the refresh restores the original
				// caption and enabled state.
				case PlugInManager.InstallResult.NotPerformed:
					message = L.T("Расширение '") + helper.Title + L.T("' не было установлено!");
					break;
				case PlugInManager.InstallResult.MsiOnly:
					helper.PluginStatus = PlugInXmlHelper.Status.UpToDate;
					message = L.T("Расширение '") + helper.Title + string.Format(L.T("' успешно установлено!\r\nДля работы с ним необходимо перезапустить {0}"), Properties.WhiteLabel.ProductName);
					break;
			}
			try
			{
				// The card may be closed while the install runs, so the refresh is skipped once
				// the control is disposed, and any invoke exception is swallowed.
				if (IsDisposed == false)
					Program.MainForm.TryInvoke(new Action(UpdateButton));
			}
			catch { }
			UnmanagedMethods.ShowMessage(message, L.T("Установка расширения"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		#endregion
		/// <summary>
		/// Reads the plug-in node's children in document order, so a repeated element overwrites
		/// the earlier one. Missing text values get defaults. The file list is then checked against
		/// the plug-in folder.
		/// </summary>
		sealed class PlugInXmlHelper
		{
			public sealed class FileDescription
			{
				public String Filename;
				public bool Donotcheckversion;
			};
			public PlugInXmlHelper(XmlNode xmlNode)
			{
				Node = xmlNode;
				Files = new List<FileDescription>();
				foreach (XmlNode childNode in Node.ChildNodes)
					switch (childNode.Name)
					{
						case "Title":
							Title = childNode.InnerText;
							break;
						case "Description":
							Description = "";
							// Each child of Description becomes one line. Children with texts "A"
							// and "B" give "A\r\nB".
							for (var k = 0; k < childNode.ChildNodes.Count; k++)
							{
								if (k > 0)
									Description += "\r\n";
								Description += childNode.ChildNodes[k].InnerText;
							}
							break;
						case "Icon":
							Icon = childNode.InnerText;
							break;
						case "Version":
							Version = childNode.InnerText;
							break;
						case "FileCheckVersion":
							FileCheckVersion = childNode.InnerText;
							break;
						case "Developer":
							foreach (XmlNode item in childNode)
							{
								if (item.Name == "Company")
									Company = item.InnerText;
								else if (item.Name == "URL")
									Url = item.InnerText;
							}
							break;
						case "Files":
							foreach (XmlNode file in childNode)
							{
								var fileDescription = new FileDescription();
								fileDescription.Filename = file.InnerText;
								var attribute = file.Attributes["dependency"];
								// A file is marked to skip the version check only when its
								// dependency attribute is exactly "yes".
								fileDescription.Donotcheckversion = attribute != null && attribute.Value == "yes";
								// When FileCheckVersion is set, only the file with exactly that
								// name is kept. The filter sees it only if the FileCheckVersion
								// element comes before Files.
								if (string.IsNullOrEmpty(FileCheckVersion) || FileCheckVersion == fileDescription.Filename)
									Files.Add(fileDescription);
							}
							break;
					}
				if (string.IsNullOrEmpty(Title))
					Title = L.T("<БЕЗ ИМЕНИ>");

				if (string.IsNullOrEmpty(Description))
					Description = L.T("Описание данного расширения отсутствует");
				if (string.IsNullOrEmpty(Version))
					Version = "0.0.0.0";
				if (string.IsNullOrEmpty(Company))
					Company = Properties.WhiteLabel.Plugin_Info_Owner;
				if (string.IsNullOrEmpty(Url))
					Url = Properties.WhiteLabel.Plugin_Info_URL;
				// With no kept files the plug-in is Invalid, and no disk check is made.
				PluginStatus = Files.Count < 1 ? Status.Invalid : GetStatus(Files, Version);
			}
			/// <summary>
			/// An ignored file returns Ignored at once. A loaded file whose version is older than
			/// the given one sets NeedUpdate, and that value then wins over any later up-to-date
			/// file. A file that is neither ignored nor loaded changes nothing, so with no loaded
			/// files the result is NotInstalled. Example: file A is loaded at an older version and
			/// file B is current, which gives NeedUpdate.
			/// </summary>
			private static Status GetStatus(IEnumerable<FileDescription> files, string version)
			{
				Status ret = Status.NotInstalled;
				foreach (var file in files)
				{
					var path = PlugInManager.PlugInUserPath + file.Filename;
					if (PlugInManager.IsIgnored(path))
						return Status.Ignored;
					else if (PlugInManager.IsLoaded(path))
						if (file.Donotcheckversion == false && PlugInManager.CompareVersion(path, new Version(version)) < 0)
							ret = Status.NeedUpdate;
						else if (ret != Status.NeedUpdate)
							ret = Status.UpToDate;
				}
				return ret;
			}
			public readonly string Company;
			public readonly string Description;

			public readonly List<FileDescription> Files;
			public readonly string Icon;
			public readonly XmlNode Node;
			public PlugInXmlHelper.Status PluginStatus;
			public readonly string Title;
			public readonly string Url;
			public readonly string Version;
			public readonly string FileCheckVersion;

			public enum Status
			{
				Invalid,
				NotInstalled,
				NeedUpdate,
				Ignored,
				UpToDate,
			}
		}
	}
}
