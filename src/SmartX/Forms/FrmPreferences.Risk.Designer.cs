namespace SmartX.Forms
{
    public partial class FrmPreferences
    {
        #region Windows Form Designer generated code

        private void InitializeComponentPart9()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPreferences));
            this.nGrouper13.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper13.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nGrouper13.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper13.Size = new System.Drawing.Size(352, 148);
            this.nGrouper13.TabIndex = 1;
            this.nGrouper13.Text = "nGrouper7";
            // 
            // dtgPLoss
            // 
            this.dtgPLoss.AllowUserToAddRows = false;
            this.dtgPLoss.AllowUserToDeleteRows = false;
            this.dtgPLoss.AllowUserToResizeRows = false;
            this.dtgPLoss.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgPLoss.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.dtgPLoss.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtgPLoss.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgPLoss.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtgPLoss.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dtgPLoss.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.dtgPLoss.Location = new System.Drawing.Point(1, 22);
            this.dtgPLoss.Margin = new System.Windows.Forms.Padding(7);
            this.dtgPLoss.MultiSelect = false;
            this.dtgPLoss.Name = "dtgPLoss";
            this.dtgPLoss.Palette = (Nevron.UI.WinForm.Controls.NPalette)(resources.GetObject("dtgPLoss.Palette"));
            this.dtgPLoss.RowHeadersVisible = false;
            this.dtgPLoss.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgPLoss.Size = new System.Drawing.Size(345, 120);
            this.dtgPLoss.TabIndex = 0;
            this.dtgPLoss.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.nDataGrid_CellBeginEdit);
            this.dtgPLoss.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.nDataGrid_CellEndEdit);
            this.dtgPLoss.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtgPLoss_CellFormatting);
            this.dtgPLoss.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(nDataGridView1_DataError);

            // nGrouper7
            // 
            this.nGrouper7.Controls.Add(this.dtgRiskSettings);
            this.nGrouper7.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper7.FooterItem.Text = "Footer";
            this.nGrouper7.FooterItem.Visible = false;
            this.nGrouper7.HeaderItem.Text = "По инструментам";
            this.nGrouper7.Location = new System.Drawing.Point(3, 3);
            this.nGrouper7.Name = "nGrouper7";
            this.nGrouper7.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.nGrouper7.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.nGrouper7.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper7.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper7.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper7.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.nGrouper7.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper7.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.nGrouper7.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper7.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper7.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.nGrouper7.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.nGrouper7.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.nGrouper7.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper7.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper7.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper7.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper7.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper7.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Perception;
            this.nGrouper7.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.nGrouper7.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper7.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nGrouper7.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper7.Size = new System.Drawing.Size(674, 145);
            this.nGrouper7.TabIndex = 0;
            this.nGrouper7.Text = "nGrouper7";
            // 
            // dtgRiskSettings
            // 
            this.dtgRiskSettings.AllowDrop = true;
            this.dtgRiskSettings.AllowUserToAddRows = false;
            this.dtgRiskSettings.AllowUserToDeleteRows = false;
            this.dtgRiskSettings.AllowUserToResizeRows = false;
            this.dtgRiskSettings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgRiskSettings.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.dtgRiskSettings.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dtgRiskSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgRiskSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtgRiskSettings.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dtgRiskSettings.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.dtgRiskSettings.Location = new System.Drawing.Point(1, 22);
            this.dtgRiskSettings.Margin = new System.Windows.Forms.Padding(7);
            this.dtgRiskSettings.MultiSelect = false;
            this.dtgRiskSettings.Name = "dtgRiskSettings";
            this.dtgRiskSettings.Palette = (Nevron.UI.WinForm.Controls.NPalette)(resources.GetObject("dtgRiskSettings.Palette"));
            this.dtgRiskSettings.RowHeadersVisible = false;
            this.dtgRiskSettings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgRiskSettings.Size = new System.Drawing.Size(667, 117);
            this.dtgRiskSettings.TabIndex = 0;
            this.dtgRiskSettings.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.nDataGrid_CellBeginEdit);
            this.dtgRiskSettings.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.nDataGrid_CellEndEdit);
            this.dtgRiskSettings.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtgRiskSettings_CellFormatting);
            this.dtgRiskSettings.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dtgRiskSettings_CellPainting);
            this.dtgRiskSettings.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(nDataGridView1_DataError);
            this.dtgRiskSettings.DragDrop += new System.Windows.Forms.DragEventHandler(this.dtgRiskSettings_DragDrop);
            this.dtgRiskSettings.DragEnter += new System.Windows.Forms.DragEventHandler(this.dtgRiskSettings_DragEnter);
            this.dtgRiskSettings.DragOver += new System.Windows.Forms.DragEventHandler(this.dtgRiskSettings_DragOver);
            this.dtgRiskSettings.DragLeave += new System.EventHandler(this.dtgRiskSettings_DragLeave);
            this.dtgRiskSettings.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dtgRiskSettings_MouseMove);
            // 
            // btnAddRisk
            // 
            this.btnAddRisk.Border.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.btnAddRisk.ButtonProperties.BorderOffset = 3;
            this.btnAddRisk.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.btnAddRisk.ButtonProperties.ShowFocusRect = true;
            this.btnAddRisk.Location = new System.Drawing.Point(361, 152);
            this.btnAddRisk.Name = "btnAddRisk";
            this.btnAddRisk.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.btnAddRisk.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.btnAddRisk.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnAddRisk.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.btnAddRisk.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.btnAddRisk.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.btnAddRisk.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.btnAddRisk.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.btnAddRisk.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnAddRisk.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnAddRisk.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.btnAddRisk.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.btnAddRisk.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.btnAddRisk.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnAddRisk.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnAddRisk.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnAddRisk.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.btnAddRisk.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.btnAddRisk.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Perception;
            this.btnAddRisk.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.btnAddRisk.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.btnAddRisk.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.btnAddRisk.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnAddRisk.Size = new System.Drawing.Size(152, 20);
            this.btnAddRisk.TabIndex = 2;
            this.btnAddRisk.Text = "Добавить тикер";
            this.btnAddRisk.UseVisualStyleBackColor = false;
            this.btnAddRisk.Click += new System.EventHandler(this.btnAddRisk_Click);
            
            // m_TabPrikaz
            // 
            this.m_TabPrikaz.Controls.Add(this.nGrouper3);
            this.m_TabPrikaz.Controls.Add(this.nGrouper2);
            this.m_TabPrikaz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabPrikaz.Location = new System.Drawing.Point(4, 29);
            this.m_TabPrikaz.Name = "m_TabPrikaz";
            this.m_TabPrikaz.Size = new System.Drawing.Size(680, 298);
            this.m_TabPrikaz.TabIndex = 5;
            this.m_TabPrikaz.Text = "Стоп/Маркет";
            this.m_TabPrikaz.Visible = false;
            // 
            // nGrouper3
            // 
            this.nGrouper3.Controls.Add(this.label90);
            this.nGrouper3.Controls.Add(this.cbxSlip4Stop);
            this.nGrouper3.Controls.Add(this.label43);
            this.nGrouper3.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper3.FooterItem.Text = "Footer";
            this.nGrouper3.FooterItem.Visible = false;
            this.nGrouper3.HeaderItem.Text = "Приказы STOP";
            this.nGrouper3.Location = new System.Drawing.Point(3, 142);
            this.nGrouper3.Name = "nGrouper3";
            this.nGrouper3.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.nGrouper3.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.nGrouper3.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper3.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper3.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper3.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.nGrouper3.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper3.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.nGrouper3.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper3.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper3.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.nGrouper3.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.nGrouper3.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.nGrouper3.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper3.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper3.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper3.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper3.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper3.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Perception;
            this.nGrouper3.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.nGrouper3.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper3.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nGrouper3.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper3.Size = new System.Drawing.Size(674, 133);
            this.nGrouper3.TabIndex = 1;
            this.nGrouper3.TabStop = false;
            this.nGrouper3.Text = "nGrouper2";
            // 
            // label90
            // 
            this.label90.Location = new System.Drawing.Point(30, 89);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(621, 33);
            this.label90.TabIndex = 2;
            this.label90.Text = "В случае использования проскальзывания для приказов STOP на продажу программа выставит на рынок" +
