/*
 * Takes the client library's text records and turns them into model objects and connection events,
 * and sends requests to it. The constructor creates the queued client instance and hooks
 * OnDirectRecord into it. DoLogin and AbortConnection manage the connection state. Process() is
 * called repeatedly and dispatches queued records by their first field. It groups runs of trades,
 * orders, deals and positions so that each run is handed on as a single list. Request methods pass
 * their callback as a pointer-sized context in the record, and the server's reply (RES, PRES,
 * HIST, ALERTS, MSGS, DESCR) carries that context back. If sending fails, the same context is
 * taken back and its callback is invoked at once with a failure result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using jelly;
using PelraTro.Model;
using PelraTro.ObjectPool;
using static jelly.JellyClient;

namespace PelteTra
{
    /// <summary>
    /// The half of Connection that drives the client library: login and logoff, the queue that
    /// Process() hands on, and the subscribe, history, order, alert and message requests.
    /// </summary>
    public partial class Connection
    {
        /// <summary>
        /// The trading-server version from the LOGON record; Info only reports it while the state
        /// is CONNECTED.
        /// </summary>
        private string mTsVersion;
        /// <summary>
        /// EXCH, SEC and ACC records arrive before LOGON and collect in these lists until LOGON
        /// hands them on.
        /// </summary>
        private List<Security> mPendingSecurities = new List<Security>();
        private List<Exchange> mPendingExchanges = new List<Exchange>();
        private List<UserAccount> mPendingAccounts = new List<UserAccount>();

        public unsafe Connection(string version, eLogLevel level, eFlags flags)
        {
            mFlags = flags;
            mState = ConnectionState.DISCONNECTED;
            // Maps each eTextMessage to the text that getTextMessage presumably returns for
            // refusals, timeouts and disconnect reasons.
            mTextMessages = new Dictionary<eTextMessage, string>
            {
                { eTextMessage.MESSAGE_TIMEDOUT, "Превышено время ожидания ответа сервера" },
                { eTextMessage.MESSAGE_INTERNAL_ERROR, "Внутренняя ошибка" },
                { eTextMessage.MESSAGE_EXCHANGE_ACCESS_DENY, "Нет доступа к бирже" },
                { eTextMessage.MESSAGE_CONNECTION_CLOSED_BY_USER, "Соединение закрыто пользователем" },
                { eTextMessage.MESSAGE_CONNECTION_CLOSED_BY_SERVER, "Соединение закрыто сервером" },
                { eTextMessage.MESSAGE_CONNECTION_FAILED, "Нет соединения с сервером" },
                { eTextMessage.MESSAGE_PORTFOLIO_ACCESS_DENY, "Нет доступа к портфелю" }
            };
            mKnownExchangesList = new HashSet<string>();
            mQuotesSubscr = new HashSet<string>();
            mSubscriptions = new List<int>();
            // Every later call reaches the client through this handle, via the Client property.
            mQueuedInstance = JellyQueuedInstance.Create(version, (int)level);
            // The direct hook is installed before the portfolio groups are built, so that blocking
            // history replies can be completed off the queue from the start.
            Client.Direct = OnDirectRecord;
            mCommonPortfolioGroup = new PortfolioGroup(this, mQueuedInstance, flags);
            mRepoPortfolioGroup = new PortfolioRepoGroup(this, mQueuedInstance, flags);
            // The push timer measures the round trip and keeps the server time fresh.
            mPushTimer = new System.Timers.Timer(5000);
            // Every 5000 ms this sends PING with the local time. The timer is started only on
            // LOGON, and only if DISABLE_UPDATE_TIMER is not set.
            mPushTimer.Elapsed += (sender, e) => Client?.Send("PING", DateTime.Now);
        }

        /// <summary>
        /// The client is looked up from the queued instance on every access, not cached, so
        /// everything goes through mQueuedInstance until DisposeUnmanaged clears it.
        /// </summary>
        private unsafe JellyClient Client => JellyQueuedInstance.Get(mQueuedInstance);

        internal eFlags Flags => mFlags;

        /// <summary>
        /// A fresh snapshot of traffic, server time and ping, built from the client on each read.
        /// </summary>
        public ConnectionInfo Info
        {
            get
            {
                var client = Client;
                return new ConnectionInfo
                {
                    bytes_sent = (ulong)client.BytesSent,
                    bytes_received = (ulong)client.BytesReceived,
                    bytes_expanded = (ulong)client.BytesReceived,
                    server_time = client.ServerTime,
                    ping_ms = client.PingMs,
                    tsVersion = mState == ConnectionState.CONNECTED ? mTsVersion : null
                };
            }
        }

        /// <summary>
        /// Remembers the server and credentials, then silently drops any current connection (no
        /// user reason, no notification). The pending lists are replaced rather than cleared
        /// because LOGON gave the previous mPendingAccounts list itself to mAccounts, and clearing
        /// it would empty the accounts.
        /// </summary>
        private void DoLogin(string host, ushort port, string login, string pwd)
        {
            mLastServer = host;
            mLastPort = port;
            mLastLogin = login;
            mLastPass = pwd;
            AbortConnection(false, false);
            mStatus = new ConnectionStatus();
            mPendingSecurities = new List<Security>();
            mPendingExchanges = new List<Exchange>();
            mPendingAccounts = new List<UserAccount>();
            Client.Connect(host, port, login, pwd, (int)mFlags);
        }

        /// <summary>
        /// With byUser set, the status records a user disconnect before anything else, so the later
        /// notification uses that text. The disconnect notification fires only when notify is set
        /// and the state was not already DISCONNECTED, so repeated aborts report at most once.
        /// </summary>
        private void AbortConnection(bool byUser, bool notify)
        {
            if (byUser)
            {
                mStatus.errorCode = ConnectionStatus.ErrorCode.USER_DISCONNECT;
                mStatus.systemCode = 0;
                mStatus.errorText = getTextMessage(eTextMessage.MESSAGE_CONNECTION_CLOSED_BY_USER);
            }
            Client?.Disconnect();
            if (mTimerStarted)
            {
                mPushTimer.Stop();
                mTimerStarted = false;
            }
            // The quote-subscription set is emptied so that after a reconnect subscribeQuotes
            // sends SUB again for every pair.
            lock (mQuotesSubscr)
                mQuotesSubscr.Clear();
            CleanPortfolioSubscribers();
            var previous = mState;
            mState = ConnectionState.DISCONNECTED;
            if (notify && previous != ConnectionState.DISCONNECTED)
            {
                // Without an error text recorded in the status, the log falls back to the
                // closed-by-server message.
                FireLogEvent(string.IsNullOrEmpty(mStatus.errorText) ? getTextMessage(eTextMessage.MESSAGE_CONNECTION_CLOSED_BY_SERVER) : mStatus.errorText);
                FireConnectionStateChanged(ConnectionState.DISCONNECTED);
            }
        }

        private unsafe void DisposeUnmanaged()
        {
            // Frees the queued client instance; the Client property then has no instance to
            // resolve.
            JellyQueuedInstance.Destroy(mQueuedInstance);
            mQueuedInstance = null;
        }

        /// <summary>
        /// Hands on what arrived since the last call, on the calling (GUI) thread. Runs of records of
        /// one kind for one portfolio or security go on as one list.
        /// </summary>
        public void Process()
        {
            var client = Client;
            // The count is taken once at the start, so at most that many records are dispatched
            // per call, and a steady stream cannot keep Process from returning. A record's
            // exception is traced with its kind and the loop moves on.
            for (var count = client.Count; count > 0 && client.TryDequeue(out var record); count--)
            {
                try
                {
                    Dispatch(client, record);
                }
                catch (Exception e)
                {
                    Trace.TraceError("Connection.Process " + record[0] + ": " + e.Message);
                }
            }
        }

        /// <summary>
        /// Collects queued records that follow first and match its kind and field 1; with keyFields
        /// 2 they must also match field 2. For example, with first "T,MOEX,SBER" and the queue
        /// holding "T,MOEX,SBER", "T,MOEX,GAZP", the run has two records and the GAZP record stays
        /// queued. The run stops at the first record that does not match or at an empty queue.
        /// </summary>
        private List<string[]> TakeRun(JellyClient client, string[] first, int keyFields = 1)
        {
            var run = new List<string[]> { first };
            while (client.TryPeek(out var next) && next[0] == first[0] && next[1] == first[1] && (keyFields < 2 || next[2] == first[2]) && client.TryDequeue(out next))
                run.Add(next);
            return run;
        }

        /// <summary>
        /// Switches on the record kind in field 0; an unknown kind is ignored. Field positions are
        /// fixed per kind, and Text, Long, Number and Time convert single fields.
        /// </summary>
        private unsafe void Dispatch(JellyClient client, string[] r)
        {
            switch (r[0])
            {
                case "LOG":
                    FireLogEvent(Text(r[1]));
                    break;
                case "CONNECTING":
                    // A fresh connect is not told: the connector counts itself connecting from its own
                    // Connect, and takes every state but Connected for a lost connection.
                    mState = ConnectionState.CONNECTION_INITIATED;
                    break;
                case "NETERR":
                    // Field 1 holds the numeric code and field 2 the text, the reverse of the
                    // order passed to the handler.
                    ProcessNetworkError(Text(r[2]), (int)Long(r[1]), eFeedType.FEED_LOGON);
                    break;
                case "ERR":
                    FeedErrorDetected(Text(r[2]), (int)Long(r[1]), eFeedType.FEED_LOGON);
                    break;
                case "EXCH":
                    mPendingExchanges.Add(new Exchange { name = Text(r[1]), code = Text(r[2]), description = Text(r[3]) });
                    break;
                case "SEC":
                    mPendingSecurities.Add(ReadSecurity(r));
                    break;
                case "ACC":
                    mPendingAccounts.Add(new UserAccount { portfolio = Text(r[1]), name = Text(r[2]), exchange = Text(r[3]), edpId = Text(r[4]), no = Text(r[5]) });
                    break;
                case "LOGON":
                    mTsVersion = Text(r[1]);
                    // Field 3 is a comma-separated exchange list with empty entries dropped. For
                    // example, "MOEX,,SPB" gives {MOEX, SPB}, which IsAllowedExchange presumably
                    // checks in SendOrder.
                    mKnownExchangesList = new HashSet<string>(Text(r[3]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    // The accounts collected from ACC records become the live list, which is why
                    // DoLogin replaces the pending list rather than clearing it.
                    mAccounts = mPendingAccounts;
                    mState = ConnectionState.CONNECTED;
                    if ((mFlags & eFlags.DISABLE_UPDATE_TIMER) == 0)
                    {
                        mPushTimer.Start();
                        mTimerStarted = true;
                    }
                    // Securities and exchanges are handed on only after the state is CONNECTED.
                    NotifySecurities(mPendingSecurities, mPendingExchanges);
                    break;
                case "Q":
                    FirePricesCb(new Quote
                    {
                        exchange_name = Text(r[1]), security_name = Text(r[2]), bid = Number(r[3]), ask = Number(r[4]), last = Number(r[5]),
                        open = Number(r[6]), high = Number(r[7]), low = Number(r[8]), close = Number(r[9]), volume = Number(r[10]),
                        status = (PelviZa.SecurityProperty.ExchangeStatus)Long(r[11]), go_buy = Number(r[12]), go_sell = Number(r[13])
                    });
                    break;
                case "T":
                    // Trades are grouped by exchange and security (two key fields), so one
                    // callback gets all consecutive ticks of one instrument in a pooled array
                    // chunk.
                    var ticks = TakeRun(client, r, 2);
                    var trades = ConcurrentArraySegmentManager<Trade>.Instance.GetArrayChunk(ticks.Count);
                    for (var i = 0; i < ticks.Count; i++)
                    {
                        var t = ticks[i];
                        trades[i] = new Trade
                        {
                            exchange_name = Text(t[1]), security_name = Text(t[2]), datetime = Time(t[3]), price = Number(t[4]),
                            volume = Number(t[5]), tradeno = Long(t[6]), buySell = (MyOrder.OrderAction)Long(t[7])
                        };
                    }
                    FireTradesCb(trades);
                    break;
                case "D":
                    FireBidAsksCb(ReadSnapshot(r));
                    break;
                case "O":
                    // Runs are grouped by portfolio (field 1) only; each record's field 2 holds
                    // nested records, and the first of them is the order. The same pattern is used
                    // for MT, P and CP below.
                    mCommonPortfolioGroup.NotifyMyOrders(Text(r[1]), TakeRun(client, r).Select(x => ReadOrder(Text(r[1]), Records(x[2])[0])).ToList());
                    break;
                case "MT":
                    mCommonPortfolioGroup.NotifyMyTrades(Text(r[1]), TakeRun(client, r).Select(x => ReadTrade(Text(r[1]), Records(x[2])[0])).ToList());
                    break;
                case "P":
                    mCommonPortfolioGroup.NotifyOpenPos(Text(r[1]), TakeRun(client, r).Select(x => ReadOpenPos(Text(r[1]), Records(x[2])[0])).ToList());
                    break;
                case "CP":
                    mCommonPortfolioGroup.NotifyMyClosePos(Text(r[1]), TakeRun(client, r).Select(x => ReadClosePos(Text(r[1]), Records(x[2])[0])).ToList());
                    break;
                case "M":
                    mCommonPortfolioGroup.NotifyMyPortfolio(Text(r[1]), ReadPortfolio(Records(r[2])[0]));
                    break;
                case "RES":
                    // Field 1 carries the context that SendOrder, cancelOrder or moveOrder
                    // created, so the reply reaches the callback of that request; field 4 is "1"
                    // for success.
                    OrderActionResultFromPointer(Context(r[1]))?.Invoke(Long(r[2]), Long(r[3]), r[4] == "1", Text(r[5]));
                    break;
                case "PRES":
                    PortfolioActionResultFromPointer(Context(r[1]))?.Invoke(Text(r[2]), Text(r[3]), Text(r[4]), Text(r[5]));
                    break;
                case "HIST":
                    // The server sends the newest bar first, and a callback gets them so.
                    var history = HistoryBarsRequestFromPointer(Context(r[1]));
                    // A nonzero error code in field 2 gives the callback an empty chunk rather
                    // than null.
                    var bars = Long(r[2]) == 0 ? ReadBars(r[4]) : ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(0);
                    history?.Callback?.Invoke(bars);
                    break;
                case "ALERTS":
                    var alerts = AlertsRequestFromPointer(Context(r[1]));
                    alerts?.Callback?.Invoke(Records(r[2]).Select(ReadAlert).ToList());
                    break;
                case "MSGS":
                    var messages = MessagesRequestFromPointer(Context(r[1]));
                    messages?.Callback?.Invoke(Text(r[2]), Records(r[3]).Select(m => new SmartMessage
                    {
                        id = Long(m[0]), datetime = Time(m[1]), sender = Text(m[2]), title = Text(m[3]), body = Text(m[4])
                    }).ToList());
                    break;
                case "NEWMSG":
                    NotifyMessages(Text(r[1]), (int)Long(r[2]), Long(r[3]));
                    break;
                case "DESCR":
                    GetOrderCancelDescrFromPointer(Context(r[1]))?.Invoke(Long(r[2]), Text(r[3]));
                    break;
            }
        }

        /// <summary>
        /// Runs on the client's reading thread: a blocking history request is completed here, since
        /// its caller waits and may be the thread that would run Process().
        /// </summary>
        private unsafe bool OnDirectRecord(string[] r)
        {
            // Returns false for every record except HIST with a nonzero context, and also for
            // asynchronous requests, which are left for Dispatch.
            if (r[0] != "HIST" || Long(r[1]) == 0)
                return false;
            // isAsync is read directly from the GC handle before the request is taken with
            // HistoryBarsRequestFromPointer, so an asynchronous request is never taken here.
            if (((HistoryBarsRequest)GCHandle.FromIntPtr(new IntPtr(Long(r[1]))).Target).isAsync)
                return false;
            var request = HistoryBarsRequestFromPointer(Context(r[1]));
            request.ErrorCode = (int)Long(r[2]);
            request.ErrorString = Text(r[3]);
            // On error DataBack stays null, and requestHistory throws with ErrorString and
            // ErrorCode instead of reading it.
            request.DataBack = request.ErrorCode == 0 ? ReadBars(r[4]) : null;
            // Releases the thread blocked in the synchronous requestHistory.
            request.WaitEvent.Set();
            return true;
        }

        /// <summary>
        /// Turns a context field, sent as a long by a request method, back into the pointer that
        /// the *FromPointer helpers take.
        /// </summary>
        private static unsafe void* Context(string field) => new IntPtr(Long(field)).ToPointer();

        /// <summary>
        /// Field 2 gives both code and tiker. An empty field 6 gives secTypeId '\0', and the face
        /// value is kept both truncated to long and as a double. The currencies are always RUB.
        /// </summary>
        private static Security ReadSecurity(string[] r)
        {
            var security = new Security
            {
                exchange_name = Text(r[1]), code = Text(r[2]), tiker = Text(r[2]), short_name = Text(r[3]), latin_name = Text(r[4]),
                security_type = Text(r[5]), secTypeId = r[6].Length > 0 ? r[6][0] : '\0', decimals = (int)Long(r[8]),
                lot_size = Number(r[9]), punkt = Number(r[10]), face_value = (long)Number(r[11]), face_value_float = Number(r[11]),
                currency_name = "RUB", face_currency = "RUB", matrixid = (int)Long(r[13]), status = Security.SecurityStatus.ACTIVE
            };
            // The raw field is tested, so maturity stays unset when field 12 is empty, and it is
            // parsed with the invariant culture.
            if (r[12].Length > 0)
                security.maturity = DateTime.Parse(Text(r[12]), System.Globalization.CultureInfo.InvariantCulture);
            // The step is worked out only after decimals and exchange_name are set, since GetStep
            // takes them; SetType runs last, on the complete security.
            security.step = GetStep(Number(r[7]), security.decimals, security.exchange_name);
            security.SetType();
            return security;
        }

        /// <summary>
        /// Field 3 holds the levels as records of side ("A" or "B"), price and volume. Asks are
        /// sorted by rising price and bids by falling price, so each list starts at the best price.
        /// For example, asks at 101 and 100 become 100, 101.
        /// </summary>
        private static DomSnapshot ReadSnapshot(string[] r)
        {
            var levels = Records(r[3]);
            var unsorted = ConcurrentArraySegmentManager<DomLevel>.Instance.GetArrayChunk(levels.Length);
            var asks = levels.Where(l => l[0] == "A").Select(l => new DomLevel { AskBid = 'A', Price = Number(l[1]), Volume = Number(l[2]) }).OrderBy(l => l.Price).ToList();
            var bids = levels.Where(l => l[0] == "B").Select(l => new DomLevel { AskBid = 'B', Price = Number(l[1]), Volume = Number(l[2]) }).OrderByDescending(l => l.Price).ToList();
            // The unsorted chunk keeps the levels in the order the server sent them, alongside the
            // sorted sides.
            for (var i = 0; i < levels.Length; i++)
                unsorted[i] = new DomLevel { AskBid = levels[i][0][0], Price = Number(levels[i][1]), Volume = Number(levels[i][2]) };
            // The snapshot object comes from a pool and is filled by Reset; bids are passed before
            // asks.
            var snapshot = DirtyPoolHelper.Get<DomSnapshot>();
            snapshot.Reset(Sorted(bids, out var maxBids), Sorted(asks, out var maxAsks), Text(r[1]), Text(r[2]), maxBids, maxAsks, unsorted);
            return snapshot;
        }

        /// <summary>Levels from the best price outwards, with their running volume.</summary>
        private static ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper Sorted(List<DomLevel> levels, out int maxIndex)
        {
            // SumVolume is the running total from the best level outwards, and maxIndex is the
            // first level with the largest volume. For example, volumes 5, 3, 7 give sums 5, 8, 15
            // and maxIndex 2. An empty list gives maxIndex -1 and an empty chunk.
            var chunk = ConcurrentArraySegmentManager<DomLevel>.Instance.GetArrayChunk(levels.Count);
            double sum = 0;
            maxIndex = -1;
            for (var i = 0; i < levels.Count; i++)
            {
                var level = levels[i];
                sum += level.Volume;
                level.SumVolume = sum;
                chunk[i] = level;
                if (maxIndex < 0 || level.Volume > levels[maxIndex].Volume)
                    maxIndex = i;
            }
            return chunk;
        }

        /// <summary>
        /// Each record is time, open, high, low, close and volume. The bars stay in the order
        /// received, which the HIST comment gives as newest first.
        /// </summary>
        private static ConcurrentArraySegment<Bar>.ArrayChunkWrapper ReadBars(string field)
        {
            var records = Records(field);
            var bars = ConcurrentArraySegmentManager<Bar>.Instance.GetArrayChunk(records.Length);
            for (var i = 0; i < records.Length; i++)
            {
                var b = records[i];
                bars[i] = new Bar { datetime = Time(b[0]), open = Number(b[1]), high = Number(b[2]), low = Number(b[3]), close = Number(b[4]), volume = Number(b[5]) };
            }
            return bars;
        }

        /// <summary>
        /// Field 0 gives both id and orderno, and sorderno is always empty.
        /// </summary>
        private static MyOrder ReadOrder(string portfolio, string[] o) => new MyOrder
        {
            portfolio = portfolio, id = Long(o[0]), orderno = Long(o[0]), exchange = Text(o[1]), security = Text(o[2]),
            action = (MyOrder.OrderAction)Long(o[3]), type = (MyOrder.OrderType)Long(o[4]), state = (MyOrder.OrderState)Long(o[5]),
            price = Number(o[6]), priceStop = Number(o[7]), amount = Number(o[8]), executed = Number(o[9]),
            validity = (MyOrder.OrderValidity)Long(o[10]), cond = (MyOrder.OrderCond)Long(o[11]), condSecurity = Text(o[12]),
            condVal = Number(o[13]), dateTime = Time(o[14]), mark_order_id = Long(o[15]), behavior = (MyOrder.OrderExecBehavior)Long(o[16]),
            version = (int)Long(o[17]), cancelDescr = Text(o[18]), sorderno = ""
        };

        /// <summary>
        /// settledate is the date part of the trade time in field 7.
        /// </summary>
        private static MyTrade ReadTrade(string portfolio, string[] t) => new MyTrade
        {
            portfolio = portfolio, tradeno = Long(t[0]), orderno = Long(t[1]), exchange = Text(t[2]), security = Text(t[3]),
            action = (int)Long(t[4]), price = Number(t[5]), amount = Number(t[6]), datetime = Time(t[7]), settledate = Time(t[7]).Date
        };

        /// <summary>
        /// Every position is marked as a net position, with the security as its net-position id.
        /// </summary>
        private static OpenPos ReadOpenPos(string portfolio, string[] p) => new OpenPos
        {
            portfolio = portfolio, exchange = Text(p[0]), security = Text(p[1]), type = (OpenPos.OpenType)Long(p[2]), amount = Number(p[3]),
            averagePrice = Number(p[4]), price = Number(p[5]), profit = Number(p[6]), Bid = Number(p[7]), Ask = Number(p[8]),
            settledate = Time(p[9]).Date, isNettoPos = true, nettoPosId = Text(p[1])
        };

        private static ClosePos ReadClosePos(string portfolio, string[] c) => new ClosePos
        {
            portfolio = portfolio, exchange = Text(c[0]), security = Text(c[1]), amount = Number(c[2]), priceBuy = Number(c[3]),
            priceSell = Number(c[4]), postime = Time(c[5]), buyOrder = Long(c[6]), sellOrder = Long(c[7])
        };

        /// <summary>
        /// Field 1 fills cash, saldoCash and pureMoney alike.
        /// </summary>
        private static Portfolio ReadPortfolio(string[] m) => new Portfolio
        {
            name = Text(m[0]), cash = Number(m[1]), saldoCash = Number(m[1]), pureMoney = Number(m[1]), positions = Number(m[2]),
            variationMargin = Number(m[3]), totalAssets = Number(m[4]), minimalMargin = Number(m[5]), liquidationValue = Number(m[6]),
            leverage = Number(m[7]), comissTotal = Number(m[8]), settledate = Time(m[9])
        };

        /// <summary>
        /// The fifteen fields are mapped by fixed position; flags, status, field and condition are
        /// enum values sent as numbers.
        /// </summary>
        private static Alert ReadAlert(string[] a) => new Alert
        {
            alertno = Long(a[0]), exchange = Text(a[1]), security = Text(a[2]), status = (Alert.AlertStatus)Long(a[3]), workspace = Text(a[4]),
            sound = Text(a[5]), email = Text(a[6]), sms = Text(a[7]), cond_value = Number(a[8]), fired = Time(a[9]), fired_value = Number(a[10]),
            flags = (Alert.AlertFlags)Long(a[11]), created = Time(a[12]), days = (int)Long(a[13]), field = (Alert.AlertField)Long(a[14]),
            cond = (Alert.AlertCondition)Long(a[15])
        };

        // ---- feeds and channels ----
        public void subscribeQuotes(string exchange, string security)
        {
            // The set holds "exchange|security" keys, so only the first subscribe for a pair sends
            // SUB. A second call returns without sending.
            lock (mQuotesSubscr)
            {
                if (!mQuotesSubscr.Add(exchange + "|" + security))
                    return;
            }
            Client.Send("SUB", "Q", exchange, security);
        }

        public void unsubscribeQuotes(string exchange, string security)
        {
            lock (mQuotesSubscr)
                mQuotesSubscr.Remove(exchange + "|" + security);
            // UNSUB is always sent, even for a pair that was never in the set.
            Client.Send("UNSUB", "Q", exchange, security);
        }

        public void subscribeTrades(string exchange, string security) => Client.Send("SUB", "T", exchange, security);

        public void unsubscribeTrades(string exchange, string security) => Client.Send("UNSUB", "T", exchange, security);

        public void subscribeBidasks(string exchange, string security) => Client.Send("SUB", "D", exchange, security);

        public void unsubscribeBidasks(string exchange, string security) => Client.Send("UNSUB", "D", exchange, security);

        public void SubscribeMessages(string channel) => Client.Send("SUB", "C", channel, "");

        public void UnsubscribeMessages(string channel) => Client.Send("UNSUB", "C", channel, "");

        /// <summary>
        /// The portfolio names go out as a single field joined by "|".
        /// </summary>
        public void PortfoliosMassRequest(IEnumerable<string> portfolios) => Client.Send("PFREQ", string.Join("|", portfolios));

        // ---- history ----
        public unsafe ConcurrentArraySegment<Bar>.ArrayChunkWrapper requestHistory(string exchange, string security, Bar.BarsInterval interval, DateTime from, int count)
        {
            // A blocking request: the reply is completed by OnDirectRecord, which sets WaitEvent.
            var request = new HistoryBarsRequest { WaitEvent = new AutoResetEvent(false), isAsync = false };
            var context = HistoryBarsRequestToPointer(request);
            if (!Client.Send("HIST", (long)context, exchange, security, (long)interval, from, count))
            {
                // On a failed send the context is taken back before throwing, since no reply will
                // ever come for it.
                HistoryBarsRequestFromPointer(context);
                throw new JellyException(getTextMessage(eTextMessage.MESSAGE_CONNECTION_FAILED), (int)ConnectionStatus.ErrorCode.NETWORK_ERROR);
            }
            // After 30000 ms without a reply this throws the timeout text with the INTERNAL code.
            // An error code in the reply throws the server's text and code instead.
            if (!request.WaitEvent.WaitOne(30000))
                throw new JellyException(getTextMessage(eTextMessage.MESSAGE_TIMEDOUT), (int)ConnectionStatus.ErrorCode.INTERNAL);
            if (request.ErrorCode != 0)
                throw new JellyException(request.ErrorString, request.ErrorCode);
            return request.DataBack;
        }

        /// <summary>
        /// The non-blocking form: the reply reaches callback through Dispatch's HIST case, and only
        /// a failed send throws.
        /// </summary>
        public unsafe void requestHistory(string exchange, string security, Bar.BarsInterval interval, DateTime from, int count, GetHistoryBarsResult callback)
        {
            var context = HistoryBarsRequestToPointer(new HistoryBarsRequest { Callback = callback, isAsync = true });
            if (!Client.Send("HIST", (long)context, exchange, security, (long)interval, from, count))
            {
                HistoryBarsRequestFromPointer(context);
                throw new JellyException(getTextMessage(eTextMessage.MESSAGE_CONNECTION_FAILED), (int)ConnectionStatus.ErrorCode.NETWORK_ERROR);
            }
        }

        // ---- orders ----
        private unsafe void SendOrder(string portfolio, string exchange, string security, MyOrder.OrderAction action, MyOrder.OrderType type,
            MyOrder.OrderValidity validity, MyOrder.OrderCond cond, double price, double stopPrice, double amount, string condExchange,
            string condSecurity, double condValue, MyOrder.OrderExecBehavior behavior, long markId, double takePrice, double step, OrderActionResult reportFunc)
        {
            // Checks run in order: connection, then portfolio access, then exchange access. The
            // first refusal found is the one reported.
            string refusal = null;
            if (mState != ConnectionState.CONNECTED)
                refusal = getTextMessage(eTextMessage.MESSAGE_CONNECTION_FAILED);
            else if (!IsAllowedAccount(portfolio))
                refusal = getTextMessage(eTextMessage.MESSAGE_PORTFOLIO_ACCESS_DENY);
            else if (!IsAllowedExchange(exchange))
                refusal = getTextMessage(eTextMessage.MESSAGE_EXCHANGE_ACCESS_DENY);
            // The context is created even for a refused order, so the report goes through the same
            // take-back path as a failed send. The callback then gets order id 0, the markId and
            // false.
            var context = OrderActionResultToPointer(reportFunc);
            // With a refusal the && stops before Send, so nothing reaches the server.
            if (refusal == null && Client.Send("ORDER", (long)context, portfolio, exchange, security, action, type, validity, cond, price, stopPrice, amount,
                    condExchange, condSecurity, condValue, behavior, markId, takePrice, step, EXT_ID_SMX))
                return;
            OrderActionResultFromPointer(context)?.Invoke(0, markId, false, refusal ?? getTextMessage(eTextMessage.MESSAGE_CONNECTION_FAILED));
        }

        /// <summary>
        /// A plain order: take price and iceberg step are sent as 0.
        /// </summary>
        public void placeOrder(string portfolio, string exchange, string security, MyOrder.OrderAction action, MyOrder.OrderType type,
            MyOrder.OrderValidity validity, MyOrder.OrderCond cond, double price, double stopPrice, double amount, string condExchange = null,
            string condSecurity = null, double condValue = 0, MyOrder.OrderExecBehavior behavior = MyOrder.OrderExecBehavior.OEB_NORMAL,
            bool mmOrder = false, int markId = 0, OrderActionResult reportFunc = null)
        {
            SendOrder(portfolio, exchange, security, action, type, validity, cond, price, stopPrice, amount, condExchange, condSecurity, condValue,
                behavior, markId, 0, 0, reportFunc);
        }

        /// <summary>
        /// limitPrice is sent as the order price, quantity as the amount and markOrderId as the
        /// mark id. There is no condition.
        /// </summary>
        public void placeTakeStopOrder(string portfolio, string exchange, string security, MyOrder.OrderAction action, int quantity, double takePrice,
            double stopPrice, double limitPrice, MyOrder.OrderValidity validity, bool mmOrder, long markOrderId, OrderActionResult reportFunc)
        {
            SendOrder(portfolio, exchange, security, action, MyOrder.OrderType.ST_ORDER_TYPE_SPOTLOSS_TAKEPROFIT, validity, MyOrder.OrderCond.OC_None,
                limitPrice, stopPrice, quantity, null, null, 0, MyOrder.OrderExecBehavior.OEB_NORMAL, markOrderId, takePrice, 0, reportFunc);
        }

        /// <summary>
        /// Sent with action Unknown, GTC validity and zero prices; only the quantity and mark id
        /// vary.
        /// </summary>
        public void placeExpireOrder(string portfolio, string exchange, string security, int quantity, bool mmOrder, int markId, OrderActionResult reportFunc)
        {
            SendOrder(portfolio, exchange, security, MyOrder.OrderAction.Unknown, MyOrder.OrderType.ST_ORDER_TYPE_EXPIRY_ORDER,
                MyOrder.OrderValidity.GTC, MyOrder.OrderCond.OC_None, 0, 0, quantity, null, null, 0, MyOrder.OrderExecBehavior.OEB_NORMAL, markId, 0, 0, reportFunc);
        }

        /// <summary>
        /// The iceberg's visible step goes in the step field; there is no stop price and no
        /// condition.
        /// </summary>
        public void placeIcebergOrder(string portfolio, string exchange, string security, MyOrder.OrderAction action, MyOrder.OrderValidity validity,
            double price, int quantity, int step, bool mmOrder, int markId, OrderActionResult reportFunc)
        {
            SendOrder(portfolio, exchange, security, action, MyOrder.OrderType.ST_ORDER_TYPE_ICEBERG, validity, MyOrder.OrderCond.OC_None, price, 0,
                quantity, null, null, 0, MyOrder.OrderExecBehavior.OEB_NORMAL, markId, 0, step, reportFunc);
        }

        /// <summary>
        /// If the send fails, the callback gets orderId, 0, false and the connection-failed text.
        /// </summary>
        public unsafe void cancelOrder(string portfolio, string exchange, string security, MyOrder.OrderType type, long orderId, OrderActionResult reportFunc)
        {
            var context = OrderActionResultToPointer(reportFunc);
            if (!Client.Send("CANCEL", (long)context, portfolio, orderId))
                OrderActionResultFromPointer(context)?.Invoke(orderId, 0, false, getTextMessage(eTextMessage.MESSAGE_CONNECTION_FAILED));
        }

        /// <summary>
        /// forced is passed through unchanged; a failed send reports to the callback like
        /// cancelOrder does.
        /// </summary>
        public unsafe void moveOrder(string portfolio, long orderno, double price, int forced, bool mmOrder, OrderActionResult reportFunc)
        {
            var context = OrderActionResultToPointer(reportFunc);
            if (!Client.Send("MOVE", (long)context, portfolio, orderno, price, forced))
                OrderActionResultFromPointer(context)?.Invoke(orderno, 0, false, getTextMessage(eTextMessage.MESSAGE_CONNECTION_FAILED));
        }

        /// <summary>
        /// If the send fails, the callback gets the order id and an empty description.
        /// </summary>
        public unsafe void getOrderCancelDescr(long orderId, GetOrderCancelDescr callback)
        {
            var context = GetOrderCancelDescrToPointer(callback);
            if (!Client.Send("DESCR", (long)context, orderId))
                GetOrderCancelDescrFromPointer(context)?.Invoke(orderId, string.Empty);
        }

        // ---- alerts and messages ----
        public unsafe void addAlert(string portfolio, string exchange, string security, long alertno, Alert.AlertField field, Alert.AlertCondition cond,
            double value, int days, Alert.AlertFlags flags, string workspace, string sound, string email, string sms, PortfolioActionResult result)
        {
            // The reply, or a failed send, reports portfolio, exchange, security and a text to
            // result.
            var context = PortfolioActionResultToPointer(result);
            if (!Client.Send("ALERTADD", (long)context, portfolio, exchange, security, alertno, field, cond, value, days, flags, workspace, sound, email, sms))
                PortfolioActionResultFromPointer(context)?.Invoke(portfolio, exchange, security, getTextMessage(eTextMessage.MESSAGE_CONNECTION_FAILED));
        }

        public unsafe void removeAlert(string portfolio, long alertno, PortfolioActionResult result)
        {
            var context = PortfolioActionResultToPointer(result);
            // Exchange and security are reported as empty strings, since only the alert number is
            // sent.
            if (!Client.Send("ALERTDEL", (long)context, portfolio, alertno))
                PortfolioActionResultFromPointer(context)?.Invoke(portfolio, string.Empty, string.Empty, getTextMessage(eTextMessage.MESSAGE_CONNECTION_FAILED));
        }

        /// <summary>
        /// Returns alerts from fromNo onward through Dispatch's ALERTS case; a failed send gives
        /// the callback an empty list.
        /// </summary>
        public unsafe void getAlerts(long fromNo, GetAlertResult callback)
        {
            var context = AlertsRequestToPointer(new AlertsRequest { Callback = callback, isAsync = true });
            if (!Client.Send("ALERTS", (long)context, fromNo))
                AlertsRequestFromPointer(context).Callback?.Invoke(new List<Alert>());
        }

        /// <summary>
        /// "I" marks the range as message ids. A failed send gives the callback the channel and an
        /// empty list.
        /// </summary>
        public unsafe void getMessages(string channel, long fromId, long toId, GetMessageResult callback)
        {
            var context = MessagesRequestToPointer(new MessagesRequest { Callback = callback, isAsync = true });
            if (!Client.Send("MSGS", (long)context, channel, "I", fromId, toId))
                MessagesRequestFromPointer(context).Callback?.Invoke(channel, new List<SmartMessage>());
        }

        /// <summary>
        /// "D" marks the range as dates, with the same failure handling as the id form.
        /// </summary>
        public unsafe void getMessages(string channel, DateTime from, DateTime to, GetMessageResult callback)
        {
            var context = MessagesRequestToPointer(new MessagesRequest { Callback = callback, isAsync = true });
            if (!Client.Send("MSGS", (long)context, channel, "D", from, to))
                MessagesRequestFromPointer(context).Callback?.Invoke(channel, new List<SmartMessage>());
        }
    }
}
