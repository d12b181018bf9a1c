/*
 * Builds the About dialog for the white-labelled terminal. Designer code lays out the controls,
 * then InitializeComponent2 fills in white-label text, and the constructor scales fonts, applies
 * the palette, writes the version line and inserts the year into the header. On load, a pool
 * thread asks frmMain whether an update is needed and, through the main form, shows lblUpd either
 * as plain "up to date" text or as a blue link that starts the auto-update. The remaining link
 * labels open configured URLs in the shell.
 */
using System;
using System.Threading;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using SmartX.Common;

namespace SmartX.Forms
{
    /// <summary>
    /// About dialog: company, product, version and build date, licence and risk notices, plus a
    /// background check for a newer release.
    /// </summary>
    class FrmHelp : frmDialog
    {
        private System.ComponentModel.IContainer components;

        public ToolTip ToolTip1;

        internal NButton cmdOK;

        internal LinkLabel LinkLabel1;

        internal System.Drawing.Printing.PrintDocument PrintDocument1;

        internal Label Label2;

        private Label label_Header;

        private Label label3;

        private Label label_version;

        private Label label5;

        internal LinkLabel lblUpd;

        internal LinkLabel riskLinkLabel;

        private Label label1;

        /// <summary>
        /// Opened by LinkLabel1_LinkClicked; the same white-label value is also shown as
        /// LinkLabel1's text.
        /// </summary>
        private readonly string CompanyUrl = Properties.WhiteLabel.About_Company_URL;

        private readonly string MfeDomainUrl = Properties.WhiteLabel.About_Mfe_URL;

        /// <summary>
        /// Translated once per dialog; placeholders 0 to 2 take the major, minor and build numbers
        /// and placeholder 3 takes the date text.
        /// </summary>
        private readonly string versionFormat = L.T("версия {0}.{1}.{2} от {3} года");

        private readonly string RiskUrl = Properties.WhiteLabel.Risk_URL;


