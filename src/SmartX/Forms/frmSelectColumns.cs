/*
 * Lets the user show or hide table columns with check boxes and reorder them by dragging items in
 * a list. Each list item carries its ColumnInfoItem in its Tag, and the list order is kept equal
 * to the order of the column items. When the form is built from an ITableControl, every check
 * change and every drop is sent straight back to the control. When it is built from a bare
 * ColumnInfo, the items are only listed. Dragging works in three steps: MouseDown records the
 * pressed index, MouseMove starts the drag, and DragDrop moves both lists.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Controls.TableControl.TableControl.Common;

namespace SmartX.Forms
{
    /// <summary>Окно выбора столбцов для отображения</summary>
    internal class frmSelectColumns : TerminalForm
    {
        /// <summary>
        /// Shared with the list through each item's Tag. Checking an item edits a column's Visible
        /// flag in place, and a drop reorders Items.
        /// </summary>
        private readonly ColumnInfo m_Columns;
        /// <summary>
        /// Null when the form is built from a ColumnInfo, which is why the drop and check handlers
        /// test it before pushing changes.
        /// </summary>
        private readonly ITableControl m_Ctrl;

        private IContainer components;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private NListBox nListBox1;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// With a null ctrl nothing is listed and no handlers are attached.
        /// </summary>
        public frmSelectColumns(ITableControl ctrl)
        {
            this.InitializeComponent();
            InitializeComponent2();

            if (ctrl == null)
                return;

            this.m_Ctrl = ctrl;
            // The columns are taken from the control, so they reflect the table's current order
            // and visibility.
            this.m_Columns = this.m_Ctrl.GetColumnInfo();

            foreach (var item in this.m_Columns.Items)
            {
                var i = this.nListBox1.Items.Add(item);
                this.nListBox1.Items[i].Checked = item.Visible;
                // The Tag holds the ColumnInfoItem, which the drop and check handlers read back.
                nListBox1.Items[i].Tag = item;
            }

            // The handlers are attached after the loop, so the initial Checked assignments run
            // before any handler is wired.
            nListBox1.CheckedChanged += nListBox1_CheckedChanged;
            this.nListBox1.DragDrop += this.nListBox1_DragDrop;
            this.nListBox1.DragEnter += this.nListBox1_DragEnter;
            this.nListBox1.DragOver += this.nListBox1_DragOver;
            this.nListBox1.MouseMove += this.nListBox1_MouseMove;
            this.nListBox1.MouseDown += this.nListBox1_MouseDown;

            this.Palette = NUIManager.Palette;
            this.nListBox1.Palette = NUIManager.Palette;
            label1.ForeColor = NUIManager.Palette.WindowText;
        }

        /// <summary>
        /// Overwrites the designer's Russian texts with the strings returned by L.T. It must run
        /// after InitializeComponent has created these controls.
        /// </summary>
        private void InitializeComponent2()
        {
            dataGridViewTextBoxColumn1.HeaderText = L.T("Название столбца");
            label1.Text = L.T("Вы можете менять порядок столбцов прямо в этом окне простым перетаскиванием их мышкой на нужную Вам позицию!");
            Text = L.T("Настройка столбцов");
        }

        /// <summary>
        /// No handlers are attached here, so checks and drags do not change the columns.
        /// </summary>
        public frmSelectColumns(ColumnInfo columns)
        {
            this.InitializeComponent();
            InitializeComponent2();

            this.m_Columns = columns;

            foreach (var item in this.m_Columns.Items)
            {
                var i = this.nListBox1.Items.Add(item);
                this.nListBox1.Items[i].Checked = item.Visible;
                this.nListBox1.Items[i].Tag = item;
            }
            this.nListBox1.Palette = NUIManager.Palette;
        }

        /// <summary>
        /// Index of the item under the last left press, or -1 if the press missed every item.
        /// </summary>
        private int m_MouseIdx = -1;

        /// <summary>
        /// Only the left button records a press index. Other buttons leave the previous index in
        /// place.
        /// </summary>
        private void nListBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                this.m_MouseIdx = this.nListBox1.IndexFromPoint(e.X, e.Y);
        }

        /// <summary>
        /// While the left button is held, this checks each move against the index recorded by
        /// MouseDown.
        /// </summary>
        private void nListBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int i = this.nListBox1.IndexFromPoint(e.X, e.Y);
                // A drag starts only after the pointer leaves the pressed item, so a plain click
                // still checks or selects.
                if (this.m_MouseIdx < 0 || i == this.m_MouseIdx)
                    return;
                // The payload is the source index as a boxed int, which DragDrop reads back by
                // typeof(int).
                this.DoDragDrop(this.m_MouseIdx, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Accepts only an int payload, which is what MouseMove sends. Any other data shows the
        /// no-drop effect.
        /// </summary>
        private void nListBox1_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(int)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// i is the source index from the payload, and j is the item under the drop point.
        /// </summary>
        private void nListBox1_DragDrop(object sender, DragEventArgs e)
        {
            var i = (int)e.Data.GetData(typeof(int));
            var item = this.nListBox1.Items[i];
            var val = item.Tag as ColumnInfo.ColumnInfoItem;
            // e.X and e.Y are screen coordinates, so they are converted to client coordinates
            // first.
            var j = this.nListBox1.IndexFromPoint(
                this.nListBox1.PointToClient(new Point(e.X, e.Y)));
            // A drop outside every item does nothing.
            if (j == -1)
                return;
            if (i == j)
                return;
            // The list and m_Columns.Items are moved in step so their indices keep matching.
            // Example: dropping item 3 onto 1 turns 0,1,2,3,4 into 0,3,1,2,4.
            this.nListBox1.Items.RemoveAt(i);
            this.nListBox1.Items.Insert(j, item);
            this.m_Columns.Items.RemoveAt(i);
            this.m_Columns.Items.Insert(j, val);
            // The selection moves to the dropped item's new position.
            this.nListBox1.SelectedIndex = j;
            if (this.m_Ctrl == null)
                return;
            // Pushes the new order to the table, then redraws its rows.
            this.m_Ctrl.ApplyColumns(this.m_Columns, false);
            this.m_Ctrl.RefreshItems(true);
        }

        /// <summary>
        /// Positions that are not over an item leave the selection as it is.
        /// </summary>
        private void nListBox1_DragOver(object sender, DragEventArgs e)
        {
            var i = this.nListBox1.IndexFromPoint(
                this.nListBox1.PointToClient(new Point(e.X, e.Y)));
            if (i < 0)
                return;
            // The selection follows the pointer to show the drop target.
            this.nListBox1.SelectedIndex = i;
        }

        /// <summary>
        /// Copies the new check state into the column item stored in the Tag. Visible then reflects
        /// the check state.
        /// </summary>
        private void nListBox1_CheckedChanged(object sender, NListBoxItemCheckEventArgs e)
        {
            (e.Item.Tag as ColumnInfo.ColumnInfoItem).Visible = e.Checked;
            // Visibility changes reach the table at once, without waiting for the form to close.
            if (this.m_Ctrl != null)
                this.m_Ctrl.ApplyColumns(this.m_Columns, false);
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
        /// Builds a one-column layout: the list fills the top row and the hint label takes a fixed
        /// 70-pixel bottom row. The form's width is held at 220 pixels and its height between 300
        /// and 600.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(frmSelectColumns));
            this.nListBox1 = new NListBox();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.label1 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // nListBox1
            // 
            this.nListBox1.AllowDrop = true;
            this.nListBox1.CheckBoxes = true;
            this.nListBox1.ColumnOnLeft = false;
            this.nListBox1.Dock = DockStyle.Fill;
            this.nListBox1.Location = new Point(3, 3);
            this.nListBox1.Name = "nListBox1";
            this.nListBox1.Size = new Size(198, 273);
            this.nListBox1.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Название столбца";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 150;
            // 
            // label1
            // 
            this.label1.BackColor = Color.Transparent;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Location = new Point(0, 279);
            this.label1.Margin = new Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(204, 70);
            this.label1.TabIndex = 1;
            this.label1.Text = "Вы можете менять порядок столбцов прямо в этом окне простым перетаскиванием их мышкой на нужную Вам позицию!";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.nListBox1, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            this.tableLayoutPanel1.Size = new Size(204, 349);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // frmSelectColumns
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(204, 349);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(220, 600);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(220, 300);
            this.Name = "frmSelectColumns";
            this.Text = "Настройка столбцов";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
