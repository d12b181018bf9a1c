/*
 * Shows a modal dialog for opening a new chart: the user picks a symbol from the given list and a
 * bar interval from every BarsInterval value. The constructor fills both combos and preselects
 * entries. OK copies the choice into m_selection and the saved settings, and Cancel replaces it
 * with an empty one. The caller reads the result through GetChartSelection once the dialog has
 * closed.
 */
using PelraTro.Model;
using SmartX.Common;
using Nevron.UI.WinForm.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Forms
{
    public sealed class frmSelectChart : frmDialog
    {
        #region === ПОЛЯ ===

        private IContainer components;
        internal NButton cmdCancel;
        public Label _Line1_1;
        internal Label Label3;
        internal NComboBox cboPeriodicity;
        internal NButton cmdOK;
        internal Label Label1;
        internal NComboBox cboSymbol;

        /// <summary>
        /// The dialog's result object, filled by OK and swapped for a fresh instance by Cancel.
        /// </summary>
        private ChartSelection m_selection = new ChartSelection();

        #endregion

        #region === КОНСТРУКТОР ===

        public frmSelectChart(IEnumerable<string> symbols, string symbol)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the labels and sets the texts that
            // this call overwrites with translated strings.
            InitializeComponent2();

            int index = -1;

            // If the symbol appears more than once, the last match wins. An empty sequence leaves
            // index at -1, so nothing is selected.
            foreach (var s in symbols)
            {
                int i = this.cboSymbol.Items.Add(s);
                if (s == symbol)
                {
                    index = i;
                }
            }

            // An unknown or null symbol falls back to the first entry.
            if (index < 0 && this.cboSymbol.Items.Count > 0)
            {
                index = 0;
            }

            // Stays -1 only when the symbol list is empty.
            this.cboSymbol.SelectedIndex = index;

            this.Palette = NUIManager.Palette;

            var ints = Enum.GetValues(typeof(PelteTra.Bar.BarsInterval));
            foreach (var i in ints)
            {
                // The Tag keeps the enum value, so OK reads the interval without parsing the
                // display name.
                int itemIndex = this.cboPeriodicity.Items.Add(TimeFrame.GetTimeFrameName((PelteTra.Bar.BarsInterval)i));
                this.cboPeriodicity.Items[itemIndex].Tag = i;
            }
            // Defaults to the second interval, which requires BarsInterval to have at least two
            // values.
            cboPeriodicity.SelectedIndex = 1;

            Label1.ForeColor = NUIManager.Palette.WindowText;
            Label3.ForeColor = NUIManager.Palette.WindowText;
        }

        /// <summary>
        /// Replaces the designer's fixed Russian captions with the strings returned by L.T.
        /// </summary>
        private void InitializeComponent2()
        {
            this.Label3.Text = L.T("Таймфрейм");
            this.Label1.Text = L.T("Инструмент");
            this.Text = L.T("Новый график");
        }

        #endregion

        #region === ОБРАБОТЧИКИ СОБЫТИЙ ФОРМЫ ===

        /// <summary>
        /// Runs when OK is clicked, and also on Enter because the form's AcceptButton is cmdOK. The
        /// button's DialogResult then closes the form with OK.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Reads the combo text rather than the selected item, trimmed of surrounding spaces.
            this.m_selection.Symbol = this.cboSymbol.Text.Trim();
            // With no interval selected, the interval falls back to 1.
            this.m_selection.Interval = this.cboPeriodicity.SelectedIndex > -1 ? (long)this.cboPeriodicity.Items[this.cboPeriodicity.SelectedIndex].Tag : 1;

            // The chosen symbol is stored as the default, and the bar count is always set to 600.
            Properties.Settings.Default.Symbol = this.m_selection.Symbol;
            Properties.Settings.Default.Bars = 600;
        }

        #endregion

        #region === ПУБЛИЧНЫЕ МЕТОДЫ ===

        /// <summary>Выбор графика</summary>
        public ChartSelection GetChartSelection()
        {
            // Returns the stored instance itself, so call it after the dialog has closed, when OK
            // or Cancel has set it.
            return this.m_selection;
        }
        #endregion

        private void cboPeriodicity_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Also runs on Escape, because the form's CancelButton is cmdCancel.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // After Cancel, GetChartSelection returns a fresh selection with Symbol null and
            // Interval 0.
            this.m_selection = new ChartSelection();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Frees the designer's component container, if one was created, before the base form
        /// disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a fixed 415×88 dialog: the symbol and interval combos on one row, a one-pixel
        /// label as a divider line, and the OK and Cancel buttons below it.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(frmSelectChart));
            this.cmdCancel = new NButton();
            this._Line1_1 = new Label();
            this.Label3 = new Label();
            this.cboPeriodicity = new NComboBox();
            this.cmdOK = new NButton();
            this.Label1 = new Label();
            this.cboSymbol = new NComboBox();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(330, 53);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(73, 23);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // _Line1_1
            // 
            this._Line1_1.BackColor = SystemColors.Window;
            this._Line1_1.Location = new Point(-62, 44);
            this._Line1_1.Name = "_Line1_1";
            this._Line1_1.Size = new Size(518, 1);
            this._Line1_1.TabIndex = 32;
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new Point(227, 15);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(68, 13);
            this.Label3.TabIndex = 3;
            this.Label3.Text = "Таймфрейм";
            // 
            // cboPeriodicity
            // 
            this.cboPeriodicity.ListProperties.ColumnOnLeft = false;
            this.cboPeriodicity.Location = new Point(301, 12);
            this.cboPeriodicity.Name = "cboPeriodicity";
            this.cboPeriodicity.Size = new Size(102, 20);
            this.cboPeriodicity.TabIndex = 4;
            this.cboPeriodicity.SelectedIndexChanged += new EventHandler(this.cboPeriodicity_SelectedIndexChanged);
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = DialogResult.OK;
            this.cmdOK.Location = new Point(253, 53);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(71, 23);
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new Point(17, 15);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(68, 13);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "Инструмент";
            // 
            // cboSymbol
            // 
            this.cboSymbol.ListProperties.ColumnOnLeft = false;
            this.cboSymbol.Location = new Point(91, 12);
            this.cboSymbol.Name = "cboSymbol";
            this.cboSymbol.Size = new Size(130, 20);
            this.cboSymbol.TabIndex = 2;
            // 
            // frmSelectChart
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(415, 88);
            this.Controls.Add(this.cboSymbol);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this._Line1_1);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.cboPeriodicity);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.Label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectChart";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Новый график";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    /// <summary>Выбор графика</summary>
    [Serializable]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class ChartSelection
    {
        /// <summary>
        /// The trimmed combo text at the moment OK was clicked.
        /// </summary>
        public string Symbol;
        /// <summary>
        /// Taken from the Tag of the selected interval item, or 1 when no interval is selected.
        /// </summary>
        public long Interval;
    }
}
