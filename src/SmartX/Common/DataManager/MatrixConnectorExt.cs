/*
 * Extends the base matrix connector with application behaviour: it builds connection flags from
 * settings, keeps one portfolio calculator per account after each successful load, links EDP
 * master calculators to their slaves, and applies risk-manager checks before orders are sent. The
 * order-check overrides can rewrite the portfolio name so that an EDP master's order goes to the
 * slave portfolio for the target exchange. Connection events, listener errors and order results
 * are sent to the main form or shown as alerts, and the MessagesToLog setting chooses between the
 * alert log and a modal message box. A nested singleton reports newly fired alerts, and Process
 * collects a finished service-subscription request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PelteTra;
using PelviZa;
using PelraTro.Collections;
using PelraTro.Serialization;
using log4net;
using SmartAssembly.Attributes;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Controls.TableControl;
using SmartX.Forms;
using SmartX.Properties;

namespace SmartX.Common.DataManager
{
  using SmartX.Common.PortfolioCalculator;
  using SmartX.Common.PortfolioCalculator.EDP;
  using SmartX.Common.RiskManager;

  internal sealed class MatrixConnectorExt : MatrixConnector, IMatrixConnectorExt
  {
    /// <summary>
    /// Rebuilt in OnLoadCompleted in the same order as Accounts; the indexes stored in
    /// UserAccountMap are used to pick entries from this list.
    /// </summary>
    private readonly List<PortfolioCalculator> calculators;

    /// <summary>
    /// Keyed by subscription Id, so a later entry with the same Id replaces an earlier one. Cleared
    /// on connecting, on connected, and before each refill in Process.
    /// </summary>
    private readonly Dictionary<int, ServiceSubscription> serviceSubscriptions;

    private readonly frmMain frmMain;

    /// <summary>
    /// Delegate whose EndInvoke returns the subscriptions for the request held in servicesRequest.
    /// </summary>
    private readonly RequestSubscriptionsCallback requestSubscriptions;

    private readonly RiskManager riskManager;

    /// <summary>
    /// Receives each order id before that order is cancelled, and registers trailing stops before
    /// the matching stop order is placed.
    /// </summary>
    private readonly TrailOrderHandler trailHandler;

    /// <summary>
    /// Set by SetUserNameAndPassword; SafeConnect checks it, and the login dialog reads it through
    /// GetPassword.
    /// </summary>
    private string password;

    private log4net.ILog jellyLogger;

    /// <summary>
    /// Pending asynchronous request. Process does nothing while it is null or not completed, and
    /// sets it back to null after using the result.
    /// </summary>
    private IAsyncResult servicesRequest;

    private string userName;

    public MatrixConnectorExt(int tickBufferCapacity, int defaultBarVectorCapacity)
      : base(tickBufferCapacity, defaultBarVectorCapacity)
    {
      calculators = new List<PortfolioCalculator>();
      serviceSubscriptions = new Dictionary<int, ServiceSubscription>();
      // Named logger that receives the connection's own log lines through
      // Connection_jellyLogEvent.
      jellyLogger = LogManager.GetLogger("JellyLogger");
      // Gives the login dialog the connect action and a password getter, so the dialog can start
      // SafeConnect itself.
      frmDataLogin.Init(SafeConnect, GetPassword);
      // Autologin is always set. Each setting below adds one more flag and warns the user about
      // what that flag turns off.
      Connection.eFlags flags = Connection.eFlags.CONNECTION_FL_AUTOLOGIN;
      if (Settings.Default.DoNotMergeOrdersWithQuotes)
      {
        flags |= Connection.eFlags.CONNECTION_FL_DO_NOT_MERGE_ORDERS_WITH_QUOTES;
        Program.ShowAlertMessage(L.T("Функция \"Трейлинг-стоп\" недоступна, поскольку в конфигурации установлен флаг DO_NOT_MERGE_ORDERS_WITH_QUOTES"), OutputIcon.Warning, "");
      }
      if (Settings.Default.DoNotCacheCanceledOrders)
      {
        flags |= Connection.eFlags.CONNECTION_FL_DO_NOT_CACHE_CANCELED_ORDERS;
        Program.ShowAlertMessage(L.T("Отмененные заявки отображаться не будут, поскольку в конфигурации установлен флаг DO_NOT_CACHE_CANCELED_ORDERS"), OutputIcon.Warning, "");
      }
      if (Settings.Default.DoNotRequestOrdersHistory)
      {
        flags |= Connection.eFlags.CONNECTION_FL_DO_NOT_REQUEST_ORDERS_HISTORY;
        Program.ShowAlertMessage(L.T("Отмененные и отклоненные заявки не будут запрошены с сервера, поскольку в конфигурации установлен флаг DO_NOT_REQUEST_ORDERS_HISTORY"), OutputIcon.Warning, "");
      }
      if (Settings.Default.UseLocalSymbolCache)
      {
        flags |= Connection.eFlags.CONNECTION_FL_USE_LOCAL_SYMBOLS_CACHE;
        Program.ShowAlertMessage(L.T("Загрузка справочников будет производиться не с сервера, а из локального кеша, поскольку в конфигурации установлен флаг USE_LOCAL_SYMBOL_CACHE"), OutputIcon.Warning, "");
      }
      // Caps the configured level at 5 before the cast. For example, a setting of 7 becomes 5,
      // while any value up to 5, negatives included, passes unchanged.
      var logLevel = (Connection.eLogLevel)(Settings.Default.JellyLogLevel > 5 ? 5 : Settings.Default.JellyLogLevel);
      // The client identifier is "SMARTX/V." followed by the main assembly's version.
      InitializeConnectionInner(string.Format("SMARTX/V.{0}", typeof(frmMain).Assembly.GetName().Version), logLevel, flags);
      // Created after the connection is initialised and given this connector.
      trailHandler = new TrailOrderHandler(this);
      var subscriptionItem = new SubscriptionItem<IAlertsSubscriber>
      {
        Param1 = "",
        Param2 = "",
        Listener = AlertSubcsciber.Instance
      };
      // Registers the shared alert subscriber, so alert updates reach AlertSubcsciber.Instance.
      AlertsListener.Listeners.Add(subscriptionItem);
      frmMain = Program.MainForm;
      // An empty RiskManagment setting, or one that deserializes to null, gives a default
      // RiskManager.
      riskManager = LoadRiskManager(Settings.Default.RiskManagment);
      // Subscribed last, after the logger and the rest of the state are in place.
      Connection.jellyLogEvent += Connection_jellyLogEvent;
    }

    internal SymbolManager SymbolManager { get { return symbolManager; } }

    protected override int AutoReconnectTry { get { return Settings.Default.AutoReconnectTry; } }

    protected override bool UseSlippageForMarketOrder { get { return riskManager.UseSlippageForMarket; } }

    protected override bool UseSlippageForStopOrder { get { return riskManager.UseSlippageForStop; } }

    /// <summary>
    /// Any logging failure is swallowed, so it cannot reach the connection code that raised the
    /// event.
    /// </summary>
    private void Connection_jellyLogEvent(string message)
    {
      try
      {
        jellyLogger.Info(message);
      }
      catch
      {
      }
    }

    public RiskManager RskManager { get { return riskManager; } }

    /// <summary>
    /// Base processing runs first. Then, once the request has completed, the dictionary is refilled
    /// from the delegate's out array, subscribers are notified, and the request is cleared so later
    /// calls return early. A handler's exception is shown as an alert; any other exception is only
    /// traced.
    /// </summary>
    public override void Process()
    {
      base.Process();
      try
      {
        if (servicesRequest == null || !servicesRequest.IsCompleted)
          return;
        // Clearing before the refill drops any subscription that is missing from the new result.
        serviceSubscriptions.Clear();
        ServiceSubscription[] service;
        requestSubscriptions.EndInvoke(out service, servicesRequest);
        foreach (var subscription in service)
          serviceSubscriptions[subscription.Id] = subscription;
        if (ServiceSubscriptionsChanged != null)
          try
          {
            ServiceSubscriptionsChanged(this, EventArgs.Empty);
          }
          catch (Exception exception)
          {
            Program.ShowAlertMessage(exception.Message, OutputIcon.Warning, "");
          }
        servicesRequest = null;
      }
      catch (Exception exception)
      {
        Trace.TraceError(exception.Message);
      }
    }
    /// <summary>
    /// Returns a read-only wrapper over the live list, not a copy, so it shows any later rebuild
    /// done by OnLoadCompleted.
    /// </summary>
    public IList<PortfolioCalculator> GetPortfolios()
    {
      return calculators.AsReadOnly();
    }

    /// <summary>
    /// A null or empty name returns null before the map lookup, and an unknown name also returns
    /// null.
    /// </summary>
    public PortfolioCalculator GetPortfolio(string portfolio)
    {
      if (string.IsNullOrEmpty(portfolio))
        return null;
      int index;
      return !UserAccountMap.TryGetValue(portfolio, out index) ? null : calculators[index];
    }

    /// <summary>
    /// An unknown portfolio name comes back unchanged; a known one is replaced by its calculator's
    /// master portfolio.
    /// </summary>
    public string GetMasterPortfolio(string portfolio)
    {
      int index;
      return !UserAccountMap.TryGetValue(portfolio, out index) ? portfolio : calculators[index].GetMasterPortfolio();
    }

    public List<string> GetQuoteTableSymbols()
    {
      return frmMain.QuoteTable != null ? GetQuoteFullList() : new List<string>();
    }

    /// <summary>
    /// Walks every dock tab and treats its first control as a DockPanel. It collects watched
    /// symbols from every ctlData that is not hidden, and keeps duplicates across panels.
    /// </summary>
    private List<string> GetQuoteFullList()
    {
      var symbols = new List<string>();
      for (var tabIndex = 0; tabIndex < frmMain.DockTabControl.TabPages.Count; ++tabIndex)
      {
        foreach (var content in ((DockPanel)frmMain.DockTabControl.TabPages[tabIndex].Controls[0]).Contents)
          if (content is ctlData && content.DockHandler.DockState != DockState.Hidden)
            symbols.AddRange((content as ctlData).GetWatchedSymbols());
      }
      return symbols;
    }

    /// <summary>
    /// Cancels only this portfolio's orders that match the security, type, action and mark id. Each
    /// order id is first passed to RestrictOrder, and the cancel result goes to the empty callback.
    /// The bounds check skips a map index that falls outside calculators.
    /// </summary>
    public void CancelOrders(string portfolioName, string security, MyOrder.OrderType type, MyOrder.OrderAction action, long markId)
    {
      int index;
      if (!UserAccountMap.TryGetValue(portfolioName, out index) || index < 0 || index >= calculators.Count)
        return;
      foreach (var order in calculators[index].Orders)
      {
        if (!(order.security != security) && order.type == type && (order.action == action && order.mark_order_id == markId))
        {
          trailHandler.RestrictOrder(order.id);
          Connection.cancelOrder(portfolioName, order.exchange, security, type, order.id, OrderPerformedCallbackEmpty);
        }
      }
    }

    public IEnumerable<RiskSettings> GetRiskSettings()
    {
      return riskManager.SettingsCache;
    }

    public RiskSettings GetRiskSettings(string symbol)
    {
      return riskManager.GetRiskSettings(symbol, true);
    }

    public PortfolioLoss GetPortfolioLoss(string portfolio)
    {
      return riskManager.GetPortfolioLossEx(portfolio);
    }

    /// <summary>
    /// Old trade API: wraps the listener in a new TradesSubscriberAdapter and passes it to the tick
    /// method. A null listener gives false.
    /// </summary>
    [Obsolete]
    public bool IsSubscribedTrades(string exchange, string security, ITicksSubscriber listener)
    {
      if (listener == null)
        return false;
      var subscriberAdapter = new TradesSubscriberAdapter(listener);
      return IsSubscribedTicks(exchange, security, subscriberAdapter);
    }

    /// <summary>
    /// Ignores a null listener; otherwise subscribes a new TradesSubscriberAdapter through
    /// SubscribeTicks.
    /// </summary>
    [Obsolete]
    public void SubscribeTrades(string exchange, string security, ITicksSubscriber listener)
    {
      if (listener == null)
        return;
      var subscriberAdapter = new TradesSubscriberAdapter(listener);
      SubscribeTicks(exchange, security, subscriberAdapter);
    }

    [Obsolete]
    public void UnsubscribeTrades(string exchange, string security, ITicksSubscriber listener)
    {
      if (listener == null)
        return;
      var subscriberAdapter = new TradesSubscriberAdapter(listener);
      UnsubscribeTicks(exchange, security, subscriberAdapter);
    }

    [Obsolete]
    public void UnsubscribeAllTrades(ITicksSubscriber listener)
    {
      if (listener == null)
        return;
      var subscriberAdapter = new TradesSubscriberAdapter(listener);
      UnsubscribeAllTicks(subscriberAdapter);
    }

    /// <summary>
    /// Same adapter pattern for DOM snapshots, using DomSubscriberAdapter and the snapshot methods;
    /// a null listener gives false.
    /// </summary>
    [Obsolete]
    public bool IsSubscribedBidasks(string exchange, string security, IDomSnapshoptSubscriber listener)
    {
      if (listener == null)
        return false;
      var subscriberAdapter = new DomSubscriberAdapter(listener);
      return IsSubscribedSnapshots(exchange, security, subscriberAdapter);
    }

    [Obsolete]
    public void SubscribeBidasks(string exchange, string security, IDomSnapshoptSubscriber listener)
    {
      if (listener == null)
        return;
      var subscriberAdapter = new DomSubscriberAdapter(listener);
      SubscribeSnapshots(exchange, security, subscriberAdapter);
    }

    [Obsolete]
    public void UnsubscribeBidasks(string exchange, string security, IDomSnapshoptSubscriber listener)
    {
      if (listener == null)
        return;
      var subscriberAdapter = new DomSubscriberAdapter(listener);
      UnsubscribeSnapshots(exchange, security, subscriberAdapter);
    }

    [Obsolete]
    public void UnsubscribeAllBidAsks(IDomSnapshoptSubscriber listener)
    {
      if (listener == null)
        return;
      var subscriberAdapter = new DomSubscriberAdapter(listener);
      UnsubscribeAllSnapshots(subscriberAdapter);
    }

    public event EventHandler ServiceSubscriptionsChanged;

    /// <summary>
    /// Passes asis through unchanged, while the public overload always passes true.
    /// </summary>
    internal RiskSettings GetRiskSettings(string symbol, bool asis)
    {
      return riskManager.GetRiskSettings(symbol, asis);
    }

    /// <summary>
    /// Reopens the login dialog with the current error text; forced is passed through.
    /// </summary>
    internal void Connect(bool forced)
    {
      frmDataLogin.ShowDlg(GetErrorText(), forced);
    }

    /// <summary>
    /// Checks, in order, for a checked connection entry, a server, a user name and a password. The
    /// first failure reopens the login dialog with a message; if all pass, it connects.
    /// </summary>
    internal void SafeConnect()
    {
      var connectionInfo = Program.ConnectionInfos.FirstOrDefault(c => c.Checked);
      if (connectionInfo == null)
      {
        frmDataLogin.ShowDlg(L.T("Необходимо выбрать сервер для подключения"), true);
      }
      else
      {
        var server = connectionInfo.Server;
        // uint.Parse runs before the server check, so a port that is not a non-negative integer
        // throws instead of reopening the dialog.
        var port = uint.Parse(connectionInfo.Port);
        if (string.IsNullOrEmpty(server))
          frmDataLogin.ShowDlg(L.T("Адрес сервера не должен быть пустым"), true);
        else if (string.IsNullOrEmpty(userName))
          frmDataLogin.ShowDlg(L.T("Имя пользователя не должно быть пустым"), true);
        else if (string.IsNullOrEmpty(password))
        {
          frmDataLogin.ShowDlg(L.T("Пароль не должен быть пустым"), true);
        }
        else
        {
          var connectionData = new ConnectionData(server, (int) port, userName, password);
          Connect(connectionData);
        }
      }
    }

    internal void SetUserNameAndPassword(string login, string passwordParam)
    {
      userName = login;
      password = passwordParam;
    }

    /// <summary>
    /// True only for ids in the current dictionary, which is empty after a connecting or connected
    /// state until Process refills it.
    /// </summary>
    internal bool CheckServiceId(int id)
    {
      return serviceSubscriptions.ContainsKey(id);
    }

    protected override void OnException(Exception exception)
    {
      base.OnException(exception);
      Program.ShowAlertMessage(exception.Message, OutputIcon.Warning, "");
    }

    /// <summary>
    /// Clearing the remembered alerts lets alerts fired since startup be reported again. Each
    /// calculator then subscribes to its portfolio again before the base restores the other
    /// subscriptions.
    /// </summary>
    protected override void RestoreSubscriptions(object state)
    {
      AlertSubcsciber.Instance.ClearAlerts();
      foreach (var calculator in calculators)
        Connection.subscribePortfolio(calculator.PfName, calculator);
      base.RestoreSubscriptions(state);
    }

    /// <summary>
    /// On failure it only shows the translated error. On success it rebuilds the calculators and
    /// risk entries from Accounts in the same order, which lets calculators[index] be paired with
    /// Accounts[index] below.
    /// </summary>
    protected override void OnLoadCompleted(bool isSuccess, string errorMessage)
    {
      base.OnLoadCompleted(isSuccess, errorMessage);
      if (!isSuccess)
      {
        Program.ShowAlertMessage(L.T(errorMessage), OutputIcon.Warning, "");
      }
      else
      {
        calculators.Clear();
        riskManager.Clear();
        PortfolioCalculator calculator;
        foreach (var account in Accounts)
        {
          calculator = PortfolioCalculator.GetCalc(account, Matrix);
          calculators.Add(calculator);
          riskManager.Add(account);
        }
        // Links each EDP master to every slave whose account edpId equals the master's PfName. For
        // example, with A as master, B as a slave with edpId A and C as a slave with edpId X, A
        // gets only B.
        foreach (var portfolioCalculator in calculators)
        {
          calculator = portfolioCalculator;
          if (calculator.IsEdpMaster && calculator is EdpCalculator)
          {
            var master = calculator as EdpCalculator;
            for (var index = 0; index < calculators.Count; ++index)
            {
              calculator = calculators[index];
              // The negated inequality is a plain equality test between the account's edpId and
              // the master's name.
              if (calculator.IsEdpSlave && !(Accounts[index].edpId != master.PfName) && calculator is EdpSlaveCalculator)
                master.AddSlave(calculator as EdpSlaveCalculator);
            }
          }
        }
      }
    }

    public override bool CanConnect()
    {
      // Needs a username and password stored in settings as well as the base conditions.
      return !string.IsNullOrEmpty(Settings.Default.Username) && !string.IsNullOrEmpty(Settings.Default.Password) && base.CanConnect();
    }

    protected override void OnConnectionState(Connection.ConnectionState state)
    {
      base.OnConnectionState(state);
      switch (state)
      {
        // Stamps the connection time from GetMskTime at the start of each connect attempt.
        case Connection.ConnectionState.CONNECTION_STATE_CONNECTING:
        serviceSubscriptions.Clear();
        PortfolioCalculator.ConnectionTime = PortfolioCalculator.GetMskTime();
        return;
        case Connection.ConnectionState.CONNECTION_STATE_CONNECTED:
        // Subscribers are told about the now empty set, so anything that depends on CheckServiceId
        // sees no services until Process refills it.
        serviceSubscriptions.Clear();
        if (ServiceSubscriptionsChanged == null)
          return;
        try
        {
          ServiceSubscriptionsChanged(this, EventArgs.Empty);
        }
        catch (Exception exception)
        {
          Program.ShowAlertMessage(exception.Message, OutputIcon.Warning, "");
        }
        return;
        default:
        return;
      }
    }

    protected override void OnConnectionError(string errorMessage)
    {
      base.OnConnectionError(errorMessage);
      frmMain.ShowConnectionLogMessage(L.T(errorMessage));
    }

    protected override void OnConnectionChanged(bool isConnected)
    {
      base.OnConnectionChanged(isConnected);
      frmMain.ConnectionState(isConnected);
    }

    protected override void OnPortfoiloNotFound(string portfolio)
    {
      base.OnPortfoiloNotFound(portfolio);
      Program.ShowAlertMessage(L.T(string.Format("Невозможно подписаться на портфель [{0}]", portfolio)), OutputIcon.Warning, "");
    }

    /// <summary>
    /// Ignores empty messages and those starting with "OK". Other messages are shown from a
    /// thread-pool task, so the callback returns without waiting for a modal box.
    /// </summary>
    protected override void PortfolioResultCallback(string portfolio, string exchange, string security, string message)
    {
      base.PortfolioResultCallback(portfolio, exchange, security, message);
      if (string.IsNullOrEmpty(message) || message.StartsWith("OK"))
        return;
      var msg = message;
      Task.Run(() =>
      {
        if (Settings.Default.MessagesToLog)
          Program.ShowAlertMessage(msg, OutputIcon.Warning, "");
        else
          UnmanagedMethods.ShowMessage(msg, L.T("Внимание"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      });
    }

    /// <summary>
    /// Ignores empty messages and the two cancel-confirmation texts, compared after lower-casing
    /// and trimming. Other messages are reported the same way as portfolio results, but with the
    /// Report icon.
    /// </summary>
    protected override void OrderPerformedCallback(long id, long extId, bool succeded, string message)
    {
      base.OrderPerformedCallback(id, extId, succeded, message);
      if (string.IsNullOrEmpty(message) || message.ToLower().Trim() == "заявка будет снята" || message.ToLower().Trim() == "заявка снята пользователем")
        return;
      var msg = message;
      Task.Run(() =>
      {
        if (Settings.Default.MessagesToLog)
          Program.ShowAlertMessage(msg, OutputIcon.Report, "");
        else
          UnmanagedMethods.ShowMessage(msg, L.T("Внимание"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      });
    }

    /// <summary>
    /// With MessagesToLog off, a fixed risk-management header comes before the translated reason.
    /// With it on, a short order description comes first, for the alert log.
    /// </summary>
    protected override string GetErrorOrderMessage(string prevMessage, string symbol, string portfolio, int amount, MyOrder.OrderAction orderAction, MyOrder.OrderType type, double limitPrice, double stopPrice)
    {
      prevMessage = L.T(prevMessage);
      if (!Settings.Default.MessagesToLog)
        return L.T("Данный приказ не может быть передан на сервер брокера, поскольку противоречит Вашим настройкам риск-менеджмента!\r\n") + prevMessage;
      return MStringBuilder.GetShortOrderDescr(symbol, portfolio, amount, orderAction, type, limitPrice, stopPrice) + " " + prevMessage;
    }

    protected override string GetErrorTakeStopOrderMessage(string prevMessage, string symbol, string portfolio, int amount, MyOrder.OrderAction orderAction, double priceTake, double priceStop)
    {
      prevMessage = L.T(prevMessage);
      if (!Settings.Default.MessagesToLog)
        return L.T("Данный приказ не может быть передан на сервер брокера, поскольку противоречит Вашим настройкам риск-менеджмента!\r\n") + prevMessage;
      return MStringBuilder.GetShortTakeStopDescr(symbol, portfolio, amount, orderAction, priceTake, priceStop) + " " + prevMessage;
    }

    /// <summary>
    /// Always allows the cancel, after first passing the order to the trail handler.
    /// </summary>
    protected override bool CheckPreCancel(string portfolioName, long orderId, string exchange, string security, MyOrder.OrderType type)
    {
      trailHandler.RestrictOrder(orderId);
      return true;
    }

    /// <summary>
    /// Sequence: the portfolio must exist, the loss limit applies only to new positions, then order
    /// size, then position limit, then the EDP redirect. Example: with MaxPosition 10 and position
    /// 4, buying 7 gives 11 and is rejected; with position -3, buying 20 passes because the check
    /// needs position of 0 or more.
    /// </summary>
    protected override bool CheckOrder(ref string portfolioName, string exchangeName, string symbol, MyOrder.OrderAction orderAction, int quantity, out double slippage, out string message)
    {
      message = "OK";
      slippage = 0.0;
      var portfolio = GetPortfolio(portfolioName);
      if (portfolio == null)
      {
        message = L.T("Данный приказ не может быть передан на сервер брокера, поскольку он относится к несуществующему счету!");

        return false;
      }
      var position = portfolio.GetPosition(symbol);
      // The loss check runs only when flat, so orders on an open position pass even after the loss
      // limit is exceeded.
      if (position == 0)
      {
        var portfolioLoss = riskManager.GetPortfolioLoss(portfolioName);
        if (!portfolio.AllowNewPos(portfolioLoss))
        {
          message = L.T("Открытие новых позиций невозможно, т.к. превышен максимальный убыток по счету.");
          return false;
        }
      }
      var riskSettings = riskManager.GetRiskSettings(symbol, false);
      // With no settings for the symbol, the order is accepted with zero slippage, and the EDP
      // redirect below is skipped.
      if (riskSettings == null)
        return true;
      // A MaxOrderAmount of 0 or less means no size limit.
      if (riskSettings.MaxOrderAmount > 0 && quantity > riskSettings.MaxOrderAmount)
      {
        message = L.T("Объем заявки превышает максимально разрешенный объем заявки.");
        return false;
      }
      if (riskSettings.MaxPosition > 0)
      {
        switch (orderAction)
        {
          case MyOrder.OrderAction.OA_BUY:
          if (position >= 0 && position + quantity > riskSettings.MaxPosition)
          {
            message = L.T("Ввод этой заявки может привести к превышению максимально допустимой открытой позиции");
            return false;
          }
          break;
          case MyOrder.OrderAction.OA_SELL:
          case MyOrder.OrderAction.OA_SELLSHORT:
          // Example: with MaxPosition 10 and position 0, selling 12 gives -12, which is below -10,
          // so the order is rejected.
          if (position <= 0 && position - quantity < -riskSettings.MaxPosition)
          {
            message = L.T("Ввод этой заявки может привести к превышению максимально допустимой открытой позиции");
            return false;
          }
          break;
        }
      }
      // For an EDP master, the ref portfolioName becomes the first slave whose exchange matches;
      // if none matches, it stays unchanged.
      if (portfolio.IsEdpMaster)
      {
        var calc = portfolio as EdpCalculator;
        if (calc != null)
        {
          foreach (var edpSlaveCalculator in calc.Portfolios.Where(calculator => calculator.ExchangeName == exchangeName))
          {
            portfolioName = edpSlaveCalculator.PfName;
            break;
          }
        }
      }
      slippage = riskSettings.Slippage;

      return true;
    }

    /// <summary>
    /// Only checks that the portfolio exists and applies the same EDP slave redirect as CheckOrder;
    /// no risk limits are applied.
    /// </summary>
    protected override bool CheckExpireOrder(ref string portfolioName, string exchangeName, out string message)
    {
      message = "OK";
      var portfolio = GetPortfolio(portfolioName);
      if (portfolio == null)
      {
        message = L.T("Данный приказ не может быть передан на сервер брокера, поскольку он относится к несуществующему счету!");
        return false;
      }
      if (!portfolio.IsEdpMaster)
        return true;
      var master = portfolio as EdpCalculator;
      if (master == null)
        return true;
      foreach (
        var edpSlaveCalculator in master.Portfolios.Where(calculator => calculator.ExchangeName == exchangeName))
      {
        portfolioName = edpSlaveCalculator.PfName;
        break;
      }
      return true;
    }

    /// <summary>
    /// Raises the item's ErrorCount by one per failure. Once it exceeds MaxErrorCount, the notice
    /// says the listener was excluded; before that, each exception message is shown. This method
    /// itself only counts and reports.
    /// </summary>
    protected override void OnListnerError<TListener>(SubscriptionItem<TListener> subscriptionItem, Exception exception)
    {
      base.OnListnerError(subscriptionItem, exception);
      // Controls are named by their Text, and other listeners by their full type name.
      var listenerName = subscriptionItem.Listener is Control ? (subscriptionItem.Listener as Control).Text : subscriptionItem.Listener.GetType().FullName;
      var errorCount = subscriptionItem.ErrorCount + 1;
      subscriptionItem.ErrorCount = errorCount;
      if (errorCount > MaxErrorCount)
      {
        var notice = listenerName + string.Format(L.T(": листенер исключен из потока из-за {0} подряд вызванных исключений"), MaxErrorCount);
        Program.ShowAlertMessage(notice, OutputIcon.Warning, "");
      }
      else
        Program.ShowAlertMessage(listenerName + ": " + exception.Message, OutputIcon.Warning, "");
    }

    /// <summary>
    /// Used to discard cancel results in CancelOrders.
    /// </summary>
    private static void OrderPerformedCallbackEmpty(long id, long extId, bool succeded, string message)
    {
    }

    [ObfuscateControlFlow]
    private string GetPassword()
    {
      return password;
    }

    /// <summary>
    /// Deserialization reports go into report, which is not checked; only a null result falls back
    /// to a default RiskManager.
    /// </summary>
    private static RiskManager LoadRiskManager(string settingStr)
    {
      if (string.IsNullOrEmpty(settingStr))
      {
        return new RiskManager();
      }
      string report;
      return Serializer.DeserializeFromString<RiskManager>(settingStr, RiskManager.Types, out report) ?? new RiskManager();
    }

    /// <summary>
    /// Sends a login POST. If ExitCode is 1, a second POST with the returned key fetches the
    /// subscriptions and the key is returned. Any other exit code or any exception gives an empty
    /// array and an empty string.
    /// </summary>
    private string LoadUserServiceSubscriptions(string login, string passwordParam, out ServiceSubscription[] subscriptions)
    {
      try
      {
        const string url1 = "https://terminal.example/web_terminals/universal3/autorization.php";
        const string url2 = "https://terminal.example/web_terminals/universal3/services.php";
        var login1 = DoPostRequest<MatrixConnectorExt.Login>(url1, string.Format("udid=111111&idcl={0}&password={1}", userName, password));
        if (login1.ExitCode == 1)
        {
          subscriptions = DoPostRequest<ServiceSubscription[]>(url2, string.Format("udid=111111&idcl={0}&key={1}", userName, login1.Key));
          return login1.Key;
        }
        subscriptions = new ServiceSubscription[0];
        return "";
      }
      catch
      {
        subscriptions = new ServiceSubscription[0];
        return "";
      }
    }

    /// <summary>
    /// Posts form-urlencoded data encoded with code page 1251 and a 100000 ms timeout, then reads
    /// the response as JSON into T through DataContractJsonSerializer. A null response stream gives
    /// default(T).
    /// </summary>
    private static T DoPostRequest<T>(string url, string data)
    {
      var webRequest = WebRequest.Create(url);
      webRequest.Method = "POST";
      webRequest.Timeout = 100000;
      webRequest.ContentType = "application/x-www-form-urlencoded";
      var bytes = Encoding.GetEncoding(1251).GetBytes(data);
      webRequest.ContentLength = bytes.Length;
      var requestStream = webRequest.GetRequestStream();
      requestStream.Write(bytes, 0, bytes.Length);
      requestStream.Close();
      var responseStream = webRequest.GetResponse().GetResponseStream();
      var json = new DataContractJsonSerializer(typeof(T));
      return responseStream != null ? (T)json.ReadObject(responseStream) : default(T);
    }

    /// <summary>
    /// Reports the result through this connector's OrderPerformedCallback; the other overload wraps
    /// the caller's callback with CreatePinedOrderActionResult.
    /// </summary>
    public void ExecuteTrailStopOrder(string portfolioName, string exchangeName, string symbol, MyOrder.OrderAction orderAction, int quantity, double stopPrice, double trailloss, MyOrder.OrderValidity orderValidity, int markId = 0)
    {
      PExecuteTrailStopOrder(portfolioName, exchangeName, symbol, orderAction, quantity, stopPrice, trailloss, orderValidity, markId, OrderPerformedCallback);
    }

    public void ExecuteTrailStopOrder(string portfolioName, string exchangeName, string symbol, MyOrder.OrderAction orderAction, int quantity, double stopPrice, double trailloss, MyOrder.OrderValidity orderValidity, int markId, OrderActionCallback reportCallback)
    {
      PExecuteTrailStopOrder(portfolioName, exchangeName, symbol, orderAction, quantity, stopPrice, trailloss, orderValidity, markId, CreatePinedOrderActionResult(reportCallback));
    }

    /// <summary>
    /// CheckOrder runs first and may redirect portfolioName to an EDP slave. The trailing stop is
    /// then registered under that name, and only after that is the STOP order placed.
    /// </summary>
    private void PExecuteTrailStopOrder(string portfolioName, string exchangeName, string symbol, MyOrder.OrderAction orderAction, int quantity, double stopPrice, double trailloss, MyOrder.OrderValidity orderValidity, int markId, Connection.OrderActionResult report)
    {
      double slippage;
      string message;
      if (!CheckOrder(ref portfolioName, exchangeName, symbol, orderAction, quantity, out slippage, out message))
      {
        if (Settings.Default.MessagesToLog)
        {
          var shortOrderDescr = MStringBuilder.GetShortOrderDescr(symbol, portfolioName, quantity, orderAction, MyOrder.OrderType.STOP, 0.0, stopPrice);
          var str = shortOrderDescr + " " + message;
          Program.ShowAlertMessage(str, OutputIcon.Warning, "");
        }
        else
        {
          var str = L.T("Данный приказ не может быть передан на сервер брокера, поскольку противоречит Вашим настройкам риск-менеджмента!\r\n") + message;
          UnmanagedMethods.ShowMessage(str, L.T("Внимание!"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      else
      {
        // When registration fails, the failure is logged or shown and no stop order is placed.
        if (!trailHandler.RegisterTrailStop(portfolioName, exchangeName, symbol, orderAction, quantity, stopPrice, trailloss, out message))
        {
          if (Settings.Default.MessagesToLog)
          {
            var shortOrderDescr = MStringBuilder.GetShortOrderDescr(symbol, portfolioName, quantity, orderAction, MyOrder.OrderType.STOP, 0.0, stopPrice);
            var str = shortOrderDescr + " " + message;
            Program.ShowAlertMessage(str, OutputIcon.Warning, "");
            return;
          }
          else
          {
            UnmanagedMethods.ShowMessage(message, L.T("Внимание!"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
          }
        }
        // Placed as a STOP order with a limit price of 0 and immediate condition, under the name
        // CheckOrder may have redirected.
        Connection.placeOrder(portfolioName, exchangeName, symbol, orderAction, MyOrder.OrderType.STOP, orderValidity, MyOrder.OrderCond.MC_IMMEDIATE, 0.0, stopPrice, quantity, markId: markId, reportFunc: report);
      }
    }

    Security IMatrixConnectorExt.GetMatrixSymbol(int id)
    {
      return GetMatrixSymbol(id);
    }

    /// <summary>
    /// JSON contract for the login response. LoadUserServiceSubscriptions treats ExitCode 1 as
    /// success and uses Key in the second request.
    /// </summary>
    [DataContract]
    private sealed class Login
    {
      [DataMember]
      public string ClientId { get; set; }

      [DataMember]
      public string Key { get; set; }

      [DataMember]
      public string AccountNumber { get; set; }

      [DataMember]
      public int ExitCode { get; set; }

      [DataMember]
      public string Message { get; set; }
    }

    /// <summary>
    /// JSON contract for one service entry; entries are stored in serviceSubscriptions by Id.
    /// </summary>
    [DataContract]
    public sealed class ServiceSubscription
    {
      [DataMember]
      public int Id { get; set; }

      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public string DateStart { get; set; }

      [DataMember]
      public string Pay { get; set; }
    }

    /// <summary>
    /// Reports each fired alert at most once per alertno until ClearAlerts, and ignores alerts
    /// fired before this instance was created.
    /// </summary>
    private class AlertSubcsciber : IAlertsSubscriber
    {
      private readonly List<Alert> alerts = new List<Alert>();
      /// <summary>
      /// Set when the singleton is created; alerts whose fired time is not later than this are
      /// never reported.
      /// </summary>
      private readonly DateTime created = DateTime.Now;

      public static readonly AlertSubcsciber Instance = new AlertSubcsciber();

      public void AlertUpdate(List<Alert> alertsList)
      {
        if (alertsList.Count <= 0)
          return;
        foreach (var alert in alertsList)
        {
          // Checks for duplicates with a linear search by alertno over the remembered alerts.
          if (alerts.FindIndex(a => a.alertno == alert.alertno) < 0 && alert.status == Alert.AlertStatus.AS_FIRED && alert.fired > created)
          {
            alerts.Add(alert);
            OnFireAlert(alert);
          }
        }
      }

      public void ClearAlerts()
      {
        alerts.Clear();
      }

      /// <summary>
      /// Alerts for a symbol the data manager cannot resolve are dropped, with no sound or box. The
      /// sound flag and the message-box flag are checked independently, so either, both or neither
      /// may apply.
      /// </summary>
      private void OnFireAlert(Alert alert)
      {
        var symbol = Program.DataManager.GetSymbol(alert.security);
        if (symbol == null)
          return;
        if ((alert.flags & Alert.AlertFlags.ALERT_FLAG_SDIALOG) == Alert.AlertFlags.ALERT_FLAG_SDIALOG)
          UnmanagedMethods.PlaySound(Settings.Default.AlertSoundPath);
        if ((alert.flags & Alert.AlertFlags.ALERT_FLAG_MBOX) != Alert.AlertFlags.ALERT_FLAG_MBOX)
          return;
        // Brings the main form forward and restores it if minimized before showing the modal
        // message.
        Program.MainForm.Activate();
        if (Program.MainForm.WindowState == FormWindowState.Minimized)
          Program.MainForm.WindowState = FormWindowState.Normal;
        UnmanagedMethods.ShowMessage(string.Format(L.T("Условие '{0}' выполнено для инструмента '{1}'!"), alert.getCondString(), Program.ShortNameToLatinName(symbol)), "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Matches LoadUserServiceSubscriptions' signature; in Process, its EndInvoke gives back the
    /// subscriptions through the out parameter.
    /// </summary>
    private delegate string RequestSubscriptionsCallback(string login, string password, out ServiceSubscription[] subscriptions);
  }
}
