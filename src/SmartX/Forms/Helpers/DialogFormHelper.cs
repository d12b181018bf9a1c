/*
 * Opens dialogs and forms near the mouse cursor, kept within the parent's screen.
 * ShowItemSelectionDialog wraps frmChoise and returns its SelectedItems on OK, or null otherwise.
 * The Show methods first call PrepareFormLocation, which applies GetDialogLocation only when a
 * parent is given.
 */
using SmartX.Common;
using SmartX.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SmartX.Controls.Parents;

namespace SmartX.Forms.Helpers
{
    public static class DialogFormHelper
    {
        public static IEnumerable<SelectedItem<object>> ShowItemSelectionDialog(string[] items, HashSet<int> selectedIndexes,
            object[] tags = null, InfoControl parent = null)
        {
            var form = new frmChoise(items, selectedIndexes, tags);

            if (form.ShowDialogOnMousePosition(parent) == DialogResult.OK)
                return form.SelectedItems;

            return null;
        }

        public static IEnumerable<SelectedItem<object>> ShowItemSelectionDialog(this InfoControl parent, string[] items, HashSet<int> selectedIndexes,
            object[] tags = null) => ShowItemSelectionDialog(items, selectedIndexes, tags, parent);

        public static DialogResult ShowDialogOnMousePosition(this Form dialogForm, Form parent = null)
        {
            PrepareFormLocation(dialogForm, parent);

            return parent is null ? dialogForm.ShowDialog() : dialogForm.ShowDialog(parent);
        }

        public static void ShowFormOnMousePosition(this Form form, Form parent = null)
        {
            PrepareFormLocation(form, parent);

            form.Show();
        }

        private static void PrepareFormLocation(Form form, Form parent)
        {
            // Without a parent, the form keeps its own StartPosition and Location.
            if (parent is null)
                return;

            form.StartPosition = FormStartPosition.Manual;
            form.Location = GetDialogLocation(parent, form);
        }

        public static Point GetDialogLocation(this Form parent, Form dialogForm, Point? dialogPoint = null)
        {
            var windowScreen = Screen.FromControl(parent);

            var pnt = dialogPoint ?? Cursor.Position;

            // Moves the point up and left by a quarter of the dialog's size, so the cursor falls
            // inside the dialog.
            pnt.X -= dialogForm.Width / 4;
            pnt.Y -= dialogForm.Height / 4;

            // Integer division snaps the point to a multiple of the screen size. For example, with
            // a 1920x1080 screen, a 400x300 dialog and the cursor at (1900, 500), pnt becomes
            // (1800, 425) and the origin is (0, 0), so x = min(1800, 1510) = 1510 and y = min(425,
            // 740) = 425.
            int currentScreenX = (pnt.X / windowScreen.Bounds.Width) * windowScreen.Bounds.Width,
                currentScreenY = (pnt.Y / windowScreen.Bounds.Height) * windowScreen.Bounds.Height;

            // The Min calls keep a 10-pixel gap on the right and a 40-pixel gap at the bottom. The
            // Max calls then keep a 20-pixel gap on the left and at the top, and they win when the
            // dialog is larger than the screen.
            var x = Math.Min(pnt.X, currentScreenX + (windowScreen.Bounds.Width - dialogForm.Width - 10));
            var y = Math.Min(pnt.Y, currentScreenY + (windowScreen.Bounds.Height - dialogForm.Height - 40));
            x = Math.Max(x, currentScreenX + 20);
            y = Math.Max(y, currentScreenY + 20);

            return new Point(x, y);
        }
    }
}
