using System;
using System.Collections;
using System.Collections.Generic;
using PelteTra;
using PelraTro.Collections;
using PelraTro.Model;
using PelraTro.ObjectPool;
using System.Threading;
using Bar = PelteTra.Bar;
using System.Linq;
using static PelteTra.Connection;
using static PelteTra.ConnectionStatus;
using static PelteTra.Security;
using static PelteTra.Alert;
using static PelteTra.MyOrder;
using static PelteTra.Bar;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text;

namespace PelviZa
{
    /// <summary>
    /// Subclasses adapt the connector through its protected virtual members. In the base class the
    /// hooks do nothing, every order and cancel check passes, the error-message hooks return an
    /// empty string, and both slippage switches are off.
    /// </summary>
    public class MatrixConnector : IMatrixConnector, IDisposable
    {
        /// <summary>
        /// Cached copy of Connection.Info, refreshed only by GetInfo.
        /// </summary>
        private ConnectionInfo connectionInfo;
        /// <summary>
        /// Sorted by UserAccount.Comparer during each reload. UserAccountMap stores positions into
        /// this list, so the two are always rebuilt together.
        /// </summary>
        protected readonly List<UserAccount> Accounts = new List<UserAccount>();
        /// <summary>
        /// Exchange list from the last reload. It is emptied at the start of every reload,
        /// including reloads that stop early.
        /// </summary>
        protected readonly List<Exchange> Exchanges = new List<Exchange>();
        /// <summary>
        /// Last quote per security code, written by OnQuoteRecieved and emptied on every Connected
        /// state. SubscribeQuotes reads it for the first update, and GetLastQuote reads it for
        /// lookups.
        /// </summary>
        protected readonly Dictionary<string, Quote> Symbols = new Dictionary<string, Quote>();
        /// <summary>
        /// Null until InitializeConnection runs. Nearly every member dereferences it, so that call
        /// has to come first.
        /// </summary>
        public Connection Connection;
        /// <summary>
        /// Security by code, rebuilt on each Connected state. Its instance is also the lock object
        /// for the whole reload.
        /// </summary>
        protected readonly Dictionary<string, Security> KnownSymbols = new Dictionary<string, Security>();
        /// <summary>
        /// Security by matrix id, filled only while isNts is set and only for non-zero ids.
        /// </summary>
        private readonly Dictionary<int, Security> matrixSymbols = new Dictionary<int, Security>();
        /// <summary>
        /// Maps a portfolio name to its index in Accounts. The portfolio request methods use its
        /// keys as the set of known portfolios.
        /// </summary>
        protected readonly Dictionary<string, int> UserAccountMap = new Dictionary<string, int>();
        /// <summary>
        /// Last quote seen, either from OnQuoteRecieved or from a GetLastQuote lookup. It saves a
        /// dictionary lookup when the same security is asked for again.
        /// </summary>
        private Quote lastQuote;
        /// <summary>
        /// Set to Connecting by Connect and otherwise changed only by OnConnectionState. Connected
        /// and Dispose read it.
        /// </summary>
        protected ConnectionState CurrentConnectionState = Connection.ConnectionState.Disconnected;
        /// <summary>
        /// One manager per stream. Ticks and snapshots carry pooled, reference-counted data and
        /// keep it in Storage. Alerts and messages carry plain lists, and quotes keep their last
        /// values in Symbols instead of Storage.
        /// </summary>
        protected readonly SubscriptionManager<ITicksSubscriber, ConcurrentArraySegment<Trade>.ArrayChunkWrapper> TicksListener;
        protected readonly SubscriptionManager<IAlertsSubscriber, List<Alert>> AlertsListener;
        protected readonly SubscriptionManager<IMessagesSubscriber, List<SmartMessage>> MessagesListener;
        protected readonly SubscriptionManager<IQuotesSubscriber, Quote> QuotesListener;
        protected readonly SubscriptionManager<IDomSnapshoptSubscriber, DomSnapshot> SnapshotListener;
        /// <summary>
        /// True while the connected server reports a non-empty tsVersion. It is recomputed on every
        /// Connected state and exposed as Matrix.
        /// </summary>
        private bool isNts = false;

        /// <summary>
        /// Each handler is stored once as a delegate field, so the same instances are passed to
        /// OnNewValue on every event instead of converting the method group on each call.
        /// </summary>
        public MatrixConnector(int tickBufferCapacity, int defaultBarVectorCapacity)
        {
            this.defaultBarVectorCapacity = defaultBarVectorCapacity;

            snapshotUpdateActionDelegate = SnapshotUpdateAction;
            snapshotStorageUpdateDelegate = SnapshotStorageUpdate;
            snapshotRefCountDelegate = SnapshotRefCount;

            tradesUpdateActionDelegate = TradesUpdateAction;
            tradesAddTickAndRefActionDelegate = TradesAddTickAndRefAction;
            tradesStorageUpdateDelegate = TradesStorageUpdate;

            alertsUpdateActionDelegate = AlertsUpdateAction;

            messagesUpdateActionDelegate = MessagesUpdateAction;

            quotesUpdateActionDelegate = QuotesUpdateAction;

            // Each manager gets this connector so it can hand server-call exceptions to
            // OnException and listener failures to OnListnerError.
            TicksListener = new SubscriptionManager<ITicksSubscriber, ConcurrentArraySegment<Trade>.ArrayChunkWrapper>(this);
            AlertsListener = new SubscriptionManager<IAlertsSubscriber, List<Alert>>(this);
            MessagesListener = new SubscriptionManager<IMessagesSubscriber, List<SmartMessage>>(this);
            QuotesListener = new SubscriptionManager<IQuotesSubscriber, Quote>(this);
            SnapshotListener = new SubscriptionManager<IDomSnapshoptSubscriber, DomSnapshot>(this);
            // tickBufferCapacity only sizes the symbol manager. defaultBarVectorCapacity sizes
            // every bar list that GetBars builds.
            symbolManager = new SymbolManager(tickBufferCapacity);
        }

        /// <summary>
        /// Connecting, Disconnected and every other state read as false.
        /// </summary>
        public bool Connected
        {
            get
            {
                return CurrentConnectionState == Connection.ConnectionState.Connected;
            }
        }

        public bool Matrix
        {
            get
            {
                return isNts;
            }
        }

        /// <summary>
        /// Raised with true only when the stored state becomes Connected. Disconnected, Connecting
        /// and an exception during the reload all raise false.
        /// </summary>
        public event ConnectionCallbackDelegate ConnectionState;

        /// <summary>
        /// Uses trade-level logging plus the IQUOTES and RECONNECT flags. Subclasses can choose
        /// other settings through InitializeConnectionInner.
        /// </summary>
        public void InitializeConnection(string applicationName)
        {
            InitializeConnectionInner(applicationName,
                Connection.eLogLevel.LOGTRADES, Connection.eFlags.IQUOTES
                    | Connection.eFlags.RECONNECT);
        }

        /// <summary>
        /// Allowed once per instance. A second call throws, so the handlers below are attached
        /// exactly once and stay attached for the object's life.
        /// </summary>
        protected void InitializeConnectionInner(string applicationName, Connection.eLogLevel logLevel, Connection.eFlags connectionFlags)
        {
            if (Connection != null)
            {
                throw new InvalidOperationException("Connection already initialized");
            }
            Connection = PelteTra.Connection.init(applicationName, logLevel, connectionFlags);
            // OnConnectionState drives the reload and restore. The other five handlers feed the
            // subscription managers.
            Connection.connectionStateChanged += OnConnectionState;
            Connection.priceUpdate += OnQuoteRecieved;
            Connection.tradesRecieved += OnTradesRecieved;
            Connection.alertsRecieved += OnAlertsRecieved;
            Connection.messagesRecieved += OnMessagesRecieved;
            Connection.setBidAsks += OnSnapshotUpdate;
        }

