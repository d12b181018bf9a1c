/*
 * Builds the plug-in management window by loading an XML catalog from the plug-in web location.
 * The catalog file is chosen by process bitness. One view control is added per entry, and then
 * every control is sized to the panel's usable width. If loading or parsing throws, a localized
 * notice replaces the list and an alert is raised. Either way, the base load logic still runs.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

using SmartX.Controls;
using SmartX.PlugIns;
using SmartX.Common;

namespace SmartX.Forms
{
    public class frmInstallPlugIns : TerminalForm
    {
        /// <summary>
        /// Holds "64" in a 64-bit process and is empty otherwise, so the catalog URL ends in
        /// index64.xml or index.xml.
        /// </summary>
        private static readonly string bit_str = Environment.Is64BitProcess ? "64" : "";

        private IContainer components;

        private FlowLayoutPanel flowLayoutPanel1;

        public frmInstallPlugIns()
        {
            MinimizeBox = false;
            MaximizeBox = false;

            InitializeComponent();

            InitializeComponent2();
        }

        private void InitializeComponent2()
        {
            Text = L.T("Управление расширениями");
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                XmlDocument document = new XmlDocument();

                document.Load(PlugInManager.WebUrl + "index" + bit_str + ".xml");

                // Only top-level nodes named SmxPlugIns are scanned, and each child node inside
                // them becomes one view.
                foreach (XmlNode node in document)
                    if (node.Name == "SmxPlugIns")
                        foreach (XmlNode item in node.ChildNodes)
                        {
                            CtlPlugInView pluginview = new CtlPlugInView(item);

                            flowLayoutPanel1.Controls.Add(pluginview);
                        }

                // A blank, disabled label is appended after the views as bottom spacing and is
                // resized along with them.
                flowLayoutPanel1.Controls.Add(new Label
                {
                    AutoSize = false, Size = new Size(600, 20), BackColor = Color.Transparent, Enabled = false, Text = "", TextAlign = ContentAlignment.MiddleCenter
                }
                );

                //get the width of the viewport
                int viewportWidth = flowLayoutPanel1.Width - 20 - (flowLayoutPanel1.VerticalScroll.Visible ? 20 : 0);

                // Width is the panel width minus 20 for padding, minus another 20 when the
                // vertical scrollbar shows: 648 gives 628, or 608.
                foreach (Control control in flowLayoutPanel1.Controls)
                    control.Width = viewportWidth;

                return;

            }
            catch (Exception ex)
            {
                Label message = new Label
                {
                    AutoSize = false,
                    Size = new Size(600, 600),
                    BackColor = Color.Transparent,
                    Enabled = true,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Text = L.T("Информация о расширениях в данный момент недоступна\r\nОписание проблемы передано в окно \"Логи и события\"")
                };

                flowLayoutPanel1.Controls.Add(message);

                Program.ShowAlertMessage(L.T("Не удалось получить информацию о расширениях: ") + ex.Message, OutputIcon.Warning);

                return;
            }
            finally
            {
                // Running in finally makes the Load event fire after both the success and failure
                // paths, despite their early returns.
                base.OnLoad(e);
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInstallPlugIns));
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoScroll = true;
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(10, 10, 10, 20);
            flowLayoutPanel1.Size = new System.Drawing.Size(648, 626);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // frmInstallPlugIns
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(648, 626);
            Controls.Add(flowLayoutPanel1);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(666, 2000);
            MinimumSize = new System.Drawing.Size(666, 38);
            Name = "frmInstallPlugIns";
            Text = "Управление расширениями";
            ResumeLayout(false);
        }
    }
}
