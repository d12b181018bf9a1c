/*
 * Keeps a list of trailing stop orders and moves each one's stop price on the broker as the last
 * price runs away from it. RegisterTrailStop adds an entry holding the starting stop price, the
 * trail distance and the current last price as the extremum. SetMyOrders, fed with the portfolio's
 * order list, first links each entry to the broker order with the same portfolio, symbol, action,
 * amount and stop price. Later calls refresh the link, drop inactive orders and run the buy or
 * sell check. All list access outside the early count check goes through locker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelteTra;
using SmartX.Common.PortfolioCalculator;
using SmartX.Common.RiskManager;
using SmartX.Properties;

namespace SmartX.Common.DataManager
{
    internal sealed class TrailOrderHandler : IPortfolioListener
    {
        /// <summary>
        /// Last prices above this bound are ignored by both trail checks.
        /// </summary>
        private const double PriceMaxValue = 100000000.0;
        private readonly IMatrixConnectorExt connector;
        private readonly object locker = new object();
        /// <summary>
        /// Shared by the listener callbacks and the user commands, so every read or change of it is
        /// done under locker.
        /// </summary>
        private readonly List<TrailOrder> orders = new List<TrailOrder>();

        #region ClassConstructor

        /// <summary>
        /// Subscribing here means portfolios are requested again each time the connection comes up.
        /// </summary>
        internal TrailOrderHandler(IMatrixConnectorExt manager)
        {
            connector = manager;
            connector.ConnectionState += OnConnectionState;
        }

        #endregion

        public void SetClosePos(IEnumerable<ClosePos> closepos)
        {
        }

        public void SetMyPortfolio(Portfolio portf)
        {
        }

        public void SetMyTrades(IEnumerable<MyTrade> mytrade)
        {
        }

        public void SetOpenPos(IEnumerable<OpenPos> openpos)
        {
        }

        /// <summary>
        /// Entries with a positive Order.id are refreshed from the matching broker order. Entries
        /// without one are matched by their fields and get their Order set, so trailing only starts
        /// on a later update.
        /// </summary>
        public void SetMyOrders(IEnumerable<MyOrder> myorders)
        {
            if (orders.Count < 1) return;
            lock (locker)
            {
                for (int c = 0; c < orders.Count; c++)
                {
                    var order = orders[c];
                    // Any order found with id 0 counts as not found, and the entry is left
                    // unchanged.
                    if (order.Order.id > 0)
                    {
                        MyOrder newOrder = myorders.FirstOrDefault(o => o.id == order.Order.id);
                        if (newOrder.id == 0) continue;
                        order.Order = newOrder;
                        if (MyOrder.IsNotActive(newOrder))
                        {
                            // The post-decrement keeps c on the element that slid into this slot,
                            // so no entry is skipped.
                            orders.RemoveAt(c--);
                            continue;
                        }
                        // Operation 13 means a stop move was sent and not yet seen. The move is
                        // treated as done once the broker's stop price equals ours; the decimal
                        // casts make the comparison ignore tiny binary differences between the two
                        // doubles.
                        if (order.Operation == 13) //wait stop
                        {
                            if ((decimal)order.StopPrice == (decimal)newOrder.priceStop) order.Operation = 0;
                            continue;
                        }
                        switch (order.Action)
                        {
                            case MyOrder.OrderAction.Buy:
                                CheckBuyTrail(order);
                                break;
                            case MyOrder.OrderAction.Sell:
                                CheckSellTrail(order);
                                break;
                        }
                    }
                    else
                    {
                        // The stop price is part of the match, so an entry whose stop was already
                        // moved no longer matches the broker order's original stop.
                        MyOrder newOrder = myorders.FirstOrDefault(o =>
                            o.portfolio == order.Portfolio &&
                            o.security == order.Symbol &&
                            o.action == order.Action &&
                            o.amount == order.Amount &&
                            (decimal)o.priceStop == (decimal)order.StopPrice);

                        if (newOrder.id != 0) order.Order = newOrder;
                    }
                }
            }
        }

        private void OnConnectionState(bool isConnected)
        {
            if (isConnected) Subscribe();
        }

        /// <summary>
        /// Portfolios are requested only while the DataManager holds fewer than MaxLoadPortfolios,
        /// passing this handler as the listener for each one.
        /// </summary>
        private void Subscribe()
        {
            if (Program.DataManager.GetPortfolios().Count < Settings.Default.MaxLoadPortfolios)
            {
                var portfolios = connector.GetPortfolios();
                foreach (PortfolioCalculator.PortfolioCalculator p in portfolios)
                {
                    connector.RequestPortfolio(p.PfName, this);
                }
            }
        }

        #region Trail Order Logic

        private class TrailOrder
        {
            public MyOrder.OrderAction Action;
            public int Amount;
            /// <summary>
            /// The best last price reached since the last move, seeded from the quote at
            /// registration. Each move shifts it by the same step as the stop.
            /// </summary>
            public double Extremum;
            public double MinStep;
            /// <summary>
            /// 0 lets the trail run; 13 waits for a sent move to show up; 100, set by
            /// RestrictOrder, is never cleared here, so that entry stops trailing for good.
            /// </summary>
            public int Operation;
            public MyOrder Order;
            public string Portfolio;
            public double StopPrice;
            public string Symbol;
            public double TrailLoss;
        }

        /// <summary>
        /// Moves a buy stop down when the price falls at least one TrailLoss below the extremum.
        /// The stop and the extremum move by whole multiples of TrailLoss, passed through
        /// RoundPrice with MinStep.
        /// </summary>
        private void CheckBuyTrail(TrailOrder trailOrder)
        {
            MyOrder order = trailOrder.Order;
            if (double.IsNaN(order.lastPrice)) return;
            if (order.lastPrice < trailOrder.MinStep) return; //returned bad quote
            if (order.lastPrice > PriceMaxValue) return; //start quote
            if (order.lastPrice == 0) return;
            if (trailOrder.Extremum == 0) return;
            if (!connector.Connected) return;
            if (trailOrder.Operation > 0) return;
            if (order.lastPrice < trailOrder.Extremum)
            {
                // Example: Extremum 100, last 97.5, TrailLoss 1 gives n = 2. If RoundPrice leaves
                // 2 as is, a stop at 105 moves to 103 and the extremum to 98.
                int n = (int) Math.Floor((trailOrder.Extremum - order.lastPrice)/trailOrder.TrailLoss);
                if (n < 1) return;
                double step = PortfolioCalculator.PortfolioCalculator.RoundPrice(trailOrder.TrailLoss*n, trailOrder.MinStep);
                //from extremum
                trailOrder.StopPrice -= step;
                trailOrder.Operation = 13; //wait stop order moved
                trailOrder.Extremum -= step;
                connector.MoveOrder(order.portfolio, order.id, trailOrder.StopPrice, 0);
            }
        }

        /// <summary>
        /// Mirror of CheckBuyTrail: a sell stop moves up as the price rises past the extremum.
        /// </summary>
        private void CheckSellTrail(TrailOrder trailOrder)
        {
            MyOrder order = trailOrder.Order;
            if (double.IsNaN(order.lastPrice)) return;
            if (order.lastPrice < trailOrder.MinStep) return; //returned bad quote
            if (order.lastPrice > PriceMaxValue) return; //start quote
            if (order.lastPrice <= 0) return;
            if (trailOrder.Extremum <= 0) return;
            if (!connector.Connected) return;
            if (trailOrder.Operation > 0) return;
            if (order.lastPrice > trailOrder.Extremum)
            {
                // Example: Extremum 50, last 51.7, TrailLoss 0.5 gives floor(3.4) = 3. If
                // RoundPrice keeps 1.5, a stop at 48 moves to 49.5.
                int n = (int)Math.Floor((order.lastPrice - trailOrder.Extremum) / trailOrder.TrailLoss);
                if (n < 1) return;
                //from extremum
                double step = PortfolioCalculator.PortfolioCalculator.RoundPrice(trailOrder.TrailLoss * n, trailOrder.MinStep);
                trailOrder.StopPrice += step;
                trailOrder.Operation = 13;
                trailOrder.Extremum += step;
                connector.MoveOrder(order.portfolio, order.id, trailOrder.StopPrice, 0);
            }
        }

        #region User Command

        /// <summary>
        /// Returns false with a localized message for empty portfolio or symbol, for zero amount,
        /// stop or trail, for an unknown symbol, or when the last quote is 0. Otherwise the entry
        /// is stored with no broker order attached. exchangeName is not used.
        /// </summary>
        public bool RegisterTrailStop(string portfolio, string exchangeName, string symbol, 
            MyOrder.OrderAction action, int amount, double stopprice, double trailloss, out string message)
        {
            message = "ok";
            if (string.IsNullOrEmpty(portfolio) || string.IsNullOrEmpty(symbol) || amount == 0 || stopprice == 0 || trailloss == 0)
            {
                message = L.T("Неверный ввод параметра");
                return false;
            }
            Security security = connector.GetSymbol(symbol);
            if (security == null)
            {
                message = L.T("Не найден инструмент '") + symbol + "'!";
                return false;
            }
            Quote quote = connector.GetLastQuote(symbol);
            // The last price becomes the starting extremum, and the checks skip an extremum of 0,
            // so a quote is required.
            if (quote.last == 0)
            {
                message = L.T("Не найдены котировки по инструменту '")+ security.tiker + L.T("'!\r\nПроверьте наличие этого инструмента в таблице котировок!");
                return false;
            }
            lock (locker)
            {
                var order = new TrailOrder
                                {
                                    Portfolio = portfolio,
                                    Symbol = symbol,
                                    Action = action,
                                    Amount = amount,
                                    StopPrice = stopprice,
                                    TrailLoss = trailloss,
                                    Extremum = quote.last,
                                    MinStep = security.step
                                };
                orders.Add(order);
            }
            return true;
        }

        /// <summary>
        /// Blocks further stop moves for the entry linked to broker order id by setting Operation
        /// to 100. An id with no entry is ignored.
        /// </summary>
        public void RestrictOrder(long id)
        {
            lock (locker)
            {
                TrailOrder order = orders.FirstOrDefault(t => t.Order.id == id);
                if (order != null)
                {
                    order.Operation = 100;
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Detaches from ConnectionState when the handler is finalized.
        /// </summary>
        ~TrailOrderHandler()
        {
            connector.ConnectionState -= OnConnectionState;
        }
    }
}
