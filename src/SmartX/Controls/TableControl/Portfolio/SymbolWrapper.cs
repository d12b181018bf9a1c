/*
 * Holds a generic item together with its Security and rounds prices to that security's price step.
 * The traded subclass adds plain per-row portfolio fields, such as description, position, average
 * price and profit figures, that carry no logic of their own. The instance RoundPrice reads
 * Security.step, so Security must be assigned before it is called.
 */
using System;
using SourceGrid2;
using SourceGrid2.Cells;
using PelteTra;
using SmartX;
using SmartX.Common;
using System.Windows.Forms;


namespace SmartX.Controls.TableControl.Portfolio
{
    /// <summary>
    /// Symbol wrapper for Security instrument and TradedItem from TradedInfo
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class SymbolWrapper<T>
    {
		[Obsolete("plugin backward compatibility")]
        public string GetValue(double value, string f, System.IFormatProvider format)
        {
            // NaN and zero both render as an empty string, so a zero value shows a blank cell
            // instead of "0".
            if (double.IsNaN(value) || value == 0)
                return "";
            return value.ToString(f, format);
        }

        public T Item;

        public Security Security;
        /// <summary>
        /// Throws if Security is null; otherwise rounds with that security's step through the
        /// static overload.
        /// </summary>
        public double RoundPrice(double price)
        {
            return RoundPrice(price, Security.step);
        }

        static double RoundPrice(double price, double minstep)
        {
            // Common decimal steps are matched exactly and rounded by digit count instead of by
            // division, e.g. 12.3456 with step 0.01 becomes 12.35.
            if (minstep == 1)
                return Math.Round(price, MidpointRounding.AwayFromZero);
            if (minstep == 0.1)
                return Math.Round(price, 1, MidpointRounding.AwayFromZero);
            if (minstep == 0.01)
                return Math.Round(price, 2, MidpointRounding.AwayFromZero);
            if (minstep == 0.001)
                return Math.Round(price, 3, MidpointRounding.AwayFromZero);
            if (minstep == 0.0001)
                return Math.Round(price, 4, MidpointRounding.AwayFromZero);
            // A zero step means no rounding and also keeps the division below from dividing by
            // zero.
            if (minstep == 0)
                return price;
            // Any other step rounds to the nearest multiple: 101.3 with step 0.25 gives 101.3 /
            // 0.25 = 405.2, rounded to 405, times 0.25 = 101.25.
            return Math.Round(price / minstep, MidpointRounding.AwayFromZero) * minstep;
        }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class TradedSymbolWrapper<T> : SymbolWrapper<T>
    {
        public TradedSymbolWrapper()
        {
        }

        public string Description;
        public string Portfolio;
        public double Accrued;
        public bool Valuable;
        public double Value0;
        public double Value1;
        public double Value2;
        public double Value3;
        public double MyAvgPrice;
        public double MyPosition;
        public double MyPnL;
        public double MyPnLProc;
    }
}