" заявку по цене STOP минус проскальзывание";
            // 
            // cbxSlip4Stop
            // 
            this.cbxSlip4Stop.AutoSize = true;
            this.cbxSlip4Stop.BackColor = System.Drawing.Color.Transparent;
            this.cbxSlip4Stop.ButtonProperties.BorderOffset = 2;
            this.cbxSlip4Stop.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.cbxSlip4Stop.ButtonProperties.ShowFocusRect = true;
            this.cbxSlip4Stop.Location = new System.Drawing.Point(9, 29);
            this.cbxSlip4Stop.Name = "cbxSlip4Stop";
            this.cbxSlip4Stop.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.cbxSlip4Stop.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.cbxSlip4Stop.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbxSlip4Stop.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.cbxSlip4Stop.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.cbxSlip4Stop.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.cbxSlip4Stop.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.cbxSlip4Stop.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.cbxSlip4Stop.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbxSlip4Stop.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbxSlip4Stop.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.cbxSlip4Stop.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.cbxSlip4Stop.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.cbxSlip4Stop.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbxSlip4Stop.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbxSlip4Stop.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbxSlip4Stop.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.cbxSlip4Stop.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.cbxSlip4Stop.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Perception;
            this.cbxSlip4Stop.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.cbxSlip4Stop.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.cbxSlip4Stop.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.cbxSlip4Stop.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbxSlip4Stop.Size = new System.Drawing.Size(393, 17);
            this.cbxSlip4Stop.TabIndex = 0;
            this.cbxSlip4Stop.Text = "Использовать проскальзывание для вычисления цены приказа STOP";
            this.cbxSlip4Stop.TransparentBackground = true;
            this.cbxSlip4Stop.UseVisualStyleBackColor = false;
            // 
            // label43
            // 
            this.label43.BackColor = System.Drawing.Color.Transparent;
            this.label43.Location = new System.Drawing.Point(30, 52);
            this.label43.MaximumSize = new System.Drawing.Size(621, 70);
            this.label43.MinimumSize = new System.Drawing.Size(621, 70);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(621, 70);
            this.label43.TabIndex = 1;
            this.label43.Text = "В случае использования проскальзывания для приказов STOP на покупку программа выс" +
