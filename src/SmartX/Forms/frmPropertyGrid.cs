/*
 * Shows one object in a fixed-size property grid, with OK and Cancel buttons that close the dialog
 * with the matching result. The constructor builds the designer layout first, then sets the button
 * and title captions from L.T.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;

namespace SmartX.Forms
{
    public class frmPropertyGrid : frmDialog
    {
        private IContainer components;
        private PropertyGrid propertyGrid1;
        private NButton btnOk;
        private NButton btnCancel;

        /// <summary>
        /// Reads and writes the grid's own selection, so callers assign it before showing the
        /// dialog.
        /// </summary>
        public object SelectedObject
        {
            get
            {
                return this.propertyGrid1.SelectedObject;
            }
            set
            {
                this.propertyGrid1.SelectedObject = value;
            }
        }

        public frmPropertyGrid()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which creates the buttons and would otherwise
            // overwrite these captions.
            this.InitializeComponent2();
        }

        private void InitializeComponent2()
        {
            this.btnOk.Text = L.T("ОК");
            this.btnCancel.Text = L.T("Отмена");
            this.Text = L.T("Настройки");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(frmPropertyGrid));
            this.propertyGrid1 = new PropertyGrid();
            this.btnOk = new NButton();
            this.btnCancel = new NButton();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Location = new Point(12, 12);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = PropertySort.NoSort;
            this.propertyGrid1.Size = new Size(260, 245);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(12, 263);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(127, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "ОК";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(145, 263);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(127, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            // 
            // frmPropertyGrid
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 298);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.propertyGrid1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPropertyGrid";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Настройки";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
