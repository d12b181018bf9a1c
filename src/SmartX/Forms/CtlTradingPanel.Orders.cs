/*
 * Handles order entry for the trading panel. A prepare-order event fills the instrument, account,
 * price, volume and slippage fields, and button, mouse and key handlers turn those fields into
 * orders through ExecuteOrder or withdraw existing ones. SafePrepareOrder sets doOnEnter and
 * doOnCtrlEnter, ProcessCmdKey reads them, and a successful limit order clears them. The portfolio
 * box sets ActiveAccount and remembers the chosen account per instrument name in userSelectedAccs.
 * The public Order* methods call CheckInstrument first, which can turn typed text into a list
 * selection; volume edits recompute the displayed amount and order value.
 */
using PelteTra;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.DataManager;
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
using System.Linq;
using System.Windows.Forms;


namespace SmartX.Forms
{
	internal partial class CtlTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
	{
		/// <summary>
		/// Applies an external request to prepare an order. If the symbol is unknown it returns at
		/// once and the panel is left untouched; otherwise each field is overwritten only when the
		/// request supplies a positive value.
		/// </summary>
		private void SafePrepareOrder(object sender, Common.PrepareOrderEventArgs e)
		{
			Security symbol = Program.DataManager.GetSymbol(e.Symbol);
			if (symbol == null)
			{
				return;
			}
			// A symbol missing from the instrument list is added and selected, which also runs
			// nInstrumentBox_SelectedIndexChanged and loads that instrument's defaults before the
			// request's values overwrite them.
			if (!SelectSymbol(symbol))
			{
				int selectedIndex = AddSymbol(symbol);
				nInstrumentBox.SelectedIndex = selectedIndex;
			}
			if (e.Account != null)
			{
				// The requested account is tried first, then any account allowed for the symbol;
				// the message only warns, and the remaining fields are still filled.
				if (!SelectAccount(e.Account) && !SelectAccount(symbol))
				{
					UnmanagedMethods.ShowMessage(string.Format(Common.L.T("Ни один Ваш субсчет не позволяет Вам совершать операции по инструменту {0}!"), e.Symbol), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			else if (!SelectAccount(symbol))
			{
				UnmanagedMethods.ShowMessage(string.Format(Common.L.T("Ни один Ваш субсчет не позволяет Вам совершать операции по инструменту {0}!"), e.Symbol), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			if (e.Price > 0m)
			{
				// The price is snapped to the symbol's step, e.g. 101.237 with step 0.01 becomes
				// 101.24.
				SetValue(nLimitPrice, RoundPrice(e.Price, symbol.step));
			}
			if (e.Amount > 0)
			{
				if (symbol.IsTMS())
				{
					// For TMS symbols the volume box holds units, so 3 lots with lot_size 10
					// become 30.
					SetValue(nVolumeNum, (decimal)(e.Amount * symbol.lot_size));
				}
				else
				{
					// With lot size 1, RoundAmount only enforces a floor of 1, so a positive
					// amount passes through unchanged.
					SetValue(nVolumeNum, RoundAmount(e.Amount, 1));
				}
			}
			else if (Settings.Default.TradingPanelSetLotType == 1)
			{
				// No amount was supplied, so the setting decides whether the default order amount
				// replaces the current volume.
				nButtonDef_Click(this, e);
			}
			if (e.Slippage > 0m)
			{
				SetValue(nSlideNum, e.Slippage);
			}
			// These actions are what Enter and Ctrl+Enter will do in ProcessCmdKey until a limit
			// order succeeds.
			doOnEnter = e.DoOnEnter;
			doOnCtrlEnter = e.DoOnCtrlEnter;
			// Setting 0 focuses the price, 1 the volume, and 2 follows the request's focus hint;
			// any other value leaves focus where it was.
			switch (Settings.Default.EntryOrderCursorPosition)
			{
			case 1:
				nVolumeNum.Focus();
				nVolumeNum.Select(0, nVolumeNum.Text.Length);
				break;
			case 2:
				if (e.Focus == Common.PrepareOrderEventArgs.PrepareOrderFocus.Amount)
				{
					nVolumeNum.Focus();
					nVolumeNum.Select(0, nVolumeNum.Text.Length);
				}
				else
				{
					nLimitPrice.Focus();
					nLimitPrice.Select(0, nLimitPrice.Text.Length);
				}
				break;
			case 0:
				nLimitPrice.Focus();
				nLimitPrice.Select(0, nLimitPrice.Text.Length);
				break;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// Manual start position makes Windows Forms keep the computed Location rather than
			// placing the form itself.
			StartPosition = FormStartPosition.Manual;
			Location = GetFormPrefferedLocation(Location);
			base.OnLoad(e);
		}

		/// <summary>
		/// Always ends in the base call, so keys still reach the form after the shortcuts below
		/// act; Escape closes the form but is not consumed.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				Close();
			}
			if (keyData == Keys.Return)
			{
				// Enter sends an order only while ready is set and an action was prepared; the
				// limit handlers reset the action on success, so pressing Enter again does not
				// send a second order.
				if (ready && doOnEnter != Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing)
				{
					if (doOnEnter == Common.PrepareOrderEventArgs.PrepareOrderAction.Buy)
					{
						nLimitBuy_Click(this, EventArgs.Empty);
					}
					else if (doOnEnter == Common.PrepareOrderEventArgs.PrepareOrderAction.Sell)
					{
						nLimitSell_Click(this, EventArgs.Empty);
					}
				}
			}
			else if (keyData == (Keys.Control | Keys.Return) && ready && doOnCtrlEnter != Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing)
			{
				if (doOnCtrlEnter == Common.PrepareOrderEventArgs.PrepareOrderAction.Buy)
				{
					nLimitBuy_Click(this, EventArgs.Empty);
				}
				else if (doOnCtrlEnter == Common.PrepareOrderEventArgs.PrepareOrderAction.Sell)
				{
					nLimitSell_Click(this, EventArgs.Empty);
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// With lot size 1 the result is at least 1 (0 or -5 give 1); otherwise it rounds up to the
		/// next multiple, e.g. 23 with lot size 10 gives (2 + 1) * 10 = 30, while 20 stays 20.
		/// </summary>
		public static int RoundAmount(int amount, int lotsize)
		{
			if (lotsize == 1)
			{
				return Math.Max(1, amount);
			}
			if (amount % lotsize == 0)
			{
				return amount;
			}
			return (amount / lotsize + 1) * lotsize;
		}

		/// <summary>
		/// Common steps round to a fixed number of decimals, step 0 leaves the price as is, and any
		/// other step rounds to the nearest multiple with midpoints going away from zero: 101.37
		/// with step 0.25 gives 405.48, then 405, then 101.25.
		/// </summary>
		public static decimal RoundPrice(decimal price, double minStep)
		{
			if (minStep == 1.0)
			{
				return Math.Round(price, MidpointRounding.AwayFromZero);
			}
			if (minStep == 0.1)
			{
				return Math.Round(price, 1, MidpointRounding.AwayFromZero);
			}
			if (minStep == 0.01)
			{
				return Math.Round(price, 2, MidpointRounding.AwayFromZero);
			}
			if (minStep == 0.001)
			{
				return Math.Round(price, 3, MidpointRounding.AwayFromZero);
			}
			if (minStep == 0.0001)
			{
				return Math.Round(price, 4, MidpointRounding.AwayFromZero);
			}
			if (minStep == 0.0)
			{
				return price;
			}
			return Math.Round(price / (decimal)minStep, MidpointRounding.AwayFromZero) * (decimal)minStep;
		}

		private void PortfolioComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The assignment inside the condition updates ActiveAccount whenever an item is
			// selected; the per-instrument memory is written only when it is non-null and
			// instrument text is present.
			if (PortfolioComboBox.SelectedIndex >= 0 && (ActiveAccount = (PortfolioCalculator)PortfolioComboBox.Items[PortfolioComboBox.SelectedIndex].Tag) != null && !string.IsNullOrEmpty(nInstrumentBox.Text))
			{
				userSelectedAccs[nInstrumentBox.Text] = ActiveAccount.PfName;
			}
		}

		/// <summary>
		/// Rebuilds the order fields for the newly selected instrument: spinner steps and decimals
		/// come from the security, and price, volume and slippage are reset.
		/// </summary>
		private void nInstrumentBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (nInstrumentBox.SelectedIndex >= 0)
			{
				Security security = (Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
				if (security != null)
				{
					Common.RiskManager.RiskSettings riskSettings = Program.DataManager.RskManager.GetRiskSettings(security.code, false);
					nLimitPrice.Increment = (decimal)security.step;
					nLimitPrice.DecimalPlaces = security.decimals;
					nSlideNum.Increment = (decimal)security.step;
					nSlideNum.DecimalPlaces = security.decimals;
					// Without risk settings the current slippage is kept, and the default amount
					// is forced to at least 1.
					decimal slippage = ((riskSettings == null) ? nSlideNum.Value : ((decimal)riskSettings.Slippage));
					int defaultAmount = Math.Max(1, (riskSettings == null) ? Settings.Default.DefaultOrderAmount : riskSettings.DefaultOrderAmount);
					Quote lastQuote = Program.DataManager.GetLastQuote(security.code);
					// The limit price restarts at the last trade price rounded to the instrument's
					// step, so any price typed earlier is lost; CheckInstrument works around this.
					SetValue(nLimitPrice, RoundPrice((decimal)lastQuote.last, security.step));
					SetValue(nVolumeNum, defaultAmount);
					SetValue(nSlideNum, slippage);
					SelectAccount(security);
					nInstrumentBox.TooltipInfo.InitialDelay = 10;
					nInstrumentBox.TooltipInfo.BetweenDelay = 50;
					nInstrumentBox.TooltipInfo.CaptionText = security.tiker;
					// This call comes last, so the volume set above falls under the previous
					// instrument's increment and minimum.
					SetAmountIncrement(security);
				}
			}
		}

		private void SetAmountIncrement(Security sec)
		{
			// TMS volumes are fractional: the increment 0.01 and two decimals come from the
			// decimal constructors, with a minimum of zero; other instruments use whole units.
			if (sec.IsTMS())
			{
				nVolumeNum.Increment = new decimal(1, 0, 0, false, 2);
				nVolumeNum.DecimalPlaces = 2;
				nVolumeNum.Minimum = new decimal(0, 0, 0, false, 1);
			}
			else
			{
				nVolumeNum.Increment = decimal.One;
				nVolumeNum.DecimalPlaces = 0;
				nVolumeNum.Minimum = decimal.Zero;
			}
		}

		/// <summary>
		/// NumericUpDown.Value throws when set outside Minimum..Maximum, so values are clamped
		/// first, e.g. 1500 against a maximum of 1000 sets 1000.
		/// </summary>
		private static void SetValue(NumericUpDown npd, decimal value)
		{
			if (value > npd.Maximum)
			{
				npd.Value = npd.Maximum;
			}
			else if (value < npd.Minimum)
			{
				npd.Value = npd.Minimum;
			}
			else
			{
				npd.Value = value;
			}
		}

		private void nMarketSell_Click(object sender, EventArgs e)
		{
			// Market orders pass zero price, zero stop and zero amount; the panel hides only when
			// ExecuteOrder reports success and auto-hide is on.
			if (ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.Market, 0.0, 0.0, 0, autoclose: false, 0, MyOrder.OrderValidity.Day) && Settings.Default.TrPanelAutoHide)
			{
				Hide();
			}
		}

		private void nMarketBuy_Click(object sender, EventArgs e)
		{
			if (ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Market, 0.0, 0.0, 0, autoclose: false, 0, MyOrder.OrderValidity.Day) && Settings.Default.TrPanelAutoHide)
			{
				Hide();
			}
		}

		private void nLimitBuy_Click(object sender, EventArgs e)
		{
			// Uses the price spinner as entered; on success the Enter and Ctrl+Enter actions are
			// cleared so a repeated keystroke does not resend.
			if (ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Limit, (double)nLimitPrice.Value, 0.0, 0, autoclose: false, 0, MyOrder.OrderValidity.Day))
			{
				doOnCtrlEnter = Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing;
				doOnEnter = Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing;
				if (Settings.Default.TrPanelAutoHide)
				{
					Hide();
				}
			}
		}

		private void nLimitSell_Click(object sender, EventArgs e)
		{
			if (ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.Limit, (double)nLimitPrice.Value, 0.0, 0, autoclose: false, 0, MyOrder.OrderValidity.Day))
			{
				doOnCtrlEnter = Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing;
				doOnEnter = Common.PrepareOrderEventArgs.PrepareOrderAction.Nothing;
				if (Settings.Default.TrPanelAutoHide)
				{
					Hide();
				}
			}
		}

		private void nStopBuy_Click(object sender, EventArgs e)
		{
			bool sent;
			// With market stop checked, a Stop order is sent with the spinner price as its fourth
			// argument and no limit price.
			if (nMarketStop.Checked)
			{
				sent = ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.Stop, 0.0, (double)nLimitPrice.Value, 0, autoclose: false, 0, MyOrder.OrderValidity.Day);
			}
			else
			{
				// Otherwise the third argument, which limit orders use for their price, is the
				// spinner price plus slippage: trigger 100 and slippage 0.5 give 100.5.
				double stopAbsoluteValue = (double)nLimitPrice.Value + (double)nSlideNum.Value;
				sent = ExecuteOrder(MyOrder.OrderAction.Buy, MyOrder.OrderType.StopLimit, stopAbsoluteValue, (double)nLimitPrice.Value, 0, autoclose: false, 0, MyOrder.OrderValidity.Day);
			}
			if (sent && Settings.Default.TrPanelAutoHide)
			{
				Hide();
			}
		}

		private void nStopSell_Click(object sender, EventArgs e)
		{
			bool sent;
			if (nMarketStop.Checked)
			{
				sent = ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.Stop, 0.0, (double)nLimitPrice.Value, 0, autoclose: false, 0, MyOrder.OrderValidity.Day);
			}
			else
			{
				// For sells the slippage is subtracted: trigger 100 and slippage 0.5 give 99.5.
				double stopAbsoluteValue = (double)nLimitPrice.Value - (double)nSlideNum.Value;
				sent = ExecuteOrder(MyOrder.OrderAction.Sell, MyOrder.OrderType.StopLimit, stopAbsoluteValue, (double)nLimitPrice.Value, 0, autoclose: false, 0, MyOrder.OrderValidity.Day);
			}
			if (sent && Settings.Default.TrPanelAutoHide)
			{
				Hide();
			}
		}

