/*
 * Wraps a native jelly queued instance and its native listeners, held as raw pointers, and fans
 * their callbacks out to managed events for connection state, trades, alerts, prices, order-book
 * snapshots, log lines and message channels. Incoming data reaches subscribers through the Fire*,
 * raise_* and Notify* methods. Errors are first written into mStatus and then end in
 * AbortConnection. Reference data, accounts, exchanges and subscriptions are cached in fields and
 * handed out by getters that substitute empty lists while a cache is null. Request objects and
 * callbacks cross into native code as GCHandle pointers, and each pointer has to be converted back
 * exactly once by the matching FromPointer helper.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using jelly;
using PelraTro.Model;
using static System.String;
using System.Timers;
using PelraTro.ObjectPool;
using Timer = System.Timers.Timer;

namespace PelteTra
{
    public partial class Connection : IDisposable
    {
        /// <summary>
        /// The upper-case, mixed-case and CONNECTION_STATE_ names are aliases with shared values
        /// (CONNECTED 0, DISCONNECTED 1, CONNECTION_INITIATED 2). Connected == CONNECTED is
        /// therefore true, and a switch may carry only one label per value.
        /// </summary>
        public enum ConnectionState
        {
            CONNECTED = 0,
            DISCONNECTED,
            CONNECTION_INITIATED,
            Connected = CONNECTED,
            Disconnected = DISCONNECTED,
            Connecting = CONNECTION_INITIATED,
            CONNECTION_STATE_CONNECTED = CONNECTED,
            CONNECTION_STATE_CONNECTING = CONNECTION_INITIATED
        }

        /// <summary>
        /// ALERT_INVALID takes 0, so a default or uninitialized value of this type reads as
        /// invalid; the other fields follow at 1 to 4.
        /// </summary>
        public enum eAlertField
        {
            ALERT_INVALID = 0,
            ALERT_LAST,
            ALERT_BID,
            ALERT_ASK,
            ALERT_VOLUME
        };

        /// <summary>
        /// Each member is given its number explicitly, so the values 0 to 3 stay fixed regardless
        /// of member order.
        /// </summary>
        public enum eOperationType
        {
            PLACE = 0,
            CANCEL = 1,
            MOVE = 2,
            PLACE_TAKE = 3
        }

        /// <summary>
        /// Levels run from 1 for LOG_FATAL to 7 for LOG_BINARY_TRACE, and LOGTRADES shares 5 with
        /// LOG_TRACE. The level reaches the constructor through init.
        /// </summary>
        public enum eLogLevel
        {
            LOG_FATAL = 1,
            LOG_ERROR = 2,
            LOG_WARN = 3,
            LOG_INFO = 4,
            LOG_TRACE = 5,
            LOG_DEBUG = 6,
            LOG_BINARY_TRACE = 7,
            LOGTRADES = LOG_TRACE
        }

        /// <summary>
        /// Each option owns one bit, so options combine with |: AUTOLOGIN | RECONNECT is 32 + 128 =
        /// 160, and FLAGS_CLEAR (0) means none are set. The CONNECTION_FL_ names reuse existing
        /// bits rather than adding new ones. The combined value is kept in mFlags and passed to
        /// both portfolio groups on every price merge.
        /// </summary>
        [Flags]
        public enum eFlags
        {
            FLAGS_CLEAR = (0),
            DISABLE_MERGE_ORDERS_WITH_PRICES = (1 << 0),
            DISABLE_CANCEL_ORDER_CACHING = (1 << 1),
            DISABLE_MO_ORDER_REQUEST = (1 << 2),
            DISABLE_UPDATE_TIMER = (1 << 3),
            USE_LOCAL_SYMBOL_CACHE = (1 << 4),
            AUTOLOGIN = (1 << 5),
            IQUOTES = (1 << 6),
            RECONNECT = (1 << 7),
            CONNECTION_FL_DO_NOT_MERGE_ORDERS_WITH_QUOTES = DISABLE_MERGE_ORDERS_WITH_PRICES,
            CONNECTION_FL_DO_NOT_CACHE_CANCELED_ORDERS = DISABLE_CANCEL_ORDER_CACHING,
            CONNECTION_FL_DO_NOT_REQUEST_ORDERS_HISTORY = DISABLE_MO_ORDER_REQUEST,
            CONNECTION_FL_USE_LOCAL_SYMBOLS_CACHE = USE_LOCAL_SYMBOL_CACHE,
            CONNECTION_FL_AUTOLOGIN = AUTOLOGIN
        }

        /// <summary>
        /// Tags the feed an error came from; FeedErrorDetected passes it on to
        /// ProcessProtocolError, and ProcessNetworkError accepts it as well.
        /// </summary>
        public enum eFeedType
        {
            FEED_UNKNOWN = 0,
            FEED_DO_NOT_MATTER = 1,
            FEED_ALL_TRADES = 2,
            FEED_BIDASK = 3,
            FEED_MESSAGES = 4,
            FEED_PRICES = 5,
            FEED_LOGON = 6
        }

        /// <summary>
        /// Keys of mTextMessages, read through getTextMessage. Numbering starts at 1, so the
        /// default value 0 names no member.
        /// </summary>
        internal enum eTextMessage
        {
            MESSAGE_TIMEDOUT = 1,
            MESSAGE_INTERNAL_ERROR,
            MESSAGE_EXCHANGE_ACCESS_DENY,
            MESSAGE_CONNECTION_CLOSED_BY_USER,
            MESSAGE_CONNECTION_CLOSED_BY_SERVER,
            MESSAGE_CONNECTION_FAILED,
            MESSAGE_PORTFOLIO_ACCESS_DENY
        }

        /// <summary>
        /// These callback shapes serve both the events below and the request objects.
        /// TradesRecievedCb and GetHistoryBarsResult receive an ArrayChunkWrapper over a
        /// ConcurrentArraySegment instead of a List.
        /// </summary>
        public delegate void SetBidAsks(DomSnapshot bidasks);
        public delegate void ConnectionStateChanged(ConnectionState connectState);
        public delegate void TradesRecievedCb(ConcurrentArraySegment<Trade>.ArrayChunkWrapper trades);
        public delegate void GetOrderCancelDescr(long order_id, string descr);

        [Obsolete] public delegate void GetRealPosResult(List<MyRealPos> mypos);

        public delegate void GetHistoryBarsResult(ConcurrentArraySegment<Bar>.ArrayChunkWrapper bars);

        public delegate void AlertsRecievedCb(List<Alert> alerts);

        public delegate void GetAlertResult(List<Alert> alerts);

        /// <summary>
        /// The U1 attribute marshals succeded as a single byte instead of the default four-byte
        /// Win32 BOOL when this delegate crosses a native boundary.
        /// </summary>
        public delegate void OrderActionResult(long id, long markOrderId, [MarshalAs(UnmanagedType.U1)] bool succeded, string message);

        public delegate void PortfolioActionResult(string portfolio, string exchange, string security, string result);

        public delegate void PriceUpdateCb(Quote quote);

        public delegate void LogEvent(string message);

        public delegate void MessagesRecievedCb(string channel, List<SmartMessage> messages);

        public delegate void GetMessageResult(string channel, List<SmartMessage> messages);

        /// <summary>
        /// Backing delegate for connectionStateChanged. raise_connectionStateChanged,
        /// FireConnectionStateChanged and NotifySecurities read it without a lock, and each copies
        /// it to a local before the null check.
        /// </summary>
        private ConnectionStateChanged mConnectionStateChanged;

        public event ConnectionStateChanged connectionStateChanged
        {
            // Synchronized takes a lock on this instance, so concurrent add and remove calls can't
            // overwrite each other's Combine or Remove result; every event below repeats the
            // pattern. GC.KeepAlive(this) keeps the object reachable until the accessor returns,
            // so the finalizer can't start Dispose(false) mid-call.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mConnectionStateChanged = (ConnectionStateChanged)Delegate.Combine(mConnectionStateChanged, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mConnectionStateChanged = (ConnectionStateChanged)Delegate.Remove(mConnectionStateChanged, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Copying the field to a local first means a handler removed on another thread between the
        /// check and the call can't cause a null invocation. Handlers run on the caller's thread,
        /// and an exception from one skips the rest and propagates to the caller.
        /// </summary>
        [SpecialName]
        protected void raise_connectionStateChanged(ConnectionState value0)
        {
            var e = mConnectionStateChanged;
            if (e != null)
            {
                e(value0);
            }
        }

        private TradesRecievedCb mTradesRecieved;

        public event TradesRecievedCb tradesRecieved
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mTradesRecieved = (TradesRecievedCb)Delegate.Combine(mTradesRecieved, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mTradesRecieved = (TradesRecievedCb)Delegate.Remove(mTradesRecieved, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_tradesRecieved(ConcurrentArraySegment<Trade>.ArrayChunkWrapper value0)
        {
            var e = mTradesRecieved;
            if (e != null)
            {
                e(value0);
            }
        }

        private AlertsRecievedCb mAlertsRecieved;

        public event AlertsRecievedCb alertsRecieved
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mAlertsRecieved = (AlertsRecievedCb)Delegate.Combine(mAlertsRecieved, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mAlertsRecieved = (AlertsRecievedCb)Delegate.Remove(mAlertsRecieved, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_alertsRecieved(List<Alert> value0)
        {
            var e = mAlertsRecieved;
            if (e != null)
            {
                e(value0);
            }
        }

        /// <summary>
        /// FirePricesCb fires this only after both portfolio groups have merged the quote.
        /// </summary>
        private PriceUpdateCb mPriceUpdate;

        public event PriceUpdateCb priceUpdate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mPriceUpdate = (PriceUpdateCb)Delegate.Combine(mPriceUpdate, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mPriceUpdate = (PriceUpdateCb)Delegate.Remove(mPriceUpdate, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_priceUpdate(Quote value0)
        {
            var e = mPriceUpdate;
            if (e != null)
            {
                e(value0);
            }
        }

        private SetBidAsks mSetBidAsks;

        public event SetBidAsks setBidAsks
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mSetBidAsks = (SetBidAsks)Delegate.Combine(mSetBidAsks, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mSetBidAsks = (SetBidAsks)Delegate.Remove(mSetBidAsks, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_setBidAsks(DomSnapshot value0)
        {
            var e = mSetBidAsks;
            if (e != null)
            {
                e(value0);
            }
        }

        /// <summary>
        /// Fired by both raise_jellyLogEvent and FireLogEvent, which behave the same.
        /// </summary>
        private LogEvent mJellyLogEvent;

        public event LogEvent jellyLogEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mJellyLogEvent = (LogEvent)Delegate.Combine(mJellyLogEvent, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mJellyLogEvent = (LogEvent)Delegate.Remove(mJellyLogEvent, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_jellyLogEvent(string value0)
        {
            var e = mJellyLogEvent;
            if (e != null)
            {
                e(value0);
            }
        }

        /// <summary>
        /// Within this class it is raised only through OnSetMessages, which NotifyMessages uses for
        /// channels other than "*ALERTS".
        /// </summary>
        private MessagesRecievedCb mMessagesRecieved;

        public event MessagesRecievedCb messagesRecieved
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mMessagesRecieved = (MessagesRecievedCb)Delegate.Combine(mMessagesRecieved, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mMessagesRecieved = (MessagesRecievedCb)Delegate.Remove(mMessagesRecieved, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_messagesRecieved(string value0, List<SmartMessage> value1)
        {
            var e = mMessagesRecieved;
            if (e != null)
            {
                e(value0, value1);
            }
        }

        /// <summary>
        /// Raw pointers into native memory; the garbage collector neither tracks nor frees what
        /// they point to.
        /// </summary>
        private unsafe JellyQueuedInstance* mQueuedInstance;
        /// <summary>
        /// Static, so one logger pointer is shared by every Connection in the process instead of
        /// belonging to an instance.
        /// </summary>
        private static unsafe NativeLogger* mLogger;
        private ConnectionState mState;
        /// <summary>
        /// ProcessNetworkError and ProcessProtocolError write the error details here before
        /// aborting, and Status exposes them.
        /// </summary>
        private ConnectionStatus mStatus;
        private bool mTimerStarted;
        private unsafe NativeTradesListener* mTradesListener;
        private unsafe NativeQuotesListener* mQuotesListener;
        private unsafe NativeBidAskListener* mBidAskListener;
        private unsafe NativeMessagesListener* mMessagesListener;
        private unsafe NativeLogonListener* mLogonListener;
        private unsafe NativeReferenceSecuritiesListener* mReferenceSecuritiesListener;
        private unsafe NativePortfolioListener* mPortfolioListener;
        private unsafe NativePortfolioListener* mRepoPortfolioListener;

        private unsafe NativeOrderActionResultListener* mOrderActionResultListener;
        public static int EXT_ID_SMX = 1349007;

        private unsafe NativeHistoryBarsListener* mHistoryBarsListener;

        private unsafe NativeRealPosListener* mRealPosListener;

        private unsafe NativePortfolioResultListener* mPortfolioResultListener;

        private unsafe NativeGetAlertsListener* mGetAlertsListener;

        private unsafe NativeGetCancelOrderDescrListener* mGetCancelOrderDescrListener;

        private unsafe NativeGetMessagesListener* mGetMessagesListener;

        private unsafe NativeGetMyOrdersListener* mGetMyOrdersListener;

        private unsafe NativeGetMyTradesListener* mGetMyTradesListener;

        private unsafe NativeGetMyClosePosListener* mGetMyClosePosListener;

        private string mLastLogin;
        private string mLastPass;
        private string mLastServer;
        private ushort mLastPort;

        /// <summary>
        /// These caches start null. getAccounts, getExchangeList, getReferenceData and
        /// getSubscriptions substitute a fresh empty list while they are null. IsAllowedAccount and
        /// IsAllowedExchange use mAccounts and mKnownExchangesList directly and throw
        /// NullReferenceException while those are null.
        /// </summary>
        private List<UserAccount> mAccounts = null;
        private List<Exchange> mExchanges = null;
        private List<Security> mSecuritiesCache = null;
        private List<int> mSubscriptions = null;
        private HashSet<string> mKnownExchangesList = null;
        private HashSet<string> mQuotesSubscr = null;
        /// <summary>
        /// Stopped in DisposeManaged when it has been set.
        /// </summary>
        private System.Timers.Timer mPushTimer = null;

        /// <summary>
        /// Passed unchanged to both portfolio groups' MergePricesCb on every quote.
        /// </summary>
        private eFlags mFlags;

        /// <summary>
        /// Read through getTextMessage, which returns Empty for an id with no entry.
        /// </summary>
        private Dictionary<eTextMessage, string> mTextMessages;

        /// <summary>
        /// Both groups receive every quote in FirePricesCb and are cleaned together by
        /// CleanPortfolioSubscribers. The subscribe methods choose the common group or the repo
        /// group.
        /// </summary>
        private PortfolioGroup mCommonPortfolioGroup;

        private PortfolioRepoGroup mRepoPortfolioGroup;

        /// <summary>
        /// Bundles one request's wait event, callback, returned data and error fields into a single
        /// object, so HistoryBarsRequestToPointer can send it to native code as one handle.
        /// AlertsRequest, MessagesRequest and RealPosRequest follow the same layout with their own
        /// result types.
        /// </summary>
        public class HistoryBarsRequest
        {
            /// <summary>
            /// An AutoResetEvent releases a single waiting thread per Set and then returns to
            /// unsignaled on its own.
            /// </summary>
            public AutoResetEvent WaitEvent { get; set; }

            public GetHistoryBarsResult Callback { get; set; }

            public ConcurrentArraySegment<Bar>.ArrayChunkWrapper DataBack { get; set; }

            public string ErrorString { get; set; }

            public int ErrorCode { get; set; }

            public bool isAsync { get; set; }
        }

        public class AlertsRequest
        {
            public AutoResetEvent WaitEvent { get; set; }

            public GetAlertResult Callback { get; set; }

            public List<Alert> DataBack { get; set; }

            public string ErrorString { get; set; }

            public int ErrorCode { get; set; }

            public bool isAsync { get; set; }
        }

        public class MessagesRequest
        {
            public AutoResetEvent WaitEvent { get; set; }

            public GetMessageResult Callback { get; set; }

            public List<SmartMessage> DataBack { get; set; }

            public string ErrorString { get; set; }

            public int ErrorCode { get; set; }

            public bool isAsync { get; set; }
        }

        public class RealPosRequest
        {
            public AutoResetEvent WaitEvent { get; set; }

            public GetRealPosResult Callback { get; set; }

            public List<MyRealPos> DataBack { get; set; }

            public string ErrorString { get; set; }

            public int ErrorCode { get; set; }

            public bool isAsync { get; set; }
        }

        /// <summary>
        /// With disposing true, the managed path runs first. Unmanaged cleanup runs on both paths,
        /// from Dispose() and from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // From the finalizer disposing is false and the managed branch is skipped, since
            // managed objects such as mPushTimer may already have been finalized by then.
            if (disposing)
                DisposeManaged();
            DisposeUnmanaged();
        }

        public void Dispose()
        {
            Dispose(true);
            // After a full dispose, this stops ~Connection from running Dispose(false) again
            // later.
            GC.SuppressFinalize(this);
            // Keeps the instance reachable until both calls above have completed.
            GC.KeepAlive(this);
        }

        public Connection.ConnectionState state => mState;

        public ConnectionStatus Status => mStatus;

        /// <summary>
        /// Runs only if Dispose() was never called, and then performs only the unmanaged half.
        /// </summary>
        ~Connection() => Dispose(false);

        private void DisposeManaged()
        {
            // AbortConnection runs before the timer is stopped. It gets the same (false, true)
            // arguments as the error paths; only Logoff passes true as the first argument.
            AbortConnection(false, true);
            // Read into a local so the null check and Stop act on the same timer instance.
            System.Timers.Timer pushTimer = this.mPushTimer;

            if (pushTimer != null)
            {
                pushTimer.Stop();
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns ten to the power -y by repeated multiplication: y = 2 gives 1 * 0.1 * 0.1, about
        /// 0.01; y = -3 gives 1000; y = 0 gives 1. Recursion depth equals |y|. Each 0.1 factor
        /// carries binary rounding, so results for positive y are close to, not always exactly, the
        /// decimal power.
        /// </summary>
        internal static double StepRecurse(int y)
        {
            if (y > 0)
                return StepRecurse(y - 1) * 0.1;
            if (y < 0)
                return StepRecurse(y + 1) * 10;
            return 1;
        }

        /// <summary>
        /// Reads a packed binary-coded-decimal timestamp with one decimal digit per 4-bit nibble
        /// from the top. Four year digits occupy bits 63–48, followed by two digits each for month,
        /// day, hour, minute and second. The low byte is ignored and milliseconds are 0. For
        /// example, 0x2024031514302500 decodes to 2024-03-15 14:30:25.
        /// </summary>
        public static DateTime BCDTimeToDateTime(ulong datetime)
        {
            // default(DateTime) is 0001-01-01 00:00:00, the same value as DateTime.MinValue.
            if (datetime == 0)
            {
                return default(DateTime);
            }

            // A nibble above 9 is still multiplied as if it were a digit, so 0x13 in the month
            // slot gives 13 and 0xA0 gives 100. The DateTime constructor throws on such
            // out-of-range fields, and the catch turns that into DateTime.MinValue, which is
            // indistinguishable from the zero-input result.
            try
            {
                return new DateTime(
                    ((((((int)(datetime >> 60)) & 0xF) * 10 + (((int)(datetime >> 56)) & 0xF)) * 10 + (((int)(datetime >> 52)) & 0xF)) * 10)
                    + (((int)(datetime >> 48)) & 0xF),
                    ((((int)(datetime >> 44)) & 0xF) * 10) + (((int)(datetime >> 40)) & 0xF),
                    ((((int)(datetime >> 36)) & 0xF) * 10) + (((int)(datetime >> 32)) & 0xF),
                    ((((int)(datetime >> 28)) & 0xF) * 10) + (((int)(datetime >> 24)) & 0xF),
                    ((((int)(datetime >> 20)) & 0xF) * 10) + (((int)(datetime >> 16)) & 0xF),
                    ((((int)(datetime >> 12)) & 0xF) * 10) + (((int)(datetime >> 8)) & 0xF),
                    0);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Builds the layout BCDTimeToDateTime reads, writing each field as two digits (tens * 16 +
        /// ones) and placing it by multiplication: year at 48 bits, month at 40, day at 32, hour at
        /// 24, minute at 16, second at 8. Fields are computed in mixed order, but each lands in its
        /// own byte, so the ORs give the same result in any order. A round trip keeps a DateTime to
        /// the whole second.
        /// </summary>
        public static ulong DateTimeToBCDTime(DateTime datetime)
        {
            ulong year = (ulong)datetime.Year;

            // For year 2024, the thousands digit 2024/100/10 = 2 and the hundreds digit
            // (2024/100)%10 = 0 give 0x20. The next two steps append tens 2 and ones 4, so
            // yearBits becomes 0x2024 shifted up 48 bits.
            ulong digits = (((year / 100UL / 10UL) * 16) + ((year / 100UL) % 10UL)) * 16;

            digits = (digits + ((year % 100UL) / 10UL)) * 16;

            ulong yearBits = (digits + ((year % 100UL) % 10UL)) * 0x1000000000000;

            digits = (((ulong)datetime.Month) / 10UL) * 16;

            // Month 3 becomes 0x03 in bits 47–40, and month 12 becomes 0x12.
            ulong withMonth = ((digits + ((ulong)datetime.Month) % 10UL) * 0x10000000000) | yearBits;

            digits = (((ulong)datetime.Hour) / 10UL) * 16;

            ulong withHour = ((digits + ((ulong)datetime.Hour) % 10UL) * 0x1000000) | withMonth;

            digits = (((ulong)datetime.Second) / 10UL) * 16;

            ulong withSecond = ((digits + ((ulong)datetime.Second) % 10UL) * 0x100) | withHour;

            digits = (((ulong)datetime.Day) / 10UL) * 16;

            ulong withDay = ((digits + ((ulong)datetime.Day) % 10UL) * 0x100000000) | withSecond;

            digits = (((ulong)datetime.Minute) / 10UL) * 16;

            return ((digits + ((ulong)datetime.Minute) % 10UL) * 0x10000) | withDay;
        }

        /// <summary>
        /// Static factory that only forwards its arguments to the constructor.
        /// </summary>
        public static Connection init(string version, eLogLevel level, eFlags flags)
        {
            return new Connection(version, level, flags);
        }

        /// <summary>
        /// NaN yields a step of 1. Only the exchange "EQ" transforms the value, reading step as a
        /// negative power of ten: step 2 with decimals 4 gives Math.Round(10^-2, 4) = 0.01. CETS,
        /// RTS_FUT, PMX, FOB and every other name return step unchanged. Names are matched with
        /// ordinal, case-sensitive Equals, and a null exchange_name throws NullReferenceException.
        /// </summary>
        public static double GetStep(double step, int decimals, string exchange_name)
        {
            if (double.IsNaN(step))
            {
                return 1;
            }

            if (!((exchange_name.Equals("CETS") || exchange_name.Equals("RTS_FUT") || exchange_name.Equals("PMX"))
                  || exchange_name.Equals("FOB")))
            {
                if (exchange_name.Equals("EQ"))
                {
                    return (Math.Round(Math.Pow(10.0, -step), decimals));
                }

                return step;
            }

            return step;
        }

        public static void Initialize(object state)
        {
        }

        /// <summary>
        /// Wrapping DoLogin in an Action and calling Invoke runs it synchronously on the caller's
        /// thread. Login returns only when DoLogin does, and any exception from it reaches the
        /// caller.
        /// </summary>
        public void Login(string host, ushort port, string login, string password)
        {
            (new Action<string, ushort, string, string>(DoLogin)).Invoke(host, port, login, password);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the cached list itself, not a copy, so edits by one caller are seen by later
        /// callers. After NotifySecurities swaps in a new list, an earlier result still points at
        /// the old one. While the cache is null, each call allocates a new empty list.
        /// </summary>
        public List<Security> getReferenceData()
        {
            List<Security> securities = this.mSecuritiesCache;
            List<Security> result;

            if (securities == null)
            {
                result = new List<Security>();
            }
            else
            {
                result = securities;
            }

            return result;
        }

        /// <summary>
        /// Goes to the common group; the Repo variants below target mRepoPortfolioGroup instead.
        /// </summary>
        public void subscribePortfolio(string portfolio, IPortfolioListener listener)
        {
            this.mCommonPortfolioGroup.subscribePortfolio(portfolio, listener);
            GC.KeepAlive(this);
        }

        public void unsubscribePortfolio(string portfolio, IPortfolioListener listener)
        {
            this.mCommonPortfolioGroup.unsubscribePortfolio(portfolio, listener);
            GC.KeepAlive(this);
        }

        public void subscribeRepoPortfolio(string portfolio, IPortfolioListener listener)
        {
            this.mRepoPortfolioGroup.subscribePortfolio(portfolio, listener);
            GC.KeepAlive(this);
        }

        public void unsubscribeRepoPortfolio(string portfolio, IPortfolioListener listener)
        {
            this.mRepoPortfolioGroup.unsubscribePortfolio(portfolio, listener);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Unlike DisposeManaged and the error paths, this passes true as the first AbortConnection
        /// argument.
        /// </summary>
        public void Logoff()
        {
            AbortConnection(true, true);
        }

        /// <summary>
        /// Alerts travel on the message channel "*ALERTS". NotifyMessages recognizes the same name
        /// and sends it to getAlerts and alertsRecieved instead of messagesRecieved.
        /// </summary>
        public void SubscribeAlerts()
        {
            SubscribeMessages("*ALERTS");
        }

        public void UnsubscribeAlerts()
        {
            UnsubscribeMessages("*ALERTS");
        }

        /// <summary>
        /// Same null substitution and shared-reference behaviour as getReferenceData;
        /// getExchangeList and getSubscriptions follow it too.
        /// </summary>
        public List<UserAccount> getAccounts()
        {
            List<UserAccount> accounts = this.mAccounts;
            List<UserAccount> result;

            if (accounts == null)
            {
                result = new List<UserAccount>();
            }
            else
            {
                result = accounts;
            }

            return result;
        }

        public List<Exchange> getExchangeList()
        {
            List<Exchange> exchanges = this.mExchanges;
            List<Exchange> result;

            if (exchanges == null)
            {
                result = new List<Exchange>();
            }
            else
            {
                result = exchanges;
            }

            return result;
        }

        public List<int> getSubscriptions()
        {
            List<int> subscriptions = this.mSubscriptions;
            List<int> result;

            if (subscriptions == null)
            {
                result = new List<int>();
            }
            else
            {
                result = subscriptions;
            }

            return result;
        }

        /// <summary>
        /// The U1 attribute marshals the result as a single byte for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAllowedExchange(string exchange)
        {
            bool result = this.mKnownExchangesList.Contains(exchange);
            GC.KeepAlive(this);

            return result;
        }

        /// <summary>
        /// Scans the accounts linearly, comparing each portfolio with ordinal Equals. The first
        /// match returns true and an empty list returns false. A null mAccounts, or a null
        /// portfolio on an entry checked before a match, throws NullReferenceException.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAllowedAccount(string account)
        {
            foreach (UserAccount userAccount in this.mAccounts)
            {
                if (userAccount.portfolio.Equals(account))
                {
                    GC.KeepAlive(this);

                    return true;
                }
            }

            return false;
        }

        public ConnectionInfo GetInfoUpdated()
        {
            return Info;
        }

        /// <summary>
        /// Unknown ids yield Empty rather than null, so callers can concatenate the result without
        /// a null check.
        /// </summary>
        internal string getTextMessage(eTextMessage id)
        {
            string text;

            if (this.mTextMessages.ContainsKey(id))
            {
                text = this.mTextMessages[id];
            }
            else
            {
                text = Empty;
            }

            GC.KeepAlive(this);

            return text;
        }

        internal void FireLogEvent(string message)
        {
            var e = mJellyLogEvent;
            if (e != null)
            {
                e(message);
            }
        }

        internal void FireConnectionStateChanged(ConnectionState connectState)
        {
            var e = mConnectionStateChanged;
            if (e != null)
            {
                e(connectState);
            }
        }

        internal void FireTradesCb(ConcurrentArraySegment<Trade>.ArrayChunkWrapper trades)
        {
            var e = mTradesRecieved;
            if (e != null)
            {
                e(trades);
            }
        }

        internal void FireAlertsCb(List<Alert> alerts)
        {
            var e = mAlertsRecieved;
            if (e != null)
            {
                e(alerts);
            }
        }

        /// <summary>
        /// Merges the quote into the common group, then the repo group, each with mFlags, before
        /// any priceUpdate subscriber runs. An exception from either merge ends the call before
        /// subscribers see the quote.
        /// </summary>
        internal void FirePricesCb(Quote quote)
        {
            this.mCommonPortfolioGroup.MergePricesCb(quote, mFlags);
            this.mRepoPortfolioGroup.MergePricesCb(quote, mFlags);
            {
                PriceUpdateCb cb = mPriceUpdate;
                if (cb != null)
                {
                    cb(quote);
                }
            }
        }

        internal void FireBidAsksCb(DomSnapshot bidasks)
        {
            var e = mSetBidAsks;
            if (e != null)
            {
                e(bidasks);
            }
        }

        /// <summary>
        /// Every feed error, whatever its type, takes the protocol path, so its code becomes
        /// errorCode rather than systemCode.
        /// </summary>
        internal void FeedErrorDetected(string reason, int code, eFeedType type)
        {
            ProcessProtocolError(reason, code, type);
        }

        /// <summary>
        /// A non-empty reason wins; otherwise the code is cast to ConnectionStatus.ErrorCode and
        /// getErrorText supplies the text. The raw code goes to systemCode and errorCode is forced
        /// to NETWORK_ERROR. mStatus is fully written before AbortConnection runs.
        /// </summary>
        internal void ProcessNetworkError(string reason, int code, eFeedType type)
        {
            string text;

            if (IsNullOrEmpty(reason))
            {
                text = ConnectionStatus.getErrorText((ConnectionStatus.ErrorCode)code);
            }
            else
            {
                text = reason;
            }

            mStatus.systemCode = code;
            mStatus.errorCode = ConnectionStatus.ErrorCode.NETWORK_ERROR;
            mStatus.errorText = text;

            System.Diagnostics.Trace.WriteLine(text + ", code: " + code);
            AbortConnection(false, true);
        }

        /// <summary>
        /// Unlike the network path, the code itself becomes errorCode and systemCode is reset to 0.
        /// </summary>
        internal void ProcessProtocolError(string reason, int code, eFeedType type)
        {
            string text;

            if (!IsNullOrEmpty(reason))
            {
                text = reason;
            }
            else
            {
                text = ConnectionStatus.getErrorText((ConnectionStatus.ErrorCode)code);
            }

            System.Diagnostics.Trace.WriteLine(text + code);
            mStatus.systemCode = 0;
            mStatus.errorCode = (ConnectionStatus.ErrorCode)code;
            mStatus.errorText = text;

            AbortConnection(false, true);
        }

        /// <summary>
        /// Swaps in the new lists by reference, then calls connectionStateChanged handlers with the
        /// current, unchanged mState. Handlers therefore run on every reference-data update as well
        /// as on real state changes.
        /// </summary>
        internal void NotifySecurities(List<Security> securitiesList, List<Exchange> exchangeDescr)
        {
            mSecuritiesCache = securitiesList;
            mExchanges = exchangeDescr;
            ConnectionStateChanged handler = mConnectionStateChanged;

            if (handler != null)
            {
                handler(mState);
            }
        }

        /// <summary>
        /// Fetches only the announced message. For "*ALERTS", getAlerts is asked for messageId; for
        /// any other channel, message 42 becomes the range 42 to 43 in getMessages. Results come
        /// back through OnSetAlerts or OnSetMessages, and a null channel throws
        /// NullReferenceException.
        /// </summary>
        internal void NotifyMessages(string channel, int channelId, long messageId)
        {
            if (channel.CompareTo("*ALERTS") == 0)
            {
                GetAlertResult getAlertResult = new GetAlertResult(OnSetAlerts);

                getAlerts(messageId, getAlertResult);
            }
            else
            {
                GetMessageResult getMessageResult = new GetMessageResult(OnSetMessages);
                getMessages(channel, messageId, messageId + 1L, getMessageResult);
            }
        }

        internal void CleanPortfolioSubscribers()
        {
            this.mCommonPortfolioGroup.CleanPortfolioSubscribers();
            this.mRepoPortfolioGroup.CleanPortfolioSubscribers();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Catches and traces exceptions from messagesRecieved handlers so they don't propagate
        /// into whatever invoked the GetMessageResult callback. A throwing handler still skips the
        /// handlers after it.
        /// </summary>
        private void OnSetMessages(String channel, List<SmartMessage> messages)
        {
            try
            {
                raise_messagesRecieved(channel, messages);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("OnSetMessages: " + e.Message);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Applies the same catch-and-trace rule to alertsRecieved handlers.
        /// </summary>
        private void OnSetAlerts(List<Alert> messages)
        {
            try
            {
                raise_alertsRecieved(messages);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("OnSetAlerts: " + e.Message);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Allocates a normal, unpinned GCHandle that keeps the delegate alive while native code
        /// holds only this pointer value; null input gives a null pointer. Each non-null pointer
        /// must go through the matching FromPointer exactly once. Never converting it back leaks
        /// the handle and the object, and converting twice uses an already freed handle.
        /// </summary>
        internal static unsafe void* OrderActionResultToPointer(OrderActionResult delegateObject)
        {
            if (delegateObject == null)
            {
                return null;
            }

            return GCHandle.ToIntPtr(GCHandle.Alloc(delegateObject)).ToPointer();
        }

        /// <summary>
        /// Same handle scheme for a HistoryBarsRequest; HistoryBarsRequestFromPointer is its only
        /// partner.
        /// </summary>
        internal static unsafe void* HistoryBarsRequestToPointer(HistoryBarsRequest delegateObject)
        {
            if (delegateObject == null)
            {
                return null;
            }

            return GCHandle.ToIntPtr(GCHandle.Alloc(delegateObject)).ToPointer();
        }

        /// <summary>
        /// Same handle scheme for AlertsRequest; the MessagesRequest, PortfolioActionResult,
        /// RealPosRequest and GetOrderCancelDescr helpers below repeat it.
        /// </summary>
        internal static unsafe void* AlertsRequestToPointer(AlertsRequest delegateObject)
        {
            if (delegateObject == null)
            {
                return null;
            }

            return GCHandle.ToIntPtr(GCHandle.Alloc(delegateObject)).ToPointer();
        }

        internal static unsafe void* MessagesRequestToPointer(MessagesRequest delegateObject)
        {
            if (delegateObject == null)
            {
                return null;
            }

            return GCHandle.ToIntPtr(GCHandle.Alloc(delegateObject)).ToPointer();
        }

        internal static unsafe void* PortfolioActionResultToPointer(PortfolioActionResult delegateObject)
        {
            if (delegateObject == null)
            {
                return null;
            }

            return GCHandle.ToIntPtr(GCHandle.Alloc(delegateObject)).ToPointer();
        }

        internal static unsafe void* RealPosRequestToPointer(RealPosRequest delegateObject)
        {
            if (delegateObject == null)
            {
                return null;
            }

            return GCHandle.ToIntPtr(GCHandle.Alloc(delegateObject)).ToPointer();
        }

        internal static unsafe void* GetOrderCancelDescrToPointer(GetOrderCancelDescr delegateObject)
        {
            if (delegateObject == null)
            {
                return null;
            }

            return GCHandle.ToIntPtr(GCHandle.Alloc(delegateObject)).ToPointer();
        }

        /// <summary>
        /// Recovers the object and frees its handle in one step, so the pointer is invalid
        /// afterwards and the returned reference alone keeps the object alive. A null pointer gives
        /// null.
        /// </summary>
        internal static unsafe OrderActionResult OrderActionResultFromPointer(void* ptr)
        {
            if (ptr == null)
            {
                return null;
            }

            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(ptr));
            // The cast assumes the pointer came from OrderActionResultToPointer; a handle to any
            // other type throws InvalidCastException here, and then the handle is not freed.
            OrderActionResult result = (OrderActionResult)handle.Target;
            handle.Free();

            return result;
        }

        /// <summary>
        /// Same recover-and-free rule for pointers made by HistoryBarsRequestToPointer; the
        /// FromPointer helpers below mirror it for their own types.
        /// </summary>
        internal static unsafe HistoryBarsRequest HistoryBarsRequestFromPointer(void* ptr)
        {
            if (ptr == null)
            {
                return null;
            }

            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(ptr));
            HistoryBarsRequest result = (HistoryBarsRequest)handle.Target;
            handle.Free();

            return result;
        }

        internal static unsafe RealPosRequest RealPosRequestFromPointer(void* ptr)
        {
            if (ptr == null)
            {
                return null;
            }

            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(ptr));
            RealPosRequest result = (RealPosRequest)handle.Target;
            handle.Free();

            return result;
        }

        internal static unsafe PortfolioActionResult PortfolioActionResultFromPointer(void* ptr)
        {
            if (ptr == null)
            {
                return null;
            }

            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(ptr));
            PortfolioActionResult result = (PortfolioActionResult)handle.Target;
            handle.Free();

            return result;
        }

        internal static unsafe AlertsRequest AlertsRequestFromPointer(void* ptr)
        {
            if (ptr == null)
            {
                return null;
            }

            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(ptr));
            AlertsRequest result = (AlertsRequest)handle.Target;
            handle.Free();

            return result;
        }

        internal static unsafe GetOrderCancelDescr GetOrderCancelDescrFromPointer(void* ptr)
        {
            if (ptr == null)
            {
                return null;
            }

            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(ptr));
            GetOrderCancelDescr result = (GetOrderCancelDescr)handle.Target;
            handle.Free();

            return result;
        }

        internal static unsafe MessagesRequest MessagesRequestFromPointer(void* ptr)
        {
            if (ptr == null)
            {
                return null;
            }

            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(ptr));
            MessagesRequest result = (MessagesRequest)handle.Target;
            handle.Free();

            return result;
        }
    }
}
