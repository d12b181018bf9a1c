/*
 * Shows a borderless dialog for entering one number within bounds in a numeric up-down box, with
 * OK and Cancel buttons. The constructor sets the box's bounds, starting value, increment and
 * decimal places, and OnLoad focuses the box. KeyUp and ValueChanged both re-parse the box text
 * into clients_value. When the box is validated, checkValue compares that text with start_value
 * and clients_value with the bounds. Any failure sets DialogResult to Cancel and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Controls;

namespace SmartX.Forms
{
    public sealed class frmIntValue : SmartX.Forms.frmDialog
    {

        #region Ввод данных
        //--------------------------------------------------------------
        private decimal start_value = 0;
        /// <summary>
        /// Kept alongside Increment so the range message can show the bounds narrowed by one step;
        /// for example, min 0, max 10 and step 1 show "(1-9)".
        /// </summary>
        private decimal step = 1;
        /// <summary>
        /// The getter reads the box's current value, so it reflects whatever was accepted when the
        /// dialog closed.
        /// </summary>
        public decimal Value
        {
            get { return npd_value.Value; }
            set
            {
                // start_value follows every set, so the unchanged test compares against the last
                // value given from outside.
                start_value = value; npd_value.Value = value;
            }
        }
        /// <summary>
        /// A double parsed from the box text; checkValue casts it to decimal for the bounds test.
        /// </summary>
        private double clients_value = 0;

        /// <summary>
        /// Runs after InitializeComponent so the localized caption from L.T replaces the designer's
        /// fixed Text.
        /// </summary>
        private void InitializeComponent2()
        {
            Text = SmartX.Common.L.T("Ввод значения");
        }
        //---------------------------------
        public frmIntValue(decimal min = 0, decimal max = decimal.MaxValue, decimal value = 0, decimal step = 1, int decimals = 0)
        {
            // Designer setup runs first; the Maximum and Value it assigns are then overwritten by
            // the arguments.
            InitializeComponent();
            npd_value.Minimum = min;
            npd_value.Maximum = max;
            npd_value.Value = value;
            start_value = value;
            this.step = step;
            npd_value.Increment = step;
            npd_value.DecimalPlaces = decimals;
            // Gives the form the palette held by NUIManager instead of its own.
            this.Palette = NUIManager.Palette;
            InitializeComponent2();
        }


        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            npd_value.Select();
            // Select all text so typing replaces the preset value.
            npd_value.Select(0, npd_value.Text.Length);
        }



        /// <summary>
        /// Wired to the box's KeyPress in InitializeComponent.
        /// </summary>
        private void nDotOrComma_KeyPress(object sender, KeyPressEventArgs e)
        {
            // переводим запятую в точку 
            if (e.KeyChar == ',')
                e.KeyChar = '.';
            // Handled stays false so the key, now a dot, still reaches the control.
            e.Handled = false;
        }

        private void npd_value_Validating(object sender, CancelEventArgs e)
        {
            // Close() validates the focused box again under Mono; that second pass finds the
            // dialog already cancelled and lets it close instead of closing it again.
            if (this.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                return;
            if (!checkValue())
            {
                // Any failed check, whether unchanged or out of range, closes the dialog as
                // cancelled, not just a rejected value.
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
        }

        private bool checkValue()
        {
            // Comparing text with start_value.ToString() treats an unchanged entry as a cancel;
            // formatting must match, so with decimals 2 the text "5.00" differs from "5" and
            // counts as changed.
            if (npd_value.Text == start_value.ToString()) return false;
            // The bounds are exclusive: a value equal to Minimum or Maximum counts as out of
            // range. clients_value is set from the text by KeyUp and ValueChanged, so it follows
            // what was typed even before the control commits it.
            if ((decimal)clients_value <= npd_value.Minimum || (decimal)clients_value >= npd_value.Maximum)
            {
                // Restores the starting value as text, discarding the out-of-range entry.
                npd_value.Text = start_value.ToString();
                // Re-parse the restored text so clients_value matches it again after the reset.
                Double.TryParse(npd_value.Text, out clients_value);
                // The range shown runs from Minimum+step to Maximum-step, the innermost values the
                // exclusive test accepts when the step matches the entry's granularity.
                UnmanagedMethods.ShowMessage(L.T("Не изменено. Введенное значение вне диапазона")
                    + string.Format("\r\n({0}-{1})", npd_value.Minimum + step, npd_value.Maximum - step),
                    "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return false;
            }
            // Reached only when the text differs from start_value and the value lies strictly
            // inside the bounds; Validating then leaves DialogResult untouched.
            return true;
        }

        private void npd_value_KeyUp(object sender, KeyEventArgs e)
        {
            // Reset first so unparsable text leaves 0, which falls at or below a zero Minimum and
            // is rejected.
            clients_value = 0;
            Double.TryParse(npd_value.Text, out clients_value);
        }

        /// <summary>
        /// Covers changes made with the up/down arrows, which raise no KeyUp.
        /// </summary>
        private void npd_value_ValueChanged(object sender, EventArgs e)
        {
            clients_value = 0;
            Double.TryParse(npd_value.Text, out clients_value);
        }
        //-------------------------------------------------------------
        #endregion

        #region Компоненты формы

        private System.ComponentModel.IContainer components = null;
        private NButton btnOK;
        private NCustomNumericUpDown npd_value;
        private NDecorator nDecorator1;
        private NButton btnCancel;

        /// <summary>
        /// Releases the designer's component container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets every palette entry to one custom grey-and-orange scheme; it is applied to the box,
        /// both buttons and the decorator so they all look the same.
        /// </summary>
        private static void ApplyPalette(NPalette palette)
        {
            palette.Border = Color.FromArgb(150, 150, 150);
            palette.Caption = Color.FromArgb(86, 86, 86);
            palette.CaptionText = Color.FromArgb(255, 255, 255);
            palette.CheckedDark = Color.FromArgb(255, 235, 198);
            palette.CheckedLight = Color.FromArgb(255, 192, 69);
            palette.Control = Color.FromArgb(230, 230, 230);
            palette.ControlBorder = Color.FromArgb(180, 180, 180);
            palette.ControlDark = Color.FromArgb(225, 225, 225);
            palette.ControlLight = Color.FromArgb(255, 255, 255);
            palette.ControlText = Color.FromArgb(0, 0, 0);
            palette.Highlight = Color.FromArgb(255, 158, 0);
            palette.HighlightDark = Color.FromArgb(255, 174, 46);
            palette.HighlightLight = Color.FromArgb(255, 236, 201);
            palette.HighlightText = Color.FromArgb(0, 0, 0);
            palette.Menu = Color.FromArgb(255, 255, 255);
            palette.MenuText = Color.FromArgb(0, 0, 0);
            palette.PressedDark = Color.FromArgb(255, 192, 69);
            palette.PressedLight = Color.FromArgb(255, 235, 198);
            palette.Scheme = ColorScheme.Custom;
            palette.SecondaryBorder = Color.FromArgb(250, 250, 250);
            palette.SelectedBorder = Color.FromArgb(180, 180, 180);
            palette.Window = Color.FromArgb(245, 245, 245);
            palette.WindowText = Color.FromArgb(0, 0, 0);
        }

        /// <summary>
        /// Gives OK and Cancel the same grey fill and border, a 3-pixel border offset, 16x16 images
        /// and a focus rectangle.
        /// </summary>
        private static void SetupButton(NButton button)
        {
            button.BackColor = Color.FromArgb(230, 230, 230);
            button.Border.BaseColor = Color.FromArgb(230, 230, 230);
            button.ButtonProperties.BorderOffset = 3;
            button.ButtonProperties.ImageSize = new Size(16, 16);
            button.ButtonProperties.ShowFocusRect = true;
        }

        /// <summary>
        /// Builds the box and the two buttons inside a decorator that fills the form, and wires the
        /// box's four event handlers. The BeginInit and SuspendLayout calls are paired with EndInit
        /// and ResumeLayout at the end so that properties settle before layout runs. AcceptButton
        /// and CancelButton map Enter and Escape to OK and Cancel. Each button's DialogResult
        /// closes the form with that result.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIntValue));
            this.npd_value = new NCustomNumericUpDown();
            this.btnOK = new NButton();
            this.nDecorator1 = new NDecorator();
            this.btnCancel = new NButton();
            this.npd_value.BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDecorator1)).BeginInit();
            this.nDecorator1.SuspendLayout();
            this.SuspendLayout();
            // 
            // npd_value
            // 
            this.npd_value.BackColor = Color.FromArgb(245, 245, 245);
            this.npd_value.Border.BaseColor = Color.FromArgb(230, 230, 230);
            this.npd_value.ForeColor = Color.FromArgb(0, 0, 0);
            this.npd_value.Location = new Point(12, 12);
            this.npd_value.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.npd_value.Name = "npd_value";
            ApplyPalette(this.npd_value.Palette);
            this.npd_value.Size = new Size(103, 22);
            this.npd_value.TabIndex = 0;
            this.npd_value.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.npd_value.ValueChanged += new System.EventHandler(this.npd_value_ValueChanged);
            this.npd_value.KeyPress += new KeyPressEventHandler(this.nDotOrComma_KeyPress);
            this.npd_value.KeyUp += new KeyEventHandler(this.npd_value_KeyUp);
            this.npd_value.Validating += new CancelEventHandler(this.npd_value_Validating);
            // 
            // btnOK
            // 
            SetupButton(this.btnOK);
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new Point(121, 12);
            this.btnOK.Name = "btnOK";
            ApplyPalette(this.btnOK.Palette);
            this.btnOK.Size = new Size(75, 20);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            // 
            // nDecorator1
            // 
            this.nDecorator1.Controls.Add(this.btnCancel);
            this.nDecorator1.Controls.Add(this.btnOK);
            this.nDecorator1.Controls.Add(this.npd_value);
            this.nDecorator1.Dock = DockStyle.Fill;
            this.nDecorator1.Location = new Point(0, 0);
            this.nDecorator1.Name = "nDecorator1";
            ApplyPalette(this.nDecorator1.Palette);
            this.nDecorator1.Size = new Size(289, 44);
            this.nDecorator1.TabIndex = 6;
            this.nDecorator1.Text = "nDecorator1";
            // 
            // btnCancel
            // 
            SetupButton(this.btnCancel);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new Point(202, 12);
            this.btnCancel.Name = "btnCancel";
            ApplyPalette(this.btnCancel.Palette);
            this.btnCancel.Size = new Size(75, 20);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // frmIntValue
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(289, 44);
            this.Controls.Add(this.nDecorator1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmIntValue";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Ввод значения";
            this.npd_value.EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDecorator1)).EndInit();
            this.nDecorator1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