        /// <summary>
        /// Order matters here: InitializeComponent2 reads designer locations and leaves a {0} in
        /// the header, which the year formatting further down fills in.
        /// </summary>
        public FrmHelp ()
        {
            InitializeComponent ();

            InitializeComponent2 ();

            // Runs after InitializeComponent2 so every control's font is scaled by
            // TerminalForm.ComputeSize, including those whose text was just replaced.
            foreach (Control ctrl in Controls)
                ctrl.Font = new Font (ctrl.Font.FontFamily, TerminalForm.ComputeSize (ctrl.Font.Size));

            // Set before the colour assignments below, which read from the same NUIManager
            // palette.
            this.Palette = NUIManager.Palette;

            var v = typeof (frmMain).Assembly.GetName ().Version;
            // Offset 60 of a PE file holds the position of the PE signature. The link time is a
            // 32-bit count of seconds since 1970 stored 8 bytes past it.
            var dt = RetrieveLinkerTimestamp (System.Windows.Forms.Application.ExecutablePath);

            var file = new System.IO.FileInfo (typeof (frmMain).Assembly.Location);
            // The version label therefore shows the last write time of the file holding frmMain's
            // assembly.
            dt = file.LastWriteTime;

            // This replaces the placeholder version text set in InitializeComponent2. For example,
            // version 3.1.7 built on 05.04 of a year gives "версия 3.1.7 от 05.04.yyyy года".
            label_version.Text = String.Format (versionFormat, v.Major, v.Minor, v.Build, dt.ToString ("dd.MM.yyyy"));

            // The header carries a {0} placeholder for the current year only when a company name
            // is configured. Otherwise the header is empty and there is nothing to format.
            if (Properties.WhiteLabel.About_Company != "")
                label_Header.Text = String.Format (label_Header.Text, DateTime.Now.Year);

            // The designer's white backgrounds are replaced by palette colours, and the two link
            // labels go transparent so the form colour shows through.
            BackColor = NUIManager.Palette.Control;
            Label2.ForeColor = NUIManager.Palette.WindowText;
            label_Header.ForeColor = NUIManager.Palette.WindowText;
            label3.ForeColor = NUIManager.Palette.WindowText;
            label_version.ForeColor = NUIManager.Palette.WindowText;
            label5.ForeColor = NUIManager.Palette.WindowText;
            label1.ForeColor = NUIManager.Palette.WindowText;
            LinkLabel1.BackColor = System.Drawing.Color.Transparent;
            lblUpd.BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Forwards to the base property unchanged; being sealed, no derived class can override
        /// what the constructor's assignment does.
        /// </summary>
        public sealed override Color BackColor { get => base.BackColor; set => base.BackColor = value; }

        /// <summary>
        /// Must run after InitializeComponent, since it moves labels relative to their designer
        /// positions and overwrites designer text.
        /// </summary>
        private void InitializeComponent2 ()
        {
            if (Properties.WhiteLabel.About_Company != "")
            {
                label_Header.Text = L.T (Properties.WhiteLabel.About_Company) + L.T (@", © {0}");
                LinkLabel1.Text = Properties.WhiteLabel.About_Company_URL;
            }
            else
            {
                label_Header.Text = "";
                LinkLabel1.Text = "";
                // With no company line, the following labels move up 10 px to close the gap left
                // by the empty header.
                label3.Location = new System.Drawing.Point(label3.Location.X, label3.Location.Y - 10);
                label_version.Location = new System.Drawing.Point(label_version.Location.X, label_version.Location.Y - 10);
                lblUpd.Location = new System.Drawing.Point(lblUpd.Location.X, lblUpd.Location.Y - 10);
            }
            label3.Text = string.Format(L.T(@"Торговый терминал {0}"), Properties.WhiteLabel.ProductName);
            // Placeholder text only; the constructor overwrites it with the real version and date.
            label_version.Text = L.T(@"версия 0.2 от 03.03.2011 года");
            label5.Text = L.T (@"Разработан с использованием программных кодов  M4 Trading Platform, лицензированных OEM лицензией компанией Modulus Financial Engine");
            lblUpd.Text = L.T (@"новейшая версия");
            this.Text = L.T (@"О ") + Properties.WhiteLabel.ProductName;
            
        }

        protected override void OnLoad ( EventArgs e )
        {
            base.OnLoad (e);
            // The update check runs on a pool thread so the dialog opens without waiting. Results
            // are marshalled back through the main form's TryInvoke, because the labels may be
            // touched only on the UI thread.
            ThreadPool.QueueUserWorkItem (CheckUpdate);
        }

        /// <summary>
        /// Runs on a pool thread. lblUpd starts hidden and disabled in the designer, so nothing
        /// about updates shows until one of the two setters below runs.
        /// </summary>
        private void CheckUpdate ( object state )
        {
            if (frmMain.NeedUpdate ())
                Program.MainForm.TryInvoke (SetUpdLabelNeedUpdate);
            else
                Program.MainForm.TryInvoke (SetUpdLabelUpToDate);
        }

        private void SetUpdLabelUpToDate ()
        {
            lblUpd.Text = L.T (@"Новейшая версия") + ".";
            lblUpd.Enabled = true;
            // lblUpd is placed just right of the version label, because the auto-sized version
            // text varies in width.
            lblUpd.Left = label_version.Right + 1;
            lblUpd.Visible = true;
            // All four link colours equal the window text colour, so the label reads as plain text
            // rather than a link.
            lblUpd.LinkColor = NUIManager.Palette.WindowText;
            lblUpd.ForeColor = NUIManager.Palette.WindowText;
            lblUpd.ActiveLinkColor = NUIManager.Palette.WindowText;
            lblUpd.VisitedLinkColor = NUIManager.Palette.WindowText;
            
            Refresh ();
        }

        private void SetUpdLabelNeedUpdate ()
        {
            lblUpd.Text = L.T (@"Установить обновление");
            // The click handler is attached only in this branch, so the up-to-date label does
            // nothing when clicked. This runs once per check; a second call would attach a second
            // handler.
            lblUpd.LinkClicked += lblUpd_LinkClicked;
            lblUpd.Enabled = true;
            lblUpd.Left = label_version.Right + 1;
            lblUpd.Visible = true;
            // Alpha 255 with only the blue channel at 255 gives opaque pure blue, marking the
            // label as an actionable link.
            lblUpd.LinkColor = Color.FromArgb (255, 0, 0, 0xff);
            lblUpd.ForeColor = Color.FromArgb (255, 0, 0, 0xff);

            Refresh ();
        }

        /// <summary>
        /// Reads the first 2048 bytes of the executable and returns its PE header link time,
        /// converted from UTC to local time.
        /// </summary>
        private static DateTime RetrieveLinkerTimestamp ( string filePath )
        {
            // Only the first 2048 bytes are read, so a PE signature offset above 2036 puts the
            // four-byte read past the buffer and BitConverter throws.
            var buffer = new byte[2048];
            var stream = new System.IO.FileStream (filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            stream.Read (buffer, 0, 2048);
            stream.Close ();

            var peHeaderOffset = BitConverter.ToInt32 (buffer, 60);
            var secondsSince1970 = BitConverter.ToInt32 (buffer, peHeaderOffset + 8);
            var linkTime = new DateTime (1970, 1, 1, 0, 0, 0);
            // For example, a stored value of 86400 gives 2 January 1970, 00:00, before the local
            // offset is applied.
            linkTime = linkTime.AddSeconds (secondsSince1970);
            // The stamp is UTC, so the local offset at that instant is added.
            linkTime = linkTime + TimeZone.CurrentTimeZone.GetUtcOffset (linkTime);
            return linkTime;
        }

        private void LinkLabel1_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
        {
            // UseShellExecute hands the URL to the shell, so the system's default handler opens it
            // instead of it being run as a program.
            Process.Start (new ProcessStartInfo {FileName = CompanyUrl, UseShellExecute = true});
        }

        private void cmdOK_Click ( object sender, EventArgs e ) { Close (); }

        private void linkLabel2_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e ) { System.Diagnostics.Process.Start (MfeDomainUrl); }

        /// <summary>
        /// Attached only by SetUpdLabelNeedUpdate; hands the update over to frmMain.
        /// </summary>
        private void lblUpd_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e ) { frmMain.InitAutoUpdate (); }

