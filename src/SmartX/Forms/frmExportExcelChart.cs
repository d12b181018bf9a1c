/*
 * A dialog that stacks label and control rows from the top, then sizes its height to fit the last
 * row. Each setting is a property that the caller sets before ShowDialog and reads after OK. The
 * number and date setters clamp values into the control's range, because out-of-range values make
 * the control throw. OK closes the dialog without checking anything, so an empty path or sheet
 * name passes through.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartX.Common;

namespace SmartX.Forms
{
    /// <summary>
    /// Settings of a chart export to a spreadsheet: the book and sheet, the first cell, a header
    /// row, empty cells for zero values, and which bars (the last bar to export and how many bars
    /// back from it).
    /// </summary>
    internal sealed class frmExportExcelChart : frmDialog
    {
        private readonly TextBox txtFilePath = new TextBox();
        private readonly Button cmdBrowse = new Button();
        private readonly TextBox txtSheetName = new TextBox();
        private readonly NumericUpDown numStartRow = new NumericUpDown();
        private readonly NumericUpDown numStartColumn = new NumericUpDown();
        private readonly CheckBox chkHeader = new CheckBox();
        private readonly CheckBox chkClearZero = new CheckBox();
        private readonly DateTimePicker dtpFromDate = new DateTimePicker();
        private readonly NumericUpDown numBarsCount = new NumericUpDown();
        private readonly Button cmdOK = new Button();
        private readonly Button cmdCancel = new Button();

        public frmExportExcelChart()
        {
            // The window title comes from FormatHelper.ExportNameApp.
            Text = FormatHelperText();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // A provisional size that sets ClientSize.Width for the button positions. The height
            // is replaced once the last row is known.
            ClientSize = new Size(420, 300);

            // y is the top of the next row, and AddRow moves it 30 px down.
            int y = 12;
            AddRow(L.T("Файл"), txtFilePath, ref y, 250);
            cmdBrowse.Text = "...";
            // The button is placed from the file box's Top, so the file row must be added first.
            cmdBrowse.SetBounds(380, txtFilePath.Top - 1, 28, 23);
            cmdBrowse.Click += CmdBrowseOnClick;
            Controls.Add(cmdBrowse);
            AddRow(L.T("Лист"), txtSheetName, ref y, 150);
            // Row and column both start at 1 and stay within 1 to 10000.
            numStartRow.Minimum = numStartColumn.Minimum = 1;
            numStartRow.Maximum = numStartColumn.Maximum = 10000;
            AddRow(L.T("Начальная строка"), numStartRow, ref y, 80);
            AddRow(L.T("Начальный столбец"), numStartColumn, ref y, 80);
            dtpFromDate.Format = DateTimePickerFormat.Custom;
            dtpFromDate.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            AddRow(L.T("Время с"), dtpFromDate, ref y, 160);
            numBarsCount.Minimum = 0;
            numBarsCount.Maximum = 1000000;
            AddRow(L.T("Количество свечей"), numBarsCount, ref y, 80);
            chkHeader.Text = L.T("Заголовок");
            chkHeader.SetBounds(12, y, 190, 20);
            chkClearZero.Text = L.T("Не выводить нулевые значения");
            chkClearZero.SetBounds(200, y, 210, 20);
            Controls.Add(chkHeader);
            Controls.Add(chkClearZero);
            // Both check boxes share one row, and the 34 px step leaves a gap before the buttons.
            y += 34;

            cmdOK.Text = "OK";
            cmdOK.DialogResult = DialogResult.OK;
            // Right-aligned against width 420: OK sits at 240 and Cancel at 328, which leaves a 12
            // px right margin.
            cmdOK.SetBounds(ClientSize.Width - 180, y, 80, 25);
            cmdCancel.Text = L.T("Отмена");
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.SetBounds(ClientSize.Width - 92, y, 80, 25);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            // Fits the buttons: six rows plus the check-box row put y at 12+6*30+34=226, so the
            // height becomes 263.
            ClientSize = new Size(420, y + 37);
        }

        private static string FormatHelperText()
        {
            return Common.Helpers.FormatHelper.ExportNameApp();
        }

        private void AddRow(string caption, Control control, ref int y, int width)
        {
            var label = new Label { Text = caption, AutoSize = false };
            // The label sits 3 px lower so its text lines up with the 23 px control.
            label.SetBounds(12, y + 3, 150, 20);
            control.SetBounds(170, y, width, 23);
            Controls.Add(label);
            Controls.Add(control);
            y += 30;
        }

        private void CmdBrowseOnClick(object sender, EventArgs e)
        {
            // Starts from the current path and shows no overwrite prompt when an existing file is
            // chosen.
            using (var dlg = new SaveFileDialog { Filter = "Excel|*.xlsx|*.*|*.*", FileName = FilePath, OverwritePrompt = false })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    FilePath = dlg.FileName;
        }

        internal string FilePath
        {
            get => txtFilePath.Text;
            // A null path is stored as an empty string.
            set => txtFilePath.Text = value ?? "";
        }

        internal string SheetName
        {
            get => txtSheetName.Text;
            set => txtSheetName.Text = value ?? "";
        }

        internal int StartRow
        {
            get => (int)numStartRow.Value;
            // Clamped before assignment: 0 becomes 1 and 20000 becomes 10000.
            set => numStartRow.Value = Math.Max(numStartRow.Minimum, Math.Min(numStartRow.Maximum, value));
        }

        internal int StartColumn
        {
            get => (int)numStartColumn.Value;
            set => numStartColumn.Value = Math.Max(numStartColumn.Minimum, Math.Min(numStartColumn.Maximum, value));
        }

        internal bool Header
        {
            get => chkHeader.Checked;
            set => chkHeader.Checked = value;
        }

        internal bool ClearZeroValues
        {
            get => chkClearZero.Checked;
            set => chkClearZero.Checked = value;
        }

        /// <summary>
        /// Time of the last bar to export.
        /// </summary>
        internal DateTime FromDate
        {
            get => dtpFromDate.Value;
            // Clamped to the picker's MinDate and MaxDate, so DateTime.MinValue becomes MinDate.
            set => dtpFromDate.Value = value < dtpFromDate.MinDate ? dtpFromDate.MinDate : value > dtpFromDate.MaxDate ? dtpFromDate.MaxDate : value;
        }

        internal int BarsCount
        {
            get => (int)numBarsCount.Value;
            // A negative count becomes 0, and anything above 1000000 becomes 1000000.
            set => numBarsCount.Value = Math.Max(numBarsCount.Minimum, Math.Min(numBarsCount.Maximum, value));
        }

        /// <summary>
        /// All loaded bars are exported: the bars can't be chosen.
        /// </summary>
        internal void SetPeriodDisable()
        {
            // Disabled controls keep their values, so FromDate and BarsCount still return whatever
            // was set.
            dtpFromDate.Enabled = false;
            numBarsCount.Enabled = false;
        }
    }
}
