/*
 * A Vector that also carries a saved index plus running sum and smoothed-average values, each with
 * a separate last-value copy.
 */
namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    /// <summary>
    /// Для SMMA.
    /// </summary>
    class VectorMA : Vector
    {
        internal int SavedLastIndex { get; set; }
        internal double SMASumma { get; set; }
        internal double SMASummaLast { get; set; }
        internal double SMMA { get; set; }
		internal double SMMALast { get; set; }
    }
}
