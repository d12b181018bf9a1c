/*
 * Declares the contract a market connection exposes to the rest of the program: connection
 * lifecycle, reference-data lookups, market-data subscriptions, portfolio listening, order entry
 * and history bars. Pushed data reaches consumers through the subscriber interfaces and callback
 * delegates declared alongside it, and most subscriptions are keyed by exchange and security plus
 * the listener instance. Each order kind has an overload that adds a trailing OrderActionCallback
 * to report the outcome. The interface extends IDisposable, so whoever creates an instance owns
 * its lifetime. Nullable annotations are on, so only members marked with ? are declared to accept
 * or return null.
 */
#nullable enable
using System;
using System.Collections.Generic;
using PelteTra;
using Bar = PelteTra.Bar;
using PelraTro.Collections;
using PelraTro.Model;
using PelraTro.ObjectPool;

namespace PelviZa
{
    /// <summary>
    /// Handler type of the ConnectionState event at the end of IMatrixConnector; the flag carries
    /// the connection state being reported.
    /// </summary>
    public delegate void ConnectionCallbackDelegate(bool isConnected);

    /// <summary>
    /// Type of the reportCallback argument taken by the order overloads; it receives two order
    /// identifiers, a success flag and a message text (the parameter name succeded is spelled as
    /// declared).
    /// </summary>
    public delegate void OrderActionCallback(long id, long markOrderId, bool succeded, string message);

    /// <summary>
    /// GetOrderCancelDescr returns void, so its result arrives here; the order id comes back with
    /// the description so a caller can match replies to requests.
    /// </summary>
    public delegate void GetOrderDescrCallback(long orderId, string description);

    /// <summary>
    /// Used by the GetBars overload that takes one symbol string and a callback, in contrast to the
    /// overloads that return IBarList directly.
    /// </summary>
    public delegate void HistoryBarsCallback(IBarList bars);

    public interface IQuotesSubscriber
    {
        void QuoteUpdate(Quote quote);
    }

    public interface ITicksSubscriber
    {
        /// <summary>
        /// Ticks arrive as a chunk wrapper of a ConcurrentArraySegment&lt;Trade&gt; rather than a
        /// List&lt;Trade&gt;, which is the difference from the obsolete
        /// ITradesSubscriber.PriceUpdate.
        /// </summary>
        void OnNewTicks(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks);
    }

    /// <summary>
    /// Marked obsolete; new code should implement the ticks interface, which delivers trades in a
    /// chunk instead of a list.
    /// </summary>
    [Obsolete("Use ITickSubscriber instead")]
    public interface ITradesSubscriber
    {
        void PriceUpdate(List<Trade> trades);
    }

    /// <summary>
    /// Marked obsolete in favour of IDomSnapshoptSubscriber, which receives a DomSnapshot instead
    /// of a BidaskSnapshot.
    /// </summary>
    [Obsolete("Use IDomSnapshoptSubscriber instead")]
    public interface IBidAskSubscriber
    {
        void updateBidask(BidaskSnapshot baskSnapshot);
    }

    public interface IDomSnapshoptSubscriber
    {
        void UpdateSnapshot(DomSnapshot snapshot);
    }

    public interface IAlertsSubscriber
    {
        /// <summary>
        /// Alerts are delivered in batches as a list, and subscription to them is not tied to any
        /// exchange or security.
        /// </summary>
        void AlertUpdate(List<Alert> alerts);
    }

    public interface IMessagesSubscriber
    {
        /// <summary>
        /// Messages are delivered in batches; which batches a listener gets depends on the channel
        /// it subscribed to.
        /// </summary>
        void MessageReceived(List<SmartMessage> messages);
    }

    public interface IMatrixConnector : IDisposable
    {
        int Max_Load_Portfolios { get; set; } 
        
        /// <summary>
        /// Setup is split in two: InitializeConnection takes only an application name, while
        /// Connect takes the ConnectionData; the Connected property and the ConnectionState event
        /// expose the resulting state.
        /// </summary>
        void InitializeConnection(string applicationName);
        void Connect(ConnectionData connectionData);
        void Disconnect();
        void Process();
        bool Connected { get; }
        bool Matrix { get; }
        IList<Exchange> GetExchanges();
        IList<Security> GetSymbols();
        Security GetSymbol(string symbol);
        IList<UserAccount> GetAccounts();
        UserAccount GetAccount(string portfolio);
        ConnectionInfo GetInfo(bool updated = false);
        List<string> GetWatchedSymbols();
        Quote GetLastQuote(string symbol);
        bool IsAllowed(string exchange);
        void GetOrderCancelDescr(long orderId, GetOrderDescrCallback callback);

        /// <summary>
        /// The alert list comes back through the Connection.GetAlertResult delegate instead of a
        /// return value.
        /// </summary>
        void GetAlerts(long alertno, Connection.GetAlertResult method);

        /// <summary>
        /// Requests messages of one channel within the since..to range; results come back through
        /// Connection.GetMessageResult.
        /// </summary>
        void GetMessages(string channel, DateTime since, DateTime to, Connection.GetMessageResult method);

