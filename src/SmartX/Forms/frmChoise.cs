/*
 * Lists strings with check boxes, with the given indexes checked at the start, and through
 * IItemsSelector hands back the checked items once the dialog closes. OK and Cancel only set
 * DialogResult. SelectedItems reads the check states whenever it is called, so the caller must
 * check the dialog result first.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;

namespace SmartX.Forms
{
    /// <summary>
    /// Окно выбора элементов из списка: каждый элемент отмечается флажком, OK возвращает
    /// отмеченные элементы с их позицией, текстом и прикреплённым значением.
    /// </summary>
    internal class frmChoise : frmDialog, IItemsSelector<object>
    {
        private IContainer components;
        private NListBox nListBox1;
        private Panel pnlButtons;
        private NButton btnOK;
        private NButton btnCancel;

        /// <summary>
        /// Items listed in the given order; the indexes in selectedIndexes start checked. tags[i],
        /// when given, is the value handed back with item i.
        /// </summary>
        public frmChoise(string[] items, HashSet<int> selectedIndexes, object[] tags = null)
        {
            InitializeComponent();
            InitializeComponent2();

            for (int i = 0; i < items.Length; i++)
            {
                int index = nListBox1.Items.Add(items[i]);
                // A null selectedIndexes leaves every item unchecked.
                nListBox1.Items[index].Checked = selectedIndexes != null && selectedIndexes.Contains(i);
                // A tags array shorter than items leaves the rest null: three items and one tag
                // give a tag only to item 0.
                nListBox1.Items[index].Tag = tags != null && i < tags.Length ? tags[i] : null;
            }

            this.Palette = NUIManager.Palette;
            this.nListBox1.Palette = NUIManager.Palette;
        }

        private void InitializeComponent2()
        {
            Text = L.T("Выбор");
            // Must run after InitializeComponent, which sets the fixed texts that these translated
            // ones replace.
            btnCancel.Text = L.T("Отмена");
        }

        /// <summary>
        /// The checked items, in list order.
        /// </summary>
        public IEnumerable<SelectedItem<object>> SelectedItems
        {
            get
            {
                var list = new List<SelectedItem<object>>();
                for (int i = 0; i < nListBox1.Items.Count; i++)
                {
                    var item = nListBox1.Items[i];
                    if (item.Checked)
                        list.Add(new SelectedItem<object>(i, item.Text, item.Tag));
                }
                return list;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.nListBox1 = new NListBox();
            this.pnlButtons = new Panel();
            this.btnOK = new NButton();
            this.btnCancel = new NButton();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // nListBox1
            // 
            this.nListBox1.CheckBoxes = true;
            this.nListBox1.CheckOnClick = true;
            this.nListBox1.ColumnOnLeft = false;
            this.nListBox1.Dock = DockStyle.Fill;
            this.nListBox1.Location = new Point(0, 0);
            this.nListBox1.Name = "nListBox1";
            this.nListBox1.Size = new Size(234, 262);
            this.nListBox1.TabIndex = 0;
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = Color.Transparent;
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(0, 262);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(234, 32);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(72, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(153, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            // 
            // frmChoise
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(234, 294);
            this.Controls.Add(this.nListBox1);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChoise";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Выбор";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
