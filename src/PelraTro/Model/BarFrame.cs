/*
 * Pairs a bar with IsNew, which says whether it opened a new period.
 */
namespace PelraTro.Model
{
    public struct BarFrame
    {
        public bool IsNew;
        public Bar Bar;

        public BarFrame(Bar newBar, bool isNew)
        {
            this.Bar = newBar;
            IsNew = isNew;
        }
    }
}
