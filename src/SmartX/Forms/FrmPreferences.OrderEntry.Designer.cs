using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

namespace SmartX.Forms
{
    public partial class FrmPreferences : frmDialog
    {
        /// <summary>
        /// Lays out order-window and risk tab controls; price deviation defaults to 5%, minimum 1.
        /// </summary>
        private void InitializeComponentPart8()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPreferences));
            nGrouper14.Controls.Add(rbnTrPanelLooser);
            nGrouper14.FooterItem.ContentAlign = ContentAlignment.MiddleRight;
            nGrouper14.FooterItem.Text = "Footer";
            nGrouper14.FooterItem.Visible = false;
            nGrouper14.HeaderItem.Text = "Вид окна ввода заявки";
            nGrouper14.Location = new Point(3, 3);
            nGrouper14.Name = "nGrouper14";
            nGrouper14.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            nGrouper14.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            nGrouper14.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper14.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper14.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper14.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            nGrouper14.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper14.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            nGrouper14.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper14.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper14.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            nGrouper14.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            nGrouper14.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            nGrouper14.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper14.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper14.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper14.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper14.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper14.Palette.Scheme = ColorScheme.VistaAero;
            nGrouper14.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            nGrouper14.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper14.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            nGrouper14.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper14.Size = new Size(321, 204);
            nGrouper14.TabIndex = 0;
            nGrouper14.TabStop = false;
            nGrouper14.Text = "Вид окна ввода заявки";
            pictureBox2.BorderStyle = BorderStyle.FixedSingle;
            pictureBox2.Image =
                ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            pictureBox2.Location = new Point(187, 26);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(106, 62);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 24;
            pictureBox2.TabStop = false;
            pictureBox3.BorderStyle = BorderStyle.FixedSingle;
            pictureBox3.Image =
                ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            pictureBox3.Location = new Point(187, 94);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new Size(106, 73);
            pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox3.TabIndex = 23;
            pictureBox3.TabStop = false;
            nComboBoxCursorPosition.BackColor = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            nComboBoxCursorPosition.ForeColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nComboBoxCursorPosition.Items.AddRange(new object[] {
                new NListBoxItem("Поле \"Цена\"", -1, false, 0, new Size(0, 0)),
                new NListBoxItem("Поле \"Кол-во\"", -1, false, 0, new Size(0, 0))});
            nComboBoxCursorPosition.ListProperties.CheckBoxDataMember = "";
            nComboBoxCursorPosition.ListProperties.DataSource = null;
            nComboBoxCursorPosition.ListProperties.DisplayMember = "";
            nComboBoxCursorPosition.Location = new Point(208, 172);
            nComboBoxCursorPosition.Name = "nComboBoxCursorPosition";
            nComboBoxCursorPosition.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            nComboBoxCursorPosition.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            nComboBoxCursorPosition.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            nComboBoxCursorPosition.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            nComboBoxCursorPosition.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            nComboBoxCursorPosition.Palette.Control = Color.FromArgb(((int)(((byte)(230)))),
                ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            nComboBoxCursorPosition.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))),
                ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            nComboBoxCursorPosition.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))),
                ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            nComboBoxCursorPosition.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            nComboBoxCursorPosition.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nComboBoxCursorPosition.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            nComboBoxCursorPosition.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            nComboBoxCursorPosition.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            nComboBoxCursorPosition.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nComboBoxCursorPosition.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nComboBoxCursorPosition.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nComboBoxCursorPosition.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            nComboBoxCursorPosition.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))),
                ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            nComboBoxCursorPosition.Palette.Scheme = ColorScheme.VistaAero;
            nComboBoxCursorPosition.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))),
                ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            nComboBoxCursorPosition.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))),
                ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            nComboBoxCursorPosition.Palette.Window = Color.FromArgb(((int)(((byte)(245)))),
                ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            nComboBoxCursorPosition.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))),
                ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            nComboBoxCursorPosition.Size = new Size(103, 22);
            nComboBoxCursorPosition.TabIndex = 21;
            nComboBoxCursorPosition.Text = "nComboBox1";
            label104.BackColor = Color.Transparent;
            label104.Location = new Point(4, 176);
            label104.Margin = new Padding(3, 0, 3, 6);
            label104.Name = "label104";
            label104.Size = new Size(202, 18);
            label104.TabIndex = 22;
            label104.Text = "Положение курсора при открытии окна";
            label104.TextAlign = ContentAlignment.TopRight;
            rbnTrPanelEasy.AutoSize = true;
            rbnTrPanelEasy.BackColor = Color.Transparent;
            rbnTrPanelEasy.ButtonProperties.BorderOffset = 2;
            rbnTrPanelEasy.ButtonProperties.ImageSize = new Size(16, 16);
            rbnTrPanelEasy.ButtonProperties.ShowFocusRect = true;
            rbnTrPanelEasy.Location = new Point(167, 120);
            rbnTrPanelEasy.Name = "rbnTrPanelEasy";
            rbnTrPanelEasy.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            rbnTrPanelEasy.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            rbnTrPanelEasy.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelEasy.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnTrPanelEasy.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnTrPanelEasy.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            rbnTrPanelEasy.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnTrPanelEasy.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            rbnTrPanelEasy.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelEasy.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelEasy.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            rbnTrPanelEasy.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            rbnTrPanelEasy.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            rbnTrPanelEasy.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelEasy.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelEasy.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelEasy.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnTrPanelEasy.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnTrPanelEasy.Palette.Scheme = ColorScheme.VistaAero;
            rbnTrPanelEasy.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            rbnTrPanelEasy.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnTrPanelEasy.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            rbnTrPanelEasy.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelEasy.Size = new Size(14, 13);
            rbnTrPanelEasy.TabIndex = 2;
            rbnTrPanelEasy.TransparentBackground = true;
            rbnTrPanelEasy.UseVisualStyleBackColor = false;
            nGrouper17.Controls.Add(pictureBox1);
            nGrouper17.FooterItem.ContentAlign = ContentAlignment.MiddleRight;
            nGrouper17.FooterItem.Text = "Footer";
            nGrouper17.FooterItem.Visible = false;
            nGrouper17.HeaderItem.Text = "Настройки тейк-профит";
            nGrouper17.HeaderItem.Visible = false;
            nGrouper17.Location = new Point(41, 30);
            nGrouper17.Name = "nGrouper17";
            nGrouper17.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            nGrouper17.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            nGrouper17.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper17.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper17.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper17.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            nGrouper17.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper17.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            nGrouper17.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper17.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper17.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            nGrouper17.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            nGrouper17.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            nGrouper17.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper17.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper17.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper17.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper17.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper17.Palette.Scheme = ColorScheme.VistaAero;
            nGrouper17.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            nGrouper17.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper17.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            nGrouper17.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper17.Size = new Size(104, 136);
            nGrouper17.TabIndex = 0;
            nGrouper17.Text = "nGrouper14";
            pictureBox1.Image =
                ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            pictureBox1.Location = new Point(1, 1);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(97, 129);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            rbnTrPanelProfi.AutoSize = true;
            rbnTrPanelProfi.BackColor = Color.Transparent;
            rbnTrPanelProfi.ButtonProperties.BorderOffset = 2;
            rbnTrPanelProfi.ButtonProperties.ImageSize = new Size(16, 16);
            rbnTrPanelProfi.ButtonProperties.ShowFocusRect = true;
            rbnTrPanelProfi.Location = new Point(167, 49);
            rbnTrPanelProfi.Name = "rbnTrPanelProfi";
            rbnTrPanelProfi.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            rbnTrPanelProfi.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            rbnTrPanelProfi.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelProfi.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnTrPanelProfi.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnTrPanelProfi.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            rbnTrPanelProfi.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnTrPanelProfi.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            rbnTrPanelProfi.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelProfi.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelProfi.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            rbnTrPanelProfi.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            rbnTrPanelProfi.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            rbnTrPanelProfi.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelProfi.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelProfi.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelProfi.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnTrPanelProfi.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnTrPanelProfi.Palette.Scheme = ColorScheme.VistaAero;
            rbnTrPanelProfi.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            rbnTrPanelProfi.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnTrPanelProfi.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            rbnTrPanelProfi.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelProfi.Size = new Size(14, 13);
            rbnTrPanelProfi.TabIndex = 1;
            rbnTrPanelProfi.TransparentBackground = true;
            rbnTrPanelProfi.UseVisualStyleBackColor = false;
            rbnTrPanelLooser.AutoSize = true;
            rbnTrPanelLooser.BackColor = Color.Transparent;
            rbnTrPanelLooser.ButtonProperties.BorderOffset = 2;
            rbnTrPanelLooser.ButtonProperties.ImageSize = new Size(16, 16);
            rbnTrPanelLooser.ButtonProperties.ShowFocusRect = true;
            rbnTrPanelLooser.Checked = true;
            rbnTrPanelLooser.Location = new Point(21, 97);
            rbnTrPanelLooser.Name = "rbnTrPanelLooser";
            rbnTrPanelLooser.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            rbnTrPanelLooser.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            rbnTrPanelLooser.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelLooser.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnTrPanelLooser.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnTrPanelLooser.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            rbnTrPanelLooser.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnTrPanelLooser.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            rbnTrPanelLooser.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelLooser.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelLooser.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            rbnTrPanelLooser.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            rbnTrPanelLooser.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            rbnTrPanelLooser.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelLooser.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnTrPanelLooser.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelLooser.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnTrPanelLooser.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnTrPanelLooser.Palette.Scheme = ColorScheme.VistaAero;
            rbnTrPanelLooser.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            rbnTrPanelLooser.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnTrPanelLooser.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            rbnTrPanelLooser.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnTrPanelLooser.Size = new Size(14, 13);
            rbnTrPanelLooser.TabIndex = 0;
            rbnTrPanelLooser.TabStop = true;
            rbnTrPanelLooser.TransparentBackground = true;
            rbnTrPanelLooser.UseVisualStyleBackColor = false;
            m_TabRisks.Controls.Add(nGrouper27);
            m_TabRisks.Controls.Add(nGrouper8);
            m_TabRisks.Controls.Add(btnRemoveRisk);
            m_TabRisks.Controls.Add(nGrouper13);
            m_TabRisks.Controls.Add(nGrouper7);
            m_TabRisks.Controls.Add(btnAddRisk);
            m_TabRisks.Dock = DockStyle.Fill;
            m_TabRisks.Location = new Point(4, 29);
            m_TabRisks.Name = "m_TabRisks";
            m_TabRisks.Size = new Size(680, 298);
            m_TabRisks.TabIndex = 4;
            m_TabRisks.Text = "Риски";
            m_TabRisks.Visible = false;
            nGrouper27.Controls.Add(label82);
            nGrouper27.Controls.Add(npdPriceVariationLimitPers);
            nGrouper27.Controls.Add(cbCheckPriceValidation);
            nGrouper27.FooterItem.ContentAlign = ContentAlignment.MiddleRight;
            nGrouper27.FooterItem.Text = "Footer";
            nGrouper27.FooterItem.Visible = false;
            nGrouper27.HeaderItem.Text = "Ограничение на отклонение цены заявки";
            nGrouper27.Location = new Point(359, 247);
            nGrouper27.Name = "nGrouper27";
            nGrouper27.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            nGrouper27.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            nGrouper27.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper27.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper27.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper27.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            nGrouper27.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper27.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            nGrouper27.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper27.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper27.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            nGrouper27.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            nGrouper27.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            nGrouper27.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper27.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper27.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper27.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper27.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper27.Palette.Scheme = ColorScheme.VistaAero;
            nGrouper27.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            nGrouper27.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper27.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            nGrouper27.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper27.Size = new Size(316, 55);
            nGrouper27.TabIndex = 5;
            nGrouper27.Text = "nGrouper7";
            label82.AutoSize = true;
            label82.BackColor = Color.Transparent;
            label82.Location = new Point(292, 30);
            label82.Margin = new Padding(3, 0, 3, 6);
            label82.Name = "label82";
            label82.Size = new Size(16, 13);
            label82.TabIndex = 8;
            label82.Text = "%";
            npdPriceVariationLimitPers.BackColor = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            npdPriceVariationLimitPers.Border.BaseColor =
                Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            npdPriceVariationLimitPers.ForeColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            npdPriceVariationLimitPers.Location = new Point(249, 25);
            npdPriceVariationLimitPers.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            npdPriceVariationLimitPers.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            npdPriceVariationLimitPers.Name = "npdPriceVariationLimitPers";
            npdPriceVariationLimitPers.Palette.Border =
                Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            npdPriceVariationLimitPers.Palette.Caption =
                Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            npdPriceVariationLimitPers.Palette.CaptionText =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            npdPriceVariationLimitPers.Palette.CheckedDark =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            npdPriceVariationLimitPers.Palette.CheckedLight =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            npdPriceVariationLimitPers.Palette.Control =
                Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            npdPriceVariationLimitPers.Palette.ControlBorder =
                Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            npdPriceVariationLimitPers.Palette.ControlDark =
                Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            npdPriceVariationLimitPers.Palette.ControlLight =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            npdPriceVariationLimitPers.Palette.ControlText =
                Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            npdPriceVariationLimitPers.Palette.Highlight =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            npdPriceVariationLimitPers.Palette.HighlightDark =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            npdPriceVariationLimitPers.Palette.HighlightLight =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            npdPriceVariationLimitPers.Palette.HighlightText =
                Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            npdPriceVariationLimitPers.Palette.Menu =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            npdPriceVariationLimitPers.Palette.MenuText =
                Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            npdPriceVariationLimitPers.Palette.PressedDark =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            npdPriceVariationLimitPers.Palette.PressedLight =
                Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            npdPriceVariationLimitPers.Palette.Scheme = ColorScheme.VistaAero;
            npdPriceVariationLimitPers.Palette.SecondaryBorder =
                Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            npdPriceVariationLimitPers.Palette.SelectedBorder =
                Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            npdPriceVariationLimitPers.Palette.Window =
                Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            npdPriceVariationLimitPers.Palette.WindowText =
                Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            npdPriceVariationLimitPers.Size = new Size(40, 22);
            npdPriceVariationLimitPers.TabIndex = 7;
            npdPriceVariationLimitPers.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            cbCheckPriceValidation.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            cbCheckPriceValidation.AutoSize = true;
            cbCheckPriceValidation.BackColor = Color.Transparent;
            cbCheckPriceValidation.ButtonProperties.BorderOffset = 2;
            cbCheckPriceValidation.ButtonProperties.ImageSize = new Size(16, 16);
            cbCheckPriceValidation.ButtonProperties.ShowFocusRect = true;
            cbCheckPriceValidation.Location = new Point(4, 27);
            cbCheckPriceValidation.Margin = new Padding(3, 3, 0, 3);
            cbCheckPriceValidation.Name = "cbCheckPriceValidation";
            cbCheckPriceValidation.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            cbCheckPriceValidation.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            cbCheckPriceValidation.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            cbCheckPriceValidation.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            cbCheckPriceValidation.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            cbCheckPriceValidation.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            cbCheckPriceValidation.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            cbCheckPriceValidation.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            cbCheckPriceValidation.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            cbCheckPriceValidation.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            cbCheckPriceValidation.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            cbCheckPriceValidation.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            cbCheckPriceValidation.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            cbCheckPriceValidation.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            cbCheckPriceValidation.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            cbCheckPriceValidation.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            cbCheckPriceValidation.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            cbCheckPriceValidation.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            cbCheckPriceValidation.Palette.Scheme = ColorScheme.VistaAero;
            cbCheckPriceValidation.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))),
                ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            cbCheckPriceValidation.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            cbCheckPriceValidation.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            cbCheckPriceValidation.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            cbCheckPriceValidation.Size = new Size(251, 17);
            cbCheckPriceValidation.TabIndex = 6;
            cbCheckPriceValidation.Text = "Проверять отклонение цены плюс/минус:";
            cbCheckPriceValidation.TransparentBackground = true;
            cbCheckPriceValidation.UseVisualStyleBackColor = false;
            nGrouper8.Controls.Add(cbCheckPointsPnL);
            nGrouper8.Controls.Add(rbnPosResultBidAsk);
            nGrouper8.Controls.Add(rbnPosResultLast);
            nGrouper8.FooterItem.ContentAlign = ContentAlignment.MiddleRight;
            nGrouper8.FooterItem.Text = "Footer";
            nGrouper8.FooterItem.Visible = false;
            nGrouper8.HeaderItem.Text = "Расчет результата по позициям";
            nGrouper8.Location = new Point(361, 176);
            nGrouper8.Name = "nGrouper8";
            nGrouper8.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            nGrouper8.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            nGrouper8.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper8.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper8.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper8.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            nGrouper8.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper8.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            nGrouper8.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper8.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper8.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            nGrouper8.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            nGrouper8.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            nGrouper8.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper8.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper8.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper8.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper8.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper8.Palette.Scheme = ColorScheme.VistaAero;
            nGrouper8.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            nGrouper8.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper8.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            nGrouper8.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper8.Size = new Size(316, 73);
            nGrouper8.TabIndex = 4;
            nGrouper8.Text = "nGrouper7";
            cbCheckPointsPnL.Anchor = ((AnchorStyles)(AnchorStyles.None));
            cbCheckPointsPnL.BackColor = Color.Transparent;
            cbCheckPointsPnL.ButtonProperties.BorderOffset = 2;
            cbCheckPointsPnL.ButtonProperties.ImageSize = new Size(16, 16);
            cbCheckPointsPnL.ButtonProperties.ShowFocusRect = true;
            cbCheckPointsPnL.Location = new Point(6, 47);
            cbCheckPointsPnL.Name = "cbCheckPointsPnL";
            cbCheckPointsPnL.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            cbCheckPointsPnL.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            cbCheckPointsPnL.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            cbCheckPointsPnL.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            cbCheckPointsPnL.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            cbCheckPointsPnL.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            cbCheckPointsPnL.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            cbCheckPointsPnL.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            cbCheckPointsPnL.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            cbCheckPointsPnL.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            cbCheckPointsPnL.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            cbCheckPointsPnL.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            cbCheckPointsPnL.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            cbCheckPointsPnL.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            cbCheckPointsPnL.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            cbCheckPointsPnL.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            cbCheckPointsPnL.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            cbCheckPointsPnL.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            cbCheckPointsPnL.Palette.Scheme = ColorScheme.VistaAero;
            cbCheckPointsPnL.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            cbCheckPointsPnL.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            cbCheckPointsPnL.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            cbCheckPointsPnL.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            cbCheckPointsPnL.Size = new Size(299, 17);
            cbCheckPointsPnL.TabIndex = 7;
            cbCheckPointsPnL.Text = "Показывать 'PnL' по позициям в единицах шага цены";
            cbCheckPointsPnL.TransparentBackground = true;
            cbCheckPointsPnL.UseVisualStyleBackColor = false;
            rbnPosResultBidAsk.BackColor = Color.Transparent;
            rbnPosResultBidAsk.ButtonProperties.BorderOffset = 2;
            rbnPosResultBidAsk.ButtonProperties.ImageSize = new Size(16, 16);
            rbnPosResultBidAsk.ButtonProperties.ShowFocusRect = true;
            rbnPosResultBidAsk.Location = new Point(158, 28);
            rbnPosResultBidAsk.Name = "rbnPosResultBidAsk";
            rbnPosResultBidAsk.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            rbnPosResultBidAsk.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            rbnPosResultBidAsk.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnPosResultBidAsk.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnPosResultBidAsk.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnPosResultBidAsk.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            rbnPosResultBidAsk.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnPosResultBidAsk.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            rbnPosResultBidAsk.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnPosResultBidAsk.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnPosResultBidAsk.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            rbnPosResultBidAsk.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            rbnPosResultBidAsk.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            rbnPosResultBidAsk.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnPosResultBidAsk.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnPosResultBidAsk.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnPosResultBidAsk.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnPosResultBidAsk.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnPosResultBidAsk.Palette.Scheme = ColorScheme.VistaAero;
            rbnPosResultBidAsk.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            rbnPosResultBidAsk.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnPosResultBidAsk.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            rbnPosResultBidAsk.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnPosResultBidAsk.Size = new Size(149, 18);
            rbnPosResultBidAsk.TabIndex = 1;
            rbnPosResultBidAsk.Text = "По лучшему биду/аску";
            rbnPosResultBidAsk.TransparentBackground = true;
            rbnPosResultBidAsk.UseVisualStyleBackColor = false;
            rbnPosResultLast.BackColor = Color.Transparent;
            rbnPosResultLast.ButtonProperties.BorderOffset = 2;
            rbnPosResultLast.ButtonProperties.ImageSize = new Size(16, 16);
            rbnPosResultLast.ButtonProperties.ShowFocusRect = true;
            rbnPosResultLast.Checked = true;
            rbnPosResultLast.Location = new Point(6, 28);
            rbnPosResultLast.Name = "rbnPosResultLast";
            rbnPosResultLast.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            rbnPosResultLast.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            rbnPosResultLast.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnPosResultLast.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnPosResultLast.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnPosResultLast.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            rbnPosResultLast.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnPosResultLast.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            rbnPosResultLast.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnPosResultLast.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnPosResultLast.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            rbnPosResultLast.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            rbnPosResultLast.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            rbnPosResultLast.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnPosResultLast.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            rbnPosResultLast.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnPosResultLast.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            rbnPosResultLast.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            rbnPosResultLast.Palette.Scheme = ColorScheme.VistaAero;
            rbnPosResultLast.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            rbnPosResultLast.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            rbnPosResultLast.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            rbnPosResultLast.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            rbnPosResultLast.Size = new Size(146, 18);
            rbnPosResultLast.TabIndex = 0;
            rbnPosResultLast.TabStop = true;
            rbnPosResultLast.Text = "По цене посл. сделки";
            rbnPosResultLast.TransparentBackground = true;
            rbnPosResultLast.UseVisualStyleBackColor = false;
            btnRemoveRisk.Border.BaseColor = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            btnRemoveRisk.ButtonProperties.BorderOffset = 3;
            btnRemoveRisk.ButtonProperties.ImageSize = new Size(16, 16);
            btnRemoveRisk.ButtonProperties.ShowFocusRect = true;
            btnRemoveRisk.Location = new Point(519, 152);
            btnRemoveRisk.Name = "btnRemoveRisk";
            btnRemoveRisk.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            btnRemoveRisk.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            btnRemoveRisk.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            btnRemoveRisk.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            btnRemoveRisk.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            btnRemoveRisk.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            btnRemoveRisk.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            btnRemoveRisk.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            btnRemoveRisk.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            btnRemoveRisk.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            btnRemoveRisk.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            btnRemoveRisk.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            btnRemoveRisk.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            btnRemoveRisk.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            btnRemoveRisk.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            btnRemoveRisk.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            btnRemoveRisk.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            btnRemoveRisk.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            btnRemoveRisk.Palette.Scheme = ColorScheme.VistaAero;
            btnRemoveRisk.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
            btnRemoveRisk.Palette.SelectedBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            btnRemoveRisk.Palette.Window = Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))),
                ((int)(((byte)(245)))));
            btnRemoveRisk.Palette.WindowText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            btnRemoveRisk.Size = new Size(152, 20);
            btnRemoveRisk.TabIndex = 3;
            btnRemoveRisk.Text = "Удалить тикер";
            btnRemoveRisk.UseVisualStyleBackColor = false;
            btnRemoveRisk.Click += btnRemoveRisk_Click;
            nGrouper13.Controls.Add(dtgPLoss);
            nGrouper13.FooterItem.ContentAlign = ContentAlignment.MiddleRight;
            nGrouper13.FooterItem.Text = "Footer";
            nGrouper13.FooterItem.Visible = false;
            nGrouper13.HeaderItem.Text = "По портфелям";
            nGrouper13.Location = new Point(3, 154);
            nGrouper13.Name = "nGrouper13";
            nGrouper13.Palette.Border = Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))),
                ((int)(((byte)(150)))));
            nGrouper13.Palette.Caption = Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))),
                ((int)(((byte)(86)))));
            nGrouper13.Palette.CaptionText = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper13.Palette.CheckedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper13.Palette.CheckedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper13.Palette.Control = Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))),
                ((int)(((byte)(230)))));
            nGrouper13.Palette.ControlBorder = Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))),
                ((int)(((byte)(180)))));
            nGrouper13.Palette.ControlDark = Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))),
                ((int)(((byte)(225)))));
            nGrouper13.Palette.ControlLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper13.Palette.ControlText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper13.Palette.Highlight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))),
                ((int)(((byte)(0)))));
            nGrouper13.Palette.HighlightDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))),
                ((int)(((byte)(46)))));
            nGrouper13.Palette.HighlightLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))),
                ((int)(((byte)(201)))));
            nGrouper13.Palette.HighlightText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper13.Palette.Menu = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            nGrouper13.Palette.MenuText = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))),
                ((int)(((byte)(0)))));
            nGrouper13.Palette.PressedDark = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))),
                ((int)(((byte)(69)))));
            nGrouper13.Palette.PressedLight = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))),
                ((int)(((byte)(198)))));
            nGrouper13.Palette.Scheme = ColorScheme.VistaAero;
            nGrouper13.Palette.SecondaryBorder = Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))),
                ((int)(((byte)(250)))));
        }
    }
}