		private void nButton5lots_Click(object sender, EventArgs e)
		{
			// Either replaces the volume with the preset or adds to it, e.g. 7 plus a preset of 5
			// gives 12; SetValue clamps the sum to the spinner's range.
			SetValue(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot5 : (nVolumeNum.Value + Settings.Default.Lot5));
		}

		private void nButton10lots_Click(object sender, EventArgs e)
		{
			SetValue(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot10 : (nVolumeNum.Value + Settings.Default.Lot10));
		}

		private void nButton50lots_Click(object sender, EventArgs e)
		{
			SetValue(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot50 : (nVolumeNum.Value + Settings.Default.Lot50));
		}

		private void nButton100lots_Click(object sender, EventArgs e)
		{
			SetValue(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot100 : (nVolumeNum.Value + Settings.Default.Lot100));
		}

		private void nButton500lots_Click(object sender, EventArgs e)
		{
			SetValue(nVolumeNum, Settings.Default.ReplaceVolumeInsteadOfAdd ? Settings.Default.Lot500 : (nVolumeNum.Value + Settings.Default.Lot500));
		}

		private void nButton0lots_Click(object sender, EventArgs e)
		{
			SetValue(nVolumeNum, decimal.Zero);
		}

		private void nButtonDef_Click(object sender, EventArgs e)
		{
			// Uses the risk settings for ActiveSymbol; unlike an instrument change, the amount is
			// not raised to at least 1, only clamped by SetValue.
			Common.RiskManager.RiskSettings riskSettings = Program.DataManager.RskManager.GetRiskSettings(ActiveSymbol, false);
			if (riskSettings != null)
			{
				SetValue(nVolumeNum, riskSettings.DefaultOrderAmount);
			}
			else
			{
				SetValue(nVolumeNum, Settings.Default.DefaultOrderAmount);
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

		protected override void OnHandleCreated(EventArgs e)
		{
			// Trading data is loaded only when connected, so a panel created offline starts
			// without it.
			if (Program.DataManager.Connected)
			{
				InitTradingInfo();
			}
			base.OnHandleCreated(e);
		}

		private void nButtonLast_Click(object sender, EventArgs e)
		{
			CancelLast(isHotKey: false);
		}

		private void nButtonCloseLimit_Click(object sender, EventArgs e)
		{
			if (CloseLimit() && Settings.Default.TrPanelAutoHide)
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

		private void nLimitSell_MouseClick(object sender, MouseEventArgs e)
		{
			// Right clicks count only inside the button's bounds; a right click on the sell button
			// withdraws sell orders.
			if (e.Button == MouseButtons.Right && e.X >= 0 && e.X <= nLimitSell.Width && e.Y >= 0 && e.Y <= nLimitSell.Height)
			{
				CancelSells();
			}
		}

		private void nLimitBuy_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && e.X >= 0 && e.X <= nLimitBuy.Width && e.Y >= 0 && e.Y <= nLimitBuy.Height)
			{
				CancelBuys();
			}
		}

		private void nButtonLast_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && e.X >= 0 && e.X <= nButtonLast.Width && e.Y >= 0 && e.Y <= nButtonLast.Height)
			{
				CancelAll();
			}
		}

