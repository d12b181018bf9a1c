/*
 * Caches orders, positions and portfolio money per portfolio, plus the last quote per security
 * name, behind two reader-writer locks. The portfolio lock guards the per-portfolio entries, and
 * the quote lock guards the quote cache. UpdateOrders and UpdateOpenPosItem merge the cached quote
 * into incoming items. MergeQuote works in the other direction: it stores a new quote and pushes
 * it into cached orders and positions, returning only what changed. When UpdateOrders reads a
 * quote, it holds the portfolio lock and takes the quote lock inside it. MergeQuote releases the
 * quote lock before it takes the portfolio lock, so it never holds both.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelteTra
{
    internal partial class PortfolioCache
    {
        /// <summary>
        /// Stores orders by id, active ones also in ActiveOrderCache, with the last price of their
        /// security merged in (written back into the caller's list). With no-cancel-orders caching
        /// on, cancelled orders are dropped from the cache.
        /// </summary>
        public void UpdateOrders(string portfolio, IList<MyOrder> myorders)
        {
            // The -1 timeout waits without limit for the writer lock.
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                PortfolioCache.CacheEntry entry;
                // A portfolio's entry is created on its first update.
                if (!this.mInternalCache.TryGetValue(portfolio, out entry))
                {
                    entry = new PortfolioCache.CacheEntry();
                    this.mInternalCache.Add(portfolio, entry);
                }
                for (int i = 0; i < myorders.Count; ++i)
                {
                    MyOrder order = myorders[i];
                    // The quote is found by security name alone, and the updated order is written
                    // back into the caller's list.
                    if (this.TryGetQuote(order.security, out Quote quote))
                    {
                        order.lastPrice = quote.last;
                        myorders[i] = order;
                    }
                    // An order that is no longer active leaves ActiveOrderCache, so MergeQuote
                    // stops updating its last price.
                    if (MyOrder.IsActive(order))
                        entry.ActiveOrderCache[order.id] = order;
                    else
                        entry.ActiveOrderCache.Remove(order.id);
                    bool cancelled = order.state == MyOrder.OrderState.ST_ORDER_STATE_CANCEL || order.state == MyOrder.OrderState.ST_ORDER_STATE_SYSTEM_CANCEL
                        || order.state == MyOrder.OrderState.ST_ORDER_STATE_CONTRAGENT_CANCEL;
                    // The three cancel states are tested separately from IsActive; only with
                    // mNoCancelOrdersCaching set are cancelled orders dropped from OrderCache.
                    if (this.mNoCancelOrdersCaching && cancelled)
                        entry.OrderCache.Remove(order.id);
                    else
                        entry.OrderCache[order.id] = order;
                }
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Fills bid, ask and price of a position from the last quote of its security, if any.
        /// </summary>
        public void UpdateOpenPosItem(ref OpenPos openpos)
        {
            // If no quote is cached for the security, the position is left unchanged.
            if (!this.TryGetQuote(openpos.security, out Quote quote))
                return;
            openpos.Bid = quote.bid;
            openpos.Ask = quote.ask;
            // A last price of zero or below leaves price as it was, while bid and ask are always
            // copied.
            if (quote.last > 0.0)
                openpos.price = quote.last;
        }

        private bool TryGetQuote(string security, out Quote quote)
        {
            quote = default(Quote);
            // A null security returns false before locking, as Dictionary lookups do not accept
            // null keys.
            if (security == null)
                return false;
            try
            {
                this.mQuoteMonitor.AcquireReaderLock(-1);
                return this.mQuoteCache.TryGetValue(security, out quote);
            }
            finally
            {
                this.mQuoteMonitor.ReleaseReaderLock();
            }
        }

        /// <summary>The newest money state of the portfolio.</summary>
        public bool GetMyPortfolio(string portfolio, out Portfolio portf)
        {
            // On false, portf is the default value.
            portf = default(Portfolio);
            try
            {
                this.mPortfolioMonitor.AcquireReaderLock(-1);
                if (!this.mInternalCache.TryGetValue(portfolio, out CacheEntry entry) || entry.MyPortfolios.Count == 0)
                    return false;
                // The entry with the largest key in MyPortfolios is returned.
                portf = entry.MyPortfolios[entry.MyPortfolios.Keys.Max()];
                return true;
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Keeps the quote and merges it into the active orders and the open positions of its
        /// security; returns, per portfolio, the items that changed.
        /// </summary>
        public void MergeQuote(Quote quote, out Dictionary<string, List<MyOrder>> orders, out Dictionary<string, List<OpenPos>> positions)
        {
            // Both result maps are always created, and are empty when nothing changed.
            orders = new Dictionary<string, List<MyOrder>>();
            positions = new Dictionary<string, List<OpenPos>>();
            try
            {
                this.mQuoteMonitor.AcquireWriterLock(-1);
                // The quote lock is released before the portfolio lock is taken, so the two are
                // never held together here.
                this.mQuoteCache[quote.security_name] = quote;
            }
            finally
            {
                this.mQuoteMonitor.ReleaseWriterLock();
            }
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                foreach (KeyValuePair<string, CacheEntry> item in this.mInternalCache)
                {
                    CacheEntry entry = item.Value;
                    // Matching is by security name only. Orders whose lastPrice already equals the
                    // quote's last are skipped. The matches are copied with ToList because the
                    // loop writes back into ActiveOrderCache.
                    foreach (MyOrder active in entry.ActiveOrderCache.Values.Where(o => o.security == quote.security_name && o.lastPrice != quote.last).ToList())
                    {
                        MyOrder order = active;
                        order.lastPrice = quote.last;
                        entry.ActiveOrderCache[order.id] = order;
                        entry.OrderCache[order.id] = order;
                        if (!orders.TryGetValue(item.Key, out var list))
                            orders.Add(item.Key, list = new List<MyOrder>());
                        list.Add(order);
                    }
                    // Positions are cached by security name and then by a further key, and each
                    // one is copied back after it is changed.
                    if (quote.security_name == null || !entry.OpenPosCache.TryGetValue(quote.security_name, out var bySettle))
                        continue;
                    foreach (string key in bySettle.Keys.ToList())
                    {
                        OpenPos pos = bySettle[key];
                        // For example, with last 0, bid 99 and ask 101, the position keeps its
                        // price and only bid and ask change. If all three already match, the
                        // position is not reported.
                        double price = quote.last > 0.0 ? quote.last : pos.price;
                        if (pos.Bid == quote.bid && pos.Ask == quote.ask && pos.price == price)
                            continue;
                        pos.Bid = quote.bid;
                        pos.Ask = quote.ask;
                        pos.price = price;
                        bySettle[key] = pos;
                        if (!positions.TryGetValue(item.Key, out var list))
                            positions.Add(item.Key, list = new List<OpenPos>());
                        list.Add(pos);
                    }
                }
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
        }
    }
}
