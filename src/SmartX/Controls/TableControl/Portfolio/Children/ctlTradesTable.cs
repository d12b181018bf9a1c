/*
 * Shows the trades of the listened portfolios in a grid that can be sorted, filtered and exported.
 * SetMyTrades only queues incoming trades. Each OnTimer tick drains the queue in trade-number
 * order, wraps each trade with its security and display portfolio, converts its amount from lots,
 * and computes its signed quantity and value. New wrappers are appended to allTrades and to the
 * grid. UpdateCellValue, OnCompare and GetExportValue all switch on the column names defined in
 * GetDefaultColumns, so those names must stay in step. A left click broadcasts the row's symbol,
 * and a double click pre-fills the trading panel from the trade.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using PelteTra;
using PelraTro;
using log4net;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Notifications;
using SmartX.Properties;
using MyTrade = PelteTra.MyTrade;

namespace SmartX.Controls.TableControl.Portfolio.Children
{
    /// <summary>
    /// Rows are TradedSymbolWrapper&lt;MyTrade&gt; items taken from allTrades. The overrides below
    /// supply per-column sorting, cell text and colours, export values and the caption for the
    /// PortfolioTableControl base.
    /// </summary>
    class ctlTradesTable : PortfolioTableControl<MyTrade>
    {
        /// <summary>
        /// Raw values of MyTrade.action. BuyAction picks the buy colour in GetCellColor. SellAction
        /// makes OnTimer negate the quantity and PrepareOrder choose a sell. Any other action value
        /// gets the sell colour but a buy order.
        /// </summary>
        private const int BuyAction = 1;
        private const int SellAction = 2;

        /// <summary>
        /// Holds every wrapper added since the last ClearData. GetAllItems hands out this list
        /// itself, and OnTimer only appends to it after an IndexOf check.
        /// </summary>
        private readonly List<TradedSymbolWrapper<MyTrade>> allTrades = new List<TradedSymbolWrapper<MyTrade>>(100);
        /// <summary>
        /// Holds trades received by SetMyTrades that are not yet shown. It is drained and emptied
        /// by each OnTimer tick that finds it non-empty.
        /// </summary>
        private readonly List<MyTrade> tradesQueue = new List<MyTrade>(100);

        /// <summary>
        /// Registers a direction filter for the BuySell column. It offers Buy and Sell, matches
        /// rows by their action cast to MyTrade.TradeAction, and labels each choice with the
        /// upper-cased direction text.
        /// </summary>
        public ctlTradesTable(ColumnInfo columns, List<String> portfolios, PortfolioTableType portfolioTableType, bool onDeserialize, bool interactionAllowed = true) : base(columns, portfolios, portfolioTableType, onDeserialize, interactionAllowed)
        {
            Icon = Resources.sdelki_clienta;
            
            var hashTradeDirection = new HashSet<MyTrade.TradeAction> { MyTrade.TradeAction.Buy, MyTrade.TradeAction.Sell };
            var filter = new EnumFilter<MyTrade.TradeAction>("Direction", hashTradeDirection, null, "BuySell",
                wrap => (MyTrade.TradeAction)wrap.Item.action, direction => MStringBuilder.GetTradeDirectionStr(direction).ToUpperInvariant());
            // The menu command uses the base class's tradeDirectionFilter_ID and is bound to the
            // filter built just above.
            AddMenuFilterCommand(CreateMenuItemCommand("Направление", "Фильтр по направлению сделки", null, tradeDirectionFilter_ID), filter);
        }

        /// <summary>
        /// Uses the same column set that CreateColumns returns, taken from GetDefaultColumns.
        /// </summary>
        public ctlTradesTable(List<String> portfolios, PortfolioTableType portfolioTableType, bool onDeserialize = false, bool interactionAllowed = true)
            : this(GetDefaultColumns(), portfolios, portfolioTableType, onDeserialize, interactionAllowed)
        {
            
        }

        protected override string TableType
        {
            get
            {
                return "Trades";
            }
        }

        protected override bool Exportable
        {
            get
            {
                return true;
            }
        }

        protected override string DefaultExportFileName
        {
            get
            {
                return L.T("Сделки");
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers also see rows that OnTimer appends
        /// later.
        /// </summary>
        protected override IEnumerable<TradedSymbolWrapper<MyTrade>> GetAllItems()
        {
            return allTrades;
        }

        protected override ColumnInfo CreateColumns()
        {
            return GetDefaultColumns();
        }

        protected override void ClearData()
        {
            // Both lists are emptied, so queued trades that were never shown are dropped along
            // with the displayed ones.
            tradesQueue.Clear();
            allTrades.Clear();
        }

        /// <summary>
        /// Broadcasts the selected row's security code only for a left-button selection made
        /// outside a drag and carrying a non-empty code. Every other case returns without sending a
        /// notification.
        /// </summary>
        protected override void OnSelectedObjectChanged(object sender, TableSelectionEventArgs e)
        {
            if (IsDragging)
                return;

            if (e.SelectedItem == null)
                return;

            var symbol = e.SelectedItem.Security.code;
            if (string.IsNullOrEmpty(symbol))
                return;

            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            var notification = new SymbolSelectionChangedNotification
            {
                Symbol = symbol
            };
            Program.MainForm.Notificator.SendNotification(notification);
        }

        /// <summary>
        /// Returns a sign-only comparison for one column. Column names without a case compare as
        /// equal (0).
        /// </summary>
        protected override int OnCompare(string column, TradedSymbolWrapper<MyTrade> x, TradedSymbolWrapper<MyTrade> y)
        {
            switch (column)
            {
                case "Symbol":
                    return String.Compare(x.Item.security, y.Item.security, StringComparison.Ordinal);

                case "Ticker":
                    // The Ticker column sorts by short_name, the same field UpdateCellValue shows
                    // for it.
                    return String.Compare(x.Security.short_name, y.Security.short_name, StringComparison.Ordinal);

                case "ShortName":
                    return String.Compare(x.Security.tiker, y.Security.tiker, StringComparison.Ordinal);

                case "Portfolio":
                    return String.CompareOrdinal(x.Portfolio, y.Portfolio);

                case "BuySell":
                    return x.Item.action.CompareTo(y.Item.action);

                case "Accrued":
                    return x.Accrued.CompareTo(y.Accrued);

                case "TradeNo":
                    return x.Item.tradeno.CompareTo(y.Item.tradeno);

                case "OrderNo":
                    return x.Item.orderno.CompareTo(y.Item.orderno);

                case "SignQty":
                    // Value0 is the quantity that OnTimer made negative for sells. It goes through
                    // the same conversion the SignQty cell uses.
                    double signQtyX = SecurityHelper.GetVolumeOrderFromQuantity(x.Security, x.Value0);
                    double signQtyY = SecurityHelper.GetVolumeOrderFromQuantity(y.Security, y.Value0);
                    return signQtyX.CompareTo(signQtyY);

                case "Section":
                    return String.CompareOrdinal(x.Item.exchange, y.Item.exchange);

                case "Price":
                    return x.Item.price.CompareTo(y.Item.price);

                case "Value":
                    // Value sorts by a fresh GetValue call, matching what the Value cell displays,
                    // rather than by the stored Value2.
                    double valueX = GetValue(x.Item, x.Security);
                    double valueY = GetValue(y.Item, y.Security);
                    return valueX.CompareTo(valueY);

                case "Quantity":
                    // Quantity uses Item.amount directly, without the sell sign that SignQty
                    // carries.
                    double quantityX = SecurityHelper.GetVolumeOrderFromQuantity(x.Security, x.Item.amount);
                    double quantityY = SecurityHelper.GetVolumeOrderFromQuantity(y.Security, y.Item.amount);
                    return quantityX.CompareTo(quantityY);

                case "ExecType":
                    return x.Item.exectype.CompareTo(y.Item.exectype);

                case "Time":
                    return x.Item.datetime.CompareTo(y.Item.datetime);

                case "refTradeno":
                    return x.Item.reftradeno.CompareTo(y.Item.reftradeno);
            }

            return 0;
        }

        /// <summary>
        /// Colours every cell of a row the same way before filling in its text. In the DarkBlue2010
        /// scheme the trade colour from GetCellColor goes to the foreground; in any other scheme it
        /// goes to the background. Columns without a case keep the Value they arrived with.
        /// </summary>
        protected override void UpdateCellValue(TradedSymbolWrapper<MyTrade> trade, string column, ref CellItem value)
        {
            // в темной теме красим строку цветом фона
            if (ColorThemeManager.CurrentColorScheme == ColorScheme.DarkBlue2010)
            {
                value.BackColor = ColorThemeManager.BackColor;
                value.ForeColor = GetCellColor(trade.Item);
            }
            else
            { // в светлой теме красим строку цветом текста
                value.BackColor = GetCellColor(trade.Item);
                value.ForeColor = ColorThemeManager.ForeColor;
            }
            switch (column)
            {
                case "Time":
                    // Trades from the current day show only the time; trades from any earlier day
                    // get day, month and year appended after the time.
                    value.Value = (trade.Item.datetime.Date == DateTime.Today) ? trade.Item.datetime.ToString("HH:mm:ss") : trade.Item.datetime.ToString("HH:mm:ss dd.MM.yyyy");
                    break;

                case "Symbol":
                    value.Value = trade.Item.security;
                    break;

                case "Ticker":
                    value.Value = trade.Security.short_name;
                    break;

                case "ShortName":
                    value.Value = Program.ShortNameToLatinName(trade.Security);
                    break;

                case "BuySell":
                    value.Value = MStringBuilder.GetTradeDirectionStr(trade.Item);
                    break;

                case "Price":
                    // Price, Quantity, Value and SignQty are formatted strings here, while
                    // GetExportValue returns the same figures as numbers.
                    value.Value = FormatHelper.ToPriceString(trade.Item.price, trade.Security);
                    break;

                case "Quantity":
                    value.Value = FormatHelper.ToVolumeString(SecurityHelper.GetVolumeOrderFromQuantity(trade.Security, trade.Item.amount));
                    break;

                case "Accrued":
                    value.Value = GetAccrued(trade.Item, trade.Security);
                    break;

                case "Value":
                    value.Value = FormatHelper.ToMoneyString(GetValue(trade.Item, trade.Security));
                    break;

                case "TradeNo":
                    value.Value = MStringBuilder.GetTradeNoStr(trade.Item);
                    break;

                case "OrderNo":
                    value.Value = MStringBuilder.GetOrderNoStr(trade.Item);
                    break;

                case "SignQty":
                    value.Value = FormatHelper.ToVolumeString(SecurityHelper.GetVolumeOrderFromQuantity(trade.Security, trade.Value0));
                    break;

                case "Portfolio":
                    value.Value = trade.Portfolio;
                    break;

                case "Section":
                    value.Value = trade.Item.exchange;
                    break;

                case "ExecType":
                    value.Value = MStringBuilder.GetExecTypeStr(trade.Item);
                    break;

                case "refTradeno":
                    value.Value = MStringBuilder.GetRefTradeNoStr(trade.Item);
                    break;
            }
        }

        /// <summary>
        /// Mirrors UpdateCellValue column by column, but Price, Quantity, Value and SignQty come
        /// back as numbers instead of formatted text. Accrued stays the formatted string from
        /// GetAccrued, and unknown columns yield null.
        /// </summary>
        protected override object GetExportValue(TradedSymbolWrapper<MyTrade> trade, string column)
        {
            switch (column)
            {
                case "Time":
                    return (trade.Item.datetime.Date == DateTime.Today) ? trade.Item.datetime.ToString("HH:mm:ss") : trade.Item.datetime.ToString("HH:mm:ss dd.MM.yyyy");

                case "Symbol":
                    return trade.Item.security;

                case "Ticker":
                    return trade.Security.short_name;

                case "ShortName":
                    return Program.ShortNameToLatinName(trade.Security);

                case "BuySell":
                    return MStringBuilder.GetTradeDirectionStr(trade.Item);

                case "Price":
                    return trade.Item.price;

                case "Quantity":
                    return SecurityHelper.GetVolumeOrderFromQuantity(trade.Security, trade.Item.amount);

                case "Accrued":
                    return GetAccrued(trade.Item, trade.Security);

                case "Value":
                    return GetValue(trade.Item, trade.Security);

                case "TradeNo":
                    return MStringBuilder.GetTradeNoStr(trade.Item);

                case "OrderNo":
                    return MStringBuilder.GetOrderNoStr(trade.Item);

                case "SignQty":
                    return SecurityHelper.GetVolumeOrderFromQuantity(trade.Security, trade.Value0);

                case "Portfolio":
                    return trade.Portfolio;

                case "Section":
                    return trade.Item.exchange;

                case "ExecType":
                    return MStringBuilder.GetExecTypeStr(trade.Item);

                case "refTradeno":
                    return MStringBuilder.GetRefTradeNoStr(trade.Item);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Computes the trade's money value as price × amount × point value. A bond's point value
        /// is first scaled by the rate of its face currency, and a TMS security is further
        /// multiplied by lot_size. Example: price 100, amount 3 and a point value of 1 give 300; a
        /// TMS security with lot_size 10 gives 3000. OnTimer calls this only after the amount has
        /// been converted from lots.
        /// </summary>
        public static double GetValue(MyTrade trade, Security sec)
        {
            double punkt = sec.GetRealPunkt();
            if (sec.IsBond())
            {
                // The rate is applied to the point value before the TMS check, so a security that
                // is both a bond and TMS gets both factors.
                double faceCurrencyRate = SecurityHelper.GetRateForFaceCurrencyOfBond(sec);
                punkt = punkt * faceCurrencyRate;
            }
            if (sec.IsTMS())
                return trade.price * trade.amount * punkt * sec.lot_size;// amount = quantity - кол-во в лотах,
                                                                         // у акций лоты поправлены на единицу.
                                                                         // поэтому чтобы получить сумму, умножаем еще на количество лотов.

            return trade.price * trade.amount * punkt;
        }

        /// <summary>
        /// Looks up a related security by the security's secTypeId. If none is found the text is
        /// "0"; otherwise it is the last quote's coupon_value times the trade amount, formatted as
        /// money. Example: coupon_value 2.5 and amount 4 give 10.
        /// </summary>
        public static string GetAccrued(MyTrade trade, Security sec)
        {
            Security fond = Program.DataManager.GetMatrixSymbol(sec.secTypeId);

            return fond == null ? "0" : FormatHelper.ToMoneyString(Program.DataManager.GetLastQuote(fond.code).coupon_value * trade.amount);
        }
        /// <summary>
        /// Picks the row colour from exectype read as a character. 'G' and 'H' each get their own
        /// colour, and every other type is coloured by trade direction.
        /// </summary>
        private static System.Drawing.Color GetCellColor(MyTrade trade)
        {
            char exectype = Convert.ToChar(trade.exectype);

            switch (exectype)
            {
                case 'G':
                    return ColorThemeManager.CorrTradeColor;

                case 'H':
                    return ColorThemeManager.CnlTradeColor;
            }

            // default
            return (trade.action == BuyAction) ? ColorThemeManager.BuyTradeColor : ColorThemeManager.SellTradeColor;
        }

        /// <summary>
        /// Only queues trades; the rows appear on the next OnTimer tick. A trade is kept when its
        /// portfolio is a key of PortfoliosToListen. If this table also has a non-empty Portfolio,
        /// that key must map to the same Portfolio. With an empty Portfolio, every listened
        /// portfolio is accepted.
        /// </summary>
        public override void SetMyTrades(IEnumerable<MyTrade> mytrade)
        {
            foreach (MyTrade trade in mytrade)
            {
                if (Portfolio != "" && PortfoliosToListen.TryGetValue(trade.portfolio, out var listened) && listened != Portfolio)
                    continue;
                if (PortfoliosToListen.ContainsKey(trade.portfolio))
                    tradesQueue.Add(trade);
            }
        }


        protected override void OnItemDoubleClick(object sender, TableClickEventArgs e)
        {
            // When interaction is disabled for this table, a double click does nothing.
            if (!InteractionAllowed) return;
            PrepareOrder(e.Value);
        }

        /// <summary>
        /// Pre-fills the trading panel from the trade, using the same side and price and an amount
        /// from GetAmountForPrepareOrder. Focus goes to the price field, Enter repeats the trade's
        /// side (sell only for SellAction, buy otherwise), and Ctrl+Enter does nothing.
        /// </summary>
        private void PrepareOrder(TradedSymbolWrapper<MyTrade> wrp)
        {     
            var args = new PrepareOrderEventArgs
            {
                Amount = GetAmountForPrepareOrder(wrp),
                Direction = wrp.Item.action,
                Price = (decimal)wrp.Item.price,
                Symbol = wrp.Item.security,
                Account = Program.DataManager.GetPortfolio(wrp.Item.portfolio),
                Focus = PrepareOrderEventArgs.PrepareOrderFocus.Price,
                DoOnEnter = wrp.Item.action == SellAction
                ? PrepareOrderEventArgs.PrepareOrderAction.Sell
                : PrepareOrderEventArgs.PrepareOrderAction.Buy,
                DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing

            };
            Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }

        /// <summary>
        /// Item.amount was already converted by GetAmountFromLots in OnTimer. Non-TMS securities
        /// convert it again with GetAmountFromPapers, while TMS securities use it as it stands.
        /// Either result is cast to int.
        /// </summary>
        private int GetAmountForPrepareOrder(TradedSymbolWrapper<MyTrade> wrp)
        {
            if (!wrp.Security.IsTMS())
                return (int)wrp.Security.GetAmountFromPapers(wrp.Item.amount);
            //ниже else обрабатывается случай когда wrp.Security.IsTMS() == true
            return (int)wrp.Item.amount;
        }

        /// <summary>
        /// Drains the queued trades in one batch, sorted by trade number so rows are appended in
        /// that order. Trades whose security GetSecurity cannot find are skipped, and because the
        /// queue is cleared afterwards they are not retried.
        /// </summary>
        protected override void OnTimer()
        {
            if (tradesQueue.Count == 0)
                return;
            tradesQueue.Sort(TimeComparer.One);

            foreach (MyTrade trade in tradesQueue)
            {
                Security sec = GetSecurity(trade.security);
                if (sec == null)
                    continue;

                // RemoveBigRows runs before each row is built, not once per batch.
                RemoveBigRows();

                // The indexer relies on SetMyTrades having queued only trades whose portfolio is a
                // key of PortfoliosToListen. The row shows the value that key maps to.
                var wrp = new TradedSymbolWrapper<MyTrade> { Item = trade, Security = sec, Portfolio = PortfoliosToListen[trade.portfolio] };

                // Item is the queued trade object itself, so this overwrites the trade's own
                // amount. GetValue below, and every later cell, sort and order amount, reads the
                // converted figure.
                wrp.Item.amount = sec.GetAmountFromLots(wrp.Item.amount);
                wrp.Valuable = true;
                // Value0 is the signed quantity for the SignQty column: a sell of amount 5 is
                // stored as -5 and a buy as 5.
                wrp.Value0 = trade.action == SellAction ? -wrp.Item.amount : wrp.Item.amount;
                wrp.Value2 = GetValue(trade, sec);

                // IndexOf uses the wrapper's equality, so a wrapper judged equal to one already
                // listed is neither added nor shown again.
                if (allTrades.IndexOf(wrp) == -1)
                {
                    allTrades.Add(wrp);
                    AddRow2(wrp);
                }

            }

            tradesQueue.Clear();

            // New rows were appended at the end, so the grid is re-sorted when a sort is active,
            // before the lazy refresh.
            if (Sorted)
                Sort();

            RefreshGridLazy();
        }

        /// <summary>
        /// Builds a fresh column set on each call. The Name strings are the keys that OnCompare,
        /// UpdateCellValue and GetExportValue switch on. Ticker, ShortName, SignQty, ExecType and
        /// refTradeno start hidden, and only Time carries a sort mode (Ascending).
        /// </summary>
        public static ColumnInfo GetDefaultColumns()
        {
            return new ColumnInfo
            {
                Key = "",
                Items = new List<ColumnInfo.ColumnInfoItem>
                {
                new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Time",
                        Text = L.T("Время"),
                        ToolTipText = L.T("Время сделки"),                    
                        Width = 60,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center,
                        SortMode = DevAge.Windows.Forms.GridSortMode.Ascending
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Ticker",
                        Text = L.T("Тикер"),
                        ToolTipText = L.T("Тикер инструмента"),
                        Width = 60,
                        Visible = false,
                        Alignment = ColumnInfo.Alignment.Center
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "ShortName",
                        Text = L.T("Крат. Наименование"),
                        ToolTipText = L.T("Краткое наименование инструмента"),
                        Width = 60,
                        Visible = false,
                        Alignment = ColumnInfo.Alignment.Center
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Symbol",
                        Text = L.T("Инструмент"),
                        ToolTipText = L.T("Торговый инструмент"),
                        Width = 60,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center
                    },                
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "BuySell",
                        Text = L.T("Направление"),
                        ToolTipText = L.T("покупка/продажа"),
                        Width = 60,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Price",
                        Text = L.T("Цена"),
                        ToolTipText = L.T("Цена сделки"),
                        Width = 60,
                        Visible = true
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Quantity",
                        Text = MStringBuilder.AppendQuantityHeader(L.T("К-во")),
                        ToolTipText = L.T("Количество"),
                        Width = 60,
                        Visible = true
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Accrued",
                        Text = L.T("НКД"),
                        ToolTipText = L.T("Сумма НКД"),
                        Width = 60,
                        Visible = true
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Value",
                        Text = L.T("Величина"),
                        ToolTipText = L.T("Величина стоимости сделки"),
                        Width = 60,                    
                        Visible = true
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "TradeNo",
                        Text = L.T("Номер сделки"),
                        ToolTipText = L.T("Биржевой номер сделки"),
                        Width = 60,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "OrderNo",
                        Text = L.T("Номер заявки"),
                        ToolTipText = L.T("Номер заявки"),
                        Width = 60,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "SignQty",
                        Text = MStringBuilder.AppendQuantityHeader(L.T("К-во со знаком")),
                        ToolTipText = L.T("Количество со знаком"),
                        Width = 60,
                        Visible = false
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Portfolio",
                        Text = L.T("Портфель"),
                        ToolTipText = L.T("Портфель"),
                        Width = 100,
                        Visible = true
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Section",
                        Text = L.T("Торговая площадка"),
                        ToolTipText = L.T("Торговая площадка"),
                        Width = 80,
                        Visible = true
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "ExecType",
                        Text = L.T("Тип сделки"),
                        ToolTipText = L.T("Тип сделки"),
                        Width = 60,
                        Visible = false
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "refTradeno",
                        Text = L.T("Отмененная сделка"),
                        ToolTipText = L.T("Номер сделки, которую отменила текущая сделка"),
                        Width = 60,
                        Visible = false
                    }               
                }
            };
        }

        /// <summary>
        /// Builds the caption from the control's Text. The regex drops everything from the first
        /// colon to the end, so a text such as "Trades: X" is reduced to "Trades" before the
        /// portfolio and filter suffixes are appended again.
        /// </summary>
        public override string GetTitle()
        {
            var reg = new Regex(":.*?$");
            var title = reg.Replace(Text, "");
            string caption;

            // With no base title left, current-user tables show the trades caption with their
            // Portfolio, and other tables show the all-trades caption.
            if (title == "")
            {
                caption = PortfolioTableType == PortfolioTableType.CurrentUser
                      ? string.Format(L.T("Сделки: {0}"), Portfolio) 
                      : L.T("Все сделки");
            }
            else
            {
                // The English and Russian base titles handled here are replaced by their localized
                // forms; any other title is passed through L.T unchanged.
                if (title == "Trades")
                    title = L.T("Сделки");

                title = title.Replace("All trades", L.T("Все сделки"));
                title = title.Replace("Все сделки", L.T("Все сделки"));

                caption = PortfolioTableType == PortfolioTableType.CurrentUser 
                      ? String.Format(L.T(title) + ": {0}", Portfolio)
                      : L.T(title);
            }

            // если есть фильтр выводим
            if (rowFilterManager.AnyFilters)
            {
                // The filter marker is appended last, after the portfolio part, whenever any row
                // filter is active.
                caption += L.T(": (Фильтр)");
            }

            return caption;
        }

        /// <summary>
        /// Orders trades by trade number (tradeno) only; OnTimer sorts each queued batch with it.
        /// </summary>
        private class TimeComparer : IComparer<MyTrade>
        {
            /// <summary>
            /// A single shared instance; the comparer has no fields, so one instance serves every
            /// sort.
            /// </summary>
            public static readonly IComparer<MyTrade> One = new TimeComparer();


            #region IComparer<MyTrade> Members

            public int Compare(MyTrade x, MyTrade y)
            {
                return x.tradeno.CompareTo(y.tradeno);
            }

            #endregion
        }
    }
}