"тавит на рынок" +
" заявку по цене STOP плюс проскальзывание";
            // 
            // nGrouper2
            // 
            this.nGrouper2.Controls.Add(this.label88);
            this.nGrouper2.Controls.Add(this.cbxSlip4Market);
            this.nGrouper2.Controls.Add(this.label42);
            this.nGrouper2.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper2.FooterItem.Text = "Footer";
            this.nGrouper2.FooterItem.Visible = false;
            this.nGrouper2.HeaderItem.Text = "Приказы MARKET";
            this.nGrouper2.Location = new System.Drawing.Point(3, 3);
            this.nGrouper2.Name = "nGrouper2";
            this.nGrouper2.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.nGrouper2.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.nGrouper2.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper2.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper2.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper2.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.nGrouper2.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper2.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.nGrouper2.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper2.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper2.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.nGrouper2.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.nGrouper2.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.nGrouper2.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper2.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper2.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper2.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper2.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper2.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Perception;
            this.nGrouper2.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.nGrouper2.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper2.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nGrouper2.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper2.Size = new System.Drawing.Size(674, 133);
            this.nGrouper2.TabIndex = 0;
            this.nGrouper2.TabStop = false;
            this.nGrouper2.Text = "nGrouper2";
            // 
            // label88
            // 
            this.label88.Location = new System.Drawing.Point(30, 93);
            this.label88.Name = "label88";
            this.label88.Size = new System.Drawing.Size(621, 29);
            this.label88.TabIndex = 2;
            this.label88.Text = "В случае использования проскальзывания для приказов MARKET на продажу программа в" +
