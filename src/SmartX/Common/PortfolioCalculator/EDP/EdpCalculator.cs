/*
 * Master calculator of an EDP group: it owns a list of slave calculators and answers order,
 * position, account and exchange queries by combining their results. AddSlave must be used to
 * register a slave, since it also sets the slave's Master, which
 * EdpSlaveCalculator.GetMasterPortfolio relies on. OnCalculateGains recalculates every slave
 * before summing their positions, PnL and order counts, and takes margin and asset figures from
 * the master's own Portfolioval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelteTra;
using SmartX.Controls.TableControl.TableControl.Common;

namespace SmartX.Common.PortfolioCalculator.EDP
{
    public sealed class EdpCalculator : PortfolioCalculator
    {
        /// <summary>
        /// Filled only through AddSlave; the order and position queries below read only these
        /// slaves.
        /// </summary>
        public readonly List<EdpSlaveCalculator> portfolios;

        public EdpCalculator(UserAccount uac, bool isNts)
            : base(uac, isNts)
        {
            portfolios = new List<EdpSlaveCalculator>();
        }

        public override bool IsEdpMaster
        {
            get { return true; }
        }

        public IList<EdpSlaveCalculator> Portfolios
        {
            get { return portfolios; }
        }

        /// <summary>
        /// Builds a new list on each access from every slave's orders; the master adds none of its
        /// own.
        /// </summary>
        public override IEnumerable<MyOrder> Orders
        {
            get
            {
                var orders = new List<MyOrder>();
                foreach (var portfolio in portfolios)
                {
                    IList<MyOrder> portfolioOrders = portfolio.GetAllOrders();
                    if (portfolioOrders != null && portfolioOrders.Count > 0)
                        orders.AddRange(portfolioOrders);
                }

                return orders;
            }
        }

        public override IEnumerable<OpenPos> Positions
        {
            get
            {
                var positions = new List<OpenPos>();
                foreach (var portfolio in portfolios)
                    positions.AddRange(portfolio.Positions);
                return positions;
            }
        }

        /// <summary>
        /// Unlike Positions, the count also includes the base calculator's own positions.
        /// </summary>
        public override int PositionCount { get { return base.PositionCount + portfolios.Sum(t => t.PositionCount); } }

        public void AddSlave(EdpSlaveCalculator slave)
        {
            portfolios.Add(slave);
            slave.Master = this;
        }

        public override void UpdateCellValue(string column, ref CellItem value)
        {
            base.UpdateCellValue(column, ref value);
        }

        public override object GetExportValue(string column)
        {
            return base.GetExportValue(column);
        }

        protected override void OnCalculateGains()
        {
            // An unnamed portfolio leaves all previous figures untouched.
            if (string.IsNullOrEmpty(Portfolioval.name)) return;
            // Totals are reset before summing, since each recalculation adds every slave again.
            longPos = 0;
            longPosM = 0;
            longPosNm = 0;
            shortPos = 0;
            uPnL = 0;
            Pnl = 0;
            varMargin = Portfolioval.variationMargin;
            orderCount = 0;
            free = 0;
            foreach (EdpSlaveCalculator slave in portfolios)
            {
                // Each slave recomputes its own gains first, so its totals are current when added.
                slave.CalculateGains();
                longPos += slave.LongPos;
                longPosM += slave.LongPosM;
                longPosNm += slave.LongPosNM;
                shortPos += slave.ShortPos;
                uPnL += slave.UnrealizedPnL;
                Pnl += slave.PnL;
                orderCount += slave.OrderCount;
            }

            initialMargin = Portfolioval.positions;
            licvidationValue = Portfolioval.liquidationValue;
            Velobesp = Portfolioval.totalAssets;
            minimalMargin = Portfolioval.minimalMargin;

            dostupny = Velobesp - initialMargin;
            // Only a negative sum of cash and variation margin counts as debt, turned positive:
            // saldoCash -500 with varMargin 100 gives Debt 400, while a positive sum gives 0.
            Debt = -Math.Min(0, Portfolioval.saldoCash + varMargin); // отрицательный saldoCash означает работу с займом
            // A negative pureMoney is replaced by the debt figure.
            equity = (Portfolioval.pureMoney >= 0) ? Portfolioval.pureMoney : Debt;
            acccurr = Portfolioval.accIdCurr;

            // GetUD's ratio is turned into a percent with two decimals.
            udost = Math.Round(GetUD(Velobesp, initialMargin) * 100, 2);
        }

        internal override void RecalculateRealizedPnL()
        {
            if (string.IsNullOrEmpty(Portfolioval.name)) return;
            // The master holds no realized PnL of its own here; it only asks each slave to
            // recalculate.
            foreach (EdpSlaveCalculator slave in portfolios)
                slave.RecalculateRealizedPnL();
        }

        public override bool CheckAccount(string portfolio)
        {
            if (base.CheckAccount(portfolio))
                return true;
            // An account matches if it is the master's own or any slave's.
            return portfolios.Any(t => t.CheckAccount(portfolio));
        }

        public override bool CheckExchange(string exchangeNameParam)
        {
            return base.CheckExchange(exchangeNameParam) || portfolios.Any(t => t.CheckExchange(exchangeNameParam));
        }

        /// <summary>
        /// The master's leverage wins when its own exchange matches, then the first matching
        /// slave's; with no match, the leverage is 2.
        /// </summary>
        public override double GetLeverage(string exchangeParam)
        {
            if (base.CheckExchange(exchangeParam))
                return Portfolioval.leverage;
            foreach (EdpSlaveCalculator slave in portfolios)
            {
                if (slave.CheckExchange(exchangeParam))
                {
                    var portfolio = slave.PortfolioVal;
                    return portfolio.leverage;
                }
            }
            return 2; // default
        }

        /// <summary>
        /// Passes symbol to every slave and concatenates the non-empty results; a null symbol is
        /// passed through as is.
        /// </summary>
        public override IList<MyOrder> GetAllOrders(string symbol = null)
        {
            var orders = new List<MyOrder>();
            foreach (var portfolio in portfolios)
            {
                IList<MyOrder> portfolioOrders = portfolio.GetAllOrders(symbol);
                if (portfolioOrders != null && portfolioOrders.Count > 0)
                    orders.AddRange(portfolioOrders);
            }

            return orders;
        }

        public override IList<MyOrder> GetBuyOrders(string symbol = null)
        {
            var orders = new List<MyOrder>();
            foreach (var portfolio in portfolios)
            {
                IList<MyOrder> portfolioOrders = portfolio.GetBuyOrders(symbol);
                if (portfolioOrders != null && portfolioOrders.Count > 0)
                    orders.AddRange(portfolioOrders);
            }

            return orders;
        }

        public override IList<MyOrder> GetSellOrders(string symbol = null)
        {
            var orders = new List<MyOrder>();
            foreach (var portfolio in portfolios)
            {
                IList<MyOrder> portfolioOrders = portfolio.GetSellOrders(symbol);
                if (portfolioOrders != null && portfolioOrders.Count > 0)
                    orders.AddRange(portfolioOrders);
            }

            return orders;
        }

        public override IList<MyOrder> SelectOrders(Func<MyOrder, bool> selector)
        {
            var orders = new List<MyOrder>();
            foreach (var portfolio in portfolios)
            {
                IList<MyOrder> portfolioOrders = portfolio.SelectOrders(selector);
                if (portfolioOrders != null && portfolioOrders.Count > 0)
                    orders.AddRange(portfolioOrders);
            }

            return orders;
        }

        public override MyOrder GetLastOrder()
        {
            var maxOrder = default(MyOrder);
            foreach (var portfolio in portfolios)
            {
                // IsOrderNewer decides the ordering; default(MyOrder) comes back when no slave has
                // an order.
                foreach (MyOrder order in portfolio.Orders)
                    if (IsOrderNewer(order, maxOrder))
                        maxOrder = order;
            }
            return maxOrder;
        }

        public override MyOrder GetLastOrderByTicker(string ticker)
        {
            var maxOrder = default(MyOrder);
            foreach (var portfolio in portfolios)
            {
                // Same search, limited to orders whose security equals ticker.
                foreach (MyOrder order in portfolio.Orders)
                    if (ticker == order.security && IsOrderNewer(order, maxOrder))
                        maxOrder = order;
            }
            return maxOrder;
        }

        public override OpenPos GetOpenPos(string symbol)
        {
            foreach (var portfolio in portfolios)
            {
                OpenPos pos = portfolio.GetOpenPos(symbol);
                // The first slave holding a nonzero amount wins; positions in later slaves for the
                // same symbol are not combined.
                if (pos.amount != 0)
                    return pos;
            }
            return default(OpenPos);
        }

        public override int GetPosition(string symbol)
        {
            // Here, unlike GetOpenPos, the slaves' positions are summed.
            return portfolios.Sum(t => t.GetPosition(symbol));
        }

        protected override double GetLoss()
        {
            // Only a negative total PnL counts as a loss; a profit gives 0.
            if (Pnl < 0)
                return Pnl;
            return 0;
        }
    }
}
