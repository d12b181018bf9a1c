/*
 * Shows a one-row table with server time, bytes sent and received, and ping for the data
 * connection. RefreshConnectionInfo pulls fresh info from Program.DataManager and updates the main
 * menu's status circle when the ping level changes. When the pane is visible and the server time
 * has advanced, it also copies the info into the shared wrapper and sets infoUpdated. The timer
 * then redraws the row from that wrapper. OnConnected rebuilds the row, and OnDisconnected greys
 * the circle and resets the remembered level.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using SmartX;
using SmartX.Common;
using SmartX.Controls.TableControl.TableControl.Common;

using Nevron.UI.WinForm.Controls;

namespace SmartX.Controls.TableControl
{
	internal class ctlConnectionInfo : TableControl<ConnectionInfoWrapper>
	{
		/// <summary>
		/// Indexed by the level from GetPingIndicator (0 to 3), so the order must match it; index 0
		/// is the initial icon.
		/// </summary>
		internal readonly Icon[] ConnectionStateIcons;

		readonly ConnectionInfoWrapper connectionInfo = new ConnectionInfoWrapper();
		// Одновременное получение информации из системы и ее выполнение приводит к зависанию формы. Поэтому для обновления используем таймер
		bool infoUpdated;
		public ctlConnectionInfo()
			: base(GetDefaultColumns())
		{
			Text = GetTitle();
			ConnectionStateIcons = new Icon[]
                {
                    Icon.FromHandle(Properties.Resources.sostoyniesoedineniy3_my.GetHicon()),
                    Icon.FromHandle(Properties.Resources.sostoyniesoedineniy2_my.GetHicon()),
                    Icon.FromHandle(Properties.Resources.sostoyniesoedineniy1_my.GetHicon()),
                    Icon.FromHandle(Properties.Resources.sostoyniesoedineniy_png.GetHicon())
                };
			Icon = ConnectionStateIcons[0];

			HideOnClose = true;
		}

		/// <summary>
		/// вспомогательные компоненты,инициализация
		/// </summary>
		private void InitializeComponent2()
		{
			menu_localize();
		}

		protected override string TableType
		{
			get { return "Info"; }
		}

		protected override bool Selectable
		{
			get { return false; }
		}

		protected override bool Colorable
		{
			get { return true; }
		}

		protected override bool Columnable
		{
			get { return true; }
		}

		protected override bool DragDropable
		{
			get { return false; }
		}

		public override Size DefaultFloatSize
		{
			get { return new System.Drawing.Size(400, 80); }
		}

		public override string GetTitle()
		{
			return L.T("Соединение");
		}

		private static readonly Color YellowColor = Color.FromArgb(150, Color.Yellow);

		protected override void OnConnected(bool reconnect)
		{
			// Old rows are cleared and a single row bound to the shared wrapper is added; later
			// updates change that same object in place.
			ClearRows();
			RefreshConnectionInfo();
			AddRow2(connectionInfo);
		}

		protected override void OnDisconnected()
		{
			UpdateRow2(1);
			RefreshGridLazy();
			Program.MainForm.m_MainMenu.Items[Program.MainForm.mainMenuServerTime].Image = Properties.Resources.circle_grey;
			// Resetting to -1 makes the next RefreshConnectionInfo set the menu circle again,
			// whatever level it computes.
			lastPingRes = -1;
		}

		protected override void OnTimer()
		{
			// Nothing is drawn until RefreshConnectionInfo has stored info at least once.
			if (!infoUpdated) return;
			UpdateRow2(1);
			RefreshGridLazy();
		}

		int lastPingRes = -1;

		internal PelteTra.ConnectionInfo RefreshConnectionInfo()
		{
			var ci = Program.DataManager.GetInfo(true);
			var s = GetPingIndicator(ci.ping_ms);
			// The menu image changes only when the level changes, e.g. ping 450 gives 2 (yellow),
			// and a later 480 is still 2, so nothing is set; this runs even when the pane is
			// hidden.
			if (lastPingRes != s)
			{
				switch (s)
				{
					case 0: Program.MainForm.m_MainMenu.Items[Program.MainForm.mainMenuServerTime].Image = Properties.Resources.circle_grey; break;
					case 1: Program.MainForm.m_MainMenu.Items[Program.MainForm.mainMenuServerTime].Image = Properties.Resources.circle_red; break;
					case 2: Program.MainForm.m_MainMenu.Items[Program.MainForm.mainMenuServerTime].Image = Properties.Resources.circle_yellow; break;
					case 3: Program.MainForm.m_MainMenu.Items[Program.MainForm.mainMenuServerTime].Image = Properties.Resources.circle_green; break;
				}
				lastPingRes = s;
			}
			//Если эта панель сейчас закрыта, то зачем  нам обновляться.
			if (!Visible || FloatPane == null) return ci;
			// Info whose server time is not newer than the stored one is skipped; a default stored
			// time means nothing is stored yet, so the first info is always accepted.
			if (connectionInfo.ServerTime != default(DateTime) && connectionInfo.ServerTime >= ci.server_time) return ci;
			infoUpdated = true;
			connectionInfo.SetConnectionInfo(ci);
			Icon = ConnectionStateIcons[s];
			FloatPane.FloatWindow.Icon = Icon;
			FloatPane.FloatWindow.Invalidate(true);
			return ci;
		}

		protected override void UpdateCellValue(ConnectionInfoWrapper item, string column, ref CellItem value)
		{
			// On the black scheme the ping colour goes on the text, otherwise on the background.
			if (ColorThemeManager.CurrentColorScheme == ColorScheme.Black)
			{
				value.BackColor = ColorThemeManager.BackColor;
				value.ForeColor = GetColor(item.PingMs);
			}
			else
			{
				value.BackColor = GetColor(item.PingMs);
				value.ForeColor = ColorThemeManager.ForeColor;
			}

			switch (column)
			{
				case "Time": value.Value = item.ServerTime.ToLongTimeString(); break;
				case "BytesOut": value.Value = GetBytesString(item.BytesSent); break;
				case "BytesIn": value.Value = GetBytesString(item.BytesReceived); break;
				case "Ping":
					// Zero is printed separately because the "#.####" format yields an empty
					// string for 0; e.g. 12.34567 shows as 12.3457.
					if (!Program.DataManager.Connected) value.Value = L.T("Не подключено");
					else value.Value = item.PingMs == 0 ? item.PingMs.ToString(CultureInfo.InvariantCulture) : item.PingMs.ToString("#.####");
					break;
			}
		}

		protected override ColumnInfo CreateColumns()
		{
			return GetDefaultColumns();
		}

		static string GetBytesString(UInt64 bytes)
		{
			// Thresholds are strict: 1024 bytes stays "1024 б", 1536 gives 1.5 Кб, and exactly
			// 1048576 gives "1024 Кб".
			if (bytes > 1048576) return (bytes / 1048576.0).ToString("#.##") + L.T(" Мб");
			if (bytes > 1024) return (bytes / 1024.0).ToString("#.##") + L.T(" Кб");
			return bytes + L.T(" б");
		}

		internal static Color GetColor(double ping)
		{
			// Ping thresholds are checked before the connection state, so a high ping colours the
			// cell even when disconnected; grey appears only when disconnected with ping at most
			// 300.
			if (ping > 600) return ColorThemeManager.NegativeValueColor;
			if (ping > 300) return YellowColor;
			if (!Program.DataManager.Connected) return Color.Gray;
			return ColorThemeManager.PositiveValueColor;
		}

		internal static int GetPingIndicator(double ping)
		{
			// Same thresholds and order as GetColor, so icon, menu circle and cell colour agree.
			if (ping > 600) return 1;
			if (ping > 300) return 2;
			if (!Program.DataManager.Connected) return 0;
			return 3;
		}

		private static ColumnInfo GetDefaultColumns()
		{
			// Column Names must match the cases in UpdateCellValue; a renamed column would be left
			// unfilled.
			return new ColumnInfo
			{
				Key = "",
				Items = new List<ColumnInfo.ColumnInfoItem>
				{
					new ColumnInfo.ColumnInfoItem
					{
						Name="Time",
						Text = L.T("Время сервера"),
						Width = 80,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name="BytesOut",
						Text = L.T("Передано"),
						Width = 70,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name="BytesIn",
						Text = L.T("Принято"),
						Width = 70,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name="Ping",
						Text = L.T("Ping (мс)"),
						Width = 60,
						Visible = true
					},
				}
			};
		}
	}
}
