using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

namespace SmartX.Forms;

partial class frmStringValue
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    private NButton btnOK;
    private NDecorator StringValueForm;
    private NButton btnCancel;

    public NTextBox npd_value;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(frmStringValue));
        btnOK = new NButton();
        StringValueForm = new NDecorator();
        npd_value = new NTextBox();
        btnCancel = new NButton();
        StringValueForm.BeginInit();
        StringValueForm.SuspendLayout();
        SuspendLayout();
        // 
        // btnOK
        // 
        btnOK.DialogResult = DialogResult.OK;
        btnOK.Location = new Point(25, 32);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(75, 20);
        btnOK.TabIndex = 1;
        btnOK.Text = "OK";
        btnOK.UseVisualStyleBackColor = false;
        // 
        // StringValueForm
        // 
        StringValueForm.Controls.Add(npd_value);
        StringValueForm.Controls.Add(btnCancel);
        StringValueForm.Controls.Add(btnOK);
        StringValueForm.Dock = DockStyle.Fill;
        StringValueForm.Location = new Point(0, 0);
        StringValueForm.Name = "StringValueForm";
        StringValueForm.Size = new Size(257, 60);
        StringValueForm.TabIndex = 6;
        StringValueForm.Text = "StringValueForm";
        // 
        // npd_value
        // 
        npd_value.Location = new Point(6, 6);
        npd_value.MaxLength = 40;
        npd_value.Name = "npd_value";
        npd_value.Size = new Size(246, 20);
        npd_value.TabIndex = 2;
        npd_value.Text = "ЖЖЖЖЖЖЖЖЖЖЖЖЖЖЖЖЖЖЖЖ";
        // 
        // btnCancel
        // 
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new Point(150, 32);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(75, 20);
        btnCancel.TabIndex = 1;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = false;
        // 
        // frmStringValue
        // 
        AcceptButton = btnOK;
        AutoScaleMode = AutoScaleMode.None;
        CancelButton = btnCancel;
        ClientSize = new Size(257, 60);
        Controls.Add(StringValueForm);
        FormBorderStyle = FormBorderStyle.None;
        Icon = (Icon)resources.GetObject("$this.Icon");
        Name = "frmStringValue";
        StartPosition = FormStartPosition.Manual;
        Text = "StringValueForm";
        StringValueForm.EndInit();
        StringValueForm.ResumeLayout(false);
        StringValueForm.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
    }
