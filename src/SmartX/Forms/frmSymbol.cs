/*
 * Lets the user pick one or more securities to add to a quotes table. The constructor builds the
 * candidate list once, without the codes the table already shows and sorted by ticker. FillList
 * filters that list again on every change to the search text or the exchange. GetSymbols is the
 * entry point: it presets the search, shows the form modally, reads the codes from the selected
 * rows' Tag objects and then disposes the form, so an instance can be used only once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using PelteTra;
using SmartX.Common;
using SmartX.Controls.TableControl;

namespace SmartX.Forms
{
    /// <summary>
    /// The symbol chooser of the quotes table: the known securities, narrowed by a search text
    /// (ticker, name or code) and an exchange; the symbols the table already watches are not
    /// offered. Several can be chosen at once.
    /// </summary>
    internal class frmSymbol : TerminalForm
    {
        /// <summary>
        /// The most rows the list shows for one search.
        /// </summary>
        private const int MaxShown = 1000;

        private readonly IQuotesTable table;
        private readonly TextBox txtSearch = new TextBox();
        private readonly ComboBox cbxExchange = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ListView lvSymbols = new ListView
        {
            View = View.Details,
            FullRowSelect = true,
            MultiSelect = true,
            HideSelection = false,
            Dock = DockStyle.Fill
        };
        private readonly Button btnOk = new Button { DialogResult = DialogResult.OK };
        private readonly Button btnCancel = new Button { DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Fixed at construction, so changes to the symbols or the watch list while the form is
        /// open do not show.
        /// </summary>
        private readonly List<Security> securities;

        public frmSymbol(IQuotesTable table)
        {
            this.table = table;
            // Watched symbols are matched by code; a null table excludes nothing.
            var watched = new HashSet<string>(table?.GetWatchedSymbols() ?? Enumerable.Empty<string>());
            // Null entries are dropped; without a data manager the list is empty.
            securities = (Program.DataManager?.GetSymbols() ?? new List<Security>())
                .Where(s => s != null && !watched.Contains(s.code))
                .OrderBy(s => s.tiker, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
            // Layout must come before FillList, which reads the exchange box that
            // InitializeComponent fills from this list.
            InitializeComponent();
            FillList();
        }

        private void InitializeComponent()
        {
            Text = L.T("Выбор инструментов");
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(460, 420);
            ForeColor = NUIManager.Palette.ControlText;

            btnOk.Text = L.T("Добавить");
            btnCancel.Text = L.T("Отмена");
            lvSymbols.Columns.Add(L.T("Инструмент"), 90);
            lvSymbols.Columns.Add(L.T("Название"), 200);
            lvSymbols.Columns.Add(L.T("Площадка"), 80);
            lvSymbols.Columns.Add(L.T("Код"), 70);

            cbxExchange.Items.Add(L.T("Все площадки"));
            cbxExchange.Items.AddRange(securities.Select(s => s.exchange_name).Where(e => !string.IsNullOrEmpty(e))
                .Distinct().OrderBy(e => e).Cast<object>().ToArray());
            cbxExchange.SelectedIndex = 0;

            var top = new TableLayoutPanel { Dock = DockStyle.Top, Height = 30, ColumnCount = 3, Padding = new Padding(3) };
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            top.Controls.Add(new Label { Text = L.T("Поиск"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            txtSearch.Dock = DockStyle.Fill;
            cbxExchange.Dock = DockStyle.Fill;
            top.Controls.Add(txtSearch, 1, 0);
            top.Controls.Add(cbxExchange, 2, 0);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34, Padding = new Padding(3) };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);

            Controls.Add(lvSymbols);
            Controls.Add(top);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            txtSearch.TextChanged += (s, e) => FillList();
            cbxExchange.SelectedIndexChanged += (s, e) => FillList();
            lvSymbols.DoubleClick += (s, e) =>
            {
                if (lvSymbols.SelectedItems.Count > 0)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            // Arrow keys in the search box move through the list.
            txtSearch.KeyDown += (s, e) =>
            {
                if ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) && lvSymbols.Items.Count > 0)
                {
                    int index = lvSymbols.SelectedIndices.Count > 0 ? lvSymbols.SelectedIndices[0] : -1;
                    index = Math.Max(0, Math.Min(lvSymbols.Items.Count - 1, index + (e.KeyCode == Keys.Down ? 1 : -1)));
                    lvSymbols.SelectedItems.Clear();
                    lvSymbols.Items[index].Selected = true;
                    lvSymbols.EnsureVisible(index);
                    e.Handled = true;
                }
            };
        }

        /// <summary>
        /// The securities whose ticker, name or code contains the search text, on the chosen
        /// exchange; those that start with it come first.
        /// </summary>
        private void FillList()
        {
            string text = txtSearch.Text.Trim();
            // Index 0 is "all exchanges" and gives null, meaning no exchange filter.
            string exchange = cbxExchange.SelectedIndex > 0 ? (string)cbxExchange.SelectedItem : null;
            IEnumerable<Security> found = securities.Where(s => exchange == null || s.exchange_name == exchange);
            // With no text, everything on the exchange is listed in ticker order. OrderBy is
            // stable, so prefix matches on ticker or code come first and keep ticker order within
            // each group.
            if (text.Length > 0)
                found = found.Where(s => Contains(s.tiker, text) || Contains(s.short_name, text) || Contains(s.code, text))
                    .OrderBy(s => StartsWith(s.tiker, text) || StartsWith(s.code, text) ? 0 : 1);
            lvSymbols.BeginUpdate();
            lvSymbols.Items.Clear();
            // Only the first MaxShown rows are added.
            foreach (Security s in found.Take(MaxShown))
                lvSymbols.Items.Add(new ListViewItem(new[] { s.tiker, s.short_name, s.exchange_name, s.code }) { Tag = s });
            // Selecting the top row lets Enter add the best match; nothing is preselected while
            // the search is empty.
            if (lvSymbols.Items.Count > 0 && text.Length > 0)
                lvSymbols.Items[0].Selected = true;
            lvSymbols.EndUpdate();
        }

        private static bool Contains(string value, string text) =>
            value != null && value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;

        private static bool StartsWith(string value, string text) =>
            value != null && value.StartsWith(text, StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Shows the chooser (the search starting with the given text) and returns the codes of
        /// the symbols chosen; none when it is cancelled.
        /// </summary>
        public List<string> GetSymbols(string search)
        {
            // Setting the text raises TextChanged, which refills the list before the form is
            // shown.
            if (!string.IsNullOrEmpty(search))
                txtSearch.Text = search;
            var result = new List<string>();
            // Both the OK button and a double-click on a selected row give OK; each row's Tag
            // holds its Security.
            if (ShowDialog(Program.MainForm) == DialogResult.OK)
                result.AddRange(lvSymbols.SelectedItems.Cast<ListViewItem>().Select(i => ((Security)i.Tag).code));
            // Disposed here, so this instance cannot be shown again.
            Dispose();
            return result;
        }
    }
}
