/*
 * Shows a dialog that lists the reasons for not closing yet, one group per reason, and returns
 * DialogResult.Cancel from the cancel button or DialogResult.OK from the accept button. The
 * designer builds the layout with two sample groups and items. SetMessages then replaces those
 * samples with real data. Selection is undone as soon as it happens, so the list serves only as a
 * display.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;

namespace SmartX.Forms
{
    internal class frmAskForClosing : TerminalForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private NButton btnCancel;
        private NButton btnOk;
        private NListView nListView1;

        public frmAskForClosing()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it overwrites the designer's fixed
            // button and title texts with versions passed through L.T.
            InitializeComponent2();
        }

        private void InitializeComponent2()
        {
            btnCancel.Text = L.T("Отменить закрытие");
            btnOk.Text = L.T("Все равно закрыть");
            this.Text = L.T("Подтвердите закрытие!");
        }

        /// <summary>
        /// Clears the designer's sample groups and items first. Each pair then gets its own group,
        /// named by a running index (0, 1, 2…) and headed by the Key, plus one item. A null or
        /// empty Value shows a placeholder text. Because group names come from the index, duplicate
        /// keys still give separate groups. An empty sequence leaves the list empty.
        /// </summary>
        public void SetMessages(IEnumerable<KeyValuePair<String, String>> args)
        {
            nListView1.Groups.Clear();
            nListView1.Items.Clear();
            int groupIndex = 0;
            foreach (var pair in args)
            {
                ListViewGroup group = nListView1.Groups.Add(groupIndex.ToString(), pair.Key);
                String text = String.IsNullOrEmpty(pair.Value) ? L.T("Описание отсутствует") : pair.Value;
                ListViewItem item = nListView1.Items.Add(text);
                item.Group = group;
                item.ToolTipText = text;
                groupIndex++;
            }
        }

        /// <summary>
        /// Drops any selection the user makes, so rows stay plain text. The count check makes the
        /// handler do nothing when there is no selection.
        /// </summary>
        private void nListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (nListView1.SelectedIndices.Count > 0)
            {
                nListView1.SelectedIndices.Clear();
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAskForClosing));
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("shsfasdftr", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("sghsgfhsgh", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("dkfbgahsdgbklsdfghsdlfdfbvladhfbvjahdlfbvjahdfvadflvjh");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("hkdfbjahdfbjaksdhbfkafhadjhfadfbhjadfjhahsdfjhasdjhfjhsdfjhsdjhfjhksdjhfajhsdfjhkadjhkf");
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new Nevron.UI.WinForm.Controls.NButton();
            this.btnOk = new Nevron.UI.WinForm.Controls.NButton();
            this.nListView1 = new Nevron.UI.WinForm.Controls.NListView();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(392, 65);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(198, 221);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(174, 29);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Отменить закрытие";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(378, 221);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(174, 29);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Все равно закрыть";
            // 
            // nListView1
            // 
            this.nListView1.AlternateRowColorBackColor = System.Drawing.Color.Empty;
            this.nListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.nListView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.nListView1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            listViewGroup1.Header = "shsfasdftr";
            listViewGroup1.Name = "listViewGroup1";
            listViewGroup2.Header = "sghsgfhsgh";
            listViewGroup2.Name = "lfghslgfhn;lgf";
            this.nListView1.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            listViewItem1.Group = listViewGroup1;
            this.nListView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.nListView1.Location = new System.Drawing.Point(15, 95);
            this.nListView1.Name = "nListView1";
            this.nListView1.ShowItemToolTips = true;
            this.nListView1.Size = new System.Drawing.Size(537, 120);
            this.nListView1.TabIndex = 4;
            this.nListView1.UseCompatibleStateImageBehavior = false;
            this.nListView1.View = System.Windows.Forms.View.SmallIcon;
            this.nListView1.SelectedIndexChanged += new System.EventHandler(this.nListView1_SelectedIndexChanged);
            // 
            // frmAskForClosing
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(564, 262);
            this.Controls.Add(this.nListView1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(580, 900);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(580, 300);
            this.Name = "frmAskForClosing";
            this.Text = "Подтвердите закрытие!";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