"ыставит на рынок" +
" заявку по цене лучшего спроса минус проскальзывание";
            // 
            // cbxSlip4Market
            // 
            this.cbxSlip4Market.AutoSize = true;
            this.cbxSlip4Market.BackColor = System.Drawing.Color.Transparent;
            this.cbxSlip4Market.ButtonProperties.BorderOffset = 2;
            this.cbxSlip4Market.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            this.cbxSlip4Market.ButtonProperties.ShowFocusRect = true;
            this.cbxSlip4Market.Location = new System.Drawing.Point(9, 29);
            this.cbxSlip4Market.Name = "cbxSlip4Market";
            this.cbxSlip4Market.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.cbxSlip4Market.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.cbxSlip4Market.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbxSlip4Market.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.cbxSlip4Market.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.cbxSlip4Market.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.cbxSlip4Market.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.cbxSlip4Market.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.cbxSlip4Market.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbxSlip4Market.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbxSlip4Market.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.cbxSlip4Market.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.cbxSlip4Market.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.cbxSlip4Market.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbxSlip4Market.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbxSlip4Market.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbxSlip4Market.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.cbxSlip4Market.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.cbxSlip4Market.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Perception;
            this.cbxSlip4Market.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.cbxSlip4Market.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.cbxSlip4Market.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.cbxSlip4Market.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbxSlip4Market.Size = new System.Drawing.Size(409, 17);
            this.cbxSlip4Market.TabIndex = 0;
            this.cbxSlip4Market.Text = "Использовать проскальзывание для вычисления цены приказа MARKET";
            this.cbxSlip4Market.TransparentBackground = true;
            this.cbxSlip4Market.UseVisualStyleBackColor = false;

            // label42
            // 
            this.label42.BackColor = System.Drawing.Color.Transparent;
            this.label42.Location = new System.Drawing.Point(30, 52);
            this.label42.MaximumSize = new System.Drawing.Size(621, 70);
            this.label42.MinimumSize = new System.Drawing.Size(621, 70);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(621, 70);
            this.label42.TabIndex = 1;
            this.label42.Text = "В случае использования проскальзывания для приказов MARKET на покупку программа вы" +
