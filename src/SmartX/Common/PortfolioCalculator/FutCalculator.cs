/*
 * Computes futures portfolio figures. OnCalculateGains sums unrealized profit over the open
 * positions, marking each at bid or ask or at its own price, then copies margin, cash and
 * liquidation figures from the portfolio record into the base calculator's fields. GetLoss reports
 * only a negative variation margin, and the other overrides defer to the base class.
 */
using SmartX.Common.Helpers;
using PelteTra;

namespace SmartX.Common.PortfolioCalculator
{
    internal sealed class FutCalculator : PortfolioCalculator
    {
        public FutCalculator(UserAccount uac, bool isNts)
            : base(uac, isNts)
        {
        }

        public override void UpdateCellValue(string column, ref SmartX.Controls.TableControl.TableControl.Common.CellItem value)
        {
            base.UpdateCellValue(column, ref value);
        }

        public override object GetExportValue(string column)
        {
            return base.GetExportValue(column);
        }

        protected override void OnCalculateGains()
        {
            // With no portfolio name the method returns before resetting anything, so every figure
            // keeps its previous value.
            if (string.IsNullOrEmpty(Portfolioval.name))
                return;

            uPnL = 0;

            bool markByBidAsk = Properties.Settings.Default.PosResultBidAsk;

            foreach (var pw in OpenPos.Values)
            {
                double markPrice, pointValue = pw.Security.GetRealPunkt();
                // Longs are marked at the bid and shorts at the ask. If bid/ask marking is off in
                // the settings, or that quote is zero, the position's price is used, or its
                // average price when that price is also zero.
                if (pw.Position.type == PelteTra.OpenPos.OpenType.Long)
                    markPrice = pw.Position.Bid;
                else
                    markPrice = pw.Position.Ask;

                if (!markByBidAsk || markPrice == 0.0)
                    markPrice = pw.Position.price == 0.0 ? pw.Position.averagePrice : pw.Position.price;

                // Positions without a positive mark or average price add nothing to uPnL.
                if (markPrice > 0.0 && pw.Position.averagePrice > 0.0)
                {
                    int acc = Portfolioval.accIdCurr;
                    int curr = pw.Security.curr_settl;
                    double mul = 1;
                    // When account and settlement currency match the factor is 1; otherwise it
                    // comes from GetPunktInCorrectCurrency.
                    double currencyFactor = acc == curr ? 1 : pw.Security.GetPunktInCorrectCurrency(out mul);

                    // A point value equal to the currency factor becomes 1, so the product doesn't
                    // multiply that value in twice. Example: long 2 at average 100, bid 105,
                    // factor 1, point value 10 gives 1*5*2*10 = 100; as a short the sign flips to
                    // -100.
                    pointValue = pointValue == currencyFactor ? 1.0 : pointValue;
                    uPnL += currencyFactor * (markPrice - pw.Position.averagePrice) * pw.Position.amount * (pw.Position.type == PelteTra.OpenPos.OpenType.Long ? 1 : -1) * pointValue;
                }
            }

            // Обновляем результат
            Velobesp = Portfolioval.totalAssets;
            initialMargin = Portfolioval.positions;
            minimalMargin = Portfolioval.minimalMargin;
            varMargin = Portfolioval.variationMargin;
            // Non-NTS accounts derive it, e.g. cash -50, margin 200, variation margin 10 gives
            // 160.
            licvidationValue = IsNts ? Portfolioval.liquidationValue : Portfolioval.cash + initialMargin + varMargin;
            // Cash is split by sign: cash -50 gives free 0 and Debt 50; cash 80 gives free 80 and
            // Debt 0.
            free = Portfolioval.cash > 0 ? Portfolioval.cash : 0;
            buyPower = free;
            Debt = Portfolioval.cash < 0 ? -Portfolioval.cash : 0;
            equity = Velobesp - initialMargin;
            // A negative equity is replaced with the debt.
            equity = equity >= 0 ? equity : Debt;
            acccurr = Portfolioval.accIdCurr;
            dostupny = free;
            udost = System.Math.Round(GetUD(Velobesp, initialMargin) * 100, 2);
        }

        /// <summary>
        /// Only a negative variation margin counts as a loss; a positive one gives 0.
        /// </summary>
        protected override double GetLoss()
        {
            if (varMargin < 0)
                return varMargin;
            return 0;
        }
    }
}
