/*
 * Spot calculator for standalone accounts on exchanges not handled by the futures calculators.
 * Each recalculation revalues every open position at a current price in the account currency,
 * adding its total to the long or short exposure and its price gain to the unrealized result. It
 * then takes the margin, collateral and cash figures straight from the portfolio summary.
 */
using System;

using PelteTra;

using SmartX.Common.Helpers;
using SmartX.Properties;

namespace SmartX.Common.PortfolioCalculator
{
	internal sealed class SpotCalculator : PortfolioCalculator
	{
		public int count_log;
		#region Constructor(s)
		public SpotCalculator(UserAccount uac, bool isNts) : base(uac, isNts)
		{
		}
		#endregion

		#region Update & Compare
		public override void UpdateCellValue(string column, ref Controls.TableControl.TableControl.Common.CellItem value)
		{
			base.UpdateCellValue(column, ref value);
		}

		public override object GetExportValue(string column)
		{
			return base.GetExportValue(column);
		}
		#endregion

		protected override void OnCalculateGains()
		{
			// Recalculation waits until SetMyPortfolio has supplied a named portfolio.
			if(string.IsNullOrEmpty(Portfolioval.name))
				return;

			longPos = 0d;
			longPosM = 0d;
			longPosNm = 0d;
			shortPos = 0d;
			uPnL = 0d;
			equity = 0d;
			CalculateGainsNew();
			
		}

		private void CalculateGainsNew()
		{
			longPos = 0d;
			longPosM = 0d;
			longPosNm = 0d;
			shortPos = 0d;
			var positionResultPriceBidAsk = Settings.Default.PosResultBidAsk;
			foreach(var posWrapper in OpenPos.Values)
			{
				var pos = posWrapper.Position;
				// With the bid/ask setting on, longs are valued at the bid and shorts at the ask.
				// If that is off or the quote is 0, it falls back to the last price, then to the
				// average price.
				double price = posWrapper.Position.type == PelteTra.OpenPos.OpenType.buy
					? posWrapper.Position.Bid
					: posWrapper.Position.Ask;
				if(!positionResultPriceBidAsk || price == 0)
					price = posWrapper.Position.price == 0 ? posWrapper.Position.averagePrice : posWrapper.Position.price;
				// Check, if currency the portfolio and currency symbol of the position are different
				var acccurr = Portfolioval.accIdCurr;
				var symbolCurr = posWrapper.Security.curr_settl;
				var kratnost = 1d;
				// kratnost converts the symbol's settlement currency into the account currency; it
				// stays 1 when they match or the symbol currency is 0.
				if(acccurr != symbolCurr && symbolCurr != 0)
					SecurityHelper.GetPunktInCorrectCurrency(posWrapper.Security, out kratnost);

				var punkt = posWrapper.Security.GetRealPunkt();
				double totalInCorrectCurrency;
				if(posWrapper.Security.IsBond())
				{
					var faceValue = SecurityHelper.GetRateForFaceCurrencyOfBond(posWrapper.Security);
					punkt *= faceValue;
				}
				// The coupon is added per unit and NaN counts as 0. Ten units at price 100, point
				// 1, coupon 2 give 1020.
				totalInCorrectCurrency = pos.amount * (price * punkt + (double.IsNaN(pos.couponValue) ? 0 : pos.couponValue)) * kratnost;
				if(pos.type == PelteTra.OpenPos.OpenType.buy)
				{
					if(pos.averagePrice > 0 && price > 0)
						uPnL += (price - pos.averagePrice) * pos.amount * punkt * kratnost;
					longPos += totalInCorrectCurrency;
					if(posWrapper.Security.marginal)
					{
						longPosM += totalInCorrectCurrency;
					}
					else
					{
						longPosNm += totalInCorrectCurrency;
					}
				}
				else
				{
					if(pos.averagePrice > 0 && price > 0)
						uPnL += (pos.averagePrice - price) * pos.amount * punkt * kratnost;
					shortPos += totalInCorrectCurrency;
				}
			}

			initialMargin = Portfolioval.positions;
			licvidationValue = Portfolioval.liquidationValue;
			Velobesp = Portfolioval.totalAssets;
			minimalMargin = Portfolioval.minimalMargin;
			dostupny = Velobesp - initialMargin;
			// Debt is negative cash balance plus short exposure; equity uses pure money unless it
			// is negative.
			Debt = (Portfolioval.saldoCash < 0 ? -Portfolioval.saldoCash : 0) + shortPos;
			equity = Portfolioval.pureMoney >= 0 ? Portfolioval.pureMoney : Debt;
			acccurr = Portfolioval.accIdCurr;
			udost = Math.Round(GetUD(Velobesp, initialMargin) * 100, 2);
		}

		protected override double GetLoss()
		{
			return Pnl < 0 ? Pnl : 0;
		}
	}
}