        private void riskLinkLabel_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = RiskUrl,
                UseShellExecute = true
            });
        }

        /// <summary>
        /// components owns ToolTip1, so disposing it releases the tooltip along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. AutoScaleMode is None, so the only font scaling is the constructor's
        /// loop; lblUpd is created hidden and disabled until the update check finishes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmHelp));
            ToolTip1 = new System.Windows.Forms.ToolTip(components);
            cmdOK = new Nevron.UI.WinForm.Controls.NButton();
            LinkLabel1 = new System.Windows.Forms.LinkLabel();
            PrintDocument1 = new System.Drawing.Printing.PrintDocument();
            Label2 = new System.Windows.Forms.Label();
            label_Header = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label_version = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            lblUpd = new System.Windows.Forms.LinkLabel();
            riskLinkLabel = new System.Windows.Forms.LinkLabel();
            label1 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // cmdOK
            // 
            cmdOK.Border.BaseColor = System.Drawing.Color.FromArgb(230, 230, 230);
            cmdOK.ButtonProperties.BorderOffset = 3;
            cmdOK.ButtonProperties.ImageSize = new System.Drawing.Size(16, 16);
            cmdOK.ButtonProperties.ShowFocusRect = true;
            cmdOK.Location = new System.Drawing.Point(297, 17);
            cmdOK.Name = "cmdOK";
            cmdOK.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
            cmdOK.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
            cmdOK.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
            cmdOK.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
            cmdOK.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
            cmdOK.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
            cmdOK.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            cmdOK.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
            cmdOK.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
            cmdOK.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
            cmdOK.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
            cmdOK.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
            cmdOK.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
            cmdOK.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
            cmdOK.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
            cmdOK.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
            cmdOK.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
            cmdOK.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
            cmdOK.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Custom;
            cmdOK.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
            cmdOK.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
            cmdOK.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
            cmdOK.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
            cmdOK.Size = new System.Drawing.Size(75, 23);
            cmdOK.TabIndex = 7;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = false;
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            // 
            // LinkLabel1
            // 
            LinkLabel1.AutoSize = true;
            LinkLabel1.BackColor = System.Drawing.Color.White;
            LinkLabel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            LinkLabel1.Location = new System.Drawing.Point(12, 35);
            LinkLabel1.Name = "LinkLabel1";
            LinkLabel1.Size = new System.Drawing.Size(0, 15);
            LinkLabel1.TabIndex = 9;
            LinkLabel1.TabStop = true;
            LinkLabel1.VisitedLinkColor = System.Drawing.Color.Blue;
            LinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LinkLabel1_LinkClicked);
            // 
            // Label2
            // 
            Label2.BackColor = System.Drawing.Color.Transparent;
            Label2.Font = new System.Drawing.Font("Segoe UI", 9F);
            Label2.ForeColor = System.Drawing.Color.Black;
            Label2.Location = new System.Drawing.Point(12, 235);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(368, 92);
            Label2.TabIndex = 8;
            Label2.Text = resources.GetString("Label2.Text");
            Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Header
            // 
            label_Header.AutoSize = true;
            label_Header.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            label_Header.Location = new System.Drawing.Point(12, 17);
            label_Header.Name = "label_Header";
            label_Header.Size = new System.Drawing.Size(190, 17);
            label_Header.TabIndex = 10;
            label_Header.Text = "ООО «Образец Финанс», © {0}";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Segoe UI", 9F);
            label3.Location = new System.Drawing.Point(12, 58);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(300, 15);
            label3.TabIndex = 11;
            label3.Text = "Торговый терминал и конструктор роботов SmartX™";
            // 
            // label_version
            // 
            label_version.AutoSize = true;
            label_version.Font = new System.Drawing.Font("Segoe UI", 9F);
            label_version.Location = new System.Drawing.Point(12, 73);
            label_version.Name = "label_version";
            label_version.Size = new System.Drawing.Size(162, 15);
            label_version.TabIndex = 11;
            label_version.Text = "версия 0.2 от 03.03.2011 года";
            // 
            // label5
            // 
            label5.Font = new System.Drawing.Font("Segoe UI", 9F);
            label5.Location = new System.Drawing.Point(12, 97);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(360, 55);
            label5.TabIndex = 12;
            label5.Text = "Разработан с использованием программных кодов  M4 Trading Platform, лицензированных  OEM лицензией компанией Modulus Financial Engineering, Inc";
            // 
            // lblUpd
            // 
            lblUpd.AutoSize = true;
            lblUpd.BackColor = System.Drawing.Color.White;
            lblUpd.Enabled = false;
            lblUpd.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblUpd.Location = new System.Drawing.Point(268, 73);
            lblUpd.Name = "lblUpd";
            lblUpd.Size = new System.Drawing.Size(104, 15);
            lblUpd.TabIndex = 9;
            lblUpd.TabStop = true;
            lblUpd.Text = "новейшая версия";
            lblUpd.Visible = false;
            lblUpd.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // riskLinkLabel
            // 
            riskLinkLabel.BackColor = System.Drawing.Color.Transparent;
            riskLinkLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            riskLinkLabel.Location = new System.Drawing.Point(12, 189);
            riskLinkLabel.Name = "riskLinkLabel";
            riskLinkLabel.Size = new System.Drawing.Size(364, 46);
            riskLinkLabel.TabIndex = 13;
            riskLinkLabel.TabStop = true;
            riskLinkLabel.Text = "Информационными документами о финансовых инструментах и связанных с ними рисками\r\n";
            riskLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            riskLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(riskLinkLabel_Clicked);
            // 
            // label1
            // 
            label1.Font = new System.Drawing.Font("Segoe UI", 9F);
            label1.Location = new System.Drawing.Point(12, 159);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(360, 30);
            label1.TabIndex = 14;
            label1.Text = "До совершения сделок с финансовыми инструментами ознакомьтесь с\r\n";
            // 
            // FrmHelp
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(392, 333);
            Controls.Add(label1);
            Controls.Add(riskLinkLabel);
            Controls.Add(lblUpd);
            Controls.Add(LinkLabel1);
            Controls.Add(label5);
            Controls.Add(label_version);
            Controls.Add(label3);
            Controls.Add(label_Header);
            Controls.Add(cmdOK);
            Controls.Add(Label2);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmHelp";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "О SMARTx";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
