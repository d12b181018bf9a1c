/*
 * Holds the four integer y values of one bar (low, open, close and high) as a mutable value type
 * whose properties read and write the fields directly.
 */
namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    internal struct BarElement
    {
        private int yLow;
        private int yOpen;
        private int yClose;
        private int yHigh;

        /// <summary>
        /// The arguments come in low, open, close, high order, not the order in which the fields
        /// are assigned.
        /// </summary>
        internal BarElement(int yLow, int yOpen, int yClose, int yHigh)
        {
            this.yLow = yLow;
            this.yOpen = yOpen;
            this.yHigh = yHigh;
            this.yClose = yClose;
        }

		internal int YLow
		{
			get { return yLow; }
			set { yLow = value; }
		}

		internal int YOpen
		{
			get { return yOpen; }
			set { yOpen = value; }
		}

		internal int YClose
		{
			get { return yClose; }
			set { yClose = value; }
		}

		internal int YHigh
		{
			get { return yHigh; }
			set { yHigh = value; }
		}
	}
}
