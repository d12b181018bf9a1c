/*
 * Turns trading-panel button presses into order requests for the instrument selected in
 * nInstrumentBox and the current ActiveAccount. The requests cover mass cancellation, moving the
 * last order, closing a position at bid, ask, inside the spread or at market, reversing it, and
 * attaching take-profit, stop-loss and trailing-stop orders built from risk settings. Most actions
 * follow the same path: check the instrument and sub-account, read the Security from the selected
 * item's Tag, fetch the open position, derive a price, then hand off to ExecuteOrder or one of its
 * variants. Each returns true when a request was sent or there was nothing to do, and false when
 * it declined, usually after a message box. A static symbol cache and three small input handlers
 * sit alongside.
 */
using SmartX.Common;
using SmartX.Common.DataManager;
using SmartX.Common.PortfolioCalculator;
using SmartX.Common.RiskManager;
using SmartX.Controls.Parents;
using SmartX.Controls.Trading;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SmartX.Forms
{
    partial class CtlTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
    {
        /// <summary>
        /// Cancels sell orders. The OrderMassCancelAll setting chooses the scope: every visible
        /// portfolio, or only the selected instrument in the active sub-account. Returns false when
        /// the user declines or a precondition fails, and true otherwise, including when no order
        /// matched.
        /// </summary>
        public bool CancelSells()
        {
            IList<PelteTra.MyOrder> orders;
            // Mass mode skips the instrument and sub-account checks entirely, because it does not
            // depend on the current selection.
            if (Properties.Settings.Default.OrderMassCancelAll)
            {
                // Portfolios whose IsToBeHidden is true are left out. The LINQ chain is copied
                // into a List so Count is available for the prompt, and so the cancel loop walks a
                // fixed snapshot instead of re-running the query.
                orders = new List<PelteTra.MyOrder>(Program.DataManager.GetPortfolios()
                    .Where(calc => !calc.IsToBeHidden())
                    .SelectMany(calc => calc.GetSellOrders(), (calc, order) => order));
                // An empty result counts as success: nothing is cancelled and no prompt is shown.
                if (orders == null || orders.Count < 1)
                    return true;
                // The prompt appears only when the ConfimOrders setting is on.
                // MStringBuilder.GetCountString receives the count and three word forms so the
                // noun can agree with the number.
                if (Properties.Settings.Default.ConfimOrders &&
                    UnmanagedMethods.ShowMessage(L.T("Отменить ") + L.T(MStringBuilder.GetCountString(orders.Count, "заявку", "заявки", "заявок")) + '?', "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                    DialogResult.OK)
                    return false;
            }
            else
            {
                // In per-instrument mode the selected instrument is validated before the
                // sub-account. Both checks have to pass before nInstrumentBox.SelectedIndex is
                // used below.
                if (!CheckInstrument())
                {
                    UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Cancel all", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (ActiveAccount == null)
                {
                    UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Cancel all", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                // The cast assumes each instrument box item carries a PelteTra.Security in its
                // Tag. Only sec.code is used for the lookup.
                PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;

                // Only the sell orders of the active sub-account for this one security code are
                // collected here. Other portfolios are not touched in this mode.
                orders = ActiveAccount.GetSellOrders(sec.code);
                if (orders == null || orders.Count < 1)
                    return true;
                // This prompt also names the security code, so the user can see which instrument
                // the cancellation targets.
                if (Properties.Settings.Default.ConfimOrders &&
                    UnmanagedMethods.ShowMessage(L.T("Отменить ") + L.T(MStringBuilder.GetCountString(orders.Count, "заявку", "заявки", "заявок")) + L.T(" по ") + sec.code + '?', "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                    DialogResult.OK)
                    return false;
            }

            // One CancelOrder call is made per order, passing the portfolio, id, exchange,
            // security and type stored on the order itself. Whatever CancelOrder reports is not
            // examined, so true here only means every request was issued.
            foreach (PelteTra.MyOrder order in orders)
                Program.DataManager.CancelOrder(order.portfolio, order.id, order.exchange, order.security, order.type);

            return true;
        }

        /// <summary>
        /// Same flow and prompts as CancelSells, but it gathers orders through GetAllOrders, so
        /// buys are included as well as sells.
        /// </summary>
        public bool CancelAll()
        {
            IList<PelteTra.MyOrder> orders;
            if (Properties.Settings.Default.OrderMassCancelAll)
            {
                // In mass mode every order of every portfolio that is not hidden is snapshotted
                // into a List before the prompt and the cancel loop run.
                orders = new List<PelteTra.MyOrder>(Program.DataManager.GetPortfolios()
                    .Where(calc => !calc.IsToBeHidden())
                    .SelectMany(calc => calc.GetAllOrders(), (calc, order) => order));
                if (orders == null || orders.Count < 1)
                    return true;
                if (Properties.Settings.Default.ConfimOrders &&
                    UnmanagedMethods.ShowMessage(L.T("Отменить ") + L.T(MStringBuilder.GetCountString(orders.Count, "заявку", "заявки", "заявок")) + '?', "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                    DialogResult.OK)
                    return false;
            }
            else
            {
                if (!CheckInstrument())
                {
                    UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Cancel all", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (ActiveAccount == null)
                {
                    UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Cancel all", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;

                orders = ActiveAccount.GetAllOrders(sec.code);
                if (orders == null || orders.Count < 1)
                    return true;
                if (Properties.Settings.Default.ConfimOrders &&
                    UnmanagedMethods.ShowMessage(L.T("Отменить ") + L.T(MStringBuilder.GetCountString(orders.Count, "заявку", "заявки", "заявок")) + L.T(" по ") + sec.code + '?', "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                    DialogResult.OK)
                    return false;
            }

            foreach (PelteTra.MyOrder order in orders)
                Program.DataManager.CancelOrder(order.portfolio, order.id, order.exchange, order.security, order.type);

            return true;
        }

        /// <summary>
        /// Re-prices the active sub-account's most recent order to the value currently in
        /// nLimitPrice. It declines when no sub-account is selected, when there is no active order,
        /// or when the order is neither Limit nor Stop.
        /// </summary>
        public bool MoveOrder()
        {
            if (ActiveAccount != null)
            {
                PelteTra.MyOrder order = ActiveAccount.GetLastOrder();
                // A positive id is taken as "an order exists". Any other id falls through to the
                // message saying the portfolio has no active orders to move.
                if (order.id > 0)
                {
                    // Only Limit and Stop orders can be moved. Any other type shows a message
                    // naming the order and its type, and the method returns false.
                    if (order.type != PelteTra.MyOrder.OrderType.Limit && order.type != PelteTra.MyOrder.OrderType.Stop)
                    {
                        UnmanagedMethods.ShowMessage(L.T("Заявка ") + MStringBuilder.GetOrderNoStr(order) + L.T("имеет тип '") + MStringBuilder.GetOrderTypeString(order.type) + "'.\r\n" +
                            L.T("Заявки этого типа не могут перемещаться"), "Move last order", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    // nLimitPrice holds a decimal, and DataManager.MoveOrder takes a double, so
                    // the value is converted here. The same control's value is used whether the
                    // order is a Limit or a Stop.
                    double newPrice = (double)nLimitPrice.Value;
                    // Builds the short text of the current price, taking the order type and both
                    // price fields into account. It is used only in the confirmation prompt.
                    string oldPrice = MStringBuilder.GetShortOrderPriceStr(order.type, order.price, order.priceStop);

                    if (Properties.Settings.Default.ConfimOrders &&
                        UnmanagedMethods.ShowMessage(L.T("Изменить цену заявки ") + MStringBuilder.GetOrderNoStr(order) + L.T(" по ") + order.security + L.T(" c ") + oldPrice + L.T(" на ") + newPrice.ToString() + '?', "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return false;

                    // The request keeps the order's own portfolio and id, so the order is moved in
                    // place rather than cancelled and re-entered by this code.
                    Program.DataManager.MoveOrder(order.portfolio, order.id, newPrice, 0);
                    return true;
                }
                else
                {
                    UnmanagedMethods.ShowMessage(L.T("В портфеле ") + ActiveAccount.PfName + L.T(" нет активных заявок! Нечего двигать!"),
                                        "Move last order", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Move last order", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        /// <summary>
        /// Closes the whole open position on the selected instrument with a limit order priced off
        /// the last quote's bid, one price step above it.
        /// </summary>
        public bool CloseBid()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // Unlike the other actions, this one returns false here without showing a message.
            if (ActiveAccount == null)
                return false;

            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            // The position is looked up by security code within the active sub-account only.
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            // A zero amount means there is no position. That case goes to the "position not found"
            // message at the end of the method.
            if (pos.amount != 0)
            {
                PelteTra.Quote lastQuote = Program.DataManager.GetLastQuote(sec.code);
                // An empty security_name on the returned quote is treated as "no quote for this
                // instrument". Without a bid there is no price to derive, so the user is told to
                // close at market or at their own limit, or to add the instrument to the quotes.
                if (string.IsNullOrEmpty(lastQuote.security_name))
                {
                    UnmanagedMethods.ShowMessage(L.T("Вы не можете выйти из позиции по инструменту ") + sec.tiker + L.T(" лучшим бидом, поскольку его нет в котировках.\r\n") +
                        L.T("Вы можете выйти из этой позиции по рынку или установленной Вами цене лимит.\r\n") +
                        L.T("Вы также можете добавить инструмент ") + sec.tiker + L.T(" в котировки и повторить попытку."), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (pos.type == PelteTra.OpenPos.OpenType.Long)
                {
                    // Resting exit-side limit orders tagged with ExitId are cancelled first. The
                    // new exit carries the same ExitId, so a later press can find it and cancel it
                    // in turn.
                    Program.DataManager.CancelOrders(pos.portfolio, pos.security, PelteTra.MyOrder.OrderType.Limit, PelteTra.MyOrder.OrderAction.Sell, ExitId);
                    // Example: with a bid of 100.50 and a step of 0.01, the sell limit goes out at
                    // 100.51 for the full position amount, valid for the day.
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Sell, PelteTra.MyOrder.OrderType.Limit, lastQuote.bid + sec.step,
                        0, (int)pos.amount, false, ExitId, PelteTra.MyOrder.OrderValidity.Day);
                }
                else if (pos.type == PelteTra.OpenPos.OpenType.Short)
                {
                    Program.DataManager.CancelOrders(pos.portfolio, pos.security, PelteTra.MyOrder.OrderType.Limit, PelteTra.MyOrder.OrderAction.Buy, ExitId);
                    // A short is closed with a buy limit at the same bid-plus-step price the long
                    // branch uses.
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Buy, PelteTra.MyOrder.OrderType.Limit, lastQuote.bid + sec.step,
                        0, (int)pos.amount, false, ExitId, PelteTra.MyOrder.OrderValidity.Day);
                }
                // Returns true once the amount is non-zero and a quote exists. If pos.type is
                // neither Long nor Short, no order is sent and the result is still true.
                return true;
            }
            else
            {
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.code + L.T(" не найдена!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// Mirror of CloseBid priced off the ask. It shows a message when no sub-account is
        /// selected, and requires a quote before sending anything.
        /// </summary>
        public bool CloseAsk()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (ActiveAccount == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            if (pos.amount != 0)
            {
                PelteTra.Quote lastQuote = Program.DataManager.GetLastQuote(sec.code);
                if (string.IsNullOrEmpty(lastQuote.security_name))
                {
                    UnmanagedMethods.ShowMessage(L.T("Вы не можете выйти из позиции по инструменту ") + sec.tiker + L.T(" лучшим аском, поскольку его нет в котировках.\r\n") +
                        L.T("Вы можете выйти из этой позиции по рынку или установленной Вами цене лимит.\r\n") +
                        L.T("Вы также можете добавить инструмент ") + sec.tiker + L.T(" в котировки и повторить попытку."), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (pos.type == PelteTra.OpenPos.OpenType.Long)
                {
                    Program.DataManager.CancelOrders(pos.portfolio, pos.security, PelteTra.MyOrder.OrderType.Limit, PelteTra.MyOrder.OrderAction.Sell, ExitId);
                    // Example: with an ask of 100.60 and a step of 0.01, the exit order is priced
                    // at 100.59. The short branch uses the same ask-minus-step price for its buy.
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Sell, PelteTra.MyOrder.OrderType.Limit, lastQuote.ask - sec.step,
                        0, (int)pos.amount, false, ExitId, PelteTra.MyOrder.OrderValidity.Day);
                }
                else if (pos.type == PelteTra.OpenPos.OpenType.Short)
                {
                    Program.DataManager.CancelOrders(pos.portfolio, pos.security, PelteTra.MyOrder.OrderType.Limit, PelteTra.MyOrder.OrderAction.Buy, ExitId);
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Buy, PelteTra.MyOrder.OrderType.Limit, lastQuote.ask - sec.step,
                        0, (int)pos.amount, false, ExitId, PelteTra.MyOrder.OrderValidity.Day);
                }
                return true;
            }
            else
            {
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.code + L.T(" не найдена!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// Closes the position with a limit order placed one step inside the spread on the side
        /// facing the market. A long sells just under the ask, and a short buys just over the bid.
        /// </summary>
        public bool CloseLimit()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (ActiveAccount == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            if (pos.amount != 0)
            {
                PelteTra.Quote lastQuote = Program.DataManager.GetLastQuote(sec.code);
                if (string.IsNullOrEmpty(lastQuote.security_name))
                {
                    UnmanagedMethods.ShowMessage(L.T("Вы не можете выйти из позиции по инструменту ") + sec.tiker + L.T(" лучшей заявкой, поскольку его нет в котировках.\r\n") +
                        L.T("Вы можете выйти из этой позиции по рынку или установленной Вами цене лимит.\r\n") +
                        L.T("Вы также можете добавить инструмент ") + sec.tiker + L.T(" в котировки и повторить попытку."), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (pos.type == PelteTra.OpenPos.OpenType.Long)
                {
                    Program.DataManager.CancelOrders(pos.portfolio, pos.security, PelteTra.MyOrder.OrderType.Limit, PelteTra.MyOrder.OrderAction.Sell, ExitId);
                    // Example: with bid 100.00, ask 100.10 and step 0.05, a long position is
                    // offered for sale at 100.05.
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Sell, PelteTra.MyOrder.OrderType.Limit, lastQuote.ask - sec.step,
                             0, (int)pos.amount, false, ExitId, PelteTra.MyOrder.OrderValidity.Day);
                }
                else if (pos.type == PelteTra.OpenPos.OpenType.Short)
                {
                    Program.DataManager.CancelOrders(pos.portfolio, pos.security, PelteTra.MyOrder.OrderType.Limit, PelteTra.MyOrder.OrderAction.Buy, ExitId);
                    // With the same quote, a short position is bought back at 100.00 + 0.05 =
                    // 100.05, also one step inside the spread.
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Buy, PelteTra.MyOrder.OrderType.Limit, lastQuote.bid + sec.step,
                        0, (int)pos.amount, false, ExitId, PelteTra.MyOrder.OrderValidity.Day);
                }
                return true;
            }
            else
            {
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.code + L.T(" не найдена!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// Closes the position with a market order. No quote check is made, because no price is
        /// derived.
        /// </summary>
        public bool CloseMarket()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (ActiveAccount == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            if (pos.amount != 0)
            {
                if (pos.type == PelteTra.OpenPos.OpenType.Long)
                {
                    Program.DataManager.CancelOrders(pos.portfolio, pos.security, PelteTra.MyOrder.OrderType.Limit, PelteTra.MyOrder.OrderAction.Sell, ExitId);
                    // A market order takes 0 for both the limit and stop prices. The preceding
                    // CancelOrders call still clears the ExitId-tagged exit limits first, as in
                    // the limit-based closes.
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Sell, PelteTra.MyOrder.OrderType.Market, 0, 0,
                        (int)pos.amount, false, ExitId, PelteTra.MyOrder.OrderValidity.Day);
                }
                else if (pos.type == PelteTra.OpenPos.OpenType.Short)
                {
                    Program.DataManager.CancelOrders(pos.portfolio, pos.security, PelteTra.MyOrder.OrderType.Limit, PelteTra.MyOrder.OrderAction.Buy, ExitId);
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Buy, PelteTra.MyOrder.OrderType.Market, 0, 0,
                        (int)pos.amount, false, ExitId, PelteTra.MyOrder.OrderValidity.Day);
                }
                return true;
            }
            else
            {
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.code + L.T(" не найдена!"), "Close position", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// Flips the position with a single market order for twice the held amount. Unlike the
        /// close actions, it cancels nothing first and passes 0 rather than ExitId as the tag.
        /// </summary>
        public bool Reverse()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Reverse", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (ActiveAccount == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Reverse", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            if (pos.amount != 0)
            {
                // GetOpenPos already gives the position in lots, as the close methods use it.
                int amount = (int)pos.amount;
                if (pos.type == PelteTra.OpenPos.OpenType.Long)
                {
                    // Example: a long of 10 lots sends a market sell of 20. If it fills
                    // completely, the first 10 close the long and the next 10 leave a short of 10.
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Sell, PelteTra.MyOrder.OrderType.Market, 0, 0,
                        amount*2, false, 0, PelteTra.MyOrder.OrderValidity.Day);
                }
                else if (pos.type == PelteTra.OpenPos.OpenType.Short)
                {
                    ExecuteOrder(PelteTra.MyOrder.OrderAction.Buy, PelteTra.MyOrder.OrderType.Market, 0, 0,
                        amount*2, false, 0, PelteTra.MyOrder.OrderValidity.Day);
                }
                // As in the close methods, true is returned even when pos.type matches neither
                // branch and no order goes out.
                return true;
            }
            else
            {
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.code + L.T(" не найдена!"), "Reverse", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }

        /// <summary>
        /// Places a good-till-cancel limit exit at the position's average price shifted by the
        /// TakeProfit setting, in the direction of profit.
        /// </summary>
        public bool TakeProfit()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), L.T("Take profit"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (ActiveAccount == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Take profit", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            if (pos.amount == 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.code + L.T(" не найдена!"), "Take profit", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The risk settings are fetched for the position's security. A missing entry, or a
            // TakeProfit that is not positive, stops the action with a message.
            RiskSettings risks = Program.DataManager.RskManager.GetRiskSettings(pos.security, true);
            if (risks == null || risks.TakeProfit <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Настройки тейк-профит для выбранной позиции не найдены!"), "Take profit", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            bool longPosition = pos.type == PelteTra.OpenPos.OpenType.Long;
            // Example: with an average price of 100, TakeProfit 5 and step 0.5, a long gets a sell
            // limit from RoundPrice(105, 0.5). A short gets a buy limit from RoundPrice(95, 0.5).
            double limitPrice = PortfolioCalculator.RoundPrice(pos.averagePrice +
                (longPosition ? risks.TakeProfit : -risks.TakeProfit), sec.step);
            int amount = (int)pos.amount;
            // GoodTillCancel validity keeps this exit in place beyond the day, unlike the close
            // actions, which use Day.
            ExecuteOrder(longPosition ? PelteTra.MyOrder.OrderAction.Sell : PelteTra.MyOrder.OrderAction.Buy,
                PelteTra.MyOrder.OrderType.Limit, limitPrice, 0, amount, false, 0, PelteTra.MyOrder.OrderValidity.GoodTillCancel);

            return true;
        }

        /// <summary>
        /// Places a good-till-cancel stop exit at the average price shifted against the position by
        /// the StopLoss setting.
        /// </summary>
        public bool StopLoss()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Stop loss", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (ActiveAccount == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Stop loss", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            if (pos.amount == 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.code + L.T(" не найдена!"), "Stop loss", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            RiskSettings risks = Program.DataManager.RskManager.GetRiskSettings(pos.security, true);
            if (risks == null || risks.StopLoss <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Настройки стоп-лосс для выбранной позиции не найдены!"), "Stop loss", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            bool longPosition = pos.type == PelteTra.OpenPos.OpenType.Long;
            // The minus sign combined with a negated offset for shorts puts the stop on the losing
            // side. Example: with an average price of 100 and StopLoss 3, a long stops at
            // RoundPrice(97, step) and a short at RoundPrice(103, step).
            double stopPrice = PortfolioCalculator.RoundPrice(pos.averagePrice -
                (longPosition ? risks.StopLoss : -risks.StopLoss), sec.step);
            int amount = (int)pos.amount;
            // For a Stop order the derived price goes in the stop-price argument, and the limit
            // price is 0.
            ExecuteOrder(longPosition ? PelteTra.MyOrder.OrderAction.Sell : PelteTra.MyOrder.OrderAction.Buy,
                PelteTra.MyOrder.OrderType.Stop, 0, stopPrice, amount, false, 0, PelteTra.MyOrder.OrderValidity.GoodTillCancel);

            return true;
        }

        /// <summary>
        /// Sends a take-profit and a stop-loss together through ExecuteOrderTakeStop. Both settings
        /// must be positive, or nothing is sent.
        /// </summary>
        public bool TakeLoss()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Take profit and Stop loss", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (ActiveAccount == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Take profit and Stop loss", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            if (pos.amount == 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.code + L.T(" не найдена!"), "Take profit and Stop loss", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            RiskSettings risks = Program.DataManager.RskManager.GetRiskSettings(pos.security, true);
            // One message covers any missing piece: no settings, a non-positive TakeProfit, or a
            // non-positive StopLoss.
            if (risks == null || risks.TakeProfit <= 0 || risks.StopLoss <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Настройки риск-менеджмента для выбранной позиции не найдены!"), "Take profit and Stop loss", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            bool longPosition = pos.type == PelteTra.OpenPos.OpenType.Long;
            // Both prices use the same formulas as TakeProfit and StopLoss. Example: a long
            // averaged at 100 with TakeProfit 5 and StopLoss 3 gets a limit near 105 and a stop
            // near 97, each rounded with sec.step.
            double limitPrice = PortfolioCalculator.RoundPrice(pos.averagePrice +
                (longPosition ? risks.TakeProfit : -risks.TakeProfit), sec.step);
            double stopPrice = PortfolioCalculator.RoundPrice(pos.averagePrice -
                (longPosition ? risks.StopLoss : -risks.StopLoss), sec.step);
            int amount = (int)pos.amount;
            // The limit price is passed before the stop price, and both orders are
            // good-till-cancel.
            ExecuteOrderTakeStop(longPosition ? PelteTra.MyOrder.OrderAction.Sell : PelteTra.MyOrder.OrderAction.Buy,
                limitPrice, stopPrice, 0, amount, 0, PelteTra.MyOrder.OrderValidity.GoodTillCancel);

            return true;
        }

        /// <summary>
        /// Sends a trailing stop built from the StopLoss and TrailLoss settings. Both must be
        /// positive before ExecuteOrderTrailStop is called.
        /// </summary>
        public bool TrailStop()
        {
            if (!CheckInstrument())
            {
                UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Trail stop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (ActiveAccount == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Trail stop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            PelteTra.Security sec = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            PelteTra.OpenPos pos = ActiveAccount.GetOpenPos(sec.code);
            if (pos.amount == 0)
            {
                // This message names the instrument by sec.tiker, while the other actions name it
                // by sec.code.
                UnmanagedMethods.ShowMessage(L.T("Позиция по инструменту ") + sec.tiker + L.T(" не найдена!"), "Trail stop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            RiskSettings risks = Program.DataManager.RskManager.GetRiskSettings(pos.security, true);
            if (risks == null || risks.TrailLoss <= 0 || risks.StopLoss <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Настройки риск-менеджмента для выбранной позиции не найдены!"), "Trail stop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            bool longPosition = pos.type == PelteTra.OpenPos.OpenType.Long;
            // TrailLoss is rounded to the price step on its own, not added to any price, so
            // trailPrice is a distance. For example, TrailLoss 2.3 with step 0.5 is passed through
            // RoundPrice as a trailing amount.
            double trailPrice = PortfolioCalculator.RoundPrice(risks.TrailLoss, sec.step);
            // The initial stop level uses the same average-price-minus-StopLoss formula as
            // StopLoss().
            double stopPrice = PortfolioCalculator.RoundPrice(pos.averagePrice -
                (longPosition ? risks.StopLoss : -risks.StopLoss), sec.step);
            int amount = (int)pos.amount;
            // The stop level is passed before the trailing distance, followed by the amount and
            // good-till-cancel validity.
            ExecuteOrderTrailStop(longPosition ? PelteTra.MyOrder.OrderAction.Sell : PelteTra.MyOrder.OrderAction.Buy,
                stopPrice, trailPrice, amount, 0, PelteTra.MyOrder.OrderValidity.GoodTillCancel);

            return true;
        }

        /// <summary>
        /// Looks up a Security by symbol, answering from the static symbols cache when it can. On a
        /// miss it asks DataManager.GetSymbol and stores any non-null answer for later calls.
        /// </summary>
        public static PelteTra.Security GetSecurity(string symbol)
        {
            if (symbols.TryGetValue(symbol, out PelteTra.Security security))
                return security;

            security = Program.DataManager.GetSymbol(symbol);
            // A null lookup result is returned without being cached, so a later call for the same
            // symbol asks DataManager again.
            if (security == null)
                return null;

            // Indexer assignment is used, which adds the entry or overwrites an existing one under
            // the same symbol.
            symbols[symbol] = security;
            return security;
        }

        /// <summary>
        /// Lets a comma typed in a numeric box count as a decimal point. Typing "1,5" ends up as
        /// "1.5".
        /// </summary>
        private void nDotOrComma_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ',')
                e.KeyChar = '.';
            // Handled is set to false so the key, changed or not, still reaches the control.
            e.Handled = false;
        }

        /// <summary>
        /// Each text change in the order box resets nAmountTextBox to the same font as nVolumeNum.
        /// </summary>
        private void nOrdTextBox_TextChanged(object sender, EventArgs e)
        {
            nAmountTextBox.Font = nVolumeNum.Font;
        }

        /// <summary>
        /// Keeps TrBox's font matched to nVolumeNum's whenever its text changes.
        /// </summary>
        private void TrBox_TextChanged(object sender, EventArgs e)
        {
            TrBox.Font = nVolumeNum.Font;
        }
    }
}
