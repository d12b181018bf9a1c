/*
 * Handles the main form's toolbar and tab events: bulk cancelling of open limit orders, keeping
 * floating dock windows attached to the selected tab, the tab context menu, and laying out the top
 * tool strips. The layout methods share _otherStrips, _currentHeight and loc_pos. MouseUp records
 * each visible strip's position and width in _otherStrips, then lines the strips up from the left.
 * GetWidth and GetTop read that recorded data back to work out offsets.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using Nevron;
using Nevron.UI.WinForm.Controls;
using SmartAssembly.Attributes;
using Ionic.Zip;
using SmartX.Common;
using SmartX.Common.DataManager;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls.Docking;
using SmartX.Properties;
using PelteTra;
using System.Collections;
using Nevron.UI;

namespace SmartX.Forms
{
    partial class frmMain : TerminalForm
    {
        /// <summary>
        /// Does nothing while the data manager is disconnected. If the sender is none of the three
        /// cancel items, the list stays empty and the method returns before asking anything.
        /// </summary>
        private void mnuCancel_Click(object sender, EventArgs e)
		{
            if (!Program.DataManager.Connected)
                return;

            IList<MyOrder> orders = new List<MyOrder>();
            string sideSuffix = "";

            if (sender == mnuCancelAll)
            {
                // Hidden portfolios are skipped, and only LIMIT orders are kept from every other
                // portfolio. The list is built once here, so the confirmation count matches
                // exactly what is cancelled below.
                orders = new List<MyOrder>(Program.DataManager.GetPortfolios()
                    .Where(calc => !calc.IsToBeHidden())
                    .SelectMany(calc => calc.GetAllOrders(), (calc, order) => new { calc, order })
                    .Where(a => a.order.type == MyOrder.OrderType.LIMIT)
                    .Select(a => a.order));
                sideSuffix = L.T(" (все заявки)");
            }

            if (sender == mnuCancelBuy)
            {
                orders = new List<MyOrder>(Program.DataManager.GetPortfolios()
                    .Where(calc => !calc.IsToBeHidden())
                    .SelectMany(calc => calc.GetBuyOrders(), (calc, order) => new { calc, order })
                    .Where(a => a.order.type == MyOrder.OrderType.LIMIT)
                    .Select(a => a.order));
                sideSuffix = L.T(" на покупку");
            }

            if (sender == mnuCancelSell)
            {
                orders = new List<MyOrder>(Program.DataManager.GetPortfolios()
                    .Where(calc => !calc.IsToBeHidden())
                    .SelectMany(calc => calc.GetSellOrders(), (calc, order) => new { calc, order })
                    .Where(a => a.order.type == MyOrder.OrderType.LIMIT)
                    .Select(a => a.order));
                sideSuffix = L.T(" на продажу");
            }


            if (orders.Count < 1)
                return;

            // When confirmation is on, the prompt gives the number with a plural form chosen for
            // it, plus the side suffix. Any answer other than OK cancels nothing.
            if (Properties.Settings.Default.ConfimOrders)
                if (UnmanagedMethods.ShowMessage(L.T("Отменить ") +
                     MStringBuilder.GetCountString(orders.Count, L.T("заявку"), L.T("заявки"), L.T("заявок")) + sideSuffix + "?",
                    "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    return;

            // Sends one cancel request per order, in list order, passing the order's own
            // portfolio, id, exchange, security and type.
            foreach (MyOrder order in orders)
                Program.DataManager.CancelOrder(order.portfolio, order.id, order.exchange, order.security, order.type);
        }

        /// <summary>
        /// Moves every floating window that belongs to another tab's DockPanel onto the selected
        /// tab's panel, so floating windows follow the active tab.
        /// </summary>
        private void DockTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            // Caps Float_replace calls at 100 in total across all tabs. Because i is stepped back
            // after each move, this cap also ends the loop if a content stays at its index.
            int cnt = 100;

            for (int k = 0; k < DockTabControl.TabPages.Count; k++)
            {
                var pnl = (DockPanel)Program.MainForm.DockTabControl.TabPages[k].Controls[0];

                for (int i = 0; i < pnl.Contents.Count; i++)
                {
                    if (cnt <= 0)
                        break;

                    IDockContent frm = pnl.Contents[i];
                    try
                    {
                        // Only floating windows are moved; docked ones stay with their own tab.
                        if (frm.DockHandler.DockState != DockState.Float) continue;

                        var selectedPanel = (DockPanel)Program.MainForm.DockTabControl.TabPages[selectedIndex].Controls[0];

                        if (frm.DockHandler.DockPanel != selectedPanel)
                        {
                            Float_replace(frm, selectedIndex);
                            // Steps back so the item now at index i is checked on the next pass.
                            i--;
                            cnt--;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void DockTabControl_MouseClick(object sender, MouseEventArgs e)
        {
            // On right-click, the menu items are recoloured to the current palette and the menu
            // opens at the cursor's screen position. Delete is only enabled while more than one
            // tab remains.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                cmd_add.ForeColor = NUIManager.Palette.MenuText;
                cmd_del.ForeColor = NUIManager.Palette.MenuText;
                cmd_ren.ForeColor = NUIManager.Palette.MenuText;


                cmd_del.Enabled = DockTabControl.TabPages.Count > 1;

                Point p = new Point(Cursor.Position.X, Cursor.Position.Y);
                contextMenuTabs.Show(p);
            }
        }

        private void m_ToolsConnection_MouseUp(object sender, MouseEventArgs e)
        {
            // Resets the running height used by GetTop before the strips are re-laid out.
            _currentHeight = 0;

            bool isFirst = true;
            foreach (ToolStrip ts in m_ToolPanelTop.Controls)
                ts.AllowDrop = false;

            // Visible strips are recorded in control-collection order and laid out in that order.
            // The first goes to (0,0) and each later one goes to its right.
            foreach (var ctrl in m_ToolPanelTop.Controls)
            {
                if (ctrl is ToolStrip ts)
                {
                    if (ts.Visible)
                    {
                        // Records Top before MoveToPosition sets it to 0, so _otherStrips keeps
                        // each strip's row from before the layout.
                        _otherStrips.Add(new OtherStrips { Top = ts.Top, Width = ts.Width, Name = ts.Name });
                        MoveToPosition(ts, isFirst);
                        isFirst = false;
                    }
                }
            }
        }

        private void m_ToolStrip_DragDrop(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// For example, if the first strip is 120 wide, the second goes to x=120. If that one is 80
        /// wide, the third goes to x=200. All strips sit at y=0.
        /// </summary>
        private void MoveToPosition(ToolStrip toolStrip, bool isFirst)
        {
            //DO THE FACT POSITIONING
            if (isFirst)
            {
                toolStrip.Visible = false;
                toolStrip.Location = new Point(0, 0);
                toolStrip.Visible = true;
                loc_pos = toolStrip; //know the first location to be able to place other strips near to it
            }
            else
            {
                toolStrip.Visible = false;
                // Each later strip is placed to the right of the one before it, at an offset equal
                // to that strip's Width.
                toolStrip.Location = new Point(loc_pos.Location.X + loc_pos.Width, 0);
                toolStrip.Visible = true;
                loc_pos = toolStrip;
            }
        }

        /// <summary>
        /// Returns 0 and isInline=false when no other recorded strip shares ts's Top. Otherwise it
        /// sums the widths of recorded entries whose width equals ts's and adds 22. For example,
        /// two recorded entries 100 wide and ts also 100 wide give 222.
        /// </summary>
        private int GetWidth(ToolStrip ts, out bool isInline)
        {
            var pos = 0;
            isInline = false;
            foreach (var o in _otherStrips)
                if (o.Name != ts.Name)
                    if (o.Top == ts.Top)
                    {
                        isInline = true;
                        break;
                    }

            if (!isInline) return pos;

            //if is inline
            foreach (var o in _otherStrips)
            {
                if (o.Width == ts.Width)
                    pos += o.Width;
            }
            return pos + 22;
        }

        /// <summary>
        /// Returns the Top of another recorded strip on the same row. If there is none, it adds
        /// ts's height to _currentHeight and returns the new total, so strips 25 high on separate
        /// rows get 25, then 50.
        /// </summary>
        private int GetTop(ToolStrip ts)
        {
            foreach (var o in _otherStrips)
            {
                if (o.Name == ts.Name) continue;
                if (o.Top == ts.Top)
                {
                    return o.Top;
                }
            }
            _currentHeight += ts.Height;
            return _currentHeight;
        }

        /// <summary>
        /// Adds no cleanup of its own; disposal is left entirely to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