        /// <summary>
        /// Under nullable annotations only workspace, sound, email and sms may be null, so these
        /// notification targets are optional while every other string argument is required.
        /// </summary>
        void AddAlert(string portfolio, string exchange, string security, long alertno, Alert.AlertField field,
            Alert.AlertCondition cond, double conditionValue, int days, Alert.AlertFlags flags, string? workspace, string? sound,
            string? email, string? sms);

        void RemoveAlert(string portfolio, long alertno);
        /// <summary>
        /// Declared nullable, so callers must handle a null result.
        /// </summary>
        string? GetErrorText();
        DateTime ServerDate { get; }
        DateTime ServerTime { get; }

        #region Subscriptions

        /// <summary>
        /// A tick subscription is identified by exchange, security and listener together; the same
        /// listener may hold subscriptions on several securities, and UnsubscribeAllTicks drops all
        /// of them at once.
        /// </summary>
        bool IsSubscribedTicks(string exchange, string security, ITicksSubscriber listener);
        void SubscribeTicks(string exchange, string security, ITicksSubscriber listener);
        /// <summary>
        /// Same as the three-argument overload plus the getTicks flag.
        /// </summary>
        void SubscribeTicks(string exchange, string security, ITicksSubscriber listener, bool getTicks);
        void UnsubscribeTicks(string exchange, string security, ITicksSubscriber listener);
        void UnsubscribeAllTicks(ITicksSubscriber listener);

        /// <summary>
        /// Quote subscriptions follow the same exchange, security and listener keying as ticks.
        /// </summary>
        bool IsSubscribedQuotes(string exchange, string security, IQuotesSubscriber listener);
        void SubscribeQuotes(string exchange, string security, IQuotesSubscriber listener);
        void UnsubscribeQuotes(string exchange, string security, IQuotesSubscriber listener);
        void UnsubscribeAllQuotes(IQuotesSubscriber listener);

        /// <summary>
        /// DOM snapshot subscriptions use the same keying and replace the obsolete bid/ask
        /// interface.
        /// </summary>
        bool IsSubscribedSnapshots(string exchange, string security, IDomSnapshoptSubscriber listener);
        void SubscribeSnapshots(string exchange, string security, IDomSnapshoptSubscriber listener);
        void UnsubscribeSnapshots(string exchange, string security, IDomSnapshoptSubscriber listener);
        void UnsubscribeAllSnapshots(IDomSnapshoptSubscriber listener);

        bool IsSubscribedAlerts(IAlertsSubscriber listener);
        void SubscribeAlerts(IAlertsSubscriber listener);
        void UnsubscribeAlerts(IAlertsSubscriber listener);

        /// <summary>
        /// Messages are keyed by channel, and unlike the other feeds there is no IsSubscribed
        /// query.
        /// </summary>
        void SubscribeMessages(string channel, IMessagesSubscriber listener);
        void UnsubscribeMessages(string channel, IMessagesSubscriber listener);
        void UnsubscribeAllMessages(IMessagesSubscriber listener);

        #endregion

        #region Portfolios

        /// <summary>
        /// Plain and repo portfolios use separate request and unsubscribe pairs but the same
        /// IPortfolioListener type; the unsubscribe names are spelled as declared.
        /// </summary>
        void RequestPortfolio(string mPortfolioName, IPortfolioListener portf);
        void UnsubscribePortfoio(string mPortfolioName, IPortfolioListener portf);

        void RequestPortfolioRepo(string mPortfolioName, IPortfolioListener portf);
        void UnsubscribePortfoioRepo(string mPortfolioName, IPortfolioListener portf);

        #endregion

        #region Orders

        /// <summary>
        /// Obsolete; the replacement overloads below take a bool mmOrder ahead of markId.
        /// </summary>
        [Obsolete] void ExecuteOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double entryPrice, MyOrder.OrderType orderType,
            MyOrder.OrderValidity orderValidity, int markId = 0);