		private void nButtonCloseLimit_MouseUp(object sender, MouseEventArgs e)
		{
			bool closed = false;
			// Right-button release inside the bounds closes at market, while a normal click goes
			// through nButtonCloseLimit_Click for a limit close.
			if (e.Button == MouseButtons.Right && e.X >= 0 && e.X <= nButtonCloseLimit.Width && e.Y >= 0 && e.Y <= nButtonCloseLimit.Height)
			{
				closed = CloseMarket();
			}
			if (closed && Settings.Default.TrPanelAutoHide)
			{
				Hide();
			}
		}

		/// <summary>
		/// Recomputes the amount and order value shown beside the volume; any parse failure or
		/// missing instrument leaves both displays unchanged.
		/// </summary>
		private void nVolumeNum_EditTextChanged(object sender, EventArgs e)
		{
			// Non-breaking spaces, which some cultures use as group separators, are removed before
			// parsing.
			if (!double.TryParse(nVolumeNum.Text.Replace("\u00a0", ""), out var lots))
			{
				return;
			}
			int selectedIndex = nInstrumentBox.SelectedIndex;
			if (selectedIndex < 0 || selectedIndex >= nInstrumentBox.Items.Count)
			{
				return;
			}
			Security security = (Security)nInstrumentBox.Items[selectedIndex].Tag;
			if (security == null)
			{
				return;
			}
			double amount = security.GetAmountFromLots(lots);
			if (!double.TryParse(nLimitPrice.Text.Replace("\u00a0", ""), out var orderValue))
			{
				return;
			}
			Quote lastQuote = Program.DataManager.GetLastQuote(security.code);
			if (security.IsBond())
			{
				double rateForFaceCurrencyOfBond = SecurityHelper.GetRateForFaceCurrencyOfBond(security);
				// For bonds the price is a percentage of face value plus coupon: 10 bonds at 98.5
				// with face 1000, rate 1 and coupon 12.3 give 10 * (985 + 12.3) = 9973.
				orderValue = amount * (orderValue * security.face_value_float * 0.01 * rateForFaceCurrencyOfBond + lastQuote.coupon_value);
			}
			else if (security.exchange_name == "RTS_FUT" || lastQuote.go_buy > 0.0 || lastQuote.go_sell > 0.0)
			{
				// Futures, or any quote with margin values, are valued by margin: accounts whose
				// name contains "-MO-" use GetTotalForFutures with the account leverage, others
				// the larger margin value, e.g. 3 * max(5000, 5200) = 15600.
				orderValue = ((!PortfolioComboBox.Text.Contains("-MO-")) ? (amount * Math.Max(lastQuote.go_sell, lastQuote.go_buy)) : (amount * PortfolioCalculator.GetTotalForFutures(security, ActiveAccount.GetLeverage(security.exchange_name), lastQuote)));
			}
			else
			{
				// TMS values multiply the typed lots by the price; other instruments multiply the
				// converted amount.
				orderValue = (security.IsTMS() ? (lots * orderValue) : (amount * orderValue));
			}
			// Whole amounts of non-TMS instruments are shown directly; otherwise the amount is
			// divided by lot_size for display.
			if (amount % 1.0 == 0.0 && !security.IsTMS())
			{
				nAmountTextBox.SetTextToWidth(FormatHelper.ToIntString(amount));
			}
			else
			{
				nAmountTextBox.SetTextToWidth(FormatHelper.ToIntString(amount * 1.0 / security.lot_size));
			}
			TrBox.SetTextToWidth(FormatHelper.ToNumericString(orderValue));
		}

