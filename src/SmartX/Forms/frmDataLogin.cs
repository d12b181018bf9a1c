/*
 * A modal login dialog that collects a username, a password and a server, then starts a connection
 * through a delegate registered by Init. The static ShowDlg and ShowWait methods keep one live
 * instance in `form` and reuse it while it is open. The onlyWait flag and the Load handler switch
 * that instance between credential entry and a busy spinner. On OK the input is validated and a
 * server is picked: either the faster of two proxy hosts, timed by parallel TCP connects, or the
 * selected custom server. That entry is marked Checked in Program.ConnectionInfos, settings are
 * saved, and the delegate is invoked. The dialog refuses to close until ok is set by OK, Cancel or
 * CloseDlg.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX;
using SmartX.Common;

namespace SmartX.Forms
{
	internal class frmDataLogin : frmDialog
	{
		/// <summary>
		/// Set by Init. Invoked after OK has stored the credentials, and by ClickOk when no dialog
		/// is visible. If it is null, OK saves the settings but starts no connection.
		/// </summary>
		private static MethodInvoker connectDelegate;
		/// <summary>
		/// Gives the password when the settings hold none. It is cleared after OK when the password
		/// is not to be saved, so a later Load leaves the password field empty.
		/// </summary>
		private static Func<string> passwordGetter;
		/// <summary>
		/// The single live dialog. OnFormClosed sets it back to null, so the next ShowDlg or
		/// ShowWait builds a new one.
		/// </summary>
		private static frmDataLogin form;

		/// <summary>
		/// Gates closing. FormClosing cancels every close while this is false.
		/// </summary>
		private bool ok;
		/// <summary>
		/// When true, Load shows only the busy panel and skips loading credentials and servers.
		/// </summary>
		private bool onlyWait;

		/// <summary>
		/// AddProxyServers adds both hosts to the connection list. In the combo they appear only as
		/// the single broker item at index 0.
		/// </summary>
		private const string proxyAddr1 = "mxp1.broker.example";
		private const string proxyAddr2 = "mxp2.broker.example";

		// вспомогательные структуры 
		private struct resTask
		{
			/// <summary>
			/// Elapsed connect time in milliseconds, or -1 for a timeout or a failed connect.
			/// </summary>
			public int timeTask;
			public string serverName;
		}
		#region Код формы

		// Milliseconds since start, from the managed clock rather than kernel32.
		public static int GetTickCount()
		{
			// Used only to measure a difference of a few seconds in GetTimeOfConnection.
			return Environment.TickCount;
		}

		private frmDataLogin(bool wait = false)
		{
			onlyWait = wait;
			InitializeComponent();
			InitializeComponent2();
			if (NUIManager.Palette != null)
			{
				Palette = NUIManager.Palette;
			}
			ToolTip toolTip = new ToolTip();
			toolTip.SetToolTip(txtServer, L.T("Изменить список серверов можно в меню \"Настройки - Соединение\""));
			this.Shown += this.frmDataLogin_Shown;
			// With no control box, the dialog leaves only through OK, Cancel or CloseDlg.
			this.ControlBox = false;
            txtUsername.GotFocus += (_, __) => Program.NTextBox_carret(txtUsername, null);
            txtPassword.GotFocus += (_, __) => Program.NTextBox_carret(txtPassword, null);
		}

		private void frmDataLogin_Shown(object sender, EventArgs e)
		{
			// When login saving is off globally, the password cannot be marked for saving.
			if (!(Properties.Settings.Default.SaveLogin))
			{
				this.cbxSavePswd.Checked = false;
				this.cbxSavePswd.Enabled = false;
			}
			else
			{
				this.cbxSavePswd.Enabled = true;
			}
			// Makes sure some server is selected when the combo has items but none is chosen.
			if (this.txtServer.Items.Count > 0 && this.txtServer.SelectedIndex == -1)
			{
				this.txtServer.SelectedIndex = 0;
			}
			this.cmdOK.Focus();
            this.Activate();
		}

		public static void Init(MethodInvoker target, Func<string> pswGet)
		{
			connectDelegate = target;
			passwordGetter = pswGet;
		}

		protected override void OnApplyPalette(NPalette palette)
		{
			base.OnApplyPalette(palette);
			this.lblMessage.BackColor = palette.Control;
			this.lblMessage.ForeColor = palette.ControlText;

			this._lblCaption_0.ForeColor = palette.ControlText;
			this._lblCaption_1.ForeColor = palette.ControlText;
			this.label1.ForeColor = palette.ControlText;
			this.ctlBusy1.BackColor = palette.Control;
			this.ctlBusy1.TickColor = ColorThemeManager.BusyWaitColor;

			this.txtServer.ApplyPalette(palette);
		}

		internal static void ShowWait()
		{
			if (form == null || form.IsDisposed)
			{
				form = new frmDataLogin(true);
				// ShowDialog blocks the caller until the dialog closes.
				form.ShowDialog(Program.MainForm);
			}
			else
			{
				form.onlyWait = true;
				// The Load event fires once per form, so the handler is called directly to apply
				// the new mode to a dialog that already exists.
				form.frmDataLogin_Load(form, null);
				if (!form.Visible)
					form.ShowDialog(Program.MainForm);
			}
		}

		internal static void ShowDlg(string lasterror, bool forced)
		{
			// Unless forced, a message starting with either spelling of "Not authorized" leaves
			// the dialog unshown.
			if (!forced && IsJellyBadUnauthorizedMessage(lasterror)) return;

			lasterror = Program.GetDecodingString(lasterror);
			if (form == null || form.IsDisposed)
			{
				form = new frmDataLogin(false) { lblMessage = { Text = lasterror } };
				form.ShowDialog(Program.MainForm);
			}
			else
			{
				form.onlyWait = false;
				form.frmDataLogin_Load(form, null);
				// The message is set after the Load call so it replaces the error text that Load
				// writes into the label.
				form.lblMessage.Text = lasterror;
				if (!form.Visible)
					form.ShowDialog(Program.MainForm);
			}
		}

		private static bool IsJellyBadUnauthorizedMessage(string errorMessage)
		{
			return errorMessage.StartsWith("Not autorized") || errorMessage.StartsWith("Not authorized");
		}

		/// <summary>
		/// Auto-reconnect: presses OK in the open login dialog, or, with no dialog open, connects
		/// again with the server and credentials accepted last time. While the dialog waits for a
		/// connection its OK button is hidden, and nothing is done.
		/// </summary>
		internal static void ClickOk()
		{
			if (form != null && !form.IsDisposed && form.Visible)
			{
				if (form.cmdOK.Visible)
					form.cmdOK_Click(form, EventArgs.Empty);
			}
			else if (connectDelegate != null)
				connectDelegate.Invoke();
		}

		internal static void CloseDlg()
		{
			if (form != null)
			{
				// Setting ok lets FormClosing allow this close.
				form.ok = true;
				form.Close();
			}
		}

		/// <summary>
		/// Replaces the designer's fixed captions with localized ones.
		/// </summary>
		private void InitializeComponent2()
		{
			_lblCaption_0.Text = L.T("Пользователь");
			_lblCaption_1.Text = L.T("Пароль");
			label1.Text = L.T("Сервер");
			cbxSavePswd.Text = L.T("Запомнить пароль");
			Text = L.T("Соединение");
			cmdCancel.Text = L.T("Отмена");
		}

		private void frmDataLogin_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!ok)
			{
				onlyWait = false;
				// Any close attempt without ok, such as the system close key, is refused and wait
				// mode is dropped.
				e.Cancel = true;
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			CancelWaitControl();
			onlyWait = false;
			// Clearing the static reference makes later calls build a fresh dialog.
			form = null;
		}

		private void frmDataLogin_Load(object sender, EventArgs e)
		{
			OnApplyPalette(NUIManager.Palette);
			if (onlyWait)
			{
				ShowWaitControl();
				return;
			}
			TopMost = true;
			BringToFront();
			lblMessage.Text = Program.GetDecodingString(Program.DataManager.GetErrorText());
			CancelWaitControl();

			cbxSavePswd.Checked = Properties.Settings.Default.SavePswd;
			txtUsername.Text = Properties.Settings.Default.Username;
			// The stored password is encrypted with the username as key, so it is decrypted with
			// the username just loaded.
			string text = Properties.Settings.Default.Password;
			if (string.IsNullOrEmpty(text))
			{
				txtPassword.Text = passwordGetter == null ? "" : passwordGetter();
			}
			else
			{
				txtPassword.Text = Cryptography.Decrypt(text, txtUsername.Text);
			}
			// The data manager receives the credentials even before OK is pressed.
			Program.dataManagerInternal.SetUserNameAndPassword(txtUsername.Text, txtPassword.Text);

			txtServer.Items.Clear();
			var index = 0;
			// The layout starts compact with the server row hidden. It switches to the server
			// layout only when at least one custom connection exists.
			SetElementsOnForm(false);
			// "Брокерский" server
			txtServer.Items.Add(L.T("Брокерский"));
			// Item 0 must already be in the combo, because AddProxyServers selects index 0.
			AddProxyServers();
			// show custom param servers
			foreach (SmartXConnectionInfo conn in Program.ConnectionInfos)
			{
				// idx stays 0 for non-custom entries, so a checked non-custom server maps to the
				// broker item.
				var idx = 0;
				if (conn.IsCustom)
				{
					SetElementsOnForm(true);
					idx = txtServer.Items.Add(conn.Server + string.Format(" ({0})", conn.Name));
					txtServer.Items[idx].Tag = conn.Server;
				}
				// The last checked entry wins. For example, with custom server A as combo item 1
				// and A checked, index becomes 1; if proxy 1 is checked, index is 0.
				if (conn.Checked)
				{
					if (conn.Server == proxyAddr1 || conn.Server == proxyAddr2)
					{
						index = 0;
					}
					else
						index = idx;
				}
			}
			txtServer.SelectedIndex = index;
		}
		private void SetElementsOnForm(bool isCustoms)
		{
			if (isCustoms)
			{
				txtServer.Visible = true;
				label1.Visible = true;
				// The layout with the server row uses tighter vertical spacing than the compact
				// one.
				txtUsername.Location = new Point(91, 11);
				txtPassword.Location = new Point(91, 37);
				_lblCaption_0.Location = new Point(6, 13);
				_lblCaption_1.Location = new Point(6, 38);
				
				cbxSavePswd.Location = new Point(91, 58);
			}
			else
			{
				txtServer.Visible = false;
				label1.Visible = false;
                txtUsername.Location = new Point(91, 15);
				txtPassword.Location = new Point(91, 49);
				_lblCaption_0.Location = new Point(6, 17);
				_lblCaption_1.Location = new Point(6, 51);
				
				cbxSavePswd.Location = new Point(91, 75);
			}
		}
		/// <summary>
		/// Restores entry mode: fields and buttons are shown and the spinner is hidden and stopped.
		/// </summary>
		private void CancelWaitControl()
		{
			panel1.Visible = true;
			cmdCancel.Visible = true;
			cmdOK.Visible = true;
			panel2.Visible = false;
			panel2.SendToBack();
			ctlBusy1.Stop();
		}
		private void UnCheckedConnections()
		{
			foreach (SmartXConnectionInfo conn in Program.ConnectionInfos)
			{
				// Cleared first so that exactly one entry is checked once the chosen one is
				// marked.
				conn.Checked = false;
			}
		}
		private void cmdOK_Click(object sender, EventArgs e)
		{
			// ok is set before validation, so the dialog can close later even if this click stops
			// at a validation message.
			ok = true;
			Program.MainForm.connectCancelClick = false;
			lblMessage.Text = "";

			if (string.IsNullOrEmpty(txtUsername.Text))
			{
				UnmanagedMethods.ShowMessage(L.T("Имя пользователя не может быть пустым!"), L.T("Внимание!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (string.IsNullOrEmpty(txtPassword.Text))
			{
				UnmanagedMethods.ShowMessage(L.T("Пароль не может быть пустым!"), L.T("Внимание!"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			Properties.Settings.Default.SavePswd = cbxSavePswd.Checked;
			Properties.Settings.Default.Username = txtUsername.Text;

			// Spinner and hidden buttons are shown before the probing, which can block for
			// seconds.
			ShowWaitControl();

			// Index 0 is the broker item, so the proxies are timed. Other items carry the server
			// address in their Tag.
			if (txtServer.SelectedIndex == 0) // Прокси сервер
			{
				// Blocks the calling thread until both proxy probes finish. They run in parallel,
				// each limited to about five seconds.
				int conIndex = GetConnectionIndex();

				if (conIndex > -1)
				{
					UnCheckedConnections();
					Program.ConnectionInfos[conIndex].Checked = true;
				}
				else
				{
					CancelWaitControl();
					return;
				}
			}
			else
			{
				var fastServerName = txtServer.Items[txtServer.SelectedIndex].Tag as string;
				int conIndex = GetConnectionIndex(fastServerName);

				if (conIndex > -1)
				{
					UnCheckedConnections();
					Program.ConnectionInfos[conIndex].Checked = true;
				}
				else
				{
					CancelWaitControl();
					return;
				}
			}
			// Exactly one entry is checked at this point, so First finds the server just chosen.
			var server = Program.ConnectionInfos.First(c => c.Checked).Server;
			Program.MainForm.ShowAlertMessage("Try connecting to " + server);
			Program.SaveConnectionInfo();
			Properties.Settings.Default.Password = Properties.Settings.Default.SaveLogin ? (Properties.Settings.Default.SavePswd ? Cryptography.Encrypt(txtPassword.Text, txtUsername.Text) : "") : "";
			Properties.Settings.Default.Username = Properties.Settings.Default.SaveLogin ? txtUsername.Text : "";
			Properties.Settings.Default.Save();
			Program.dataManagerInternal.SetUserNameAndPassword(txtUsername.Text, txtPassword.Text);

			if (!Properties.Settings.Default.SavePswd)
				passwordGetter = null;

			if (connectDelegate != null)
				connectDelegate.Invoke();
		}


		/// <summary>
		/// Adds any missing proxy host as a non-custom entry on port 8443, then selects the broker
		/// item.
		/// </summary>
		private void AddProxyServers()
		{
			bool prxAddr1 = false;
			foreach (var conn in Program.ConnectionInfos)
			{
				if (conn.Server == proxyAddr1)
				{
					prxAddr1 = true;
				}
			}
			if (prxAddr1 == false) // Если в списке серверов нет сервера - add to list
			{
				SmartXConnectionInfo newSmartxConn = new SmartXConnectionInfo
				{
					Name = "Proxy1",
					Server = proxyAddr1,
					Port = "8443",
					Checked = false,
					IsCustom = false
				};
				Program.ConnectionInfos.Add(newSmartxConn);
			}
			bool prxAddr2 = false;
			foreach (var conn in Program.ConnectionInfos)
			{
				if (conn.Server == proxyAddr2)
				{
					prxAddr2 = true;
				}
			}
			if (prxAddr2 == false) // Если в списке серверов нет сервера - add to list
			{
				SmartXConnectionInfo newSmartxConn = new SmartXConnectionInfo
				{
					Name = "Proxy2",
					Server = proxyAddr2,
					Port = "8443",
					Checked = false,
					IsCustom = false
				};
				Program.ConnectionInfos.Add(newSmartxConn);
			}
			txtServer.SelectedIndex = 0;
		}
		/// <summary>
		/// Проверка доступности прокси
		/// </summary>
		private int GetConnectionIndex(string fastServerName="")
		{
			//List of tasks
			List<Task> tasks = new List<Task>();

			// The proxies are timed only when the fastest of them is to be picked; a chosen custom
			// server needs no timing.
			foreach (var conn in Program.ConnectionInfos)
			{
				if (fastServerName == "" && (conn.Server == proxyAddr1 || conn.Server == proxyAddr2))
				{
					// Each iteration captures its own conn, so each task probes its own host.
					tasks.Add(Task.Run(async () =>
					{
						return await this.GetTimeOfConnection(conn.Server, Convert.ToInt32(conn.Port));
					}));
				}
			}

			//Wait for all task(s) to be completed
			Task.WaitAll(tasks.ToArray());

			// The start value is above any reachable timing, so the first successful proxy always
			// replaces it.
			int minTime = 1000000;
			if (fastServerName == "")
			{
				fastServerName = proxyAddr1;
				foreach (Task task in tasks)
				{
					// Task.Run on an async lambda returning resTask produces a Task<resTask>, so
					// this cast recovers the result. For example, proxy1 at 120 ms and proxy2 at
					// 35 ms picks proxy2; proxy1 at 42 ms and proxy2 at -1 picks proxy1.
					var t = (task as Task<resTask>)?.Result.timeTask;
					// -1 marks a timeout or a failed connect, so that proxy is never picked and its
					// time is not reported.
					if (t != -1)
					{
						if (t < minTime)
						{
							minTime = (int)t;
							fastServerName = ((Task<resTask>)task).Result.serverName;
						}
						Program.MainForm.ShowAlertMessage(string.Format("Time of connect [{0}] {1}", (task as Task<resTask>)?.Result.serverName, t));
					}
				}
			}
			// Найдем индекс в таблице Соединений для быстрого конекта
			int idx = 0;
			// Takes the first entry whose server matches.
			for (int i = 0; i < Program.ConnectionInfos.Count; i++)
			{
				if (Program.ConnectionInfos[i].Server == fastServerName)
				{
					idx = i;
					break;
				}
			}
			return idx;
		}
		/// <summary>
		/// Подключение по TCP ip:port и определение времени отклика для каждого сервера
		/// </summary>
		private async Task<resTask> GetTimeOfConnection(string server, int port)
		{
			resTask resT = new resTask();
			resT.serverName = server;
			// Completed by the timer callback; it serves as the timeout side of WhenAny.
			var source = new TaskCompletionSource<bool>();
			try
			{
				using CancellationTokenSource timeoutCancellation = new CancellationTokenSource(TimeSpan.FromSeconds(5));
				using TcpClient client = new TcpClient();

				var connectTask = client.ConnectAsync(server, port);
				// The clock starts just after ConnectAsync is called.
				int startTimeMs = GetTickCount();

				using (timeoutCancellation.Token.Register(() => source.TrySetResult(true)))
				{
					// A connect that failed (refused, unknown host) counts like a timeout, however
					// fast it failed.
					if (await Task.WhenAny(connectTask, source.Task) != connectTask || connectTask.IsFaulted)
					{
						resT.timeTask = -1;
						return resT;
					}
				}

				Console.WriteLine("Подключение установлено");
				resT.timeTask = (GetTickCount() - startTimeMs);
			}
			catch (OperationCanceledException e)
			{
				Console.WriteLine(e.Message);
				// A cancellation is recorded as 100000 rather than -1.
				resT.timeTask = 100000;
			}
			catch (SocketException)
			{
				resT.timeTask = -1;
			}

			return resT;
		}

		/// <summary>
		/// Entry fields and buttons are hidden, so ClickOk does nothing while waiting. TopMost is
		/// dropped so other windows can come in front.
		/// </summary>
		private void ShowWaitControl()
		{
			panel1.Visible = false;
			cmdCancel.Visible = false;
			cmdOK.Visible = false;
			panel2.Visible = true;
			panel2.BringToFront();
			ctlBusy1.Start();
			TopMost = false;
		}
		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// Tells the main form the user cancelled. The typed credentials are still passed to
			// the data manager.
			Program.MainForm.connectCancelClick = true;
			ok = true;
			Program.dataManagerInternal.SetUserNameAndPassword(txtUsername.Text, txtPassword.Text);

			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

		#region Конструктор

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose((disposing));
		}

		//''NOTE''Required by the Windows Form Designer
		public System.Windows.Forms.Label _lblCaption_0;
		public System.Windows.Forms.Label _lblCaption_1;
		internal Nevron.UI.WinForm.Controls.NTextBox txtPassword;
		internal Nevron.UI.WinForm.Controls.NTextBox txtUsername;
		public System.Windows.Forms.Label label1;
        private NComboBox txtServer;
		private NCheckBox cbxSavePswd;
		private Panel panel1;
		private Panel panel2;
		private Controls.ctlBusy ctlBusy1;
		internal Nevron.UI.WinForm.Controls.NButton cmdOK;
		private Label lblMessage;
		internal Nevron.UI.WinForm.Controls.NButton cmdCancel;
		//''NOTE : The following procedure is required by the Windows Form Designer
		//''It can be modified using the Windows Form Designer.  
		//''Do not modify it using the code editor.

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDataLogin));
			this._lblCaption_0 = new System.Windows.Forms.Label();
			this._lblCaption_1 = new System.Windows.Forms.Label();
			this.txtPassword = new Nevron.UI.WinForm.Controls.NTextBox();
			this.txtUsername = new Nevron.UI.WinForm.Controls.NTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtServer = new Nevron.UI.WinForm.Controls.NComboBox();
			this.cbxSavePswd = new Nevron.UI.WinForm.Controls.NCheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.ctlBusy1 = new SmartX.Controls.ctlBusy();
			this.lblMessage = new System.Windows.Forms.Label();
			this.cmdOK = new Nevron.UI.WinForm.Controls.NButton();
			this.cmdCancel = new Nevron.UI.WinForm.Controls.NButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// _lblCaption_0
			// 
			this._lblCaption_0.BackColor = System.Drawing.Color.Transparent;
			this._lblCaption_0.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblCaption_0.Location = new System.Drawing.Point(6, 13);
			this._lblCaption_0.Name = "_lblCaption_0";
			this._lblCaption_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblCaption_0.Size = new System.Drawing.Size(89, 17);
			this._lblCaption_0.TabIndex = 8;
			this._lblCaption_0.Text = "Пользователь";
			this._lblCaption_0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblCaption_1
			// 
			this._lblCaption_1.BackColor = System.Drawing.Color.Transparent;
			this._lblCaption_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblCaption_1.Location = new System.Drawing.Point(6, 38);
			this._lblCaption_1.Name = "_lblCaption_1";
			this._lblCaption_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblCaption_1.Size = new System.Drawing.Size(89, 17);
			this._lblCaption_1.TabIndex = 9;
			this._lblCaption_1.Text = "Пароль";
			this._lblCaption_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(91, 37);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(233, 24);
			this.txtPassword.TabIndex = 5;
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point(91, 11);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(233, 24);
			this.txtUsername.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label1.Location = new System.Drawing.Point(5, 79);
			this.label1.Name = "label1";
			this.label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.label1.Size = new System.Drawing.Size(79, 17);
			this.label1.TabIndex = 10;
			this.label1.Text = "Сервер";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtServer
			// 
            this.txtServer.ListProperties.CheckBoxDataMember = "";
            this.txtServer.ListProperties.DataSource = null;
            this.txtServer.ListProperties.DisplayMember = "";
			this.txtServer.Location = new System.Drawing.Point(90, 79);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(233, 20);
			this.txtServer.TabIndex = 6;
			this.txtServer.Text = "203.0.113.10";
            this.txtServer.TooltipInfo.CanDisplay = false;
			// 
			// cbxSavePswd
			// 
			this.cbxSavePswd.AutoSize = true;
            this.cbxSavePswd.ButtonProperties.BorderOffset = 2;
			this.cbxSavePswd.Checked = true;
			this.cbxSavePswd.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxSavePswd.Location = new System.Drawing.Point(90, 58);
			this.cbxSavePswd.Name = "cbxSavePswd";
			this.cbxSavePswd.Size = new System.Drawing.Size(130, 19);
			this.cbxSavePswd.TabIndex = 7;
			this.cbxSavePswd.Text = "Запомнить пароль";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.txtUsername);
			this.panel1.Controls.Add(this.cbxSavePswd);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.txtServer);
			this.panel1.Controls.Add(this.txtPassword);
			this.panel1.Controls.Add(this._lblCaption_0);
			this.panel1.Controls.Add(this._lblCaption_1);
			this.panel1.Location = new System.Drawing.Point(12, 11);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(340, 108);
			this.panel1.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Transparent;
			this.panel2.Controls.Add(this.ctlBusy1);
			this.panel2.Location = new System.Drawing.Point(12, 6);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(340, 183);
			this.panel2.TabIndex = 0;
			this.panel2.Visible = false;
			// 
			// ctlBusy1
			// 
			this.ctlBusy1.BackColor = System.Drawing.Color.Transparent;
			this.ctlBusy1.Interval = 100;
			this.ctlBusy1.Location = new System.Drawing.Point(91, 19);
			this.ctlBusy1.MinimumSize = new System.Drawing.Size(28, 28);
			this.ctlBusy1.Name = "ctlBusy1";
			this.ctlBusy1.Rotation = SmartX.Controls.ctlBusy.Direction.Clockwise;
			this.ctlBusy1.Size = new System.Drawing.Size(160, 160);
			this.ctlBusy1.StartAngle = 270F;
			this.ctlBusy1.TabIndex = 12;
			this.ctlBusy1.TabStop = false;
			this.ctlBusy1.TickColor = System.Drawing.Color.DimGray;
			// 
			// lblMessage
			// 
			this.lblMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMessage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMessage.Location = new System.Drawing.Point(12, 121);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(340, 64);
			this.lblMessage.TabIndex = 42;
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(55, 195);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(85, 23);
			this.cmdOK.TabIndex = 41;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(204, 195);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(85, 23);
			this.cmdCancel.TabIndex = 43;
			this.cmdCancel.Text = "Отмена";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// frmDataLogin
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(362, 223);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(380, 290);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(315, 240);
			this.Name = "frmDataLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Соединение";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDataLogin_FormClosing);
			this.Load += new System.EventHandler(this.frmDataLogin_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
