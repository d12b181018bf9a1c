/*
 * Selection state of a drawn indicator: none, selected by mouse, or by user.
 */
namespace SmartX.Controls.BranoRel.Analysis
{
    internal enum DrawingIndicatorStatus
    {
        Default = 0,
        MouseSelected = 1,
        UserSelected = 2,
    }
}