		public void Notify(object sender, AbstractNotification notification)
		{
			// Notifications that arrive after disposal are dropped; only symbol and portfolio
			// selection changes are forwarded, and any other kind is ignored.
			if (base.IsDisposed)
			{
				return;
			}
			if (notification is SymbolSelectionChangedNotification symbolSelectionChangedNotification)
			{
				((ISymbolNotifyableControl)this).ForceNotification(symbolSelectionChangedNotification.Symbol);
			}
			else if (notification is PortfolioSelectionChangedNotification portfolioSelectionChangedNotification)
			{
				((IPortfolioNotifyableControl)this).ForceNotification(portfolioSelectionChangedNotification.Portfolio);
			}
		}

		/// <summary>
		/// Returns true when an item is already selected. Otherwise typed text must exactly match
		/// an item's text; the first match is selected, and false means no order can be placed.
		/// </summary>
		private bool CheckInstrument()
		{
			if (nInstrumentBox.SelectedIndex < 0)
			{
				if (string.IsNullOrEmpty(nInstrumentBox.Text))
				{
					return false;
				}
				bool found = false;
				for (int i = 0; i < nInstrumentBox.Items.Count; i++)
				{
					if (nInstrumentBox.Text == nInstrumentBox.Items[i].Text)
					{
						// Selecting an item resets the price to the last quote, so the typed price
						// is saved and put back.
						decimal limitPrice = nLimitPrice.Value;
						nInstrumentBox.SelectedIndex = i;
						found = true;
						SetValue(nLimitPrice, limitPrice);
						break;
					}
				}
				if (!found)
				{
					return false;
				}
			}
			return true;
		}