"ставит на рынок заявку по цене лучшего предложения плюс проскальзывание";

            // 
            // m_TabStakan
            // 
            this.m_TabStakan.Controls.Add(this.nGrouper12);
            this.m_TabStakan.Controls.Add(this.nGrouper11);
            this.m_TabStakan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabStakan.Location = new System.Drawing.Point(4, 29);
            this.m_TabStakan.Name = "m_TabStakan";
            this.m_TabStakan.Size = new System.Drawing.Size(680, 298);
            this.m_TabStakan.TabIndex = 8;
            this.m_TabStakan.Text = "Стакан";
            this.m_TabStakan.Visible = false;
            // 
            // nGrouper12
            // 
            this.nGrouper12.Controls.Add(this.pnlVariantA);
            this.nGrouper12.Controls.Add(this.pnlVariantB);
            this.nGrouper12.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.nGrouper12.FooterItem.Text = "Footer";
            this.nGrouper12.FooterItem.Visible = false;
            this.nGrouper12.HeaderItem.Text = "Подсказка";
            this.nGrouper12.Location = new System.Drawing.Point(3, 79);
            this.nGrouper12.Name = "nGrouper12";
            this.nGrouper12.Palette.Border = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.nGrouper12.Palette.Caption = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.nGrouper12.Palette.CaptionText = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper12.Palette.CheckedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper12.Palette.CheckedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper12.Palette.Control = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.nGrouper12.Palette.ControlBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper12.Palette.ControlDark = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.nGrouper12.Palette.ControlLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper12.Palette.ControlText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper12.Palette.Highlight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
            this.nGrouper12.Palette.HighlightDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(174)))), ((int)(((byte)(46)))));
            this.nGrouper12.Palette.HighlightLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(236)))), ((int)(((byte)(201)))));
            this.nGrouper12.Palette.HighlightText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper12.Palette.Menu = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nGrouper12.Palette.MenuText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper12.Palette.PressedDark = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(69)))));
            this.nGrouper12.Palette.PressedLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(235)))), ((int)(((byte)(198)))));
            this.nGrouper12.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Perception;
            this.nGrouper12.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.nGrouper12.Palette.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.nGrouper12.Palette.Window = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nGrouper12.Palette.WindowText = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.nGrouper12.Size = new System.Drawing.Size(674, 196);
            this.nGrouper12.TabIndex = 1;
            this.nGrouper12.TabStop = false;
            this.nGrouper12.Text = "nGrouper12";
            // 
            // pnlVariantA
            // 
            this.pnlVariantA.BackColor = System.Drawing.Color.Transparent;
            this.pnlVariantA.Controls.Add(this.label94);
            this.pnlVariantA.Controls.Add(this.label93);
            this.pnlVariantA.Controls.Add(this.label92);
            this.pnlVariantA.Controls.Add(this.label91);
            this.pnlVariantA.Controls.Add(this.label77);
            this.pnlVariantA.Controls.Add(this.label66);
            this.pnlVariantA.Controls.Add(this.label76);
            this.pnlVariantA.Controls.Add(this.label67);
            this.pnlVariantA.Controls.Add(this.label75);
            this.pnlVariantA.Controls.Add(this.label68);
            this.pnlVariantA.Controls.Add(this.label74);
            this.pnlVariantA.Controls.Add(this.label69);
            this.pnlVariantA.Controls.Add(this.label73);
            this.pnlVariantA.Controls.Add(this.label70);
            this.pnlVariantA.Controls.Add(this.label72);
            this.pnlVariantA.Controls.Add(this.label71);
            this.pnlVariantA.Location = new System.Drawing.Point(4, 25);
            this.pnlVariantA.Name = "pnlVariantA";
            this.pnlVariantA.Size = new System.Drawing.Size(661, 162);
            this.pnlVariantA.TabIndex = 0;
            // 
            // label94
            // 
            this.label94.BackColor = System.Drawing.Color.Transparent;
            this.label94.Location = new System.Drawing.Point(101, 142);
            this.label94.Name = "label94";
            this.label94.Size = new System.Drawing.Size(504, 14);
            this.label94.TabIndex = 15;
            this.label94.Text = "При зажатой клавише CTRL - приказ на ЗАКРЫТИЕ позиции по инструменту в портфеле";
            // 
            // label93
            // 
            this.label93.BackColor = System.Drawing.Color.Transparent;
            this.label93.Location = new System.Drawing.Point(101, 126);
            this.label93.Name = "label93";
            this.label93.Size = new System.Drawing.Size(504, 14);
            this.label93.TabIndex = 14;
            this.label93.Text = "По аску - приказ КУПИТЬ по цене АСК (перекрестный  лимит-приказ)";
            // 
            // label92
            // 
            this.label92.BackColor = System.Drawing.Color.Transparent;
            this.label92.Location = new System.Drawing.Point(101, 65);
            this.label92.Name = "label92";
            this.label92.Size = new System.Drawing.Size(504, 14);
            this.label92.TabIndex = 13;
            this.label92.Text = "При зажатой клавише CTRL - ОТМЕНА заявки с выбранной ценой";
            // 
            // label91
            // 
            this.label91.BackColor = System.Drawing.Color.Transparent;
            this.label91.Location = new System.Drawing.Point(101, 50);
            this.label91.Name = "label91";
            this.label91.Size = new System.Drawing.Size(504, 14);
            this.label91.TabIndex = 12;
            this.label91.Text = "По аску - приказ ПРОДАТЬ по цене АСК минус 1 шаг цены (лучший лимит-приказ)";
            // 
            // label77
            // 
            this.label77.BackColor = System.Drawing.Color.Transparent;
            this.label77.Location = new System.Drawing.Point(68, 13);
            this.label77.Margin = new System.Windows.Forms.Padding(0);
            this.label77.MaximumSize = new System.Drawing.Size(32, 13);
            this.label77.MinimumSize = new System.Drawing.Size(32, 13);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(32, 13);
            this.label77.TabIndex = 0;
            this.label77.Text = "Клик";
            // 
            // label66
            // 
            this.label66.BackColor = System.Drawing.Color.Transparent;
            this.label66.Location = new System.Drawing.Point(101, 110);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(504, 14);
            this.label66.TabIndex = 11;
            this.label66.Text = "По биду - приказ ПРОДАТЬ по цене БИД (перекрестный лимит-приказ)";
            // 
            // label76
            // 
            this.label76.BackColor = System.Drawing.Color.Transparent;
            this.label76.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label76.Location = new System.Drawing.Point(101, 13);
            this.label76.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(95, 13);
            this.label76.TabIndex = 1;
            this.label76.Text = "левой кнопкой";
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.BackColor = System.Drawing.Color.Transparent;
            this.label67.Location = new System.Drawing.Point(372, 87);
            this.label67.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(45, 13);
            this.label67.TabIndex = 10;
            this.label67.Text = "приказ";
            // 
            // label75
            // 
            this.label75.BackColor = System.Drawing.Color.Transparent;
            this.label75.Location = new System.Drawing.Point(68, 87);
            this.label75.Margin = new System.Windows.Forms.Padding(0);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(32, 13);
            this.label75.TabIndex = 6;
            this.label75.Text = "Клик";
            // 
            // label68
            // 
            this.label68.BackColor = System.Drawing.Color.Transparent;
            this.label68.Location = new System.Drawing.Point(101, 35);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(504, 14);
            this.label68.TabIndex = 5;
            this.label68.Text = "По биду - приказ КУПИТЬ по цене БИД плюс 1 шаг цены (лучший лимит-приказ)";
            // 
            // label74
            // 
            this.label74.BackColor = System.Drawing.Color.Transparent;
            this.label74.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label74.Location = new System.Drawing.Point(304, 13);
            this.label74.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(52, 13);
            this.label74.TabIndex = 3;
            this.label74.Text = "ЛИМИТ";
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.BackColor = System.Drawing.Color.Transparent;
            this.label69.Location = new System.Drawing.Point(204, 87);
            this.label69.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(106, 13);
            this.label69.TabIndex = 8;
            this.label69.Text = "выводит на рынок";
            // 
            // label73
            // 
            this.label73.BackColor = System.Drawing.Color.Transparent;
            this.label73.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label73.Location = new System.Drawing.Point(101, 87);
            this.label73.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(102, 13);
            this.label73.TabIndex = 7;
            this.label73.Text = "правой кнопкой";
            // 
            // label70
            // 
            this.label70.AutoSize = true;
            this.label70.BackColor = System.Drawing.Color.Transparent;
            this.label70.Location = new System.Drawing.Point(358, 13);
            this.label70.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(45, 13);
            this.label70.TabIndex = 4;
            this.label70.Text = "приказ";
            // 
            // label72
            // 
            this.label72.AutoSize = true;
            this.label72.BackColor = System.Drawing.Color.Transparent;
            this.label72.Location = new System.Drawing.Point(197, 13);
            this.label72.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(106, 13);
            this.label72.TabIndex = 2;
            this.label72.Text = "выводит на рынок";
            // 
            // label71
            // 
            this.label71.BackColor = System.Drawing.Color.Transparent;
            this.label71.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label71.Location = new System.Drawing.Point(311, 87);
            this.label71.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(63, 13);
            this.label71.TabIndex = 9;
            this.label71.Text = "МАРКЕТ";
            this.label71.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            
            // 
            // pnlVariantB
            // 
            this.pnlVariantB.BackColor = System.Drawing.Color.Transparent;
            this.pnlVariantB.Controls.Add(this.label98);
            this.pnlVariantB.Controls.Add(this.label97);
            this.pnlVariantB.Controls.Add(this.label96);
            this.pnlVariantB.Controls.Add(this.label95);
            this.pnlVariantB.Controls.Add(this.label52);
            this.pnlVariantB.Controls.Add(this.label53);
            this.pnlVariantB.Controls.Add(this.label56);
            this.pnlVariantB.Controls.Add(this.label58);
            this.pnlVariantB.Controls.Add(this.label59);
            this.pnlVariantB.Controls.Add(this.label60);
            this.pnlVariantB.Controls.Add(this.label61);
            this.pnlVariantB.Controls.Add(this.label62);
            this.pnlVariantB.Controls.Add(this.label64);
            this.pnlVariantB.Controls.Add(this.label65);
            this.pnlVariantB.Location = new System.Drawing.Point(4, 25);
            this.pnlVariantB.Name = "pnlVariantB";
            this.pnlVariantB.Size = new System.Drawing.Size(661, 162);
            this.pnlVariantB.TabIndex = 4;
            // 
            // label98
            // 
            this.label98.BackColor = System.Drawing.Color.Transparent;
            this.label98.Location = new System.Drawing.Point(101, 142);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(504, 15);
            this.label98.TabIndex = 6;
            this.label98.Text = "При зажатой клавише CTRL - приказ на ЗАКРЫТИЕ позиции по инструменту в портфеле";
            // 
            // label97
            // 
            this.label97.BackColor = System.Drawing.Color.Transparent;
            this.label97.Location = new System.Drawing.Point(101, 126);
            this.label97.Name = "label97";
            this.label97.Size = new System.Drawing.Size(504, 13);
            this.label97.TabIndex = 5;
            this.label97.Text = "По аску - приказ ПРОДАТЬ по цене АСК минус 1 шаг цены (лучший лимит-приказ)";
            // 
            // label96
            // 
            this.label96.BackColor = System.Drawing.Color.Transparent;
            this.label96.Location = new System.Drawing.Point(101, 65);
            this.label96.Name = "label96";
            this.label96.Size = new System.Drawing.Size(504, 15);
            this.label96.TabIndex = 4;
            this.label96.Text = "При зажатой клавише CTRL - ОТМЕНА заявки с выбранной ценой";
            // 
            // label95
            // 
            this.label95.BackColor = System.Drawing.Color.Transparent;
            this.label95.Location = new System.Drawing.Point(101, 50);
            this.label95.Name = "label95";
            this.label95.Size = new System.Drawing.Size(504, 15);
            this.label95.TabIndex = 3;
            this.label95.Text = "По аску - приказ КУПИТЬ по цене АСК (перекрестный лимит-приказ)";
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.BackColor = System.Drawing.Color.Transparent;
            this.label52.Location = new System.Drawing.Point(68, 13);
            this.label52.Margin = new System.Windows.Forms.Padding(0);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(32, 13);
            this.label52.TabIndex = 2;
            this.label52.Text = "Клик";
            // 
            // label53
            // 
            this.label53.BackColor = System.Drawing.Color.Transparent;
            this.label53.Location = new System.Drawing.Point(101, 110);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(504, 14);
            this.label53.TabIndex = 2;
            this.label53.Text = "По биду - приказ ПРОДАТЬ по цене БИД (перекрестный лимит-приказ)";
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.BackColor = System.Drawing.Color.Transparent;
            this.label56.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label56.Location = new System.Drawing.Point(101, 13);
            this.label56.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(95, 13);
            this.label56.TabIndex = 2;
            this.label56.Text = "левой кнопкой";
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.BackColor = System.Drawing.Color.Transparent;
            this.label58.Location = new System.Drawing.Point(68, 87);
            this.label58.Margin = new System.Windows.Forms.Padding(0);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(32, 13);
            this.label58.TabIndex = 2;
            this.label58.Text = "Клик";
            // 
            // label59
            // 
            this.label59.BackColor = System.Drawing.Color.Transparent;
            this.label59.Location = new System.Drawing.Point(101, 35);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(504, 15);
            this.label59.TabIndex = 2;
            this.label59.Text = "По биду - приказ КУПИТЬ по цене БИД плюс 1 шаг цены (лучший лимит-приказ)";
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.BackColor = System.Drawing.Color.Transparent;
            this.label60.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label60.Location = new System.Drawing.Point(351, 13);
            this.label60.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(68, 13);
            this.label60.TabIndex = 2;
            this.label60.Text = "ПОКУПКУ";
            // 
            // label61
            // 
            this.label61.AutoSize = true;
        }

        #endregion
    }
}
