using System;

namespace SmartX.Controls.TableControl
{
    /// <summary>
    /// One trade of the time-and-sales tape: time, price, quantity, direction (the
    /// MyOrder.OrderAction value), trade number, and PriceMode, the sign of the price change
    /// against the trade shown before it (-1, 0, 1).
    /// </summary>
    public struct TickCell
    {
        public DateTime Time;
        public double Price;
        public double Amount;
        public short Buysell;
        public long Tradeno;
        public int PriceMode;
    }
}
