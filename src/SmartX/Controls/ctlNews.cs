/*
 * Shows a news list fed by the data manager's message channel. On each connect it clears its
 * state, subscribes once and requests today's history; the history callback and the live
 * subscription both feed the same merge routine. That routine stores messages in a list, then
 * rebuilds the ListView newest first, with each row's Tag holding the message id, and restores the
 * previous selection by that id. Selecting a row looks the message up by id and fills the
 * read-only rich text box, whose detected links open only for http and https. Theme colours follow
 * the global palette event, which is unhooked, and the channel unsubscribed, on dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using PelteTra;
using PelviZa;
using SmartX.Common;
using SmartX.Controls.Parents;

namespace SmartX.Controls
{
    /// <summary>
    /// The broker's news: the headlines of the news channel (today's history and what arrives
    /// live), newest on top; the selected item's text is shown below, its links open in the
    /// browser.
    /// </summary>
    public class ctlNews : InfoControl, IMessagesSubscriber
    {
        /// <summary>
        /// The server's message channel the news come on.
        /// </summary>
        internal const string NewsChannel = "*NEWS";

        /// <summary>
        /// Backing store for every listed message. Rows are rebuilt from it, and the selection
        /// handler relies on each row's id being present here.
        /// </summary>
        private readonly List<SmartMessage> news = new List<SmartMessage>();
        private SplitContainer splitContainer1;
        private ListView listNews;
        private ColumnHeader columnTime;
        private ColumnHeader columnTitle;
        private RichTextBox textBody;

        public ctlNews()
        {
            InitializeComponent();
            Text = GetTitle();
            NUIManager.GlobalPaletteChange += NUIManager_GlobalPaletteChange;
            // The handler ignores its arguments. Calling it once with nulls applies the current
            // theme at construction, not only on the first palette change.
            NUIManager_GlobalPaletteChange(null, null);
        }

        public override Size DefaultFloatSize { get { return new Size(560, 420); } }

        public override string GetTitle()
        {
            return L.T("Новости");
        }

        protected override void OnSaveTemplate(XmlNodeManager manager)
        {
            manager.SetAttribute("ContentType", "News");
        }

        /// <summary>
        /// Each connect reloads today's news; the channel is subscribed on the first one only.
        /// </summary>
        protected override void OnConnected(bool reconnect)
        {
            // Clearing first means only this connect's request and later live messages are shown,
            // so items from an earlier connect do not linger.
            news.Clear();
            listNews.Items.Clear();
            textBody.Clear();
            // A reconnect does not subscribe again.
            if (!reconnect)
                Program.DataManager.SubscribeMessages(NewsChannel, this);
            // Requests the range from today's midnight to tomorrow's midnight. The reply arrives
            // through HistoryReceived.
            Program.DataManager.GetMessages(NewsChannel, DateTime.Today, DateTime.Today.AddDays(1), HistoryReceived);
        }

        protected override void OnDispose()
        {
            NUIManager.GlobalPaletteChange -= NUIManager_GlobalPaletteChange;
            // Unsubscribing is skipped when DataManager is null.
            if (Program.DataManager != null)
                Program.DataManager.UnsubscribeMessages(NewsChannel, this);
            base.OnDispose();
        }

        public void MessageReceived(List<SmartMessage> messages)
        {
            AddNews(messages);
        }

        private void HistoryReceived(string channel, List<SmartMessage> messages)
        {
            AddNews(messages);
        }

        /// <summary>
        /// Items already listed (same id) are skipped, so history and live news may overlap.
        /// </summary>
        private void AddNews(List<SmartMessage> messages)
        {
            // Messages arriving after disposal are dropped, since BeginInvoke on a disposed
            // control would throw.
            if (messages == null || messages.Count == 0 || IsDisposed)
                return;
            // Callbacks may arrive on other threads. BeginInvoke re-runs this method
            // asynchronously on the UI thread, where the checks repeat.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<List<SmartMessage>>(AddNews), messages);
                return;
            }
            bool added = false;
            foreach (SmartMessage msg in messages)
            {
                if (news.Any(n => n.id == msg.id))
                    continue;
                news.Add(msg);
                added = true;
            }
            // When nothing is new, the list, selection and scroll position stay untouched.
            if (!added)
                return;

            // Remembers the selected id, or -1 when nothing is selected. The cast relies on Tag
            // holding a long id.
            long selectedId = listNews.SelectedItems.Count > 0 ? (long)listNews.SelectedItems[0].Tag : -1;
            listNews.BeginUpdate();
            // A full rebuild between BeginUpdate and EndUpdate avoids a repaint per item.
            listNews.Items.Clear();
            // Newest datetime first, with ties broken by the higher id.
            foreach (SmartMessage msg in news.OrderByDescending(n => n.datetime).ThenByDescending(n => n.id))
            {
                // Day.month hour:minute without a year, e.g. 14:07 on 5 March shows as "05.03
                // 14:07".
                var item = new ListViewItem(msg.datetime.ToString("dd.MM HH:mm")) { Tag = msg.id };
                item.SubItems.Add(string.IsNullOrEmpty(msg.title) ? FirstLine(msg.body) : msg.title);
                listNews.Items.Add(item);
                // Setting Selected raises SelectedIndexChanged, which refreshes the body text.
                if (msg.id == selectedId)
                    item.Selected = true;
            }
            listNews.EndUpdate();
            // If the old selection is gone or there was none, the newest item is selected, which
            // also fills the body.
            if (listNews.SelectedItems.Count == 0 && listNews.Items.Count > 0)
                listNews.Items[0].Selected = true;
        }

        private static string FirstLine(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            // Cuts at the first CR or LF, so "a\r\nb" gives "a".
            int end = text.IndexOfAny(new[] { '\r', '\n' });
            return end < 0 ? text : text.Substring(0, end);
        }

        private void ListNews_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listNews.SelectedItems.Count == 0)
                return;
            long id = (long)listNews.SelectedItems[0].Tag;
            // First throws if the id is missing. It holds because every row is built from news.
            SmartMessage msg = news.First(n => n.id == id);
            // Title, a blank line, then the body. Without a title, only the body is shown.
            textBody.Text = (string.IsNullOrEmpty(msg.title) ? "" : msg.title + "\r\n\r\n") + msg.body;
        }

        private void ListNews_Resize(object sender, EventArgs e)
        {
            // The title column fills the rest of the width less 4 px, but is at least 100. A 540
            // px client with an 80 px time column gives 456.
            columnTitle.Width = Math.Max(100, listNews.ClientSize.Width - columnTime.Width - 4);
        }

        private void NUIManager_GlobalPaletteChange(object sender, EventArgs e)
        {
            BackColor = ColorThemeManager.BackColor;
            listNews.BackColor = ColorThemeManager.BackColor;
            listNews.ForeColor = ColorThemeManager.ForeColor;
            textBody.BackColor = ColorThemeManager.BackColor;
            textBody.ForeColor = ColorThemeManager.ForeColor;
        }

        private static void TextBody_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.LinkText))
                return;
            string link = e.LinkText.Trim();
            if (link.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
                link = Uri.UriSchemeHttp + Uri.SchemeDelimiter + link;
            // Absolute URIs with any other scheme, and unparsable text, are ignored.
            if (!Uri.TryCreate(link, UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return;
            // UseShellExecute lets the shell open the address in the default browser.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = uri.AbsoluteUri, UseShellExecute = true });
        }

        /// <summary>
        /// Builds the list above and the body below in a horizontal splitter starting at 180 px,
        /// and wires the selection, resize and link handlers.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainer1 = new SplitContainer();
            listNews = new ListView();
            columnTime = new ColumnHeader();
            columnTitle = new ColumnHeader();
            textBody = new RichTextBox();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();

            columnTime.Text = L.T("Время");
            columnTime.Width = 80;
            columnTitle.Text = L.T("Заголовок");
            columnTitle.Width = 440;

            listNews.Columns.AddRange(new[] { columnTime, columnTitle });
            listNews.Dock = DockStyle.Fill;
            listNews.View = View.Details;
            listNews.FullRowSelect = true;
            listNews.HideSelection = false;
            listNews.MultiSelect = false;
            listNews.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listNews.Name = "listNews";
            listNews.SelectedIndexChanged += ListNews_SelectedIndexChanged;
            listNews.Resize += ListNews_Resize;

            textBody.Dock = DockStyle.Fill;
            textBody.ReadOnly = true;
            textBody.DetectUrls = true;
            textBody.Name = "textBody";
            textBody.LinkClicked += TextBody_LinkClicked;

            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(listNews);
            splitContainer1.Panel2.Controls.Add(textBody);
            splitContainer1.SplitterDistance = 180;
            splitContainer1.Name = "splitContainer1";

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(540, 400);
            Controls.Add(splitContainer1);
            Name = "ctlNews";
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
