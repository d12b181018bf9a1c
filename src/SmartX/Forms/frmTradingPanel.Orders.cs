/*
 * Drives the order-entry side of the trading panel: it fills the account and instrument lists,
 * applies prepare-order requests to pre-fill instrument, account, price, volume and
 * conditional-order fields, and turns button clicks and Enter keys into orders through
 * ExecuteOrder and the other order helpers. Accounts are chosen in a fixed precedence: the
 * configured default portfolio, then the account last used with the instrument, then the current
 * account if it serves the instrument's exchange, then the first account that does. Changing the
 * instrument resets the numeric fields' steps, decimals, limits and starting values from the
 * security, its last quote and its risk settings. State kept between calls includes the remembered
 * account per instrument text and the Enter and Ctrl+Enter actions, which are cleared once a limit
 * order is sent. Closing the form only hides it and saves its position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using PelteTra;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.DataManager;
using SmartX.Common.PortfolioCalculator;
using static SmartX.Common.PrepareOrderEventArgs;
using SmartX.Common.RiskManager;
using SmartX.Controls;
using SmartX.Controls.Trading;
using SmartX.Properties;
using SmartX.Controls.Parents;
using MyOrder = PelteTra.MyOrder;

namespace SmartX.Forms
{
    internal partial class frmTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
    {
        #region Управление формой
        /// <summary>
        /// Fills the account list and selects the first entry, if there is one. The instrument list
        /// is then filtered to exchanges that at least
        /// one portfolio supports, while the condition list is not filtered.
        /// </summary>
        void LoadAccountsSymbols()
        {
            PortfolioComboBox.Items.Clear();

            // Copies the portfolios into a new list so sorting with PortfolioCalculator.Comparer
            // fixes the display order without touching the list it came from.
            var accounts = new List<PortfolioCalculator>(Program.DataManager.GetPortfolios());
            accounts.Sort(PortfolioCalculator.Comparer);

            foreach (var account in accounts)
            {
                if (account.IsToBeHidden())
                    continue;

                var idx = PortfolioComboBox.Items.Add(account.PfName);
                // The Tag holds the PortfolioCalculator itself; every SelectAccount variant and
                // the selection handler cast Tag back to it, so each item added here needs one.
                PortfolioComboBox.Items[idx].Tag = account;
            }

            // With no visible accounts the box keeps no selection, and ActiveAccount is not set by
            // this method.
            if (PortfolioComboBox.Items.Count > 0)
                PortfolioComboBox.SelectedIndex = 0;

            UpdateSymbols(nInstrumentBox, true);
            UpdateSymbols(cbxIQCondSymbol, false);
        }

        /// <summary>
        /// Adds quote-table symbols that are not portfolio symbols, are not yet in the box and
        /// resolve to a Security; with checkPortf set, a symbol is also skipped unless at least one
        /// portfolio supports its exchange. Existing items are kept, so repeated calls only append
        /// new symbols.
        /// </summary>
        private void UpdateSymbols(NComboBox box, bool checkPortf)
        {
            // Layout is suspended while items are appended and resumed with a forced layout at the
            // end.
            box.SuspendLayout();
            var idx = box.SelectedIndex;
            var symbols = Program.DataManager
                .GetQuoteTableSymbols()
                .Where(symbol => !symbol.IsPfSymbol() && !ContainsSymbol(box, symbol))
                .Select(symbol => new { FullCode = symbol, Sec = Program.DataManager.GetSymbol(symbol) })
                .Where(x => x.Sec != null)
                .Select(x => x.Sec);
            foreach (var sec in symbols)
            {
                if (checkPortf && !CheckExchange(sec))
                    continue;

                AddSymbol(box, sec);
            }
            // If the box had no selection before, it is set back to none after the additions, so
            // filling the list never picks an instrument on its own.
            if (idx == -1) box.SelectedIndex = -1;
            box.ResumeLayout(true);
        }

        /// <summary>
        /// Scans all portfolios from the data manager, not only the visible ones in the account
        /// box, and returns true at the first one that accepts the exchange.
        /// </summary>
        private bool CheckExchange(Security sec)
        {
            var portfs = Program.DataManager.GetPortfolios();
            foreach (var portf in portfs)
                if (portf.CheckExchange(sec.exchange_name))
                    return true;
            return false;
        }

        /// <summary>
        /// Matches on Security.code, so two items with equal display text but different codes both
        /// count as distinct; a null box counts as containing nothing.
        /// </summary>
        private bool ContainsSymbol(NComboBox box, string symbol)
        {
            if (box == null) return false;
            for (int i = 0; i < box.Items.Count; i++)
                if (((Security) box.Items[i].Tag).code == symbol) return true;
            return false;
        }

        /// <summary>
        /// Display text is the raw code for the PMX exchange and the Latin short name for every
        /// other one; SelectAccount(Security) builds the same text as its key for remembered
        /// accounts. Returns the new item's index so callers can select it.
        /// </summary>
        private int AddSymbol(NComboBox box, Security sec)
        {
            var latinName = Program.ShortNameToLatinName(sec);
            var item = new NListBoxItem { Text = sec.exchange_name == "PMX" ? sec.code : latinName, Tag = sec };
            return box.Items.Add(item);
        }

        /// <summary>
        /// Linear search by code in the instrument box; returns false without changing the
        /// selection when the code is absent, which SafePrepareOrder answers by adding the symbol.
        /// </summary>
        private bool SelectSymbol(Security sec)
        {
            for (int i = 0; i < nInstrumentBox.Items.Count; i++)
                if (((Security) nInstrumentBox.Items[i].Tag).code == sec.code)
                {
                    nInstrumentBox.SelectedIndex = i;
                    return true;
                }
            return false;
        }
        
        /// <summary>
        /// Same search as SelectSymbol, but over the condition-symbol box used for conditional (IQ)
        /// orders.
        /// </summary>
        private bool SelectCondSymbol(Security sec)
        {
            for (int i = 0; i < cbxIQCondSymbol.Items.Count; i++)
                if (((Security) cbxIQCondSymbol.Items[i].Tag).code == sec.code)
                {
                    cbxIQCondSymbol.SelectedIndex = i;
                    return true;
                }
            return false;
        }

        /// <summary>
        /// When fromNotification is false the default-portfolio step is skipped and only an account
        /// whose CheckAccount accepts acct.PfName is selected.
        /// </summary>
        private bool SelectAccount(PortfolioCalculator acct, bool fromNotification)
        {
            // Портфель по умолчанию должен быть выставлен верно
            if (TrySetDefaultPortfolio(fromNotification))
                return true;
            
            for (int i = 0; i < PortfolioComboBox.Items.Count; i++)
            {
                if (((PortfolioCalculator)PortfolioComboBox.Items[i].Tag).CheckAccount(acct.PfName))
                {
                    PortfolioComboBox.SelectedIndex = i;
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Always forces the default-portfolio check first, then selects the first account whose
        /// CheckAccount accepts the given account string.
        /// </summary>
        private bool SelectAccount(string account)
        {
            // Портфель по умолчанию должен быть выставлен верно
            if (TrySetDefaultPortfolio(true))
                return true;
            
            for (int i = 0; i < PortfolioComboBox.Items.Count; i++)
            {
                if (((PortfolioCalculator)PortfolioComboBox.Items[i].Tag).CheckAccount(account))
                {
                    PortfolioComboBox.SelectedIndex = i;
                    return true;
                }
            }

            return false;
        }

        private bool SelectAccount(Security sec)
        {
            // Портфель по умолчанию должен быть выставлен верно
            if (TrySetDefaultPortfolio(true))
                return true;
            
            // Saved before any change so the current-account test below looks at the account that
            // was active when the method was called.
            int currentIndex = PortfolioComboBox.SelectedIndex;
            
            // проверка пользовательских настроек
            string latestUsedAcct;
            // The remembered accounts are filled in PortfolioComboBox_SelectedIndexChanged and
            // keyed by the instrument box text, so the lookup uses the same display text.
            if (userSelectedAccounts.TryGetValue(sec.exchange_name == "PMX" ? sec.code : Program.ShortNameToLatinName(sec), out latestUsedAcct))
            {
                for (int i = 0; i < PortfolioComboBox.Items.Count; i++)
                {
                    if (((PortfolioCalculator)PortfolioComboBox.Items[i].Tag).CheckAccount(latestUsedAcct))
                    {
                        PortfolioComboBox.SelectedIndex = i;
                        return true;
                    }
                }
            }
                
            // проверка текущего активного счета
            if (currentIndex > -1 && ((PortfolioCalculator) PortfolioComboBox.Items[currentIndex].Tag).CheckExchange(sec.exchange_name))
                return true;

            // Перебор портфелей пользователей на предмет поддержки данного типа инструментов    
            for (int i = 0; i < PortfolioComboBox.Items.Count; i++)
            {
                if (((PortfolioCalculator)PortfolioComboBox.Items[i].Tag).CheckExchange(sec.exchange_name))
                {
                    PortfolioComboBox.SelectedIndex = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false at once when force is false, when the default-portfolio option is off, or
        /// when the saved name is blank; it also returns false when no listed account matches that
        /// name, leaving the selection unchanged.
        /// </summary>
        private bool TrySetDefaultPortfolio(bool force)
        {
            if (!force || !Settings.Default.UseDefaultPortfolio || string.IsNullOrWhiteSpace(Settings.Default.DefaultPortfolio))
                return false;
            
            var defPfName = Settings.Default.DefaultPortfolio;
            for (int i = 0; i < PortfolioComboBox.Items.Count; i++)
            {
                if (((PortfolioCalculator)PortfolioComboBox.Items[i].Tag).CheckAccount(defPfName))
                {
                    PortfolioComboBox.SelectedIndex = i;
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Applies a prepare-order request: resolves and selects the instrument (adding it if
        /// missing), picks an account, fills price, volume and slippage, stores the Enter actions,
        /// sets up the conditional tab for IQ orders and finally places the cursor. An unknown
        /// symbol ends the method before anything changes.
        /// </summary>
        void SafePrepareOrder(object sender, PrepareOrderEventArgs e)
        {
            Security sec = Program.DataManager.GetSymbol(e.Symbol);
            if (sec == null) return;

            if (!SelectSymbol(sec))
            {
                int idx = AddSymbol(nInstrumentBox, sec);
                nInstrumentBox.SelectedIndex = idx;
            }

            if (e.Account != null)
            {
                // The requested account is tried without forcing the default portfolio; only if it
                // fails does SelectAccount(sec) run, which does force the default and then falls
                // back by exchange.
                if (!SelectAccount(e.Account, false) && !SelectAccount(sec))
                    UnmanagedMethods.ShowMessage(string.Format(L.T("Ни один Ваш субсчет не позволяет Вам совершать операции по инструменту {0}!"), e.Symbol), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (!SelectAccount(sec))
                    UnmanagedMethods.ShowMessage(string.Format(L.T("Ни один Ваш субсчет не позволяет Вам совершать операции по инструменту {0}!"), e.Symbol), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // A zero price leaves the price field as it is; any other price is rounded to the
            // security's step, e.g. 101.37 with step 0.25 becomes 101.25.
            if (e.Price != 0)
                SetValueToNumericUpDown(nLimitPrice, RoundPrice(e.Price, sec.step));
            // For TMS securities the amount is in contracts and is multiplied by lot_size, e.g. 3
            // with lot_size 10 gives 30; for others RoundAmount with lot size 1 just keeps the
            // positive amount.
            if (e.Amount > 0)
            {
                //Если передаётся в контрактах
                if (sec.IsTMS())
                    //то умножить на множитель
                    SetValueToNumericUpDown(nVolumeNum, (decimal)(e.Amount * sec.lot_size));
                else
                    //Округление до положительного целого
                    SetValueToNumericUpDown(nVolumeNum, RoundAmount(e.Amount, 1));
            }
            else
            {
                // With no amount in the request, setting value 1 fills the default lot through the
                // same handler as the Default button.
                if (Settings.Default.TradingPanelSetLotType == 1)
                    nButtonDef_Click(this, e);
            }
            
            if (e.Slippage != 0)
                SetValueToNumericUpDown(nSlideNum, e.Slippage);

            // These actions are read by ProcessCmdKey, so Enter and Ctrl+Enter send whatever side
            // this request asked for until a limit order succeeds.
            doOnEnterAction = e.DoOnEnter;
            doOnCtrlEnterAction = e.DoOnCtrlEnter;

            if (e.OrderType == PrepareOrderType.IqLimit || e.OrderType == PrepareOrderType.IqMarket)
            {
                // A missing or unknown condition symbol returns here, which also skips the tab
                // switch and cursor placement below.
                if (string.IsNullOrEmpty(e.CondSymbol)) return;
                Security stSec = Program.DataManager.GetSymbol(e.CondSymbol);
                if (stSec == null) return;

                if (!SelectCondSymbol(stSec))
                {
                    int idx = AddSymbol(cbxIQCondSymbol, stSec);
                    cbxIQCondSymbol.SelectedIndex = idx;
                }

                if (e.CondValue != 0)
                    SetValueToNumericUpDown(npdIQCondPrice, e.CondValue);
                // The condition enum is shifted down by one to get the combo index, so condition
                // value 1 selects the first entry.
                cbxIQCond.SelectedIndex = (int)e.Condition - 1;
                
                // Tab 2 holds the conditional-order fields; every other order type goes to tab 0.
                nTabControl1.SelectedIndex = 2;
            }
            else
            {
                nTabControl1.SelectedIndex = 0;
            }
            
            // Setting 0 always focuses price, 1 always focuses volume, and 2 follows the request's
            // Focus; the text is selected so typing replaces it. Other values leave focus alone.
            switch (Settings.Default.EntryOrderCursorPosition)
            {
                case 0:
                    nLimitPrice.Focus();
                    nLimitPrice.Select(0, nLimitPrice.Text.Length);
                    break;
                case 1:
                    nVolumeNum.Focus();
                    nVolumeNum.Select(0, nVolumeNum.Text.Length);
                    break;
                case 2:
                    if (e.Focus == PrepareOrderFocus.Amount)
                    {
                        nVolumeNum.Focus();
                        nVolumeNum.Select(0, nVolumeNum.Text.Length);
                    }
                    else {
                        nLimitPrice.Focus();
                        nLimitPrice.Select(0, nLimitPrice.Text.Length);
                    }
                    break;
            }
        }

        /// <summary>
        /// Escape calls Close, which OnClosing turns into a hide. Enter and Ctrl+Enter send a limit
        /// buy or sell only when ready is set and an action is stored. The key is always passed on
        /// to the base handler as well.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
                Close();

            if (keyData == Keys.Enter)
            {
                if (ready && doOnEnterAction != PrepareOrderAction.Nothing)
                {
                    if (doOnEnterAction == PrepareOrderAction.Buy)
                        nLimitBuy_Click(this, EventArgs.Empty);
                    else if (doOnEnterAction == PrepareOrderAction.Sell)
                        nLimitSell_Click(this, EventArgs.Empty);
                }
            }
            else if (keyData == (Keys.Control | Keys.Enter))
            {
                if (ready && doOnCtrlEnterAction != PrepareOrderAction.Nothing)
                {
                    if (doOnCtrlEnterAction == PrepareOrderAction.Buy)
                        nLimitBuy_Click(this, EventArgs.Empty);
                    else if (doOnCtrlEnterAction == PrepareOrderAction.Sell)
                        nLimitSell_Click(this, EventArgs.Empty);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// With lot size 1 the amount is raised to at least 1, e.g. 0 becomes 1. Otherwise integer
        /// division is followed by one extra lot, e.g. 7 with lot size 5 gives (1 + 1) * 5 = 10.
        /// </summary>
        public static int RoundAmount(int amount, int lotsize)
        {
            if (lotsize == 1)
                return Math.Max(1, amount);
            return (amount/lotsize + 1)*lotsize;
        }

        /// <summary>
        /// Common steps are matched exactly and rounded to that many decimal places, half away from
        /// zero, e.g. 12.345 with step 0.01 gives 12.35. Any other step rounds to the nearest
        /// multiple of it, and a zero step returns the price unchanged.
        /// </summary>
        public static decimal RoundPrice(decimal price, double minStep)
        {
            if (minStep == 1)
                return Math.Round(price, 0, MidpointRounding.AwayFromZero);
            if (minStep == 0.1)
                return Math.Round(price, 1, MidpointRounding.AwayFromZero);
            if (minStep == 0.01)
                return Math.Round(price, 2, MidpointRounding.AwayFromZero);
            if (minStep == 0.001)
                return Math.Round(price, 3, MidpointRounding.AwayFromZero);
            if (minStep == 0.0001)
                return Math.Round(price, 4, MidpointRounding.AwayFromZero);
            if (minStep == 0) return price;

            return Math.Round(price/(decimal) minStep, MidpointRounding.AwayFromZero)*(decimal) minStep;
        }

        /// <summary>
        /// Each account choice is remembered under the current instrument box text, which
        /// SelectAccount(Security) reads back to prefer that account next time the same instrument
        /// is chosen.
        /// </summary>
        private void PortfolioComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (PortfolioComboBox.SelectedIndex < 0) return;

            ActiveAccount = (PortfolioCalculator)PortfolioComboBox.Items[PortfolioComboBox.SelectedIndex].Tag;
            if (ActiveAccount == null) return;
            
            if (!string.IsNullOrEmpty(nInstrumentBox.Text))
                userSelectedAccounts[nInstrumentBox.Text] = ActiveAccount.PfName;
        }

        /// <summary>
        /// Retunes the entry fields for the chosen instrument: price, OCO price and slippage fields
        /// take the security's step and decimals, price fields get the last traded price rounded to
        /// the step (0 when there is none), and volume gets the default amount.
        /// </summary>
        private void nInstrumentBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (nInstrumentBox.SelectedIndex < 0) return;
            var sec = (Security) nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            if (sec == null) return;

            // Risk settings per code override the global defaults for slippage and amount; without
            // them slippage keeps its current field value.
            var riskSettings = Program.DataManager.RskManager.GetRiskSettings(sec.code);
            nLimitPrice.Increment = (decimal)sec.step;
            nLimitPrice.DecimalPlaces = sec.decimals;

            //Шаг изменения объёма равен минимальному ценовому шагу в единицах контракта
            volumeNumericUpDown.Increment = (decimal)(sec.step * sec.GetRealPunkt());
            //Для инструментов типа TMS шаг изменения объёма 0.01
            if (sec.IsTMS())
                volumeNumericUpDown.Increment = 0.01m;
            
            // Two decimals suit both the 0.01 TMS step and the step-times-point increment above.
            volumeNumericUpDown.DecimalPlaces = 2;

            npdPriceLimitOCO.Increment = (decimal)sec.step;
            npdPriceLimitOCO.DecimalPlaces = sec.decimals;

            nSlideNum.Increment = (decimal)sec.step;
            nSlideNum.DecimalPlaces = sec.decimals;

            decimal defaultSlippage = riskSettings == null ? nSlideNum.Value : (decimal) riskSettings.Slippage;
            // The default amount is at least 1 whichever source supplies it.
            int defaultAmount = Math.Max(1, (riskSettings == null ? Settings.Default.DefaultOrderAmount : riskSettings.DefaultOrderAmount));

            var lastQuote = Program.DataManager.GetLastQuote(sec.code);
            
            SetValueToNumericUpDown(nLimitPrice, lastQuote.last > 0 ? RoundPrice((decimal) lastQuote.last, sec.step) : 0);
            SetValueToNumericUpDown(npdPriceLimitOCO, lastQuote.last > 0 ? RoundPrice((decimal) lastQuote.last, sec.step) : 0);
            SetValueToNumericUpDown(nVolumeNum, defaultAmount);
            SetValueToNumericUpDown(nSlideNum, defaultSlippage);

            //Выставляем Портфель
            SelectAccount(sec);
            
            //Подготовка тултипа
            nInstrumentBox.TooltipInfo.InitialDelay = 10;
            nInstrumentBox.TooltipInfo.BetweenDelay = 50;
            nInstrumentBox.TooltipInfo.CaptionText = sec.tiker;
            
            //Подготавливаем выбор объёма для TMS
            SetAmountIncrement(sec);
        }

        /// <summary>
        /// TMS volumes are fractional, with steps of 0.01, two decimals and minimum 0; all other
        /// instruments use whole units. volumeNumericUpDown may go negative only for non-TMS
        /// instruments.
        /// </summary>
        private void SetAmountIncrement(Security sec)
        {
            //Если инструмент типа TMS, то объём выставляется в малых суммах
            if (sec.IsTMS())
            {
                nVolumeNum.Increment = 0.01m;
                nVolumeNum.DecimalPlaces = 2;
                nVolumeNum.Minimum = 0.0m;
                npdIcebergQuant.Increment = 0.01m;
                npdIcebergQuant.DecimalPlaces = 2;
                npdIcebergQuant.Minimum = 0.0m;

                volumeNumericUpDown.Minimum = 0.0m;
            }
            else
            {
                nVolumeNum.Increment = 1;
                nVolumeNum.DecimalPlaces = 0;
                nVolumeNum.Minimum = 0;
                npdIcebergQuant.Increment = 1;
                npdIcebergQuant.DecimalPlaces = 0;
                npdIcebergQuant.Minimum = 0;

                volumeNumericUpDown.Minimum = -999999999;
            }
        }
        
        /// <summary>
        /// Needs a selected instrument, since it indexes the item list with SelectedIndex. The
        /// button is enabled only for securities whose type contains "OPT"; the volume is cast to
        /// int for the lot text, dropping any fraction.
        /// </summary>
        private void SetExpiryButtonText()
        {
            var sec = (Security) nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            if (sec != null && sec.security_type.Contains("OPT"))
            {
                btnExpiry.Text = L.T("Экспирировать ") + MStringBuilder.GetLotStr((int) nVolumeNum.Value, sec.code, false) + Environment.NewLine + Environment.NewLine + sec.tiker;
                btnExpiry.Enabled = true;
            }
            else
            {
                btnExpiry.Text = L.T("Экспирация недоступна");
                btnExpiry.Enabled = false;
            }
        }

        /// <summary>
        /// Clamps the value into the control's range before assigning, since NumericUpDown.Value
        /// throws when set outside Minimum and Maximum; e.g. 5000 with Maximum 1000 stores 1000.
        /// </summary>
        static void SetValueToNumericUpDown(NumericUpDown npd, decimal value)
        {
            if (value > npd.Maximum)
                npd.Value = npd.Maximum;
            else if (value < npd.Minimum)
                npd.Value = npd.Minimum;
            else
                npd.Value = value;
        }

        #endregion

        /// <summary>
        /// Market orders pass zero for both prices; the panel hides only when the order was sent
        /// and auto-hide is on.
        /// </summary>
        private void nMarketSell_Click(object sender, EventArgs e)
        {
            if (ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.Market, 0, 0, 0, false) && Settings.Default.TrPanelAutoHide)
            {                
                Hide();
            }
        }

        private void nMarketBuy_Click(object sender, EventArgs e)
        {
            if (ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Market, 0, 0, 0, false) && Settings.Default.TrPanelAutoHide)
            {
                Hide();
            }
        }

        /// <summary>
        /// The limit price comes from the price field and the MM checkbox is passed as the last
        /// argument.
        /// </summary>
        private void nLimitBuy_Click(object sender, EventArgs e)
        {
            bool mm = cbxMM.Checked;
            
            if (ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Limit, (double)nLimitPrice.Value, 0, 0, mm))
            {
                // Clearing both actions after a sent order stops a second Enter press from sending
                // the same order again.
                doOnCtrlEnterAction = PrepareOrderAction.Nothing;
                doOnEnterAction = PrepareOrderAction.Nothing;

                if (Settings.Default.TrPanelAutoHide)
                    Hide();
            }
        }

        private void nLimitSell_Click(object sender, EventArgs e)
        {
            bool mm = cbxMM.Checked;

            if (ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.Limit, (double)nLimitPrice.Value, 0, 0, mm))
            {
                doOnCtrlEnterAction = PrepareOrderAction.Nothing;
                doOnEnterAction = PrepareOrderAction.Nothing;

                if (Settings.Default.TrPanelAutoHide)
                    Hide();
            }
        }

        /// <summary>
        /// With the market-stop box checked the field price is the stop price of a stop-market
        /// order. Otherwise the limit is placed Slippage above it, e.g. stop 100 and slippage 0.5
        /// give limit 100.5, after the slippage passes its check.
        /// </summary>
        private void nStopBuy_Click(object sender, EventArgs e)
        {
            bool sent;
            if (nMarketStop.Checked)
            {
                sent = ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.StopMarket, 0, (double)nLimitPrice.Value, 0, false);
            }
            else
            {
                if (!check_slipage_value()) return;

                //Slippage - Кол-во пунктов
                var stopLimit = (double)nLimitPrice.Value + Slippage;
                sent = ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.StopLimit, stopLimit, (double)nLimitPrice.Value, 0, false);
            }

            if (sent && Settings.Default.TrPanelAutoHide)
            {
                Hide();
            }
        }

        /// <summary>
        /// Mirror of the stop buy, but the limit is placed Slippage below the stop price, e.g. stop
        /// 100 and slippage 0.5 give limit 99.5.
        /// </summary>
        private void nStopSell_Click(object sender, EventArgs e)
        {
            bool sent;
            if (nMarketStop.Checked)
            {
                sent = ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.StopMarket, 0, (double)nLimitPrice.Value, 0, false);
            }
            else
            {
                if (!check_slipage_value()) return;

                //Slippage - Кол-во пунктов
                var stopLimit = (double) nLimitPrice.Value - Slippage;
                sent = ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.StopLimit, stopLimit, (double) nLimitPrice.Value, 0, false);
            }

            if (sent && Settings.Default.TrPanelAutoHide)
            {               
                Hide();
            }
        }

        /// <summary>
        /// Rejects the slippage when its size is under one price step, e.g. step 0.01 with slippage
        /// 0.005 gives 0.5 and fails, as does zero; a zero step is treated as 1 to avoid dividing
        /// by zero.
        /// </summary>
        private bool check_slipage_value()
        {
            var sec = (Security) nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
            if (Math.Abs(Slippage / (sec.step == 0 ? 1 : sec.step)) < 1)
            {
                UnmanagedMethods.ShowMessage(string.Format(L.T("Значение поля 'Проск.' не кратно шагу цены ({0}).\r\n Проверьте введенное значение!"), (decimal) sec.step), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Depending on the setting, the preset lot replaces the volume or is added to it, e.g.
        /// volume 3 plus Lot5 of 5 gives 8; the result is clamped to the field's range.
        /// </summary>
        private void nButton5lots_Click(object sender, EventArgs e)
        {
            SetValueToNumericUpDown(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot5 : nVolumeNum.Value + Settings.Default.Lot5);
        }

        private void nButton10lots_Click(object sender, EventArgs e)
        {
            SetValueToNumericUpDown(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot10 : nVolumeNum.Value + Settings.Default.Lot10);
        }

        private void nButton50lots_Click(object sender, EventArgs e)
        {
            SetValueToNumericUpDown(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot50 : nVolumeNum.Value + Settings.Default.Lot50);
        }

        private void nButton100lots_Click(object sender, EventArgs e)
        {
            SetValueToNumericUpDown(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot100 : nVolumeNum.Value + Settings.Default.Lot100);
        }

        private void nButton500lots_Click(object sender, EventArgs e)
        {
            SetValueToNumericUpDown(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot500 : nVolumeNum.Value + Settings.Default.Lot500);
        }

        private void nButton0lots_Click(object sender, EventArgs e)
        {
            SetValueToNumericUpDown(nVolumeNum, 0);
        }

        /// <summary>
        /// Uses the risk settings of ActiveSymbol when present, otherwise the global default
        /// amount.
        /// </summary>
        private void nButtonDef_Click(object sender, EventArgs e)
        {
            var riskSettings = Program.DataManager.RskManager.GetRiskSettings(ActiveSymbol);
            if (riskSettings != null)
                SetValueToNumericUpDown(nVolumeNum, riskSettings.DefaultOrderAmount);
            else
                SetValueToNumericUpDown(nVolumeNum, Settings.Default.DefaultOrderAmount);
            
        }

        /// <summary>
        /// OrderBestAsk and OrderBestBid receive the side; hiding follows the same success and
        /// auto-hide rule as the other order buttons.
        /// </summary>
        private void nButton_BuyBestAsk_Click(object sender, EventArgs e)
        {
            if (OrderBestAsk(MyOrder.OrderAction.Buy) && Settings.Default.TrPanelAutoHide)
            {
                Hide();
            }
        }

        private void nButton_SellBestAsk_Click(object sender, EventArgs e)
        {
            if (OrderBestAsk(MyOrder.OrderAction.Sell) && Settings.Default.TrPanelAutoHide)
            {
                Hide();
            }
        }

        private void nButton_BuyBestBid_Click(object sender, EventArgs e)
        {
            if (OrderBestBid(MyOrder.OrderAction.Buy) && Settings.Default.TrPanelAutoHide)
            {                
                Hide();
            }
        }

        private void nButton_SellBestBid_Click(object sender, EventArgs e)
        {
            if (OrderBestBid(MyOrder.OrderAction.Sell) && Settings.Default.TrPanelAutoHide)
            {                
                Hide();
            }
        }

        /// <summary>
        /// Trading info is set up only when the data manager is already connected at the time the
        /// window handle is created.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            if (Program.DataManager.Connected)
                InitTradingInfo();
            base.OnHandleCreated(e);
        }

        private void nButtonLast_Click(object sender, EventArgs e)
        {
            CancelLast(false);
        }

        private void nButtonBuys_Click(object sender, EventArgs e)
        {
            CancelBuys();
        }

        private void nButtonSells_Click(object sender, EventArgs e)
        {
            CancelSells();
        }

        private void nButtonAll_Click(object sender, EventArgs e)
        {
            CancelAll();
        }

        /// <summary>
        /// Move, close and reverse buttons hide the panel only when their helper reports success
        /// and auto-hide is on.
        /// </summary>
        private void nButtonMove_Click(object sender, EventArgs e)
        {
            if (MoveOrder() && Settings.Default.TrPanelAutoHide)
            {
                Hide();
            }
        }

        private void nButtonCloseBid_Click(object sender, EventArgs e)
        {
            if (CloseBid() && Settings.Default.TrPanelAutoHide)
            {
                Hide();
            }
        }

        private void nButtonCloseAsk_Click(object sender, EventArgs e)
        {
            if (CloseAsk() && Settings.Default.TrPanelAutoHide)
            {
                Hide();
            }
        }

        private void nButtonReverse_Click(object sender, EventArgs e)
        {
            if (Reverse() && Settings.Default.TrPanelAutoHide)
            {
                Hide();
            }
        }

        /// <summary>
        /// The close is cancelled and the form hidden, so the same instance stays alive for reuse;
        /// its location is saved to settings on every close.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            Settings.Default.TrPanelLocation = Location;
            Settings.Default.Save();
            e.Cancel = true;
            Hide();
        }
        
        /// <summary>
        /// Manual start position lets the saved or preferred location take effect, and the tab
        /// handler is called once so the initial tab's state is applied before the form is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            StartPosition = FormStartPosition.Manual;
            Location = GetFormPrefferedLocation(Location);

            nTabControl1_SelectedTabChanged(this, EventArgs.Empty);

            base.OnLoad(e);
        }
    }
}
