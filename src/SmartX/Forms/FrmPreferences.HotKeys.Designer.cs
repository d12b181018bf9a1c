using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

namespace SmartX.Forms
{
	public partial class FrmPreferences : frmDialog
	{
		private void InitializeComponentPart11()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartX.Forms.FrmPreferences));
			this.CancelSells.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelSells.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CancelSells.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelSells.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CancelSells.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CancelSells.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.CancelSells.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.CancelSells.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CancelSells.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CancelSells.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelSells.Size = new System.Drawing.Size(100, 21);
			this.CancelSells.TabIndex = 18;
			// 
			// label57
			// 
			this.label57.BackColor = System.Drawing.Color.Transparent;
			this.label57.Location = new System.Drawing.Point(349, 106);
			this.label57.MaximumSize = new System.Drawing.Size(196, 18);
			this.label57.MinimumSize = new System.Drawing.Size(196, 18);
			this.label57.Name = "label57";
			this.label57.Size = new System.Drawing.Size(196, 18);
			this.label57.TabIndex = 24;
			this.label57.Text = "Выставить трейлинг-стоп";
			this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label27
			// 
			this.label27.BackColor = System.Drawing.Color.Transparent;
			this.label27.Location = new System.Drawing.Point(3, 227);
			this.label27.MaximumSize = new System.Drawing.Size(196, 18);
			this.label27.MinimumSize = new System.Drawing.Size(196, 18);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(196, 18);
			this.label27.TabIndex = 9;
			this.label27.Text = "Выйти лучшим бидом";
			this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label31
			// 
			this.label31.BackColor = System.Drawing.Color.Transparent;
			this.label31.Location = new System.Drawing.Point(349, 202);
			this.label31.MaximumSize = new System.Drawing.Size(196, 18);
			this.label31.MinimumSize = new System.Drawing.Size(196, 18);
			this.label31.Name = "label31";
			this.label31.Size = new System.Drawing.Size(196, 18);
			this.label31.TabIndex = 28;
			this.label31.Text = "Отменить заявки на продажу";
			this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label26
			// 
			this.label26.BackColor = System.Drawing.Color.Transparent;
			this.label26.Location = new System.Drawing.Point(3, 58);
			this.label26.MaximumSize = new System.Drawing.Size(196, 18);
			this.label26.MinimumSize = new System.Drawing.Size(196, 18);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(196, 18);
			this.label26.TabIndex = 2;
			this.label26.Text = "Купить лучшим бидом";
			this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// BuyLimit
			// 
			this.BuyLimit.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.BuyLimit.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.BuyLimit.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyLimit.HotKey = null;
			this.BuyLimit.Key = Keys.None;
			this.BuyLimit.Location = new System.Drawing.Point(205, 34);
			this.BuyLimit.Name = "BuyLimit";
			this.BuyLimit.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.BuyLimit.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.BuyLimit.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyLimit.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.BuyLimit.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.BuyLimit.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.BuyLimit.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.BuyLimit.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.BuyLimit.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyLimit.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyLimit.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.BuyLimit.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.BuyLimit.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.BuyLimit.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyLimit.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyLimit.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyLimit.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.BuyLimit.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.BuyLimit.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.BuyLimit.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.BuyLimit.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.BuyLimit.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.BuyLimit.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyLimit.Size = new System.Drawing.Size(100, 21);
			this.BuyLimit.TabIndex = 1;
			// 
			// BuyBestBid
			// 
			this.BuyBestBid.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.BuyBestBid.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.BuyBestBid.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestBid.HotKey = null;
			this.BuyBestBid.Key = Keys.None;
			this.BuyBestBid.Location = new System.Drawing.Point(205, 58);
			this.BuyBestBid.Name = "BuyBestBid";
			this.BuyBestBid.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.BuyBestBid.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.BuyBestBid.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyBestBid.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.BuyBestBid.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.BuyBestBid.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.BuyBestBid.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.BuyBestBid.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.BuyBestBid.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyBestBid.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestBid.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.BuyBestBid.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.BuyBestBid.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.BuyBestBid.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestBid.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyBestBid.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestBid.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.BuyBestBid.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.BuyBestBid.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.BuyBestBid.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.BuyBestBid.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.BuyBestBid.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.BuyBestBid.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestBid.Size = new System.Drawing.Size(100, 21);
			this.BuyBestBid.TabIndex = 2;
			// 
			// TakeLoss
			// 
			this.TakeLoss.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.TakeLoss.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.TakeLoss.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.TakeLoss.HotKey = null;
			this.TakeLoss.Key = Keys.None;
			this.TakeLoss.Location = new System.Drawing.Point(551, 82);
			this.TakeLoss.Name = "TakeLoss";
			this.TakeLoss.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.TakeLoss.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.TakeLoss.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.TakeLoss.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.TakeLoss.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.TakeLoss.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.TakeLoss.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.TakeLoss.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.TakeLoss.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.TakeLoss.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.TakeLoss.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.TakeLoss.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.TakeLoss.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.TakeLoss.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.TakeLoss.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.TakeLoss.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.TakeLoss.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.TakeLoss.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.TakeLoss.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.TakeLoss.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.TakeLoss.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.TakeLoss.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.TakeLoss.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.TakeLoss.Size = new System.Drawing.Size(100, 21);
			this.TakeLoss.TabIndex = 13;
			// 
			// CancelBuys
			// 
			this.CancelBuys.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CancelBuys.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.CancelBuys.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelBuys.HotKey = null;
			this.CancelBuys.Key = Keys.None;
			this.CancelBuys.Location = new System.Drawing.Point(551, 179);
			this.CancelBuys.Name = "CancelBuys";
			this.CancelBuys.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.CancelBuys.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.CancelBuys.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CancelBuys.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CancelBuys.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CancelBuys.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.CancelBuys.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CancelBuys.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.CancelBuys.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CancelBuys.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelBuys.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.CancelBuys.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.CancelBuys.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.CancelBuys.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelBuys.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CancelBuys.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelBuys.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CancelBuys.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CancelBuys.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.CancelBuys.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.CancelBuys.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CancelBuys.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CancelBuys.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelBuys.Size = new System.Drawing.Size(100, 21);
			this.CancelBuys.TabIndex = 17;
			// 
			// label55
			// 
			this.label55.BackColor = System.Drawing.Color.Transparent;
			this.label55.Location = new System.Drawing.Point(342, 80);
			this.label55.MaximumSize = new System.Drawing.Size(204, 24);
			this.label55.MinimumSize = new System.Drawing.Size(196, 18);
			this.label55.Name = "label55";
			this.label55.Size = new System.Drawing.Size(204, 18);
			this.label55.TabIndex = 23;
			this.label55.Text = "Выставить тейк-профит и стоп-лосс";
			this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label19
			// 
			this.label19.BackColor = System.Drawing.Color.Transparent;
			this.label19.Location = new System.Drawing.Point(349, 178);
			this.label19.MaximumSize = new System.Drawing.Size(196, 18);
			this.label19.MinimumSize = new System.Drawing.Size(196, 18);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(196, 18);
			this.label19.TabIndex = 27;
			this.label19.Text = "Отменить заявки на покупку";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label23
			// 
			this.label23.BackColor = System.Drawing.Color.Transparent;
			this.label23.Location = new System.Drawing.Point(3, 251);
			this.label23.MaximumSize = new System.Drawing.Size(196, 18);
			this.label23.MinimumSize = new System.Drawing.Size(196, 18);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(196, 18);
			this.label23.TabIndex = 10;
			this.label23.Text = "Выйти лучшим аском";
			this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label33
			// 
			this.label33.BackColor = System.Drawing.Color.Transparent;
			this.label33.Location = new System.Drawing.Point(3, 130);
			this.label33.MaximumSize = new System.Drawing.Size(196, 18);
			this.label33.MinimumSize = new System.Drawing.Size(196, 18);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(196, 18);
			this.label33.TabIndex = 5;
			this.label33.Text = "Продать по рынку (Market)";
			this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label30
			// 
			this.label30.BackColor = System.Drawing.Color.Transparent;
			this.label30.Location = new System.Drawing.Point(3, 34);
			this.label30.MaximumSize = new System.Drawing.Size(196, 18);
			this.label30.MinimumSize = new System.Drawing.Size(196, 18);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(196, 18);
			this.label30.TabIndex = 1;
			this.label30.Text = "Купить по цене LIMIT";
			this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// BuyBestAsk
			// 
			this.BuyBestAsk.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.BuyBestAsk.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.BuyBestAsk.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestAsk.HotKey = null;
			this.BuyBestAsk.Key = Keys.None;
			this.BuyBestAsk.Location = new System.Drawing.Point(205, 82);
			this.BuyBestAsk.Name = "BuyBestAsk";
			this.BuyBestAsk.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.BuyBestAsk.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.BuyBestAsk.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyBestAsk.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.BuyBestAsk.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.BuyBestAsk.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.BuyBestAsk.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.BuyBestAsk.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.BuyBestAsk.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyBestAsk.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestAsk.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.BuyBestAsk.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.BuyBestAsk.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.BuyBestAsk.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestAsk.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.BuyBestAsk.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestAsk.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.BuyBestAsk.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.BuyBestAsk.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.BuyBestAsk.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.BuyBestAsk.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.BuyBestAsk.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.BuyBestAsk.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.BuyBestAsk.Size = new System.Drawing.Size(100, 21);
			this.BuyBestAsk.TabIndex = 3;
			// 
			// label22
			// 
			this.label22.BackColor = System.Drawing.Color.Transparent;
			this.label22.Location = new System.Drawing.Point(3, 80);
			this.label22.MaximumSize = new System.Drawing.Size(196, 18);
			this.label22.MinimumSize = new System.Drawing.Size(196, 18);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(196, 18);
			this.label22.TabIndex = 3;
			this.label22.Text = "Купить по первому аску";
			this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SellBestAsk
			// 
			this.SellBestAsk.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.SellBestAsk.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.SellBestAsk.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestAsk.HotKey = null;
			this.SellBestAsk.Key = Keys.None;
			this.SellBestAsk.Location = new System.Drawing.Point(205, 179);
			this.SellBestAsk.Name = "SellBestAsk";
			this.SellBestAsk.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.SellBestAsk.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.SellBestAsk.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellBestAsk.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.SellBestAsk.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.SellBestAsk.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.SellBestAsk.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.SellBestAsk.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.SellBestAsk.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellBestAsk.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestAsk.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.SellBestAsk.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.SellBestAsk.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.SellBestAsk.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestAsk.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellBestAsk.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestAsk.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.SellBestAsk.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.SellBestAsk.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.SellBestAsk.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.SellBestAsk.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.SellBestAsk.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.SellBestAsk.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestAsk.Size = new System.Drawing.Size(100, 21);
			this.SellBestAsk.TabIndex = 7;
			// 
			// CloseAsk
			// 
			this.CloseAsk.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CloseAsk.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.CloseAsk.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseAsk.HotKey = null;
			this.CloseAsk.Key = Keys.None;
			this.CloseAsk.Location = new System.Drawing.Point(205, 252);
			this.CloseAsk.Name = "CloseAsk";
			this.CloseAsk.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.CloseAsk.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.CloseAsk.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CloseAsk.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CloseAsk.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CloseAsk.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.CloseAsk.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CloseAsk.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.CloseAsk.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CloseAsk.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseAsk.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.CloseAsk.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.CloseAsk.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.CloseAsk.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseAsk.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CloseAsk.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseAsk.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CloseAsk.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CloseAsk.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.CloseAsk.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.CloseAsk.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CloseAsk.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CloseAsk.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseAsk.Size = new System.Drawing.Size(100, 21);
			this.CloseAsk.TabIndex = 10;
			// 
			// SellMarket
			// 
			this.SellMarket.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.SellMarket.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.SellMarket.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellMarket.HotKey = null;
			this.SellMarket.Key = Keys.None;
			this.SellMarket.Location = new System.Drawing.Point(205, 131);
			this.SellMarket.Name = "SellMarket";
			this.SellMarket.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.SellMarket.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.SellMarket.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellMarket.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.SellMarket.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.SellMarket.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.SellMarket.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.SellMarket.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.SellMarket.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellMarket.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellMarket.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.SellMarket.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.SellMarket.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.SellMarket.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellMarket.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellMarket.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellMarket.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.SellMarket.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.SellMarket.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.SellMarket.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.SellMarket.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.SellMarket.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.SellMarket.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellMarket.Size = new System.Drawing.Size(100, 21);
			this.SellMarket.TabIndex = 5;
			// 
			// StopLoss
			// 
			this.StopLoss.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.StopLoss.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.StopLoss.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.StopLoss.HotKey = null;
			this.StopLoss.Key = Keys.None;
			this.StopLoss.Location = new System.Drawing.Point(551, 34);
			this.StopLoss.Name = "StopLoss";
			this.StopLoss.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.StopLoss.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.StopLoss.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.StopLoss.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.StopLoss.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.StopLoss.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.StopLoss.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.StopLoss.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.StopLoss.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.StopLoss.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.StopLoss.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.StopLoss.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.StopLoss.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.StopLoss.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.StopLoss.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.StopLoss.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.StopLoss.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.StopLoss.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.StopLoss.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.StopLoss.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.StopLoss.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.StopLoss.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.StopLoss.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.StopLoss.Size = new System.Drawing.Size(100, 21);
			this.StopLoss.TabIndex = 11;
			// 
			// label24
			// 
			this.label24.BackColor = System.Drawing.Color.Transparent;
			this.label24.Location = new System.Drawing.Point(3, 154);
			this.label24.MaximumSize = new System.Drawing.Size(196, 18);
			this.label24.MinimumSize = new System.Drawing.Size(196, 18);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(196, 18);
			this.label24.TabIndex = 6;
			this.label24.Text = "Продать по первому биду";
			this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CancelLast
			// 
			this.CancelLast.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CancelLast.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.CancelLast.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelLast.HotKey = null;
			this.CancelLast.Key = Keys.None;
			this.CancelLast.Location = new System.Drawing.Point(551, 155);
			this.CancelLast.Name = "CancelLast";
			this.CancelLast.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.CancelLast.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.CancelLast.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CancelLast.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CancelLast.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CancelLast.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.CancelLast.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CancelLast.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.CancelLast.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CancelLast.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelLast.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.CancelLast.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.CancelLast.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.CancelLast.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelLast.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CancelLast.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelLast.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CancelLast.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CancelLast.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.CancelLast.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.CancelLast.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CancelLast.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CancelLast.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CancelLast.Size = new System.Drawing.Size(100, 21);
			this.CancelLast.TabIndex = 16;
			// 
			// label20
			// 
			this.label20.BackColor = System.Drawing.Color.Transparent;
			this.label20.Location = new System.Drawing.Point(349, 130);
			this.label20.MaximumSize = new System.Drawing.Size(196, 18);
			this.label20.MinimumSize = new System.Drawing.Size(196, 18);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(196, 18);
			this.label20.TabIndex = 25;
			this.label20.Text = "Отменить все заявки";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SellBestBid
			// 
			this.SellBestBid.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.SellBestBid.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.SellBestBid.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestBid.HotKey = null;
			this.SellBestBid.Key = Keys.None;
			this.SellBestBid.Location = new System.Drawing.Point(205, 155);
			this.SellBestBid.Name = "SellBestBid";
			this.SellBestBid.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.SellBestBid.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.SellBestBid.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellBestBid.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.SellBestBid.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.SellBestBid.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.SellBestBid.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.SellBestBid.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.SellBestBid.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellBestBid.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestBid.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.SellBestBid.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.SellBestBid.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.SellBestBid.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestBid.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.SellBestBid.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestBid.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.SellBestBid.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.SellBestBid.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.SellBestBid.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.SellBestBid.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.SellBestBid.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.SellBestBid.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.SellBestBid.Size = new System.Drawing.Size(100, 21);
			this.SellBestBid.TabIndex = 6;
			// 
			// label21
			// 
			this.label21.BackColor = System.Drawing.Color.Transparent;
			this.label21.Location = new System.Drawing.Point(3, 178);
			this.label21.MaximumSize = new System.Drawing.Size(196, 18);
			this.label21.MinimumSize = new System.Drawing.Size(196, 18);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(196, 18);
			this.label21.TabIndex = 7;
			this.label21.Text = "Продать лучшим аском";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CloseBid
			// 
			this.CloseBid.BackColor = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CloseBid.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.CloseBid.ForeColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseBid.HotKey = null;
			this.CloseBid.Key = Keys.None;
			this.CloseBid.Location = new System.Drawing.Point(205, 228);
			this.CloseBid.Name = "CloseBid";
			this.CloseBid.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.CloseBid.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.CloseBid.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CloseBid.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CloseBid.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CloseBid.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.CloseBid.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CloseBid.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.CloseBid.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CloseBid.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseBid.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.CloseBid.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.CloseBid.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.CloseBid.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseBid.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.CloseBid.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseBid.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.CloseBid.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.CloseBid.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.CloseBid.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.CloseBid.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.CloseBid.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.CloseBid.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.CloseBid.Size = new System.Drawing.Size(100, 21);
			this.CloseBid.TabIndex = 9;
			// 
			// m_TabSound
			// 
			this.m_TabSound.Controls.Add(this.nGrouper23);
			this.m_TabSound.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TabSound.Location = new System.Drawing.Point(4, 29);
			this.m_TabSound.Name = "m_TabSound";
			this.m_TabSound.Size = new System.Drawing.Size(680, 298);
			this.m_TabSound.TabIndex = 12;
			this.m_TabSound.Text = "Звуки";
			this.m_TabSound.Visible = false;
			// 
			// nGrouper23
			// 
			this.nGrouper23.Controls.Add(this.cbxIQMessageSound);
			this.nGrouper23.Controls.Add(this.cbxDealSound);
			this.nGrouper23.Controls.Add(this.btnPlayIQMessageSound);
			this.nGrouper23.Controls.Add(this.btnPlayDealSound);
			this.nGrouper23.Controls.Add(this.btnPlayAlertSound);
			this.nGrouper23.Controls.Add(this.btnSelectIQMessageSound);
			this.nGrouper23.Controls.Add(this.txtIQMessageSound);
			this.nGrouper23.Controls.Add(this.btnSelectDealSound);
			this.nGrouper23.Controls.Add(this.txtDealSound);
			this.nGrouper23.Controls.Add(this.btnSelectAlertSound);
			this.nGrouper23.Controls.Add(this.txtAlertSound);
			this.nGrouper23.Controls.Add(this.label86);
			this.nGrouper23.Dock = System.Windows.Forms.DockStyle.Top;
			this.nGrouper23.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.nGrouper23.FooterItem.Text = "";
			this.nGrouper23.HeaderItem.Text = "Звуковое оформление";
			this.nGrouper23.Location = new System.Drawing.Point(0, 0);
			this.nGrouper23.Name = "nGrouper23";
			this.nGrouper23.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.nGrouper23.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.nGrouper23.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.nGrouper23.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.nGrouper23.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.nGrouper23.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.nGrouper23.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.nGrouper23.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.nGrouper23.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.nGrouper23.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.nGrouper23.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.nGrouper23.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.nGrouper23.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.nGrouper23.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.nGrouper23.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.nGrouper23.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.nGrouper23.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.nGrouper23.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.nGrouper23.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.nGrouper23.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.nGrouper23.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.nGrouper23.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.nGrouper23.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.nGrouper23.Size = new System.Drawing.Size(680, 119);
			this.nGrouper23.TabIndex = 4;
			this.nGrouper23.TabStop = false;
			this.nGrouper23.Text = "nGrouper1";
			// 
			// cbxIQMessageSound
			// 
			this.cbxIQMessageSound.BackColor = System.Drawing.Color.Transparent;
			this.cbxIQMessageSound.ButtonProperties.BorderOffset = 2;
			this.cbxIQMessageSound.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
			this.cbxIQMessageSound.ButtonProperties.ShowFocusRect = true;
			this.cbxIQMessageSound.Location = new System.Drawing.Point(20, 84);
			this.cbxIQMessageSound.MaximumSize = new System.Drawing.Size(322, 18);
			this.cbxIQMessageSound.MinimumSize = new System.Drawing.Size(322, 18);
			this.cbxIQMessageSound.Name = "cbxIQMessageSound";
			this.cbxIQMessageSound.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.cbxIQMessageSound.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.cbxIQMessageSound.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.cbxIQMessageSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.cbxIQMessageSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.cbxIQMessageSound.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.cbxIQMessageSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.cbxIQMessageSound.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.cbxIQMessageSound.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.cbxIQMessageSound.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.cbxIQMessageSound.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.cbxIQMessageSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.cbxIQMessageSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.cbxIQMessageSound.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.cbxIQMessageSound.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.cbxIQMessageSound.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.cbxIQMessageSound.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.cbxIQMessageSound.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.cbxIQMessageSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.cbxIQMessageSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.cbxIQMessageSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.cbxIQMessageSound.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.cbxIQMessageSound.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.cbxIQMessageSound.Size = new System.Drawing.Size(322, 18);
			this.cbxIQMessageSound.TabIndex = 7;
			this.cbxIQMessageSound.Text = "Проигрывать звук при получении IQ-сообщения";
			this.cbxIQMessageSound.TransparentBackground = true;
			this.cbxIQMessageSound.UseVisualStyleBackColor = false;
			// 
			// cbxDealSound
			// 
			this.cbxDealSound.BackColor = System.Drawing.Color.Transparent;
			this.cbxDealSound.ButtonProperties.BorderOffset = 2;
			this.cbxDealSound.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
			this.cbxDealSound.ButtonProperties.ShowFocusRect = true;
			this.cbxDealSound.Location = new System.Drawing.Point(20, 56);
			this.cbxDealSound.MaximumSize = new System.Drawing.Size(322, 18);
			this.cbxDealSound.MinimumSize = new System.Drawing.Size(322, 18);
			this.cbxDealSound.Name = "cbxDealSound";
			this.cbxDealSound.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.cbxDealSound.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.cbxDealSound.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.cbxDealSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.cbxDealSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.cbxDealSound.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.cbxDealSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.cbxDealSound.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.cbxDealSound.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.cbxDealSound.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.cbxDealSound.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
			this.cbxDealSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(174)), ((byte)(46)));
			this.cbxDealSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(236)), ((byte)(201)));
			this.cbxDealSound.Palette.HighlightText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.cbxDealSound.Palette.Menu = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.cbxDealSound.Palette.MenuText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.cbxDealSound.Palette.PressedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.cbxDealSound.Palette.PressedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.cbxDealSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
			this.cbxDealSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((byte)(250)), ((byte)(250)), ((byte)(250)));
			this.cbxDealSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.cbxDealSound.Palette.Window = System.Drawing.Color.FromArgb(((byte)(245)), ((byte)(245)), ((byte)(245)));
			this.cbxDealSound.Palette.WindowText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.cbxDealSound.Size = new System.Drawing.Size(322, 18);
			this.cbxDealSound.TabIndex = 3;
			this.cbxDealSound.Text = "Проигрывать звук при совершении сделки";
			this.cbxDealSound.TransparentBackground = true;
			this.cbxDealSound.UseVisualStyleBackColor = false;
			// 
			// btnPlayIQMessageSound
			// 
			this.btnPlayIQMessageSound.BackColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.btnPlayIQMessageSound.Border.BaseColor = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.btnPlayIQMessageSound.ButtonProperties.BorderOffset = 3;
			this.btnPlayIQMessageSound.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
			this.btnPlayIQMessageSound.ButtonProperties.ShowFocusRect = true;
			this.btnPlayIQMessageSound.Image = ((System.Drawing.Image)(resources.GetObject("btnPlayIQMessageSound.Image")));
			this.btnPlayIQMessageSound.Location = new System.Drawing.Point(548, 84);
			this.btnPlayIQMessageSound.Name = "btnPlayIQMessageSound";
			this.btnPlayIQMessageSound.Palette.Border = System.Drawing.Color.FromArgb(((byte)(150)), ((byte)(150)), ((byte)(150)));
			this.btnPlayIQMessageSound.Palette.Caption = System.Drawing.Color.FromArgb(((byte)(86)), ((byte)(86)), ((byte)(86)));
			this.btnPlayIQMessageSound.Palette.CaptionText = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.btnPlayIQMessageSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(235)), ((byte)(198)));
			this.btnPlayIQMessageSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(69)));
			this.btnPlayIQMessageSound.Palette.Control = System.Drawing.Color.FromArgb(((byte)(230)), ((byte)(230)), ((byte)(230)));
			this.btnPlayIQMessageSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(((byte)(180)), ((byte)(180)), ((byte)(180)));
			this.btnPlayIQMessageSound.Palette.ControlDark = System.Drawing.Color.FromArgb(((byte)(225)), ((byte)(225)), ((byte)(225)));
			this.btnPlayIQMessageSound.Palette.ControlLight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.btnPlayIQMessageSound.Palette.ControlText = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.btnPlayIQMessageSound.Palette.Highlight = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(158)), ((byte)(0)));
		}
	}
}
