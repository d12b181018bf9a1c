/*
 * Keeps, per portfolio name, the last known trades, open and closed positions, orders and dated
 * portfolio snapshots, and hands out copies of them. Update methods take mPortfolioMonitor's
 * writer lock, create the portfolio's CacheEntry on first use and merge in the incoming items.
 * Trade and close-position updates also strip already-cached items from the caller's list, so
 * whoever notifies listeners afterwards forwards only new ones. Getters take the reader lock and
 * copy values into fresh lists that stay usable after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace PelteTra
{
    internal partial class PortfolioCache
    {
        /// <summary>
        /// Maps each portfolio name to its entry; guarded by mPortfolioMonitor.
        /// </summary>
        private Dictionary<string, PortfolioCache.CacheEntry> mInternalCache;
        /// <summary>
        /// Quotes live in their own dictionary behind mQuoteMonitor, a lock object separate from
        /// mPortfolioMonitor, so quote data and portfolio data are locked independently.
        /// </summary>
        private Dictionary<string, Quote> mQuoteCache;
        private ReaderWriterLock mPortfolioMonitor;
        private ReaderWriterLock mQuoteMonitor;
        private bool mNoCancelOrdersCaching;

        /// <summary>
        /// Only the DISABLE_CANCEL_ORDER_CACHING choice arrives here, as a bool marshalled as a
        /// single byte when this constructor is reached across interop.
        /// </summary>
        public PortfolioCache([MarshalAs(UnmanagedType.U1)] bool noCancelOrdersCaching)
        {
            this.mNoCancelOrdersCaching = noCancelOrdersCaching;
            this.mInternalCache = new Dictionary<string, PortfolioCache.CacheEntry>();
            this.mQuoteCache = new Dictionary<string, Quote>();
            this.mPortfolioMonitor = new ReaderWriterLock();
            this.mQuoteMonitor = new ReaderWriterLock();
        }

        /// <summary>
        /// Stores trades whose key is not cached yet and removes from mytrades, in place, every
        /// trade whose key is already cached, including a repeat of a key seen earlier in the same
        /// list; the first trade stored under a key is never replaced. Example with an empty cache
        /// and [A, B, A2] where A2 has A's key: A and B are stored, A2 is removed, and the caller
        /// is left holding [A, B].
        /// </summary>
        public void UpdateTrades(string portfolio, List<MyTrade> mytrades)
        {
            try
            {
                // Waits without timeout (-1) for exclusive access, so no reader enumerates
                // TradesCache while it grows.
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                PortfolioCache.CacheEntry entry;
                if (!this.mInternalCache.TryGetValue(portfolio, out entry))
                {
                    entry = new PortfolioCache.CacheEntry();
                    this.mInternalCache.Add(portfolio, entry);
                }

                // index only advances when an item is kept, because RemoveAt shifts the next item
                // into the current slot; a plain for loop would skip that item.
                int index = 0;
                while (index < mytrades.Count)
                {
                    string key = MyTrade.GetKey(mytrades[index]);
                    if (entry.TradesCache.ContainsKey(key))
                    {
                        mytrades.RemoveAt(index);
                    }
                    else
                    {
                        entry.TradesCache[key] = mytrades[index];
                        ++index;
                    }
                }
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            // Keeps this instance reachable until the method has finished.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Stores each position under its security and then under its settle date, or under "netto"
        /// for a netto position, replacing any earlier position with the same two keys; unlike
        /// trades, nothing is removed from myopenpos. Example: two netto positions for one security
        /// in one batch leave only the second in the cache.
        /// </summary>
        public void UpdateOpenPos(string portfolio, IList<OpenPos> myopenpos)
        {
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                PortfolioCache.CacheEntry entry;
                if (!this.mInternalCache.TryGetValue(portfolio, out entry))
                {
                    entry = new PortfolioCache.CacheEntry();
                    this.mInternalCache.Add(portfolio, entry);
                }

                for (int i = 0; i < myopenpos.Count; ++i)
                {
                    OpenPos position = myopenpos[i];
                    // UpdateOpenPosItem works on a local copy passed by ref; its result is what
                    // gets cached and, through the write-back below, what the caller's list holds.
                    this.UpdateOpenPosItem(ref position);
                    Dictionary<string, OpenPos> bySettle;
                    if (!entry.OpenPosCache.TryGetValue(position.security, out bySettle))
                    {
                        bySettle = new Dictionary<string, OpenPos>();
                        entry.OpenPosCache.Add(position.security, bySettle);
                    }
                    // Dated positions are keyed by the settle date's default string form, so two
                    // positions for one security with the same settle date collapse into one
                    // entry.
                    string key = !position.isNettoPos ? position.settledate.ToString() : "netto";
                    bySettle[key] = position;
                    // Keeps myopenpos equal to the cached values, because the caller forwards this
                    // same list to listeners.
                    myopenpos[i] = position;
                }
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same in-place filtering as UpdateTrades, keyed by ClosePos.GetKey: already-cached close
        /// positions are removed from myclosepos and new ones are stored.
        /// </summary>
        public void UpdateClosePos(string portfolio, List<ClosePos> myclosepos)
        {
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                // A null name returns before any dictionary lookup, which would throw on a null
                // key; the finally block still releases the writer lock.
                if (portfolio == null)
                    return;
                PortfolioCache.CacheEntry entry;
                if (!this.mInternalCache.TryGetValue(portfolio, out entry))
                {
                    entry = new PortfolioCache.CacheEntry();
                    this.mInternalCache.Add(portfolio, entry);
                }

                int index = 0;
                while (index < myclosepos.Count)
                {
                    string key = ClosePos.GetKey(myclosepos[index]);
                    if (entry.ClosePosCache.ContainsKey(key))
                    {
                        myclosepos.RemoveAt(index);
                    }
                    else
                    {
                        entry.ClosePosCache[key] = myclosepos[index];
                        ++index;
                    }
                }
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Keeps one Portfolio per settle date for the name: a later snapshot with the same
        /// settledate overwrites the earlier one, while different dates accumulate.
        /// </summary>
        public void UpdatePortfolio(string portfolio, Portfolio portf)
        {
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                PortfolioCache.CacheEntry entry;
                if (this.mInternalCache.TryGetValue(portfolio, out entry))
                {
                    entry.MyPortfolios[portf.settledate] = portf;
                }
                else
                {
                    entry = new PortfolioCache.CacheEntry();
                    entry.MyPortfolios[portf.settledate] = portf;
                    this.mInternalCache.Add(portfolio, entry);
                }
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns a fresh list, empty and never null when the portfolio is unknown, so callers can
        /// enumerate it after the reader lock is gone while writers keep changing OrderCache.
        /// </summary>
        public List<MyOrder> GetMyOrders(string portfolio)
        {
            List<MyOrder> myOrderList = new List<MyOrder>();
            try
            {
                this.mPortfolioMonitor.AcquireReaderLock(-1);
                PortfolioCache.CacheEntry entry;
                if (this.mInternalCache.TryGetValue(portfolio, out entry))
                    myOrderList.AddRange(entry.OrderCache.Values);
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseReaderLock();
            }
            GC.KeepAlive(this);
            return myOrderList;
        }

        public List<MyTrade> GetMyTrades(string portfolio)
        {
            List<MyTrade> myTradeList = new List<MyTrade>();
            try
            {
                this.mPortfolioMonitor.AcquireReaderLock(-1);
                PortfolioCache.CacheEntry entry;
                if (this.mInternalCache.TryGetValue(portfolio, out entry))
                    myTradeList.AddRange(entry.TradesCache.Values);
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseReaderLock();
            }
            GC.KeepAlive(this);
            return myTradeList;
        }

        /// <summary>
        /// Flattens the two-level map: a security held both under a settle date and under "netto"
        /// contributes two positions, so the result count is the sum of all inner dictionary
        /// counts.
        /// </summary>
        public List<OpenPos> GetMyOpenPos(string portfolio)
        {
            List<OpenPos> openPosList = new List<OpenPos>();
            try
            {
                this.mPortfolioMonitor.AcquireReaderLock(-1);
                PortfolioCache.CacheEntry entry;
                if (this.mInternalCache.TryGetValue(portfolio, out entry))
                {
                    foreach (Dictionary<string, OpenPos> bySettle in entry.OpenPosCache.Values)
                        openPosList.AddRange(bySettle.Values);
                }
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseReaderLock();
            }
            GC.KeepAlive(this);
            return openPosList;
        }

        public List<ClosePos> GetMyClosePos(string portfolio)
        {
            List<ClosePos> closePosList = new List<ClosePos>();
            try
            {
                this.mPortfolioMonitor.AcquireReaderLock(-1);
                PortfolioCache.CacheEntry entry;
                if (this.mInternalCache.TryGetValue(portfolio, out entry))
                    closePosList.AddRange(entry.ClosePosCache.Values);
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseReaderLock();
            }
            GC.KeepAlive(this);
            return closePosList;
        }

        /// <summary>
        /// Takes mPortfolioMonitor's writer lock; PortfolioGroup.CleanPortfolioSubscribers calls it
        /// while holding that group's own writer lock, which is a different lock object.
        /// </summary>
        public void ClearCache()
        {
            try
            {
                this.mPortfolioMonitor.AcquireWriterLock(-1);
                // Removes every portfolio entry and everything stored in it; the quote dictionary
                // is left as it is.
                this.mInternalCache.Clear();
            }
            finally
            {
                this.mPortfolioMonitor.ReleaseWriterLock();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Per-portfolio bundle of dictionaries with no locking of its own; the methods above touch
        /// it only while holding mPortfolioMonitor. The setters replace a whole dictionary, so code
        /// that kept a reference obtained earlier keeps the old one.
        /// </summary>
        internal class CacheEntry
        {
            /// <summary>
            /// Both order maps are keyed by a long value; GetMyOrders reads only OrderCache.
            /// </summary>
            private Dictionary<long, MyOrder> mActiveOrderCache;
            private Dictionary<long, MyOrder> mOrderCache;
            /// <summary>
            /// Security, then settle-date string or "netto", as filled by UpdateOpenPos.
            /// </summary>
            private Dictionary<string, Dictionary<string, OpenPos>> mOpenPosCache;
            private Dictionary<string, ClosePos> mClosePosCache;
            private Dictionary<string, MyTrade> mTradesCache;
            private Dictionary<DateTime, Portfolio> mMyPortfolios;

            /// <summary>
            /// Every dictionary starts empty, so an entry created to store one kind of data still
            /// answers the other getters with empty results.
            /// </summary>
            public CacheEntry()
            {
                this.mActiveOrderCache = new Dictionary<long, MyOrder>();
                this.mOrderCache = new Dictionary<long, MyOrder>();
                this.mOpenPosCache = new Dictionary<string, Dictionary<string, OpenPos>>();
                this.mClosePosCache = new Dictionary<string, ClosePos>();
                this.mTradesCache = new Dictionary<string, MyTrade>();
                this.mMyPortfolios = new Dictionary<DateTime, Portfolio>();
            }

            public Dictionary<long, MyOrder> ActiveOrderCache
            {
                get
                {
                    return this.mActiveOrderCache;
                }
                set
                {
                    this.mActiveOrderCache = value;
                }
            }

            public Dictionary<long, MyOrder> OrderCache
            {
                get
                {
                    return this.mOrderCache;
                }
                set
                {
                    this.mOrderCache = value;
                }
            }

            public Dictionary<string, Dictionary<string, OpenPos>> OpenPosCache
            {
                get
                {
                    return this.mOpenPosCache;
                }
                set
                {
                    this.mOpenPosCache = value;
                }
            }

            public Dictionary<string, ClosePos> ClosePosCache
            {
                get
                {
                    return this.mClosePosCache;
                }
                set
                {
                    this.mClosePosCache = value;
                }
            }

            public Dictionary<string, MyTrade> TradesCache
            {
                get
                {
                    return this.mTradesCache;
                }
                set
                {
                    this.mTradesCache = value;
                }
            }

            public Dictionary<DateTime, Portfolio> MyPortfolios
            {
                get
                {
                    return this.mMyPortfolios;
                }
                set
                {
                    this.mMyPortfolios = value;
                }
            }
        }
    }
}
