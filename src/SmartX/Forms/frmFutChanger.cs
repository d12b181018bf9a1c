/*
 * A small fixed-size dialog offers two choices: which futures to replace (all of them, or only
 * those whose expiration has passed) and how to replace them (add the new one only, or add it and
 * delete the old one). The designer method builds the controls, then InitializeComponent2
 * overwrites their captions with localized text and colours them from the current palette. The OK
 * and Cancel buttons carry DialogResult values and only close the form. The caller reads the
 * choices from the public radio buttons, whose defaults are past expirations and add-and-delete.
 */
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Forms
{
    /// <summary>
    /// Окно с настройкой замены фьючерсов.
    /// </summary>
    public class frmFutChanger : TerminalForm
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        #region Elements on form
        private NButton btnCancel;
        private NButton btnOk;
        private GroupBox gbAction;
        private RadioButton rbxAddAndDel;
        private GroupBox gbSelectFutures;
        public RadioButton rbxOnlyAdd;
        public RadioButton rbxAllFutures;
        private RadioButton rbxAllPrevExpirations;

        #endregion Elements on form

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public frmFutChanger()
        {
            // This must run first, because InitializeComponent2 reads controls that exist only
            // after it.
            InitializeComponent();
            InitializeComponent2();

            // Выбрать стиль формы.
            this.Palette = NUIManager.Palette;

        }


        /// <summary>
        /// Chains to the parameterless constructor, so the controls, captions and palette are ready
        /// before the title is set.
        /// </summary>
        public frmFutChanger(PelteTra.Alert _alert, bool viewnoly) : this()
        {
            Text = L.T("Заменить фьючерсы MOEX");
        }


        private void InitializeComponent2()
        {
            this.Text = L.T("Заменить фьючерсы MOEX");

            rbxAllFutures.Text = L.T("Все фьючерсы");
            rbxAllPrevExpirations.Text = L.T("Только прошедших экспираций");

            rbxOnlyAdd.Text = L.T("Добавить новый");

            rbxAddAndDel.Text = L.T("Добавить новый и удалить старый");
            gbAction.Text = L.T("Действие при замене");

            gbSelectFutures.Text = L.T("Выбор фьючерсов");

            // Takes the colours from the palette at construction only, so a later palette change
            // does not recolour this dialog.
            rbxAllFutures.ForeColor = NUIManager.Palette.ControlText;
            rbxAllPrevExpirations.ForeColor = NUIManager.Palette.ControlText;
            rbxOnlyAdd.ForeColor = NUIManager.Palette.ControlText;
            rbxAddAndDel.ForeColor = NUIManager.Palette.ControlText;
            gbAction.ForeColor = NUIManager.Palette.ControlText;
            gbSelectFutures.ForeColor = NUIManager.Palette.ControlText;
        }


        /// <summary>
        /// Обработчик нажатия кнопки "Отмена".
        /// </summary>
        /// <param name="sender">Объект, отославший сообщение.</param>
        /// <param name="e">Параметры события.</param>
        private void OnCancelClick(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Обработчик нажатия кнопки "OK".
        /// </summary>
        /// <param name="sender">Объект, отославший сообщение.</param>
        /// <param name="e">Параметры события.</param>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Nothing is read here; the caller inspects rbxOnlyAdd and rbxAllFutures after the
            // dialog closes.
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so in the shown code it stays null and
            // the null check is required.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartX.Forms.frmFutChanger));
            this.btnCancel = new Nevron.UI.WinForm.Controls.NButton();
            this.btnOk = new Nevron.UI.WinForm.Controls.NButton();
            this.gbAction = new System.Windows.Forms.GroupBox();
            this.rbxAddAndDel = new System.Windows.Forms.RadioButton();
            this.rbxOnlyAdd = new System.Windows.Forms.RadioButton();
            this.gbSelectFutures = new System.Windows.Forms.GroupBox();
            this.rbxAllPrevExpirations = new System.Windows.Forms.RadioButton();
            this.rbxAllFutures = new System.Windows.Forms.RadioButton();
            this.gbAction.SuspendLayout();
            this.gbSelectFutures.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(280, 116);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(184, 116);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 25);
            this.btnOk.TabIndex = 10;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // gbAction
            // 
            this.gbAction.Controls.Add(this.rbxAddAndDel);
            this.gbAction.Controls.Add(this.rbxOnlyAdd);
            this.gbAction.Location = new System.Drawing.Point(15, 65);
            this.gbAction.Name = "gbAction";
            this.gbAction.Size = new System.Drawing.Size(355, 45);
            this.gbAction.TabIndex = 22;
            this.gbAction.TabStop = false;
            this.gbAction.Text = "Действие при замене";
            // 
            // rbxAddAndDel
            // 
            this.rbxAddAndDel.AutoSize = true;
            this.rbxAddAndDel.Checked = true;
            this.rbxAddAndDel.Location = new System.Drawing.Point(141, 21);
            this.rbxAddAndDel.Name = "rbxAddAndDel";
            this.rbxAddAndDel.Size = new System.Drawing.Size(202, 17);
            this.rbxAddAndDel.TabIndex = 1;
            this.rbxAddAndDel.TabStop = true;
            this.rbxAddAndDel.Text = "Добавить новый и удалить старый";
            this.rbxAddAndDel.UseVisualStyleBackColor = true;
            // 
            // rbxOnlyAdd
            // 
            this.rbxOnlyAdd.AutoSize = true;
            this.rbxOnlyAdd.Location = new System.Drawing.Point(12, 21);
            this.rbxOnlyAdd.Name = "rbxOnlyAdd";
            this.rbxOnlyAdd.Size = new System.Drawing.Size(110, 17);
            this.rbxOnlyAdd.TabIndex = 0;
            this.rbxOnlyAdd.Text = "Добавить новый";
            this.rbxOnlyAdd.UseVisualStyleBackColor = true;
            // 
            // gbSelectFutures
            // 
            this.gbSelectFutures.Controls.Add(this.rbxAllPrevExpirations);
            this.gbSelectFutures.Controls.Add(this.rbxAllFutures);
            this.gbSelectFutures.Location = new System.Drawing.Point(15, 12);
            this.gbSelectFutures.Name = "gbSelectFutures";
            this.gbSelectFutures.Size = new System.Drawing.Size(355, 48);
            this.gbSelectFutures.TabIndex = 23;
            this.gbSelectFutures.TabStop = false;
            this.gbSelectFutures.Text = "Выбор фьючерсов";
            // 
            // rbxAllPrevExpirations
            // 
            this.rbxAllPrevExpirations.AutoSize = true;
            this.rbxAllPrevExpirations.Checked = true;
            this.rbxAllPrevExpirations.Location = new System.Drawing.Point(141, 21);
            this.rbxAllPrevExpirations.Name = "rbxAllPrevExpirations";
            this.rbxAllPrevExpirations.Size = new System.Drawing.Size(185, 17);
            this.rbxAllPrevExpirations.TabIndex = 2;
            this.rbxAllPrevExpirations.TabStop = true;
            this.rbxAllPrevExpirations.Text = "Только прошедших экспираций";
            this.rbxAllPrevExpirations.UseVisualStyleBackColor = true;
            // 
            // rbxAllFutures
            // 
            this.rbxAllFutures.AutoSize = true;
            this.rbxAllFutures.Location = new System.Drawing.Point(12, 21);
            this.rbxAllFutures.Name = "rbxAllFutures";
            this.rbxAllFutures.Size = new System.Drawing.Size(100, 17);
            this.rbxAllFutures.TabIndex = 0;
            this.rbxAllFutures.Text = "Все фьючерсы";
            this.rbxAllFutures.UseVisualStyleBackColor = true;
            // 
            // frmFutChanger
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(382, 147);
            this.Controls.Add(this.gbSelectFutures);
            this.Controls.Add(this.gbAction);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(398, 185);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(398, 185);
            this.Name = "frmFutChanger";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Заменить фьючерсы MOEX";
            this.gbAction.ResumeLayout(false);
            this.gbAction.PerformLayout();
            this.gbSelectFutures.ResumeLayout(false);
            this.gbSelectFutures.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
