/*
 * Routes portfolio data between the connection, a PortfolioCache and per-portfolio listeners.
 * Notify methods write incoming items to the cache before calling listeners, which for trades and
 * close positions removes already-cached items from the list; they then copy the portfolio's
 * listeners under a reader lock into a pooled chunk and call each one outside the lock, ignoring
 * listener exceptions. Order and open-position updates also request quotes for every item's
 * exchange and security. subscribePortfolio registers a listener, replays the cached state to it
 * and sends SUB for a portfolio's first listener, while unsubscribePortfolio sends UNSUB when the
 * last one leaves.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PelraTro.ObjectPool;
using jelly;

namespace PelteTra
{
    internal class PortfolioGroup
    {
        /// <summary>
        /// Delegates over FireOrdersCb and FireOpenPosCb, created once in the constructor and
        /// called by MergePricesCb for each portfolio it fans out to.
        /// </summary>
        private readonly Action<string, IEnumerable<MyOrder>> fireOrdersDelegate;
        private readonly Action<string, IEnumerable<OpenPos>> fireOpenPosDelegate;
        private Connection mConnection;
        /// <summary>
        /// Used by subscribePortfolio and unsubscribePortfolio to look up the instance that sends
        /// SUB and UNSUB requests.
        /// </summary>
        private unsafe JellyQueuedInstance* mJellyInstance;
        private PortfolioCache mPortfolioCache;
        /// <summary>
        /// Listeners per portfolio name, guarded by this class's own mPortfolioMonitor, a different
        /// lock from the one inside PortfolioCache; lists emptied by unsubscribe stay in the map.
        /// </summary>
        private Dictionary<string, List<IPortfolioListener>> mPortfolioSubscribers;
        private ReaderWriterLock mPortfolioMonitor;

        public unsafe PortfolioGroup(Connection connection, JellyQueuedInstance* jellyInstance, Connection.eFlags flags)
        {
            this.mConnection = connection;
            this.mJellyInstance = jellyInstance;
            this.mPortfolioCache = new PortfolioCache((flags & Connection.eFlags.DISABLE_CANCEL_ORDER_CACHING) != 0);
            this.mPortfolioSubscribers = new Dictionary<string, List<IPortfolioListener>>();
            this.mPortfolioMonitor = new ReaderWriterLock();
            this.fireOrdersDelegate = new Action<string, IEnumerable<MyOrder>>(this.FireOrdersCb);
            this.fireOpenPosDelegate = new Action<string, IEnumerable<OpenPos>>(this.FireOpenPosCb);
        }

        /// <summary>
        /// Listeners are selected first, then UpdateClosePos strips already-cached items from
        /// closepos in place, so each listener gets only the new close positions, possibly an empty
        /// list.
        /// </summary>
        public void NotifyMyClosePos(string portfolioName, List<ClosePos> closepos)
        {
            // using accepts the null returned when nobody listens; otherwise it disposes the
            // pooled chunk.
            using (ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper portfolioListeners = this.SelectPortfolioListeners(portfolioName))
            {
                this.mPortfolioCache.UpdateClosePos(portfolioName, closepos);
                if (portfolioListeners == null)
                {
                    GC.KeepAlive(this);
                }
                else
                {
                    using (IEnumerator<IPortfolioListener> enumerator = portfolioListeners.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            // Each listener is called in its own try block, so one that throws
                            // neither stops the others nor reaches the caller.
                            try
                            {
                                enumerator.Current.SetClosePos(closepos);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Orders go to the cache first, then quotes are subscribed for each order's exchange and
        /// security before listeners are called; these steps are not guarded, so an exception from
        /// subscribeQuotes skips the listener notification.
        /// </summary>
        public void NotifyMyOrders(string portfolioName, IList<MyOrder> myorders)
        {
            this.mPortfolioCache.UpdateOrders(portfolioName, myorders);
            using (IEnumerator<MyOrder> enumerator = myorders.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    MyOrder current = enumerator.Current;
                    this.mConnection.subscribeQuotes(current.exchange, current.security);
                }
            }
            this.FireOrdersCb(portfolioName, myorders);
        }

        public void NotifyMyPortfolio(string portfolioName, Portfolio portf)
        {
            using (ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper portfolioListeners = this.SelectPortfolioListeners(portfolioName))
            {
                this.mPortfolioCache.UpdatePortfolio(portfolioName, portf);
                if (portfolioListeners == null)
                {
                    GC.KeepAlive(this);
                }
                else
                {
                    using (IEnumerator<IPortfolioListener> enumerator = portfolioListeners.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            try
                            {
                                enumerator.Current.SetMyPortfolio(portf);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// UpdateTrades removes already-cached trades from mytrade before the loop, so listeners
        /// see only new trades.
        /// </summary>
        public void NotifyMyTrades(string portfolioName, List<MyTrade> mytrade)
        {
            using (ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper portfolioListeners = this.SelectPortfolioListeners(portfolioName))
            {
                this.mPortfolioCache.UpdateTrades(portfolioName, mytrade);
                if (portfolioListeners == null)
                {
                    GC.KeepAlive(this);
                }
                else
                {
                    using (IEnumerator<IPortfolioListener> enumerator = portfolioListeners.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            try
                            {
                                enumerator.Current.SetMyTrades(mytrade);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// UpdateOpenPos may rewrite items of openpos and writes them back, so quote subscriptions
        /// and listeners use the cached values; no position is filtered out.
        /// </summary>
        public void NotifyOpenPos(string portfolioName, IList<OpenPos> openpos)
        {
            this.mPortfolioCache.UpdateOpenPos(portfolioName, openpos);
            using (IEnumerator<OpenPos> enumerator = openpos.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    OpenPos current = enumerator.Current;
                    this.mConnection.subscribeQuotes(current.exchange, current.security);
                }
            }
            this.FireOpenPosCb(portfolioName, openpos);
        }

        /// <summary>
        /// Copies the listeners into a pooled chunk sized to the list while holding the reader lock
        /// and returns it after the lock is released, so callers invoke listeners unlocked and a
        /// callback may subscribe or unsubscribe, which take the writer lock. Returns null for a
        /// null name, an unknown name or an empty list; callers dispose the chunk through using.
        /// </summary>
        public ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper SelectPortfolioListeners(string portfolioName)
        {
            List<IPortfolioListener> portfolioListenerList = null;
            try
            {
                this.mPortfolioMonitor.AcquireReaderLock(-1);
                if (portfolioName != null && this.mPortfolioSubscribers.TryGetValue(portfolioName, out portfolioListenerList) && portfolioListenerList.Count > 0)
                {
                    ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper arrayChunk = ConcurrentArraySegmentManager<IPortfolioListener>.Instance.GetArrayChunk(portfolioListenerList.Count);
                    for (int index = 0; index < portfolioListenerList.Count; ++index)
                        arrayChunk[index] = portfolioListenerList[index];
                    return arrayChunk;
                }
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseReaderLock();
            }
            GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// Adds the listener and replays what the cache holds for the portfolio; the first listener
        /// of a portfolio asks the server for it.
        /// </summary>
        public unsafe void subscribePortfolio(string portfolioName, IPortfolioListener listener)
        {
            // first is true when the list was empty before this add, both for a new name and for a
            // name whose listeners all unsubscribed. Example: A subscribes (SUB sent), B
            // subscribes (nothing sent), A and B unsubscribe (UNSUB on B), C subscribes (SUB sent
            // again).
            bool first;
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                if (!this.mPortfolioSubscribers.TryGetValue(portfolioName, out var listeners))
                    this.mPortfolioSubscribers.Add(portfolioName, listeners = new List<IPortfolioListener>());
                // A listener already present gets neither a replay nor a second SUB; the finally
                // block releases the lock on this return.
                if (listeners.Contains(listener))
                    return;
                first = listeners.Count == 0;
                listeners.Add(listener);
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            // Replay runs after the group lock is released, each getter taking the cache's reader
            // lock on its own, in the order orders, open positions, trades, close positions,
            // portfolio, skipping empty results. These calls have no try/catch, so an exception
            // from the listener reaches the caller and skips the rest, including the SUB request.
            List<MyOrder> orders = this.mPortfolioCache.GetMyOrders(portfolioName);
            if (orders.Count > 0)
                listener.SetMyOrders(orders);
            List<OpenPos> positions = this.mPortfolioCache.GetMyOpenPos(portfolioName);
            if (positions.Count > 0)
                listener.SetOpenPos(positions);
            List<MyTrade> trades = this.mPortfolioCache.GetMyTrades(portfolioName);
            if (trades.Count > 0)
                listener.SetMyTrades(trades);
            List<ClosePos> closed = this.mPortfolioCache.GetMyClosePos(portfolioName);
            if (closed.Count > 0)
                listener.SetClosePos(closed);
            if (this.mPortfolioCache.GetMyPortfolio(portfolioName, out Portfolio portfolio))
                listener.SetMyPortfolio(portfolio);
            // The last argument is true when the connection's current Flags contain
            // DISABLE_MO_ORDER_REQUEST; ?. skips the send when Get yields null.
            if (first)
                JellyQueuedInstance.Get(this.mJellyInstance)?.Send("SUB", "P", portfolioName,
                    (this.mConnection.Flags & Connection.eFlags.DISABLE_MO_ORDER_REQUEST) != 0);
        }

        /// <summary>
        /// Removes the listener; when the portfolio has none left the server stops sending it.
        /// </summary>
        public unsafe void unsubscribePortfolio(string portfolioName, IPortfolioListener listener)
        {
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                // Returns without sending when the name is unknown, the listener was not
                // registered, or other listeners remain; only removing the last one reaches UNSUB,
                // and the empty list stays in the map.
                if (!this.mPortfolioSubscribers.TryGetValue(portfolioName, out var listeners) || !listeners.Remove(listener) || listeners.Count > 0)
                    return;
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            JellyQueuedInstance.Get(this.mJellyInstance)?.Send("UNSUB", "P", portfolioName);
        }

        /// <summary>
        /// Merges a quote into the cached orders (last price, which trailing stops follow) and open
        /// positions (bid, ask, price), and passes on those that changed.
        /// </summary>
        public void MergePricesCb(Quote quote, Connection.eFlags flags)
        {
            // Checks the flags argument, not mConnection.Flags; with
            // DISABLE_MERGE_ORDERS_WITH_PRICES set, nothing is merged or fired.
            if ((flags & Connection.eFlags.DISABLE_MERGE_ORDERS_WITH_PRICES) != 0)
                return;
            // Both results are grouped by portfolio name, so each portfolio's items reach its own
            // listeners in one call.
            this.mPortfolioCache.MergeQuote(quote, out var orders, out var positions);
            foreach (KeyValuePair<string, List<MyOrder>> item in orders)
                this.fireOrdersDelegate(item.Key, item.Value);
            foreach (KeyValuePair<string, List<OpenPos>> item in positions)
                this.fireOpenPosDelegate(item.Key, item.Value);
        }

        /// <summary>
        /// Drops every listener and every cached portfolio while holding the group writer lock, so
        /// ClearCache's lock is taken inside it; nowhere in this class is the group lock requested
        /// while the cache lock is held. No UNSUB is sent for the dropped portfolios.
        /// </summary>
        public void CleanPortfolioSubscribers()
        {
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                this.mPortfolioSubscribers.Clear();
                this.mPortfolioCache.ClearCache();
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// PortfolioRepoGroup overrides this to report MODE_REPO.
        /// </summary>
        public virtual PortfolioGroup.ePortfolioMode portfolioMode()
        {
            return PortfolioGroup.ePortfolioMode.MODE_STANDARD;
        }

        /// <summary>
        /// Fans orders out to one portfolio's current listeners, swallowing each listener's
        /// exceptions; returns at once when nobody listens.
        /// </summary>
        private void FireOrdersCb(string portfolioName, IEnumerable<MyOrder> myorders)
        {
            using (ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper portfolioListeners = this.SelectPortfolioListeners(portfolioName))
            {
                if (portfolioListeners == null)
                    return;
                using (IEnumerator<IPortfolioListener> enumerator = portfolioListeners.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        try
                        {
                            enumerator.Current.SetMyOrders(myorders);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Same fan-out as FireOrdersCb, for open positions.
        /// </summary>
        private void FireOpenPosCb(string portfolioName, IEnumerable<OpenPos> openpos)
        {
            using (ConcurrentArraySegment<IPortfolioListener>.ArrayChunkWrapper portfolioListeners = this.SelectPortfolioListeners(portfolioName))
            {
                if (portfolioListeners == null)
                    return;
                using (IEnumerator<IPortfolioListener> enumerator = portfolioListeners.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        try
                        {
                            enumerator.Current.SetOpenPos(openpos);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                GC.KeepAlive(this);
            }
        }

        public enum ePortfolioMode
        {
            MODE_STANDARD,
            MODE_REPO,
        }
    }
}
