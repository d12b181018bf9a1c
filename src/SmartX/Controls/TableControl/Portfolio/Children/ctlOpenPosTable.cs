/*
 * Shows a table of open positions for the portfolios this control listens to, computing
 * profit/loss and position value and offering commands that protect or close a position. Incoming
 * positions from SetOpenPos are only queued; OnTimer drains the queue at most once per update
 * period, sorts each position into add, delete or update lists, and applies them to the grid in
 * that order. allOpenPosMap holds the current position for each (security, portfolio) pair and
 * feeds GetAllItems, while currency positions are also kept in openPosCurrency so their price is
 * refreshed on every timer pass. SetValues fills the wrapper's Value0 to Value3 and Valuable
 * fields, which the cell formatting, colouring, sorting and export then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PelteTra;
using SmartX.Controls.TableControl.TableControl;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Common.PortfolioCalculator;
using Nevron.UI.WinForm.Controls;
using SmartX.Forms;
using System.Windows.Forms;
using Nevron.UI;
using System.Drawing;
using SmartX.Forms.Helpers;

namespace SmartX.Controls.TableControl.Portfolio.Children
{
    class ctlOpenPosTable : PortfolioTableControl<OpenPos>
    {
        /// <summary>
        /// Matches grid rows by security code and portfolio only, so a freshly built wrapper for
        /// the same position replaces or removes the row already shown, even though it is a
        /// different object.
        /// </summary>
        private static readonly Func<TradedSymbolWrapper<OpenPos>, TradedSymbolWrapper<OpenPos>, bool> EqualierBySecurityAndPortfolio = (first, second) => first.Item.security == second.Item.security && first.Item.portfolio == second.Item.portfolio;
        private static readonly Func<OpenPos, OpenPos, bool> EqualierByValues = (first, second) => first.Ask == second.Ask && first.Bid == second.Bid && first.amount == second.amount && first.amount_beg == second.amount_beg && first.amountPlanned == second.amountPlanned && first.averagePrice == second.averagePrice && first.price == second.price && first.security == second.security && first.portfolio == second.portfolio;
        public ctlOpenPosTable(List<string> portfolios, PortfolioTableType portfolioTableType, bool onDeserialize = false, bool interactionAllowed = true)
            : this(GetDefaultColumns(), portfolios, portfolioTableType, onDeserialize, interactionAllowed)
        {
        }

        /// <summary>
        /// Current positions keyed by (security code, portfolio). Entries are added only for a
        /// positive amount and removed once an update arrives with an amount of zero or less.
        /// </summary>
        private readonly Dictionary<KeyValuePair<string, string>, TradedSymbolWrapper<OpenPos>> allOpenPosMap = new Dictionary<KeyValuePair<string, string>, TradedSymbolWrapper<OpenPos>>();
        /// <summary>
        /// Subset of allOpenPosMap whose security is a currency. OnTimer re-prices these from the
        /// last quote on every pass, so a non-empty map keeps the timer working even when no new
        /// positions arrive.
        /// </summary>
        private readonly Dictionary<KeyValuePair<string, string>, TradedSymbolWrapper<OpenPos>> openPosCurrency = new Dictionary<KeyValuePair<string, string>, TradedSymbolWrapper<OpenPos>>();
        /// <summary>
        /// The three lists below are filled and emptied within a single OnTimer pass. They are
        /// cleared only at its end, after the grid has been changed.
        /// </summary>
        private readonly List<TradedSymbolWrapper<OpenPos>> openPositionsToAdd = new List<TradedSymbolWrapper<OpenPos>>();
        private readonly List<TradedSymbolWrapper<OpenPos>> openPositionsToDelete = new List<TradedSymbolWrapper<OpenPos>>();
        private readonly List<TradedSymbolWrapper<OpenPos>> openPositionsToUpdate = new List<TradedSymbolWrapper<OpenPos>>();
        /// <summary>
        /// Positions accepted by SetOpenPos and waiting for the next OnTimer pass. The 100 is only
        /// the starting capacity, not a limit.
        /// </summary>
        private readonly List<OpenPos> openPosQueue = new List<OpenPos>(100);
        /// <summary>
        /// Throttle for OnTimer. With a 400 ms period, a tick 300 ms after the last update returns
        /// at once and leaves queued positions for a later tick.
        /// </summary>
        private readonly TimeSpan updatePeriod = TimeSpan.FromMilliseconds(400);
        private DateTime lastUpdateTime = DateTime.MinValue;


        /// <summary>
        /// Sets the icon and registers the context commands: stop order, take profit, stop loss,
        /// the take-profit plus stop-loss pair, trailing stop, close, and add to quotes. Finally it
        /// adds a menu filter on position direction.
        /// </summary>
        public ctlOpenPosTable(ColumnInfo columns, List<string> portfolios, PortfolioTableType portfolioTableType, bool onDeserialize, bool interactionAllowed = true)
            : base(columns, portfolios, portfolioTableType, onDeserialize, interactionAllowed)
        {
            Icon = Properties.Resources.open_position_my;
            NCommand comStopOrder = new NCommand { Properties = { ID = commandStopOrder_ID, Text = Common.L.T("Защитить позицию...") } };
            comStopOrder.Click += OnStopOrderClick;
            AddUserCommand(comStopOrder);
            NCommand comTakeProfit = new NCommand { Properties = { ID = commandTakeProfit_ID, Text = Common.L.T("Выставить тейк-профит") } };
            comTakeProfit.Click += OnTakeProfitClick;
            AddUserCommand(comTakeProfit);
            NCommand comStopLoss = new NCommand { Properties = { ID = commandStopLoss_ID, Text = Common.L.T("Выставить стоп-лосс") } };
            comStopLoss.Click += OnStopLossClick;
            AddUserCommand(comStopLoss);
            NCommand comSecurePos = new NCommand { Properties = { ID = commandSecurePos_ID, Text = Common.L.T("Защитить позицию связкой \"тейк-профит + стоп-лосс\"") } };
            comSecurePos.Click += OnSecurePosClick;
            AddUserCommand(comSecurePos);
            NCommand comTrailPos = new NCommand { Properties = { ID = commandTrailPos_ID, Text = Common.L.T("Защитить позицию приказом \"трейлинг-стоп\"") } };
            comTrailPos.Click += OnTrailPosClick;
            AddUserCommand(comTrailPos);
            NCommand comClosePos = new NCommand { Properties = { ID = commandClosePos_ID, Text = Common.L.T("Закрыть позицию") } };
            comClosePos.Click += OnClosePosClick;
            AddUserCommand(comClosePos);
            NCommand comAdd = new NCommand { Properties = { ID = commandAdd_ID, Text = Common.L.T("Добавить инструмент в котировки") } };
            comAdd.Click += OnAddClick;
            AddUserCommand(comAdd);

            // The direction filter is built from every OpenType value. It reads each row's type
            // and shows it through the same position-side text used in the Type column.
            HashSet<OpenPos.OpenType> values = new HashSet<OpenPos.OpenType>(Enum.GetValues(typeof(OpenPos.OpenType)).Cast<OpenPos.OpenType>());
            EnumFilter<OpenPos.OpenType> openPosDirectionEnumPos = new EnumFilter<OpenPos.OpenType>("Direction", values, null, "Type", wrap => wrap.Item.type, Common.MStringBuilder.GetPositionSideString);
            AddMenuFilterCommand(CreateMenuItemCommand("Направление", "Фильтр по направлению открытой позиции", null, openPosDirectionFilter_ID), openPosDirectionEnumPos);
        }


        protected override bool Exportable => true;
        protected override string DefaultExportFileName => Common.L.T("Откр. позиции");

        protected override string TableType => "OpenPos";

        protected override IEnumerable<TradedSymbolWrapper<OpenPos>> GetAllItems()
        {
            return allOpenPosMap.Values;
        }
        /// <summary>
        /// Changing PosResultBidAsk re-queues every known position through SetOpenPos. The next
        /// OnTimer pass then takes the update path and recomputes the values with the new
        /// mark-price choice.
        /// </summary>
        protected override void OnSettingChanged(string settingName)
        {
            switch (settingName)
            {
                case "PosResultBidAsk":
                    IEnumerable<OpenPos> x = allOpenPosMap.Values.Select(item => item.Item);
                    SetOpenPos(x);
                    break;
            }
        }

        /// <summary>
        /// Does nothing when no row is selected or the selected position has a zero amount.
        /// Otherwise it opens the trading panel pre-filled to close the position.
        /// </summary>
        private void OnClosePosClick(Object sender, CommandEventArgs e)
        {
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();
            if (selected == null || selected.Item.amount == 0) return;
            PrepareClosePos(selected);
        }


        /// <summary>
        /// Shows a numeric dialog and, on OK, re-applies the selected row and re-queues all
        /// positions as if the bid/ask setting had changed.
        /// </summary>
        private void OnAvgPriceClick(Object sender, CommandEventArgs e)
        {
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();

            frmIntValue f = new frmIntValue(0, decimal.MaxValue, 0, 1, 0);
            f.StartPosition = FormStartPosition.Manual;
            if (DialogFormHelper.ShowDialogOnMousePosition(f, this) != DialogResult.OK)
                return;
            UpdateRow2(EqualierBySecurityAndPortfolio, selected);
            OnSettingChanged("PosResultBidAsk");
        }


        /// <summary>
        /// Adds the selected position's security code to the quotes through the base class helper.
        /// </summary>
        private void OnAddClick(Object sender, CommandEventArgs e)
        {
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();
            if (selected == null) return;
            var security = selected.Security;
            OnAddSymbolClick(security.code);
        }

        private void OnStopOrderClick(Object sender, CommandEventArgs e)
        {
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();
            if (selected == null) return;
            PrepareStopOrder(selected);
        }

        /// <summary>
        /// Pre-fills the stop-order panel with the position's amount converted from pieces to lots,
        /// its rounded average price and its side. Both Enter actions are set to Nothing, so the
        /// panel only fills in values and sends no order by itself.
        /// </summary>
        private void PrepareStopOrder(TradedSymbolWrapper<OpenPos> wrp)
        {
            OpenPos pos = wrp.Item;

            // Account is the first portfolio that is not an EDP slave and accepts this row's
            // portfolio through CheckAccount. It stays null if no portfolio matches.
            Common.PrepareOrderEventArgs args = new Common.PrepareOrderEventArgs
            {
                Amount = (int)wrp.Security.GetAmountFromPapers(wrp.Item.amount),
                Symbol = wrp.Item.security,
                AveragePrice = wrp.RoundPrice(pos.averagePrice),
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(wrp.Portfolio)),
                DoOnEnter = Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing,
                DoOnCtrlEnter = Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing,
                isLong = pos.type == OpenPos.OpenType.OpenTypeLong,
            };
            Program.MainForm.InitTradingStopPanel();
            Program.MainForm.TradingStopPanel.PrepareOrder(this, args);
        }

        /// <summary>
        /// Places a trailing stop from the risk settings for the security. Stop price is average
        /// minus StopLoss for a long and plus StopLoss for a short; for example, a long at 100 with
        /// StopLoss 5 gives 95. If either the stop or the trailing distance works out to zero or
        /// less, the information message is shown instead.
        /// </summary>
        private void OnTrailPosClick(Object sender, CommandEventArgs e)
        {
            SymbolWrapper<OpenPos> selected = GetCurrentSelected();
            if (selected == null || selected.Item.amount == 0) return;
            OpenPos pos = selected.Item;
            Common.RiskManager.RiskSettings rs = Program.DataManager.RskManager.GetRiskSettings(pos.security, true);
            if (rs != null)
            {
                bool isLong = pos.type == OpenPos.OpenType.OpenTypeLong;
                // A StopLoss setting of zero or less gives 0 here, which fails the check below and
                // leads to the "settings not found" message.
                double stopLoss = rs.StopLoss > 0 ? selected.RoundPrice(pos.averagePrice - (isLong ? rs.StopLoss : -rs.StopLoss)) : 0;
                double trailingDistance = rs.TrailLoss > 0 ? selected.RoundPrice(rs.TrailLoss) : 0;
                int stockAmount = (int)selected.Security.GetAmountFromPapers(pos.amount);


                if (stopLoss > 0 && trailingDistance > 0)
                {
                    if (Common.UnmanagedMethods.ShowMessage(string.Format(Common.L.T("Будет выставлен трейлинг-стоп с ценой стоп {0} и трейлингом {1}.\nПродолжить?"), stopLoss, trailingDistance), Common.L.T("Защита позиции"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return;
                    // The closing side is Sell for a long and Buy for a short, sized in lots and
                    // valid until cancelled.
                    Program.DataManager.ExecuteTrailStopOrder(pos.portfolio, pos.exchange, pos.security, (isLong ? MyOrder.OrderAction.Sell : MyOrder.OrderAction.Buy), stockAmount, stopLoss, trailingDistance, MyOrder.OrderValidity.GoodTillCancelled, 0);
                    return;
                }
            }
            Common.UnmanagedMethods.ShowMessage(Common.L.T("Настройки трейлинг-стоп для выбранной позиции не найдены!"), Common.L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Places linked take-profit and stop-loss orders after the user confirms. For a long at
        /// 100 with TakeProfit 10 and StopLoss 5 this gives take 110 and stop 95; for a short, the
        /// offsets are mirrored to 90 and 105.
        /// </summary>
        private void OnSecurePosClick(Object sender, CommandEventArgs e)
        {
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();
            if (selected == null) return;
            OpenPos pos = selected.Item;
            if (pos.amount == 0) return;
            Common.RiskManager.RiskSettings rs = Program.DataManager.RskManager.GetRiskSettings(pos.security, true);
            if (rs != null)
            {
                bool isLong = pos.type == OpenPos.OpenType.OpenTypeLong;
                double stopLoss = rs.StopLoss > 0 ? selected.RoundPrice(pos.averagePrice - (isLong ? rs.StopLoss : -rs.StopLoss)) : 0;
                double takeProfit = rs.TakeProfit > 0 ? selected.RoundPrice(pos.averagePrice + (isLong ? rs.TakeProfit : -rs.TakeProfit)) : 0;
                int stockAmount = (int)selected.Security.GetAmountFromPapers(pos.amount);
                if (stopLoss > 0 && takeProfit > 0)
                {
                    if (Common.UnmanagedMethods.ShowMessage(Common.L.T("Будут выставлены связанные приказы:\nСтоп-лосс с ценой стоп ") + stopLoss + Common.L.T(" и\n") + Common.L.T("Тейк-профит с ценой ") + takeProfit + Common.L.T(".\nПродолжить?"), Common.L.T("Защита позиции"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return;
                    // Unlike the single take, stop and trailing orders, which are good till
                    // cancelled, the linked pair is sent with Day validity.
                    Program.DataManager.ExecuteTakeStopOrder(pos.portfolio, pos.exchange, pos.security, isLong ? MyOrder.OrderAction.Sell : MyOrder.OrderAction.Buy, stockAmount, takeProfit, stopLoss, 0, MyOrder.OrderValidity.Day, 0);
                    return;
                }
            }
            Common.UnmanagedMethods.ShowMessage(Common.L.T("Настройки риск-менеджмента для выбранной позиции не найдены!"), Common.L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Places a limit order on the closing side at average plus TakeProfit for a long, or
        /// average minus TakeProfit for a short, once the user confirms.
        /// </summary>
        private void OnTakeProfitClick(Object sender, CommandEventArgs e)
        {
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();
            if (selected == null) return;
            OpenPos pos = selected.Item;
            if (pos.amount == 0) return;
            Common.RiskManager.RiskSettings rs = Program.DataManager.RskManager.GetRiskSettings(pos.security, true);
            if (rs != null)
            {
                bool isLong = pos.type == OpenPos.OpenType.OpenTypeLong;
                double takeProfit = rs.TakeProfit > 0 ? selected.RoundPrice(pos.averagePrice + (isLong ? rs.TakeProfit : -rs.TakeProfit)) : 0;
                int stockAmount = (int)selected.Security.GetAmountFromPapers(pos.amount);
                if (takeProfit > 0)
                {
                    if (Common.UnmanagedMethods.ShowMessage(Common.L.T("Будет выставлен тейк-профит с ценой ") + takeProfit + Common.L.T(".\nПродолжить?"), Common.L.T("Защита позиции"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return;
                    Program.DataManager.ExecuteOrder(pos.portfolio, pos.exchange, pos.security, isLong ? MyOrder.OrderAction.Sell : MyOrder.OrderAction.Buy, stockAmount, takeProfit, MyOrder.OrderType.Limit, MyOrder.OrderValidity.GoodTillCancelled, false, 0);
                    return;
                }
            }
            Common.UnmanagedMethods.ShowMessage(Common.L.T("Настройки тейк-профит для выбранной позиции не найдены!"), Common.L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Places a stop order on the closing side with the stop price at average minus StopLoss
        /// for a long, or average plus StopLoss for a short. The limit price argument is passed as
        /// 0.
        /// </summary>
        private void OnStopLossClick(Object sender, CommandEventArgs e)
        {
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();
            if (selected == null) return;
            OpenPos pos = selected.Item;
            if (pos.amount == 0) return;
            Common.RiskManager.RiskSettings rs = Program.DataManager.RskManager.GetRiskSettings(pos.security, true);
            if (rs != null)
            {
                bool isLong = pos.type == OpenPos.OpenType.OpenTypeLong;
                double stopLoss = rs.StopLoss > 0 ? selected.RoundPrice(pos.averagePrice - (isLong ? rs.StopLoss : -rs.StopLoss)) : 0;
                int stockAmount = (int)selected.Security.GetAmountFromPapers(pos.amount);
                if (stopLoss > 0)
                {
                    if (Common.UnmanagedMethods.ShowMessage(Common.L.T("Будет выставлен cтоп-лосс с ценой стоп ") + stopLoss + Common.L.T(".\nПродолжить?"), Common.L.T("Защита позиции"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return;
                    Program.DataManager.ExecuteStopOrder(pos.portfolio, pos.exchange, pos.security, isLong ? MyOrder.OrderAction.Sell : MyOrder.OrderAction.Buy, stockAmount, 0, stopLoss, MyOrder.OrderType.Stop, MyOrder.OrderValidity.GoodTillCancelled, 0);
                    return;
                }
            }
            Common.UnmanagedMethods.ShowMessage(Common.L.T("Настройки стоп-лосс для выбранной позиции не найдены!"), Common.L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        protected override ColumnInfo CreateColumns()
        {
            return GetDefaultColumns();
        }

        /// <summary>
        /// Clears the pending queue and both position maps, but not the add, delete and update
        /// lists, which are already empty between timer passes.
        /// </summary>
        protected override void ClearData()
        {
            openPosQueue.Clear();
            allOpenPosMap.Clear();
            openPosCurrency.Clear();
        }

        /// <summary>
        /// Pre-fills the trading panel with a limit order on the opposite side at the position's
        /// last price, with focus on the price field. Pressing Enter there sends Sell for a long or
        /// Buy for a short, while Ctrl+Enter does nothing.
        /// </summary>
        private void PrepareClosePos(TradedSymbolWrapper<OpenPos> wrp)
        {
            Common.PrepareOrderEventArgs args = new Common.PrepareOrderEventArgs
            {
                Amount = (int)wrp.Security.GetAmountFromPapers(wrp.Item.amount),
                OrderType = Common.PrepareOrderEventArgs.PrepareOrderType.Limit,
                Direction = wrp.Item.type == OpenPos.OpenType.OpenTypeLong ? (int)OrderSide.Short : (int)OrderSide.Long,
                Price = (decimal)wrp.Item.price,
                Symbol = wrp.Item.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(wrp.Portfolio)),
                Focus = Common.PrepareOrderEventArgs.PrepareOrderFocus.Price,
                DoOnEnter = wrp.Item.type == OpenPos.OpenType.OpenTypeLong ? Common.PrepareOrderEventArgs.PrepareOrderAction.Sell : Common.PrepareOrderEventArgs.PrepareOrderAction.Buy,
                DoOnCtrlEnter = Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing,
            };
            Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }

        /// <summary>
        /// A double-click opens the close-position panel only when interaction is allowed for this
        /// control.
        /// </summary>
        protected override void OnItemDoubleClick(object sender, TableClickEventArgs e)
        {
            if (!InteractionAllowed) return;
            PrepareClosePos(e.Value);
        }

        /// <summary>
        /// Ignores selection changes while dragging or when nothing is selected. A left click
        /// broadcasts the symbol, then the position details: account, amount in lots, rounded
        /// average price and side.
        /// </summary>
        protected override void OnSelectedObjectChanged(object sender, TableSelectionEventArgs e)
        {
            if (IsDragging) return;
            if (e.SelectedItem == null)
                return;
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();
            string symbol = e.SelectedItem.Security.code;
            int amount = (int)selected.Security.GetAmountFromPapers(e.SelectedItem.Item.amount);
            string account = selected.Portfolio;
            double avgPrice = selected.RoundPrice(e.SelectedItem.Item.averagePrice);
            bool isLong = e.SelectedItem.Item.type == OpenPos.OpenType.OpenTypeLong;
            if (string.IsNullOrEmpty(symbol)) return;
            if (e.Button == MouseButtons.Left)
            {
                Notifications.SymbolSelectionChangedNotification symbolNotification = new Notifications.SymbolSelectionChangedNotification { Symbol = symbol };
                Program.MainForm.Notificator.SendNotification(symbolNotification);
                Notifications.PosSelectionChangedNotification positionNotification = new Notifications.PosSelectionChangedNotification { Symbol = symbol, Account = account, Amount = amount, AveragePrice = avgPrice, isLong = isLong };
                Program.MainForm.Notificator.SendNotification(positionNotification);
            }
        }

        /// <summary>
        /// Compares two rows for the given column key; unknown keys compare as equal. Quantity
        /// columns compare volumes converted from quantity, so rows with different lot sizes are
        /// ranked by displayed volume rather than raw pieces.
        /// </summary>
        protected override int OnCompare(string column, TradedSymbolWrapper<OpenPos> x, TradedSymbolWrapper<OpenPos> y)
        {
            string exchangeX = Program.DataManager.GetPortfolio(x.Item.portfolio).ExchangeName;
            string exchangeY = Program.DataManager.GetPortfolio(y.Item.portfolio).ExchangeName;

            switch (column)
            {
                default:
                    return 0;
                case "Symbol":
                    return String.Compare(x.Item.security, y.Item.security, StringComparison.Ordinal);
                case "Ticker":
                    return String.Compare(x.Security.short_name, y.Security.short_name, StringComparison.Ordinal);
                case "ShortName":
                    return String.Compare(x.Security.tiker, y.Security.tiker, StringComparison.Ordinal);
                case "Amount":
                    // The Planned comparison below uses amountPlanned plus amount, matching what
                    // the Planned column displays.
                    return Common.Helpers.SecurityHelper.GetVolumeFromQuantity(x.Security, x.Item.amount).CompareTo(Common.Helpers.SecurityHelper.GetVolumeFromQuantity(y.Security, y.Item.amount));
                case "InitBalance":
                    return Common.Helpers.SecurityHelper.GetVolumeFromQuantity(x.Security, x.Item.amount_beg).CompareTo(Common.Helpers.SecurityHelper.GetVolumeFromQuantity(y.Security, y.Item.amount_beg));
                case "SignQty":
                    return Common.Helpers.SecurityHelper.GetVolumeFromQuantity(x.Security, x.Value0).CompareTo(Common.Helpers.SecurityHelper.GetVolumeFromQuantity(y.Security, y.Value0));
                case "Planned":
                    return Common.Helpers.SecurityHelper.GetVolumeFromQuantity(x.Security, x.Item.amountPlanned + x.Item.amount).CompareTo(Common.Helpers.SecurityHelper.GetVolumeFromQuantity(y.Security, y.Item.amountPlanned + y.Item.amount));
                case "Type":
                    string xType = Common.MStringBuilder.GetPositionSideString(x.Item.type);
                    string yType = Common.MStringBuilder.GetPositionSideString(y.Item.type);
                    return String.Compare(xType, yType, StringComparison.Ordinal);
                case "AvgPrice":
                    return x.Item.averagePrice.CompareTo(y.Item.averagePrice);
                case "Last":
                    return x.Item.price.CompareTo(y.Item.price);
                // P/L is compared only when both rows have computed values; otherwise the pair
                // counts as equal.
                case "PLPos":
                    if (x.Valuable && y.Valuable)
                        return x.Value1.CompareTo(y.Value1);
                    return 0;
                case "PLPosProc":
                    return x.Value3.CompareTo(y.Value3);
                case "Value":
                    return x.Value2.CompareTo(y.Value2);
                // Exchange names are compared only when both are non-empty; otherwise the pair
                // counts as equal.
                case "Exchange":
                    if (!String.IsNullOrEmpty(exchangeX) && !String.IsNullOrEmpty(exchangeY))
                        return String.Compare(exchangeX, exchangeY, StringComparison.Ordinal);
                    return 0;
                case "Portfolio":
                    return String.CompareOrdinal(x.Portfolio, y.Portfolio);
                case "SettleDate":
                    return x.Item.settledate.CompareTo(y.Item.settledate);
            }
        }

        /// <summary>
        /// Colours are set for every column before the switch. Under the Chocolate scheme, the
        /// profit/loss colour goes to the text and the theme colour to the background; under other
        /// schemes the two are swapped.
        /// </summary>
        protected override void UpdateCellValue(TradedSymbolWrapper<OpenPos> openpos, string column, ref CellItem value)
        {
            string exchange = Program.DataManager.GetPortfolio(openpos.Item.portfolio).ExchangeName;
            if (Common.ColorThemeManager.CurrentColorScheme == ColorScheme.Chocolate) { 
                value.BackColor = Common.ColorThemeManager.BackColor;
                value.ForeColor = GetCellColor(openpos); 
            }
            else
            {
                value.BackColor = GetCellColor(openpos);
                value.ForeColor = Common.ColorThemeManager.ForeColor;
            }
            switch (column)
            {
                default:
                    return;
                case "Symbol":
                    value.Value = openpos.Item.security;
                    break;
                case "Ticker":
                    value.Value = openpos.Security.short_name;
                    break;
                case "ShortName":
                    value.Value = Program.ShortNameToLatinName(openpos.Security);
                    break;
                case "Amount":
                    value.Value = Common.Helpers.FormatHelper.ToVolumeString(Common.Helpers.SecurityHelper.GetVolumeFromQuantity (openpos.Security, openpos.Item.amount));
                    break;
                case "InitBalance":
                    value.Value = Common.Helpers.FormatHelper.ToVolumeString(Common.Helpers.SecurityHelper.GetVolumeFromQuantity(openpos.Security, openpos.Item.amount_beg));
                    break;
                case "SignQty":
                    value.Value = Common.Helpers.FormatHelper.ToVolumeString(Common.Helpers.SecurityHelper.GetVolumeFromQuantity(openpos.Security, openpos.Value0));
                    break;
                case "Planned":
                    value.Value = Common.Helpers.FormatHelper.ToVolumeString(Common.Helpers.SecurityHelper.GetVolumeFromQuantity(openpos.Security, openpos.Item.amountPlanned + openpos.Item.amount));
                    break;
                case "Type":
                    value.Value = Common.MStringBuilder.GetPositionSideString(openpos.Item.type);
                    break;
                case "AvgPrice":
                    value.Value = Common.Helpers.FormatHelper.ToPriceString(openpos.Item.averagePrice, openpos.Security);
                    break;
                case "Last":
                    value.Value = Common.Helpers.FormatHelper.ToPriceString(openpos.Item.price, openpos.Security);
                    break;

                // P/L, P/L percent and Value show an empty cell when SetValues could not compute
                // them.
                case "PLPos":
                    value.Value = openpos.Valuable ? Common.Helpers.FormatHelper.ToMoneyString(openpos.Value1) : "";
                    break;

                case "PLPosProc":
                    string cell = openpos.Valuable ? Common.Helpers.FormatHelper.ToMoneyPercentString(openpos.Value3) : "";
                    value.Value = "" + cell;
                    break;
                case "Value":
                    value.Value = openpos.Valuable ? Common.Helpers.FormatHelper.ToMoneyString(openpos.Value2) : "";
                    break;
                case "Exchange":
                    value.Value = exchange;
                    break;
                case "Portfolio":
                    value.Value = openpos.Portfolio;
                    break;

                case "SettleDate":
                    value.Value = Common.MStringBuilder.GetSettlStr(openpos.Item.settledate);
                    break;

                case "AvgPrice2":
                    value.Value = openpos.MyAvgPrice;
                    break;
            }
        }

        /// <summary>
        /// Returns raw values for export instead of display strings, except Planned, which is
        /// exported as a formatted volume string. Unknown columns give null.
        /// </summary>
        protected override object GetExportValue(TradedSymbolWrapper<OpenPos> openpos, string column)
        {
            string exchange = Program.DataManager.GetPortfolio(openpos.Item.portfolio).ExchangeName;
            switch (column)
            {
                default:
                    return null;
                case "Symbol":
                    return openpos.Item.security;
                case "Ticker":
                    return openpos.Security.short_name;
                case "ShortName":
                    return Program.ShortNameToLatinName(openpos.Security);
                case "Amount":
                    return Common.Helpers.SecurityHelper.GetVolumeFromQuantity(openpos.Security, openpos.Item.amount);
                case "InitBalance":
                    return Common.Helpers.SecurityHelper.GetVolumeFromQuantity(openpos.Security, openpos.Item.amount_beg);
                case "SignQty":
                    return Common.Helpers.SecurityHelper.GetVolumeFromQuantity(openpos.Security, openpos.Value0);
                case "Planned":
                    return Common.Helpers.FormatHelper.ToVolumeString(Common.Helpers.SecurityHelper.GetVolumeFromQuantity(openpos.Security, openpos.Item.amountPlanned + openpos.Item.amount));
                case "Type":
                    return Common.MStringBuilder.GetPositionSideString(openpos.Item.type);
                case "AvgPrice":
                    return openpos.Item.averagePrice;
                case "Last":
                    return openpos.Item.price;

                case "PLPos":
                    return openpos.Valuable ? openpos.Value1 : (object)null;

                case "PLPosProc":
                    // Value3 is a fraction, so it is scaled to a percentage and rounded: 0.05371
                    // exports as 5.37.
                    return openpos.Valuable ? Math.Round(openpos.Value3 * 100, 2) : (object)null;
                case "Value":
                    return openpos.Valuable ? openpos.Value2 : (object)null;
                case "Exchange":
                    return exchange;
                case "Portfolio":
                    return openpos.Portfolio;
                case "SettleDate":
                    return openpos.Item.settledate;
            }
        }

        /// <summary>
        /// Fills Value0 (signed quantity), Value1 (P/L), Value2 (position value) and Value3 (P/L as
        /// a fraction of average price), and returns whether they could be computed. The posResBa
        /// argument is not read; the bid/ask choice comes from the saved setting.
        /// </summary>
        private bool SetValues(TradedSymbolWrapper<OpenPos> pos, bool posResBa)
        {
            bool isValuable = Properties.Settings.Default.PosResultBidAsk;
            bool isPoints = Properties.Settings.Default.CheckPointsPnL;
            // The point value is scaled by the face-currency rate for bonds, so bond P/L and value
            // come out in the rate's currency.
            double price_point = pos.Security.GetRealPunkt();
            if (pos.Security.IsBond())
            {
                double faceCurrencyRate = Common.Helpers.SecurityHelper.GetRateForFaceCurrencyOfBond(pos.Security);
                price_point *= faceCurrencyRate;
            }
            // In points mode the P/L is left in price points (coefficient 1); otherwise it is
            // multiplied by the point value to give money.
            double punkt_coef = (isPoints ? 1 : price_point);
            double averPrice = pos.Item.averagePrice;
            TradedSymbolWrapper<OpenPos> selected = GetCurrentSelected();
            // When this wrapper is the same position as the selected row (same average price,
            // portfolio and security), it takes over the selected row's MyAvgPrice. A non-zero
            // MyAvgPrice replaces the average price in the P/L formulas.
            if (selected != null && pos.Item.averagePrice == selected.Item.averagePrice && pos.Item.portfolio == selected.Item.portfolio && pos.Item.security == selected.Item.security)
            {
                pos.MyAvgPrice = selected.MyAvgPrice;
                averPrice = selected.MyAvgPrice != 0 ? selected.MyAvgPrice : pos.Item.averagePrice;
            }
            if (pos.Item.type == OpenPos.OpenType.OpenTypeLong)
            {
                pos.Value0 = pos.Item.amount;
                double longMarkPrice;
                // Mark price for a long is the bid if the bid/ask setting is on and the bid is
                // positive, otherwise the last price, otherwise the average price. With none of
                // these positive, the method returns false.
                if (isValuable && pos.Item.Bid > 0)
                    longMarkPrice = pos.Item.Bid;
                else if (pos.Item.price > 0)
                    longMarkPrice = pos.Item.price;
                else if (pos.Item.averagePrice > 0)
                    longMarkPrice = pos.Item.averagePrice;
                else
                    return false;
                // A non-positive average price returns false before Valuable is set, which also
                // avoids dividing by zero in Value3.
                if (pos.Item.averagePrice <= 0)
                    return false;

                pos.Valuable = true;
                if (pos.Security.IsBond())
                {
                    // Example (long): amount 10, mark 105, average 100, coefficient 1 gives Value1 =
                    // 50 and Value3 = 0.05.
                    pos.Value1 = pos.Item.amount * (longMarkPrice - averPrice) * punkt_coef; // profit Loss
                    // For bonds, the value adds couponValue per unit to the mark price times the
                    // point value.
                    pos.Value2 = pos.Item.amount * (longMarkPrice * price_point + pos.Item.couponValue);
                    pos.Value3 = (longMarkPrice - averPrice) / averPrice;
                }
                else
                {
                    pos.Value1 = pos.Item.amount * (longMarkPrice - averPrice) * punkt_coef;
                    // For example, with mark 105, amount 10 and a point value of 2, Value2 is
                    // 2100.
                    pos.Value2 = longMarkPrice * pos.Item.amount * price_point;
                    pos.Value3 = (longMarkPrice - averPrice) / averPrice;
                }
                return true;
            }
            // Only long and short types are valued; any other type returns false, and the caller
            // then zeroes the values.
            if (pos.Item.type != OpenPos.OpenType.OpenTypeShort) return false;
            // Short positions carry a positive amount, so the signed quantity is negated here; P/L
            // below is average minus mark.
            pos.Value0 = -pos.Item.amount;
            double shortMarkPrice;
            // For a short, the mark price is the ask if the setting is on and the ask is positive,
            // then the last price, then the average price.
            if (isValuable && pos.Item.Ask > 0)
                shortMarkPrice = pos.Item.Ask;
            else if (pos.Item.price > 0)
                shortMarkPrice = pos.Item.price;
            else if (pos.Item.averagePrice > 0)
                shortMarkPrice = pos.Item.averagePrice;
            else
                return false;
            if (pos.Item.averagePrice <= 0)
                return false;
            pos.Valuable = true;
            if (pos.Security.IsBond())
            {
                pos.Value1 = pos.Item.amount * (averPrice - shortMarkPrice) * punkt_coef;
                pos.Value2 = pos.Item.amount * (shortMarkPrice * price_point + pos.Item.couponValue);
                pos.Value3 = (averPrice - shortMarkPrice) / averPrice;
            }
            else
            {
                // For example, a short of 10 at average 100 marked at 95 with coefficient 1 gives
                // Value1 = 50 and Value3 = 0.05.
                pos.Value1 = pos.Item.amount * (averPrice - shortMarkPrice) * punkt_coef;
                pos.Value2 = shortMarkPrice * pos.Item.amount * price_point;
                pos.Value3 = (averPrice - shortMarkPrice) / averPrice;
            }
            return true;
        }

        /// <summary>
        /// Uses the positive or negative theme colour according to the sign of P/L, and white for
        /// zero or for rows without computed values.
        /// </summary>
        private Color GetCellColor(TradedSymbolWrapper<OpenPos> openpos)
        {
            if (openpos.Valuable)
            {
                if (openpos.Value1 > 0)
                    return Common.ColorThemeManager.PositiveValueColor;
                if (openpos.Value1 < 0)
                    return Common.ColorThemeManager.NegativeValueColor;

                return Color.White;
            }

            return Color.White;
        }

        /// <summary>
        /// Only queues positions; the grid changes on the next OnTimer pass. A position is skipped
        /// if its portfolio is not listened to, or if this table is bound to one portfolio and the
        /// position maps to a different one.
        /// </summary>
        public override void SetOpenPos(IEnumerable<OpenPos> openPoses)
        {
            foreach (OpenPos pos in openPoses)
            {
                if (!PortfoliosToListen.ContainsKey(pos.portfolio))
                    continue;
                if (Portfolio != "" && PortfoliosToListen[pos.portfolio] != Portfolio) continue;
                openPosQueue.Add(pos);
            }
        }

        /// <summary>
        /// Returns early when there is nothing to process or when less than updatePeriod has passed
        /// since the last pass that did work. The throttle check comes after the emptiness check,
        /// so idle ticks do not move lastUpdateTime.
        /// </summary>
        protected override void OnTimer()
        {
            if (openPosQueue.Count == 0 && openPosCurrency.Count == 0) return;
            DateTime now = DateTime.Now;


            if (now - lastUpdateTime < updatePeriod) return;
            lastUpdateTime = now;

            bool posResultBidAsk = Properties.Settings.Default.PosResultBidAsk;

            // Positions whose security GetSecurity cannot resolve are dropped, because the queue
            // is cleared after this loop regardless.
            foreach (var pos in openPosQueue)
            {
                Security sec = GetSecurity(pos.security);

                if (sec!=null)
                {
                    KeyValuePair<string, string> k = new KeyValuePair<string, string>(pos.security, pos.portfolio);
                    // A new key is added only with a positive amount. A new key with zero or
                    // negative amount is ignored, since there is no row to remove.
                    if (!allOpenPosMap.ContainsKey(k) && pos.amount > 0)
                    {
                        TradedSymbolWrapper<OpenPos> wrp = new TradedSymbolWrapper<OpenPos>
                        {
                            Item = pos,
                            Security = sec,
                            Portfolio = PortfoliosToListen[pos.portfolio]
                        };
                        openPositionsToAdd.Add(wrp);
                        allOpenPosMap[k] = wrp;
                        if (Common.Helpers.SecurityHelper.IsCurrency(sec))
                        {
                            openPosCurrency[k] = wrp;
                        }
                    }
                    else if (allOpenPosMap.ContainsKey(k))
                    {
                        // A zero or negative amount on a known key deletes the row. A fresh
                        // wrapper is enough, because removal matches rows by security and
                        // portfolio.
                        if (pos.amount <= 0)
                        {
                            openPositionsToDelete.Add(new TradedSymbolWrapper<OpenPos>
                            {
                                Item = pos,
                                Security = sec,
                                Portfolio = PortfoliosToListen[pos.portfolio]
                            });
                            allOpenPosMap.Remove(k);
                            if (Common.Helpers.SecurityHelper.IsCurrency(sec))
                            {
                                openPosCurrency.Remove(k);
                            }
                        }
                        else
                        {
                            // A positive amount on a known key replaces the stored wrapper with a
                            // new one, so the map and the currency map keep pointing at the object
                            // the grid is updated with.
                            var wrapper = new TradedSymbolWrapper<OpenPos>
                            {
                                Item = pos,
                                Security = sec,
                                Portfolio = PortfoliosToListen[pos.portfolio]
                            };
                            openPositionsToUpdate.Add(wrapper);
                            allOpenPosMap[k] = wrapper;
                            if (Common.Helpers.SecurityHelper.IsCurrency(sec))
                            {
                                openPosCurrency[k] = wrapper;
                            }
                        }
                    }
                }
            }
            openPosQueue.Clear();

            // Currency positions are re-priced on every pass that gets past the throttle: last
            // price if positive, otherwise close. The price is written into the stored item in
            // place, and the wrapper is then queued for an update.
            foreach (KeyValuePair<KeyValuePair<string, string>, TradedSymbolWrapper<OpenPos>> pair in openPosCurrency)
            {
                Security sec = pair.Value.Security;
                if (Common.Helpers.SecurityHelper.TryGetCurrencyQuote(sec, out double rate))
                {
                    Quote lastQuote = Program.DataManager.GetLastQuote(sec.code);
                    pair.Value.Item.price = lastQuote.last > 0 ? lastQuote.last : lastQuote.close; //curPrice
                    openPositionsToUpdate.Add(pair.Value);
                }
            }

            // Returns before touching the grid when nothing changed, which leaves all three lists
            // empty.
            if (openPositionsToUpdate.Count == 0 && openPositionsToAdd.Count == 0 && openPositionsToDelete.Count == 0)
                return;

            // Adds run before deletes and updates. Within one pass, a key seen several times in
            // the queue can appear in more than one list, and these are applied in this fixed
            // order.
            foreach (TradedSymbolWrapper<OpenPos> wrp in openPositionsToAdd)
            {
                AddPos(wrp, posResultBidAsk);
            }
            foreach (TradedSymbolWrapper<OpenPos> wrp in openPositionsToDelete)
            {
                RemovePos(wrp);
            }
            foreach (TradedSymbolWrapper<OpenPos> wrp in openPositionsToUpdate)
            {
                UpdatePos(wrp, posResultBidAsk);
            }
            // Re-sorts only when a sort is active, then asks the grid to refresh lazily. The lists
            // are cleared last so the loops above can read them.
            if (Sorted) Sort();
            RefreshGridLazy();

            openPositionsToAdd.Clear();
            openPositionsToDelete.Clear();
            openPositionsToUpdate.Clear();
        }

        /// <summary>
        /// Recomputes the values; if they cannot be computed, it marks the row non-valuable with
        /// zeroed P/L and value before updating the matching row.
        /// </summary>
        private void UpdatePos(TradedSymbolWrapper<OpenPos> position, bool posResultBidAsk)
        {
            if (!SetValues(position, posResultBidAsk))
            {
                position.Valuable = false;
                position.Value1 = 0;
                position.Value2 = 0;
                position.Value3 = 0;
            }
            UpdateRow2(EqualierBySecurityAndPortfolio, position);
        }

        private void RemovePos(TradedSymbolWrapper<OpenPos> position)
        {
            RemoveRow2(EqualierBySecurityAndPortfolio, position);
        }

        /// <summary>
        /// Computes the values the same way as UpdatePos, zeroing them on failure, then appends a
        /// new row.
        /// </summary>
        private void AddPos(TradedSymbolWrapper<OpenPos> position, bool posResultBidAsk)
        {
            if (!SetValues(position, posResultBidAsk))
            {
                position.Valuable = false;
                position.Value1 = 0;
                position.Value2 = 0;
                position.Value3 = 0;
            }
            AddRow2(position);
        }

        /// <summary>
        /// Strips everything from the first colon to the end of Text, so "Open Positions: ABC"
        /// becomes "Open Positions". The known English and Russian captions are mapped to the
        /// localized text.
        /// </summary>
        public override string GetTitle()
        {
            Regex r = new Regex(":.*?$");
            string text = r.Replace(Text, "");
            string caption;
            // With no stored caption, a single-portfolio table shows the localized caption plus
            // the portfolio name, and any other table type shows the all-positions caption.
            if (text == "")
                caption = PortfolioTableType == PortfolioTableType.Simple ? string.Format(Common.L.T("Откр. позиции: {0}"), Portfolio) : Common.L.T("Все откр. позиции");
            else
            {
                if (text == "Open Positions")
                    text = Common.L.T("Откр. позиции");
                text = text.Replace("All open Positions", Common.L.T("Все откр. позиции"));
                text = text.Replace("Все откр. позиции", Common.L.T("Все откр. позиции"));
                // For single-portfolio tables, the portfolio name is appended after a colon. This
                // is the part the regex above removes again the next time the title is built.
                caption = PortfolioTableType == PortfolioTableType.Simple ? string.Format(Common.L.T(text) + ": {0}", Portfolio) : Common.L.T(text);
            }
            // A filter marker is appended whenever any row filter is active.
            if (rowFilterManager.AnyFilters)
            {
                caption += Common.L.T(": (Фильтр)");
            }
            return caption;
        }

        /// <summary>
        /// Builds the default column set. Ticker, ShortName and SignQty start hidden.
        /// </summary>
        public static ColumnInfo GetDefaultColumns()
        {
            var cols = new ColumnInfo { Key = "" };
            // The PLPos header reads CheckPointsPnL when the columns are built, so it names points
            // or currency accordingly. It does not change when the setting is changed later.
            cols.Items = new List<ColumnInfo.ColumnInfoItem>
                {
                    new ColumnInfo.ColumnInfoItem { Name = "Symbol", Text = Common.L.T("Инструмент"), ToolTipText = Common.L.T("Торговый инструмент"), Width = 60, Visible = true, Alignment = ColumnInfo.Alignment.Center },
                    new ColumnInfo.ColumnInfoItem { Name = "Ticker", Text = Common.L.T("Тикер"), ToolTipText = Common.L.T("Тикер инструмента"), Width = 60, Visible = false, Alignment = ColumnInfo.Alignment.Center },
                    new ColumnInfo.ColumnInfoItem { Name = "ShortName", Text = Common.L.T("Крат. Наименование"), ToolTipText = Common.L.T("Краткое наименование инструмента"), Width = 60, Visible = false, Alignment = ColumnInfo.Alignment.Center },
                    new ColumnInfo.ColumnInfoItem { Name = "Amount", Text = Common.MStringBuilder.AppendQuantityHeader(Common.L.T("К-во")), ToolTipText = Common.L.T("Количество шт. (лотов)"), Width = 60, Visible = true},
                    new ColumnInfo.ColumnInfoItem { Name = "InitBalance", Text = Common.MStringBuilder.AppendQuantityHeader(Common.L.T("Вход. К-во")), ToolTipText = Common.L.T("Входящее количество"), Width = 60, Visible = true },
                    new ColumnInfo.ColumnInfoItem { Name = "Planned", Text = Common.MStringBuilder.AppendQuantityHeader(Common.L.T("План. К-во")), ToolTipText = Common.L.T("Планируемое количество"), Width = 60, Visible = true },
                    new ColumnInfo.ColumnInfoItem { Name = "Type", Text = Common.L.T("Направление"), ToolTipText = Common.L.T("Long/Short"), Width = 60, Visible = true, Alignment = ColumnInfo.Alignment.Center },
                    new ColumnInfo.ColumnInfoItem { Name = "AvgPrice", Text = Common.L.T("Средняя цена"), ToolTipText = Common.L.T("Балансовая цена позиции"), Width = 60, Visible = true },
                    new ColumnInfo.ColumnInfoItem { Name = "Last", Text = Common.L.T("Цена посл. сделки"), ToolTipText = Common.L.T("Цена последней сделки"), Width = 60, Visible = true },
                    (Properties.Settings.Default.CheckPointsPnL ? new ColumnInfo.ColumnInfoItem { Name = "PLPos", Text = Common.L.T("Прибыль/Убыток") + Common.L.T(", пункты"), ToolTipText = Common.L.T("Прибыль/убыток по позиции"), Width = 60, Visible = true } : new ColumnInfo.ColumnInfoItem { Name = "PLPos", Text = Common.L.T("Прибыль/Убыток") + Common.L.T(", валюта"), ToolTipText = Common.L.T("Прибыль/убыток по позиции"), Width = 60, Visible = true }),
                    new ColumnInfo.ColumnInfoItem { Name = "PLPosProc", Text = Common.L.T("Прибыль/Убыток %"), ToolTipText = Common.L.T("Прибыль/убыток к величине позиции"), Width = 60, Visible = true },
                    new ColumnInfo.ColumnInfoItem { Name = "Value", Text = Common.L.T("Величина"), ToolTipText = Common.L.T("Величина стоимости позиции"), Width = 60, Visible = true },
                    new ColumnInfo.ColumnInfoItem { Name = "SignQty", Text = Common.MStringBuilder.AppendQuantityHeader(Common.L.T("К-во со знаком")), ToolTipText = Common.L.T("Количество со знаком"), Width=60, Visible = false},
                    new ColumnInfo.ColumnInfoItem { Name = "Exchange", Text = Common.L.T("Торговая площадка"), ToolTipText = Common.L.T("Торговая площадка"), Width=60, Visible = true},
                    new ColumnInfo.ColumnInfoItem { Name = "Portfolio", Text=Common.L.T("Портфель"), ToolTipText = Common.L.T("Портфель"), Width=80, Visible = true},
                    new ColumnInfo.ColumnInfoItem { Name = "SettleDate", Text = Common.L.T("Поставка/расчеты"), ToolTipText = Common.L.T("Дата расчетов или поставки"), Width=80, Visible = true},
                };
            return cols;
        }
    }
}
