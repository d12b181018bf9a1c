/*
 * Sends protective orders for one account's position in one instrument. Position data comes from
 * PrepareOrder, which is marshalled to the UI thread, or from the two combo boxes. Both paths lead
 * to ReadPosition, which sets the shared isLong, averagePrice and volume, then calls
 * SetDefaultPrices and ShowPosition. A main-window timer tick reads the position again whenever
 * its type, amount or average price differs from readPos. Each of the four buttons runs
 * CheckOrder, then an optional confirmation, then one DataManager execute call, then the auto-hide
 * setting. The account and instrument lists are filled once per connection, guarded by ready.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using PelteTra;
using SmartX.Common;
using SmartX.Common.DataManager;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Common.RiskManager;
using SmartX.Controls;
using SmartX.Controls.Trading;
using SmartX.Properties;

namespace SmartX.Forms
{
    /// <summary>
    /// Stop panel ("Защита позиции"): protects an open position of an account with a take-profit, a
    /// stop-loss (at market or stop-limit by the slippage), both as one linked order, or a trailing stop.
    /// The orders go against the position: a long is protected by sells, a short by buys. The open-positions
    /// table fills it with the selected position (PrepareOrder); the prices start from the risk settings of
    /// the instrument around the position's average price.
    /// </summary>
    internal class frmTradingStopPanel : TerminalForm, ITradingStopPanel
    {
        /// <summary>
        /// Set once the account and instrument lists are filled for the current connection. It is
        /// cleared on disconnect, so the next connect or PrepareOrder rebuilds the lists.
        /// </summary>
        private bool ready;
        /// <summary>
        /// Side of the protected position. It drives Side, the default price offsets, the slippage
        /// direction and the button captions, and it keeps its last value when the position is
        /// flat.
        /// </summary>
        private bool isLong;
        /// <summary>
        /// Reference for the default take and stop prices: the position's average price, or the
        /// last quote when there is no position.
        /// </summary>
        private double averagePrice;
        /// <summary>The position last read: one that differs from it is read again.</summary>
        private OpenPos readPos;

        private IContainer components;
        private NComboBox PortfolioComboBox;
        private NComboBox nInstrumentBox;
        private Label lblPortfolio;
        private Label lblInstrument;
        private Label lblPosition;
        private Label lblVolume;
        private Label lblTakePrice;
        private Label lblStopPrice;
        private Label lblSlippage;
        private Label lblTrail;
        private NCustomNumericUpDown nVolumeNum;
        private NCustomNumericUpDown nTakePrice;
        private NCustomNumericUpDown nStopPrice;
        private NCustomNumericUpDown nSlideNum;
        private NCustomNumericUpDown nTrailNum;
        private NCheckBox nMarketStop;
        private NRadioButton rbDay;
        private NRadioButton rbGTC;
        private NButton btnTakeProfit;
        private NButton btnStopLoss;
        private NButton btnTakeStop;
        private NButton btnTrailStop;

        /// <summary>
        /// Both subscriptions are undone only in Dispose. Closing just hides the form (OnClosing),
        /// so it stays subscribed for its whole life; FollowPosition itself does nothing while the
        /// form is hidden.
        /// </summary>
        public frmTradingStopPanel()
        {
            MinimizeBox = false;
            MaximizeBox = false;
            InitializeComponent();
            // Runs after the designer layout because it relabels controls created there.
            InitializeComponent2();
            Program.DataManager.ConnectionState += ConnectionListener;
            Program.MainForm.OnUpdTimerTick += FollowPosition;
        }

        #region ITradingStopPanel

        /// <summary>Adds the quote-table symbols that an account can trade and the list does not hold yet.</summary>
        public void UpdateSymbols()
        {
            // If nothing was selected before the additions, the selection is reset to none
            // afterwards, so a refresh never picks an instrument by itself.
            int index = nInstrumentBox.SelectedIndex;
            // Portfolio symbols and codes already listed are skipped, so repeated calls only
            // append. A symbol is kept only if DataManager resolves it and at least one account
            // trades on its exchange.
            var securities = Program.DataManager.GetQuoteTableSymbols()
                .Where(symbol => !symbol.IsPfSymbol() && FindSymbol(symbol) < 0)
                .Select(symbol => Program.DataManager.GetSymbol(symbol))
                .Where(sec => sec != null && CheckExchange(sec));
            foreach (Security sec in securities)
                AddSymbol(sec);
            if (index == -1)
                nInstrumentBox.SelectedIndex = -1;
        }

        public void PrepareOrder(object sender, PrepareOrderEventArgs e)
        {
            // Calls from other threads are marshalled through the main form, so the controls are
            // touched only on the UI thread.
            if (InvokeRequired)
                Program.MainForm.TryInvoke(new EventHandler<PrepareOrderEventArgs>(SafePrepareOrder), sender, e);
            else
                SafePrepareOrder(sender, e);
        }

        #endregion

        /// <summary>
        /// Null when nothing is selected; each combo item carries its object in Tag.
        /// </summary>
        private PortfolioCalculator ActiveAccount => PortfolioComboBox.SelectedIndex < 0 ? null : PortfolioComboBox.Items[PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;

        private Security ActiveSecurity => nInstrumentBox.SelectedIndex < 0 ? null : nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag as Security;

        /// <summary>The side of the protecting orders: against the position.</summary>
        private MyOrder.OrderAction Side => isLong ? MyOrder.OrderAction.Sell : MyOrder.OrderAction.Buy;

        private MyOrder.OrderValidity Validity => rbGTC.Checked ? MyOrder.OrderValidity.GTC : MyOrder.OrderValidity.Day;

        /// <summary>
        /// The account comes first, so that selecting the instrument reads the position of that account;
        /// the amount, average price and side of the request then replace what the account holds.
        /// </summary>
        private void SafePrepareOrder(object sender, PrepareOrderEventArgs e)
        {
            // A request that arrives before the connection event still finds the lists filled.
            if (!ready && Program.DataManager.Connected)
                InitTradingInfo();
            // An unknown symbol ends the request before anything on the form changes.
            Security sec = Program.DataManager.GetSymbol(e.Symbol);
            if (sec == null)
                return;
            if (e.Account != null)
                SelectAccount(e.Account.PfName);
            // An instrument missing from the list, such as one not in the quote table, is appended
            // so the request can still be shown.
            int index = FindSymbol(sec.code);
            if (index < 0)
                index = AddSymbol(sec);
            // Changing the selection calls ReadPosition through the SelectedIndexChanged handler.
            // When the index is unchanged, ReadPosition is called directly, so the position is
            // always read again.
            if (nInstrumentBox.SelectedIndex != index)
                nInstrumentBox.SelectedIndex = index;
            else
                ReadPosition();
            // A zero or negative amount or price leaves what ReadPosition took from the account.
            if (e.Amount > 0)
                SetValue(nVolumeNum, e.Amount);
            if (e.AveragePrice > 0)
            {
                // Default prices are computed again because the request's side or average price
                // may differ from the account's.
                isLong = e.isLong;
                averagePrice = e.AveragePrice;
                SetDefaultPrices(sec);
            }
            ShowPosition();
            nStopPrice.Focus();
        }

        #region Accounts and instruments

        private void ConnectionListener(bool isConnected)
        {
            if (isConnected)
                InitTradingInfo();
            else
                ClearAllControls();
        }

        private void ClearAllControls()
        {
            // Clearing the lists leaves both selections at -1, so ActiveAccount and ActiveSecurity
            // return null and CheckOrder refuses every order.
            PortfolioComboBox.Items.Clear();
            nInstrumentBox.Items.Clear();
            lblPosition.Text = string.Empty;
            ready = false;
        }

        private void InitTradingInfo()
        {
            if (ready)
                return;
            PortfolioComboBox.Items.Clear();
            // Copied into a list so it can be sorted. Hidden accounts are left out of the combo,
            // but CheckExchange still looks at every portfolio.
            var accounts = new List<PortfolioCalculator>(Program.DataManager.GetPortfolios());
            accounts.Sort(PortfolioCalculator.Comparer);
            foreach (PortfolioCalculator account in accounts)
            {
                if (account.IsToBeHidden())
                    continue;
                // Items show the account name; Tag holds the calculator that ActiveAccount and
                // SelectAccount read.
                int index = PortfolioComboBox.Items.Add(account.PfName);
                PortfolioComboBox.Items[index].Tag = account;
            }
            // Selecting the first account fires PortfolioComboBox_SelectedIndexChanged, which
            // reads a position only if an instrument is already selected.
            if (PortfolioComboBox.Items.Count > 0)
                PortfolioComboBox.SelectedIndex = 0;
            UpdateSymbols();
            ready = true;
        }

        private bool CheckExchange(Security sec)
        {
            // True when any account, hidden ones included, trades on the instrument's exchange.
            // The check for the chosen account happens in CheckOrder.
            return Program.DataManager.GetPortfolios().Any(pf => pf.CheckExchange(sec.exchange_name));
        }

        private int FindSymbol(string code)
        {
            // Linear search by code. An item whose Tag is not a Security compares as null and
            // never matches.
            for (int i = 0; i < nInstrumentBox.Items.Count; i++)
                if ((nInstrumentBox.Items[i].Tag as Security)?.code == code)
                    return i;
            return -1;
        }

        private int AddSymbol(Security sec)
        {
            // PMX instruments show their code and others their Latin short name. Tag holds the
            // Security that ActiveSecurity returns.
            int index = nInstrumentBox.Items.Add(sec.exchange_name == "PMX" ? sec.code : Program.ShortNameToLatinName(sec));
            nInstrumentBox.Items[index].Tag = sec;
            return index;
        }

        private void SelectAccount(string pfName)
        {
            // The first account whose CheckAccount accepts the name wins. If none does, the
            // current selection is kept.
            for (int i = 0; i < PortfolioComboBox.Items.Count; i++)
                if (((PortfolioCalculator)PortfolioComboBox.Items[i].Tag).CheckAccount(pfName))
                {
                    PortfolioComboBox.SelectedIndex = i;
                    return;
                }
        }

        private void PortfolioComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ActiveSecurity != null)
                ReadPosition();
        }

        private void nInstrumentBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Security sec = ActiveSecurity;
            if (sec == null)
                return;
            // The four price-like boxes take the instrument's step and decimals, so their arrows
            // move by one tick; the volume box keeps its own settings.
            foreach (NumericUpDown price in new[] { nTakePrice, nStopPrice, nSlideNum, nTrailNum })
            {
                price.Increment = (decimal)sec.step;
                price.DecimalPlaces = sec.decimals;
            }
            ReadPosition();
        }

        /// <summary>
        /// Takes the open position of the selected account in the selected instrument: side, average
        /// price and amount (in the units orders are sent in), and the default prices around it.
        /// </summary>
        private void ReadPosition()
        {
            Security sec = ActiveSecurity;
            PortfolioCalculator account = ActiveAccount;
            if (sec == null || account == null)
                return;
            OpenPos pos = account.GetOpenPos(sec.code);
            // Stored before FollowPosition compares against it, so later ticks see no change until
            // the account's position actually moves.
            readPos = pos;
            // With no position, isLong and the volume box keep their previous values and only the
            // reference price moves to the last quote.
            if (pos.amount != 0)
            {
                isLong = pos.type == OpenPos.OpenType.Long;
                averagePrice = pos.averagePrice;
                SetValue(nVolumeNum, (decimal)Math.Abs(pos.amount));
            }
            else
            {
                Quote quote = Program.DataManager.GetLastQuote(sec.code);
                averagePrice = quote.last;
            }
            SetDefaultPrices(sec);
            ShowPosition();
        }

        /// <summary>
        /// Take-profit beyond the average price and stop-loss behind it by the risk settings of the
        /// instrument (both at the average price where a setting is not set), rounded to the price step;
        /// the slippage and the trailing distance come from the same settings.
        /// </summary>
        private void SetDefaultPrices(Security sec)
        {
            RiskSettings rs = Program.DataManager.RskManager.GetRiskSettings(sec.code, true);
            // Example: a long at 100.0 with TakeProfit 5 and StopLoss 3 gives take 105.0 and stop
            // 97.0. For a short at 100.0 the signs swap, giving take 95.0 and stop 103.0.
            double take = rs != null && rs.TakeProfit > 0 ? averagePrice + (isLong ? rs.TakeProfit : -rs.TakeProfit) : averagePrice;
            double stop = rs != null && rs.StopLoss > 0 ? averagePrice - (isLong ? rs.StopLoss : -rs.StopLoss) : averagePrice;
            SetValue(nTakePrice, (decimal)PortfolioCalculator.RoundPrice(take, sec.step));
            SetValue(nStopPrice, (decimal)PortfolioCalculator.RoundPrice(stop, sec.step));
            // Without risk settings, the slippage and trailing boxes keep whatever they held.
            if (rs != null)
            {
                SetValue(nSlideNum, (decimal)rs.Slippage);
                SetValue(nTrailNum, (decimal)PortfolioCalculator.RoundPrice(rs.TrailLoss, sec.step));
            }
        }

        /// <summary>
        /// While the panel is shown it follows the position of the selected account and instrument:
        /// once it changes (filled, closed, reversed) its side, amount and prices are read again.
        /// </summary>
        private void FollowPosition(object sender, EventArgs e)
        {
            Security sec = ActiveSecurity;
            PortfolioCalculator account = ActiveAccount;
            // A hidden panel or an empty selection skips the check, so a tick does no work while
            // the panel is closed.
            if (!Visible || sec == null || account == null)
                return;
            OpenPos pos = account.GetOpenPos(sec.code);
            // Any difference from the last read triggers a new read, which also overwrites prices
            // the user has typed.
            if (pos.type != readPos.type || pos.amount != readPos.amount || pos.averagePrice != readPos.averagePrice)
                ReadPosition();
        }

        private void ShowPosition()
        {
            Security sec = ActiveSecurity;
            if (sec == null)
            {
                lblPosition.Text = string.Empty;
                return;
            }
            // The amount comes from the volume box, so it reflects an amount set by a request and
            // not only the account's.
            lblPosition.Text = (isLong ? "Long" : "Short") + " " + MStringBuilder.GetLotStr((double)nVolumeNum.Value, sec.code) + L.T(" по ") + averagePrice.ToPriceString(sec);
            btnTakeProfit.Text = (isLong ? L.T("Продать") : L.T("Купить")) + "\r\n" + L.T("тейк-профит");
            btnStopLoss.Text = (isLong ? L.T("Продать") : L.T("Купить")) + "\r\n" + L.T("стоп-лосс");
        }

        private static void SetValue(NumericUpDown npd, decimal value)
        {
            // Clamps into the control's range, because NumericUpDown rejects values outside
            // Minimum..Maximum. Example: a stop computed below zero becomes the default Minimum of
            // 0, and anything above 100000000 becomes the Maximum set in InitializeComponent.
            npd.Value = Math.Max(npd.Minimum, Math.Min(npd.Maximum, value));
        }

        #endregion

        #region Orders

        /// <summary>
        /// The checks every order of the panel passes: account, instrument, an account that may trade it,
        /// a quantity above zero. Returns false after telling the user what is missing.
        /// </summary>
        private bool CheckOrder(out PortfolioCalculator account, out Security sec, out int volume)
        {
            account = ActiveAccount;
            sec = ActiveSecurity;
            // Rounded to whole order units with Math.Round's default to-even rule: 2.5 becomes 2
            // and 3.5 becomes 4.
            volume = (int)Math.Round(nVolumeNum.Value, 0);
            if (account == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (sec == null)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!account.CheckExchange(sec.exchange_name))
            {
                UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), sec.code, account.PfName), L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (volume <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private bool Confirm(string text, string account)
        {
            // With confirmation off in the settings the order goes straight out; otherwise only OK
            // lets it through.
            return !Settings.Default.ConfimOrders ||
                   UnmanagedMethods.ShowMessage(text, account, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        /// <summary>Lots or units for the confirmation text, as the other panels show them.</summary>
        private static double ShownQuantity(Security sec, int volume)
        {
            // Example: volume 3 with a real lot size of 10 shows 30 when volumes are not counted
            // in lots and the instrument is not TMS; otherwise it shows 3.
            return GlobalReadonlyProperties.VolumeInLots || sec.IsTMS() ? volume : volume * sec.GetRealLotSize();
        }

        /// <summary>Limit of a stop-limit order: the slippage past the stop price in the order's direction.</summary>
        private double StopLimitPrice()
        {
            double stop = (double)nStopPrice.Value;
            double slippage = (double)nSlideNum.Value;
            // Example: a sell stop at 100 with slippage 0.5 gets limit 99.5, and a buy stop gets
            // 100.5.
            return Side == MyOrder.OrderAction.Sell ? stop - slippage : stop + slippage;
        }

        private void Sent()
        {
            // The auto-hide setting alone decides whether the panel hides once the order is handed
            // to DataManager.
            if (Settings.Default.TrPanelAutoHide)
                Hide();
        }

        private void btnTakeProfit_Click(object sender, EventArgs e)
        {
            if (!CheckOrder(out PortfolioCalculator account, out Security sec, out int volume))
                return;
            double price = (double)nTakePrice.Value;
            if (!Confirm(MStringBuilder.GetOrderDetails(Side, sec.code, ShownQuantity(sec, volume), price, MyOrder.OrderType.Limit, account.PfName), account.PfName))
                return;
            Program.DataManager.ExecuteOrder(account.PfName, sec.exchange_name, sec.code, Side, volume, price, MyOrder.OrderType.Limit, Validity, false, 0);
            Sent();
        }

        private void btnStopLoss_Click(object sender, EventArgs e)
        {
            if (!CheckOrder(out PortfolioCalculator account, out Security sec, out int volume))
                return;
            double stop = (double)nStopPrice.Value;
            // Checked gives a stop order with limit 0; unchecked gives a stop-limit whose limit
            // comes from StopLimitPrice.
            MyOrder.OrderType type = nMarketStop.Checked ? MyOrder.OrderType.Stop : MyOrder.OrderType.StopLimit;
            double limit = nMarketStop.Checked ? 0 : StopLimitPrice();
            if (!Confirm(MStringBuilder.GetOrderDetails(Side, sec.code, ShownQuantity(sec, volume), limit, type, account.PfName, stop), account.PfName))
                return;
            Program.DataManager.ExecuteStopOrder(account.PfName, sec.exchange_name, sec.code, Side, volume, limit, stop, type, Validity, 0);
            Sent();
        }

        private void btnTakeStop_Click(object sender, EventArgs e)
        {
            if (!CheckOrder(out PortfolioCalculator account, out Security sec, out int volume))
                return;
            double take = (double)nTakePrice.Value;
            double stop = (double)nStopPrice.Value;
            // The linked order gets take, stop and the stop-limit limit (0 for a market stop),
            // while the confirmation text shows only take and stop.
            double limit = nMarketStop.Checked ? 0 : StopLimitPrice();
            if (!Confirm(MStringBuilder.GetTakeLossDetails(Side, sec.code, ShownQuantity(sec, volume), take, stop), account.PfName))
                return;
            Program.DataManager.ExecuteTakeStopOrder(account.PfName, sec.exchange_name, sec.code, Side, volume, take, stop, limit, Validity, 0);
            Sent();
        }

        private void btnTrailStop_Click(object sender, EventArgs e)
        {
            if (!CheckOrder(out PortfolioCalculator account, out Security sec, out int volume))
                return;
            double stop = (double)nStopPrice.Value;
            double trail = (double)nTrailNum.Value;
            // Checked here and not in CheckOrder because only the trailing order uses the
            // distance; the stop price is sent as entered.
            if (trail <= 0)
            {
                UnmanagedMethods.ShowMessage(L.T("Вы должны выставить трейлинг больше нуля!"), L.T("Защита позиции"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!Confirm(MStringBuilder.GetTrailStopDetails(Side, sec.code, ShownQuantity(sec, volume), stop, trail), account.PfName))
                return;
            Program.DataManager.ExecuteTrailStopOrder(account.PfName, sec.exchange_name, sec.code, Side, volume, stop, trail, Validity, 0);
            Sent();
        }

        private void nMarketStop_CheckedChanged(object sender, EventArgs e)
        {
            // Slippage is used only for stop-limit orders, so its box is disabled for market
            // stops.
            nSlideNum.Enabled = !nMarketStop.Checked;
        }

        #endregion

        #region Form

        protected override void OnHandleCreated(EventArgs e)
        {
            // Fills the lists when the form is created while already connected, in case the
            // connection event fired before this form subscribed.
            if (Program.DataManager.Connected)
                InitTradingInfo();
            base.OnHandleCreated(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            StartPosition = FormStartPosition.Manual;
            Location = GetFormPrefferedLocation(Location);
            base.OnLoad(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape goes through Close, which OnClosing turns into a hide.
            if (keyData == Keys.Escape)
                Close();
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>Like the order panel, closing only hides the panel and keeps its place.</summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            Settings.Default.TrPanelLocation = Location;
            Settings.Default.Save();
            // Cancelling keeps the form and its event subscriptions alive for reuse; only the
            // location is saved.
            e.Cancel = true;
            Hide();
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from the long-lived data manager and main form so they stop calling
            // into a disposed form.
            Program.DataManager.ConnectionState -= ConnectionListener;
            Program.MainForm.OnUpdTimerTick -= FollowPosition;
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent2()
        {
            Text = L.T("Защита позиции");
            lblPortfolio.Text = L.T("Портфель");
            lblInstrument.Text = L.T("Инструмент");
            lblVolume.Text = L.T("Кол-во");
            lblTakePrice.Text = L.T("Тейк-профит");
            lblStopPrice.Text = L.T("Стоп-лосс");
            lblSlippage.Text = L.T("Проск.");
            lblTrail.Text = L.T("Трейлинг");
            nMarketStop.Text = L.T("Стоп по рынку");
            rbDay.Text = L.T("День");
            rbGTC.Text = L.T("До отмены");
            btnTakeProfit.Text = L.T("Тейк-профит");
            btnStopLoss.Text = L.T("Стоп-лосс");
            btnTakeStop.Text = L.T("Связка\r\nтейк + стоп");
            btnTrailStop.Text = L.T("Трейлинг-\r\nстоп");
            // Relabelled (the language or the settings changed), the two buttons keep their side.
            ShowPosition();
        }

        /// <summary>
        /// Builds the layout in code. Labels and number boxes are placed from parallel arrays, and
        /// column position decides the width. The four buttons sit 85 pixels apart on the bottom
        /// row.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            PortfolioComboBox = new NComboBox();
            nInstrumentBox = new NComboBox();
            lblPortfolio = new Label();
            lblInstrument = new Label();
            lblPosition = new Label();
            lblVolume = new Label();
            lblTakePrice = new Label();
            lblStopPrice = new Label();
            lblSlippage = new Label();
            lblTrail = new Label();
            nVolumeNum = new NCustomNumericUpDown();
            nTakePrice = new NCustomNumericUpDown();
            nStopPrice = new NCustomNumericUpDown();
            nSlideNum = new NCustomNumericUpDown();
            nTrailNum = new NCustomNumericUpDown();
            nMarketStop = new NCheckBox();
            rbDay = new NRadioButton();
            rbGTC = new NRadioButton();
            btnTakeProfit = new NButton();
            btnStopLoss = new NButton();
            btnTakeStop = new NButton();
            btnTrailStop = new NButton();
            SuspendLayout();

            Label[] labels = { lblPortfolio, lblInstrument, lblVolume, lblTakePrice, lblStopPrice, lblSlippage, lblTrail };
            Point[] labelAt = { new Point(6, 8), new Point(184, 8), new Point(6, 60), new Point(6, 86), new Point(6, 112), new Point(184, 112), new Point(184, 86) };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].AutoSize = false;
                labels[i].BackColor = Color.Transparent;
                labels[i].Location = labelAt[i];
                labels[i].Size = new Size(labelAt[i].X < 184 ? 80 : 74, 16);
            }
            lblPosition.AutoSize = false;
            lblPosition.BackColor = Color.Transparent;
            lblPosition.Location = new Point(6, 35);
            lblPosition.Size = new Size(336, 16);

            PortfolioComboBox.Location = new Point(88, 6);
            PortfolioComboBox.Size = new Size(90, 20);
            PortfolioComboBox.SelectedIndexChanged += PortfolioComboBox_SelectedIndexChanged;
            nInstrumentBox.Location = new Point(258, 6);
            nInstrumentBox.Size = new Size(88, 20);
            nInstrumentBox.SelectedIndexChanged += nInstrumentBox_SelectedIndexChanged;

            NCustomNumericUpDown[] numbers = { nVolumeNum, nTakePrice, nStopPrice, nTrailNum, nSlideNum };
            Point[] numberAt = { new Point(88, 58), new Point(88, 84), new Point(88, 110), new Point(258, 84), new Point(258, 110) };
            for (int i = 0; i < numbers.Length; i++)
            {
                ((ISupportInitialize)numbers[i]).BeginInit();
                numbers[i].Location = numberAt[i];
                numbers[i].Size = new Size(numberAt[i].X < 258 ? 90 : 88, 22);
                numbers[i].Maximum = 100000000;
                numbers[i].ThousandsSeparator = true;
                ((ISupportInitialize)numbers[i]).EndInit();
            }

            nMarketStop.Location = new Point(184, 58);
            nMarketStop.Size = new Size(162, 20);
            nMarketStop.TransparentBackground = true;
            nMarketStop.CheckedChanged += nMarketStop_CheckedChanged;
            rbDay.Location = new Point(6, 138);
            rbDay.Size = new Size(80, 20);
            rbDay.Checked = true;
            rbDay.TransparentBackground = true;
            rbGTC.Location = new Point(90, 138);
            rbGTC.Size = new Size(100, 20);
            rbGTC.TransparentBackground = true;

            NButton[] buttons = { btnTakeProfit, btnStopLoss, btnTakeStop, btnTrailStop };
            EventHandler[] clicks = { btnTakeProfit_Click, btnStopLoss_Click, btnTakeStop_Click, btnTrailStop_Click };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(6 + i * 85, 164);
                buttons[i].Size = new Size(81, 36);
                buttons[i].UseVisualStyleBackColor = false;
                buttons[i].Click += clicks[i];
            }

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(352, 206);
            Controls.AddRange(new Control[] { lblPortfolio, PortfolioComboBox, lblInstrument, nInstrumentBox, lblPosition, lblVolume, nVolumeNum, nMarketStop, lblTakePrice, nTakePrice, lblTrail, nTrailNum, lblStopPrice, nStopPrice, lblSlippage, nSlideNum, rbDay, rbGTC, btnTakeProfit, btnStopLoss, btnTakeStop, btnTrailStop });
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            Name = "frmTradingStopPanel";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Защита позиции";
            ResumeLayout(false);
        }

        #endregion
    }
}