		public bool OrderLimit(MyOrder.OrderAction action, int amount = 0)
		{
			if (!CheckInstrument())
			{
				return false;
			}
			double price = (double)nLimitPrice.Value;
			// A zero spinner price falls back to the last trade price; if that is also zero, no
			// order is sent.
			if (price == 0.0)
			{
				Security security = (Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
				Quote lastQuote = Program.DataManager.GetLastQuote(security.code);
				if (lastQuote.last == 0.0)
				{
					return false;
				}
				price = lastQuote.last;
			}
			return ExecuteOrder(action, MyOrder.OrderType.Limit, price, 0.0, amount, autoclose: false, 0, MyOrder.OrderValidity.Day);
		}

		public bool OrderMarket(MyOrder.OrderAction action, int amount = 0)
		{
			if (!CheckInstrument())
			{
				return false;
			}
			return ExecuteOrder(action, MyOrder.OrderType.Market, 0.0, 0.0, amount, autoclose: false, 0, MyOrder.OrderValidity.Day);
		}

		public bool OrderBestAsk(MyOrder.OrderAction action, int amount = 0)
		{
			if (!CheckInstrument())
			{
				return false;
			}
			Security security = (Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
			Quote lastQuote = Program.DataManager.GetLastQuote(security.code);
			if (lastQuote.ask == 0.0)
			{
				return false;
			}
			Common.RiskManager.RiskSettings riskSettings = Program.DataManager.GetRiskSettings(security.code);
			double defaultIndent = Settings.Default.DefaultBestIndent;
			// Sits inside the spread below the ask by the indent in steps, e.g. ask 100.50, indent
			// 2, step 0.01 give 100.48; a zero ask sends nothing.
			double price = lastQuote.ask - (((riskSettings == null) ? defaultIndent : riskSettings.BestIndent) * security.step);
			return ExecuteOrder(action, MyOrder.OrderType.Limit, price, 0.0, amount, autoclose: false, 0, MyOrder.OrderValidity.Day);
		}

		public bool OrderBestBid(MyOrder.OrderAction action, int amount = 0)
		{
			if (!CheckInstrument())
			{
				return false;
			}
			Security security = (Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
			Quote lastQuote = Program.DataManager.GetLastQuote(security.code);
			if (lastQuote.bid == 0.0)
			{
				return false;
			}
			Common.RiskManager.RiskSettings riskSettings = Program.DataManager.GetRiskSettings(security.code);
			double defaultIndent = Settings.Default.DefaultBestIndent;
			// Sits above the bid by the indent, e.g. bid 100.40, indent 2, step 0.01 give 100.42;
			// a zero bid sends nothing.
			double price = lastQuote.bid + (((riskSettings == null) ? defaultIndent : riskSettings.BestIndent) * security.step);
			return ExecuteOrder(action, MyOrder.OrderType.Limit, price, 0.0, amount, autoclose: false, 0, MyOrder.OrderValidity.Day);
		}

		public bool CancelLast(bool isHotKey)
		{
			if (ActiveAccount != null)
			{
				MyOrder lastOrder = ActiveAccount.GetLastOrder();
				// An id above zero means the portfolio has an order to cancel; otherwise the user
				// is told there is none.
				if (lastOrder.id > 0)
				{
					Security security = GetSecurity(lastOrder.security);
					// The amount is converted for the confirmation text only: when volumes are not
					// shown in lots it is multiplied by the real lot size, and for TMS it is then
					// turned into units.
					lastOrder.amount = (float)(GlobalReadonlyProperties.VolumeInLots ? lastOrder.amount : lastOrder.amount * security.GetRealLotSize());
					if (security.IsTMS())
					{
						lastOrder.amount = (float)security.GetAmountFromLots(lastOrder.amount);
					}
					if (Settings.Default.ConfimOrders && UnmanagedMethods.ShowMessage(MStringBuilder.GetCancelOrderQuestion(lastOrder), "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
					{
						return false;
					}
					// Returns true once the cancel request is issued; it returns false when there
					// is no account or order, or when the user declines the prompt.
					Program.DataManager.CancelOrder(lastOrder.portfolio, lastOrder.id, lastOrder.exchange, lastOrder.security, lastOrder.type);
					return true;
				}
				UnmanagedMethods.ShowMessage(L.T("В портфеле ") + ActiveAccount.PfName + L.T(" нет активных заявок!"), "Cancel last order", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Cancel last order", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}

		public bool CancelBuys()
		{
			IList<MyOrder> list;
			// In mass mode, buy orders from every portfolio that is not hidden are gathered,
			// whatever instrument is selected; otherwise only the active account's buy orders for
			// the selected instrument are taken.
			if (Settings.Default.OrderMassCancelAll)
			{
				list = new List<MyOrder>(from calc in Program.DataManager.GetPortfolios()
				where !calc.IsToBeHidden()
				from order in calc.GetBuyOrders()
				select order);
				if (list == null || list.Count < 1)
				{
					// An empty list counts as success and skips the confirmation.
					return true;
				}
				if (Settings.Default.ConfimOrders && UnmanagedMethods.ShowMessage(L.T("Отменить ") + L.T(MStringBuilder.GetCountString(list.Count, "заявку", "заявки", "заявок")) + "?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
				{
					return false;
				}
			}
			else
			{
				if (!CheckInstrument())
				{
					UnmanagedMethods.ShowMessage(L.T("Выберите инструмент!"), "Cancel all", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
				if (ActiveAccount == null)
				{
					UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Cancel all", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
				Security security = (Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
				list = ActiveAccount.GetBuyOrders(security.code);
				if (list == null || list.Count < 1)
				{
					return true;
				}
				if (Settings.Default.ConfimOrders && UnmanagedMethods.ShowMessage(L.T("Отменить ") + L.T(MStringBuilder.GetCountString(list.Count, "заявку", "заявки", "заявок")) + L.T(" по ") + security.code + "?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
				{
					return false;
				}
			}
			// Each order gets its own cancel request, and the true result does not depend on how
			// those requests turn out.
			foreach (MyOrder item in list)
			{
				Program.DataManager.CancelOrder(item.portfolio, item.id, item.exchange, item.security, item.type);
			}
			return true;
		}
	}
}
