/*
 * Derivatives slave of an EDP group: it reports no cash of its own, takes initial and variation
 * margin from its Portfolioval, and sums unrealized PnL over open positions, converting between
 * the instrument's settlement currency and the account currency when they differ.
 */
using PelteTra;
using SmartX.Common.Helpers;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Properties;
using System;

namespace SmartX.Common.PortfolioCalculator.EDP
{
    internal sealed class EdpFutCalculator : EdpSlaveCalculator
    {
        public EdpFutCalculator(UserAccount uac, bool isNts)
            : base(uac, isNts)
        {
        }
        public override double Cash
        {
            get { return 0; }
        }

        public override void UpdateCellValue(string column, ref CellItem value)
        {
            base.UpdateCellValue(column, ref value);
        }

        protected override void OnCalculateGains()
        {
            bool optionPriceOnBidAsk = Settings.Default.PosResultBidAsk;
            if (string.IsNullOrEmpty(Portfolioval.name)) return;
            initialMargin = Portfolioval.positions;
            varMargin = Portfolioval.variationMargin;

            udost = Math.Round(GetUD(Velobesp, initialMargin) * 100, 2);
            uPnL = 0;

            foreach (PortfolioCalculator.MyPosWrapper posVal in OpenPos.Values)
            {
                double bid;
                double punkt = posVal.Security.GetRealPunkt();

                bid = posVal.Position.type == PelteTra.OpenPos.OpenType.Long
                    ? posVal.Position.Bid
                    : posVal.Position.Ask;
                // The bid or ask is used only when the PosResultBidAsk setting is on and that side
                // has a price; otherwise the last price is used, or the average price when the
                // last price is 0.
                if (!optionPriceOnBidAsk || bid == 0)
                {
                    bid = posVal.Position.price == 0
                        ? posVal.Position.averagePrice
                        : posVal.Position.price;
                }

                if (bid > 0 && posVal.Position.averagePrice > 0)
                {
                    // на эту валюту пересчитываем результат
                    var accCurrId = Portfolioval.accIdCurr;
                    // это не тмс, а срочка, смотрим расчет из своей валюты
                    var secCurrId = posVal.Security.curr_settl;
                    double currRate = 1d;
                    var secCurrPunkt = accCurrId == secCurrId
                        ? 1d
                        : SecurityHelper.GetPunktInCorrectCurrency(posVal.Security, out currRate);
                    // When no conversion applies, GetPunktInCorrectCurrency returns the plain
                    // point value, so punkt becomes 1 and the point value is applied once: punkt
                    // 10 with no leg quote gives 10 per price unit.
                    punkt = punkt == secCurrPunkt ? 1d : punkt;

                    // Short positions flip the sign, so a falling price yields a gain.
                    var posuPnL = secCurrPunkt * (bid - posVal.Position.averagePrice) * posVal.Position.amount *
                        (posVal.Position.type == PelteTra.OpenPos.OpenType.Long ? 1 : -1) * punkt;
                    uPnL += posuPnL;
                }
            }
        }

        protected override double GetLoss()
        {
            // Loss for this slave is negative variation margin; a positive margin gives 0.
            if (varMargin < 0)
                return varMargin;
            return 0;
        }
    }
}