        [Obsolete] void ExecuteOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double entryPrice, MyOrder.OrderType orderType,
            MyOrder.OrderValidity orderValidity, MyOrder.OrderExecBehavior behavior, int markId = 0);

        void ExecuteOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double entryPrice, MyOrder.OrderType orderType,
            MyOrder.OrderValidity orderValidity, bool mmOrder = false, int markId = 0);

        /// <summary>
        /// The callback overload has no defaults, so mmOrder and markId must both be passed
        /// explicitly.
        /// </summary>
        void ExecuteOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double entryPrice, MyOrder.OrderType orderType,
            MyOrder.OrderValidity orderValidity, bool mmOrder, int markId, OrderActionCallback reportCallback);

        /// <summary>
        /// Non-obsolete way to pass an OrderExecBehavior, with mmOrder and markId optional.
        /// </summary>
        void ExecuteOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double entryPrice, MyOrder.OrderType orderType,
            MyOrder.OrderValidity orderValidity, MyOrder.OrderExecBehavior behavior, bool mmOrder = false,
            int markId = 0);

        /// <summary>
        /// Adds a stopPrice next to entryPrice; the overload below adds the report callback with
        /// markId made mandatory.
        /// </summary>
        void ExecuteStopOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double entryPrice, double stopPrice,
            MyOrder.OrderType orderType, MyOrder.OrderValidity orderValidity, int markId = 0);

        void ExecuteStopOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double entryPrice, double stopPrice,
            MyOrder.OrderType orderType, MyOrder.OrderValidity orderValidity, int markId, OrderActionCallback reportCallback);

        /// <summary>
        /// Takes three prices (take, stop, limit) and no OrderType, and its mark is a long
        /// markOrderId rather than the int markId used elsewhere.
        /// </summary>
        void ExecuteTakeStopOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double priceTake, double priceStop, double priceLimit,
            MyOrder.OrderValidity orderValidity, long markOrderId);

        void ExecuteTakeStopOrder(string portfolioName, string exchangeName, string symbol,
           MyOrder.OrderAction orderAction, int quantity, double priceTake, double priceStop, double priceLimit,
           MyOrder.OrderValidity orderValidity, long markOrderId, OrderActionCallback reportCallback);

        /// <summary>
        /// Conditional order: cond, condExchange, condSymbol and condPrice describe a condition on
        /// a possibly different instrument.
        /// </summary>
        void ExecuteIQOrder(string portfolioName, string exchangeName, string symbol, MyOrder.OrderAction orderAction,
            int quantity, double entryPrice, double stopPrice, MyOrder.OrderType orderType,
            MyOrder.OrderValidity orderValidity, MyOrder.OrderCond cond, string condExchange, string condSymbol,
            double condPrice, int markId = 0);

        void ExecuteIQOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, int quantity, double entryPrice, double stopPrice,
            MyOrder.OrderType orderType, MyOrder.OrderValidity orderValidity, MyOrder.OrderCond cond,
            string condExchange, string condSymbol,
            double condPrice, int markId, OrderActionCallback reportCallback);

        /// <summary>
        /// Takes no action, price or order type; only the instrument, quantity and mark.
        /// </summary>
        void ExecuteExpireOrder(string portfolioName, string exchangeName, string symbol, int quantity,
            int markId = 0);

        void ExecuteExpireOrder(string portfolioName, string exchangeName, string symbol, int quantity,
            int markId, OrderActionCallback reportCallback);

        /// <summary>
        /// Argument order differs from ExecuteOrder: validity and entryPrice come before quantity,
        /// and quantityStep follows the total quantity, so positional calls must be checked
        /// carefully.
        /// </summary>
        void ExecuteIcebergOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, MyOrder.OrderValidity orderValidity, double entryPrice, int quantity,
            int quantityStep, int markId = 0);

        void ExecuteIcebergOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, MyOrder.OrderValidity orderValidity, double entryPrice, int quantity,
            int quantityStep, int markId, OrderActionCallback reportCallback);

        /// <summary>
        /// Same argument order as the iceberg order, without a step; the mark parameter is named
        /// mark_id here.
        /// </summary>
        void ExecuteRepoCCOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, MyOrder.OrderValidity orderValidity, double entryPrice, int quantity,
            int mark_id = 0);

        void ExecuteRepoCCOrder(string portfolioName, string exchangeName, string symbol,
            MyOrder.OrderAction orderAction, MyOrder.OrderValidity orderValidity, double entryPrice, int quantity,
            int mark_id, OrderActionCallback reportCallback);


        /// <summary>
        /// Identifies the order by portfolio and order number only; forced is an int, not a bool.
        /// </summary>
        void MoveOrder(string portfolio, long orderno, double price, int forced);

        void MoveOrder(string portfolio, long orderno, double price, int forced, OrderActionCallback reportCallback);

        /// <summary>
        /// Cancelling needs the exchange, security and order type in addition to the order id.
        /// </summary>
        void CancelOrder(string portfolioName, long orderId, string exchange, string security, MyOrder.OrderType type);

        void CancelOrder(string portfolioName, long orderId, string exchange, string security, MyOrder.OrderType type,
            OrderActionCallback reportCallback);

        #endregion

        #region BarList

        /// <summary>
        /// Synchronous overloads return an IBarList: one takes only a bar count, the other a start
        /// date plus a count.
        /// </summary>
        IBarList GetBars(string exchange, string security, Bar.BarsInterval timeframe, int bars);
        IBarList GetBars(string exchange, string security, Bar.BarsInterval timeframe, DateTime from, int count);
        void GetBars(string symbol, DateTime from, Bar.BarsInterval interval, int bars, HistoryBarsCallback callback);
        /// <summary>
        /// Same inputs as the callback GetBars overload, but the result arrives through
        /// Connection.GetHistoryBarsResult.
        /// </summary>
        void GetHistoryOfTime(string symbol, DateTime from, Bar.BarsInterval interval, int bars, Connection.GetHistoryBarsResult callback);

        #endregion

        /// <summary>
        /// Declared nullable, so with no handler attached the event field is null.
        /// </summary>
        event ConnectionCallbackDelegate? ConnectionState;
        
    }
}
