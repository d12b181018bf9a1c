/*
 * Builds and submits one price or volume alert through a modal form. The constructor stores the
 * read-only flag, lays out the controls and then loads the given alert into them, in that order,
 * because the layout reads the flag and the loading needs the controls. Loading and leaving the
 * symbol box both call SetDecimals, which gives the value box the symbol's precision and step. On
 * OK the symbol and the account for its exchange are looked up, and the alert is passed to the
 * data manager; any failure shows a message and keeps the form open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using PelteTra;
using SmartX.Common;

namespace SmartX.Forms
{
    /// <summary>
    /// A server alert: on a symbol, when its last price, bid, ask or day volume falls to or rises
    /// to a value, within a number of days; when it fires the terminal shows a message and/or
    /// plays the alert sound of the preferences. OK sends it to the server as a new alert (an
    /// alert that is changed is sent anew, the caller removes the old one). Read-only, it only
    /// shows an alert.
    /// </summary>
    internal class frmNewAlert : TerminalForm
    {
        /// <summary>
        /// Last price, bid, ask, day volume: Alert.AlertField is the index plus 1.
        /// </summary>
        internal readonly NComboBox cbxSource = new NComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// 0: falls to the value, 1: rises to it (Alert.AlertCondition is the index plus 1).
        /// </summary>
        internal readonly NComboBox cbxCondition = new NComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        private readonly TextBox txtSymbol = new TextBox();
        private readonly NumericUpDown numValue = new NumericUpDown { Maximum = 1000000000m, Minimum = 0m, DecimalPlaces = 4 };
        private readonly NumericUpDown numDays = new NumericUpDown { Minimum = 1, Maximum = 365, Value = 30 };
        private readonly CheckBox chkMessage = new CheckBox { Checked = true, AutoSize = true };
        private readonly CheckBox chkSound = new CheckBox { AutoSize = true };
        private readonly Button btnOk = new Button { DialogResult = DialogResult.None };
        private readonly Button btnCancel = new Button { DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Set once before the layout is built, and read there to choose the button texts, the
        /// cancel key and which inputs are disabled.
        /// </summary>
        private readonly bool readOnly;

        /// <summary>
        /// A new, editable alert with a 30-day term; its other fields are at their defaults and
        /// fall back to the first choices in Fill.
        /// </summary>
        public frmNewAlert()
            : this(new Alert { days = 30 }, false)
        {
        }

        /// <summary>
        /// Shows the alert without letting it change.
        /// </summary>
        public frmNewAlert(Alert alert)
            : this(alert, true)
        {
        }

        public frmNewAlert(Alert alert, bool readOnly)
        {
            // Must come before InitializeComponent, which reads it.
            this.readOnly = readOnly;
            InitializeComponent();
            Fill(alert);
        }

        private void InitializeComponent()
        {
            Text = L.T("Оповещение");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ForeColor = NUIManager.Palette.ControlText;

            cbxSource.Items.Add(L.T("Последняя цена"));
            cbxSource.Items.Add(L.T("Покупка (Bid)"));
            cbxSource.Items.Add(L.T("Продажа (Ask)"));
            cbxSource.Items.Add(L.T("Объем за день"));
            cbxCondition.Items.Add(L.T("Меньше или равно"));
            cbxCondition.Items.Add(L.T("Больше или равно"));
            chkMessage.Text = L.T("Показать сообщение");
            chkSound.Text = L.T("Проиграть звук");
            btnOk.Text = readOnly ? L.T("Закрыть") : L.T("OK");
            btnCancel.Text = L.T("Отмена");

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, Padding = new Padding(6), AutoSize = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 34));
            AddRow(table, L.T("Инструмент"), txtSymbol);
            AddRow(table, L.T("Поле"), cbxSource);
            AddRow(table, L.T("Условие"), cbxCondition);
            AddRow(table, L.T("Значение"), numValue);
            AddRow(table, L.T("Срок (дней)"), numDays);
            table.Controls.Add(chkMessage, 1, table.RowCount++);
            table.Controls.Add(chkSound, 1, table.RowCount++);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34, Padding = new Padding(4) };
            if (!readOnly)
                buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);
            Controls.Add(table);
            Controls.Add(buttons);
            ClientSize = new Size(360, 244);

            var symbols = new AutoCompleteStringCollection();
            if (Program.DataManager != null)
                symbols.AddRange(Program.DataManager.GetSymbols().Select(s => s.tiker).Where(s => !string.IsNullOrEmpty(s)).ToArray());
            txtSymbol.AutoCompleteCustomSource = symbols;
            txtSymbol.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtSymbol.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtSymbol.Leave += (s, e) => SetDecimals();

            btnOk.Click += BtnOk_Click;
            // Shown modeless too (ShowFormOnMousePosition), where the Cancel result alone closes nothing.
            btnCancel.Click += (s, e) => Close();
            AcceptButton = btnOk;
            CancelButton = readOnly ? btnOk : btnCancel;

            if (readOnly)
                foreach (Control c in new Control[] { txtSymbol, cbxSource, cbxCondition, numValue, numDays, chkMessage, chkSound })
                    c.Enabled = false;
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            // The post-increment returns the old count as this row's index and grows the table by
            // one, so the first call uses row 0 and leaves RowCount at 1.
            int row = table.RowCount++;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            control.Dock = DockStyle.Fill;
            table.Controls.Add(control, 1, row);
        }

        private void Fill(Alert alert)
        {
            // The security is looked up only when the alert names a code and the data manager
            // exists; otherwise the raw code, or an empty text, is shown.
            Security security = string.IsNullOrEmpty(alert.security) || Program.DataManager == null ? null : Program.DataManager.GetSymbol(alert.security);
            txtSymbol.Text = security != null ? security.tiker : alert.security ?? "";
            // A field outside FIELD_LAST..FIELD_VOLTODAY falls back to index 0, the last price.
            cbxSource.SelectedIndex = alert.field >= Alert.AlertField.FIELD_LAST && alert.field <= Alert.AlertField.FIELD_VOLTODAY ? (int)alert.field - 1 : 0;
            // Any condition other than CONDITION_GT, an unset one included, shows as falls to.
            cbxCondition.SelectedIndex = alert.cond == Alert.AlertCondition.CONDITION_GT ? 1 : 0;
            // Runs before the value is set, so the value is shown with the symbol's decimals.
            SetDecimals();
            // A price (a chart click gives any point between steps) is taken rounded to the step, as shown.
            decimal value = security != null && alert.field != Alert.AlertField.FIELD_VOLTODAY ? frmTradingPanel.RoundPrice((decimal)alert.cond_value, security.step) : (decimal)alert.cond_value;
            // Clamped because NumericUpDown.Value throws when given a number outside
            // Minimum..Maximum.
            numValue.Value = Math.Max(numValue.Minimum, Math.Min(numValue.Maximum, value));
            // A term of zero or less becomes 30, and one above 365 becomes 365.
            numDays.Value = Math.Max(numDays.Minimum, Math.Min(numDays.Maximum, alert.days > 0 ? alert.days : 30));
            // A new alert, or one with no flags, keeps the message on by default; otherwise both
            // boxes follow the stored flags.
            bool known = alert.alertno > 0 && alert.flags != 0;
            chkMessage.Checked = !known || (alert.flags & Alert.AlertFlags.ALERT_FLAG_MBOX) != 0;
            chkSound.Checked = (alert.flags & Alert.AlertFlags.ALERT_FLAG_SDIALOG) != 0;
        }

        /// <summary>
        /// The value takes as many decimals as the symbol's price.
        /// </summary>
        private void SetDecimals()
        {
            Security security = FindSecurity();
            // With no symbol found or no positive step, the previous decimals stay: 4 at first, or
            // what an earlier call set.
            if (security == null || security.step <= 0)
                return;
            int decimals = 0;
            // Multiplies the step by 10 until it is whole, up to 8 times; for a step of 0.01 the
            // loop runs 0.01, 0.1, 1, giving 2 decimals. The 1e-9 tolerance absorbs floating-point
            // error in the products.
            for (double step = security.step; decimals < 8 && Math.Abs(step - Math.Round(step)) > 1e-9; step *= 10)
                decimals++;
            numValue.DecimalPlaces = decimals;
            // Each arrow click moves the value by one price step.
            numValue.Increment = (decimal)security.step;
        }

        private Security FindSecurity()
        {
            // The box may hold a code or a ticker, since Fill shows the ticker.
            string text = txtSymbol.Text.Trim();
            if (text.Length == 0 || Program.DataManager == null)
                return null;
            // An exact code lookup comes first, then a case-insensitive ticker match over all
            // symbols.
            return Program.DataManager.GetSymbol(text)
                   ?? Program.DataManager.GetSymbols().FirstOrDefault(s => string.Equals(s.tiker, text, StringComparison.OrdinalIgnoreCase));
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Read-only, this button only closes the form with an OK result.
            if (readOnly)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            Security security = FindSecurity();
            if (security == null)
            {
                UnmanagedMethods.ShowMessage(this, L.T("Инструмент не найден"), L.T("Ошибка"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The first account on the symbol's exchange is chosen, and its portfolio receives the
            // alert.
            UserAccount account = Program.DataManager.GetAccounts().FirstOrDefault(a => a.exchange == security.exchange_name);
            if (account == null)
            {
                UnmanagedMethods.ShowMessage(this, L.T("Нет счета на площадке инструмента"), L.T("Ошибка"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Built from the two checkboxes; none checked sends no flags.
            Alert.AlertFlags flags = 0;
            if (chkMessage.Checked)
                flags |= Alert.AlertFlags.ALERT_FLAG_MBOX;
            if (chkSound.Checked)
                flags |= Alert.AlertFlags.ALERT_FLAG_SDIALOG;
            try
            {
                // Number 0: the server gives the alert a new number.
                Program.DataManager.AddAlert(account.portfolio, security.exchange_name, security.code, 0,
                    (Alert.AlertField)(cbxSource.SelectedIndex + 1), (Alert.AlertCondition)(cbxCondition.SelectedIndex + 1),
                    (double)numValue.Value, (int)numDays.Value, flags, "", "", "", "");
            }
            catch (Exception ex)
            {
                // The form stays open with the entries kept, so they can be corrected and sent
                // again.
                UnmanagedMethods.ShowMessage(this, ex.Message, L.T("Ошибка"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // OK is returned only after AddAlert has finished without throwing.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
