// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
namespace SmartX.Controls.Docking
{
    /// <summary>
    /// Where a content or pane is shown. The numbers are the ones saved in workspace files
    /// (Document = 6, DockBottom = 9).
    /// </summary>
    public enum DockState
    {
        Unknown = 0,
        Float = 1,
        DockTopAutoHide = 2,
        DockLeftAutoHide = 3,
        DockBottomAutoHide = 4,
        DockRightAutoHide = 5,
        Document = 6,
        DockTop = 7,
        DockLeft = 8,
        DockBottom = 9,
        DockRight = 10,
        Hidden = 11
    }

    internal static class DockHelper
    {
        /// <summary>
        /// An auto-hide state is shown here as the side it slides out of.
        /// </summary>
        public static DockState ToShownState(DockState state)
        {
            switch (state)
            {
                case DockState.DockTopAutoHide: return DockState.DockTop;
                case DockState.DockLeftAutoHide: return DockState.DockLeft;
                case DockState.DockBottomAutoHide: return DockState.DockBottom;
                case DockState.DockRightAutoHide: return DockState.DockRight;
                default: return state;
            }
        }

        public static bool IsDockStateValid(DockState state, DockAreas areas)
        {
            switch (ToShownState(state))
            {
                case DockState.Float: return (areas & DockAreas.Float) != 0;
                case DockState.Document: return (areas & DockAreas.Document) != 0;
                case DockState.DockTop: return (areas & DockAreas.DockTop) != 0;
                case DockState.DockLeft: return (areas & DockAreas.DockLeft) != 0;
                case DockState.DockBottom: return (areas & DockAreas.DockBottom) != 0;
                case DockState.DockRight: return (areas & DockAreas.DockRight) != 0;
                default: return false;
            }
        }
    }
}
