/*
 * Shows closed positions in a grid. SetClosePos keeps only the records whose portfolio is listened
 * to and puts them in a queue. OnTimer takes them from the queue in batches and wraps each with
 * its security, display portfolio, P/L (Value1) and position value (Value2). Each wrapper goes
 * into allClosePos and into the grid, and the grid is re-sorted and refreshed. Cell drawing,
 * export and column sorting all read those wrapper fields by column name, and a double-click fills
 * the trading panel with an order built from the row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using PelteTra;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Notifications;
using SmartX.Properties;
using Resources = SmartX.Properties.Resources;

namespace SmartX.Controls.TableControl.Portfolio.Children
{
    internal class ctlClosePosTable : PortfolioTableControl<ClosePos>
    {
        /// <summary>
        /// Every row added to the grid so far, in arrival order. GetAllItems hands out this live
        /// list, and ClearData empties it.
        /// </summary>
        private readonly List<TradedSymbolWrapper<ClosePos>> allClosePos = new List<TradedSymbolWrapper<ClosePos>>(100);
        /// <summary>
        /// Records accepted by SetClosePos that OnTimer has not yet turned into rows. OnTimer
        /// drains it from the front, so arrival order is kept.
        /// </summary>
        private readonly List<ClosePos> closePosQueue = new List<ClosePos>(100);

        #region Initialization

        public ctlClosePosTable(ColumnInfo columns, List<string> portfolios, PortfolioTableType portfolioTableType, bool onDeserialize, bool interactionAllowed = true) : base(columns, portfolios, portfolioTableType, onDeserialize, interactionAllowed)
        {
            Icon = Resources.close_position_my;
        }

        /// <summary>
        /// Same as the full constructor, but starts from the layout built by GetDefaultColumns.
        /// </summary>
        public ctlClosePosTable(List<string> portfolios, PortfolioTableType portfolioTableType, bool onDeserialize = false, bool interactionAllowed = true) : this(GetDefaultColumns(), portfolios, portfolioTableType, onDeserialize, interactionAllowed)
        {
        }

        protected override string TableType
        {
            get { return "ClosePos"; }
        }

        protected override bool Exportable
        {
            get { return true; }
        }

        protected override string DefaultExportFileName
        {
            get { return L.T("Закрытые позиции"); }
        }

        protected override IEnumerable<TradedSymbolWrapper<ClosePos>> GetAllItems()
        {
            return allClosePos;
        }

        protected override ColumnInfo CreateColumns()
        {
            return GetDefaultColumns();
        }

        /// <summary>
        /// Both lists are cleared, so records still waiting in the queue are dropped too and will
        /// not appear after the next timer tick.
        /// </summary>
        protected override void ClearData()
        {
            closePosQueue.Clear();
            allClosePos.Clear();
        }

        /// <summary>
        /// Only a left-button selection of a row with a non-empty security code sends a symbol
        /// notification. Selection changes during a drag, or with no selected item, are ignored.
        /// </summary>
        protected override void OnSelectedObjectChanged(object sender, TableSelectionEventArgs e)
        {
            if (IsDragging) return;
            if (e.SelectedItem == null) return;
            var symbol = e.SelectedItem.Security.code;
            if (string.IsNullOrEmpty(symbol)) return;

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                var notification = new SymbolSelectionChangedNotification
                {
                    Symbol = symbol,
                    Account = e.SelectedItem.Portfolio
                };

                Program.MainForm.Notificator.SendNotification(notification);
            }
        }

        #endregion Initialization

        #region Comparing

        /// <summary>
        /// Sorting uses the same underlying numbers the cells show. Amount compares converted
        /// volumes rather than raw amounts, and PL and Value compare the values cached on the
        /// wrapper by OnTimer. Any column without a case, TradeBuy and TradeSell included, compares
        /// as equal.
        /// </summary>
        protected override int OnCompare(string column, TradedSymbolWrapper<ClosePos> x, TradedSymbolWrapper<ClosePos> y)
        {
            switch (column)
            {
                case "Time":
                    return x.Item.postime.CompareTo(y.Item.postime);
                case "Symbol":
                    return string.Compare(x.Item.security, y.Item.security, StringComparison.Ordinal);
                case "Ticker":
                    return string.Compare(x.Security.short_name, y.Security.short_name, StringComparison.Ordinal);
                case "ShortName":
                    return string.Compare(x.Security.tiker, y.Security.tiker, StringComparison.Ordinal);
                case "Amount":
                    return SecurityHelper.GetVolumeFromQuantity(x.Security, x.Item.amount).CompareTo(SecurityHelper.GetVolumeFromQuantity(y.Security, y.Item.amount));
                case "BuyPrice":
                    return x.Item.priceBuy.CompareTo(y.Item.priceBuy);
                case "SellPrice":
                    return x.Item.priceSell.CompareTo(y.Item.priceSell);
                case "PL":
                    return x.Value1.CompareTo(y.Value1);
                case "PLP":
                    return GetPLPValue(x).CompareTo(GetPLPValue(y));
                case "Value":
                    return x.Value2.CompareTo(y.Value2);
                case "Portfolio":
                    return string.CompareOrdinal(x.Portfolio, y.Portfolio);
                case "Section":
                    return string.Compare(x.Item.exchange, y.Item.exchange, StringComparison.Ordinal);
                default:
                    return 0;
            }
        }

        protected override void UpdateCellValue(TradedSymbolWrapper<ClosePos> closepos, string column, ref CellItem value)
        {
            // Under the Metro scheme the gain/loss colour goes on the text over the theme
            // background. Under other schemes it fills the cell background and the text keeps the
            // theme colour.
            if (ColorThemeManager.CurrentColorScheme == ColorScheme.Metro)
            {
                value.BackColor = ColorThemeManager.BackColor;
                value.ForeColor = GetCellColor(closepos.Item);
            }
            else
            {
                value.BackColor = GetCellColor(closepos.Item);
                value.ForeColor = ColorThemeManager.ForeColor;
            }

            switch (column)
            {
                case "Time":
                    {
                        // Closes from today show only the time, for example 14:05:09. Older closes
                        // add the date, as 14:05:09 03.02.2024.
                        value.Value = closepos.Item.postime.Date == DateTime.Today
                            ? closepos.Item.postime.ToString("HH:mm:ss")
                            : closepos.Item.postime.ToString("HH:mm:ss dd.MM.yyyy");
                        break;
                    }
                case "Symbol":
                    {
                        value.Value = closepos.Item.security;
                        break;
                    }
                case "Ticker":
                    {
                        value.Value = closepos.Security.short_name;
                        break;
                    }
                case "ShortName":
                    {
                        value.Value = Program.ShortNameToLatinName(closepos.Security);
                        break;
                    }
                case "Amount":
                    {
                        value.Value = FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromQuantity(closepos.Security, closepos.Item.amount));
                        break;
                    }
                case "BuyPrice":
                    {
                        value.Value = FormatHelper.ToPriceString(closepos.Item.priceBuy, closepos.Security);
                        break;
                    }
                case "SellPrice":
                    {
                        value.Value = FormatHelper.ToPriceString(closepos.Item.priceSell, closepos.Security);
                        break;
                    }
                case "PL":
                    {
                        // A row without both prices above zero shows an empty P/L cell instead of
                        // 0.
                        value.Value = closepos.Valuable ? FormatHelper.ToMoneyString(closepos.Value1) : "";
                        break;
                    }
                case "PLP":
                    {
                        value.Value = GetPLP(closepos);
                        break;
                    }
                case "Value":
                    {
                        value.Value = FormatHelper.ToMoneyString(GetValue(closepos, closepos.Security));
                        break;
                    }
                case "Portfolio":
                    {
                        value.Value = closepos.Portfolio;
                        break;
                    }
                case "Section":
                    {
                        value.Value = closepos.Item.exchange;
                        break;
                    }
                case "TradeBuy":
                    {
                        value.Value = closepos.Item.buyOrder;
                        break;
                    }
                case "TradeSell":
                    {
                        value.Value = closepos.Item.sellOrder;
                        break;
                    }
            }
        }

        /// <summary>
        /// Numeric columns export raw numbers, not the formatted strings the grid shows, so a
        /// spreadsheet can work with them. PLP is the exception and exports the formatted percent
        /// string. An unknown column yields null.
        /// </summary>
        protected override object GetExportValue(TradedSymbolWrapper<ClosePos> closepos, string column)
        {
            switch (column)
            {
                case "Time":
                    return closepos.Item.postime.Date == DateTime.Today
                        ? closepos.Item.postime.ToString("HH:mm:ss")
                        : closepos.Item.postime.ToString("HH:mm:ss dd.MM.yyyy");
                case "Symbol":
                    return closepos.Item.security;
                case "Ticker":
                    return closepos.Security.short_name;
                case "ShortName":
                    return Program.ShortNameToLatinName(closepos.Security);
                case "Amount":
                    return SecurityHelper.GetVolumeFromQuantity(closepos.Security, closepos.Item.amount);
                case "BuyPrice":
                    return closepos.Item.priceBuy;
                case "SellPrice":
                    return closepos.Item.priceSell;
                case "PL":
                    // The export writes 0.0 where the grid leaves the P/L cell blank.
                    return closepos.Valuable ? closepos.Value1 : 0.0;
                case "PLP":
                    return GetPLP(closepos);
                case "Value":
                    return GetValue(closepos, closepos.Security);
                case "Portfolio":
                    return closepos.Portfolio;
                case "Section":
                    return closepos.Item.exchange;
                case "TradeBuy":
                    return closepos.Item.buyOrder;
                case "TradeSell":
                    return closepos.Item.sellOrder;
            }

            return null;
        }

        /// <summary>
        /// Returns the money value of the position at the price of the leg with the larger trade
        /// number. The result is 0 when either trade number is 0 or the row is not Valuable. For
        /// example, buy trade 5 at 100 and sell trade 7 at 110, amount 10, multiplier 1: sell has
        /// the larger number, so 110 * 10 * 1 = 1100. Equal trade numbers fall to the buy price.
        /// </summary>
        public static double GetValue(TradedSymbolWrapper<ClosePos> closepos, Security sec)
        {
            // The multiplier comes from the passed security, but the bond check below reads the
            // row's own security.
            var timesFactorFuv = sec.GetRealPunkt();
            if (closepos.Security.IsBond())
            {
                // For bonds the multiplier is also scaled by the rate returned for the bond's face
                // currency.
                var faceCurrencyRate = SecurityHelper.GetRateForFaceCurrencyOfBond(closepos.Security);
                timesFactorFuv *= faceCurrencyRate;
            }

            if (closepos.Item.buyOrder == 0 || closepos.Item.sellOrder == 0)
            {
                return 0.0;
            }

            if (!closepos.Valuable)
            {
                return 0.0;
            }

            if (closepos.Item.buyOrder >= closepos.Item.sellOrder)
            {
                return closepos.Item.priceBuy * closepos.Item.amount * timesFactorFuv;
            }
            else
            {
                return closepos.Item.priceSell * closepos.Item.amount * timesFactorFuv;
            }
        }

        /// <summary>
        /// The percent is taken against the opening leg's price. For example, buy first at 100 and
        /// sell at 110 gives (110 - 100) / 100 = 0.10. Sell first at 110 and buy at 100 gives (110
        /// - 100) / 110 ≈ 0.091. Valuable guarantees both prices are above zero, so the division
        /// never sees a zero.
        /// </summary>
        private string GetPLP(TradedSymbolWrapper<ClosePos> closepos)
        {
            return FormatHelper.ToMoneyPercentString(GetPLPValue(closepos));
        }

        /// <summary>
        /// Non-Valuable rows give 0 here, so they sort together with break-even rows in the PLP
        /// column.
        /// </summary>
        private double GetPLPValue(TradedSymbolWrapper<ClosePos> closepos)
        {
            return closepos.Valuable
                ? closepos.Item.buyOrder < closepos.Item.sellOrder
                    ? (closepos.Item.priceSell - closepos.Item.priceBuy) / closepos.Item.priceBuy
                    : (closepos.Item.priceSell - closepos.Item.priceBuy) / closepos.Item.priceSell
                : 0.0;
        }

        /// <summary>
        /// Compares only the two prices and ignores Valuable. Sell 110 over buy 100 gets the
        /// positive colour, the reverse gets the negative colour, and equal prices get white. A
        /// record with a zero buy price and a positive sell price is therefore still coloured as
        /// positive.
        /// </summary>
        private static Color GetCellColor(ClosePos closepos)
        {
            var sell = closepos.priceSell;
            var buy = closepos.priceBuy;

            return sell > buy
                ? ColorThemeManager.PositiveValueColor
                : (sell < buy
                    ? ColorThemeManager.NegativeValueColor
                    : Color.White);
        }

        #endregion Comparing

        #region Event handling

        public override void SetClosePos(IEnumerable<ClosePos> closepos)
        {
            // A record is taken only if its portfolio is a key in PortfoliosToListen. When this
            // table has a Portfolio set, the mapped value must also equal it. An empty Portfolio
            // accepts every listened portfolio. Nothing is drawn here, because rows are built
            // later in OnTimer.
            foreach (var cp in closepos.Where(cp => PortfoliosToListen.TryGetValue(cp.portfolio, out var listened) && (Portfolio == "" || listened == Portfolio)))
            {
                closePosQueue.Add(cp);
            }
        }

        protected override void OnTimer()
        {
            if (closePosQueue.Count == 0)
            {
                return;
            }

            // At most RowsPerUpdate records are processed per tick. For example, with a limit of
            // 50 and 120 queued, ticks add 50, 50 and then 20 rows.
            var count = Math.Min(RowsPerUpdate, closePosQueue.Count);
            // The setting is read once per batch, so a change takes effect from the next tick.
            var checkPointsPnL = Settings.Default.CheckPointsPnL;
            for (var i = 0; i < count; i++)
            {
                var cp = this.closePosQueue[i];
                var security = GetSecurity(cp.security);

                var timesFactorFuv = security.GetRealPunkt();
                if (security.IsBond())
                {
                    var faceCurrencyRate = SecurityHelper.GetRateForFaceCurrencyOfBond(security);
                    timesFactorFuv *= faceCurrencyRate;
                }
                // When CheckPointsPnL is on, P/L is left in raw price points, with multiplier 1.
                // Value2 always uses the full multiplier.
                var timesFactorPnl = checkPointsPnL ? 1 : timesFactorFuv;

                var row = new TradedSymbolWrapper<ClosePos>
                {
                    Item = cp,
                    Security = security,
                    Portfolio = PortfoliosToListen[cp.portfolio]
                };
                // Valuable is set only when both prices are above zero. GetPLPValue divides by
                // these prices, and the PL cell and GetValue test this flag. For example, buy 100,
                // sell 110, amount 10, multiplier 2 gives (110 - 100) * 10 * 2 = 200, or 100 when
                // CheckPointsPnL is on.
                if (cp.priceBuy > 0 && cp.priceSell > 0)
                {
                    row.Valuable = true;
                    row.Value1 = (cp.priceSell - cp.priceBuy) * cp.amount * timesFactorPnl;
                }
                else
                {
                    row.Valuable = false;
                    row.Value1 = 0;
                }

                RemoveBigRows(1, 1, 2);
                // Priced at the leg with the larger trade number, like GetValue, but this is
                // computed without GetValue's zero and Valuable checks. The Value column sorts by
                // this field while its cells are drawn through GetValue.
                row.Value2 = cp.buyOrder < cp.sellOrder ? cp.priceSell * cp.amount * timesFactorFuv : cp.priceBuy * cp.amount * timesFactorFuv;

                // The row goes into allClosePos as well as the grid, because GetAllItems serves
                // the table from this list.
                allClosePos.Add(row);
                AddRow2(row);
            }

            // The processed prefix is removed only after the loop, because the loop indexes the
            // queue from 0.
            if (count == closePosQueue.Count)
            {
                closePosQueue.Clear();
            }
            else
            {
                closePosQueue.RemoveRange(0, count);
            }

            // Re-sorting after each batch keeps newly added rows in place under the active sort
            // column.
            if (count > 0 && Sorted)
            {
                Sort();
            }

            RefreshGridLazy();
        }

        protected override void OnItemDoubleClick(object sender, TableClickEventArgs e)
        {
            if (!InteractionAllowed) return;
            // Ignored when the table was created with interaction disabled.
            PrepareOrder(e.Value);
        }

        #endregion Event handling

        #region Order management

        /// <summary>
        /// Fills the trading panel from the row, using the leg with the smaller trade number and
        /// its price. When buy comes first, it prepares direction 1 at the buy price with Buy on
        /// Enter. The account is the first listed portfolio that is not an EDP slave and whose
        /// CheckAccount accepts the row's portfolio, or null if none does.
        /// </summary>
        private void PrepareOrder(TradedSymbolWrapper<ClosePos> wrp)
        {
            var prepareOrderEventArgs = new PrepareOrderEventArgs
            {
                Amount = (int)wrp.Security.GetAmountFromPapers(wrp.Item.amount),
                Direction = wrp.Item.buyOrder < wrp.Item.sellOrder ? 1 : 2,
                Price = wrp.Item.buyOrder < wrp.Item.sellOrder ? (decimal)wrp.Item.priceBuy : (decimal)wrp.Item.priceSell,
                Symbol = wrp.Item.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(wrp.Portfolio)),
                Focus = PrepareOrderEventArgs.PrepareOrderFocus.Price,
                DoOnEnter = wrp.Item.buyOrder > wrp.Item.sellOrder ? PrepareOrderEventArgs.PrepareOrderAction.Sell : PrepareOrderEventArgs.PrepareOrderAction.Buy,
                DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing
            };

            // The panel is initialised first, so that TradingPanel exists before PrepareOrder is
            // called on it.
            Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, prepareOrderEventArgs);
        }

        #endregion Order management

        #region Columns generation

        /// <summary>
        /// Builds a fresh list with 14 columns. Ticker, ShortName, TradeBuy and TradeSell start
        /// hidden. The Name values are the keys that OnCompare, UpdateCellValue and GetExportValue
        /// switch on, so renaming one breaks those lookups.
        /// </summary>
        public static ColumnInfo GetDefaultColumns()
        {
            var def = new ColumnInfo
            {
                Key = "",
                Items = new List<ColumnInfo.ColumnInfoItem>
                {
                    new ColumnInfo.ColumnInfoItem {Name = "Time", Text = L.T("Время"), ToolTipText = L.T("Время закрытия позиции"), Width = 60, Visible = true, Alignment = ColumnInfo.Alignment.Center},
                    new ColumnInfo.ColumnInfoItem {Name = "Symbol", Text = L.T("Инструмент"), ToolTipText = L.T("Торговый инструмент"), Width = 60, Visible = true, Alignment = ColumnInfo.Alignment.Center},
                    new ColumnInfo.ColumnInfoItem {Name = "Ticker", Text = L.T("Тикер"), ToolTipText = L.T("Тикер инструмента"), Width = 60, Visible = false, Alignment = ColumnInfo.Alignment.Center},
                    new ColumnInfo.ColumnInfoItem {Name = "ShortName", Text = L.T("Крат. Наименование"), ToolTipText = L.T("Краткое наименование инструмента"), Width = 60, Visible = false, Alignment = ColumnInfo.Alignment.Center},
                    new ColumnInfo.ColumnInfoItem {Name = "Amount", Text = MStringBuilder.AppendQuantityHeader(L.T("К-во")), ToolTipText = L.T("Количество шт. (лотов)"), Width = 60, Visible = true},
                    new ColumnInfo.ColumnInfoItem {Name = "BuyPrice", Text = L.T("Цена Покупки"), ToolTipText = L.T("Цена Покупки"), Width = 60, Visible = true},
                    new ColumnInfo.ColumnInfoItem {Name = "SellPrice", Text = L.T("Цена Продажи"), ToolTipText = L.T("Цена Продажи"), Width = 60, Visible = true},
                    new ColumnInfo.ColumnInfoItem {Name = "PL", Text = L.T("Прибыль/Убыток"), ToolTipText = L.T("Прибыль/убыток по закрытой позиции"), Width = 60, Visible = true},
                    new ColumnInfo.ColumnInfoItem {Name = "PLP", Text = L.T("Прибыль/Убыток, %"), ToolTipText = L.T("Прибыль/Убыток, %"), Width = 80, Visible = true},
                    new ColumnInfo.ColumnInfoItem {Name = "Value", Text = L.T("Величина"), ToolTipText = L.T("Величина стоимости закр. позиции"), Width = 60, Visible = true},
                    new ColumnInfo.ColumnInfoItem {Name = "Portfolio", Text = L.T("Портфель"), ToolTipText = L.T("Портфель"), Width = 80, Visible = true},
                    new ColumnInfo.ColumnInfoItem {Name = "Section", Text = L.T("Торговая площадка"), ToolTipText = L.T("Торговая площадка"), Width = 80, Visible = true},
                    new ColumnInfo.ColumnInfoItem {Name = "TradeBuy", Text = L.T("Trade Buy"), ToolTipText = L.T("Номер сделки на покупку"), Width = 80, Visible = false},
                    new ColumnInfo.ColumnInfoItem {Name = "TradeSell", Text = L.T("Trade Sell"), ToolTipText = L.T("Номер сделки на продажу"), Width = 80, Visible = false}
                }
            };

            return def;
        }

        public override string GetTitle()
        {
            // Strips everything from the first colon to the end of Text. For example, "Closed
            // Positions: 12345" becomes "Closed Positions", so the portfolio suffix can be added
            // again below.
            var r = new Regex(@":.*?$");
            var name = r.Replace(Text, "");
            string title;
            // An empty result means no user name is set, so a default title is built. Normal
            // tables name their portfolio, and the other type gets the all-positions title.
            if (name == "")
            {
                title = PortfolioTableType == PortfolioTableType.Normal
                    ? string.Format(L.T("Закр. позиции: {0}"), Portfolio)
                    : L.T("Все закр. позиции");
            }
            else
            {
                // Known English names are mapped to their L.T forms before L.T is applied to the
                // whole name and the portfolio is appended.
                if (name == "Closed Positions")
                    name = L.T("Закр. позиции");
                name = name.Replace("All closed Positions", L.T("Все закр. позиции"));
                name = name.Replace("Все закр. позиции", L.T("Все закр. позиции"));
                title = PortfolioTableType == PortfolioTableType.Normal
                    ? string.Format(L.T(name) + ": {0}", Portfolio)
                    : L.T(name);
            }
            // The filter marker goes after the portfolio, so a filtered normal table's title ends
            // with both suffixes.
            if (rowFilterManager.AnyFilters)
                title += L.T(": (Фильтр)");

            return title;
        }

        #endregion Columns generation
    }
}