        /// <summary>
        /// Any exception from the connection is written to Trace and swallowed, including the
        /// NullReferenceException before InitializeConnection, so a polling loop keeps running.
        /// </summary>
        public virtual void Process()
        {
            try
            {
                Connection.Process();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        public IList<Exchange> GetExchanges()
        {

            // Returns a read-only view over the live list, not a copy, so a later reload changes
            // what the caller sees.
            return Exchanges.AsReadOnly();
        }

        public IList<PelteTra.Security> GetSymbols()
        {
            // Copies the values into a new array, so a later reload does not change the caller's
            // list.
            Security[] symbols = new Security[KnownSymbols.Count];
            KnownSymbols.Values.CopyTo(symbols, 0);
            return symbols;
        }

        public int GetSymbolsCount()
        {
            return KnownSymbols.Count;
        }

        public bool IsAllowed(string exchange)
        {
            // The same allowed-exchange check gates every server subscribe and history request in
            // this class.
            return Connection.IsAllowedExchange(exchange);
        }

        /// <summary>
        /// RestoreSubscriptions sends its bulk portfolio request only when the account count is
        /// below this value. It starts at 0.
        /// </summary>
        int max_load_portfolios;
        public int Max_Load_Portfolios
        {
            get { return max_load_portfolios; }
            set { max_load_portfolios = value; }
        }

        /// <summary>
        /// Receives exceptions from server subscribe calls, history requests, portfolio calls and
        /// order callbacks. The base version discards them.
        /// </summary>
        protected virtual void OnException(Exception exception)
        {
        }

        /// <summary>
        /// OnNewValue skips a listener whose ErrorCount is above this value, so from 21 upward.
        /// </summary>
        protected const int MaxErrorCount = 20;
        /// <summary>
        /// Records every incoming tick and tracks registered securities. Its ticks are cleared on
        /// each Connected state.
        /// </summary>
        protected readonly SymbolManager symbolManager;

        /// <summary>
        /// This runs after every reconnect. For each stream it sends one server subscribe per
        /// distinct security, and only for securities still known and on allowed exchanges. Then it
        /// clears Suspended, so new subscribers trigger server requests again.
        /// </summary>
        protected virtual void RestoreSubscriptions(object state)
        {
            // One set is reused for every stream and cleared after each, so no security carries
            // over into the next stream.
            var symbolsSet = new HashSet<string>();
            // Quotes
            QuotesListener.Locker.EnterReadLock();
            try
            {
                // Only the security (Param2) is collected. The exchange sent to the server comes
                // from the reloaded Security, not from the listener entry.
                foreach (var item in QuotesListener.Listeners)
                {
                    symbolsSet.Add(item.Param2);
                }

                foreach (var security in symbolsSet)
                {
                    var symbol = GetSymbol(security);
                    // A security missing from the reloaded reference data is skipped, but its
                    // listeners stay registered.
                    if (symbol != null && Connection.IsAllowedExchange(symbol.exchange_name))
                    {
                        try
                        {
                            Connection.subscribeQuotes(symbol.exchange_name, security);
                        }
                        catch (Exception exception)
                        {
                            // A failed subscription for one security must not stop the others from
                            // being restored.
                            OnException(exception);
                        }
                    }
                }
                symbolsSet.Clear();
                // Cleared while the read lock is still held, after the requests are sent. A
                // Subscribe waiting for the write lock then sees Suspended as false, and it sends
                // its own request only if it is the first on its key.
                QuotesListener.Suspended = false;
            }
            finally
            {
                QuotesListener.Locker.ExitReadLock();
            }
            // Ticks
            TicksListener.Locker.EnterReadLock();
            try
            {
                foreach (var item in TicksListener.Listeners)
                {
                    symbolsSet.Add(item.Param2);
                }

                foreach (var security in symbolsSet)
                {
                    var symbol = GetSymbol(security);
                    if (symbol != null && Connection.IsAllowedExchange(symbol.exchange_name))
                    {
                        try
                        {
                            Connection.subscribeTrades(symbol.exchange_name, security);
                        }
						catch (Exception exception)
						{
							OnException(exception);
						}
					}
				}
				symbolsSet.Clear();
				TicksListener.Suspended = false;
			}
			finally
			{
                TicksListener.Locker.ExitReadLock();
            }

            // Market Depth
            SnapshotListener.Locker.EnterReadLock();
            try
            {
                foreach (var item in SnapshotListener.Listeners)
                {
                    symbolsSet.Add(item.Param2);
                }

                foreach (var security in symbolsSet)
                {
                    var symbol = GetSymbol(security);
                    if (symbol != null && Connection.IsAllowedExchange(symbol.exchange_name))
                    {
                        try
                        {
                            Connection.subscribeBidasks(symbol.exchange_name, security);
                        }
						catch (Exception exception)
						{
							OnException(exception);
						}
					}
				}
				symbolsSet.Clear();
				SnapshotListener.Suspended = false;
			}
			finally
			{
                SnapshotListener.Locker.ExitReadLock();
            }

            AlertsListener.Locker.EnterReadLock();
            try
            {
                // Alerts have no key, so one server subscribe covers every listener, and none is
                // sent when the list is empty.
                if (AlertsListener.Listeners.Count > 0)
                {
                    Connection.SubscribeAlerts();
                }
                AlertsListener.Suspended = false;
            }
            finally
            {
                AlertsListener.Locker.ExitReadLock();
            }

            MessagesListener.Locker.EnterReadLock();
            try
            {
                // Each message channel is subscribed once, however many listeners share it.
                foreach (var group in MessagesListener.Listeners.GroupBy(lsn => lsn.Param1))
                {
                    // A throwing SubscribeMessages call ends the restore here. The finally
                    // releases the read lock, the exception reaches OnConnectionState's catch, and
                    // the portfolio request below is skipped.
                    Connection.SubscribeMessages(group.Key);
                }
				MessagesListener.Suspended = false;
			}
			finally
			{
                MessagesListener.Locker.ExitReadLock();
            }

            // Portfolios are requested in bulk only when there are fewer accounts than
            // Max_Load_Portfolios. With the default of 0, this never happens.
            if (Accounts.Count < max_load_portfolios)
            {
                // Sends the portfolio names of all loaded accounts in one request.
                Connection.PortfoliosMassRequest(Accounts.Select(account => account.portfolio));
            }
        }

        /// <summary>
        /// This reloads reference data after a connect. All streams are suspended first, so
        /// subscriptions made during the reload are recorded but not sent until
        /// RestoreSubscriptions runs.
        /// </summary>
        private void LoadSymbolsAndAccounts()
        {
            // Each Suspend briefly takes that manager's read lock, so it waits for any Subscribe
            // or Unsubscribe already in progress on that stream.
            AlertsListener.Suspend();
            TicksListener.Suspend();
            SnapshotListener.Suspend();
            QuotesListener.Suspend();
            MessagesListener.Suspend();

            // The lock on KnownSymbols also guards matrixSymbols, Exchanges, Accounts and
            // UserAccountMap, which are all rebuilt together here.
            lock (KnownSymbols)
            {
                // Cleared before the server is queried. During the reload, and after one that
                // stops early, GetSymbol, GetAccount and the portfolio requests find nothing.
                KnownSymbols.Clear();
                matrixSymbols.Clear();
                Exchanges.Clear();
                Accounts.Clear();
                UserAccountMap.Clear();

                var symbols = Connection.getReferenceData();
                // Copied into a new list so it can be sorted without touching the collection the
                // connection returned.
                var accounts = new List<UserAccount>(Connection.getAccounts());

                // With no instruments or no portfolios, the session logs off. The maps stay empty
                // and the streams stay suspended.
                if (symbols == null || symbols.Count < 1)
                {
                    // After this early return, OnConnectionState still calls RestoreSubscriptions.
                    // That call finds no known symbols, skips every per-security request and
                    // clears Suspended on each stream, and the state is then stored as Connected.
                    OnLoadCompleted(false, "Не удалось получить список инструментов. Соединение будет разорвано");
                    Connection.Logoff();
                    return;
                }
                if (accounts.Count < 1)
                {
                    OnLoadCompleted(false, "Не удалось получить список портфелей. Соединение будет разорвано");
                    Connection.Logoff();
                    return;
                }

                foreach (var security in symbols)
                {
                    // A later security with the same code overwrites the earlier one, so duplicate
                    // codes do not throw here, unlike duplicate portfolios below.
                    KnownSymbols[security.code] = security;
                    // Matrix ids are indexed only when isNts is set, and a zero id is never
                    // indexed.
                    if (isNts && security.matrixid != 0)
                    {
                        matrixSymbols[security.matrixid] = security;
                    }
                }

                Exchanges.AddRange(Connection.getExchangeList());

                // Accounts are sorted before indexing, so each UserAccountMap value is the
                // portfolio's position in the sorted Accounts list.
                accounts.Sort(UserAccount.Comparer);
                // For example, if sorting gives accounts A, B and C, they get indexes 0, 1 and 2,
                // and GetAccount for B returns Accounts[1].
                var index = 0;
                foreach (var account in accounts)
                {
                    Accounts.Add(account);
                    // Dictionary.Add throws on a duplicate portfolio. That exception goes up to
                    // OnConnectionState's catch, which reports the connection as down.
                    UserAccountMap.Add(account.portfolio, index++);
                }

                // Called inside the lock after every map is filled, so an override already sees
                // the new symbols and accounts.
                OnLoadCompleted(true, null);
            }
        }

        /// <summary>
        /// Hook for reload results. The base version ignores them.
        /// </summary>
        protected virtual void OnLoadCompleted(bool isSuccess, string errorMessage)
        {
        }

        /// <summary>
        /// Case-sensitive lookup by security code using the default string comparer. Null or empty
        /// gives null without touching the dictionary.
        /// </summary>
        public Security GetSymbol(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return null;
            }
            if (KnownSymbols.TryGetValue(symbol, out var result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Always null while isNts is false. The map is cleared on each reload in any case.
        /// </summary>
        public Security GetMatrixSymbol(int matrixid)
        {
            if (!isNts || matrixid == 0)
            {
                return null;
            }
            if (!matrixSymbols.TryGetValue(matrixid, out var result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// The connection info is cached and re-read when asked to, or while no bytes have been
        /// received yet.
        /// </summary>
        public ConnectionInfo GetInfo(bool updated = false)
        {
            // Until bytes_received is positive, every call re-reads Connection.Info. After that,
            // the cached copy is returned unless updated is true.
            if (updated || connectionInfo.bytes_received <= 0)
            {
                connectionInfo = Connection.Info;
            }
            return connectionInfo;
        }

        public DateTime ServerDate
        {
            get
            {
                // Reads fresh info on every access, then keeps only the date part.
                var date = GetInfo(true).server_time;
                // A server time of MinValue means it is unknown, so the local date is used
                // instead.
                return date > DateTime.MinValue ? date.Date : DateTime.Today;
            }
        }

        public DateTime ServerTime
        {
            get
            {
                var time = GetInfo(true).server_time;
                // Falls back to the local clock, not UTC.
                return time > DateTime.MinValue ? time : DateTime.Now;
            }
        }

        public List<string> GetWatchedSymbols()
        {
            var symbolsSet = new HashSet<string>();
            // The HashSet inside Where keeps only the first listener per security, which removes
            // duplicates. ToArray takes the copy without the lock.
            return new List<string>(QuotesListener.Listeners.ToArray().Where(item => symbolsSet.Add(item.Param2))
                .Select(item => item.Param2));
        }

        /// <summary>
        /// History is returned in reverse of the server order. Every failure, including unknown
        /// symbols, disallowed exchanges and exceptions, returns an empty chunk instead of null.
        /// </summary>
        public ConcurrentArraySegment<Bar>.ArrayChunkWrapper GetHistoryOfTime(string symbol, DateTime from, BarsInterval interval, int bars)
        {
            // ContainsKey throws ArgumentNullException for a null symbol, so unlike GetSymbol this
            // method does not accept null.
            if (!KnownSymbols.ContainsKey(symbol))
            {
                // Each failure path takes a fresh zero-length chunk from the shared pool manager.
                return ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(0);
            }
            var security = GetSymbol(symbol);
            if (security == null)
            {
                return ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(0);
            }
            if (!Connection.IsAllowedExchange(security.exchange_name))
            {
                return ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(0);
            }
            try
            {
                // A synchronous request. An exception goes to OnException and ends in the empty
                // chunk at the bottom.
                var result = Connection.requestHistory(security.exchange_name, security.code, interval, from, bars);
                if (result != null)
                {
                    result.Reverse();
                    return result;
                }
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
            return ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(0);
        }

        /// <summary>
        /// The callback is always called: with an empty chunk on every failure, or later by the
        /// connection on success.
        /// </summary>
        public void GetHistoryOfTime(string symbol, DateTime from, BarsInterval interval, int bars, Connection.GetHistoryBarsResult callback)
        {
            if (KnownSymbols.ContainsKey(symbol))
            {
                var security = GetSymbol(symbol);
                if (security != null && Connection.IsAllowedExchange(security.exchange_name))
                {
                    try
                    {
                        // On success this returns at once and the connection calls back later.
                        // Only failures call the callback from this method, on the caller's
                        // thread.
                        Connection.requestHistory(security.exchange_name, security.code, interval, from, bars, callback);
                        return;
                    }
                    catch (Exception ex)
                    {
                        OnException(ex);
                    }
                }
            }
            // Reached for an unknown symbol, a disallowed exchange or a throwing request. A null
            // symbol throws in ContainsKey before this point.
            callback(ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(0));
        }

        private readonly int defaultBarVectorCapacity;
        /// <summary>
        /// The exchange argument is not used for the request. The security code alone selects the
        /// instrument, and its exchange comes from reference data.
        /// </summary>
        public IBarList GetBars(string exchange, string security, BarsInterval timeframe, int bars)
        {
            // Using tomorrow as the start means "up to now", so the bars that come back are the
            // latest ones.
            return GetBars(exchange, security, timeframe, DateTime.Now.AddDays(1), bars);
        }

        public IBarList GetBars(string exchange, string security, BarsInterval timeframe, DateTime fromTime, int count)
        {
            // A new collection is built per call, with its time frame derived from the interval.
            var barList = new BarCollection(TimeFrame.CreateTimeFrame(timeframe), defaultBarVectorCapacity);
            var barsFromServer = GetHistoryOfTime(security, fromTime, timeframe, count);
            // A failed request gives a zero-length chunk, so the caller gets an empty list rather
            // than an error.
            FillBarListFromServerBars(barList, barsFromServer);
            return barList;
        }

        public void GetBars(string symbol, DateTime from, BarsInterval interval, int bars, HistoryBarsCallback callback)
        {
            // The caller's callback is wrapped in a pinned history callback, which turns the
            // server bars into a bar list before calling it.
            GetHistoryOfTime(symbol, from, interval, bars, CreatePinedHistoryBarsResult(interval, callback));
        }

        public void GetOrderCancelDescr(Int64 orderId, GetOrderDescrCallback callback)
        {
            // The caller's callback is wrapped in the connection's own delegate type and passed
            // through.
            Connection.getOrderCancelDescr(orderId, new Connection.GetOrderCancelDescr(callback));
        }

        /// <summary>
        /// The most recent quote is checked first as a shortcut. On a miss, TryGetValue overwrites
        /// lastQuote, and on failure it resets it to default. An unknown symbol returns an empty
        /// Quote.
        /// </summary>
        public Quote GetLastQuote(string symbol)
        {
            if (lastQuote.security_name == symbol)
            {
                return lastQuote;
            }
            if (Symbols.TryGetValue(symbol, out lastQuote))
            {
                return lastQuote;
            }
            // A new default Quote rather than null, so callers such as the slippage code can read
            // ask and bid without a null check.
            return new Quote();
        }

        public string GetErrorText()
        {
            // Returns an empty string, not null, when the library reports NO_ERROR.
            if (Connection.Status.errorCode == ConnectionStatus.ErrorCode.NO_ERROR)
            {
                return "";
            }

            return Connection.Status.errorText;
        }

        protected virtual int AutoReconnectTry
        {
            get { return 0; }
        }

        public virtual bool CanConnect()
        {
            var errorCode = Connection.Status.errorCode;
            // No error, or USER_DISCONNECT, means no reconnect should be tried. Otherwise the
            // library's canConnect verdict decides, and only NOT_UNDERSTAND blocks it.
            if (errorCode == ErrorCode.USER_DISCONNECT ||
                errorCode == ErrorCode.NO_ERROR)
            {
                return false;
            }
            // canConnect comes in through the static import of ConnectionStatus. Any verdict other
            // than NOT_UNDERSTAND allows a reconnect, including verdicts not listed here.
            switch (canConnect(errorCode))
            {
                case ConnectionStatus.CanConnect.NOT_UNDERSTAND:
                    return false;
                case ConnectionStatus.CanConnect.CAN_CONNECT:
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Re-encodes server error text for display. When the process default code page is already
        /// koi8, windows-1251 or UTF-8 (Mono), the text is returned unchanged. The default is read as
        /// Encoding.Default: once the code-pages provider is registered, GetEncoding(0) asks a
        /// Windows API that Mono lacks.
        /// </summary>
        private static string GetDecodingString(string message)
        {
            var encoding = Encoding.Default;
            var codename = encoding.BodyName;
            if (codename == "koi8-r" || codename == "koi8" || codename == "windows-1251" || codename == "utf-8")
            {
                return message;
            }
            // The message is turned into bytes with the default code page, and those bytes are
            // then read as windows-1251. Characters the default code page cannot represent are
            // replaced during encoding.
            var inencoding = Encoding.GetEncoding(codename);
            var outencoding = Encoding.GetEncoding("windows-1251");
            return outencoding.GetString(inencoding.GetBytes(message));
        }

        /// <summary>
        /// On Connected, the caches are cleared and rebuilt before subscriptions are restored.
        /// Restore needs fresh symbols, so this order must hold. The state is stored and announced
        /// only after that work.
        /// </summary>
        protected virtual void OnConnectionState(ConnectionState state)
        {
            try
            {
                if (state == Connection.ConnectionState.Connected)
                {
                    // Quotes from the previous session are dropped, so new quote subscribers get
                    // no first update until a fresh quote arrives.
                    Symbols.Clear();
                    symbolManager.ClearTicks();
                    // Read once here. GetInfo's cache is not updated by this read.
                    var info = Connection.Info;
                    // A non-empty tsVersion turns on matrix ids. It must be set before
                    // LoadSymbolsAndAccounts, which reads it.
                    isNts = !string.IsNullOrEmpty(info.tsVersion);
                    LoadSymbolsAndAccounts();
                    // Passing null is fine, because the state parameter is not read.
                    RestoreSubscriptions(null);
                }
                if (state == Connection.ConnectionState.Disconnected)
                {
                    // A Disconnected state with NO_ERROR raises no error text, only the false
                    // status event.
                    if (Connection.Status.errorCode != ConnectionStatus.ErrorCode.NO_ERROR)
                    {
                        // USER_DISCONNECT is not reported, and CanConnect also treats it as
                        // "do not reconnect".
                        if (Connection.Status.errorCode != ConnectionStatus.ErrorCode.USER_DISCONNECT)
                        {
                            OnConnectionError(string.Format("Ошибка соединения: {0:D} {1}",
                                Connection.Status.errorCode, GetDecodingString(Connection.Status.errorText.Trim())));
                        }
                    }
                }
                // Any other state, such as Connecting, is stored as well and announced as not
                // connected.
                CurrentConnectionState = state;
                FireConnectionStatusEvent(CurrentConnectionState == Connection.ConnectionState.Connected);
            }
            catch (Exception exception)
            {
                // Any exception from the reload or restore lands here. The error text is reported,
                // the stored state becomes Disconnected and listeners get false, whatever state
                // the library reported.
                OnConnectionError(string.Format("Ошибка соединения: {0}", exception.Message));
                CurrentConnectionState = Connection.ConnectionState.Disconnected;
                FireConnectionStatusEvent(false);
            }
        }

        /// <summary>
        /// Receives user-facing error text. The base version discards it.
        /// </summary>
        protected virtual void OnConnectionError(string errorMessage)
        {
        }

        #region Upstream Reciever

        #region Snapshots

        private readonly Action<IDomSnapshoptSubscriber, DomSnapshot> snapshotUpdateActionDelegate;
        private readonly Action<DomSnapshot, int> snapshotStorageUpdateDelegate;
        private readonly Action<DomSnapshot, int> snapshotRefCountDelegate;

        private void OnSnapshotUpdate(DomSnapshot snapshot)
        {
            // Snapshots are routed by both exchange and security. A snapshot with an empty
            // exchange or security matches every listener on that part.
            SnapshotListener.OnNewValue(snapshotUpdateActionDelegate, snapshot, snapshotRefCountDelegate, snapshotStorageUpdateDelegate, snapshot.Exchange, snapshot.Security);
        }

        private void SnapshotUpdateAction(IDomSnapshoptSubscriber listener, DomSnapshot snapshot)
        {
            listener.UpdateSnapshot(snapshot);
        }

        /// <summary>
        /// Listeners + 1 references: one per listener that will get the snapshot, plus one kept by
        /// Storage. With 2 listeners the count becomes 3.
        /// </summary>
        private void SnapshotRefCount(DomSnapshot snapshot, int listenersCount)
        {
            snapshot.SetReferenceCount(listenersCount + 1); // +1 for the storage
        }

        /// <summary>
        /// The old snapshot for this security loses the reference Storage held on it. After that,
        /// the pool may reclaim it once its listeners release theirs.
        /// </summary>
        private void SnapshotStorageUpdate(DomSnapshot snapshot, int listenersCount)
        {
            // Set the new one and remove the old value
            if (SnapshotListener.Storage.TryGetValue(snapshot.Security, out var removedSnapshot))
            {
                removedSnapshot.RemoveReference();
            }
            // Storage is keyed by security alone, so two exchanges with the same code share one
            // slot.
            SnapshotListener.Storage[snapshot.Security] = snapshot;
        }

        #endregion

        #region Trades

        private readonly Action<ITicksSubscriber, ConcurrentArraySegment<Trade>.ArrayChunkWrapper> tradesUpdateActionDelegate;
        private readonly Action<ConcurrentArraySegment<Trade>.ArrayChunkWrapper, int> tradesAddTickAndRefActionDelegate;
        private readonly Action<ConcurrentArraySegment<Trade>.ArrayChunkWrapper, int> tradesStorageUpdateDelegate;

        private void OnTradesRecieved(ConcurrentArraySegment<Trade>.ArrayChunkWrapper trades)
        {
            // An empty chunk has no first trade to route by, so it is dropped before any reference
            // counting.
            if (trades.Length == 0)
            {
                return;
            }
            // All trades in one chunk are taken to belong to one security, so only the first
            // element is used to route it.
            string security = trades[0].security_name;
            // The exchange is passed as null, so tick listeners are matched on security only, even
            // though they subscribe with an exchange.
            TicksListener.OnNewValue(tradesUpdateActionDelegate, trades, tradesAddTickAndRefActionDelegate, tradesStorageUpdateDelegate, null, security);
        }

        private void TradesUpdateAction(ITicksSubscriber listener, ConcurrentArraySegment<Trade>.ArrayChunkWrapper trades)
        {
            listener.OnNewTicks(trades);
        }

        /// <summary>
        /// Sets the reference count and feeds symbolManager before dispatch. This way every tick is
        /// recorded even when no listener takes it.
        /// </summary>
        private void TradesAddTickAndRefAction(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks, int listenersCount)
        {
            ticks.SetReferenceCount(listenersCount + 1); // +1 for the storage

            foreach (var trade in ticks)
            {
                // Runs under the ticks manager's read lock, before any listener sees the chunk.
                symbolManager.AddTick(trade);
            }
        }

        private void TradesStorageUpdate(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks, int listenersCount)
        {
            // The same empty case is already filtered out in OnTradesRecieved before this runs.
            if (ticks.Length == 0)
            {
                return;
            }
            // Set the new one and remove the old value
            string security = ticks[0].security_name;

            // Drop the storage reference on the chunk being replaced. Otherwise it would never
            // return to the pool.
            if (TicksListener.Storage.TryGetValue(security, out var removedTicks))
            {
                removedTicks.RemoveReference();
            }
            TicksListener.Storage[security] = ticks;
        }

        #endregion

        #region Alerts

        private readonly Action<IAlertsSubscriber, List<Alert>> alertsUpdateActionDelegate;

        private void OnAlertsRecieved(List<Alert> alerts)
        {
            // An empty batch is dropped, so listeners are never called with no alerts.
            if (alerts.Count < 1)
            {
                return;
            }
            // No key and no reference counting. Every alerts listener receives every batch, and
            // they all share the same list object.
            AlertsListener.OnNewValue(alertsUpdateActionDelegate, alerts, null, null, null, null);
        }

        private void AlertsUpdateAction(IAlertsSubscriber listener, List<Alert> alerts)
        {
            listener.AlertUpdate(alerts);
        }

        #endregion

        #region Messages

        private readonly Action<IMessagesSubscriber, List<SmartMessage>> messagesUpdateActionDelegate;

        private void OnMessagesRecieved(string channel, List<SmartMessage> messages)
        {
            if (messages.Count < 1)
            {
                return;
            }
            // The channel goes in as the first key, so only that channel's listeners get the
            // batch. An empty or whitespace channel would reach every messages listener.
            MessagesListener.OnNewValue(messagesUpdateActionDelegate, messages, null, null, channel, null);
        }

        private void MessagesUpdateAction(IMessagesSubscriber listener, List<SmartMessage> messages)
        {
            listener.MessageReceived(messages);
        }

        #endregion

        #region Quotes

        private readonly Action<IQuotesSubscriber, Quote> quotesUpdateActionDelegate;

        private void OnQuoteRecieved(Quote quote)
        {
            string security = quote.security_name;

            // Symbols keeps the last quote per security, so a new quote subscriber gets one at
            // once.
            Symbols[security] = quote;
            // Updated before dispatch, so a listener that calls GetLastQuote for this security
            // gets the new quote without a lookup.
            lastQuote = quote;
            // Quotes are matched on security only, and the listener's exchange is not compared.
            QuotesListener.OnNewValue(quotesUpdateActionDelegate, quote, null, null, null, security);
        }

        private void QuotesUpdateAction(IQuotesSubscriber listener, Quote quote)
        {
            listener.QuoteUpdate(quote);
        }

        #endregion

        #endregion

        /// <summary>
        /// The validation exceptions are thrown synchronously, so the caller can catch them.
        /// </summary>
        public void Connect(ConnectionData connectionData)
        {
            var host = connectionData.Server;
            // The port is cast to uint first, so a negative value also wraps before the ushort
            // narrowing. For example, -1 becomes 65535.
            var port = (uint)connectionData.Port;
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentException("Адрес сервера не должен быть пустым");
            }
            if (string.IsNullOrWhiteSpace(connectionData.Login))
            {
                throw new ArgumentException("Имя пользователя не должно быть пустым");
            }
            if (string.IsNullOrWhiteSpace(connectionData.Password))
            {
                throw new ArgumentException("Пароль не должен быть пустым");
            }
            // Set before Login, so Connected reads false during the attempt. Only
            // OnConnectionState moves it further.
            CurrentConnectionState = Connection.ConnectionState.Connecting;
            // The port is narrowed to ushort, so values above 65535 wrap around.
            Connection.Login(host, (ushort)port, connectionData.Login, connectionData.Password);
        }

        private void FireConnectionStatusEvent(bool isConnected)
        {
            if (ConnectionState != null)
            {
                // Event handlers run before the virtual hook, both on the thread that reported the
                // state.
                ConnectionState.Invoke(isConnected);
            }
            OnConnectionChanged(isConnected);
        }

        protected virtual void OnConnectionChanged(bool isConnected)
        {
        }

        public bool IsSubscribedAlerts(IAlertsSubscriber listener)
        {
            // Both key flags are off, so this is true if the listener has any alerts entry.
            return AlertsListener.IsSubscribed(listener, null, null, false, false);
        }

        public void SubscribeAlerts(IAlertsSubscriber listener)
        {
            // There is no first update and no predicate, so the first alerts listener always
            // triggers SubscribeAlerts unless the manager is suspended.
            AlertsListener.Subscribe(listener, null, null,
                (p1, p2) =>
                {
                    Connection.SubscribeAlerts();
                }, null, null, false, false);
        }

        public void UnsubscribeAlerts(IAlertsSubscriber listener)
        {
            // With no keys every entry matches. UnsubscribeAlerts is therefore sent whenever the
            // alerts list is empty after this call, even if this listener was never subscribed.
            AlertsListener.Unsubscribe(listener, (p1, p2) =>
            {
                Connection.UnsubscribeAlerts();
            }, null, null, false, false);
        }

        public void SubscribeMessages(string channel, IMessagesSubscriber listener)
        {
            // Keyed by channel only. The first listener of a channel triggers the server
            // subscribe, and later ones are only recorded.
            MessagesListener.Subscribe(listener, null, null,
                (chan, p2) =>
                {
                    Connection.SubscribeMessages(chan);
                }, channel, null, true, false);
        }

        public void UnsubscribeMessages(string channel, IMessagesSubscriber listener)
        {
            // The server unsubscribe for a channel is sent only when its last listener leaves.
            MessagesListener.Unsubscribe(listener, (chan, p2) =>
            {
                Connection.UnsubscribeMessages(chan);
            }, channel, null, true, false);
        }

        public void UnsubscribeAllMessages(IMessagesSubscriber listener)
        {
            // Sends one UnsubscribeMessages for each channel on which this listener was the last.
            MessagesListener.UnsubscribeAll(listener, (chan, p2) =>
            {
                Connection.UnsubscribeMessages(chan);
            }, true, false);
         }

         public bool IsSubscribedTicks(string exchange, string security, ITicksSubscriber listener)
         {
             // IsSubscribed repeats the null check, and it also returns false for an empty
             // exchange or security.
             return listener != null && TicksListener.IsSubscribed(listener, exchange, security, true, true);
         }

         public void SubscribeTicks(string exchange, string security, ITicksSubscriber listener)
         {
            // By default the stored ticks are replayed to the new listener.
            SubscribeTicks(exchange, security, listener, true);
         }

         public void SubscribeTicks(string exchange, string security, ITicksSubscriber listener, bool getTicks)
         {
            // Register runs before Subscribe and also for duplicates or rejected arguments. Every
            // call must be matched by an UnsubscribeTicks.
            symbolManager.RegisterSecurity(security);
            TicksListener.Subscribe(listener, l =>
            {
                if (!getTicks)
                {
                    return;
                }
                // Send the stored ticks only when the caller asked for them and a chunk exists. An
                // empty store just means nothing has arrived yet.
                if (!TicksListener.Storage.TryGetValue(security, out var ticks) || ticks == null)
                {
                    return;
                }
                try
                {
                    // The listener gets its own reference on the stored chunk, matching the one
                    // each listener is counted for in TradesAddTickAndRefAction. An exception from
                    // the listener is swallowed, so the subscription still completes.
                    ticks.AddReference();
                    listener.OnNewTicks(ticks);
                }
                catch
                {
                }
            }, (exchangeName, securityName) => Connection.IsAllowedExchange(exchangeName), (exchangeName, securityName) =>
            {
                // Reached only for the first listener on the exchange and security pair, when the
                // manager is not suspended and the exchange is allowed.
                Connection.subscribeTrades(exchangeName, securityName);
            }, exchange, security, true, true);
        }

        public void UnsubscribeTicks(string exchange, string security, ITicksSubscriber listener)
        {
            TicksListener.Unsubscribe(listener, (exchangeName, securityName) =>
            {
                Connection.unsubscribeTrades(exchangeName, securityName);
                // This runs only when the last listener on the security leaves. The storage
                // reference is released and the entry removed, so no stale data reaches a future
                // subscriber.
                if (TicksListener.Storage.TryGetValue(securityName, out var ticks))
                {
                    ticks.RemoveReference();
                }
                TicksListener.Storage.Remove(securityName);
            }, exchange, security, true, true);
            // Unregister runs even if the listener was not subscribed. The balance with
            // RegisterSecurity depends on callers pairing the two calls.
            symbolManager.UnregisterSecurity(security);
        }

        public void UnsubscribeAllTicks(ITicksSubscriber listener)
        {
            if (listener == null)
            {
                return;
            }
            // Securities are unregistered from symbolManager before UnsubscribeAll drops the
            // entries. After that, the list no longer shows which securities this listener had.
            TicksListener.Locker.EnterWriteLock();
            try
            {
                foreach (var item in TicksListener.Listeners)
                {
                    if (item.Listener.Equals(listener))
                    {
                        symbolManager.UnregisterSecurity(item.Param2);
                    }
                }
            }
            finally
            {
                TicksListener.Locker.ExitWriteLock();
            }
            // Uses the same release steps as UnsubscribeTicks, once for each security left without
            // listeners.
            TicksListener.UnsubscribeAll(listener, (exchangeName, securityName) =>
            {
                Connection.unsubscribeTrades(exchangeName, securityName);
                if (TicksListener.Storage.TryGetValue(securityName, out var ticks))
                {
                    ticks.RemoveReference();
                }
                TicksListener.Storage.Remove(securityName);
            }, true, true);
        }

        public bool IsSubscribedQuotes(string exchange, string security, IQuotesSubscriber listener)
        {
            // There is no separate null check here, because the manager returns false for a null
            // listener.
            return QuotesListener.IsSubscribed(listener, exchange, security, true, true);
        }

        public void SubscribeQuotes(string exchange, string security, IQuotesSubscriber listener)
        {
            // Listener entries are keyed by exchange and security, but the first update reads
            // Symbols by security alone.
            QuotesListener.Subscribe(listener, l =>
                                {
                                    // With no quote stored yet there is no first update, and the
                                    // listener waits for the next live quote.
                                    if (Symbols.TryGetValue(security, out var quote))
                                    {
                                        listener.QuoteUpdate(quote);
                                    }
                                }, (exchangeName, securityName) => Connection.IsAllowedExchange(exchangeName), (exchangeName, securityName) =>
                                                Connection.subscribeQuotes(exchangeName, securityName), exchange, security, true, true);
        }

        public void UnsubscribeQuotes(string exchange, string security, IQuotesSubscriber listener)
        {
            // Only the server subscription is dropped. Symbols keeps the last quote for the
            // security.
            QuotesListener.Unsubscribe(listener,
                                      (exchangeName, securityName) => Connection.unsubscribeQuotes(exchangeName, securityName),
                                      exchange, security, true, true);
        }

        public void UnsubscribeAllQuotes(IQuotesSubscriber listener)
        {
            // Sends one unsubscribeQuotes for each exchange and security pair on which this
            // listener was the last.
            QuotesListener.UnsubscribeAll(listener,
                                      (exchangeName, securityName) => Connection.unsubscribeQuotes(exchangeName, securityName),
                                      true, true);
        }

        public bool IsSubscribedSnapshots(string exchange, string security, IDomSnapshoptSubscriber listener)
        {
            return SnapshotListener.IsSubscribed(listener, exchange, security, true, true);
        }

        public void SubscribeSnapshots(string exchange, string security, IDomSnapshoptSubscriber listener)
        {
            SnapshotListener.Subscribe(listener, l =>
            {
                // The stored snapshot gets one more reference for the new listener before it is
                // handed over. Exceptions from the listener are swallowed.
                if (SnapshotListener.Storage.TryGetValue(security, out var snapshot) && snapshot != null)
                {
                    try
                    {
                        snapshot.AddReference();
                        listener.UpdateSnapshot(snapshot);
                    }
                    catch
                    {
                    }
                }
            }, (exchangeName, securityName) => Connection.IsAllowedExchange(exchangeName),
               (exchangeName, securityName) => Connection.subscribeBidasks(exchangeName, securityName),
               exchange, security, true, true);
        }

        public void UnsubscribeSnapshots(string exchange, string security, IDomSnapshoptSubscriber listener)
        {
                SnapshotListener.Unsubscribe(listener,
                    (exchangeName, securityName) =>
                    {
                        Connection.unsubscribeBidasks(exchangeName, securityName);
                        // This runs only after the last listener on the security is gone. The
                        // stored snapshot's reference is released and the slot cleared.
                        if (SnapshotListener.Storage.TryGetValue(securityName, out var snapshot))
                        {
                            snapshot.RemoveReference();
                        }
                        SnapshotListener.Storage.Remove(securityName);
                    }, exchange, security, true, true);
        }

        public void UnsubscribeAllSnapshots(IDomSnapshoptSubscriber listener)
        {
            // Uses the same release steps as UnsubscribeSnapshots, once for each security on which
            // this listener was the last.
            SnapshotListener.UnsubscribeAll(listener,
                    (exchangeName, securityName) =>
                    {
                        Connection.unsubscribeBidasks(exchangeName, securityName);
                        if (SnapshotListener.Storage.TryGetValue(securityName, out var snapshot))
                        {
                            snapshot.RemoveReference();
                        }
                        SnapshotListener.Storage.Remove(securityName);
                    }, true, true);
        }

        public void Disconnect()
        {
            // No local state changes here. CurrentConnectionState moves only when the connection
            // reports a new state.
            Connection.Logoff();
        }

        public void GetAlerts(long alertno, Connection.GetAlertResult method)
        {
            try
            {
                Connection.getAlerts(alertno, method);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                try
                {
                    // On failure the callback still gets an empty list. An exception thrown by the
                    // callback itself is swallowed.
                    method(new List<Alert>(0));
                }
                catch
                {
                }
            }
        }

        public void GetMessages(string channel, DateTime since, DateTime to, Connection.GetMessageResult method)
        {
            // Returns without calling method when the channel is empty or method is null, so the
            // caller gets no reply at all.
            if (string.IsNullOrEmpty(channel))
            {
                return;
            }
            if (method == null) return;

            try
            {
                Connection.getMessages(channel, since, to, method);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                try
                {
                    method(channel, new List<SmartMessage>(0));
                }
                catch
                {
                }
            }
        }

        public IList<UserAccount> GetAccounts()
        {
            // A read-only view over the live list, so a reload changes what the caller sees.
            return Accounts.AsReadOnly();
        }

        public UserAccount GetAccount(string portfolio)
        {
            if (string.IsNullOrEmpty(portfolio))
            {
                return null;
            }
            if (UserAccountMap.TryGetValue(portfolio, out var index))
            {
                // The index comes from the last reload, when Accounts and UserAccountMap were
                // filled together.
                return Accounts[index];
            }
            return null;
        }

        /// <summary>
        /// Returns null, not an empty sequence, for an empty portfolio. Otherwise the result is a
        /// deferred query over the live Accounts list, so it is evaluated when enumerated and
        /// reflects any reload in between.
        /// </summary>
        public IEnumerable<UserAccount> GetEDPSlaves(string portfolio)
        {
            if (string.IsNullOrEmpty(portfolio))
            {
                return null;
            }

            // Returns the other accounts whose edpId equals this portfolio, leaving out the
            // portfolio itself.
            return Accounts.Where(account => account.edpId == portfolio && account.portfolio != portfolio);
        }

        /// <summary>
        /// Empty portfolios and null listeners are ignored silently. Only a portfolio missing from
        /// UserAccountMap is reported.
        /// </summary>
        public void RequestPortfolio(string portfolio, IPortfolioListener listener)
        {
            if (string.IsNullOrEmpty(portfolio))
            {
                return;
            }

            if (listener == null)
            {
                return;
            }
            // Unknown portfolios are reported through OnPortfoiloNotFound and never sent to the
            // server.
            if (!UserAccountMap.ContainsKey(portfolio))
            {
                OnPortfoiloNotFound(portfolio);
                return;
            }
            try
            {
                Connection.subscribePortfolio(portfolio, listener);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        protected virtual void OnPortfoiloNotFound(string portfolio)
        {
        }

        /// <summary>
        /// Unknown portfolios are ignored here without calling OnPortfoiloNotFound.
        /// </summary>
        public void UnsubscribePortfoio(string portfolio, IPortfolioListener listener)
        {
            if (string.IsNullOrEmpty(portfolio))
            {
                return;
            }
            if (listener == null)
            {
                return;
            }
            if (!UserAccountMap.ContainsKey(portfolio))
            {
                return;
            }
            try
            {
                Connection.unsubscribePortfolio(portfolio, listener);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        /// <summary>
        /// Uses the same checks as RequestPortfolio, for the repo portfolio subscription.
        /// </summary>
        public void RequestPortfolioRepo(string portfolio, IPortfolioListener listener)
        {
            if (string.IsNullOrEmpty(portfolio))
            {
                return;
            }

            if (listener == null)
            {
                return;
            }
            if (!UserAccountMap.ContainsKey(portfolio))
            {
                OnPortfoiloNotFound(portfolio);
                return;
            }
            try
            {
                Connection.subscribeRepoPortfolio(portfolio, listener);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        public void UnsubscribePortfoioRepo(string portfolio, IPortfolioListener listener)
        {
            if (string.IsNullOrEmpty(portfolio))
            {
                return;
            }
            if (listener == null)
            {
                return;
            }
            if (!UserAccountMap.ContainsKey(portfolio))
            {
                return;
            }
            try
            {
                Connection.unsubscribeRepoPortfolio(portfolio, listener);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        public void AddAlert(string portfolio, string exchange, string security, long alertno, AlertField field,
                             AlertCondition cond, double conditionValue, int days,
                             AlertFlags flags, string workspace, string sound, string email, string sms)
        {
            // No argument checks here. The server's reply comes back through
            // PortfolioResultCallback.
            Connection.addAlert(portfolio, exchange, security, alertno, field, cond, conditionValue, days, flags,
                                workspace, sound, email, sms, PortfolioResultCallback);
        }

		public void RemoveAlert(string portfolio, long alertno)
        {
            if (string.IsNullOrEmpty(portfolio))
            {
                return;
            }
            // An empty portfolio returns without calling PortfolioResultCallback.
            Connection.removeAlert(portfolio, alertno, PortfolioResultCallback);
        }

        /// <summary>
        /// The base version ignores the results of adding and removing alerts.
        /// </summary>
        protected virtual void PortfolioResultCallback(string portfolio, string exchange, string security, string message)
        {
        }

        /// <summary>
        /// Receives order results for every order method called without its own callback. The base
        /// version ignores them.
        /// </summary>
        protected virtual void OrderPerformedCallback(long id, long extId, bool succeded, string message)
        {
        }

        /// <summary>
        /// The delegate handed to the native connection is pinned with GCHandles so the collector
        /// cannot free it before the callback. The handles are freed in the callback's finally
        /// block, so a callback that never arrives leaks them.
        /// </summary>
        protected OrderActionResult CreatePinedOrderActionResult(OrderActionCallback report)
        {
            if (report == null) return null;

            // Slot 0 keeps the caller's callback alive, and slot 1 keeps the wrapper that is
            // handed to the connection.
            GCHandle[] handles = new GCHandle[2];
            var originalReport = report;
            OrderActionResult result = (id, markOrderId, succeded, message) =>
            {
                try
                {
                    originalReport(id, markOrderId, succeded, message);
                }
                catch (Exception ex)
                {
                    // An exception from the caller's callback goes to OnException and never back
                    // into the connection.
                    OnException(ex);
                }
                finally
                {
                    FreeHandle(ref handles[0]);
                    FreeHandle(ref handles[1]);
                }
            };
            // The handles are allocated after the lambda is made. The lambda reads the array when
            // it runs, so it frees handles that already exist.
            handles[0] = GCHandle.Alloc(originalReport);
            handles[1] = GCHandle.Alloc(result);

            return result;
        }

        /// <summary>
        /// Server bars are converted to float model bars and put in front of the existing list. The
        /// temporary chunk is released after the insert.
        /// </summary>
        private void FillBarListFromServerBars(IBarList barList, ConcurrentArraySegment<Bar>.ArrayChunkWrapper barsFromServer)
        {
            // A pooled chunk exactly as long as the server data holds the converted bars.
            var barsAddList = ConcurrentArraySegmentManager<PelraTro.Model.Bar>.Instance.GetArrayChunk(barsFromServer.Length);

            for (int i = 0; i < barsFromServer.Length; i++)
            {
                var bar = barsFromServer[i];
                // Values go in the order open, low, high, close, volume, time in ticks, open
                // interest, and every value except the time is cast to float.
                barsAddList[i] = new PelraTro.Model.Bar((float)bar.open, (float)bar.low, (float)bar.high, (float)bar.close, (float)bar.volume, bar.datetime.Ticks, (float)bar.open_int);
            }

            barList.InsertRangeToBegin(barsAddList, 0);
            barsAddList.Dispose();
        }

        /// <summary>
        /// The bar list is pinned too, because the lambda fills it only when the asynchronous
        /// result arrives.
        /// </summary>
        private GetHistoryBarsResult CreatePinedHistoryBarsResult(BarsInterval timeframe, HistoryBarsCallback report)
        {
            if (report == null) return null;

            GCHandle[] handles = new GCHandle[3];
            var originalReport = report;
            // A new list per request. The lambda captures it and later passes it to the caller's
            // callback.
            IBarList resultBars = new BarCollection(TimeFrame.CreateTimeFrame(timeframe), defaultBarVectorCapacity);
            GetHistoryBarsResult result = barsFromServer =>
            {
                try
                {
                    // The connection hands history newest first; the list takes it oldest first.
                    barsFromServer.Reverse();
                    FillBarListFromServerBars(resultBars, barsFromServer);

                    // The caller receives the filled list. An exception thrown by it goes to
                    // OnException.
                    originalReport(resultBars);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                }
                finally
                {
                    FreeHandle(ref handles[0]);
                    FreeHandle(ref handles[1]);
                    FreeHandle(ref handles[2]);
                }
            };
            handles[0] = GCHandle.Alloc(originalReport);
            handles[1] = GCHandle.Alloc(result);
            handles[2] = GCHandle.Alloc(resultBars);

            return result;
        }

        /// <summary>
        /// Freeing an unallocated or already freed handle is ignored, so a callback that runs twice
        /// does not throw.
        /// </summary>
        public static void FreeHandle(ref GCHandle handle)
        {
            if (!handle.IsAllocated) return;
            try
            {
                handle.Free();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Base value is false, so the market-order slippage blocks run only in a subclass that
        /// overrides it.
        /// </summary>
        protected virtual bool UseSlippageForMarketOrder
        {
            get { return false; }
        }

        /// <summary>
        /// Base value is false. It gates slippage for both stop orders and take-stop orders.
        /// </summary>
        protected virtual bool UseSlippageForStopOrder
        {
            get { return false; }
        }

        /// <summary>
        /// Without a callback, the result goes to OrderPerformedCallback, and execution defaults to
        /// OEB_Partitionally.
        /// </summary>
        public void ExecuteOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice,
                                 OrderType orderType, OrderValidity orderValidity, bool mmOrder = false, int markId = 0)
		{
			PExecuteOrder(portfolioName, exchangeName, symbol, orderAction, quantity,
				entryPrice, orderType, orderValidity, OrderExecBehavior.OEB_Partitionally, mmOrder, markId,
				CreatePinedOrderActionResult(OrderPerformedCallback));
		}

        /// <summary>
        /// The obsolete overloads always send mmOrder as false.
        /// </summary>
        [Obsolete]
        public void ExecuteOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice,
                                 OrderType orderType, OrderValidity orderValidity, int markId = 0)
        {
			PExecuteOrder(portfolioName, exchangeName, symbol, orderAction, quantity,
				entryPrice, orderType, orderValidity, OrderExecBehavior.OEB_Partitionally, false, markId, 
                CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        [Obsolete]
        public void ExecuteOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice,
                                 OrderType orderType, OrderValidity orderValidity, OrderExecBehavior behavior, int markId = 0)
        {
			PExecuteOrder(portfolioName, exchangeName, symbol, orderAction, quantity,
				entryPrice, orderType, orderValidity, behavior, false, markId, 
                CreatePinedOrderActionResult(OrderPerformedCallback));
        }

		public void ExecuteOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice,
								 OrderType orderType, OrderValidity orderValidity, OrderExecBehavior behavior, bool mmOrder = false, int markId = 0)
		{
			PExecuteOrder(portfolioName, exchangeName, symbol, orderAction, quantity,
				entryPrice, orderType, orderValidity, behavior, mmOrder, markId,
                CreatePinedOrderActionResult(OrderPerformedCallback));
        }
        
		/// <summary>
		/// Overloads that take reportCallback send the result there instead of to
		/// OrderPerformedCallback.
		/// </summary>
		public void ExecuteOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice,
			OrderType orderType, OrderValidity orderValidity, OrderExecBehavior behavior, bool mmOrder, int markId, OrderActionCallback reportCallback)
		{
			PExecuteOrder(portfolioName, exchangeName, symbol, orderAction, quantity,
				entryPrice, orderType, orderValidity, behavior, mmOrder, markId,
				CreatePinedOrderActionResult(reportCallback));
        }

		public void ExecuteOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice,
			OrderType orderType, OrderValidity orderValidity, bool mmOrder, int markId, OrderActionCallback reportCallback)
		{
			PExecuteOrder(portfolioName, exchangeName, symbol, orderAction, quantity,
				entryPrice, orderType, orderValidity, OrderExecBehavior.OEB_Partitionally, mmOrder, markId,
				CreatePinedOrderActionResult(reportCallback));
        }

        private void PExecuteOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice,
            OrderType orderType, OrderValidity orderValidity, OrderExecBehavior behavior, bool mmOrder, int markId, OrderActionResult report)
        {
            // message starts empty and is overwritten by the type check or by CheckOrder's out
            // value.
            var message = "";
            bool preCheckError = false;
            // Only limit and market orders come through here. Any other type is rejected through
            // report without reaching the server.
            if (orderType != OrderType.OT_Limit && orderType != OrderType.OT_Market)
            {
                message = "Неверно указан тип приказа";
                preCheckError = true;
            }

            // CheckOrder may rewrite portfolioName through ref, and the new name is what gets
            // sent.
            if (preCheckError == true || !CheckOrder(ref portfolioName, exchangeName, symbol, orderAction, quantity, out var slippage, out message))
            {
                // The text from the type check or CheckOrder goes to GetErrorOrderMessage as
                // prevMessage, and the hook's return value is what the caller gets. The base hook
                // returns an empty string.
                message = GetErrorOrderMessage(message, symbol, portfolioName, quantity, orderAction, orderType,
                    entryPrice, 0);

                // Rejections are reported synchronously with id 0 and succeeded false, through the
                // same pinned callback, which frees its handles after the call.
                report(0, markId, false, message);
                return;
            }

            #region slippage control
            // With slippage, a market order becomes a limit at the current quote ± slippage. For
            // example, a buy with ask 100.5 and slippage 0.2 becomes a limit at 100.7. With no ask
            // or bid, it stays a market order.
            if (orderType == OrderType.OT_Market && UseSlippageForMarketOrder && slippage > 0)
            {
                // The quote is whatever GetLastQuote has for the symbol. A symbol with no quote
                // yet leaves the order as a market order.
                var quote = GetLastQuote(symbol);
                switch (orderAction)
                {
                    case OrderAction.OA_Buy:
                    case OrderAction.OA_Cover:
                        if (quote.ask > 0)
                        {
                            entryPrice = quote.ask + slippage;
                            orderType = OrderType.OT_Limit;
                        }
                        break;
                    case OrderAction.OA_Sell:
                    case OrderAction.OA_Short:
                        if (quote.bid > 0)
                        {
                            entryPrice = quote.bid - slippage;
                            orderType = OrderType.OT_Limit;
                        }
                        break;
                }
            }
            #endregion
            // Plain orders carry no stop price and no condition: stop 0, OC_None, and null
            // condition exchange and symbol.
            Connection.placeOrder(portfolioName, exchangeName, symbol,
                                    orderAction, orderType,
                                    orderValidity, OrderCond.OC_None,
                                    entryPrice, 0, quantity, null, null, 0,
                                    behavior, mmOrder, markId, report);
        }

        protected virtual string GetErrorOrderMessage(string prevMessage, string symbol, string portfolio, int amount, OrderAction orderAction, OrderType type, double limitPrice, double stopPrice)
        {
            return string.Empty;
        }

		protected virtual string GetErrorTakeStopOrderMessage(string prevMessage, string symbol, string portfolio, int amount, OrderAction orderAction, double priceTake, double priceStop)
		{
			return string.Empty;
		}

		public void ExecuteStopOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice, double stopPrice,
            OrderType orderType, OrderValidity orderValidity, int markId = 0)
        {
            PExecuteStopOrder(portfolioName, exchangeName, symbol, orderAction, quantity, entryPrice, stopPrice, orderType, orderValidity, markId,
                CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        public void ExecuteStopOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice, double stopPrice,
            OrderType orderType, OrderValidity orderValidity, int markId, OrderActionCallback reportCallback)
        {
            PExecuteStopOrder(portfolioName, exchangeName, symbol, orderAction, quantity, entryPrice, stopPrice, orderType, orderValidity, markId,
                CreatePinedOrderActionResult(reportCallback));
        }

        private void PExecuteStopOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction,
            int quantity, double entryPrice, double stopPrice,
            OrderType orderType, OrderValidity orderValidity,
            int markId, OrderActionResult report)
        {
            var message = "";
            bool preCheckError = false;
            // Only stop and stop-limit types pass. A limit or market order is rejected here.
            if (orderType != OrderType.OT_StopLimit && orderType != OrderType.OT_Stop)
            {
                message = "Неверно указан тип приказа";
                preCheckError = true;
            }
            if (preCheckError == true || !CheckOrder(ref portfolioName, exchangeName, symbol, orderAction, quantity, out var slippage, out message))
            {
                message = GetErrorOrderMessage(message, symbol, portfolioName, quantity, orderAction, orderType,
                       entryPrice, 0);

                report(0, markId, false, message);
                return;
            }

            #region slippage control
            // A stop with slippage becomes a stop-limit whose limit is stop ± slippage. For
            // example, a sell stop at 50 with slippage 0.5 has a limit of 49.5.
            if (orderType == OrderType.OT_Stop && UseSlippageForStopOrder && slippage > 0)
            {
                switch (orderAction)
                {
                    case OrderAction.OA_Buy:
                    case OrderAction.OA_Cover:
                        entryPrice = stopPrice + slippage;
                        orderType = OrderType.OT_StopLimit;
                        break;
                    case OrderAction.OA_Sell:
                    case OrderAction.OA_Short:
                        entryPrice = stopPrice - slippage;

                        orderType = OrderType.OT_StopLimit;
                        break;
                }
            }
            #endregion
            // Stop orders always use OEB_Partitionally and mmOrder false. stopPrice is sent with
            // the limit, which may have been derived above.
            Connection.placeOrder(portfolioName, exchangeName, symbol,
                                    orderAction, orderType,
                                    orderValidity, OrderCond.OC_None,
                                    entryPrice, stopPrice, quantity, null, null, 0,
                                    OrderExecBehavior.OEB_Partitionally, false, markId,
                                    report);
        }

        public void ExecuteTakeStopOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double priceTake, double priceStop, double priceLimit,
            OrderValidity orderValidity, Int64 markOrderId)
        {
            PExecuteTakeStopOrder(portfolioName, exchangeName, symbol, orderAction, quantity, priceTake, priceStop, priceLimit, orderValidity, markOrderId,
                CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        public void ExecuteTakeStopOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double priceTake, double priceStop, double priceLimit,
            OrderValidity orderValidity, Int64 markOrderId, OrderActionCallback reportCallback)
        {
            PExecuteTakeStopOrder(portfolioName, exchangeName, symbol, orderAction, quantity, priceTake, priceStop, priceLimit, orderValidity, markOrderId,
                CreatePinedOrderActionResult(reportCallback));
        }

        private void PExecuteTakeStopOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction,
            int quantity, double priceTake, double priceStop, double priceLimit,
            OrderValidity orderValidity,  Int64 markOrderId, OrderActionResult report)
        {
            // No order-type check here. A take-stop order goes straight to CheckOrder.
            string message;

			if (!CheckOrder(ref portfolioName, exchangeName, symbol, orderAction, quantity, out var slippage, out message))
            {
                // Rejections use the take-stop message hook, which receives both the take and stop
                // prices.
                message = GetErrorTakeStopOrderMessage(message, symbol, portfolioName, quantity, orderAction, priceTake, priceStop);

                report(0, markOrderId, false, message);
                return;
            }

            #region slippage control
            // A limit is derived only when the caller gave 0. An explicit priceLimit always wins.
            if (priceLimit == 0 && UseSlippageForStopOrder && slippage > 0)
            {
                switch (orderAction)
                {
                    case OrderAction.OA_Buy:
                    case OrderAction.OA_Cover:
                        priceLimit = priceStop + slippage;
                        break;
                    case OrderAction.OA_Sell:
                    case OrderAction.OA_Short:
                        priceLimit = priceStop - slippage;
                        break;
                }
            }
            #endregion
            // The three prices go to the server as given, with priceLimit possibly derived above.
            // mmOrder is always false.
            Connection.placeTakeStopOrder(portfolioName, exchangeName, symbol,
                                    orderAction, quantity, priceTake, priceStop, priceLimit,
                                    orderValidity, false, markOrderId, report);
        }

        public void ExecuteIQOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice, double stopPrice,
            OrderType orderType, OrderValidity orderValidity,
            OrderCond cond, string condExchange, string condSymbol, double condPrice, int markId = 0)
        {
            PExecuteIqOrder(portfolioName, exchangeName, symbol, orderAction, quantity, entryPrice, stopPrice, orderType, orderValidity,
                cond, condExchange, condSymbol, condPrice, markId, CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        public void ExecuteIQOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity, double entryPrice, double stopPrice,
            OrderType orderType, OrderValidity orderValidity,
            OrderCond cond, string condExchange, string condSymbol, double condPrice, int markId, OrderActionCallback reportCallback)
        {
            PExecuteIqOrder(portfolioName, exchangeName, symbol, orderAction, quantity, entryPrice, stopPrice, orderType, orderValidity,
                cond, condExchange, condSymbol, condPrice, markId, CreatePinedOrderActionResult(reportCallback));
        }

        private void PExecuteIqOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction,
            int quantity, double entryPrice, double stopPrice,
            OrderType orderType, OrderValidity orderValidity,
            OrderCond cond, string condExchange, string condSymbol, double condPrice, int mark_id, OrderActionResult report)
        {
            var message = "";
            bool preCheckError = false;
            // Only the two IQ types pass here.
            if (orderType != OrderType.OT_StopIQ && orderType != OrderType.OT_MarketIQ)
            {
                message = "Неверно указан тип приказа";
                preCheckError = true;
            }
            if (preCheckError == true || !CheckOrder(ref portfolioName, exchangeName, symbol, orderAction, quantity, out var slippage, out message))
            {
                message = GetErrorOrderMessage(message, symbol, portfolioName, quantity, orderAction, orderType,
                       entryPrice, 0);

                report(0, mark_id, false, message);
                return;
            }


            #region slippage control for market order
            // Same rule as for plain market orders, but the IQ market order becomes OT_StopIQ at
            // quote ± slippage.
            if (orderType == OrderType.OT_MarketIQ && UseSlippageForMarketOrder && slippage > 0)
            {
                var quote = GetLastQuote(symbol);
                switch (orderAction)
                {
                    case OrderAction.OA_Buy:
                    case OrderAction.OA_Cover:
                        if (quote.ask > 0)
                        {
                            entryPrice = quote.ask + slippage;
                            orderType = OrderType.OT_StopIQ;
                        }
                        break;
                    case OrderAction.OA_Sell:
                    case OrderAction.OA_Short:
                        if (quote.bid > 0)
                        {
                            entryPrice = quote.bid - slippage;
                            orderType = OrderType.OT_StopIQ;
                        }
                        break;
                }
            }
            #endregion

            // The condition, its exchange, symbol and price are passed through unchanged.
            Connection.placeOrder(portfolioName, exchangeName, symbol,
                                    orderAction, orderType,
                                    orderValidity, cond,
                                    entryPrice, stopPrice, quantity, condExchange, condSymbol, condPrice,
                                    OrderExecBehavior.OEB_Partitionally, false, mark_id, report);
        }

        public void ExecuteExpireOrder(string portfolioName, string exchangeName, string symbol, int quantity, int markId = 0)
        {
            PExecuteExpireOrder(portfolioName, exchangeName, symbol, quantity, markId, CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        public void ExecuteExpireOrder(string portfolioName, string exchangeName, string symbol, int quantity, int markId, OrderActionCallback reportCallback)
        {
            PExecuteExpireOrder(portfolioName, exchangeName, symbol, quantity, markId, CreatePinedOrderActionResult(reportCallback));
        }

        private void PExecuteExpireOrder(string portfolioName, string exchangeName, string symbol, int quantity, int markId, OrderActionResult report)
        {
            // Expire orders skip CheckOrder and have their own check, with no slippage.
            if (!CheckExpireOrder(ref portfolioName, exchangeName, out var message))
            {
                // CheckExpireOrder's message goes to the callback as it is, without a message
                // hook.
                report(0, markId, false, message);
                return;
            }

            // Expire orders carry no side or price. Only portfolio, exchange, symbol and quantity
            // are sent.
            Connection.placeExpireOrder(portfolioName, exchangeName, symbol, quantity, false, markId, report);
        }

        public void ExecuteIcebergOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, OrderValidity orderValidity, double entryPrice, int quantity, int quantityStep,
			int markId = 0)
        {
            PExecuteIcebergOrder(portfolioName, exchangeName, symbol, orderAction, orderValidity, entryPrice, quantity, quantityStep, markId, CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        public void ExecuteIcebergOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, OrderValidity orderValidity, double entryPrice, int quantity, int quantityStep,
			int markId, OrderActionCallback reportCallback)
        {
            PExecuteIcebergOrder(portfolioName, exchangeName, symbol, orderAction, orderValidity, entryPrice, quantity, quantityStep, markId, CreatePinedOrderActionResult(reportCallback));
        }

        private void PExecuteIcebergOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction, OrderValidity orderValidity, double entryPrice, int quantity, int quantityStep, int markId, OrderActionResult report)
        {
            if (!CheckOrder(ref portfolioName, exchangeName, symbol, orderAction, quantity, out var slippage, out var message))
            {
                // OT_Iceberg is named only for the message hook. The order itself goes through
                // placeIcebergOrder.
                message = GetErrorOrderMessage(message, symbol, portfolioName, quantity, orderAction, OrderType.OT_Iceberg,
                       entryPrice, 0);

                report(0, markId, false, message);
                return;
            }

            // quantityStep is passed through without any check here.
            Connection.placeIcebergOrder(portfolioName, exchangeName, symbol, orderAction, orderValidity, entryPrice, quantity, quantityStep, false, markId, report);
        }

        public void ExecuteRepoCCOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction,
            OrderValidity orderValidity, double entryPrice, int quantity, int mark_id = 0)
        {
            PExecuteRepoCcOrder(portfolioName, exchangeName, symbol, orderAction, orderValidity, entryPrice, quantity, mark_id, CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        public void ExecuteRepoCCOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction,
            OrderValidity orderValidity, double entryPrice, int quantity, int mark_id, OrderActionCallback reportCallback)
        {
            PExecuteRepoCcOrder(portfolioName, exchangeName, symbol, orderAction, orderValidity, entryPrice, quantity, mark_id, CreatePinedOrderActionResult(reportCallback));
        }

        private void PExecuteRepoCcOrder(string portfolioName, string exchangeName, string symbol, OrderAction orderAction,
            OrderValidity orderValidity, double entryPrice, int quantity, int mark_id, OrderActionResult report)
        {
            if (!CheckOrder(ref portfolioName, exchangeName, symbol, orderAction, quantity, out var slippage, out var message))
            {
                message = GetErrorOrderMessage(message, symbol, portfolioName, quantity, orderAction, OrderType.OT_RepoCC,
                       entryPrice, 0);

                report(0, mark_id, false, message);
                return;
            }

            // The order type is fixed to OT_RepoCC. The condition fields are empty strings and the
            // stop price is 0.
            Connection.placeOrder(portfolioName, exchangeName, symbol, orderAction, OrderType.OT_RepoCC, orderValidity,
                            OrderCond.OC_None, entryPrice, 0, quantity, "", "", 0, OrderExecBehavior.OEB_Partitionally,
                            false, mark_id, report);
        }

        public void CancelOrder(string portfolioName, Int64 orderId, string exchange, string security, OrderType type)
        {
            // A refused cancel returns before the callback is pinned, and the caller's callback is
            // never called.
            if (!CheckPreCancel(portfolioName, orderId, exchange, security, type))
            {
                return;
            }

            Connection.cancelOrder(portfolioName, exchange, security, type, orderId, CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        public void CancelOrder(string portfolioName, Int64 orderId, string exchange, string security, OrderType type, OrderActionCallback reportCallback)
        {
            if (!CheckPreCancel(portfolioName, orderId, exchange, security, type))
            {
                return;
            }

            Connection.cancelOrder(portfolioName, exchange, security, type, orderId, CreatePinedOrderActionResult(reportCallback));
        }

        /// <summary>
        /// The base version lets every cancel through.
        /// </summary>
        protected virtual bool CheckPreCancel(string portfolioName, Int64 orderId, string exchange, string security, OrderType type)
        {
            return true;
        }

        public void MoveOrder(string portfolio, long orderno, double price, int forced)
        {
            // Move requests skip any local check. The result goes to OrderPerformedCallback.
            Connection.moveOrder(portfolio, orderno, price, forced, false, CreatePinedOrderActionResult(OrderPerformedCallback));
        }

        public void MoveOrder(string portfolio, long orderno, double price, int forced, OrderActionCallback reportCallback)
        {
            Connection.moveOrder(portfolio, orderno, price, forced, false, CreatePinedOrderActionResult(reportCallback));
        }

        /// <summary>
        /// The base version accepts every order with zero slippage, so the slippage blocks never
        /// change an order unless this is overridden.
        /// </summary>
        protected virtual bool CheckOrder(ref string portfolioName, string exchangeName, string symbol, OrderAction orderAction, int quantity,
            out double slippage, out string message)
        {
            message = "OK";
            slippage = 0;
            return true;
        }

        protected virtual bool CheckExpireOrder(ref string portfolioName, string exchangeName, out string message)
        {
            message = "OK";
            return true;
        }

        /// <summary>
        /// Logs off only while connected, and leaves the Connection object and its handlers as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            if (CurrentConnectionState == Connection.ConnectionState.Connected)
            {
                Disconnect();
            }
        }

        #region Subriptions
        /// <summary>
        /// Keeps the listeners for one stream, keyed by Param1 (exchange or channel) and Param2
        /// (security). Storage holds the last value per security, so a new subscriber can get it at
        /// once.
        /// </summary>
        protected sealed class SubscriptionManager<TListener, TData>
        {
            /// <summary>
            /// True from Suspend until RestoreSubscriptions clears it. While it is set, Subscribe
            /// records listeners but sends no server request.
            /// </summary>
            public bool Suspended = false;
            /// <summary>
            /// One entry per listener and key. The same listener may appear under several keys.
            /// </summary>
            public readonly List<SubscriptionItem<TListener>> Listeners = new List<SubscriptionItem<TListener>>();
            /// <summary>
            /// Recursion is allowed because callbacks run under this lock, such as first updates in
            /// Subscribe and listener actions in OnNewValue. Those callbacks may call back into the
            /// manager on the same thread.
            /// </summary>
            public readonly ReaderWriterLockSlim Locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            /// <summary>
            /// In this class only the ticks and snapshot managers write here. Quotes keep their
            /// last values in Symbols.
            /// </summary>
            public readonly Dictionary<string, TData> Storage = new Dictionary<string, TData>();
            private readonly MatrixConnector parent;

            public SubscriptionManager(MatrixConnector parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// Suspended is written under a read lock. Readers and other Suspend calls can still
            /// run alongside, but a Subscribe holding the write lock is shut out.
            /// </summary>
            public void Suspend()
            {
                Locker.EnterReadLock();
                Suspended = true;
                Locker.ExitReadLock();
            }

            /// <summary>
            /// parameter1 and parameter2 are the value's own keys, matched against each entry's
            /// Param1 and Param2.
            /// </summary>
            public void OnNewValue(Action<TListener, TData> listenerAction, TData newValue, Action<TData, int> beginAction, Action<TData, int> postAction, string parameter1, string parameter2)
            {
                Locker.EnterReadLock();
                try
                {
                    // Count the listeners that match this value before any is notified, because
                    // beginAction uses it to set the reference count. An empty parameter matches
                    // every listener, so alerts (both null) count all subscribers.
                    var listenersCount = Listeners.Count(item => (string.IsNullOrWhiteSpace(parameter1) || item.Param1 == parameter1) && (string.IsNullOrWhiteSpace(parameter2) || item.Param2 == parameter2));

                    // Runs before dispatch so pooled data already holds listeners + 1 references
                    // when the first listener gets it. Set later, a listener could release it too
                    // early.
                    beginAction?.Invoke(newValue, listenersCount);

                    foreach (var listener in Listeners)
                    {
                        if (!string.IsNullOrWhiteSpace(parameter1) && listener.Param1 != parameter1)
                        {
                            continue;
                        }
                        if (!string.IsNullOrWhiteSpace(parameter2) && listener.Param2 != parameter2)
                        {
                            continue;
                        }
                        // A listener that has failed more than MaxErrorCount times in a row is
                        // skipped but stays in the list. Its count resets only on a successful
                        // call, which can no longer happen once it passes the limit.
                        if (listener.ErrorCount > MaxErrorCount)
                        {
                            continue;
                        }
                        try
                        {
                            // Only success touches ErrorCount here. A throwing action leaves the
                            // count as it was and passes the entry to OnListnerError.
                            listenerAction(listener.Listener, newValue);
                            listener.ErrorCount = 0;
                        }
                        catch (Exception exception)
                        {
                            parent.OnListnerError(listener, exception);
                        }
                    }

                    // Runs after dispatch so the new value replaces the stored one only once every
                    // listener has seen it. The storage holds the extra reference that beginAction
                    // added.
                    postAction?.Invoke(newValue, listenersCount);
                }
                finally
                {
                    Locker.ExitReadLock();
                }
            }

            public void Subscribe(TListener listener, Action<TListener> firstUpdateAction, Func<string, string, bool> subscribePredicate, Action<string, string> subscribeAction, string parameter1, string parameter2, bool useParameter1, bool useParameter2)
            {
                // Invalid arguments return silently, with no first update and no server request.
                if (listener == null)
                {
                    return;
                }
                if (useParameter1 && string.IsNullOrEmpty(parameter1))
                {
                    return;
                }
                if (useParameter2 && string.IsNullOrEmpty(parameter2))
                {
                    return;
                }
                Locker.EnterWriteLock();
                try
                {
                    // Take the listeners on the same key before adding, so we know whether this is
                    // the first one. Only the first subscriber on a key sends the subscribe
                    // request to the server.
                    var items = Listeners.Where(l => (!useParameter1 || l.Param1 == parameter1) && (!useParameter2 || l.Param2 == parameter2)).ToList();
                    var firstSubscriber = items.Count == 0;
                    // A second Subscribe of the same listener on the same key does nothing. It
                    // gets no duplicate entry and no second first update.
                    if (items.FirstOrDefault(l => l.Listener.Equals(listener)) != null)
                    {
                        return;
                    }
                    Listeners.Add(new SubscriptionItem<TListener>
                    {
                        Param1 = parameter1,
                        Param2 = parameter2,
                        ErrorCount = 0,
                        Listener = listener
                    });
                    // The first update runs for every new listener, even while Suspended, and runs
                    // under the write lock. It must not re-enter this manager from another thread.
                    if (firstUpdateAction != null)
                    {
                        firstUpdateAction(listener);
                    }
                    // While Suspended (from Suspend until RestoreSubscriptions), the listener is
                    // only recorded. RestoreSubscriptions later sends one server request per
                    // distinct key.
                    if (!firstSubscriber || Suspended)
                    {
                        return;
                    }
                    if (subscribePredicate != null && !subscribePredicate(parameter1, parameter2))
                    {
                        return;
                    }
                    try
                    {
                        // A failing server request goes to OnException and the listener stays
                        // registered. Later subscribers on the key send nothing, because they are
                        // not first.
                        subscribeAction(parameter1, parameter2);
                    }
                    catch (Exception ex)
                    {
                        parent.OnException(ex);
                    }
                }

                finally
                {
                    Locker.ExitWriteLock();
                }
            }

            public void Unsubscribe(TListener listener, Action<string, string> unsubscribeAction, string parameter1, string parameter2, bool useParameter1, bool useParameter2)
            {
                // Invalid arguments return silently and send no server unsubscribe.
                if (listener == null)
                {
                    return;
                }
                if (useParameter1 && string.IsNullOrEmpty(parameter1))
                {
                    return;
                }
                if (useParameter2 && string.IsNullOrEmpty(parameter2))
                {
                    return;
                }
                Locker.EnterWriteLock();
                try
                {
                    // Remove only the first matching entry. Subscribe never adds duplicates, so
                    // this is all of them.
                    var index = Listeners.FindIndex(l => (!useParameter1 || l.Param1 == parameter1) && (!useParameter2 || l.Param2 == parameter2) && l.Listener.Equals(listener));
                    if (index >= 0)
                    {
                        Listeners.RemoveAt(index);
                    }
                    // Tell the server to unsubscribe only when no listener is left on the key.
                    // This runs even if the listener was not found, as long as the key has no
                    // listeners.
                    index = Listeners.FindIndex(l => (!useParameter1 || l.Param1 == parameter1) && (!useParameter2 || l.Param2 == parameter2));
                    if (index == -1)
                    {
                        unsubscribeAction(parameter1, parameter2);
                    }
                }
                finally
                {
                    Locker.ExitWriteLock();
                }
            }

            public void UnsubscribeAll(TListener listener, Action<string, string> unsubscribeAction, bool useParameter1, bool useParameter2)
            {
                if (listener == null)
                {
                    return;
                }
                Locker.EnterWriteLock();
                try
                {
                    int index;
                    // Look the listener up again after each removal, because RemoveAt shifts the
                    // indexes. The loop ends when the listener is in no entry.
                    while ((index = Listeners.FindIndex(l => l.Listener.Equals(listener))) > -1)
                    {
                        var item = Listeners[index];
                        Listeners.RemoveAt(index);
                        // This is the same rule as in Unsubscribe. A key is released only when the
                        // last listener on it goes.
                        index = Listeners.FindIndex(l => (!useParameter1 || l.Param1 == item.Param1) && (!useParameter2 || l.Param2 == item.Param2));
                        if (index == -1)
                        {
                            unsubscribeAction(item.Param1, item.Param2);
                        }
                    }
                }
                finally
                {
                    Locker.ExitWriteLock();
                }
            }

            /// <summary>
            /// Uses the same key rules as Subscribe. With a key flag off, that parameter is
            /// ignored; with it on, an empty value gives false.
            /// </summary>
            public bool IsSubscribed(TListener listener, string parameter1, string parameter2, bool useParameter1, bool useParameter2)
            {
                if (listener == null)
                {
                    return false;
                }
                if (useParameter1 && string.IsNullOrEmpty(parameter1))
                {
                    return false;
                }
                if (useParameter2 && string.IsNullOrEmpty(parameter2))
                {
                    return false;
                }
                Locker.EnterReadLock();
                try
                {
                    return Listeners.Find(l => (!useParameter1 || l.Param1 == parameter1) && (!useParameter2 || l.Param2 == parameter2) && l.Listener.Equals(listener)) != null;
                }
                finally
                {
                    Locker.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Param1 and Param2 are stored as given, even when the manager ignores them for matching.
        /// </summary>
        protected sealed class SubscriptionItem<T>
        {
            public string Param1;

            public string Param2;

            public T Listener;

            /// <summary>
            /// Reset to 0 by every successful dispatch. OnNewValue skips the entry once this
            /// exceeds MaxErrorCount.
            /// </summary>
            public int ErrorCount;
        }

        /// <summary>
        /// OnNewValue calls this for each listener that throws. The base version ignores it.
        /// </summary>
        protected virtual void OnListnerError<TListener>(SubscriptionItem<TListener> subscriptionItem, Exception exception)
        {
        }
        #endregion
    }
}
