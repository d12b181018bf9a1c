/*
 * Order-entry panel that lets a trader pick a portfolio and an instrument and send market, limit,
 * stop, take-stop and trailing-stop orders through Program.DataManager. Both combo boxes carry
 * their domain objects in item Tags: PortfolioCalculator in the portfolio box and
 * PelteTra.Security in the instrument box. Every order method reads those Tags back through the
 * selected indexes. The lists are filled once per connection, guarded by the ready flag, and
 * emptied on disconnect. Symbol and portfolio notifications from the main form move the two
 * selections so that the chosen account can trade the chosen instrument's exchange, and closing
 * the form only hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Nevron.UI.WinForm.Controls;

using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls;
using SmartX.Controls.Helpers;
using SmartX.Controls.Parents;
using SmartX.Controls.Trading;
using SmartX.Forms.Helpers;

using TINConnection = PelteTra.MyOrder;

namespace SmartX.Forms
{
    internal partial class CtlTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
    {
        private const int ExitId = 1246549;
        PrepareOrderEventArgs.PrepareOrderAction doOnCtrlEnter;
        PrepareOrderEventArgs.PrepareOrderAction doOnEnter;
        /// <summary>
        /// Remembered account per security, keyed by the security's tiker and holding a portfolio
        /// name; SelectAccount(Security) tries it before any other choice.
        /// </summary>
        readonly Dictionary<string, string> userSelectedAccs = new Dictionary<string, string>();
        /// <summary>
        /// Set after the lists are loaded and cleared by ClearAllControls, so InitTradingInfo
        /// reloads only once per connection.
        /// </summary>
        private bool ready;

        private System.ComponentModel.IContainer components;
        private NComboBox PortfolioComboBox;
        private NButton nStopSell;
        private NButton nLimitBuy;
        private NButton nMarketSell;
        private NButton nMarketBuy;
        private NButton nLimitSell;
        private NButton nStopBuy;
        private Label label5;
        private Label label3;
        private NComboBox nInstrumentBox;
        private NButton nButtonDef;
        private NButton nButton0lots;
        private NButton nButton50lots;
        private NButton nButton10lots;
        private NButton nButton5lots;
        private NButton nButtonLast;
        private NCheckBox nMarketStop;
        private NButton nButtonReverse;
        private NButton nButtonCloseLimit;
        private NButton nButton_BuyBestBid;
        private NButton nButton_SellBestAsk;
        private NCustomNumericUpDown nLimitPrice;
        private NCustomNumericUpDown nVolumeNum;
        private NLineControl nLineControl1;
        private NCustomNumericUpDown nSlideNum;
        private Label label9;
        private NButton nButton100lots;
        private NButton nButton500lots;
        private Panel panel1;
        private NDecorator nDecorator2;
        private NDecorator nDecorator1;
        private NonCroppingLabel TrBox;
        private NonCroppingLabel nAmountTextBox;

        /// <summary>
        /// Builds the form, hooks connection, palette and selection events, and labels the lot
        /// buttons; the form is never disposed by closing, so these subscriptions live as long as
        /// the instance.
        /// </summary>
        public CtlTradingPanel()
        {
            this.MinimizeBox = false;
            this.MaximizeBox = false;

            this.Location = new System.Drawing.Point(0, 0);

            // init connection event
            Program.DataManager.ConnectionState += this.ConnectionListener;

            this.InitializeComponent();
            this.InitializeComponent2();

            // Widening the limits to the full decimal range lets the price and slippage boxes
            // accept any value, negatives included; range checks happen elsewhere, such as the
            // price-variation check in ExecuteOrder.
            this.nLimitPrice.Minimum = decimal.MinValue;
            this.nLimitPrice.Maximum = decimal.MaxValue;
            this.nSlideNum.Maximum = decimal.MaxValue;
            this.nSlideNum.Minimum = decimal.MinValue;

            // Applies the current palette once, because the GlobalPaletteChange subscription below
            // only reacts to later changes.
            this.OnPaletteChange();

            NUIManager.GlobalPaletteChange += this.NUIManager_GlobalPaletteChange;

            Program.MainForm.Notificator.OnSymbolSelectionChanged += Notify;
            Program.MainForm.Notificator.OnPortfolioSelectionChanged += Notify;

            // Gives the lot buttons their captions from settings at start-up; the same method can
            // be called again when those settings change.
            this.SetLots();
        }

        #region Notivy Method

        #region IPortfolioNotifyableControl Методы

        string IPortfolioNotifyableControl.Portfolio
        {
            get
            {
                return this.ActiveAccount.PfName;
            }
        }

        /// <summary>
        /// Selects the combo entry whose PfName matches; null or empty names, unknown portfolios
        /// and portfolios hidden from the combo leave the selection unchanged.
        /// </summary>
        void IPortfolioNotifyableControl.ForceNotification(string portfolio)
        {
            if (string.IsNullOrEmpty(portfolio))
            {
                return;
            }

            PortfolioCalculator account = Program.DataManager.GetPortfolio(portfolio);

            if (account == null)
            {
                return;
            }

            this.SelectAccount(account);
        }
        #endregion

        #region INotifyableControl Методы
        /// <summary>
        /// This panel keeps no switchable state: SwitchState and State always report 0, and
        /// assignments to State are discarded.
        /// </summary>
        int INotifyableControl.SwitchState()
        {
            return 0;
        }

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
        #endregion

        #region ISymbolNotifyableControl методы
        /// <summary>
        /// экскапсуляция названий
        /// </summary>
        string ISymbolNotifyableControl.Symbol
        {
            get
            {
                return this.ActiveSymbol;
            }
        }

        /// <summary>
        /// First moves the account to one that can trade the security, and only if that succeeds
        /// selects the symbol. A symbol not yet listed is appended and selected by its new index.
        /// If no account fits, both selections stay as they were.
        /// </summary>
        void ISymbolNotifyableControl.ForceNotification(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return;
            }

            if (this.ActiveSymbol == symbol)
            {
                return;
            }
            PelteTra.Security sec = Program.DataManager.GetSymbol(symbol);
            if (sec == null)
            {
                return;
            }

            bool acctExists = this.SelectAccount(sec);
            if (acctExists && !this.SelectSymbol(sec))
            {
                int index = this.AddSymbol(sec);

                this.nInstrumentBox.SelectedIndex = index;
            }
        }
        #endregion

        #endregion

        public PortfolioCalculator ActiveAccount
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the code from the selected Security Tag, and falls back to the form's Text caption
        /// when nothing is selected or the Tag is not a Security.
        /// </summary>
        public string ActiveSymbol
        {
            get
            {
                if (nInstrumentBox.SelectedIndex >= 0 && nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag is PelteTra.Security)
                {
                    return ((PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag).code;
                }
                else
                {
                    return this.Text;
                }
            }
        }

        /// <summary>
        /// Converts the numeric box into an integer order volume. For fractional lots the box value
        /// is scaled by the truncated reciprocal of lot_size: lot 0.5 gives factor 2, so 2.4
        /// becomes 4.8 and rounds to 5, while lot 0.3 gives factor 3. Decimal Math.Round rounds
        /// halves to even, so a result of 2.5 becomes 2.
        /// </summary>
        public int Volume
        {
            get
            {
                var activeSecurity = nInstrumentBox.SelectedIndex >= 0 ? nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag as PelteTra.Security : null;

                if (activeSecurity is not null && activeSecurity.lot_size < 1d)
                {
                    return (int)Math.Round(this.nVolumeNum.Value * (int)(1d / activeSecurity.lot_size), 0);
                }

                return (int)Math.Round(this.nVolumeNum.Value, 0);
            }
            set
            {
                SetValue(nVolumeNum, value);
            }
        }

        public double Price
        {
            get
            {
                return (double)this.nLimitPrice.Value;
            }
            set
            {
                SetValue(nLimitPrice, (decimal)value);
            }
        }

        public double Slippage
        {
            get
            {
                return (double)this.nSlideNum.Value;
            }
            set
            {
                SetValue(nSlideNum, (decimal)value);
            }
        }

        /// <summary>
        /// Appends quote-table symbols that are not yet listed, resolve to a Security and trade on
        /// an exchange accepted by at least one portfolio; existing items are never removed. The
        /// LINQ query is lazy, so ContainsSymbol runs per element during the loop and a symbol
        /// repeated in the source is added only once.
        /// </summary>
        public void UpdateSymbols()
        {
            this.nInstrumentBox.SuspendLayout();
            // Remembers whether anything was selected, so that adding items does not leave an
            // accidental selection when there was none before.
            int index = this.nInstrumentBox.SelectedIndex;

            var collection = Program.DataManager
                .GetQuoteTableSymbols()
                .Where(symbol => !ContainsSymbol(symbol))
                .Select(symbol => new { symbol, sec = Program.DataManager.GetSymbol(symbol) })
                .Where(a => a.sec is not null)
                .Select(a => a.sec);

            foreach (var sec in collection)
            {
                if (this.CheckExchange(sec))
                {
                    this.AddSymbol(sec);
                }
            }

            if (index == -1)
            {
                this.nInstrumentBox.SelectedIndex = -1;
            }
            this.nInstrumentBox.ResumeLayout(true);
        }

        /// <summary>
        /// Marshals the request onto the UI thread through the main form when called from another
        /// thread, so SafePrepareOrder always runs where the controls may be touched.
        /// </summary>
        public void PrepareOrder(object sender, PrepareOrderEventArgs e)
        {
            if (InvokeRequired)
            {
                Program.MainForm.TryInvoke(new System.EventHandler<PrepareOrderEventArgs>(SafePrepareOrder), sender, e);
            }
            else
            {
                SafePrepareOrder(sender, e);
            }
        }

        /// <summary>
        /// Validates and sends a market, limit, stop or stop-limit order. The checks run in this
        /// order: an account is selected, an instrument is selected, the account accepts the
        /// instrument's exchange, the volume is positive, the price passes the variation check, and
        /// the optional confirmation is accepted. An amount below 1 means the panel's Volume is
        /// used. A true result only means the order was handed to DataManager.
        /// </summary>
        public bool ExecuteOrder(TINConnection.OrderAction side, TINConnection.OrderType orderType, double limit, double stopPrice, int amount, bool autoclose = false,
            int markId = 0, TINConnection.OrderValidity valid = TINConnection.OrderValidity.ovDay)
        {
            if (this.PortfolioComboBox.SelectedIndex < 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (this.nInstrumentBox.SelectedIndex < 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            PortfolioCalculator pf = this.PortfolioComboBox.Items[this.PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;

            PelteTra.Security security = this.nInstrumentBox.Items[this.nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
            if (!pf.CheckExchange(security.exchange_name))
            {
                UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, pf.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string classCode = security.exchange_name;
            string trustInfo = pf.PfName;
            string ticker = security.code;

            int volume = amount < 1 ? this.Volume : amount;

            if (volume <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string message = string.Empty;
            bool forceQuery;
            // When the price check fails, forceQuery decides the outcome. If it is true the trader
            // is asked and may still send; if false, the message is only informational and the
            // order is always refused.
            if (!SecurityHelper.CheckPriceVariation(side, security, (double)nLimitPrice.Value, out message, out forceQuery, false))
            {
                if (forceQuery)
                {
                    if (UnmanagedMethods.ShowMessage(message, "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
                else
                {
                    UnmanagedMethods.ShowMessage(message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }

            // Market and limit orders go to ExecuteOrder, which also carries the autoclose flag;
            // stop and stop-limit orders go to ExecuteStopOrder with stopPrice and without
            // autoclose.
            if (orderType != TINConnection.OrderType.otStop && orderType != TINConnection.OrderType.otStopLimit)
            {
                if (Properties.Settings.Default.ConfimOrders)
                {
                    // Quantity is only for the confirmation text; the sent volume is unchanged.
                    // When VolumeInLots is off it is shown in units: volume 3 with real lot size
                    // 10 shows 30. IsTMS securities always show the raw volume.
                    double quantity = GlobalReadonlyProperties.VolumeInLots ? volume : volume * security.GetRealLotSize();
                    if (security.IsTMS()) { quantity = volume; }

                    string mesg = MStringBuilder.GetOrderDetails(side, ticker, quantity, limit, orderType, trustInfo);
                    var retVal = UnmanagedMethods.ShowMessage(mesg, trustInfo, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (retVal != DialogResult.OK)
                    {
                        return false;
                    }
                }

                Program.DataManager.ExecuteOrder(trustInfo, classCode, ticker, side, volume, limit, orderType, valid, autoclose, markId);
            }
            else
            {
                if (Properties.Settings.Default.ConfimOrders)
                {
                    double quantity = GlobalReadonlyProperties.VolumeInLots ? volume : volume * security.GetRealLotSize();
                    if (security.IsTMS()) { quantity = volume; }

                    string mesg = MStringBuilder.GetOrderDetails(side, ticker, quantity, limit, orderType, trustInfo, stopPrice);
                    var retVal = UnmanagedMethods.ShowMessage(mesg, trustInfo, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (retVal != DialogResult.OK)
                    {
                        return false;
                    }
                }

                Program.DataManager.ExecuteStopOrder(trustInfo, classCode, ticker, side, volume, limit, stopPrice, orderType, valid, markId);
            }

            return true;
        }

        /// <summary>
        /// Runs the same selection, exchange and volume checks as ExecuteOrder but skips the
        /// price-variation check. stopLimit is not shown in the confirmation text and is passed
        /// only to ExecuteTakeStopOrder.
        /// </summary>
        public bool ExecuteOrderTakeStop(TINConnection.OrderAction side, double limit, double stopPrice, double stopLimit, int amount,
            int markId = 0, TINConnection.OrderValidity valid = TINConnection.OrderValidity.ovDay)
        {
            if (this.PortfolioComboBox.SelectedIndex < 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (this.nInstrumentBox.SelectedIndex < 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            var pf = this.PortfolioComboBox.Items[this.PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;

            var security = this.nInstrumentBox.Items[this.nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
            if (!pf.CheckExchange(security.exchange_name))
            {
                UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, pf.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string classCode = security.exchange_name;
            string trustInfo = pf.PfName;
            string ticker = security.code;

            int volume = amount < 1 ? this.Volume : amount;

            if (volume <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (Properties.Settings.Default.ConfimOrders)
            {
                double quantity = GlobalReadonlyProperties.VolumeInLots ? volume : volume * security.GetRealLotSize();
                if (security.IsTMS()) { quantity = volume; }

                string mesg = MStringBuilder.GetTakeLossDetails(side, ticker, quantity, limit, stopPrice);
                var retVal = UnmanagedMethods.ShowMessage(mesg, trustInfo, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (retVal != DialogResult.OK)
                {
                    return false;
                }
            }

            Program.DataManager.ExecuteTakeStopOrder(trustInfo, classCode, ticker, side, volume, limit, stopPrice, stopLimit, valid, markId);

            return true;
        }

        /// <summary>
        /// Sends a trailing stop after the same selection, exchange and volume checks, with no
        /// price-variation check; the confirmation shows the stop price and the trail distance.
        /// </summary>
        public bool ExecuteOrderTrailStop(TINConnection.OrderAction side, double stopPrice, double trail, int amount, int markId = 0, TINConnection.OrderValidity valid = TINConnection.OrderValidity.ovDay)
        {
            if (this.PortfolioComboBox.SelectedIndex < 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (this.nInstrumentBox.SelectedIndex < 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            PortfolioCalculator pf = this.PortfolioComboBox.Items[this.PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;

            PelteTra.Security security = this.nInstrumentBox.Items[this.nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
            if (!pf.CheckExchange(security.exchange_name))
            {
                UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, pf.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            string classCode = security.exchange_name;
            string trustInfo = pf.PfName;
            string ticker = security.code;

            int volume = amount < 1 ? this.Volume : amount;

            if (volume <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (Properties.Settings.Default.ConfimOrders)
            {
                double quantity = GlobalReadonlyProperties.VolumeInLots ? volume : volume * security.GetRealLotSize();
                if (security.IsTMS()) { quantity = volume; }

                string mesg = MStringBuilder.GetTrailStopDetails(side, ticker, quantity, stopPrice, trail);
                var retVal = UnmanagedMethods.ShowMessage(mesg, trustInfo, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (retVal != DialogResult.OK)
                {
                    return false;
                }
            }

            Program.DataManager.ExecuteTrailStopOrder(trustInfo, classCode, ticker, side, volume, stopPrice, trail, valid, markId);

            return true;
        }

        /// <summary>
        /// Writes each configured lot size on its button using invariant culture, so the decimal
        /// separator does not follow the user's locale, with the same 6 and 8.25 arguments for
        /// every button.
        /// </summary>
        public void SetLots()
        {
            this.nButton5lots.SetTextToWidth(Properties.Settings.Default.Lot5.ToString(System.Globalization.CultureInfo.InvariantCulture), 6f, 8.25f);
            this.nButton10lots.SetTextToWidth(Properties.Settings.Default.Lot10.ToString(System.Globalization.CultureInfo.InvariantCulture), 6f, 8.25f);
            this.nButton50lots.SetTextToWidth(Properties.Settings.Default.Lot50.ToString(System.Globalization.CultureInfo.InvariantCulture), 6f, 8.25f);
            this.nButton100lots.SetTextToWidth(Properties.Settings.Default.Lot100.ToString(System.Globalization.CultureInfo.InvariantCulture), 6f, 8.25f);
            this.nButton500lots.SetTextToWidth(Properties.Settings.Default.Lot500.ToString(System.Globalization.CultureInfo.InvariantCulture), 6f, 8.25f);
        }

        /// <summary>
        /// Reports only market, limit, stop and stop-limit as supported; every other type,
        /// including take-stop and trailing-stop, returns false even though this class has methods
        /// that send them.
        /// </summary>
        public bool SupportsOrderType(TINConnection.OrderType type)
        {
            switch (type)
            {
                case TINConnection.OrderType.otMarket:
                case TINConnection.OrderType.otLimit:
                case TINConnection.OrderType.otStop:
                case TINConnection.OrderType.otStopLimit:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the designer texts with localized strings through L.T; it must run after
        /// InitializeComponent, which creates the controls.
        /// </summary>
        private void InitializeComponent2()
        {
            this.Text = L.T("Ввод заявки");
            this.nStopBuy.Text = L.T("Стоп на\r\nпокупку");
            this.nButtonDef.Text = L.T("Умолч");
            this.nButtonReverse.Text = L.T("Разворот");
            this.nLimitSell.ButtonProperties.TooltipInfo.CaptionText = L.T("Левый  клик - выставить лимит-приказ на продажу");
            this.nLimitSell.ButtonProperties.TooltipInfo.ContentText = L.T("Правый клик - отменить все активные заявки на продажу");
            this.nLimitSell.Text = L.T("Продать");
            this.nMarketBuy.Text = L.T("Купить\r\nпо рынку");
            this.nMarketSell.Text = L.T("Продать\r\nпо рынку");
            this.nMarketStop.Text = L.T("Стоп по рынку");
            this.nButtonCloseLimit.ButtonProperties.TooltipInfo.CaptionText = L.T("Левый клик - выставить лимитированный приказ на закрытие позиции лучшим в стакане");
            this.nButtonCloseLimit.ButtonProperties.TooltipInfo.ContentText = L.T("Правый клик - закрыть позицию по рынку");
            this.nButtonCloseLimit.Text = L.T("Закрыть");
            this.nLimitBuy.ButtonProperties.TooltipInfo.CaptionText = L.T("Левый  клик - выставить лимит-приказ на покупку");
            this.nLimitBuy.ButtonProperties.TooltipInfo.ContentText = L.T("Правый клик - отменить все активные заявки на покупку");
            this.nLimitBuy.Text = L.T("Купить");
            this.label9.Text = L.T("Проск.");
            this.label5.Text = L.T("Цена");
            this.nButton_SellBestAsk.Text = L.T("Лучшая\r\nпродажа");
            this.nButton_BuyBestBid.Text = L.T("Лучшая\r\nпокупка");
            this.nStopSell.Text = L.T("Стоп на\r\nпродажу");
            this.nButtonLast.ButtonProperties.TooltipInfo.CaptionText = L.T("Левый  клик - отменить последнюю активную заявку");
            this.nButtonLast.ButtonProperties.TooltipInfo.ContentText = L.T("Правый клик - отменить все активные заявки");
            this.nButtonLast.Text = L.T("Отмена");
            this.label3.Text = L.T("Кол-во");

            // Setting the minimum and maximum size to the current size pins these labels, so
            // changing their text cannot resize them and shift the layout.
            this.nAmountTextBox.MaximumSize = this.nAmountTextBox.Size;
            this.nAmountTextBox.MinimumSize = this.nAmountTextBox.Size;

            this.TrBox.MaximumSize = this.TrBox.Size;
            this.TrBox.MinimumSize = this.TrBox.Size;
        }

        private void NUIManager_GlobalPaletteChange(object sender, EventArgs e)
        {
            this.OnPaletteChange();
        }

        /// <summary>
        /// Saves the window position and cancels the close, so the form is only hidden; the
        /// instance, its lists and its event subscriptions survive for the next time it is shown.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Properties.Settings.Default.TrPanelLocation = this.Location;
            Properties.Settings.Default.Save();

            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// A connect loads the accounts and symbols once; a disconnect empties both lists and
        /// resets ready, so the next connect loads them again.
        /// </summary>
        private void ConnectionListener(bool isConnected)
        {
            if (isConnected)
            {
                InitTradingInfo();
            }
            else
            {
                ClearAllControls();
            }
        }

        /// <summary>
        /// Emptying the combos resets their selections to -1, so every order method refuses to send
        /// until the lists are reloaded.
        /// </summary>
        public void ClearAllControls()
        {
            this.PortfolioComboBox.Items.Clear();
            this.nInstrumentBox.Items.Clear();

            ready = false;
        }

        private void InitTradingInfo()
        {
            if (ready)
            {
                return;
            }

            LoadAccountsSymbols();
            ready = true;
        }

        /// <summary>
        /// Fills the portfolio combo in PortfolioCalculator.Comparer order and skips portfolios the
        /// Extender marks as hidden. Each item shows PfName and keeps the portfolio object in its
        /// Tag. The first entry is then selected and the instrument list is refreshed.
        /// </summary>
        private void LoadAccountsSymbols()
        {
            this.PortfolioComboBox.Items.Clear();

            List<PortfolioCalculator> list = new List<PortfolioCalculator>(Program.DataManager.GetPortfolios());
            if (list is not null)
            {
                list.Sort(PortfolioCalculator.Comparer);
                foreach (PortfolioCalculator portfolio in list)
                {
                    if (SmartX.Common.DataManager.Extender.IsToBeHidden(portfolio))
                    {
                        continue;
                    }
                    int index = PortfolioComboBox.Items.Add(portfolio.PfName);
                    PortfolioComboBox.Items[index].Tag = portfolio;
                }
            }

            // Index 0 is selected only when at least one visible portfolio is listed.
            if (this.PortfolioComboBox.Items.Count > 0)
            {
                this.PortfolioComboBox.SelectedIndex = 0;
            }
            // Symbols are filled after the portfolios because UpdateSymbols filters them by the
            // exchanges the portfolios accept.
            UpdateSymbols();
        }

        /// <summary>
        /// Checks every portfolio DataManager returns, including the ones hidden from the combo, so
        /// a symbol may be listed even when no visible account can trade it.
        /// </summary>
        private bool CheckExchange(PelteTra.Security sec)
        {
            foreach (PortfolioCalculator portfolio in Program.DataManager.GetPortfolios())
            {
                if (portfolio.CheckExchange(sec.exchange_name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares by Security.code and not by the displayed text, which can differ from the code;
        /// this makes a linear scan of the list.
        /// </summary>
        private bool ContainsSymbol(string symbol)
        {
            for (int i = 0; i < this.nInstrumentBox.Items.Count; i++)
            {
                if ((this.nInstrumentBox.Items[i].Tag as PelteTra.Security).code == symbol)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the raw code for the PMX exchange and the Latin short name for the others. The
        /// Security in the Tag stays the key for all lookups, and the returned index lets callers
        /// select the new item.
        /// </summary>
        private int AddSymbol(PelteTra.Security sec)
        {
            string code = Program.ShortNameToLatinName(sec);
            int index = this.nInstrumentBox.Items.Add(sec.exchange_name == "PMX" ? sec.code : code);
            this.nInstrumentBox.Items[index].Tag = sec;
            return index;
        }

        /// <summary>
        /// Selects the first item whose code matches; it returns false and leaves the selection
        /// unchanged when none does.
        /// </summary>
        private bool SelectSymbol(PelteTra.Security sec)
        {
            for (int i = 0; i < this.nInstrumentBox.Items.Count; i++)
            {
                if ((this.nInstrumentBox.Items[i].Tag as PelteTra.Security).code == sec.code)
                {
                    this.nInstrumentBox.SelectedIndex = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches by PfName, so a portfolio that is hidden or missing from the combo gives false
        /// and the selection stays unchanged.
        /// </summary>
        private bool SelectAccount(PortfolioCalculator acct)
        {
            for (int i = 0; i < this.PortfolioComboBox.Items.Count; i++)
            {
                if ((this.PortfolioComboBox.Items[i].Tag as PortfolioCalculator).PfName == acct.PfName)
                {
                    this.PortfolioComboBox.SelectedIndex = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks an account for a security in three steps: the remembered account for its tiker if
        /// it is listed, then the current account if it accepts the exchange, then the first listed
        /// account that does. For example, with the current account rejecting the exchange, item 0
        /// rejecting it and item 1 accepting it, item 1 is selected. A remembered account is taken
        /// without an exchange check.
        /// </summary>
        private bool SelectAccount(PelteTra.Security sec)
        {
            int oldSelectedAccountIndex = this.PortfolioComboBox.SelectedIndex;
            string acct;
            if (this.userSelectedAccs.TryGetValue(sec.tiker, out acct))
            {
                for (int i = 0; i < this.PortfolioComboBox.Items.Count; i++)
                {
                    if ((this.PortfolioComboBox.Items[i].Tag as PortfolioCalculator).PfName == acct)
                    {
                        this.PortfolioComboBox.SelectedIndex = i;
                        return true;
                    }
                }
            }

            // Keeping the current account when it fits avoids switching the trader's account just
            // because the symbol changed.
            if (oldSelectedAccountIndex > -1 && (this.PortfolioComboBox.Items[oldSelectedAccountIndex].Tag as PortfolioCalculator).CheckExchange(sec.exchange_name))
            {
                return true;
            }

            for (int i = 0; i < this.PortfolioComboBox.Items.Count; i++)
            {
                if ((this.PortfolioComboBox.Items[i].Tag as PortfolioCalculator).CheckExchange(sec.exchange_name))
                {
                    this.PortfolioComboBox.SelectedIndex = i;
                    return true;
                }
            }
            // No listed account accepts the exchange, so the selection stays unchanged and the
            // caller does not select the symbol.
            return false;
        }
    }
}
