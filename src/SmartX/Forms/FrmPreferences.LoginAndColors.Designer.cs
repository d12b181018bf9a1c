namespace SmartX.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using Nevron.UI.WinForm.Controls;
    using SmartX.Forms;
    using SmartX.Properties;
    
    public partial class FrmPreferences : frmDialog
    {
        private void InitializeComponentPart3()
        {
            this.CheckedColumn.DataPropertyName = "Checked";
            this.CheckedColumn.FillWeight = 30f;
            this.CheckedColumn.HeaderText = "";
            this.CheckedColumn.MinimumWidth = 30;
            this.CheckedColumn.Name = "CheckedColumn";
            this.CheckedColumn.ReadOnly = true;
            this.CheckedColumn.Width = 30;
            this.ServerColumn.DataPropertyName = "Server";
            this.ServerColumn.FillWeight = 130f;
            this.ServerColumn.HeaderText = "Сервер";
            this.ServerColumn.Name = "ServerColumn";
            this.ServerColumn.Width = 130;
            this.PortColumn.DataPropertyName = "Port";
            this.PortColumn.FillWeight = 90f;
            this.PortColumn.HeaderText = "Порт";
            this.PortColumn.MinimumWidth = 50;
            this.PortColumn.Name = "PortColumn";
            this.PortColumn.Width = 90;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(420, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 16);
            this.label3.TabIndex = 22;
            this.label3.Text = "Логин";
            // 
            // txtPassword
            // 
            this.txtPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.txtPassword.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtPassword.Location = new System.Drawing.Point(473, 63);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.txtPassword.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.txtPassword.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtPassword.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.txtPassword.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.txtPassword.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtPassword.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.txtPassword.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.txtPassword.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtPassword.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtPassword.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.txtPassword.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.txtPassword.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.txtPassword.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtPassword.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtPassword.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtPassword.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.txtPassword.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.txtPassword.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.txtPassword.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.txtPassword.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.txtPassword.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.txtPassword.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtPassword.PasswordChar = '#';
            this.txtPassword.Size = new System.Drawing.Size(155, 21);
            this.txtPassword.TabIndex = 1;
            // 
            // txtLogin
            // 
            this.txtLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.txtLogin.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtLogin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtLogin.Location = new System.Drawing.Point(473, 36);
            this.txtLogin.Name = "txtLogin";
            this.txtLogin.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.txtLogin.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.txtLogin.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtLogin.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.txtLogin.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.txtLogin.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtLogin.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.txtLogin.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.txtLogin.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtLogin.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtLogin.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.txtLogin.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.txtLogin.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.txtLogin.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtLogin.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtLogin.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtLogin.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.txtLogin.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.txtLogin.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.txtLogin.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.txtLogin.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.txtLogin.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.txtLogin.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtLogin.Size = new System.Drawing.Size(155, 21);
            this.txtLogin.TabIndex = 0;
            // 
            // lblPassword
            // 
            this.lblPassword.BackColor = System.Drawing.Color.Transparent;
            this.lblPassword.Location = new System.Drawing.Point(420, 65);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(57, 16);
            this.lblPassword.TabIndex = 23;
            this.lblPassword.Text = "Пароль";
            // 
            // m_TabAppearance
            // 
            this.m_TabAppearance.Controls.Add(this.txtVolume);
            this.m_TabAppearance.Controls.Add(this.nGrouper20);
            this.m_TabAppearance.Controls.Add(this.nGrouper5);
            this.m_TabAppearance.Controls.Add(this.nGrouperColor);
            this.m_TabAppearance.Controls.Add(this.nGrouper4);
            this.m_TabAppearance.Controls.Add(this.nGrouper6);
            this.m_TabAppearance.Controls.Add(this.label35);
            this.m_TabAppearance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabAppearance.Location = new System.Drawing.Point(4, 29);
            this.m_TabAppearance.Name = "m_TabAppearance";
            this.m_TabAppearance.Size = new System.Drawing.Size(680, 298);
            this.m_TabAppearance.TabIndex = 2;
            this.m_TabAppearance.Text = "Оформление";
            this.m_TabAppearance.Visible = false;
            // 
            // txtVolume
            // 
            this.txtVolume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.txtVolume.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtVolume.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtVolume.InputMode = Nevron.UI.WinForm.Controls.TextBoxInputMode.UnsignedInteger;
            this.txtVolume.Location = new System.Drawing.Point(341, 273);
            this.txtVolume.Name = "txtVolume";
            this.txtVolume.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.txtVolume.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.txtVolume.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtVolume.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.txtVolume.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.txtVolume.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtVolume.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.txtVolume.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.txtVolume.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtVolume.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtVolume.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.txtVolume.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.txtVolume.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.txtVolume.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtVolume.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtVolume.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtVolume.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.txtVolume.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.txtVolume.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.txtVolume.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.txtVolume.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.txtVolume.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.txtVolume.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtVolume.Size = new System.Drawing.Size(74, 21);
            this.txtVolume.TabIndex = 19;
            this.txtVolume.Text = "1";
            // 
            // nGrouper20
            // 
            this.nGrouper20.Controls.Add(this.clrCorrTrade);
            this.nGrouper20.Controls.Add(this.label101);
            this.nGrouper20.Controls.Add(this.clrCnlTrade);
            this.nGrouper20.Controls.Add(this.label100);
            this.nGrouper20.Controls.Add(this.clrSellTrade);
            this.nGrouper20.Controls.Add(this.label13);
            this.nGrouper20.Controls.Add(this.clrBuyTrade);
            this.nGrouper20.Controls.Add(this.label15);
            this.nGrouper20.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper20.FooterItem.Text = "";
            this.nGrouper20.HeaderItem.Text = "Сделки";
            this.nGrouper20.Location = new System.Drawing.Point(440, 3);
            this.nGrouper20.Name = "nGrouper20";
            this.nGrouper20.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.nGrouper20.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.nGrouper20.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper20.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper20.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper20.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.nGrouper20.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper20.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.nGrouper20.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper20.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper20.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.nGrouper20.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.nGrouper20.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.nGrouper20.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper20.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper20.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper20.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper20.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper20.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.nGrouper20.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.nGrouper20.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper20.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nGrouper20.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper20.Size = new System.Drawing.Size(235, 154);
            this.nGrouper20.TabIndex = 4;
            this.nGrouper20.TabStop = false;
            this.nGrouper20.Text = "Color Settings";
            // 
            // clrCorrTrade
            // 
            this.clrCorrTrade.ArrowClickOptions = false;
            this.clrCorrTrade.ArrowWidth = 14;
            this.clrCorrTrade.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrCorrTrade.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrCorrTrade.ButtonProperties.BorderOffset = 3;
            this.clrCorrTrade.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrCorrTrade.ButtonProperties.ShowFocusRect = false;
            this.clrCorrTrade.CellSize = new System.Drawing.Size(21, 21);
            this.clrCorrTrade.Color = System.Drawing.Color.White;
            this.clrCorrTrade.Location = new System.Drawing.Point(122, 118);
            this.clrCorrTrade.Name = "clrCorrTrade";
            this.clrCorrTrade.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.clrCorrTrade.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.clrCorrTrade.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrCorrTrade.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrCorrTrade.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrCorrTrade.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrCorrTrade.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrCorrTrade.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.clrCorrTrade.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrCorrTrade.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrCorrTrade.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.clrCorrTrade.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.clrCorrTrade.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.clrCorrTrade.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrCorrTrade.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrCorrTrade.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrCorrTrade.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrCorrTrade.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrCorrTrade.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.clrCorrTrade.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.clrCorrTrade.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrCorrTrade.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.clrCorrTrade.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrCorrTrade.Size = new System.Drawing.Size(74, 23);
            this.clrCorrTrade.TabIndex = 22;
            this.clrCorrTrade.UseVisualStyleBackColor = false;
            // 
            // label101
            // 
            this.label101.BackColor = System.Drawing.Color.Transparent;
            this.label101.Location = new System.Drawing.Point(17, 121);
            this.label101.MaximumSize = new System.Drawing.Size(102, 16);
            this.label101.MinimumSize = new System.Drawing.Size(97, 16);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(102, 16);
            this.label101.TabIndex = 23;
            this.label101.Text = "Корректирующая";
            // 
            // clrCnlTrade
            // 
            this.clrCnlTrade.ArrowClickOptions = false;
            this.clrCnlTrade.ArrowWidth = 14;
            this.clrCnlTrade.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrCnlTrade.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrCnlTrade.ButtonProperties.BorderOffset = 3;
            this.clrCnlTrade.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrCnlTrade.ButtonProperties.ShowFocusRect = false;
            this.clrCnlTrade.CellSize = new System.Drawing.Size(21, 21);
            this.clrCnlTrade.Color = System.Drawing.Color.White;
            this.clrCnlTrade.Location = new System.Drawing.Point(122, 89);
            this.clrCnlTrade.Name = "clrCnlTrade";
            this.clrCnlTrade.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.clrCnlTrade.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.clrCnlTrade.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrCnlTrade.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrCnlTrade.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrCnlTrade.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrCnlTrade.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrCnlTrade.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.clrCnlTrade.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrCnlTrade.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrCnlTrade.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.clrCnlTrade.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.clrCnlTrade.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.clrCnlTrade.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrCnlTrade.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrCnlTrade.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrCnlTrade.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrCnlTrade.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrCnlTrade.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.clrCnlTrade.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.clrCnlTrade.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrCnlTrade.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.clrCnlTrade.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrCnlTrade.Size = new System.Drawing.Size(74, 23);
            this.clrCnlTrade.TabIndex = 20;
            this.clrCnlTrade.UseVisualStyleBackColor = false;
            // 
            // label100
            // 
            this.label100.BackColor = System.Drawing.Color.Transparent;
            this.label100.Location = new System.Drawing.Point(17, 92);
            this.label100.MaximumSize = new System.Drawing.Size(102, 16);
            this.label100.MinimumSize = new System.Drawing.Size(97, 16);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(102, 16);
            this.label100.TabIndex = 21;
            this.label100.Text = "Отмененная";
            // 
            // clrSellTrade
            // 
            this.clrSellTrade.ArrowClickOptions = false;
            this.clrSellTrade.ArrowWidth = 14;
            this.clrSellTrade.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrSellTrade.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrSellTrade.ButtonProperties.BorderOffset = 3;
            this.clrSellTrade.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrSellTrade.ButtonProperties.ShowFocusRect = false;
            this.clrSellTrade.CellSize = new System.Drawing.Size(21, 21);
            this.clrSellTrade.Color = System.Drawing.Color.White;
            this.clrSellTrade.Location = new System.Drawing.Point(122, 60);
            this.clrSellTrade.Name = "clrSellTrade";
            this.clrSellTrade.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.clrSellTrade.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.clrSellTrade.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrSellTrade.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrSellTrade.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrSellTrade.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrSellTrade.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrSellTrade.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.clrSellTrade.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrSellTrade.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrSellTrade.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.clrSellTrade.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.clrSellTrade.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.clrSellTrade.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrSellTrade.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrSellTrade.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrSellTrade.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrSellTrade.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrSellTrade.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.clrSellTrade.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.clrSellTrade.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrSellTrade.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.clrSellTrade.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrSellTrade.Size = new System.Drawing.Size(74, 23);
            this.clrSellTrade.TabIndex = 17;
            this.clrSellTrade.UseVisualStyleBackColor = false;
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Location = new System.Drawing.Point(17, 63);
            this.label13.MaximumSize = new System.Drawing.Size(102, 16);
            this.label13.MinimumSize = new System.Drawing.Size(97, 16);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(102, 16);
            this.label13.TabIndex = 19;
            this.label13.Text = "Продажа";
            // 
            // clrBuyTrade
            // 
            this.clrBuyTrade.ArrowClickOptions = false;
            this.clrBuyTrade.ArrowWidth = 14;
            this.clrBuyTrade.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrBuyTrade.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrBuyTrade.ButtonProperties.BorderOffset = 3;
            this.clrBuyTrade.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrBuyTrade.ButtonProperties.ShowFocusRect = false;
            this.clrBuyTrade.CellSize = new System.Drawing.Size(21, 21);
            this.clrBuyTrade.Color = System.Drawing.Color.White;
            this.clrBuyTrade.Location = new System.Drawing.Point(122, 31);
            this.clrBuyTrade.Name = "clrBuyTrade";
            this.clrBuyTrade.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.clrBuyTrade.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.clrBuyTrade.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrBuyTrade.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrBuyTrade.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrBuyTrade.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrBuyTrade.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrBuyTrade.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.clrBuyTrade.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrBuyTrade.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrBuyTrade.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.clrBuyTrade.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.clrBuyTrade.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.clrBuyTrade.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrBuyTrade.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrBuyTrade.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrBuyTrade.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrBuyTrade.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrBuyTrade.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.clrBuyTrade.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.clrBuyTrade.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrBuyTrade.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.clrBuyTrade.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrBuyTrade.Size = new System.Drawing.Size(74, 23);
            this.clrBuyTrade.TabIndex = 16;
            this.clrBuyTrade.UseVisualStyleBackColor = false;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Location = new System.Drawing.Point(17, 33);
            this.label15.MaximumSize = new System.Drawing.Size(102, 16);
            this.label15.MinimumSize = new System.Drawing.Size(97, 16);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(102, 16);
            this.label15.TabIndex = 18;
            this.label15.Text = "Покупка";
            // 
            // nGrouper5
            // 
            this.nGrouper5.Controls.Add(this.npdGraphFont);
            this.nGrouper5.Controls.Add(this.npdTableFont);
            this.nGrouper5.Controls.Add(this.label79);
            this.nGrouper5.Controls.Add(this.label78);
            this.nGrouper5.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper5.FooterItem.Text = "";
            this.nGrouper5.HeaderItem.Text = "Размер шрифта";
            this.nGrouper5.Location = new System.Drawing.Point(221, 180);
            this.nGrouper5.Name = "nGrouper5";
            this.nGrouper5.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.nGrouper5.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.nGrouper5.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper5.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper5.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper5.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.nGrouper5.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper5.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.nGrouper5.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper5.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper5.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.nGrouper5.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.nGrouper5.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.nGrouper5.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper5.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper5.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper5.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper5.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper5.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.nGrouper5.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.nGrouper5.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper5.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nGrouper5.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper5.Size = new System.Drawing.Size(215, 87);
            this.nGrouper5.TabIndex = 3;
            this.nGrouper5.TabStop = false;
            this.nGrouper5.Text = "Color Settings";
            // 
            // npdGraphFont
            // 
            this.npdGraphFont.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.npdGraphFont.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.npdGraphFont.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdGraphFont.Location = new System.Drawing.Point(120, 55);
            this.npdGraphFont.Maximum = new decimal(new int[] {
            14,
            0,
            0,
            0});
            this.npdGraphFont.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.npdGraphFont.Name = "npdGraphFont";
            this.npdGraphFont.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.npdGraphFont.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.npdGraphFont.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.npdGraphFont.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.npdGraphFont.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.npdGraphFont.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.npdGraphFont.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.npdGraphFont.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.npdGraphFont.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.npdGraphFont.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdGraphFont.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.npdGraphFont.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.npdGraphFont.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.npdGraphFont.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdGraphFont.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.npdGraphFont.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdGraphFont.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.npdGraphFont.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.npdGraphFont.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.npdGraphFont.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.npdGraphFont.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.npdGraphFont.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.npdGraphFont.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdGraphFont.Size = new System.Drawing.Size(74, 22);
            this.npdGraphFont.TabIndex = 1;
            this.npdGraphFont.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // npdTableFont
            // 
            this.npdTableFont.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.npdTableFont.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.npdTableFont.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdTableFont.Location = new System.Drawing.Point(120, 29);
            this.npdTableFont.Maximum = new decimal(new int[] {
            14,
            0,
            0,
            0});
            this.npdTableFont.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.npdTableFont.Name = "npdTableFont";
            this.npdTableFont.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.npdTableFont.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.npdTableFont.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.npdTableFont.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.npdTableFont.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.npdTableFont.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.npdTableFont.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.npdTableFont.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.npdTableFont.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.npdTableFont.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdTableFont.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.npdTableFont.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.npdTableFont.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.npdTableFont.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdTableFont.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.npdTableFont.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdTableFont.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.npdTableFont.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.npdTableFont.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.npdTableFont.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.npdTableFont.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.npdTableFont.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.npdTableFont.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.npdTableFont.Size = new System.Drawing.Size(74, 22);
            this.npdTableFont.TabIndex = 0;
            this.npdTableFont.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // label79
            // 
            this.label79.BackColor = System.Drawing.Color.Transparent;
            this.label79.Location = new System.Drawing.Point(17, 57);
            this.label79.MaximumSize = new System.Drawing.Size(100, 15);
            this.label79.MinimumSize = new System.Drawing.Size(100, 15);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(100, 15);
            this.label79.TabIndex = 5;
            this.label79.Text = "В графиках";
            // 
            // label78
            // 
            this.label78.BackColor = System.Drawing.Color.Transparent;
            this.label78.Location = new System.Drawing.Point(17, 32);
            this.label78.MaximumSize = new System.Drawing.Size(100, 15);
            this.label78.MinimumSize = new System.Drawing.Size(100, 15);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(100, 15);
            this.label78.TabIndex = 5;
            this.label78.Text = "В таблицах";
            // 
            // nGrouperColor
            // 
            this.nGrouperColor.Controls.Add(this.clrExpanded);
            this.nGrouperColor.Controls.Add(this.label107);
            this.nGrouperColor.Controls.Add(this.clrAuction);
            this.nGrouperColor.Controls.Add(this.label105);
            this.nGrouperColor.Controls.Add(this.clrSpred);
            this.nGrouperColor.Controls.Add(this.label87);
            this.nGrouperColor.Controls.Add(this.clrAsk);
            this.nGrouperColor.Controls.Add(this.clrDown);
            this.nGrouperColor.Controls.Add(this.label4);
            this.nGrouperColor.Controls.Add(this.DownPriceLabel);
            this.nGrouperColor.Controls.Add(this.clrOwnBuy);
            this.nGrouperColor.Controls.Add(this.clrHigh);
            this.nGrouperColor.Controls.Add(this.label5);
            this.nGrouperColor.Controls.Add(this.HighLabel);
            this.nGrouperColor.Controls.Add(this.clrBid);
            this.nGrouperColor.Controls.Add(this.label6);
            this.nGrouperColor.Controls.Add(this.clrUp);
            this.nGrouperColor.Controls.Add(this.clrOwnSell);
            this.nGrouperColor.Controls.Add(this.UpPriceLabel);
            this.nGrouperColor.Controls.Add(this.label7);
            this.nGrouperColor.Controls.Add(this.clrLow);
            this.nGrouperColor.Controls.Add(this.LowLabel);
            this.nGrouperColor.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouperColor.FooterItem.Text = "";
            this.nGrouperColor.HeaderItem.Text = "Лента сделок и стакан";
            this.nGrouperColor.Location = new System.Drawing.Point(3, 3);
            this.nGrouperColor.Name = "nGrouperColor";
            this.nGrouperColor.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.nGrouperColor.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.nGrouperColor.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouperColor.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouperColor.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouperColor.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.nGrouperColor.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouperColor.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.nGrouperColor.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouperColor.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouperColor.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.nGrouperColor.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.nGrouperColor.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.nGrouperColor.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouperColor.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouperColor.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouperColor.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouperColor.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouperColor.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Default;
            this.nGrouperColor.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.nGrouperColor.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouperColor.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nGrouperColor.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouperColor.Size = new System.Drawing.Size(215, 295);
            this.nGrouperColor.TabIndex = 0;
            this.nGrouperColor.TabStop = false;
            this.nGrouperColor.Text = "Цвета ленты сделок и стакана";
            // 
            // clrExpanded
            // 
            this.clrExpanded.ArrowClickOptions = false;
            this.clrExpanded.ArrowWidth = 14;
            this.clrExpanded.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrExpanded.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrExpanded.ButtonProperties.BorderOffset = 3;
            this.clrExpanded.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrExpanded.ButtonProperties.ShowFocusRect = false;
            this.clrExpanded.CellSize = new System.Drawing.Size(21, 21);
            this.clrExpanded.Color = System.Drawing.Color.White;
            this.clrExpanded.Location = new System.Drawing.Point(121, 265);
            this.clrExpanded.Name = "clrExpanded";
            this.clrExpanded.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.clrExpanded.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.clrExpanded.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrExpanded.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.clrExpanded.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.clrExpanded.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.clrExpanded.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.clrExpanded.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.clrExpanded.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrExpanded.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrExpanded.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.clrExpanded.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.clrExpanded.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.clrExpanded.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrExpanded.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clrExpanded.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.clrExpanded.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
        }
    }
}
