/*
 * Handles events for the preferences dialog. It lets the user reorder risk-settings rows by
 * dragging, pick and preview WAV sounds, edit server connections where a click in the check column
 * leaves one row checked, and limit keystrokes while a risk grid cell is edited. The row drag is a
 * chain of handlers. MouseMove starts DoDragDrop with the row index and its RiskSettings,
 * DragEnter accepts only that payload, and DragOver stores the row under the cursor in
 * currentDragRow. CellPainting then marks that row in red, and DragDrop moves the item in
 * settingsRisk and resets currentDragRow to -1. CellBeginEdit and CellEndEdit set the tableOnedit
 * flag, which ProcessCmdKey reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SmartX.Common;
using Nevron.UI.WinForm.Controls;
using SmartX.Common.RiskManager;
using SmartX.Controls;
using SmartX.Properties;
using PelteTra;
using System.Media;


namespace SmartX.Forms
{
    public partial class FrmPreferences : frmDialog
    {
        private void dtgRiskSettings_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Drag coordinates arrive in screen space, so they are converted to grid client
                // coordinates before the hit test. A drop outside any row gives -1 and ends the
                // handler.
                Point movePort = dtgRiskSettings.PointToClient(new Point(e.X, e.Y));
                int rowIndex = dtgRiskSettings.HitTest(movePort.X, movePort.Y).RowIndex;
                if (rowIndex < 0 || rowIndex > dtgRiskSettings.Rows.Count - 1)
                    return;

                // The payload is the KeyValuePair built in MouseMove: the source row index paired
                // with that row's RiskSettings.
                object droppedData = e.Data.GetData(typeof(KeyValuePair<int,RiskSettings>));

                if (droppedData == null)
                    return;

                KeyValuePair<int, RiskSettings> data = (KeyValuePair<int, RiskSettings> )droppedData;                
                
                //Перейти на ту же строку
                if (data.Key == rowIndex)
                    return;
                // Rejects a source index that no longer lies within the grid's rows.
                if (data.Key < 0 || data.Key > dtgRiskSettings.Rows.Count - 1)
                    return;

                // settingsRisk is indexed by grid row here, as in MouseMove. With items [A,B,C,D],
                // dragging row 0 onto row 2 removes A to give [B,C,D], then inserts it at 2 to
                // give [B,C,A,D].
                settingsRisk.RemoveAt(data.Key);
                settingsRisk.Insert(rowIndex, data.Value);
                // After the insert, the moved item sits at rowIndex, so selecting that row keeps
                // it highlighted.
                dtgRiskSettings.Rows[rowIndex].Selected = true;
            }
            finally
            {
                // Runs on every exit, early returns included, so the red marker drawn by
                // CellPainting disappears after each drop attempt.
                currentDragRow = -1;
                dtgRiskSettings.Invalidate();
            }
        }

        private void dtgRiskSettings_DragEnter(object sender, DragEventArgs e)
        {

            // Only a KeyValuePair<int, RiskSettings> payload allows a Move effect. Any other
            // dragged data shows the no-drop cursor.
            if (e.Data.GetData(typeof(KeyValuePair<int, RiskSettings>)) != null)
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;

        }

        /// <summary>
        /// A drag starts only with the left button held, at least two rows present and exactly one
        /// row selected.
        /// </summary>
        private void dtgRiskSettings_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (dtgRiskSettings.Rows.Count < 2)
                return;

            if (dtgRiskSettings.SelectedRows.Count < 1)
                return;

            if (dtgRiskSettings.SelectedRows.Count > 1)
                return;

            int indexSelectedRow = dtgRiskSettings.SelectedRows[0].Index;

            // The drag begins only once the pointer leaves the selected row, so a click inside it
            // does not start one. HitTest returns -1 off the rows, which also differs from the
            // index and starts the drag.
            if (dtgRiskSettings.HitTest(e.X, e.Y).RowIndex == indexSelectedRow)
                return;

            KeyValuePair<int, RiskSettings> dragRowInfo = new KeyValuePair<int, RiskSettings>(
                indexSelectedRow, settingsRisk[indexSelectedRow]);

            // DoDragDrop does not return until the drop ends. The DragOver, DragDrop and DragLeave
            // handlers run during this call.
            DoDragDrop(dragRowInfo, DragDropEffects.Move);
        }

        private void dtgRiskSettings_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // -1 means no drop target. The bounds check also skips an index that lies beyond the
            // current row count.
            if (currentDragRow < 0 || currentDragRow >= dtgRiskSettings.RowCount)
                return;

            if (e.RowIndex == currentDragRow)
            {
                // Draws just above each cell of the target row, so across the row it forms a line
                // showing where the item will land.
                e.Graphics.DrawLine(Pens.Red, e.CellBounds.Left, e.CellBounds.Top - 1, e.CellBounds.Right, e.CellBounds.Top - 1);
            }
        }

        private void dtgRiskSettings_DragOver(object sender, DragEventArgs e)
        {
            Point movePort = dtgRiskSettings.PointToClient(new Point(e.X, e.Y));
            // Tracks the row under the cursor. Any position outside the rows maps to -1, which
            // hides the marker.
            int rowIndex = dtgRiskSettings.HitTest(movePort.X, movePort.Y).RowIndex;

            if (rowIndex<0 || rowIndex >= dtgRiskSettings.Rows.Count)
                rowIndex = -1;

            // DragOver fires on every pointer move, so the grid is repainted only when the target
            // row actually changes.
            if (currentDragRow != rowIndex)
            {
                currentDragRow = rowIndex;
                dtgRiskSettings.Invalidate();
            }
        }

        private void dtgRiskSettings_DragLeave(object sender, EventArgs e)
        {
            // Clears the marker when the drag leaves the grid without a drop.
            if (currentDragRow != -1)
            {
                currentDragRow = -1;
                dtgRiskSettings.Invalidate();
            }
            return;
        }

        private void nCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The state comes from cbxAutoReconnect, whichever control raised the event. The two
            // inputs and three labels are usable only while it is checked.
            bool enabled = cbxAutoReconnect.Checked;
            
            npdAutoreceonnectTry.Enabled = enabled;
            npdAutoReconnectTimeout.Enabled = enabled;
            
            label83.Enabled = enabled;
            label84.Enabled = enabled;
            label85.Enabled = enabled;
        }

        private void SelectSound(NTextBox textbox)
        {
            // The text box's Tag holds the current full file path. When that path's folder still
            // exists, the picker opens there.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "WAV files (*.wav)|*.wav";
            if (textbox.Tag != null && !string.IsNullOrEmpty(textbox.Tag.ToString()))
            {
                string directory = new FileInfo(textbox.Tag.ToString()).DirectoryName;
                if (Directory.Exists(directory))
                    dialog.InitialDirectory = directory;
            }
            // Only OK passes the new path to UpdateSoundTextBox. Cancel leaves the text box as it
            // was.
            if (dialog.ShowDialog() == DialogResult.OK)
                UpdateSoundTextBox(textbox, dialog.FileName);
        }

        private void PlaySound(NTextBox textbox)
        {
            // Plays the path kept in Tag. An empty path or a file that no longer exists returns
            // silently.
            string filePath = textbox.Tag.ToString();
            if (string.IsNullOrEmpty(filePath)) return;
            if (!System.IO.File.Exists(filePath)) return;

            try
            {
                // Play loads the file before playing. A file that is not valid WAV data throws,
                // and the message appears as a warning alert instead of reaching the caller.
                SoundPlayer player = new SoundPlayer(filePath);
                player.Play();
            }
            catch (Exception ex)
            {
                Program.ShowAlertMessage(ex.Message, OutputIcon.Warning, null);
            }
        }

        /// <summary>
        /// Each play/select button pair passes its own sound text box to the shared PlaySound and
        /// SelectSound helpers.
        /// </summary>
        private void btnPlayAlertSound_Click(object sender, EventArgs e)
        {
            PlaySound(txtAlertSound);
        }

        private void btnSelectAlertSound_Click(object sender, EventArgs e)
        {
            SelectSound(txtAlertSound);
        }

        private void btnPlayIQMessageSound_Click(object sender, EventArgs e)
        {
            PlaySound(txtIQMessageSound);
        }

        private void btnSelectIQMessageSound_Click(object sender, EventArgs e)
        {
            SelectSound(txtIQMessageSound);
        }

        private void btnPlayDealSound_Click(object sender, EventArgs e)
        {
            PlaySound(txtDealSound);
        }

        private void btnSelectDealSound_Click(object sender, EventArgs e)
        {
            SelectSound(txtDealSound);
        }

        private void dtgRiskSettings_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Runs only while the grid is bound to a BindingList<RiskSettings>. The row index
                // is used to find that row's symbol.
                BindingList<RiskSettings> lst = dtgRiskSettings.DataSource as BindingList<RiskSettings>;
                if (lst == null) return;

                if (e.Value == null)
                    return;

                // A cell style that already carries a NumberFormatInfo is left as it is.
                if (e.CellStyle.FormatProvider is NumberFormatInfo)
                    return;

                if (e.RowIndex > -1 && e.RowIndex < lst.Count)
                {
                    // Integers show with no decimals and no group separator, so 12500 shows as
                    // "12500" rather than "12,500".
                    if (e.Value.GetType() == typeof(System.Int32))
                    {
                        e.CellStyle.Format = "n";
                        e.CellStyle.FormatProvider = new NumberFormatInfo()
                        { NumberDecimalDigits = 0, 
                            NumberGroupSeparator = "",
                            NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator };
                    }
                    else if (e.Value.GetType() == typeof(System.Double))
                    {
                        
                        Security sec;
                        // Doubles take their decimal count from the row's security. With decimals
                        // = 4, the value 1.23456 shows as "1.2346", using the current culture's
                        // decimal separator.
                        sec = Program.DataManager.GetSymbol(lst[e.RowIndex].Symbol);
                        
                        // When GetSymbol finds no security, the format is cleared and the value
                        // keeps default formatting.
                        if (sec == null)
                        {
                            e.CellStyle.Format = "";
                            return;
                        }

                        e.CellStyle.Format = "n";
                        e.CellStyle.FormatProvider = new NumberFormatInfo()
                        { NumberDecimalDigits = sec.decimals,
                            NumberGroupSeparator = "",
                            NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator };
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception during formatting becomes a warning alert. The cell keeps whatever
                // style was set before the failure.
                Program.ShowAlertMessage(ex.Message, OutputIcon.Warning, "");
            }
        }

        private void dtgPLoss_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value == null)
                return;

            if (e.CellStyle.FormatProvider is NumberFormatInfo)
                return;

            // Doubles in dtgPLoss get two decimals and no group separator, so 1234.5 shows as
            // "1234.50".
            if (e.Value.GetType() == typeof(System.Double))
            {
                e.CellStyle.Format = "n";
                e.CellStyle.FormatProvider = new NumberFormatInfo()
                {
                    NumberDecimalDigits = 2,
                    NumberGroupSeparator = "",
                    NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator
                };
            }
        }
        
        private void ConnectionTableCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Makes CheckedColumn behave like a radio button. A click in column 1 of a data row
            // unchecks every other row.
            if (e.ColumnIndex != 1 || e.RowIndex < 0)
                return;

            for (int i = 0; i < nDataGridConnections.Rows.Count; i++)
            {
                if (i != e.RowIndex)
                    nDataGridConnections.Rows[i].Cells["CheckedColumn"].Value = false;
            }
            nDataGridConnections.BeginEdit(false);
            // Setting true outright, rather than toggling, keeps an already checked row checked
            // when it is clicked again.
            nDataGridConnections.Rows[e.RowIndex].Cells["CheckedColumn"].Value = true;
            nDataGridConnections.EndEdit();
        }

        private void nButtonAddConnection_Click(object sender, EventArgs e)
        {
            // New entries start with placeholder name and server values, port "8443" and IsCustom
            // set. Refresh redraws the grid with the added item.
            SmartXConnectionInfo newConnection = new SmartXConnectionInfo { Name = "NewConnection", Server = "Server", Port = "8443", IsCustom = true };
            ConnectionItems.Add(newConnection);

            nDataGridConnections.Refresh();
        }

        private void nButtonRemoveConnection_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = nDataGridConnections.SelectedRows;
            if (rows.Count == 0)
                return;

            // The first selected row's index is used as the position in ConnectionItems.
            int rowInd = rows[0].Index;

            SmartXConnectionInfo connToRemove = ConnectionItems[rowInd];

            ConnectionItems.RemoveAt(rowInd);
            // If the removed entry was the checked one, the first remaining entry becomes checked
            // so a server stays chosen. The bindings are then reset so the grid shows it.
            if (connToRemove.Checked && ConnectionItems.Count > 0)
            {
                ConnectionItems[0].Checked = true;
                nDataGridConnections.ResetBindings();
            }

            // Selection moves to the first row. An empty list leaves nothing selected.
            if (ConnectionItems.Count > 0)
                nDataGridConnections.Rows[0].Selected = true;

            nDataGridConnections.Refresh();
        }

        private void nDataGridConnections_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Clears any earlier error first, so a corrected value loses its mark. The grid's
            // placeholder new row is not validated.
            nDataGridConnections.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "";

            if (nDataGridConnections.Rows[e.RowIndex].IsNewRow)
                return;

            // Name AND Server
            if (e.ColumnIndex == 0 || e.ColumnIndex == 2)
            {
                // Blank or whitespace-only text in columns 0 and 2 sets an error, and e.Cancel
                // keeps the user in the cell.
                if (String.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
                {
                    nDataGridConnections.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = L.T("Недопустимое значение");
                    e.Cancel = true;
                }
            }
            
            // Port
            uint port;
            // The port in column 3 must parse as an unsigned integer, so "-1", "abc" or an empty
            // value is refused.
            if (e.ColumnIndex == 3 && !uint.TryParse(e.FormattedValue.ToString(), out port))
            {
                nDataGridConnections.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = L.T("Недопустимое значение");
                e.Cancel = true;
            }
        }

        private void nButtonTestConnection_Click(object sender, EventArgs e)
        {
            // Requires a non-empty login and password before anything is sent to the data manager.
            if (String.IsNullOrEmpty(txtLogin.Text))
            {
                UnmanagedMethods.ShowMessage(L.T("Ошибка: поле 'Логин' не может быть пустым!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (String.IsNullOrEmpty(txtPassword.Text))
            {
                UnmanagedMethods.ShowMessage(L.T("Ошибка: поле 'Пароль' не может быть пустым!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //задаем логин и пароль
            Program.dataManagerInternal.SetUserNameAndPassword(txtLogin.Text, txtPassword.Text);
            // The first checked entry is the server used. The credentials are already set at this
            // point, so a failure here leaves the new ones in place.
            SmartXConnectionInfo selectedServer = ConnectionItems.FirstOrDefault(c => c.Checked);
            if (selectedServer == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Ошибка: выбранный сервер не должен быть пустым!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            int port;
            // Port text such as "84a3" stops the test with a message instead of reconnecting.
            if (!int.TryParse(selectedServer.Port, out port))
            {
                UnmanagedMethods.ShowMessage(L.T("Ошибка: неверно введен порт!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // ToList makes a new list, so later adds or removes in ConnectionItems do not change
            // Program.ConnectionInfos. The reconnect then uses this list.
            Program.ConnectionInfos = ConnectionItems.ToList();
            Program.MainForm.PerformReconnect();
        }

        private void nCheckBoxDefaultPortfolio_CheckedChanged(object sender, EventArgs e)
        {
            // The default portfolio combo box is usable only while its checkbox is checked.
            nComboBoxDefaultPortfolio.Enabled = nCheckBoxDefaultPortfolio.Checked;
        }

        private void nDataGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // In the DarkGray scheme the edited cell's text turns black here, and CellEndEdit
            // turns it white again.
            if (NUIManager.Palette.Scheme == ColorScheme.DarkGray)
            {
                ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Black;
            }

            //risk panel
            if (sender == dtgRiskSettings || sender == dtgPLoss)
            {
                // Set only for dtgRiskSettings and dtgPLoss, so ProcessCmdKey filters keys only
                // while one of those grids is editing.
                tableOnedit = true;
            }
            else
            {
                tableOnedit = false;
            }
        }

        private void nDataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (NUIManager.Palette.Scheme == ColorScheme.DarkGray)
            {
                ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.White;
            }
            // Any grid that finishes an edit clears the flag, whichever grid raised the event.
            tableOnedit = false;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Outside a risk-grid edit, every key gets the base form handling.
            if (!tableOnedit)
                return base.ProcessCmdKey(ref msg, keyData);
            
            // Returning false means the key is not handled as a command. Digits, navigation,
            // Backspace, Delete and minus therefore go to the cell editor as normal input.
            switch (keyData)
            {
                case Keys.D0:
                case Keys.D9:
                case Keys.D1:
                case Keys.D2:
                case Keys.D3:
                case Keys.D4:
                case Keys.D5:
                case Keys.D6:
                case Keys.D7:
                case Keys.D8:
                case Keys.Home:
                case Keys.End:
                case Keys.Left:
                case Keys.Right:
                case Keys.Back:
                case Keys.Delete:
                case Keys.OemMinus:
                    return false;
            }
            //символы, набранные с Shift
            if (keyData == (Keys.Shift | Keys.OemMinus) || keyData == (Keys.Shift | Keys.Oemplus)
                 || keyData == (Keys.Shift | Keys.Oemtilde) || keyData == (Keys.Shift | Keys.Oem5)
                 || (keyData >= (Keys.Shift | Keys.A) && keyData <= (Keys.Shift | Keys.Z))
                 || keyData == (Keys.Shift | Keys.OemOpenBrackets) || keyData == (Keys.Shift | Keys.Oem6)
                 || keyData == (Keys.Shift | Keys.OemBackslash) || keyData == (Keys.Shift | Keys.Oemcomma)
                 || keyData == (Keys.Shift | Keys.OemPeriod) || keyData == (Keys.Shift | Keys.Add)
                 || keyData == (Keys.Shift | Keys.OemQuestion) || keyData == (Keys.Shift | Keys.OemQuotes)
                 || keyData == (Keys.Shift | Keys.OemSemicolon))
            {
                // Returning true marks the key as handled, so shifted letters and shifted symbols
                // never reach the cell.
                return true;
            }
            else if ((keyData >= Keys.A && keyData <= Keys.Z) || keyData == Keys.OemSemicolon || keyData == Keys.Oemtilde || keyData == Keys.OemOpenBrackets || keyData == Keys.Oem5 || keyData == Keys.Oemplus || keyData == Keys.Oem6 || keyData == Keys.OemQuotes || keyData == Keys.Oem8 || keyData == Keys.OemBackslash || keyData == Keys.Add)
            {
                // Unshifted letters and these punctuation keys are swallowed the same way.
                return true;
            }
            //ввод точки
            else if ((msg.LParam.ToInt64() & 5439489) == 5439489
                    && keyData != (Keys.Control | Keys.ControlKey) || keyData == Keys.Oemcomma
                    || (msg.LParam.ToInt64() & 16711680) == 3407872)
            {
                // SendKeys reaches no cell under Mono: the dot goes into the cell's editor itself.
                (FromHandle(msg.HWnd) as TextBox)?.Paste(".");
                // The key is consumed after the paste, so its own character is not typed as well.
                // If the target window is not a TextBox, nothing is inserted, but the key is still
                // consumed.
                return true;
            }
            // Keys not matched above get the base form handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void cbSaveLogin_CheckedChanged(object sender, EventArgs e)
        {
            // When checked, the saved login and password fill the fields. An empty saved password
            // stays empty rather than being decrypted.
            if (cbSaveLogin.Checked)
            {
                txtLogin.Text = Settings.Default.Username;
                string password = Settings.Default.Password;

                // parol must be not empty and encrypt with login
                txtPassword.Text = string.IsNullOrEmpty(password) ? "" : Cryptography.Decrypt(password, txtLogin.Text);

                txtLogin.Enabled = true;
                txtPassword.Enabled = true;
            }
            else
            {
                // Unchecking clears both fields and disables them, so no credentials stay visible.
                txtLogin.Text = "";
                txtPassword.Text = "";
                txtLogin.Enabled = false;
                txtPassword.Enabled = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only when disposing is true, not on
            // the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
