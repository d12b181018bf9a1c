/*
 * An order-entry window: it keeps the chosen sub-account and instrument, plus price, volume and
 * slippage spinners, and turns them into order requests for Program.DataManager. The constructor
 * subscribes to connection state, palette changes and the main notificator's symbol and portfolio
 * selection events. A connection loads accounts and symbols once, guarded by the ready flag. A
 * disconnection empties the combo boxes and resets that flag. The three Execute methods run the
 * same checks in the same order: sub-account chosen, instrument chosen, exchange allowed for the
 * account, positive volume. They then map the GTC flag onto validity, optionally ask for
 * confirmation and pass the order to the data manager.
 */
using PelteTra;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls;
using SmartX.Controls.Helpers;
using SmartX.Controls.Parents;
using SmartX.Controls.Trading;
using SmartX.Notifications;
using SmartX.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SmartX.Forms
{
  internal partial class frmTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
  {
    private const int ExitId = 1247095;
    private readonly Dictionary<string, string> userSelectedAccounts = new Dictionary<string, string>();
    private PrepareOrderEventArgs.PrepareOrderAction doOnCtrlEnterAction;
    private PrepareOrderEventArgs.PrepareOrderAction doOnEnterAction;
    /// <summary>
    /// Set true once InitTradingInfo has loaded accounts and symbols, and back to false by
    /// ClearAllControls, so each connection loads the lists a single time.
    /// </summary>
    private bool ready;
    private bool recursionGuardLots;
    private bool recursionGuardTotalVolume;
    private string lastQtyValue;
    private string lastVolValue;
    private IContainer components = null;
    private NComboBox PortfolioComboBox;
    private NButton nStopSell;
    private NButton nLimitBuy;
    private NButton nMarketSell;
    private NButton nMarketBuy;
    private NButton nLimitSell;
    private NButton nStopBuy;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private NComboBox nInstrumentBox;
    private NButton nButtonDef;
    private NButton nButton0lots;
    private NButton nButton500lots;
    private NButton nButton100lots;
    private NButton nButton50lots;
    private NButton nButton10lots;
    private NButton nButton5lots;
    private NButton nButtonAll;
    private NButton nButtonSells;
    private NButton nButtonBuys;
    private NCheckBox nMarketStop;
    private NButton nButtonReverse;
    private NButton nButtonCloseAsk;
    private NButton nButtonCloseBid;
    private NButton nButtonMove;
    private NButton nButton_SellBestBid;
    private NButton nButton_BuyBestBid;
    private NButton nButton_SellBestAsk;
    private NButton nButton_BuyBestAsk;
    private NCustomNumericUpDown nLimitPrice;
    private NCustomNumericUpDown nVolumeNum;
    private NCustomNumericUpDown nSlideNum;
    private NGrouper nGrouper1;
    private NDecorator nDecorator3;
    private NonCroppingLabel nAmountTextBox;
    private NGrouper nGrouper2;
    private NTabControl nTabControl1;
    private NTabPage tabMain;
    private NTabPage tabMore;
    private NTabPage tabIQOrder;
    private NTabPage tabOCO;
    private NTabPage tabIceberg;
    private NTabPage tabExpiry;
    private NButton btnExpiry;
    private System.Windows.Forms.Label label1;
    private NButton btnSellOCO;
    private NButton btnBuyOCO;
    private NCustomNumericUpDown npdPriceLimitOCO;
    private System.Windows.Forms.Label label2;
    private NButton btnIcebergSell;
    private NButton btnIcebergBuy;
    private System.Windows.Forms.Label label7;
    private NCustomNumericUpDown npdIcebergQuant;
    private System.Windows.Forms.Label label8;
    private NComboBox cbxIQCondSymbol;
    private System.Windows.Forms.Label label9;
    private NComboBox cbxIQCond;
    private System.Windows.Forms.Label label10;
    private NCustomNumericUpDown npdIQCondPrice;
    private System.Windows.Forms.Label label11;
    private NButton btnIQBuyLimit;
    private NButton btnIQSellLimit;
    private NButton btnIQSellMarket;
    private NButton btnIQBuyMarket;
    private NCheckBox cbxFoK;
    private NRadioButton cbxGTC;
    private NRadioButton nRadioButton1;
    internal LinkLabel riskLinkLabel;
    private NCustomNumericUpDown volumeNumericUpDown;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label6;
    private NGrouper nGrouper3;
    private NButton nButtonLast;
    private NCheckBox cbxMM;

    public frmTradingPanel()
    {
      this.MinimizeBox = false;
      this.MaximizeBox = false;
      // Subscribed before the controls are built; ConnectionListener fills or empties the combo
      // boxes on each state change reported by the data manager.
      Program.DataManager.ConnectionState += new PelviZa.ConnectionCallbackDelegate(this.ConnectionListener);
      this.InitializeComponent();
      // Replaces designer texts with localized strings through L.T, so it has to run after
      // InitializeComponent has created the controls it writes to.
      this.InitializeComponent2();
      // The comparison condition list gets two entries in a fixed order, "falls" at index 0 and
      // "rises" at index 1, so any code reading cbxIQCond.SelectedIndex depends on this order.
      this.cbxIQCond.Items.AddRange(new object[2]
      {
        new NListBoxItem(L.T("Упадет"), -1, false, 0, new Size(0, 0)),
        new NListBoxItem(L.T("Вырастет"), -1, false, 0, new Size(0, 0))
      });
      TerminalForm.SetFontSize(this.nGrouper1);
      TerminalForm.SetFontSize(this.nGrouper2);
      TerminalForm.SetFontSize(this.nGrouper3);
      // Widens the slippage spinner to the whole decimal range, so the Slippage setter accepts any
      // value, negative ones included, without clamping.
      this.nSlideNum.Maximum = Decimal.MaxValue;
      this.nSlideNum.Minimum = Decimal.MinValue;
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      // Applies the current palette once here; later changes arrive through
      // NUIManager_GlobalPaletteChange.
      this.OnPaletteChange();
      NUIManager.GlobalPaletteChange += new EventHandler(this.NUIManager_GlobalPaletteChange);
      Program.MainForm.Notificator.OnSymbolSelectionChanged += new SymbolSelectionChangedEventHandler(this.Notify);
      Program.MainForm.Notificator.OnPortfolioSelectionChanged += new PortfolioSelectionChangedEventHandler(this.Notify);
      this.SetLots();
      // Selects the second tab and then the first, so the form opens on the main tab after the
      // second one has been selected once.
      this.nTabControl1.SelectedIndex = 1;
      this.nTabControl1.SelectedIndex = 0;
    }

    /// <summary>
    /// Written only inside the class; the Portfolio property below dereferences it, so it has to be
    /// set before that property is read.
    /// </summary>
    public PortfolioCalculator ActiveAccount { get; private set; }

    string IPortfolioNotifyableControl.Portfolio
    {
      get
      {
        return this.ActiveAccount.PfName;
      }
    }

    /// <summary>
    /// Ignores empty names and names the data manager cannot resolve; otherwise it selects the
    /// matching account, passing true as the second argument.
    /// </summary>
    void IPortfolioNotifyableControl.ForceNotification(string portfolio)
    {
      if (string.IsNullOrEmpty(portfolio))
        return;
      PortfolioCalculator account = Program.DataManager.GetPortfolio(portfolio);
      if (account == null)
        return;
      this.SelectAccount(account, true);
    }

    /// <summary>
    /// Returns a fixed 0; the panel keeps no switchable state.
    /// </summary>
    int INotifyableControl.SwitchState()
    {
      return 0;
    }

    /// <summary>
    /// Always reads 0, and assigned values are discarded.
    /// </summary>
    int INotifyableControl.State
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    /// <summary>
    /// Gives the code of the selected Security. When nothing is selected, or the selected item is
    /// not a Security, it falls back to the window caption text.
    /// </summary>
    public string ActiveSymbol
    {
      get
      {
        if (!(this.nInstrumentBox.SelectedItem is PelteTra.Security))
          return this.Text;
        return ((PelteTra.Security) this.nInstrumentBox.SelectedItem).code;
      }
    }

    string ISymbolNotifyableControl.Symbol
    {
      get
      {
        return this.ActiveSymbol;
      }
    }

    /// <summary>
    /// Returns early when the symbol is empty or already active, and ignores symbols the data
    /// manager does not know. If SelectSymbol does not find the security in the box, AddSymbol
    /// inserts it and its returned index is selected. The account is then matched to the security.
    /// </summary>
    void ISymbolNotifyableControl.ForceNotification(string symbol)
    {
      if (string.IsNullOrEmpty(symbol) || this.ActiveSymbol == symbol)
        return;
      PelteTra.Security security = Program.DataManager.GetSymbol(symbol);
      if (security == null)
        return;
      if (!this.SelectSymbol(security))
      {
        int index = this.AddSymbol(this.nInstrumentBox, security);
        this.nInstrumentBox.SelectedIndex = index;
      }
      this.SelectAccount(security);
    }

    public int Volume
    {
      get
      {
        PelteTra.Security security = this.nInstrumentBox.SelectedItem is PelteTra.Security ? (PelteTra.Security) this.nInstrumentBox.SelectedItem : null;
        // For TMS instruments the spinner holds a lot count; it is divided by the lot size, so
        // with lot_size 0.01 a spinner value of 3 yields 3 / 0.01 = 300. The result is rounded to
        // a whole number.
        if (security != null && security.IsTMS())
          return (int) System.Math.Round(this.nVolumeNum.Value / (Decimal) security.lot_size, 0);
        // Non-TMS instruments take the spinner value as the count. Math.Round on a decimal rounds
        // halves to even, so 12.5 gives 12 and 13.5 gives 14.
        return (int) System.Math.Round(this.nVolumeNum.Value, 0);
      }
      set
      {
        // The setter writes the raw count into the spinner without the TMS lot-size conversion the
        // getter applies.
        SetValueToNumericUpDown(this.nVolumeNum, value);
      }
    }

    public double Price
    {
      get
      {
        // Converts the spinner's decimal to double; the value read is the price spinner, not a
        // market price.
        return (double) this.nLimitPrice.Value;
      }
      set
      {
        SetValueToNumericUpDown(this.nLimitPrice, (Decimal) value);
      }
    }

    public double Slippage
    {
      get
      {
        // Reads the control's text instead of its Value and parses it with the current culture, so
        // text that is not a number in that culture throws a FormatException.
        return Convert.ToDouble(((Control) this.nSlideNum).Text);
      }
      set
      {
        SetValueToNumericUpDown(this.nSlideNum, (Decimal) value);
      }
    }

    public void UpdateSymbols()
    {
      // Refreshes both the main instrument list and the comparison-instrument list of the IQ tab.
      this.UpdateSymbols(this.nInstrumentBox, true);
      this.UpdateSymbols(this.cbxIQCondSymbol, false);
    }

    public void PrepareOrder(object sender, PrepareOrderEventArgs e)
    {
      // Callers may be on another thread, so the work is marshalled through MainForm.TryInvoke
      // before SafePrepareOrder touches the controls.
      if (this.InvokeRequired)
        Program.MainForm.TryInvoke(new EventHandler<PrepareOrderEventArgs>(this.SafePrepareOrder), new object[] { sender, e });
      else
        this.SafePrepareOrder(sender, e);
    }

    /// <summary>
    /// Returns true once the order has been handed to the data manager and false on any failed
    /// check or declined dialog. Every failure path shows its own message except a missing Tag
    /// object. The return value does not tell whether the exchange accepted the order.
    /// </summary>
    public bool ExecuteOrder(MyOrder.OrderAction side, MyOrder.OrderType orderType, double limit, double stopPrice, int amount, bool mmOrder = false, int markId = 0, MyOrder.OrderValidity valid = MyOrder.OrderValidity.ovDay)
    {
      if (this.PortfolioComboBox.SelectedIndex < 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      if (this.nInstrumentBox.SelectedIndex < 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      // Account and security come from the Tag of the selected combo items; if either Tag is not
      // the expected type, the method returns false without any message.
      PortfolioCalculator account = this.PortfolioComboBox.Items[this.PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;
      PelteTra.Security security = this.nInstrumentBox.Items[this.nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
      if (account == null || security == null)
        return false;
      // Rejects instrument and sub-account pairs whose exchange the account does not allow, before
      // any price check or dialog.
      if (!account.CheckExchange(security.exchange_name))
      {
        UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, account.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      string exchangeName = security.exchange_name;
      string pfName = account.PfName;
      string code = security.code;
      // An explicit amount of 1 or more overrides the spinner; 0 or less falls back to Volume. For
      // example, amount 0 with a spinner of 3 on a TMS instrument with lot_size 0.01 gives 300.
      int volume = amount >= 1 ? amount : this.Volume;
      if (volume <= 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      string message;
      bool forceQuerry;
      // The price checked is the panel's price spinner, not the limit argument. When forceQuerry
      // is set, the user can confirm with Yes and go on; otherwise the message is informational
      // and the order is dropped.
      if (!SecurityHelper.CheckPriceVariation(side, security, (double) this.nLimitPrice.Value, out message, out forceQuerry, false))
      {
        if (forceQuerry)
        {
          if (UnmanagedMethods.ShowMessage(message, "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return false;
        }
        else
        {
          UnmanagedMethods.ShowMessage(message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          return false;
        }
      }
      // Only the default day validity is replaced by the GTC box; any other validity passed in by
      // a caller is kept as given.
      if (valid == MyOrder.OrderValidity.ovDay)
        valid = this.cbxGTC.Checked ? MyOrder.OrderValidity.ovCancelled : MyOrder.OrderValidity.ovDay;
      // Fill-or-kill comes from the checkbox and reaches only the non-stop path; ExecuteStopOrder
      // does not take it.
      MyOrder.OrderExecBehavior execBehavior = this.cbxFoK.Checked ? MyOrder.OrderExecBehavior.oebFillOrKill : MyOrder.OrderExecBehavior.oebPutInQueue;
      // Plain order types go to ExecuteOrder without a stop price; stop and stop-limit orders fall
      // through to ExecuteStopOrder, which also carries stopPrice.
      if (orderType != MyOrder.OrderType.otStop && orderType != MyOrder.OrderType.otStopLimit)
      {
        if (Settings.Default.ConfimOrders)
        {
          // The confirmation shows lots when VolumeInLots is set, or else units, e.g. 3 lots of
          // real size 10 give 30. TMS instruments show the volume as it is, since Volume has
          // already converted it. Only the dialog text changes; volume is sent unchanged.
          double quantity = GlobalReadonlyProperties.VolumeInLots ? volume : volume * security.GetRealLotSize();
          if (security.IsTMS())
            quantity = volume;
          if (UnmanagedMethods.ShowMessage(MStringBuilder.GetOrderDetails(side, code, quantity, limit, orderType, pfName, 0.0, mmOrder), pfName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            return false;
        }
        // mmOrder and markId pass straight through to the data manager.
        Program.DataManager.ExecuteOrder(pfName, exchangeName, code, side, volume, limit, orderType, valid, execBehavior, mmOrder, markId);
        return true;
      }
      // Stop path: the same confirmation, but the details include stopPrice.
      if (Settings.Default.ConfimOrders)
      {
        double quantity = GlobalReadonlyProperties.VolumeInLots ? volume : volume * security.GetRealLotSize();
        if (security.IsTMS())
          quantity = volume;
        if (UnmanagedMethods.ShowMessage(MStringBuilder.GetOrderDetails(side, code, quantity, limit, orderType, pfName, stopPrice, mmOrder), pfName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
          return false;
      }
      Program.DataManager.ExecuteStopOrder(pfName, exchangeName, code, side, volume, limit, stopPrice, orderType, valid, markId);
      return true;
    }

    /// <summary>
    /// Takes the same path as ExecuteOrder except for two steps: there is no price-variation check
    /// and no fill-or-kill flag. stopLimit is sent to the data manager but is not shown in the
    /// confirmation text.
    /// </summary>
    public bool ExecuteOrderTakeStop(MyOrder.OrderAction side, double limit, double stopPrice, double stopLimit, int amount, int markId = 0, MyOrder.OrderValidity valid = MyOrder.OrderValidity.ovDay)
    {
      if (this.PortfolioComboBox.SelectedIndex < 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      if (this.nInstrumentBox.SelectedIndex < 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      PortfolioCalculator account = this.PortfolioComboBox.Items[this.PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;
      PelteTra.Security security = this.nInstrumentBox.Items[this.nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
      if (account == null || security == null)
        return false;
      if (!account.CheckExchange(security.exchange_name))
      {
        UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, account.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      string exchangeName = security.exchange_name;
      string pfName = account.PfName;
      string code = security.code;
      // Same rule as in ExecuteOrder: an amount below 1 means the spinner's Volume is used.
      int volume = amount >= 1 ? amount : this.Volume;
      if (volume <= 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      if (valid == MyOrder.OrderValidity.ovDay)
        valid = this.cbxGTC.Checked ? MyOrder.OrderValidity.ovCancelled : MyOrder.OrderValidity.ovDay;
      if (Settings.Default.ConfimOrders)
      {
        double quantity = GlobalReadonlyProperties.VolumeInLots ? volume : volume * security.GetRealLotSize();
        if (security.IsTMS())
          quantity = volume;
        // Only the take and stop prices appear in the confirmation; the stop-limit price is not
        // shown.
        if (UnmanagedMethods.ShowMessage(MStringBuilder.GetTakeLossDetails(side, code, quantity, limit, stopPrice), pfName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
          return false;
      }
      Program.DataManager.ExecuteTakeStopOrder(pfName, exchangeName, code, side, volume, limit, stopPrice, stopLimit, valid, markId);
      return true;
    }

    /// <summary>
    /// Sends a trailing stop using the same account, instrument, exchange and volume checks. As
    /// with take-stop, there is no price-variation check. trail is passed through as given.
    /// </summary>
    public bool ExecuteOrderTrailStop(MyOrder.OrderAction side, double stopPrice, double trail, int amount, int markId = 0, MyOrder.OrderValidity valid = MyOrder.OrderValidity.ovDay)
    {
      if (this.PortfolioComboBox.SelectedIndex < 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      if (this.nInstrumentBox.SelectedIndex < 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      PortfolioCalculator account = this.PortfolioComboBox.Items[this.PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;
      PelteTra.Security security = this.nInstrumentBox.Items[this.nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
      if (account == null || security == null)
        return false;
      if (!account.CheckExchange(security.exchange_name))
      {
        UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, account.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      string exchangeName = security.exchange_name;
      string pfName = account.PfName;
      string code = security.code;
      // Same rule as in ExecuteOrder: an amount below 1 means the spinner's Volume is used.
      int volume = amount >= 1 ? amount : this.Volume;
      if (volume <= 0)
      {
        UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      if (valid == MyOrder.OrderValidity.ovDay)
        valid = this.cbxGTC.Checked ? MyOrder.OrderValidity.ovCancelled : MyOrder.OrderValidity.ovDay;
      if (Settings.Default.ConfimOrders)
      {
        double quantity = GlobalReadonlyProperties.VolumeInLots ? volume : volume * security.GetRealLotSize();
        if (security.IsTMS())
          quantity = volume;
        if (UnmanagedMethods.ShowMessage(MStringBuilder.GetTrailStopDetails(side, code, quantity, stopPrice, trail), pfName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
          return false;
      }
      Program.DataManager.ExecuteTrailStopOrder(pfName, exchangeName, code, side, volume, stopPrice, trail, valid, markId);
      return true;
    }

    public void SetLots()
    {
      // Button captions come from the Lot settings, formatted with the invariant culture so
      // decimals do not depend on the user's locale.
      this.nButton5lots.SetTextToWidth(Settings.Default.Lot5.ToString(CultureInfo.InvariantCulture), 6f, 8.25f);
      this.nButton10lots.SetTextToWidth(Settings.Default.Lot10.ToString(CultureInfo.InvariantCulture), 6f, 8.25f);
      this.nButton50lots.SetTextToWidth(Settings.Default.Lot50.ToString(CultureInfo.InvariantCulture), 6f, 8.25f);
      this.nButton100lots.SetTextToWidth(Settings.Default.Lot100.ToString(CultureInfo.InvariantCulture), 6f, 8.25f);
      this.nButton500lots.SetTextToWidth(Settings.Default.Lot500.ToString(CultureInfo.InvariantCulture), 6f, 8.25f);
    }

    /// <summary>
    /// Reports all-or-none and iceberg orders as unsupported; every other order type is accepted.
    /// </summary>
    public bool SupportsOrderType(MyOrder.OrderType type)
    {
      if (type == MyOrder.OrderType.otAON || type == MyOrder.OrderType.otIceberg)
        return false;
      return true;
    }

    private void InitializeComponent2()
    {
      this.tabMain.Text = L.T("Приказы");
      this.tabMore.Text = L.T("Действия");
      this.tabIQOrder.Text = L.T("IQ-приказ");
      this.label10.Text = L.T("Условие");
      this.label4.Text = L.T("Инструмент сравнения");
      this.label11.Text = L.T("Цена срабатывания IQ-приказа");
      this.tabOCO.Text = L.T("Связка");
      this.label1.Text = L.T("Цены СТОП и СТОП-ЛИМИТ связки определяются в соответствии с полями \"Цена\", \"Проскальзывание\" и флагом \"Стоп по рынку\".");
      this.btnSellOCO.Text = L.T("ПРОДАТЬ");
      this.btnBuyOCO.Text = L.T("КУПИТЬ");
      this.label5.Text = L.T("Цена ЛИМИТ в связке\r\n(Take Profit)");
      this.tabIceberg.Text = L.T("Айсберг");
      this.label7.Text = L.T("Для выставления заявки АЙСБЕРГ необходимо указать квант объема, который будет выводиться в очередь заявок");
      this.btnIcebergSell.Text = L.T("ПРОДАТЬ");
      this.btnIcebergBuy.Text = L.T("КУПИТЬ");
      this.label8.Text = L.T("Квант объема в заявке АЙСБЕРГ");
      this.tabExpiry.Text = L.T("Экспирац.");
      this.btnExpiry.Text = L.T("Экспирировать");
      this.nGrouper2.HeaderItem.Text = L.T("Параметры приказа");
      this.label12.Text = L.T("Портфель");
      this.label9.Text = L.T("Инструмент");
      this.label2.Text = L.T("Цена");
      this.label3.Text = L.T("Кол-во");
      this.label6.Text = L.T("Проск.");
      this.nMarketStop.Text = L.T("Стоп по рынку");
      this.nButtonDef.Text = L.T("По умолчанию");
      this.nGrouper1.HeaderItem.Text = L.T("Массовая отмена заявок");
      this.nButtonSells.Text = L.T("Продаж");
      this.nButtonLast.Text = L.T("Последнюю");
      this.nButtonAll.Text = L.T("Всех");
      this.nButtonBuys.Text = L.T("Покупок");
      this.Text = L.T("Ввод заявки");
      this.nGrouper3.HeaderItem.Text = L.T("Снять заявку");
      // Pinning the minimum and maximum size to the current size keeps layout from resizing these
      // two controls.
      this.nAmountTextBox.MaximumSize = this.nAmountTextBox.Size;
      this.nAmountTextBox.MinimumSize = this.nAmountTextBox.Size;
      this.volumeNumericUpDown.MaximumSize = this.volumeNumericUpDown.Size;
      this.volumeNumericUpDown.MinimumSize = this.volumeNumericUpDown.Size;
    }

    private void OnPaletteChange()
    {
      // Any exception while recoloring is swallowed, so a palette change can never throw out of
      // this handler.
      try
      {
        this.nGrouper1.FillInfo.Gradient1 = NUIManager.Palette.Control;
        this.nGrouper1.FillInfo.Gradient2 = NUIManager.Palette.Control;
        this.nGrouper2.FillInfo.Gradient1 = NUIManager.Palette.Control;
        this.nGrouper2.FillInfo.Gradient2 = NUIManager.Palette.Control;
        this.nGrouper3.FillInfo.Gradient1 = NUIManager.Palette.Control;
        this.nGrouper3.FillInfo.Gradient2 = NUIManager.Palette.Control;
        this.label6.ForeColor = NUIManager.Palette.ControlText;
        this.label2.ForeColor = NUIManager.Palette.ControlText;
        this.label3.ForeColor = NUIManager.Palette.ControlText;
        this.label9.ForeColor = NUIManager.Palette.ControlText;
        this.label12.ForeColor = NUIManager.Palette.ControlText;
        this.nAmountTextBox.ForeColor = NUIManager.Palette.ControlText;
      }
      catch
      {
      }
    }

    private void NUIManager_GlobalPaletteChange(object sender, EventArgs e)
    {
      this.OnPaletteChange();
    }

    /// <summary>
    /// Connection restores trading info; disconnection empties the account and symbol lists.
    /// </summary>
    private void ConnectionListener(bool isConnected)
    {
      if (isConnected)
        this.InitTradingInfo();
      else
        this.ClearAllControls();
    }

    public void ClearAllControls()
    {
      this.PortfolioComboBox.Items.Clear();
      this.nInstrumentBox.Items.Clear();
      this.cbxIQCondSymbol.Items.Clear();
      // Resetting the flag lets the next InitTradingInfo reload the lists after reconnection.
      this.ready = false;
    }

    private void InitTradingInfo()
    {
      // Repeated connect notifications do not reload the lists until ClearAllControls has reset
      // the flag.
      if (this.ready)
        return;
      // The flag is set only after loading returns, so an exception in LoadAccountsSymbols leaves
      // ready false and the next connection tries again.
      this.LoadAccountsSymbols();
      this.ready = true;
    }
  }
}
