/*
 * A watch list of securities shown as a table. watched holds the rows' data in the user's order,
 * and pendingSymbols holds codes that could not be resolved yet. AddL1Watch resolves a code
 * through Program.DataManager, adds a row and subscribes to quotes when connected; otherwise the
 * code waits until OnConnected tries it again. QuoteUpdate only stores the latest quote per code
 * under a lock, and OnTimer takes them in one batch, updates the rows and re-sorts. The list is
 * saved in the workspace as a semicolon-separated attribute and restored from it.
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
using SmartX.Common.Helpers;
using SmartX.Controls.TableControl.Portfolio;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Forms;
using SmartX.Forms.Helpers;
using SmartX.Notifications;

namespace SmartX.Controls.TableControl
{
    /// <summary>
    /// A table of watched symbols that the symbol chooser adds to.
    /// </summary>
    public interface IQuotesTable
    {
        /// <summary>
        /// The result lists the codes of resolved symbols followed by the codes still pending.
        /// </summary>
        IEnumerable<string> GetWatchedSymbols();

        void AddL1Watch(string symbol);
    }

    /// <summary>
    /// "Котировки": the quotes table. One row per watched symbol with its live bid, ask, last
    /// price and the day's figures; symbols are added through the symbol chooser (or from other
    /// tables and the chart), removed, sorted by hand, and kept in the workspace. A click on a
    /// row selects its symbol in the windows that follow the selection; a double-click prepares
    /// an order on it.
    /// </summary>
    public class ctlData : TableControl<SymbolWrapper<Quote>>, IQuotesTable, IQuotesSubscriber, IContainerControl<SymbolWrapper<Quote>>
    {
        /// <summary>
        /// Rows are matched by security code, so two wrappers with the same code count as the same
        /// row.
        /// </summary>
        private static readonly Func<SymbolWrapper<Quote>, SymbolWrapper<Quote>, bool> Equalier = (x, y) => x.Security.code == y.Security.code;

        /// <summary>
        /// The watched symbols in the user's order.
        /// </summary>
        private readonly List<SymbolWrapper<Quote>> watched = new List<SymbolWrapper<Quote>>();
        /// <summary>
        /// Symbol codes loaded from the workspace before the symbols are known (before the first
        /// connect).
        /// </summary>
        private readonly List<string> pendingSymbols = new List<string>();
        /// <summary>
        /// Quotes received since the last timer tick, the latest per symbol code.
        /// </summary>
        private readonly Dictionary<string, Quote> receivedQuotes = new Dictionary<string, Quote>();
        /// <summary>
        /// These commands are created once in the constructor. The same instances are placed in
        /// both the user menu and the system menu.
        /// </summary>
        private readonly NCommand addCommand;
        private readonly NCommand removeCommand;
        private readonly NCommand sortCommand;
        private readonly NCommand clearCommand;
        /// <summary>
        /// The localized default title is kept here so that GetTitle can tell a title set by the
        /// user apart from the default.
        /// </summary>
        private string defaultTitle;

        public ctlData()
            : base(GetDefaultColumns())
        {
            Text = defaultTitle = L.T("Котировки");
            Icon = Properties.Resources.information;

            addCommand = new NCommand { Properties = { Text = L.T("Добавить инструменты...") } };
            addCommand.Click += (s, e) => AddSymbols();
            removeCommand = new NCommand { Properties = { Text = L.T("Удалить инструмент") } };
            removeCommand.Click += (s, e) => RemoveSelected();
            sortCommand = new NCommand { Properties = { Text = L.T("Сортировка инструментов...") } };
            sortCommand.Click += (s, e) => ShowSortDialog();
            clearCommand = new NCommand { Properties = { Text = L.T("Удалить все инструменты") } };
            clearCommand.Click += (s, e) => ClearAllWaches();
            // The windows of the selected symbol: its order book, its tape and its chart in the
            // time frame chosen from the submenu.
            NCommand bidaskCommand = CreateMenuItemCommand("Стакан", "", null, 0);
            bidaskCommand.Properties.BeginGroup = true;
            bidaskCommand.Click += (s, e) => OpenForSelected(Program.AddBidaskPanel);
            NCommand tradesCommand = CreateMenuItemCommand("Лента сделок", "", null, 0);
            tradesCommand.Click += (s, e) => OpenForSelected(Program.AddTradesPanel);
            NCommand chartCommand = CreateMenuItemCommand("График", "", null, 0);
            // There is one submenu entry per BarsInterval value. Each lambda captures its own loop
            // variable, so every entry opens the chart in its own interval.
            foreach (Bar.BarsInterval interval in Enum.GetValues(typeof(Bar.BarsInterval)))
            {
                NCommand timeFrame = new NCommand { Properties = { Text = PelraTro.Model.TimeFrame.GetTimeFrameName(interval), Tag = interval } };
                timeFrame.Click += (s, e) => OpenForSelected(symbol => Program.AddChart(symbol, interval));
                chartCommand.Commands.Add(timeFrame);
            }

            // Add, remove, sort and the three window commands go to the user menu; add, sort and
            // clear go to the system menu.
            AddUserCommand(addCommand);
            AddUserCommand(removeCommand);
            AddUserCommand(sortCommand);
            AddUserCommand(bidaskCommand);
            AddUserCommand(tradesCommand);
            AddUserCommand(chartCommand);
            AddSysCommand(addCommand);
            AddSysCommand(sortCommand);
            AddSysCommand(clearCommand);
            menu_localize();
        }

        protected override string TableType => Name == "ctlDataEx" ? "Data Manager Ex" : "Data Manager";

        protected override bool Selectable => true;

        protected override bool Sortable => true;

        protected override bool Columnable => true;

        protected override bool Colorable => true;

        protected override bool Exportable => true;

        protected override string DefaultExportFileName => L.T("Котировки");

        public override Size DefaultFloatSize => new Size(520, 300);

        /// <summary>The title in the language chosen, unless the window has one of its own ("Котировки #2").</summary>
        public override string GetTitle()
        {
            // When Text is empty or still equals the stored default, the default is localized
            // again and stored, so after a language change the next comparison uses the new text.
            if (!string.IsNullOrEmpty(Text) && Text != defaultTitle)
                return Text;
            return defaultTitle = L.T("Котировки");
        }

        #region Watch list

        public IEnumerable<string> GetWatchedSymbols()
        {
            // ToList returns a snapshot, so the caller can iterate it while the lists change.
            return watched.Select(w => w.Security.code).Concat(pendingSymbols).ToList();
        }

        /// <summary>
        /// Adds the symbol (a security code) as the last row and subscribes to its quotes; a
        /// symbol already watched or unknown is left.
        /// </summary>
        public void AddL1Watch(string symbol)
        {
            // This only checks for duplicates in watched; a code already pending is not added to
            // pendingSymbols twice, as checked below.
            if (string.IsNullOrEmpty(symbol) || watched.Any(w => w.Security.code == symbol))
                return;
            // Without a DataManager the symbol is handled like an unknown one and kept pending.
            Security security = Program.DataManager?.GetSymbol(symbol);
            if (security == null)
            {
                // Not known yet (not connected): kept for the connect.
                if (!pendingSymbols.Contains(symbol))
                    pendingSymbols.Add(symbol);
                return;
            }
            // The row starts from the last known quote instead of waiting for the next update.
            var wrapper = new SymbolWrapper<Quote> { Security = security, Item = Program.DataManager.GetLastQuote(security.code) };
            watched.Add(wrapper);
            AddRow2(wrapper);
            // When not connected there is no subscription here; OnConnected subscribes every
            // watched symbol later.
            if (Program.DataManager.Connected)
                Program.DataManager.SubscribeQuotes(security.exchange_name, security.code, this);
            // Re-sorting keeps an active column sort in place after the new row is added.
            if (Sorted)
                Sort();
            RefreshGridLazy();
        }

        public void RemoveL1Watch(string symbol)
        {
            // The pending list is cleared of the code first, so a code that was only pending is
            // removed too, even though no row exists for it.
            pendingSymbols.Remove(symbol);
            SymbolWrapper<Quote> wrapper = watched.FirstOrDefault(w => w.Security.code == symbol);
            if (wrapper == null)
                return;
            watched.Remove(wrapper);
            RemoveRow2(Equalier, wrapper);
            if (Program.DataManager != null)
                Program.DataManager.UnsubscribeQuotes(wrapper.Security.exchange_name, wrapper.Security.code, this);
            RefreshGridLazy();
        }

        /// <summary>
        /// Removes every symbol and its subscription.
        /// </summary>
        public void ClearAllWaches()
        {
            // Quotes buffered for the removed symbols are cleared under the same lock QuoteUpdate
            // uses, so none of them reach a row afterwards.
            if (Program.DataManager != null)
                Program.DataManager.UnsubscribeAllQuotes(this);
            watched.Clear();
            pendingSymbols.Clear();
            lock (receivedQuotes)
                receivedQuotes.Clear();
            ClearRows();
            RefreshGridLazy();
        }

        private void AddSymbols()
        {
            // Every chosen code goes through AddL1Watch, with its handling of duplicates and
            // unknown codes.
            foreach (string symbol in Program.GetNewSymbols(this))
                AddL1Watch(symbol);
        }

        private void RemoveSelected()
        {
            SymbolWrapper<Quote> selected = GetCurrentSelected();
            if (selected != null)
                RemoveL1Watch(selected.Security.code);
        }

        private void OpenForSelected(Action<string> open)
        {
            SymbolWrapper<Quote> selected = GetCurrentSelected();
            if (selected != null)
                open(selected.Security.code);
        }

        private void ShowSortDialog()
        {
            using (var frm = new frmSortSymbols<Quote>(this))
                frm.ShowDialogOnMousePosition(this);
        }

        public IEnumerable<SymbolWrapper<Quote>> GetItems()
        {
            // A copy is returned, so the caller can reorder it without changing watched.
            return watched.ToArray();
        }

        /// <summary>
        /// Takes the symbols in the new order; the rows follow it (and the sort by a column is
        /// dropped).
        /// </summary>
        public void SetItems(SymbolWrapper<Quote>[] items)
        {
            // For example, watched A, B, C with items C, A, X gives C, A, B. Nulls and symbols not
            // watched are dropped, and watched symbols missing from items are added after them in
            // their old order.
            var ordered = items.Where(i => i != null && watched.Contains(i)).ToList();
            ordered.AddRange(watched.Where(w => !ordered.Contains(w)));
            watched.Clear();
            watched.AddRange(ordered);
            // SortMode 0 on every column switches off the column sort, so the order set here is
            // the one shown.
            foreach (ColumnInfo.ColumnInfoItem column in GetColumnInfo().Items)
                column.SortMode = 0;
            ReApplyFilters();
        }

        protected override IEnumerable<SymbolWrapper<Quote>> GetAllItems()
        {
            // Rows are supplied in the order of watched, which is the order the sort dialog sets.
            return watched.ToArray();
        }

        #endregion

        #region Data

        /// <summary>
        /// Quotes may come from the connection's thread: they are kept and shown on the timer.
        /// </summary>
        public void QuoteUpdate(Quote quote)
        {
            // Keyed by security_name, which OnTimer matches against Security.code. A newer quote
            // for the same code replaces the older one, so only the latest is shown.
            lock (receivedQuotes)
                receivedQuotes[quote.security_name] = quote;
        }

        protected override void OnTimer()
        {
            Quote[] quotes;
            // The quotes are copied and the buffer is emptied inside the lock, so the connection
            // thread can keep writing while the rows are updated outside it.
            lock (receivedQuotes)
            {
                // Without new quotes the tick does nothing, not even a sort or a refresh.
                if (receivedQuotes.Count == 0)
                    return;
                quotes = receivedQuotes.Values.ToArray();
                receivedQuotes.Clear();
            }
            foreach (Quote quote in quotes)
            {
                // A quote for a symbol removed since it arrived finds no wrapper and is skipped.
                SymbolWrapper<Quote> wrapper = watched.FirstOrDefault(w => w.Security.code == quote.security_name);
                if (wrapper == null)
                    continue;
                wrapper.Item = quote;
                UpdateRow2(Equalier, wrapper);
            }
            if (Sorted)
                Sort();
            RefreshGridLazy();
        }

        protected override void OnConnected(bool reconnect)
        {
            // Symbols loaded before the symbol list was known are taken now.
            string[] pending = pendingSymbols.ToArray();
            // The codes are copied and the list is cleared before the loop because AddL1Watch adds
            // any code that is still unknown back to pendingSymbols; changing the list being
            // iterated would throw.
            pendingSymbols.Clear();
            foreach (string symbol in pending)
                AddL1Watch(symbol);
            // Symbols added just above may already be subscribed by AddL1Watch, so the check keeps
            // every symbol to a single subscription.
            foreach (SymbolWrapper<Quote> wrapper in watched)
                if (!Program.DataManager.IsSubscribedQuotes(wrapper.Security.exchange_name, wrapper.Security.code, this))
                    Program.DataManager.SubscribeQuotes(wrapper.Security.exchange_name, wrapper.Security.code, this);
            RefreshGridLazy();
        }

        protected override void OnDispose()
        {
            if (Program.DataManager != null)
                Program.DataManager.UnsubscribeAllQuotes(this);
            base.OnDispose();
        }

        #endregion

        #region Cells

        protected override ColumnInfo CreateColumns()
        {
            return GetDefaultColumns();
        }

        private static double Change(SymbolWrapper<Quote> item)
        {
            Quote q = item.Item;
            // The change is 0 unless both last and close are positive. For example, last 105 and
            // close 100 give 5 and 5%.
            return q.last > 0 && q.close > 0 ? q.last - q.close : 0;
        }

        private static double ChangePercent(SymbolWrapper<Quote> item)
        {
            Quote q = item.Item;
            return q.last > 0 && q.close > 0 ? (q.last - q.close) / q.close * 100 : 0;
        }

        private static string Price(double price, Security security)
        {
            // A price of zero or less shows as an empty cell.
            return price > 0 ? FormatHelper.ToPriceString(price, security) : "";
        }

        protected override void UpdateCellValue(SymbolWrapper<Quote> item, string column, ref CellItem value)
        {
            Quote q = item.Item;
            Security s = item.Security;
            value.BackColor = ColorThemeManager.BackColor;
            // In the dark scheme a side's colour goes to the text, as in the order book; otherwise to the cell.
            bool dark = ColorThemeManager.CurrentColorScheme == ColorScheme.Black;
            // The cases follow the column names defined in GetDefaultColumns. A column that is not
            // listed leaves the value unchanged apart from the back colour set above.
            switch (column)
            {
                case "Symbol": value.Value = s.tiker; value.Font = FontStyle.Bold; break;
                case "Name": value.Value = s.short_name; break;
                case "Exchange": value.Value = s.exchange_name; break;
                case "Bid": value.Value = Price(q.bid, s); if (dark) value.ForeColor = ColorThemeManager.BidColor; else value.BackColor = ColorThemeManager.BidColor; break;
                case "Ask": value.Value = Price(q.ask, s); if (dark) value.ForeColor = ColorThemeManager.AskColor; else value.BackColor = ColorThemeManager.AskColor; break;
                case "Last": value.Value = Price(q.last, s); break;
                case "Change":
                case "ChangePercent":
                    double change = Change(item);
                    // Both change columns are empty when the change is 0 and are coloured by the
                    // sign of the absolute change, so the two always share a colour.
                    value.Value = change == 0 ? "" : column == "Change" ? FormatHelper.ToPriceString(change, s) : ChangePercent(item).ToString("0.00") + "%";
                    if (change > 0) value.ForeColor = ColorThemeManager.PositiveValueColor;
                    else if (change < 0) value.ForeColor = ColorThemeManager.NegativeValueColor;
                    break;
                case "Open": value.Value = Price(q.open, s); break;
                case "High": value.Value = Price(q.high, s); break;
                case "Low": value.Value = Price(q.low, s); break;
                case "Close": value.Value = Price(q.close, s); break;
                case "Volume": value.Value = q.volume > 0 ? FormatHelper.ToIntString(q.volume) : ""; break;
            }
        }

        /// <summary>
        /// Raw values, not formatted text, are used both for export and by OnCompare. An unknown
        /// column gives null.
        /// </summary>
        protected override object GetExportValue(SymbolWrapper<Quote> item, string column)
        {
            Quote q = item.Item;
            switch (column)
            {
                case "Symbol": return item.Security.tiker;
                case "Name": return item.Security.short_name;
                case "Exchange": return item.Security.exchange_name;
                case "Bid": return q.bid;
                case "Ask": return q.ask;
                case "Last": return q.last;
                case "Change": return Change(item);
                case "ChangePercent": return ChangePercent(item);
                case "Open": return q.open;
                case "High": return q.high;
                case "Low": return q.low;
                case "Close": return q.close;
                case "Volume": return q.volume;
            }
            return null;
        }

        protected override int OnCompare(string column, SymbolWrapper<Quote> x, SymbolWrapper<Quote> y)
        {
            switch (column)
            {
                case "Symbol":
                case "Name":
                case "Exchange":
                    // Text columns are compared with the current culture.
                    return string.Compare((string)GetExportValue(x, column), (string)GetExportValue(y, column), StringComparison.CurrentCulture);
                default:
                    object vx = GetExportValue(x, column), vy = GetExportValue(y, column);
                    // The other columns are compared by unboxing to double. If either value is
                    // null, the pair counts as equal.
                    return vx == null || vy == null ? 0 : ((double)vx).CompareTo((double)vy);
            }
        }

        #endregion

        #region Mouse

        /// <summary>
        /// A left click selects the symbol in the windows that follow the selection.
        /// </summary>
        protected override void OnSelectedObjectChanged(object sender, TableSelectionEventArgs e)
        {
            // Only a left-button selection sends the notification, and only once the main form
            // exists.
            if (e.SelectedItem == null || e.Button != MouseButtons.Left || Program.MainForm == null)
                return;
            Program.MainForm.Notificator.SendNotification(new SymbolSelectionChangedNotification { Symbol = e.SelectedItem.Security.code });
        }

        /// <summary>
        /// A double-click prepares a buy at the ask in the order panel.
        /// </summary>
        protected override void OnItemDoubleClick(object sender, TableClickEventArgs e)
        {
            if (e.Value == null || Program.MainForm == null)
                return;
            Quote q = e.Value.Item;
            // The price is the ask, or the last price when there is no ask. Enter buys and
            // Ctrl+Enter sells, with focus on the price.
            var args = new PrepareOrderEventArgs
            {
                Symbol = e.Value.Security.code,
                Price = (decimal)(q.ask > 0 ? q.ask : q.last),
                Direction = PrepareOrderDirection.Buy,
                Focus = PrepareOrderEventArgs.PrepareOrderFocus.Price,
                DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Buy,
                DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Sell,
            };
            // The trading panel is initialized first so that TradingPanel can be used on the next
            // line.
            Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }

        #endregion

        #region Template

        protected override void OnSaveTemplate(XmlNodeManager manager)
        {
            base.OnSaveTemplate(manager);
            // Pending codes are saved as well, so symbols not resolved yet are kept in the
            // workspace.
            manager.SetAttribute("Symbols", string.Join(";", GetWatchedSymbols()));
        }

        protected override void OnLoadTemplate(XmlNodeManager manager)
        {
            base.OnLoadTemplate(manager);
            string symbols = manager.GetAttributeString("Symbols", "");
            // A missing or empty attribute leaves the current list as it is. Otherwise the list is
            // replaced by the saved one.
            if (symbols.Length == 0)
                return;
            ClearAllWaches();
            // Empty entries such as those from ";;" are skipped, and codes that cannot be resolved
            // yet become pending.
            foreach (string symbol in symbols.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                AddL1Watch(symbol);
        }

        #endregion

        private static ColumnInfo GetDefaultColumns()
        {
            // Columns are visible and right-aligned unless stated otherwise, and the header text
            // passes through L.T.
            ColumnInfo.ColumnInfoItem Column(string name, string text, int width, bool visible = true,
                ColumnInfo.Alignment alignment = ColumnInfo.Alignment.Right)
            {
                return new ColumnInfo.ColumnInfoItem { Name = name, Text = L.T(text), Width = width, Visible = visible, Alignment = alignment };
            }

            // The names here are the keys the switch statements in UpdateCellValue, GetExportValue
            // and OnCompare match. Exchange, Open, High, Low and Close start hidden.
            return new ColumnInfo
            {
                Key = "",
                Items = new List<ColumnInfo.ColumnInfoItem>
                {
                    Column("Symbol", "Инструмент", 70, true, ColumnInfo.Alignment.Left),
                    Column("Name", "Название", 110, true, ColumnInfo.Alignment.Left),
                    Column("Exchange", "Площадка", 60, false, ColumnInfo.Alignment.Left),
                    Column("Bid", "Покупка", 65),
                    Column("Ask", "Продажа", 65),
                    Column("Last", "Последняя", 65),
                    Column("Change", "Изм.", 55),
                    Column("ChangePercent", "Изм. %", 55),
                    Column("Open", "Открытие", 65, false),
                    Column("High", "Максимум", 65, false),
                    Column("Low", "Минимум", 65, false),
                    Column("Close", "Закрытие", 65, false),
                    Column("Volume", "Объем", 70),
                }
            };
        }
    }
}
