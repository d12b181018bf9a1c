/*
 * Spot slave of an EDP group: for each open position it picks a valuation price, converts to the
 * account currency and adds to unrealized PnL, to long value split into marginal and non-marginal
 * parts, or to short value. Bonds have their point value scaled by the face-currency rate.
 */
using PelteTra;
using SmartX.Controls.TableControl.TableControl.Common;
using System;

namespace SmartX.Common.PortfolioCalculator.EDP
{
    internal sealed class EdpSpotCalculator : EdpSlaveCalculator
    {
        public EdpSpotCalculator(UserAccount uac, bool isNts)
            : base(uac, isNts)
        {
        }

        public override void UpdateCellValue(string column, ref CellItem value)
        {
            base.UpdateCellValue(column, ref value);
        }

        protected override void OnCalculateGains()
        {
            if (string.IsNullOrEmpty(Portfolioval.name)) return;

            longPos = 0;
            longPosM = 0;
            longPosNm = 0;
            shortPos = 0;
            uPnL = 0;

            initialMargin = Portfolioval.positions;
            udost = Math.Round(GetUD(Velobesp, initialMargin) * 100, 2);

            bool optionPriceOnBidAsk = Properties.Settings.Default.PosResultBidAsk;

            double posUpnl = 0;
            foreach (PortfolioCalculator.MyPosWrapper posVal in OpenPos.Values)
            {
                OpenPos position = posVal.Position;
                var accCurrId = Portfolioval.accIdCurr;
                var secCurrId = posVal.Security.curr_settl;
                double currencyRate = 1;
                // The rate is fetched only for a set settlement currency that differs from the
                // account currency. Otherwise currencyRate stays at 1.
                if (accCurrId != secCurrId &&
                    secCurrId != 0)
                {
                    // Only the out rate is used; the returned point value is recomputed below.
                    Helpers.SecurityHelper.GetPunktInCorrectCurrency(posVal.Security, out currencyRate);
                }
                double punkt = posVal.Security.GetRealPunkt();
                if (posVal.Security.IsBond())
                {
                    double rateForFaceCur = Helpers.SecurityHelper.GetRateForFaceCurrencyOfBond(posVal.Security);
                    punkt *= rateForFaceCur;
                }

                double amount = position.amount;

                if (position.type == PelteTra.OpenPos.OpenType.Long)
                {
                    // Longs are valued at the bid when the PosResultBidAsk setting is on and a bid
                    // exists, otherwise at the last price or, failing that, the average price.
                    double bid = posVal.Position.Bid;
                    if (!optionPriceOnBidAsk || bid == 0)
                    {
                        bid = posVal.Position.price == 0
                            ? posVal.Position.averagePrice
                            : posVal.Position.price;
                    }

                    if (position.averagePrice > 0 && bid > 0)
                    {
                        double posuPnL = (bid - position.averagePrice) * amount * punkt * currencyRate;
                        posUpnl += posuPnL;
                    }
                    // Position value includes the coupon, with a NaN coupon taken as 0: 10 units
                    // at bid 105, punkt 1, rate 1 and coupon 2 give 10 × 107 = 1070, and with an
                    // average price of 100 the unrealized PnL is 50.
                    double posLongPos = amount * (bid * punkt + (double.IsNaN(position.couponValue) ? 0d : position.couponValue)) * currencyRate;
                    longPos += posLongPos;
                    if (posVal.Security.marginal)
                        longPosM += posLongPos;
                    else
                        longPosNm += posLongPos;
                }
                else
                {
                    double ask = posVal.Position.Ask;
                    if (!optionPriceOnBidAsk || ask == 0)
                    {
                        ask = posVal.Position.price == 0
                            ? posVal.Position.averagePrice
                            : posVal.Position.price;
                    }

                    if (position.averagePrice > 0 && ask > 0)
                    {
                        // Shorts gain when the ask is below the average price.
                        double posuPnL = (position.averagePrice - ask) * amount * punkt * currencyRate;
                        posUpnl += posuPnL;
                    }
                    // Short value is added only when an average price is known.
                    if (position.averagePrice > 0)
                        shortPos += amount * (ask * punkt + (double.IsNaN(position.couponValue) ? 0d : position.couponValue)) * currencyRate;
                    amount = -amount;
                }
            }
            // Summed in a local first and then added to uPnL, which was reset at the top.
            uPnL += posUpnl;
        }

        protected override double GetLoss()
        {
            // Pnl is not recomputed in this class; only a negative value counts as a loss.
            if (Pnl < 0)
                return Pnl;
            return 0;
        }
    }
}
