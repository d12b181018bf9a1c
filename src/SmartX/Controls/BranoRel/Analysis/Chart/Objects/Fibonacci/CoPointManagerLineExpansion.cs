/*
 * A CoPointManager whose only change is passing 3 to its base constructor.
 */
namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects.Fibonacci
{
    class CoPointManagerLineExpansion : CoPointManager
        {
            internal CoPointManagerLineExpansion()
                : base(3)
            {
            }
        }
}
