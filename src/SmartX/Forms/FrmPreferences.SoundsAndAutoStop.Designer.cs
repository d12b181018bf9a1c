#pragma warning disable 1591

namespace SmartX.Forms
{
    partial class FrmPreferences
    {
        private void InitializeComponentPart12()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPreferences));
            this.btnPlayIQMessageSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.btnPlayIQMessageSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.btnPlayIQMessageSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayIQMessageSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPlayIQMessageSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayIQMessageSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnPlayIQMessageSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnPlayIQMessageSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.btnPlayIQMessageSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.btnPlayIQMessageSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnPlayIQMessageSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnPlayIQMessageSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayIQMessageSound.Size = new System.Drawing.Size(22, 22);
            this.btnPlayIQMessageSound.TabIndex = 9;
            this.btnPlayIQMessageSound.UseVisualStyleBackColor = false;
            this.btnPlayIQMessageSound.Click += new System.EventHandler(this.btnPlayIQMessageSound_Click);
            // 
            // btnPlayDealSound
            // 
            this.btnPlayDealSound.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnPlayDealSound.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnPlayDealSound.ButtonProperties.BorderOffset = 3;
            this.btnPlayDealSound.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.btnPlayDealSound.ButtonProperties.ShowFocusRect = true;
            this.btnPlayDealSound.Image = ((System.Drawing.Image)(resources.GetObject("btnPlayDealSound.Image")));
            this.btnPlayDealSound.Location = new System.Drawing.Point(548, 56);
            this.btnPlayDealSound.Name = "btnPlayDealSound";
            this.btnPlayDealSound.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.btnPlayDealSound.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.btnPlayDealSound.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPlayDealSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnPlayDealSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnPlayDealSound.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnPlayDealSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnPlayDealSound.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btnPlayDealSound.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPlayDealSound.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayDealSound.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.btnPlayDealSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.btnPlayDealSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.btnPlayDealSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayDealSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPlayDealSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayDealSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnPlayDealSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnPlayDealSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.btnPlayDealSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.btnPlayDealSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnPlayDealSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnPlayDealSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayDealSound.Size = new System.Drawing.Size(22, 22);
            this.btnPlayDealSound.TabIndex = 5;
            this.btnPlayDealSound.UseVisualStyleBackColor = false;
            this.btnPlayDealSound.Click += new System.EventHandler(this.btnPlayDealSound_Click);
            // 
            // btnPlayAlertSound
            // 
            this.btnPlayAlertSound.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnPlayAlertSound.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnPlayAlertSound.ButtonProperties.BorderOffset = 3;
            this.btnPlayAlertSound.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.btnPlayAlertSound.ButtonProperties.ShowFocusRect = true;
            this.btnPlayAlertSound.Image = ((System.Drawing.Image)(resources.GetObject("btnPlayAlertSound.Image")));
            this.btnPlayAlertSound.Location = new System.Drawing.Point(548, 28);
            this.btnPlayAlertSound.Name = "btnPlayAlertSound";
            this.btnPlayAlertSound.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.btnPlayAlertSound.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.btnPlayAlertSound.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPlayAlertSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnPlayAlertSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnPlayAlertSound.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnPlayAlertSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnPlayAlertSound.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btnPlayAlertSound.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPlayAlertSound.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayAlertSound.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.btnPlayAlertSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.btnPlayAlertSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.btnPlayAlertSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayAlertSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPlayAlertSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayAlertSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnPlayAlertSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnPlayAlertSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.btnPlayAlertSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.btnPlayAlertSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnPlayAlertSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnPlayAlertSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnPlayAlertSound.Size = new System.Drawing.Size(22, 22);
            this.btnPlayAlertSound.TabIndex = 1;
            this.btnPlayAlertSound.UseVisualStyleBackColor = false;
            this.btnPlayAlertSound.Click += new System.EventHandler(this.btnPlayAlertSound_Click);
            // 
            // btnSelectIQMessageSound
            // 
            this.btnSelectIQMessageSound.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectIQMessageSound.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectIQMessageSound.ButtonProperties.BorderOffset = 3;
            this.btnSelectIQMessageSound.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.btnSelectIQMessageSound.ButtonProperties.ShowFocusRect = true;
            this.btnSelectIQMessageSound.Location = new System.Drawing.Point(576, 84);
            this.btnSelectIQMessageSound.Name = "btnSelectIQMessageSound";
            this.btnSelectIQMessageSound.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.btnSelectIQMessageSound.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.btnSelectIQMessageSound.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectIQMessageSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnSelectIQMessageSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnSelectIQMessageSound.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectIQMessageSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnSelectIQMessageSound.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btnSelectIQMessageSound.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectIQMessageSound.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectIQMessageSound.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.btnSelectIQMessageSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.btnSelectIQMessageSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.btnSelectIQMessageSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectIQMessageSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectIQMessageSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectIQMessageSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnSelectIQMessageSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnSelectIQMessageSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.btnSelectIQMessageSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.btnSelectIQMessageSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnSelectIQMessageSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnSelectIQMessageSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectIQMessageSound.Size = new System.Drawing.Size(22, 22);
            this.btnSelectIQMessageSound.TabIndex = 10;
            this.btnSelectIQMessageSound.Text = "...";
            this.btnSelectIQMessageSound.UseVisualStyleBackColor = false;
            this.btnSelectIQMessageSound.Click += new System.EventHandler(this.btnSelectIQMessageSound_Click);
            // 
            // txtIQMessageSound
            // 
            this.txtIQMessageSound.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIQMessageSound.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtIQMessageSound.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtIQMessageSound.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtIQMessageSound.Location = new System.Drawing.Point(367, 86);
            this.txtIQMessageSound.Name = "txtIQMessageSound";
            this.txtIQMessageSound.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.txtIQMessageSound.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.txtIQMessageSound.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtIQMessageSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtIQMessageSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtIQMessageSound.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtIQMessageSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtIQMessageSound.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.txtIQMessageSound.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtIQMessageSound.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtIQMessageSound.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.txtIQMessageSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.txtIQMessageSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.txtIQMessageSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtIQMessageSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtIQMessageSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtIQMessageSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtIQMessageSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtIQMessageSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.txtIQMessageSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.txtIQMessageSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtIQMessageSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtIQMessageSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtIQMessageSound.ReadOnly = true;
            this.txtIQMessageSound.Size = new System.Drawing.Size(181, 21);
            this.txtIQMessageSound.TabIndex = 8;
            // 
            // btnSelectDealSound
            // 
            this.btnSelectDealSound.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectDealSound.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectDealSound.ButtonProperties.BorderOffset = 3;
            this.btnSelectDealSound.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.btnSelectDealSound.ButtonProperties.ShowFocusRect = true;
            this.btnSelectDealSound.Location = new System.Drawing.Point(576, 56);
            this.btnSelectDealSound.Name = "btnSelectDealSound";
            this.btnSelectDealSound.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.btnSelectDealSound.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.btnSelectDealSound.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectDealSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnSelectDealSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnSelectDealSound.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectDealSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnSelectDealSound.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btnSelectDealSound.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectDealSound.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectDealSound.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.btnSelectDealSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.btnSelectDealSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.btnSelectDealSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectDealSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectDealSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectDealSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnSelectDealSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnSelectDealSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.btnSelectDealSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.btnSelectDealSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnSelectDealSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnSelectDealSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectDealSound.Size = new System.Drawing.Size(22, 22);
            this.btnSelectDealSound.TabIndex = 6;
            this.btnSelectDealSound.Text = "...";
            this.btnSelectDealSound.UseVisualStyleBackColor = false;
            this.btnSelectDealSound.Click += new System.EventHandler(this.btnSelectDealSound_Click);
            // 
            // txtDealSound
            // 
            this.txtDealSound.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDealSound.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtDealSound.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtDealSound.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtDealSound.Location = new System.Drawing.Point(367, 58);
            this.txtDealSound.Name = "txtDealSound";
            this.txtDealSound.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.txtDealSound.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.txtDealSound.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDealSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtDealSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtDealSound.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtDealSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtDealSound.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.txtDealSound.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDealSound.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtDealSound.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.txtDealSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.txtDealSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.txtDealSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtDealSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtDealSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtDealSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtDealSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtDealSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.txtDealSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.txtDealSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtDealSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtDealSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtDealSound.ReadOnly = true;
            this.txtDealSound.Size = new System.Drawing.Size(181, 21);
            this.txtDealSound.TabIndex = 4;
            // 
            // btnSelectAlertSound
            // 
            this.btnSelectAlertSound.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectAlertSound.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectAlertSound.ButtonProperties.BorderOffset = 3;
            this.btnSelectAlertSound.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.btnSelectAlertSound.ButtonProperties.ShowFocusRect = true;
            this.btnSelectAlertSound.Location = new System.Drawing.Point(576, 28);
            this.btnSelectAlertSound.Name = "btnSelectAlertSound";
            this.btnSelectAlertSound.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.btnSelectAlertSound.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.btnSelectAlertSound.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectAlertSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnSelectAlertSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnSelectAlertSound.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnSelectAlertSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnSelectAlertSound.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btnSelectAlertSound.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectAlertSound.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectAlertSound.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.btnSelectAlertSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.btnSelectAlertSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.btnSelectAlertSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectAlertSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSelectAlertSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectAlertSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.btnSelectAlertSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.btnSelectAlertSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.btnSelectAlertSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.btnSelectAlertSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.btnSelectAlertSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnSelectAlertSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSelectAlertSound.Size = new System.Drawing.Size(22, 22);
            this.btnSelectAlertSound.TabIndex = 2;
            this.btnSelectAlertSound.Text = "...";
            this.btnSelectAlertSound.UseVisualStyleBackColor = false;
            this.btnSelectAlertSound.Click += new System.EventHandler(this.btnSelectAlertSound_Click);
            // 
            // txtAlertSound
            // 
            this.txtAlertSound.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAlertSound.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtAlertSound.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtAlertSound.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtAlertSound.Location = new System.Drawing.Point(367, 30);
            this.txtAlertSound.Name = "txtAlertSound";
            this.txtAlertSound.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.txtAlertSound.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.txtAlertSound.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtAlertSound.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtAlertSound.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtAlertSound.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtAlertSound.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtAlertSound.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.txtAlertSound.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtAlertSound.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtAlertSound.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.txtAlertSound.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.txtAlertSound.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.txtAlertSound.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtAlertSound.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtAlertSound.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtAlertSound.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtAlertSound.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtAlertSound.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.txtAlertSound.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.txtAlertSound.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtAlertSound.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtAlertSound.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtAlertSound.ReadOnly = true;
            this.txtAlertSound.Size = new System.Drawing.Size(181, 21);
            this.txtAlertSound.TabIndex = 0;
            // 
            // label86
            // 
            this.label86.BackColor = System.Drawing.Color.Transparent;
            this.label86.Location = new System.Drawing.Point(17, 30);
            this.label86.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            this.label86.MaximumSize = new System.Drawing.Size(307, 16);
            this.label86.MinimumSize = new System.Drawing.Size(307, 16);
            this.label86.Name = "label86";
            this.label86.Size = new System.Drawing.Size(307, 16);
            this.label86.TabIndex = 0;
            this.label86.Text = "Расположение звукового файла Alert";
            // 
            // m_TabStop
            // 
            this.m_TabStop.Controls.Add(this.nGrouper9);
            this.m_TabStop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabStop.Location = new System.Drawing.Point(4, 29);
            this.m_TabStop.Name = "m_TabStop";
            this.m_TabStop.Size = new System.Drawing.Size(680, 278);
            this.m_TabStop.TabIndex = 6;
            this.m_TabStop.Text = "Авто-стоп";
            this.m_TabStop.Visible = false;
            // 
            // nGrouper9
            // 
            this.nGrouper9.Controls.Add(this.txtStop);
            this.nGrouper9.Controls.Add(this.txtTrail);
            this.nGrouper9.Controls.Add(this.rbtFixedStop);
            this.nGrouper9.Controls.Add(this.rbtRisk4Stop);
            this.nGrouper9.Controls.Add(this.cbxStop);
            this.nGrouper9.Controls.Add(this.label45);
            this.nGrouper9.Controls.Add(this.label49);
            this.nGrouper9.Controls.Add(this.label48);
            this.nGrouper9.Controls.Add(this.label47);
            this.nGrouper9.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper9.FooterItem.Text = "Footer";
            this.nGrouper9.FooterItem.Visible = false;
            this.nGrouper9.HeaderItem.Text = "Настройки авто-стоп";
            this.nGrouper9.Location = new System.Drawing.Point(3, 3);
            this.nGrouper9.Name = "nGrouper9";
            this.nGrouper9.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.nGrouper9.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.nGrouper9.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper9.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.nGrouper9.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.nGrouper9.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.nGrouper9.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.nGrouper9.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.nGrouper9.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper9.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper9.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.nGrouper9.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.nGrouper9.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.nGrouper9.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper9.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper9.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper9.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.nGrouper9.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.nGrouper9.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.nGrouper9.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.nGrouper9.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.nGrouper9.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.nGrouper9.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper9.Size = new System.Drawing.Size(674, 272);
            this.nGrouper9.TabIndex = 5;
            this.nGrouper9.Text = "nGrouper9";
            // 
            // txtStop
            // 
            this.txtStop.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtStop.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtStop.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtStop.Location = new System.Drawing.Point(362, 81);
            this.txtStop.Name = "txtStop";
            this.txtStop.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.txtStop.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.txtStop.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtStop.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtStop.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtStop.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtStop.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtStop.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.txtStop.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtStop.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtStop.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.txtStop.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.txtStop.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.txtStop.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtStop.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtStop.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtStop.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtStop.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtStop.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.txtStop.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.txtStop.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtStop.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtStop.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtStop.Size = new System.Drawing.Size(67, 21);
            this.txtStop.TabIndex = 4;
            this.txtStop.Text = "0";
            this.txtStop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtTrail
            // 
            this.txtTrail.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtTrail.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtTrail.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTrail.Location = new System.Drawing.Point(362, 105);
            this.txtTrail.Name = "txtTrail";
            this.txtTrail.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.txtTrail.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.txtTrail.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtTrail.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtTrail.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtTrail.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtTrail.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtTrail.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.txtTrail.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtTrail.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTrail.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.txtTrail.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.txtTrail.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.txtTrail.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTrail.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtTrail.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTrail.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtTrail.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtTrail.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.txtTrail.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.txtTrail.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtTrail.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtTrail.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTrail.Size = new System.Drawing.Size(67, 21);
            this.txtTrail.TabIndex = 4;
            this.txtTrail.Text = "0";
            this.txtTrail.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // rbtFixedStop
            // 
            this.rbtFixedStop.AutoSize = true;
            this.rbtFixedStop.BackColor = System.Drawing.Color.Transparent;
            this.rbtFixedStop.ButtonProperties.BorderOffset = 2;
            this.rbtFixedStop.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.rbtFixedStop.ButtonProperties.ShowFocusRect = true;
            this.rbtFixedStop.Location = new System.Drawing.Point(33, 82);
            this.rbtFixedStop.Name = "rbtFixedStop";
            this.rbtFixedStop.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.rbtFixedStop.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.rbtFixedStop.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.rbtFixedStop.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.rbtFixedStop.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.rbtFixedStop.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.rbtFixedStop.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.rbtFixedStop.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.rbtFixedStop.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.rbtFixedStop.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.rbtFixedStop.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.rbtFixedStop.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.rbtFixedStop.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.rbtFixedStop.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.rbtFixedStop.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.rbtFixedStop.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.rbtFixedStop.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.rbtFixedStop.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.rbtFixedStop.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.rbtFixedStop.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.rbtFixedStop.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.rbtFixedStop.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.rbtFixedStop.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.rbtFixedStop.Size = new System.Drawing.Size(343, 19);
            this.rbtFixedStop.TabIndex = 3;
            this.rbtFixedStop.Text = "Всегда размещать авто-стоп относительно цены входа на";
            this.rbtFixedStop.TransparentBackground = true;
            this.rbtFixedStop.UseVisualStyleBackColor = false;
            this.rbtFixedStop.CheckedChanged += new System.EventHandler(this.rbtFixedStop_CheckedChanged);
            // 
            // rbtRisk4Stop
            // 
            this.rbtRisk4Stop.AutoSize = true;
            this.rbtRisk4Stop.BackColor = System.Drawing.Color.Transparent;
            this.rbtRisk4Stop.ButtonProperties.BorderOffset = 2;
            this.rbtRisk4Stop.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.rbtRisk4Stop.ButtonProperties.ShowFocusRect = true;
            this.rbtRisk4Stop.Location = new System.Drawing.Point(33, 59);
            this.rbtRisk4Stop.Name = "rbtRisk4Stop";
            this.rbtRisk4Stop.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.rbtRisk4Stop.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.rbtRisk4Stop.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.rbtRisk4Stop.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.rbtRisk4Stop.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.rbtRisk4Stop.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.rbtRisk4Stop.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.rbtRisk4Stop.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.rbtRisk4Stop.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.rbtRisk4Stop.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.rbtRisk4Stop.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.rbtRisk4Stop.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.rbtRisk4Stop.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.rbtRisk4Stop.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.rbtRisk4Stop.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.rbtRisk4Stop.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.rbtRisk4Stop.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.rbtRisk4Stop.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.rbtRisk4Stop.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.rbtRisk4Stop.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.rbtRisk4Stop.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.rbtRisk4Stop.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.rbtRisk4Stop.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.rbtRisk4Stop.Size = new System.Drawing.Size(328, 19);
            this.rbtRisk4Stop.TabIndex = 3;
            this.rbtRisk4Stop.Text = "Использовать настройки таблицы \"Риск-менеджмент\"";
            this.rbtRisk4Stop.TransparentBackground = true;
            this.rbtRisk4Stop.UseVisualStyleBackColor = false;
            // 
            // cbxStop
            // 
            this.cbxStop.AutoSize = true;
            this.cbxStop.BackColor = System.Drawing.Color.Transparent;
            this.cbxStop.ButtonProperties.BorderOffset = 2;
            this.cbxStop.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.cbxStop.ButtonProperties.ShowFocusRect = true;
            this.cbxStop.Location = new System.Drawing.Point(9, 29);
            this.cbxStop.Name = "cbxStop";
            this.cbxStop.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.cbxStop.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.cbxStop.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.cbxStop.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.cbxStop.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.cbxStop.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.cbxStop.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.cbxStop.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.cbxStop.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.cbxStop.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.cbxStop.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.cbxStop.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.cbxStop.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.cbxStop.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.cbxStop.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.cbxStop.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.cbxStop.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.cbxStop.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.cbxStop.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.cbxStop.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.cbxStop.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.cbxStop.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.cbxStop.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.cbxStop.Size = new System.Drawing.Size(376, 19);
            this.cbxStop.TabIndex = 1;
            this.cbxStop.Text = "Защищать позицию стоп-приказом автоматически (авто-стоп)";
            this.cbxStop.TransparentBackground = true;
            this.cbxStop.UseVisualStyleBackColor = false;
            this.cbxStop.CheckedChanged += new System.EventHandler(this.cbxStop_CheckedChanged);
            // 
            // label45
            // 
            this.label45.BackColor = System.Drawing.Color.Transparent;
            this.label45.Location = new System.Drawing.Point(9, 143);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(656, 114);
            this.label45.TabIndex = 2;
            this.label45.Text = resources.GetString("label45.Text");
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.BackColor = System.Drawing.Color.Transparent;
            this.label49.Location = new System.Drawing.Point(435, 83);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(19, 15);
            this.label49.TabIndex = 2;
            this.label49.Text = "пт";
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.BackColor = System.Drawing.Color.Transparent;
            this.label48.Location = new System.Drawing.Point(435, 105);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(19, 15);
            this.label48.TabIndex = 2;
            this.label48.Text = "пт";
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.BackColor = System.Drawing.Color.Transparent;
            this.label47.Location = new System.Drawing.Point(112, 105);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(262, 15);
            this.label47.TabIndex = 2;
            this.label47.Text = "и перемещать стоп-приказ при уходе цены на";
            // 
            // m_TabTake
            // 
            this.m_TabTake.Controls.Add(this.nGrouper10);
            this.m_TabTake.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabTake.Location = new System.Drawing.Point(4, 29);
            this.m_TabTake.Name = "m_TabTake";
            this.m_TabTake.Size = new System.Drawing.Size(680, 278);
            this.m_TabTake.TabIndex = 7;
            this.m_TabTake.Text = "Тейк-профит";
            this.m_TabTake.Visible = false;
            // 
            // nGrouper10
            // 
            this.nGrouper10.Controls.Add(this.txtTake);
            this.nGrouper10.Controls.Add(this.rbtFixedTake);
            this.nGrouper10.Controls.Add(this.rbtRisk4Take);
            this.nGrouper10.Controls.Add(this.cbxTakeProfit);
            this.nGrouper10.Controls.Add(this.label50);
            this.nGrouper10.Controls.Add(this.label51);
            this.nGrouper10.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper10.FooterItem.Text = "Footer";
            this.nGrouper10.FooterItem.Visible = false;
            this.nGrouper10.HeaderItem.Text = "Настройки тейк-профит";
            this.nGrouper10.Location = new System.Drawing.Point(3, 3);
            this.nGrouper10.Name = "nGrouper10";
            this.nGrouper10.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.nGrouper10.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.nGrouper10.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper10.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.nGrouper10.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.nGrouper10.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.nGrouper10.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.nGrouper10.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.nGrouper10.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper10.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper10.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.nGrouper10.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.nGrouper10.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.nGrouper10.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper10.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper10.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper10.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.nGrouper10.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.nGrouper10.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.nGrouper10.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.nGrouper10.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.nGrouper10.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.nGrouper10.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper10.Size = new System.Drawing.Size(674, 272);
            this.nGrouper10.TabIndex = 6;
            this.nGrouper10.Text = "nGrouper10";
            // 
            // txtTake
            // 
            this.txtTake.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtTake.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtTake.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTake.Location = new System.Drawing.Point(376, 81);
            this.txtTake.Name = "txtTake";
            this.txtTake.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.txtTake.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.txtTake.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtTake.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtTake.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtTake.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.txtTake.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtTake.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.txtTake.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtTake.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTake.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.txtTake.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.txtTake.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.txtTake.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTake.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtTake.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTake.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.txtTake.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.txtTake.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Automatic;
            this.txtTake.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.txtTake.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.txtTake.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.txtTake.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
        }
    }
}
