#pragma warning disable 1591

namespace SmartX.Forms
{
    using System.Windows.Forms;
    using System.Drawing;
    using Nevron.UI.WinForm.Controls;

    /// <summary>
    /// The form for the application's options.
    /// </summary>
    public partial class FrmPreferences : frmDialog
    {
        private void InitializeComponentPart4() {

            // 
            // clrExpanded
            // 

            this.clrExpanded.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrExpanded.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrExpanded.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrExpanded.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrExpanded.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrExpanded.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrExpanded.Size = new System.Drawing.Size(74, 23);
            this.clrExpanded.TabIndex = 22;
            this.clrExpanded.UseVisualStyleBackColor = false;

            // 
            // label107
            // 

            this.label107.BackColor = System.Drawing.Color.Transparent;
            this.label107.Location = new System.Drawing.Point(18, 268);
            this.label107.MaximumSize = new System.Drawing.Size(110, 16);
            this.label107.MinimumSize = new System.Drawing.Size(97, 16);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(110, 16);
            this.label107.TabIndex = 23;
            this.label107.Text = "Разреж.уровни";

            // 
            // clrAuction
            // 
            this.clrAuction.ArrowClickOptions = false;
            this.clrAuction.ArrowWidth = 14;
            this.clrAuction.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrAuction.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrAuction.ButtonProperties.BorderOffset = 3;
            this.clrAuction.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrAuction.ButtonProperties.ShowFocusRect = false;
            this.clrAuction.CellSize = new System.Drawing.Size(21, 21);
            this.clrAuction.Color = System.Drawing.Color.White;
            this.clrAuction.Location = new System.Drawing.Point(121, 241);
            this.clrAuction.Name = "clrAuction";
            this.clrAuction.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrAuction.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrAuction.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrAuction.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrAuction.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrAuction.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrAuction.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrAuction.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrAuction.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrAuction.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrAuction.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrAuction.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrAuction.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrAuction.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrAuction.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrAuction.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrAuction.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrAuction.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrAuction.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrAuction.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrAuction.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrAuction.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrAuction.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrAuction.Size = new System.Drawing.Size(74, 23);
            this.clrAuction.TabIndex = 20;
            this.clrAuction.UseVisualStyleBackColor = false;

            // 
            // label105
            // 
            this.label105.BackColor = System.Drawing.Color.Transparent;
            this.label105.Location = new System.Drawing.Point(18, 245);
            this.label105.MaximumSize = new System.Drawing.Size(110, 16);
            this.label105.MinimumSize = new System.Drawing.Size(97, 16);
            this.label105.Name = "label105";
            this.label105.Size = new System.Drawing.Size(110, 16);
            this.label105.TabIndex = 21;
            this.label105.Text = "Цена аукциона";

            // 
            // clrSpred
            // 
            this.clrSpred.ArrowClickOptions = false;
            this.clrSpred.ArrowWidth = 14;
            this.clrSpred.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrSpred.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrSpred.ButtonProperties.BorderOffset = 3;
            this.clrSpred.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrSpred.ButtonProperties.ShowFocusRect = false;
            this.clrSpred.CellSize = new System.Drawing.Size(21, 21);
            this.clrSpred.Color = System.Drawing.Color.White;
            this.clrSpred.Location = new System.Drawing.Point(121, 217);
            this.clrSpred.Name = "clrSpred";
            this.clrSpred.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrSpred.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrSpred.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrSpred.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrSpred.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrSpred.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrSpred.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrSpred.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrSpred.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrSpred.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrSpred.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrSpred.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrSpred.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrSpred.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrSpred.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrSpred.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrSpred.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrSpred.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrSpred.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrSpred.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrSpred.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrSpred.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrSpred.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrSpred.Size = new System.Drawing.Size(74, 23);
            this.clrSpred.TabIndex = 18;
            this.clrSpred.UseVisualStyleBackColor = false;
            // 
            // label87
            // 
            this.label87.BackColor = System.Drawing.Color.Transparent;
            this.label87.Location = new System.Drawing.Point(18, 220);
            this.label87.MaximumSize = new System.Drawing.Size(97, 16);
            this.label87.MinimumSize = new System.Drawing.Size(97, 16);
            this.label87.Name = "label87";
            this.label87.Size = new System.Drawing.Size(97, 16);
            this.label87.TabIndex = 19;
            this.label87.Text = "Цены спреда";
            // 
            // clrAsk
            // 
            this.clrAsk.ArrowClickOptions = false;
            this.clrAsk.ArrowWidth = 14;
            this.clrAsk.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrAsk.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrAsk.ButtonProperties.BorderOffset = 3;
            this.clrAsk.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrAsk.ButtonProperties.ShowFocusRect = false;
            this.clrAsk.CellSize = new System.Drawing.Size(21, 21);
            this.clrAsk.Color = System.Drawing.Color.White;
            this.clrAsk.Location = new System.Drawing.Point(121, 145);
            this.clrAsk.Name = "clrAsk";
            this.clrAsk.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrAsk.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrAsk.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrAsk.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrAsk.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrAsk.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrAsk.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrAsk.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrAsk.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrAsk.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrAsk.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrAsk.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrAsk.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrAsk.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrAsk.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrAsk.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrAsk.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrAsk.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrAsk.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrAsk.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrAsk.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrAsk.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrAsk.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrAsk.Size = new System.Drawing.Size(74, 23);
            this.clrAsk.TabIndex = 5;
            this.clrAsk.UseVisualStyleBackColor = false;
            // 
            // clrDown
            // 
            this.clrDown.ArrowClickOptions = false;
            this.clrDown.ArrowWidth = 14;
            this.clrDown.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrDown.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrDown.ButtonProperties.BorderOffset = 3;
            this.clrDown.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrDown.ButtonProperties.ShowFocusRect = false;
            this.clrDown.CellSize = new System.Drawing.Size(21, 21);
            this.clrDown.Color = System.Drawing.Color.White;
            this.clrDown.Location = new System.Drawing.Point(121, 49);
            this.clrDown.Name = "clrDown";
            this.clrDown.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrDown.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrDown.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrDown.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrDown.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrDown.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrDown.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrDown.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrDown.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrDown.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrDown.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrDown.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrDown.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrDown.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrDown.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrDown.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrDown.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrDown.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrDown.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrDown.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrDown.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrDown.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrDown.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrDown.Size = new System.Drawing.Size(74, 23);
            this.clrDown.TabIndex = 1;
            this.clrDown.UseVisualStyleBackColor = false;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(18, 146);
            this.label4.MaximumSize = new System.Drawing.Size(97, 16);
            this.label4.MinimumSize = new System.Drawing.Size(97, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(97, 16);
            this.label4.TabIndex = 13;
            this.label4.Text = "Предложение";
            // 
            // DownPriceLabel
            // 
            this.DownPriceLabel.BackColor = System.Drawing.Color.Transparent;
            this.DownPriceLabel.Location = new System.Drawing.Point(18, 50);
            this.DownPriceLabel.MaximumSize = new System.Drawing.Size(97, 16);
            this.DownPriceLabel.MinimumSize = new System.Drawing.Size(97, 16);
            this.DownPriceLabel.Name = "DownPriceLabel";
            this.DownPriceLabel.Size = new System.Drawing.Size(97, 16);
            this.DownPriceLabel.TabIndex = 9;
            this.DownPriceLabel.Text = "Снижение цены";
            // 
            // clrOwnBuy
            // 
            this.clrOwnBuy.ArrowClickOptions = false;
            this.clrOwnBuy.ArrowWidth = 14;
            this.clrOwnBuy.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrOwnBuy.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrOwnBuy.ButtonProperties.BorderOffset = 3;
            this.clrOwnBuy.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrOwnBuy.ButtonProperties.ShowFocusRect = false;
            this.clrOwnBuy.CellSize = new System.Drawing.Size(21, 21);
            this.clrOwnBuy.Color = System.Drawing.Color.White;
            this.clrOwnBuy.Location = new System.Drawing.Point(121, 169);
            this.clrOwnBuy.Name = "clrOwnBuy";
            this.clrOwnBuy.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrOwnBuy.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrOwnBuy.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrOwnBuy.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrOwnBuy.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrOwnBuy.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrOwnBuy.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrOwnBuy.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrOwnBuy.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrOwnBuy.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrOwnBuy.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrOwnBuy.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrOwnBuy.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrOwnBuy.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrOwnBuy.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrOwnBuy.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrOwnBuy.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrOwnBuy.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrOwnBuy.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrOwnBuy.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrOwnBuy.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrOwnBuy.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrOwnBuy.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrOwnBuy.Size = new System.Drawing.Size(74, 23);
            this.clrOwnBuy.TabIndex = 6;
            this.clrOwnBuy.UseVisualStyleBackColor = false;
            // 
            // clrHigh
            // 
            this.clrHigh.ArrowClickOptions = false;
            this.clrHigh.ArrowWidth = 14;
            this.clrHigh.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrHigh.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrHigh.ButtonProperties.BorderOffset = 3;
            this.clrHigh.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrHigh.ButtonProperties.ShowFocusRect = false;
            this.clrHigh.CellSize = new System.Drawing.Size(21, 21);
            this.clrHigh.Color = System.Drawing.Color.White;
            this.clrHigh.Location = new System.Drawing.Point(121, 73);
            this.clrHigh.Name = "clrHigh";
            this.clrHigh.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrHigh.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrHigh.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrHigh.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrHigh.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrHigh.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrHigh.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrHigh.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrHigh.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrHigh.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrHigh.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrHigh.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrHigh.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrHigh.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrHigh.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrHigh.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrHigh.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrHigh.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrHigh.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrHigh.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrHigh.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrHigh.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrHigh.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrHigh.Size = new System.Drawing.Size(74, 23);
            this.clrHigh.TabIndex = 2;
            this.clrHigh.UseVisualStyleBackColor = false;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(18, 170);
            this.label5.MaximumSize = new System.Drawing.Size(97, 16);
            this.label5.MinimumSize = new System.Drawing.Size(97, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(97, 16);
            this.label5.TabIndex = 14;
            this.label5.Text = "Свои покупки";
            // 
            // HighLabel
            // 
            this.HighLabel.BackColor = System.Drawing.Color.Transparent;
            this.HighLabel.Location = new System.Drawing.Point(18, 74);
            this.HighLabel.MaximumSize = new System.Drawing.Size(97, 16);
            this.HighLabel.MinimumSize = new System.Drawing.Size(97, 16);
            this.HighLabel.Name = "HighLabel";
            this.HighLabel.Size = new System.Drawing.Size(97, 16);
            this.HighLabel.TabIndex = 10;
            this.HighLabel.Text = "Максимум цены";
            // 
            // clrBid
            // 
            this.clrBid.ArrowClickOptions = false;
            this.clrBid.ArrowWidth = 14;
            this.clrBid.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrBid.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrBid.ButtonProperties.BorderOffset = 3;
            this.clrBid.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrBid.ButtonProperties.ShowFocusRect = false;
            this.clrBid.CellSize = new System.Drawing.Size(21, 21);
            this.clrBid.Color = System.Drawing.Color.White;
            this.clrBid.Location = new System.Drawing.Point(121, 121);
            this.clrBid.Name = "clrBid";
            this.clrBid.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrBid.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrBid.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrBid.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrBid.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrBid.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrBid.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrBid.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrBid.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrBid.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrBid.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrBid.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrBid.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrBid.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrBid.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrBid.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrBid.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrBid.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrBid.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrBid.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrBid.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrBid.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrBid.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrBid.Size = new System.Drawing.Size(74, 23);
            this.clrBid.TabIndex = 4;
            this.clrBid.UseVisualStyleBackColor = false;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(18, 124);
            this.label6.MaximumSize = new System.Drawing.Size(97, 16);
            this.label6.MinimumSize = new System.Drawing.Size(97, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 16);
            this.label6.TabIndex = 12;
            this.label6.Text = "Спрос";
            // 
            // clrUp
            // 
            this.clrUp.ArrowClickOptions = false;
            this.clrUp.ArrowWidth = 14;
            this.clrUp.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrUp.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrUp.ButtonProperties.BorderOffset = 3;
            this.clrUp.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrUp.ButtonProperties.ShowFocusRect = false;
            this.clrUp.CellSize = new System.Drawing.Size(21, 21);
            this.clrUp.Color = System.Drawing.Color.White;
            this.clrUp.Location = new System.Drawing.Point(121, 25);
            this.clrUp.Name = "clrUp";
            this.clrUp.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrUp.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrUp.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrUp.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrUp.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrUp.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrUp.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrUp.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrUp.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrUp.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrUp.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrUp.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrUp.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrUp.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrUp.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrUp.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrUp.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrUp.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrUp.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrUp.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrUp.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrUp.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrUp.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrUp.Size = new System.Drawing.Size(74, 23);
            this.clrUp.TabIndex = 0;
            this.clrUp.UseVisualStyleBackColor = false;
            // 
            // clrOwnSell
            // 
            this.clrOwnSell.ArrowClickOptions = false;
            this.clrOwnSell.ArrowWidth = 14;
            this.clrOwnSell.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrOwnSell.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrOwnSell.ButtonProperties.BorderOffset = 3;
            this.clrOwnSell.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrOwnSell.ButtonProperties.ShowFocusRect = false;
            this.clrOwnSell.CellSize = new System.Drawing.Size(21, 21);
            this.clrOwnSell.Color = System.Drawing.Color.White;
            this.clrOwnSell.Location = new System.Drawing.Point(121, 193);
            this.clrOwnSell.Name = "clrOwnSell";
            this.clrOwnSell.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrOwnSell.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrOwnSell.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrOwnSell.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrOwnSell.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrOwnSell.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrOwnSell.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrOwnSell.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrOwnSell.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrOwnSell.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrOwnSell.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrOwnSell.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrOwnSell.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrOwnSell.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrOwnSell.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrOwnSell.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrOwnSell.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrOwnSell.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrOwnSell.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrOwnSell.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrOwnSell.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrOwnSell.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrOwnSell.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrOwnSell.Size = new System.Drawing.Size(74, 23);
            this.clrOwnSell.TabIndex = 7;
            this.clrOwnSell.UseVisualStyleBackColor = false;
            // 
            // UpPriceLabel
            // 
            this.UpPriceLabel.BackColor = System.Drawing.Color.Transparent;
            this.UpPriceLabel.Location = new System.Drawing.Point(18, 28);
            this.UpPriceLabel.MaximumSize = new System.Drawing.Size(97, 16);
            this.UpPriceLabel.MinimumSize = new System.Drawing.Size(97, 16);
            this.UpPriceLabel.Name = "UpPriceLabel";
            this.UpPriceLabel.Size = new System.Drawing.Size(97, 16);
            this.UpPriceLabel.TabIndex = 8;
            this.UpPriceLabel.Text = "Увеличение цены";
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(18, 195);
            this.label7.MaximumSize = new System.Drawing.Size(97, 16);
            this.label7.MinimumSize = new System.Drawing.Size(97, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(97, 16);
            this.label7.TabIndex = 15;
            this.label7.Text = "Свои продажи";
            // 
            // clrLow
            // 
            this.clrLow.ArrowClickOptions = false;
            this.clrLow.ArrowWidth = 14;
            this.clrLow.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrLow.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrLow.ButtonProperties.BorderOffset = 3;
            this.clrLow.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrLow.ButtonProperties.ShowFocusRect = false;
            this.clrLow.CellSize = new System.Drawing.Size(21, 21);
            this.clrLow.Color = System.Drawing.Color.White;
            this.clrLow.Location = new System.Drawing.Point(121, 97);
            this.clrLow.Name = "clrLow";
            this.clrLow.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrLow.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrLow.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrLow.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrLow.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrLow.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrLow.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrLow.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrLow.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrLow.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrLow.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrLow.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrLow.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrLow.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrLow.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrLow.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrLow.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrLow.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrLow.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.clrLow.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.clrLow.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrLow.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.clrLow.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrLow.Size = new System.Drawing.Size(74, 23);
            this.clrLow.TabIndex = 3;
            this.clrLow.UseVisualStyleBackColor = false;
            // 
            // LowLabel
            // 
            this.LowLabel.BackColor = System.Drawing.Color.Transparent;
            this.LowLabel.Location = new System.Drawing.Point(18, 99);
            this.LowLabel.MaximumSize = new System.Drawing.Size(97, 16);
            this.LowLabel.MinimumSize = new System.Drawing.Size(97, 16);
            this.LowLabel.Name = "LowLabel";
            this.LowLabel.Size = new System.Drawing.Size(97, 16);
            this.LowLabel.TabIndex = 11;
            this.LowLabel.Text = "Минимум цены";
            // 
            // nGrouper4
            // 
            this.nGrouper4.Controls.Add(this.clrPartial);
            this.nGrouper4.Controls.Add(this.label8);
            this.nGrouper4.Controls.Add(this.clrFilled);
            this.nGrouper4.Controls.Add(this.label9);
            this.nGrouper4.Controls.Add(this.clrPending);
            this.nGrouper4.Controls.Add(this.label17);
            this.nGrouper4.Controls.Add(this.clrActive);
            this.nGrouper4.Controls.Add(this.label10);
            this.nGrouper4.Controls.Add(this.clrRejected);
            this.nGrouper4.Controls.Add(this.label12);
            this.nGrouper4.Controls.Add(this.clrCanceled);
            this.nGrouper4.Controls.Add(this.label11);
            this.nGrouper4.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper4.FooterItem.Text = "";
            this.nGrouper4.HeaderItem.Text = "Заявки";
            this.nGrouper4.Location = new System.Drawing.Point(221, 3);
            this.nGrouper4.Name = "nGrouper4";
            this.nGrouper4.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.nGrouper4.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.nGrouper4.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper4.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.nGrouper4.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.nGrouper4.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.nGrouper4.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.nGrouper4.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.nGrouper4.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper4.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper4.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.nGrouper4.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.nGrouper4.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.nGrouper4.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper4.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            this.nGrouper4.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper4.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            this.nGrouper4.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            this.nGrouper4.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
            this.nGrouper4.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            this.nGrouper4.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.nGrouper4.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            this.nGrouper4.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.nGrouper4.Size = new System.Drawing.Size(215, 178);
            this.nGrouper4.TabIndex = 1;
            this.nGrouper4.TabStop = false;
            this.nGrouper4.Text = "Color Settings";
            // 
            // clrPartial
            // 
            this.clrPartial.ArrowClickOptions = false;
            this.clrPartial.ArrowWidth = 14;
            this.clrPartial.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrPartial.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrPartial.ButtonProperties.BorderOffset = 3;
            this.clrPartial.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.clrPartial.ButtonProperties.ShowFocusRect = false;
            this.clrPartial.CellSize = new System.Drawing.Size(21, 21);
            this.clrPartial.Color = System.Drawing.Color.White;
            this.clrPartial.Location = new System.Drawing.Point(120, 73);
            this.clrPartial.Name = "clrPartial";
            this.clrPartial.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            this.clrPartial.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            this.clrPartial.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrPartial.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            this.clrPartial.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            this.clrPartial.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            this.clrPartial.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            this.clrPartial.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            this.clrPartial.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            this.clrPartial.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrPartial.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            this.clrPartial.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            this.clrPartial.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            this.clrPartial.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.clrPartial.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
        }
    }
}

#pragma warning restore 1591
