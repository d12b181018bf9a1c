/*
 * Asks for one line of text, read and written through Value. On load the whole text is selected;
 * closing with OK is cancelled while the box is empty.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;

namespace SmartX.Forms;

public sealed partial class frmStringValue : frmDialog
{
    public string Value
    {
        get { return npd_value.Text; }
        set { npd_value.Text = value; }
    }

    public frmStringValue()
    {
        InitializeComponent();
        Palette = NUIManager.Palette;
        Text = L.T("Введите значение");
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        npd_value.Select();
        npd_value.Select(0, npd_value.Text.Length);
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);

        if (npd_value.Text == "" && DialogResult == DialogResult.OK)
        {
            e.Cancel = true;
        }
    }
}
