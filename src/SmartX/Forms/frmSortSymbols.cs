/*
 * Lets the user reorder the symbol wrappers taken from a container control and writes the new
 * order back when the form closes, but only if something moved. Each list row shows a wrapper's
 * ticker as text and holds the wrapper itself in Tag, so text and Tag must always travel together.
 * Rows move either by dragging, where mouse down records the start row, moving onto another row
 * starts a move drag and dropping reinserts the item, or by the Up and Down menu items, which swap
 * neighbouring rows. Every successful move sets m_Changed, which OnClosing checks before
 * rebuilding the order from the Tags.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Nevron.UI.WinForm.Controls;
using SmartX.Controls.TableControl.Portfolio;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Common;

namespace SmartX.Forms;

public partial class frmSortSymbols<T> : TerminalForm
{
    /// <summary>
    /// Row pressed with the left button, or -1 when none; it is carried as the drag payload.
    /// </summary>
    private int m_MouseIdx = -1;
    private readonly IContainerControl<SymbolWrapper<T>> m_Ctrl;
    /// <summary>
    /// Without this flag OnClosing leaves the control's order untouched.
    /// </summary>
    private bool m_Changed;

    public frmSortSymbols(IContainerControl<SymbolWrapper<T>> ctrl)
    {
        InitializeComponent();
        InitializeComponent2();

        m_Menu.Renderer = new NStyleSimpleRenderer();

        // With no control the list stays empty and no drag handlers are attached; OnClosing also
        // skips the write-back because m_Ctrl stays null.
        if (ctrl == null)
            return;

        m_Ctrl = ctrl;

        foreach (SymbolWrapper<T> sym in m_Ctrl.GetItems())
        {
            int index = nListBox1.Items.Add(sym.Security.tiker);
            nListBox1.Items[index].Tag = sym;
        }

        nListBox1.DragDrop += nListBox1_DragDrop;
        nListBox1.DragEnter += nListBox1_DragEnter;
        nListBox1.DragOver += nListBox1_DragOver;
        nListBox1.MouseMove += nListBox1_MouseMove;
        nListBox1.MouseDown += nListBox1_MouseDown;

        Palette = NUIManager.Palette;
        mnuUp.ForeColor = NUIManager.Palette.WindowText;
        mnuDown.ForeColor = NUIManager.Palette.WindowText;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        if (m_Changed && (m_Ctrl != null))
        {
            // Built in row order from Tags, so element i is the wrapper shown on row i.
            SymbolWrapper<T>[] syms = new SymbolWrapper<T>[nListBox1.Items.Count];
            for (int i = 0; i < syms.Length; i++)
                syms[i] = nListBox1.Items[i].Tag as SymbolWrapper<T>;
            m_Ctrl.SetItems(syms);
        }
        base.OnClosing(e);
    }

    private void nListBox1_MouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Left)
            return;

        // A press on no row gives a negative index, which MouseMove treats as no drag source.
        m_MouseIdx = nListBox1.IndexFromPoint(e.X, e.Y);
    }

    private void nListBox1_MouseMove(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Left)
            return;

        var idx = nListBox1.IndexFromPoint(e.X, e.Y);
        // The drag starts only once the pointer reaches a different row, so a plain click never
        // starts one.
        if (m_MouseIdx < 0 || idx == m_MouseIdx)
            return;

        // The start row is passed as an int, which DragDrop reads back with GetData(typeof(int)).
        DoDragDrop(m_MouseIdx, DragDropEffects.Move);
    }

    private void nListBox1_DragEnter(object sender, DragEventArgs e)
    {
        e.Effect = DragDropEffects.Move;
    }

    private void nListBox1_DragDrop(object sender, DragEventArgs e)
    {
        int idxFrom = (int)e.Data.GetData(typeof(int));
        var item = nListBox1.Items[idxFrom];

        // The drop point is in screen coordinates, hence PointToClient.
        int idxTo = nListBox1.IndexFromPoint(nListBox1.PointToClient(new Point(e.X, e.Y)));

        if (idxTo < 0)
            return;

        if (idxFrom == idxTo)
            return;

        m_Changed = true;
        // Example: dropping row 0 onto row 2 of [A,B,C,D] gives [B,C,D] after removal, then
        // [B,C,A,D], so A lands on the row it was dropped on.
        nListBox1.Items.RemoveAt(idxFrom);
        nListBox1.Items.Insert(idxTo, item);
        nListBox1.SelectedIndex = idxTo;
        nListBox1.Refresh();
    }

    private void nListBox1_DragOver(object sender, DragEventArgs e)
    {
        int idx = nListBox1.IndexFromPoint(nListBox1.PointToClient(new Point(e.X, e.Y)));
        if (idx < 0)
            return;

        // Selecting the hovered row shows where the drop will land.
        nListBox1.SelectedIndex = idx;
    }

    private void mnuUp_Click(object sender, EventArgs e)
    {
        int idx = nListBox1.SelectedIndex;
        if (idx < 1)
            return;

        int count = nListBox1.Items.Count;
        if (idx >= count)
            return;

        // Rows are not moved; Tag and Text are swapped with the row above and the selection
        // follows, so selected row 3 becomes row 2.
        int idxTo = idx - 1;

        m_Changed = true;
        SymbolWrapper<T> sym = nListBox1.Items[idxTo].Tag as SymbolWrapper<T>;
        nListBox1.Items[idxTo].Tag = nListBox1.Items[idx].Tag;
        nListBox1.Items[idxTo].Text = nListBox1.Items[idx].Text;
        nListBox1.Items[idx].Tag = sym;
        nListBox1.Items[idx].Text = sym.Security.tiker;
        nListBox1.SelectedIndex = idxTo;
        nListBox1.Refresh();
    }

    private void mnuDown_Click(object sender, EventArgs e)
    {
        int idx = nListBox1.SelectedIndex;
        if (idx < 0)
            return;

        int count = nListBox1.Items.Count;
        // Rules out the last row: with 5 rows only rows 0 to 3 can move down.
        if (idx > count - 2)
            return;

        int idxTo = idx + 1;

        m_Changed = true;
        SymbolWrapper<T> sym = nListBox1.Items[idxTo].Tag as SymbolWrapper<T>;
        nListBox1.Items[idxTo].Tag = nListBox1.Items[idx].Tag;
        nListBox1.Items[idxTo].Text = nListBox1.Items[idx].Text;
        nListBox1.Items[idx].Tag = sym;
        nListBox1.Items[idx].Text = sym.Security.tiker;
        nListBox1.SelectedIndex = idxTo;
        nListBox1.Refresh();
    }

    /// <summary>
    /// Replaces the Designer's menu and title texts with the results of L.T for the same strings.
    /// </summary>
    private void InitializeComponent2()
    {
        mnuUp.Text = L.T("↑ Вверх");
        mnuDown.Text = L.T("↓ Вниз");
        Text = L.T("Порядок котировок");
    }
}
