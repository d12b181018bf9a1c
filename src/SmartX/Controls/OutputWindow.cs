/*
 * Log view control. AddMessage stamps each message with a strictly increasing time, kept as the
 * row's Tag; the sorter set in InitializeComponent orders the rows by it, and copying reads the
 * same stamps. InitializeComponent must run before InitializeComponent2, which fills in the texts
 * of the columns and the two menu items that the first one created.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SmartX.Common;

namespace SmartX.Controls
{
    /// <summary>
    /// The list of the log window: one row per message (kind icon, time, text), newest on top,
    /// the full text in the row's tooltip; Ctrl+C or the menu copies the selected rows.
    /// </summary>
    public class OutputWindow : UserControl
    {
        internal ListView m_ListAlerts;
        private ColumnHeader m_ColumnTime;
        private ColumnHeader m_ColumnMessage;
        private ImageList m_Icons;
        private ContextMenuStrip m_Menu;
        /// <summary>
        /// The last stamp handed out; only touched on the UI thread, since AddMessage marshals
        /// there first.
        /// </summary>
        private DateTime m_LastTime;

        public OutputWindow()
        {
            InitializeComponent();
            InitializeComponent2();
            SmartX.L.CultureChanged += OnCultureChanged;
            // Unsubscribing on disposal keeps the culture event from calling into a disposed
            // control.
            Disposed += (s, e) => SmartX.L.CultureChanged -= OnCultureChanged;
        }

        private void OnCultureChanged(object sender, EventArgs e)
        {
            SmartX.L.LocalizeControl(this, false);
        }

        /// <summary>The texts in the language chosen, again whenever it changes.</summary>
        private void InitializeComponent2()
        {
            m_ColumnTime.Text = L.T("Время");
            m_ColumnMessage.Text = L.T("Сообщение");
            m_Menu.Items[0].Text = L.T("Копировать");
            m_Menu.Items[1].Text = L.T("Очистить");
        }

        /// <summary>
        /// Adds a message at the top. timeStr is the time shown; empty shows the current time.
        /// May be called from any thread.
        /// </summary>
        public void AddMessage(string text, OutputIcon icon, string timeStr)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                // Re-posts the call to the UI thread and returns at once; the row appears later.
                BeginInvoke(new Action<string, OutputIcon, string>(AddMessage), text, icon, timeStr);
                return;
            }
            // Strictly increasing stamps keep messages of the same moment in their order.
            DateTime time = DateTime.Now;
            // Example: two messages read the same Now; the second gets that time plus one tick.
            if (time <= m_LastTime)
                time = m_LastTime.AddTicks(1);
            m_LastTime = time;

            text = text ?? string.Empty;
            // The image index is the numeric OutputIcon value, so it must match the order of the
            // images added in InitializeComponent.
            var item = new ListViewItem(string.IsNullOrEmpty(timeStr) ? time.ToString("HH:mm:ss") : timeStr, (int)icon)
            {
                Tag = time,
                ToolTipText = text
            };
            // "\r\n" is replaced before a single '\n' so that a Windows line break becomes one
            // space; the tooltip keeps the original text.
            item.SubItems.Add(text.Replace("\r\n", " ").Replace('\n', ' '));
            m_ListAlerts.Items.Add(item);
        }

        public void Clear()
        {
            m_ListAlerts.Items.Clear();
        }

        private void CopySelected()
        {
            var sb = new StringBuilder();
            // Selected rows are copied newest first, each as the shown time, a tab and the full
            // text.
            foreach (ListViewItem item in m_ListAlerts.SelectedItems.Cast<ListViewItem>().OrderByDescending(i => (DateTime)i.Tag))
                sb.Append(item.Text).Append('\t').AppendLine(item.ToolTipText);
            // With nothing selected, the clipboard is left unchanged.
            if (sb.Length > 0)
                Clipboard.SetText(sb.ToString());
        }

        private void ListAlerts_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                CopySelected();
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.A)
            {
                foreach (ListViewItem item in m_ListAlerts.Items)
                    item.Selected = true;
                e.Handled = true;
            }
        }

        private void Menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Item 0 is Copy and item 1 is Clear, the order in which InitializeComponent adds
            // them.
            m_Menu.Items[0].Enabled = m_ListAlerts.SelectedItems.Count > 0;
            m_Menu.Items[1].Enabled = m_ListAlerts.Items.Count > 0;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The check skips resizes that come before InitializeComponent has created the
            // columns. Example: client width 900 and a time column of 90 give 806; the message
            // column never drops below 200.
            if (m_ColumnMessage != null)
                m_ColumnMessage.Width = Math.Max(200, m_ListAlerts.ClientSize.Width - m_ColumnTime.Width - 4);
        }

        /// <summary>
        /// A round badge per message kind: its colour and letter.
        /// </summary>
        private static Bitmap MakeIcon(Color color, string letter)
        {
            var bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (var brush = new SolidBrush(color))
            using (var font = new Font(FontFamily.GenericSansSerif, 7f, FontStyle.Bold))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // A 14-pixel circle inset by one pixel on the 16-pixel image, with the letter
                // centred over it.
                g.FillEllipse(brush, 1, 1, 14, 14);
                TextRenderer.DrawText(g, letter, font, new Rectangle(0, 0, 16, 16), Color.White,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
            return bmp;
        }

        private void InitializeComponent()
        {
            m_ListAlerts = new ListView();
            m_ColumnTime = new ColumnHeader();
            m_ColumnMessage = new ColumnHeader();
            m_Icons = new ImageList();
            m_Menu = new ContextMenuStrip();
            SuspendLayout();
            // The images follow the order of OutputIcon.
            m_Icons.ImageSize = new Size(16, 16);
            m_Icons.ColorDepth = ColorDepth.Depth32Bit;
            m_Icons.Images.Add(MakeIcon(Color.SteelBlue, "C"));
            m_Icons.Images.Add(MakeIcon(Color.SeaGreen, "✓"));
            m_Icons.Images.Add(MakeIcon(Color.DimGray, "S"));
            m_Icons.Images.Add(MakeIcon(Color.RoyalBlue, "i"));
            m_Icons.Images.Add(MakeIcon(Color.SlateGray, "R"));
            m_Icons.Images.Add(MakeIcon(Color.DarkOrange, "!"));

            m_ColumnTime.Width = 90;
            m_ColumnMessage.Width = 780;

            m_Menu.Items.Add("", null, (s, e) => CopySelected());
            m_Menu.Items.Add("", null, (s, e) => Clear());
            m_Menu.Opening += Menu_Opening;

            m_ListAlerts.Columns.AddRange(new[] { m_ColumnTime, m_ColumnMessage });
            m_ListAlerts.Dock = DockStyle.Fill;
            m_ListAlerts.View = View.Details;
            m_ListAlerts.FullRowSelect = true;
            m_ListAlerts.HideSelection = false;
            m_ListAlerts.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            m_ListAlerts.ShowItemToolTips = true;
            m_ListAlerts.SmallImageList = m_Icons;
            m_ListAlerts.ContextMenuStrip = m_Menu;
            m_ListAlerts.Name = "m_ListAlerts";
            m_ListAlerts.KeyDown += ListAlerts_KeyDown;
            // Rows are kept in order of their time stamps (Tag), newest first.
            m_ListAlerts.ListViewItemSorter = new ListViewColumnSorter(m_ListAlerts);
            m_ListAlerts.Sorting = SortOrder.Descending;

            Controls.Add(m_ListAlerts);
            Name = "OutputWindow";
            Size = new Size(899, 472);
            ResumeLayout(false);
        }
    }
}
