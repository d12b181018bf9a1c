/*
 * Keeps the panel's lot count and money-total fields in step with each other, and sends the
 * panel's special and quick orders. Each recalculation handler sets the other handler's guard flag
 * (recursionGuardLots or recursionGuardTotalVolume) before writing the other field. The echoed
 * event then sees the flag, clears it and returns, rather than recalculating back. lastQtyValue
 * and lastVolValue hold the last accepted text of each field, so an entry over the maximum can be
 * put back. The order methods check the selected sub-account, instrument, exchange permission and
 * volume, optionally ask for confirmation, and then call Program.DataManager; the click handlers
 * hide the panel only when sending succeeded and auto-hide is on.
 */
using System;
using System.Windows.Forms;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls.Helpers;
using SmartX.Controls.Parents;
using SmartX.Controls.Trading;
using SmartX.Notifications;
using SmartX.Properties;

namespace SmartX.Forms;

internal partial class frmTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
{
	/// <summary>
	/// Recomputes the money total from the lot field and the limit price. Bonds cost price percent
	/// of face value times the face-currency rate plus the coupon per unit: price 98.5, face 1000,
	/// rate 1 and coupon 12.3 give 997.3, so 10 units total 9973. Futures cost the margin per unit.
	/// TMS uses lots times price, and anything else uses units times price.
	/// </summary>
	private void OnLotsOrPriceEditTextChanged(object sender, EventArgs e)
	{
		// Set by OnTotalVolumeManualChanged just before it writes the lot field, so this call is
		// that write's echo and is consumed once.
		if (recursionGuardLots)
		{
			recursionGuardLots = false;
			return;
		}

		double lots;
		// Non-breaking spaces are stripped because the formatted text can contain them between
		// digit groups; unparsable text leaves every other field untouched.
		if (!double.TryParse(nVolumeNum.Text.Replace("\u00a0", ""), out lots))
		{
			return;
		}

		var selectedIndex = nInstrumentBox.SelectedIndex;
		if (selectedIndex < 0 || selectedIndex >= nInstrumentBox.Items.Count)
		{
			return;
		}

		// The item's Tag carries the security, so a null tag or an out-of-range index ends the
		// recalculation quietly.
		var security = (PelteTra.Security)nInstrumentBox.Items[selectedIndex].Tag;
		if (security == null)
		{
			return;
		}

		var amountFromLots = security.GetAmountFromLots(lots);
		// The quote is read before the price parse because the bond branch needs its coupon and
		// the futures branches need its margin fields.
		var lastQuote = Program.DataManager.GetLastQuote(security.code);
		double price;
		if (!double.TryParse(nLimitPrice.Text.Replace("\u00a0", ""), out price))
		{
			return;
		}

		double total;
		// Branch order matters: a bond is priced by face value even if it also has margin values,
		// and any instrument with a buy or sell margin goes through the futures formula.
		if (security.IsBond())
		{
			var rateForFaceCurrencyOfBond = SecurityHelper.GetRateForFaceCurrencyOfBond(security);
			total = amountFromLots * ((price * security.face_value_float * 0.01 * rateForFaceCurrencyOfBond) + lastQuote.coupon_value);
		}
		else if (security.exchange_name == "RTS_FUT" || lastQuote.go_buy > 0.0 || lastQuote.go_sell > 0.0)
		{
			// Portfolios whose name contains "-MO-" get the margin from PortfolioCalculator with
			// the account leverage for that exchange; others take the larger of the sell and buy
			// margins.
			total = PortfolioComboBox.Text.Contains("-MO-")
				? amountFromLots * PortfolioCalculator.GetTotalForFutures(security, ActiveAccount.GetLeverage(security.exchange_name), lastQuote)
				: amountFromLots * Math.Max(lastQuote.go_sell, lastQuote.go_buy);
		}
		else if (security.IsTMS())
		{
			total = lots * price;
		}
		else
		{
			total = amountFromLots * price;
		}

		try
		{
			// The total is rounded to two decimals before it is compared with the field's Maximum
			// and converted to decimal.
			var roundedTotal = Math.Round(total, 2);
			var oldVolume = volumeNumericUpDown.Value;
			if (roundedTotal <= (double)volumeNumericUpDown.Maximum)
			{
				var decimalVal = (decimal)roundedTotal;
				// Whole unit counts are shown as is; fractional counts, and every TMS count, are
				// shown divided by the lot size, so 2.5 units with lot size 0.5 show as 5.
				if ((amountFromLots % 1.0 == 0.0) && !security.IsTMS())
				{
					ControlExt.SetTextToWidth(nAmountTextBox, FormatHelper.ToIntString(amountFromLots), 6f, 8.25f);
				}
				else
				{
					ControlExt.SetTextToWidth(nAmountTextBox, FormatHelper.ToIntString(amountFromLots * 1.0 / security.lot_size), 6f, 8.25f);
				}

				// The guard is raised only when the value actually changes, because an unchanged
				// value may raise no event to consume the flag, and a left-over flag would swallow
				// the user's next real edit.
				if (oldVolume != decimalVal)
				{
					recursionGuardTotalVolume = true;
				}

				volumeNumericUpDown.Value = Math.Abs(decimalVal);
				// The accepted lot text is what an over-maximum entry is put back to.
				lastQtyValue = nVolumeNum.Text;
			}
			else
			{
				// Over the maximum, the lot text goes back to the last accepted value and the
				// money field keeps its old value.
				nVolumeNum.Text = lastQtyValue;
				UnmanagedMethods.ShowMessage(L.T("Превышено максимальное значение Объема заявки"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		catch
		{
			// Catches a failed conversion of an oversized double to decimal, or a value the
			// numeric field rejects.
			UnmanagedMethods.ShowMessage(L.T("Превышен лимит значения поля"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		// Runs after success or error alike, but not after the early returns above.
		SetExpiryButtonText();
	}

	/// <summary>
	/// Turns a money total typed by the user into a lot count, the inverse of
	/// OnLotsOrPriceEditTextChanged. For example, a share priced 250 with a total of 10000 gives 40
	/// units, and a lot size of 10 makes 4 lots.
	/// </summary>
	private void OnTotalVolumeManualChanged(object sender, EventArgs e)
	{
		// Consumes the flag raised by OnLotsOrPriceEditTextChanged before it set this field, so
		// its own write does not come back as a lot change.
		if (recursionGuardTotalVolume)
		{
			recursionGuardTotalVolume = false;
			return;
		}

		var selectedIndex = nInstrumentBox.SelectedIndex;
		if (selectedIndex < 0 || selectedIndex >= nInstrumentBox.Items.Count)
		{
			return;
		}

		var security = (PelteTra.Security)nInstrumentBox.Items[selectedIndex].Tag;
		// A lot size of zero or less would make the lot divisions below meaningless, so such
		// securities are skipped.
		if (security == null || security.lot_size <= 0.0)
		{
			return;
		}

		if (!double.TryParse(volumeNumericUpDown.Text.Replace("\u00a0", ""), out var totalVolume))
		{
			return;
		}

		if (totalVolume > (double)volumeNumericUpDown.Maximum)
		{
			volumeNumericUpDown.Text = lastVolValue;
			UnmanagedMethods.ShowMessage(L.T("Превышено максимальное значение Объема заявки"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}

		// The accepted money text is what an over-maximum entry is put back to.
		lastVolValue = volumeNumericUpDown.Text;

		// A zero or negative total stops here for all but TMS, which goes on to its own price
		// check.
		if (totalVolume <= 0.0 && !security.IsTMS())
		{
			return;
		}

		var lastQuote = Program.DataManager.GetLastQuote(security.code);
		int units;
		if (security.IsBond())
		{
			if (!double.TryParse(nLimitPrice.Text.Replace("\u00a0", ""), out var price))
			{
				return;
			}

			var rateForFaceCurrencyOfBond = SecurityHelper.GetRateForFaceCurrencyOfBond(security);
			var unitCost = (price * security.face_value_float * 0.01 * rateForFaceCurrencyOfBond) + lastQuote.coupon_value;
			if (unitCost <= 0.0)
			{
				return;
			}

			// The cast truncates: 10000 divided by a unit cost of 997.3 gives 10 units, not 10.03.
			units = (int)(totalVolume / unitCost);
		}
		else if (security.exchange_name == "RTS_FUT" || lastQuote.go_buy > 0.0 || lastQuote.go_sell > 0.0)
		{
			var margin = PortfolioComboBox.Text.Contains("-MO-") ? PortfolioCalculator.GetTotalForFutures(security, ActiveAccount.GetLeverage(security.exchange_name), lastQuote) : Math.Max(lastQuote.go_sell, lastQuote.go_buy);
			// Guards the division by the margin per contract, which is zero until one has arrived.
			if (margin <= 0.0)
			{
				return;
			}

			// For example, a total of 50000 with a margin of 12000 per contract gives 4 contracts.
			units = (int)(totalVolume / margin);
		}
		else if (security.IsTMS())
		{
			if (!double.TryParse(nLimitPrice.Text.Replace("\u00a0", ""), out var price) || price <= 0.0)
			{
				return;
			}

			// TMS computes lots straight from money and leaves through its own return, bypassing
			// the shared tail below. For example, a total of 1000 at price 2 with lot size 10
			// gives 500 units, which is 50 lots; the lot field is then set to 50 times 10, that is
			// 500.
			var lots = (int)(((float)(totalVolume / price)) / security.lot_size);
			var shownAmount = Convert.ToInt32(nAmountTextBox.Text);
			ControlExt.SetTextToWidth(nAmountTextBox, FormatHelper.ToIntString(lots), 6f, 8.25f);
			// As in the tail below, the guard is raised only when the shown amount differs.
			if (shownAmount != lots)
			{
				recursionGuardLots = true;
			}

			nVolumeNum.Value = new decimal(lots * security.lot_size);
			return;
		}
		else
		{
			if (!double.TryParse(nLimitPrice.Text.Replace("\u00a0", ""), out var price) || price <= 0.0)
			{
				return;
			}
			units = (int)(totalVolume / price);
		}
		// Units are divided by the lot size as a double and then truncated, so 47 units with lot
		// size 10 give 4 lots.
		var lotCount = (int)(units / security.lot_size);
		if (lotCount == 0)
		{
			lotCount = units;
		}

		var amountFromLots = security.GetAmountFromLots(lotCount);
		ControlExt.SetTextToWidth(nAmountTextBox, FormatHelper.ToIntString(amountFromLots), 6f, 8.25f);
		var oldLots = nVolumeNum.Value;
		var newLots = Convert.ToDecimal(lotCount);
		if (oldLots != newLots)
		{
			recursionGuardLots = true;
		}

		nVolumeNum.Value = newLots;
	}

	/// <summary>
	/// Sends an expiry order for the integer part of the lot field after the usual sub-account,
	/// instrument, exchange and volume checks. When order confirmation is on, the user must press
	/// OK before anything is sent.
	/// </summary>
	private void btnExpiry_Click(object sender, EventArgs e)
	{
		if (PortfolioComboBox.SelectedIndex < 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}

		if (nInstrumentBox.SelectedIndex < 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}

		var security = nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
		var pc = PortfolioComboBox.Items[PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;
		if (pc == null || security == null)
		{
			return;
		}

		if (!pc.CheckExchange(security.exchange_name))
		{
			UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, pc.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}

		var exchange = security.exchange_name;
		var portfolio = pc.PfName;
		var code = security.code;
		// The cast drops any fraction of the lot field, so a value below 1 fails the check that
		// follows.
		var amount = (int)nVolumeNum.Value;
		if (amount <= 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}

		if (Settings.Default.ConfimOrders && UnmanagedMethods.ShowMessage(MStringBuilder.GetExpiryDetails(code, amount), portfolio, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
		{
			return;
		}

		Program.DataManager.ExecuteExpireOrder(portfolio, exchange, code, amount, ExitId);
		if (Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	/// <summary>
	/// Sends a take/stop pair through ExecuteOrderTakeStop with the OCO limit price, the panel
	/// price and a stop-limit price. A market stop passes 0.0 as that stop limit; otherwise the
	/// stop limit is Price plus Slippage (100 and 0.5 give 100.5), once the slippage check passes.
	/// </summary>
	private void btnBuyOCO_Click(object sender, EventArgs e)
	{
		bool sent;
		if (nMarketStop.Checked)
		{
			sent = ExecuteOrderTakeStop(PelteTra.MyOrder.OrderAction.Buy, (double)npdPriceLimitOCO.Value, Price, 0.0, Volume, ExitId, cbxGTC.Checked ? PelteTra.MyOrder.OrderValidity.GTC : PelteTra.MyOrder.OrderValidity.Day);
		}
		else
		{
			if (!check_slipage_value())
			{
				return;
			}

			var stopLimit = Price + Slippage;
			sent = ExecuteOrderTakeStop(PelteTra.MyOrder.OrderAction.Buy, (double)npdPriceLimitOCO.Value, Price, stopLimit, Volume, ExitId, cbxGTC.Checked ? PelteTra.MyOrder.OrderValidity.GTC : PelteTra.MyOrder.OrderValidity.Day);
		}

		if (sent && Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	/// <summary>
	/// Mirror of the buy handler, except that the stop limit is Price minus Slippage, so 100 and
	/// 0.5 give 99.5.
	/// </summary>
	private void btnSellOCO_Click(object sender, EventArgs e)
	{
		bool sent;
		if (nMarketStop.Checked)
		{
			sent = ExecuteOrderTakeStop(PelteTra.MyOrder.OrderAction.Sell, (double)npdPriceLimitOCO.Value, Price, 0.0, Volume, ExitId, cbxGTC.Checked ? PelteTra.MyOrder.OrderValidity.GTC : PelteTra.MyOrder.OrderValidity.Day);
		}
		else
		{
			if (!check_slipage_value())
			{
				return;
			}

			var stopLimit = Price - Slippage;
			sent = ExecuteOrderTakeStop(PelteTra.MyOrder.OrderAction.Sell, (double)npdPriceLimitOCO.Value, Price, stopLimit, Volume, ExitId, cbxGTC.Checked ? PelteTra.MyOrder.OrderValidity.GTC : PelteTra.MyOrder.OrderValidity.Day);
		}

		if (sent && Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	private void btnIcebergBuy_Click(object sender, EventArgs e)
	{
		if (ExecuteIceberg(PelteTra.MyOrder.OrderAction.Buy) && Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	private void btnIcebergSell_Click(object sender, EventArgs e)
	{
		if (ExecuteIceberg(PelteTra.MyOrder.OrderAction.Sell) && Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	/// <summary>
	/// Validates the form, then sends an iceberg order whose visible part is the quant field. It
	/// returns true only after the order is handed to DataManager, and the click handlers use that
	/// result to decide whether to hide.
	/// </summary>
	private bool ExecuteIceberg(PelteTra.MyOrder.OrderAction action)
	{
		if (PortfolioComboBox.SelectedIndex < 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		if (nInstrumentBox.SelectedIndex < 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		var pc = PortfolioComboBox.Items[PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;
		var security = nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
		if (pc == null || security == null)
		{
			return false;
		}

		if (!pc.CheckExchange(security.exchange_name))
		{
			UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, pc.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		var exchange = security.exchange_name;
		var portfolio = pc.PfName;
		var code = security.code;
		var amount = (int)nVolumeNum.Value;
		if (amount <= 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		// The positivity check above reads the lot field, but the amount sent and shown is the
		// Volume property.
		amount = Volume;
		if (npdIcebergQuant.Value <= 0m)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный квант объема!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		var quant = (int)npdIcebergQuant.Value;
		if (security.IsTMS())
		{
			// For TMS the quant is entered in units and converted to lots, so a quant of 100 with
			// lot size 10 becomes 10.
			quant = (int)((float)npdIcebergQuant.Value / security.lot_size);
		}

		if (Settings.Default.ConfimOrders)
		{
			// The confirmation shows lots when VolumeInLots is set, and otherwise lots times the
			// real lot size; TMS amounts are shown unconverted.
			var shownAmount = GlobalReadonlyProperties.VolumeInLots ? amount : (amount * security.GetRealLotSize());
			if (security.IsTMS())
			{
				shownAmount = amount;
			}

			if (UnmanagedMethods.ShowMessage(MStringBuilder.GetIcebergDetails(action, code, shownAmount, quant, Price), portfolio, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
			{
				return false;
			}
		}

		Program.DataManager.ExecuteIcebergOrder(portfolio, exchange, code, action, cbxGTC.Checked ? PelteTra.MyOrder.OrderValidity.GTC : PelteTra.MyOrder.OrderValidity.Day, Price, amount, quant, ExitId);
		return true;
	}

	private void btnIQBuyLimit_Click(object sender, EventArgs e)
	{
		if (ExecuteIqOrder(PelteTra.MyOrder.OrderAction.Buy, PelteTra.MyOrder.OrderType.StopLimit) && Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	private void btnIQSellLimit_Click(object sender, EventArgs e)
	{
		if (ExecuteIqOrder(PelteTra.MyOrder.OrderAction.Sell, PelteTra.MyOrder.OrderType.StopLimit) && Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	private void btnIQBuyMarket_Click(object sender, EventArgs e)
	{
		if (ExecuteIqOrder(PelteTra.MyOrder.OrderAction.Buy, PelteTra.MyOrder.OrderType.StopMarket) && Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	private void btnIQSellMarket_Click(object sender, EventArgs e)
	{
		if (ExecuteIqOrder(PelteTra.MyOrder.OrderAction.Sell, PelteTra.MyOrder.OrderType.StopMarket) && Settings.Default.TrPanelAutoHide)
		{
			Hide();
		}
	}

	/// <summary>
	/// Sends a conditional IQ order that triggers when the comparison instrument meets the chosen
	/// condition against the condition price. Only StopLimit and StopMarket are accepted, and a
	/// market order carries a price of 0.0.
	/// </summary>
	private bool ExecuteIqOrder(PelteTra.MyOrder.OrderAction action, PelteTra.MyOrder.OrderType type)
	{
		if (type != PelteTra.MyOrder.OrderType.StopLimit && type != PelteTra.MyOrder.OrderType.StopMarket)
		{
			return false;
		}

		if (PortfolioComboBox.SelectedIndex < 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать субсчет!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		if (nInstrumentBox.SelectedIndex < 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		if (cbxIQCondSymbol.SelectedIndex < 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать инструмент сравнения!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		if (cbxIQCond.SelectedIndex < 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны сначала выбрать условие срабатывания!"), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		var pc = PortfolioComboBox.Items[PortfolioComboBox.SelectedIndex].Tag as PortfolioCalculator;
		var security = nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag as PelteTra.Security;
		var condSecurity = cbxIQCondSymbol.Items[cbxIQCondSymbol.SelectedIndex].Tag as PelteTra.Security;
		if (pc == null || security == null || condSecurity == null)
		{
			return false;
		}

		if (!pc.CheckExchange(security.exchange_name))
		{
			UnmanagedMethods.ShowMessage(string.Format(L.T("Нельзя совершать операции с инструментом {0} по субсчету {1}!"), security.code, pc.PfName), "Send Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		var exchange = security.exchange_name;
		var portfolio = pc.PfName;
		var code = security.code;
		var amount = (int)nVolumeNum.Value;
		if (amount <= 0)
		{
			UnmanagedMethods.ShowMessage(L.T("Вы должны выставить правильный объем!"), "Send Erorr", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		var price = type == PelteTra.MyOrder.OrderType.StopLimit ? Price : 0.0;
		var condPrice = (double)npdIQCondPrice.Value;
		// The condition combo's index is shifted by one to get the enum value, so the first entry
		// maps to enum value 1.
		var iqOrderCond = (PelteTra.MyOrder.OrderCond)(cbxIQCond.SelectedIndex + 1);
		amount = Volume;
		if (Settings.Default.ConfimOrders)
		{
			var shownAmount = GlobalReadonlyProperties.VolumeInLots ? amount : (amount * security.GetRealLotSize());
			if (security.IsTMS())
			{
				shownAmount = amount;
			}

			if (UnmanagedMethods.ShowMessage(MStringBuilder.GetIqOrderDetails(action, type, code, shownAmount, price, iqOrderCond, condSecurity.code, condPrice), portfolio, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
			{
				return false;
			}
		}

		// The panel's limit and market kinds go to the server as the IQ order types.
		Program.DataManager.ExecuteIQOrder(portfolio, exchange, code, action, amount, price, 0.0, type == PelteTra.MyOrder.OrderType.StopLimit ? PelteTra.MyOrder.OrderType.OT_StopIQ : PelteTra.MyOrder.OrderType.OT_MarketIQ, cbxGTC.Checked ? PelteTra.MyOrder.OrderValidity.GTC : PelteTra.MyOrder.OrderValidity.Day, iqOrderCond, condSecurity.exchange_name, condSecurity.code, condPrice, ExitId);
		return true;
	}

	/// <summary>
	/// Fits the condition-price field to the chosen comparison instrument's price step and
	/// decimals. It pre-fills the field with the last trade rounded to that step, or zero when no
	/// trade price has arrived.
	/// </summary>
	private void cbxIQCondSymbol_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (cbxIQCondSymbol.SelectedIndex < 0)
		{
			return;
		}

		var security = (PelteTra.Security)cbxIQCondSymbol.Items[cbxIQCondSymbol.SelectedIndex].Tag;
		if (security != null)
		{
			npdIQCondPrice.Increment = (decimal)security.step;
			npdIQCondPrice.DecimalPlaces = security.decimals;
			var lastQuote = Program.DataManager.GetLastQuote(security.code);
			SetValueToNumericUpDown(npdIQCondPrice, lastQuote.last > 0.0 ? RoundPrice((decimal)lastQuote.last, security.step) : decimal.Zero);
		}
	}

	/// <summary>
	/// Routes symbol and portfolio selection notifications to the matching explicit interface
	/// ForceNotification method; a disposed form ignores them, and other notification types do
	/// nothing.
	/// </summary>
	public void Notify(object sender, AbstractNotification notification)
	{
		if (IsDisposed)
		{
			return;
		}

		if (notification is SymbolSelectionChangedNotification symbolSelectionChangedNotification)
		{
			((ISymbolNotifyableControl)this).ForceNotification(symbolSelectionChangedNotification.Symbol);
			return;
		}

		if (notification is PortfolioSelectionChangedNotification portfolioSelectionChangedNotification)
		{
			((IPortfolioNotifyableControl)this).ForceNotification(portfolioSelectionChangedNotification.Portfolio);
		}
	}

	private void nTabControl1_SelectedTabChanged(object sender, EventArgs e)
	{
		// The slippage and market-stop controls are usable only on the first and fourth tabs;
		// every other tab disables them.
		var isEnabled = nTabControl1.SelectedIndex == 0 || nTabControl1.SelectedIndex == 3;
		nSlideNum.Enabled = isEnabled;
		nMarketStop.Enabled = isEnabled;
	}

	/// <summary>
	/// Succeeds when an instrument is selected, or when the typed text exactly matches an item's
	/// text, which is then selected. The limit price is saved and restored around that selection
	/// because selecting may overwrite it.
	/// </summary>
	private bool CheckInstrument()
	{
		if (nInstrumentBox.SelectedIndex < 0)
		{
			if (string.IsNullOrEmpty(nInstrumentBox.Text))
			{
				return false;
			}

			var found = false;
			for (var i = 0; i < nInstrumentBox.Items.Count; i++)
			{
				if (!(nInstrumentBox.Text == nInstrumentBox.Items[i].Text))
				{
					continue;
				}

				var limitPrice = nLimitPrice.Value;
				nInstrumentBox.SelectedIndex = i;
				found = true;
				SetValueToNumericUpDown(nLimitPrice, limitPrice);
				break;
			}

			if (!found)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Sends a day limit order at the panel's limit price, falling back to the last trade price
	/// when the field is zero; with no trade price it sends nothing and returns false.
	/// </summary>
	public bool OrderLimit(PelteTra.MyOrder.OrderAction action, int amount = 0)
	{
		if (!CheckInstrument())
		{
			return false;
		}

		var price = (double)nLimitPrice.Value;
		if (price == 0.0)
		{
			var security = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
			var lastQuote = Program.DataManager.GetLastQuote(security.code);
			if (lastQuote.last == 0.0)
			{
				return false;
			}

			price = lastQuote.last;
		}

		return ExecuteOrder(action, PelteTra.MyOrder.OrderType.Limit, price, 0.0, amount, false, 0, PelteTra.MyOrder.OrderValidity.Day);
	}

	/// <summary>
	/// Sends a day market order with price 0.0 once an instrument can be resolved.
	/// </summary>
	public bool OrderMarket(PelteTra.MyOrder.OrderAction action, int amount = 0)
	{
		if (CheckInstrument())
		{
			return ExecuteOrder(action, PelteTra.MyOrder.OrderType.Market, 0.0, 0.0, amount, false, 0, PelteTra.MyOrder.OrderValidity.Day);
		}

		return false;
	}

	public bool OrderBestAsk(PelteTra.MyOrder.OrderAction action, int amount = 0)
	{
		if (!CheckInstrument())
		{
			return false;
		}

		var security = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
		var lastQuote = Program.DataManager.GetLastQuote(security.code);
		if (lastQuote.ask == 0.0)
		{
			return false;
		}

		var riskSettings = Program.DataManager.GetRiskSettings(security.code);
		// The indent, from the risk settings or the default, is a count of price steps.
		var defaultIndent = (double)Settings.Default.DefaultBestIndent;
		// The ask is moved down by the indent times the price step: ask 101.00, indent 2 and step
		// 0.01 give 100.98.
		var price = lastQuote.ask - ((riskSettings == null ? defaultIndent : riskSettings.BestIndent) * security.step);
		return ExecuteOrder(action, PelteTra.MyOrder.OrderType.Limit, price, 0.0, amount, false, 0, PelteTra.MyOrder.OrderValidity.Day);
	}

	public bool OrderBestBid(PelteTra.MyOrder.OrderAction action, int amount = 0)
	{
		if (!CheckInstrument())
		{
			return false;
		}

		var security = (PelteTra.Security)nInstrumentBox.Items[nInstrumentBox.SelectedIndex].Tag;
		var lastQuote = Program.DataManager.GetLastQuote(security.code);
		if (lastQuote.bid == 0.0)
		{
			return false;
		}

		var riskSettings = Program.DataManager.GetRiskSettings(security.code);
		var defaultIndent = (double)Settings.Default.DefaultBestIndent;
		// The bid is moved up by the indent times the price step: bid 100.00, indent 2 and step
		// 0.01 give 100.02.
		var price = lastQuote.bid + ((riskSettings == null ? defaultIndent : riskSettings.BestIndent) * security.step);
		return ExecuteOrder(action, PelteTra.MyOrder.OrderType.Limit, price, 0.0, amount, false, 0, PelteTra.MyOrder.OrderValidity.Day);
	}

	/// <summary>
	/// Cancels the active account's last order, whose id must be above zero, after optional
	/// confirmation. The order's amount is rewritten into display units before the question is
	/// shown. With no active order it shows a notice and returns true only for a hotkey, and with
	/// no account it returns false.
	/// </summary>
	public bool CancelLast(bool isHotKey)
	{
		if (ActiveAccount != null)
		{
			var lastOrder = ActiveAccount.GetLastOrder();
			if (lastOrder.id > 0L)
			{
				var security = GetSecurity(lastOrder.security);
				// TMS amounts go through GetAmountFromLots; others stay in lots when VolumeInLots
				// is set, and otherwise are multiplied by the real lot size.
				lastOrder.amount = security.IsTMS() ? (float)security.GetAmountFromLots(lastOrder.amount) : (float)(GlobalReadonlyProperties.VolumeInLots ? lastOrder.amount : (lastOrder.amount * security.GetRealLotSize()));
				if (!Settings.Default.ConfimOrders || UnmanagedMethods.ShowMessage(MStringBuilder.GetCancelOrderQuestion(lastOrder), "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
					Program.DataManager.CancelOrder(lastOrder.portfolio, lastOrder.id, lastOrder.exchange, lastOrder.security, lastOrder.type);
					return true;
				}

				return false;
			}

			UnmanagedMethods.ShowMessage(L.T("В портфеле ") + ActiveAccount.PfName + L.T(" нет активных заявок!"), "Cancel last order", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			if (isHotKey)
			{
				return true;
			}

			return false;
		}

		UnmanagedMethods.ShowMessage(L.T("Сначала выберите субсчет!"), "Cancel last order", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		return false;
	}
}
