namespace SmartX.Controls.BranoRel.Symbol
{
    using System;
    using PelteTra;
    using PelraTro.Collections;
    using PelraTro.Model;
    using Bar = PelraTro.Model.Bar;

    /// <summary>
    /// The instrument.
    /// </summary>
    internal sealed class Symbol
    {
        #region ===========[ Private Vars ]=====================================================================

        /// <summary>
        /// Holds the list whose OnNewBar event is subscribed; replacing it through Bars moves the
        /// subscription.
        /// </summary>
        private IBarList bars;

        #endregion

        #region ===========[ Public Properties ]================================================================

        /// <summary>
        /// Gets an Security instance.
        /// </summary>
        public Security Security { get; private set; }

        /// <summary>
        /// Gets the number of decimal places.
        /// </summary>
        public int DecimalDigits
        {
            get 
            { 
                // Without a security the chart falls back to zero decimals, one-unit lots and
                // steps, and an empty name.
                if (Security == null) return 0;
                    return Security.decimals;
            }
        }

        /// <summary>
        /// Gets the lot size.
        /// </summary>
        public double LotSize
        {
            get
            {
                if (Security == null) return 1;
                return Security.lot_size;
            }
        }

        /// <summary>
        /// Gets the minimal price step.
        /// </summary>
        public double MinStep
        {
            get 
            {
                if (Security == null) return 1;
                // The step is floored at about 1e-8 so that division by the step and price
                // rounding never divide by zero or a negative step.
                return Math.Max(Security.step, 9.99999993922529E-09);
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get 
            {
                if (Security == null) return "";
                return Security.short_name; 
            }
        }

        #endregion

        #region ===========[ Fields ]==========================================================================

        /// <summary>
        /// Occurs when [on new bar].
        /// </summary>
        public event Action<Bar, Bar?> OnNewBar;

        /// <summary>
        /// Occurs when the instrument is changed.
        /// </summary>
        public event Action<Security> SecurityChanged;

        /// <summary>
        /// Is raised when bars are loaded from history.
        /// </summary>
        public event Action<Security> BarsLoaded;

        #endregion

        #region ===========[ Methods ]=========================================================================

        /// <summary>
        /// Sets bars.
        /// </summary>
        /// <param name="value">the bars to set.</param>
        /// <exception cref="Exception">Condition.</exception>
        public IBarList Bars
        {
            get { return bars; }
            // Unsubscribing from the previous list before switching keeps old lists from raising
            // OnNewBar through this instance.
            set
            {
                // A null list is rejected so that the subscription and Add can always dereference
                // bars.
                if (value == null)
                {
                    throw new Exception("IBarList can not be null");
                }

                if (bars != null)
                {
                    bars.OnNewBar -= BarsOnOnNewBarHandler;
                }

                bars = value;
                bars.OnNewBar += BarsOnOnNewBarHandler;
            }
        }

        private void BarsOnOnNewBarHandler(Bar newBar, Bar? closedBar)
        {
            // Relays the bar list's event; the closed bar is null when no bar was completed by the
            // update.
            if (OnNewBar != null)
            {
                OnNewBar(newBar, closedBar);
            }
        }

        /// <summary>
        /// Gets the volume (in units) from the number of lots.
        /// </summary>
        /// <param name="lots">the number of lots.</param>
        /// <returns>the volume (in units).</returns>
        internal double GetVolumeFromLots(double lots)
        {
            // Without a security the number is returned unchanged, as if one lot were one unit.
            if (Security == null) return lots;

            return SmartX.Common.Helpers.SecurityHelper.GetVolumeFromLots(this.Security, lots);
        }

        /// <summary>
        /// Gets the volume (in units) from the number of quantity.
        /// </summary>
        /// <param name="quantity">the number of quantity.</param>
        /// <returns>the volume (in units).</returns>
        internal double GetVolumeFromQuantity(double quantity)
        {
            if (Security == null) return quantity;

            return SmartX.Common.Helpers.SecurityHelper.GetVolumeFromQuantity(this.Security, quantity);
        }

        /// <summary>
        /// Converts the value of the current object to its equivalent string representation
        /// using the specified culture-specific format information.
        /// </summary>
        /// <returns>A string that represents the value of this instance.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Updates the information about the instrument.
        /// </summary>
        /// <param name="sec">the instrument.</param>
        internal void Update(Security sec)
        {
            // Security is assigned before the event fires, so handlers that read Symbol properties
            // already see the new values.
            Security = sec;
            if (SecurityChanged != null)
            {
                SecurityChanged(sec);
            }
        }

        /// <summary>
        /// Raises the event of completion of historical data download.
        /// </summary>
        internal void FireBarsLoaded()
        {
            if (BarsLoaded != null)
            {
                BarsLoaded(Security);
            }
        }

        /// <summary>
        /// A tick becomes a bar with open, high, low and close all equal to its price; price,
        /// volume and open interest are narrowed to float. Bars must be set first.
        /// </summary>
        public void Add(Trade tick)
        {
            float f = (float)tick.price;
            Bar bar = new Bar(f, f, f, f, (float)tick.volume, tick.datetime.Ticks, (float)tick.open_int);
            bars.Add(bar);
        }
        #endregion
    }
}
