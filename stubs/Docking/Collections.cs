// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace SmartX.Controls.Docking
{
    public class DockContentCollection : ReadOnlyCollection<IDockContent>
    {
        internal DockContentCollection() : base(new List<IDockContent>()) { }

        internal void Add(IDockContent content) { Items.Add(content); }

        internal void Insert(int index, IDockContent content) { Items.Insert(index, content); }

        internal void Remove(IDockContent content) { Items.Remove(content); }
    }

    public class DockPaneCollection : ReadOnlyCollection<DockPane>
    {
        internal DockPaneCollection() : base(new List<DockPane>()) { }

        internal void Add(DockPane pane) { if (!Items.Contains(pane)) Items.Add(pane); }

        internal void Remove(DockPane pane) { Items.Remove(pane); }
    }

    public class FloatWindowCollection : ReadOnlyCollection<FloatWindow>
    {
        internal FloatWindowCollection() : base(new List<FloatWindow>()) { }

        internal void Add(FloatWindow window) { if (!Items.Contains(window)) Items.Add(window); }

        internal void Remove(FloatWindow window) { Items.Remove(window); }
    }

    /// <summary>
    /// The panel's windows for the document area and the four sides, also reachable by state.
    /// </summary>
    public class DockWindowCollection : ReadOnlyCollection<DockWindow>
    {
        internal DockWindowCollection(DockPanel panel)
            : base(new List<DockWindow>())
        {
            Items.Add(new DockWindow(panel, DockState.Document));
            Items.Add(new DockWindow(panel, DockState.DockLeft));
            Items.Add(new DockWindow(panel, DockState.DockRight));
            Items.Add(new DockWindow(panel, DockState.DockTop));
            Items.Add(new DockWindow(panel, DockState.DockBottom));
        }

        public DockWindow this[DockState dockState]
        {
            get
            {
                DockState shown = DockHelper.ToShownState(dockState);
                foreach (DockWindow window in Items)
                    if (window.DockState == shown)
                        return window;
                throw new ArgumentOutOfRangeException("dockState", dockState, "No dock window for this state");
            }
        }
    }

    /// <summary>
    /// The panes of one window in the order they were put there; each is placed against an
    /// earlier one (its NestedDockingStatus).
    /// </summary>
    public class NestedPaneCollection : ReadOnlyCollection<DockPane>
    {
        private readonly Action m_changed;

        internal NestedPaneCollection(INestedPanesContainer container, Action changed)
            : base(new List<DockPane>())
        {
            Container = container;
            m_changed = changed;
            VisibleNestedPanes = new VisibleNestedPaneCollection(this);
        }

        public INestedPanesContainer Container { get; private set; }

        public DockState DockState { get { return Container.DockState; } }

        public bool IsFloat { get { return Container.IsFloat; } }

        public VisibleNestedPaneCollection VisibleNestedPanes { get; private set; }

        internal void Add(DockPane pane)
        {
            if (!Items.Contains(pane))
                Items.Add(pane);
        }

        internal void MoveToEnd(DockPane pane)
        {
            if (Items.Remove(pane))
                Items.Add(pane);
        }

        /// <summary>
        /// Panes that were placed against the removed one are placed against its own previous
        /// pane instead.
        /// </summary>
        internal void Remove(DockPane pane)
        {
            if (!Items.Remove(pane))
                return;
            foreach (DockPane other in Items)
                if (other.NestedDockingStatus.PreviousPane == pane)
                    other.NestedDockingStatus.SetPreviousPane(pane.NestedDockingStatus.PreviousPane);
        }

        /// <summary>
        /// The pane a new one is placed against by default: the last one already here.
        /// </summary>
        public DockPane GetDefaultPreviousPane(DockPane pane)
        {
            for (int i = Count - 1; i >= 0; i--)
                if (this[i] != pane)
                    return this[i];
            return null;
        }

        internal void PerformLayout()
        {
            m_changed();
        }

        /// <summary>
        /// Gives every displayed pane its bounds in area: the first takes it all, each next one
        /// takes its proportion of the room of the pane it was placed against (or of the last
        /// one laid out, when that pane shows nothing), on the side it names.
        /// </summary>
        internal void LayoutPanes(Rectangle area)
        {
            var rects = new Dictionary<DockPane, Rectangle>();
            DockPane last = null;
            foreach (DockPane pane in Items)
            {
                if (pane.IsDisposed)
                    continue;
                if (pane.IsHidden)
                {
                    pane.Visible = false;
                    continue;
                }
                if (last == null)
                    rects[pane] = area;
                else
                {
                    DockPane prev = pane.NestedDockingStatus.PreviousPane;
                    while (prev != null && !rects.ContainsKey(prev))
                        prev = prev.NestedDockingStatus.PreviousPane;
                    if (prev == null)
                        prev = last;
                    Rectangle prevRect = rects[prev];
                    Rectangle mine;
                    Split(prevRect, pane.NestedDockingStatus.Alignment, pane.NestedDockingStatus.Proportion, out mine, out prevRect);
                    rects[prev] = prevRect;
                    rects[pane] = mine;
                }
                last = pane;
            }
            foreach (var pair in rects)
            {
                pair.Key.NestedDockingStatus.PaneBounds = pair.Value;
                pair.Key.Bounds = pair.Value;
                pair.Key.Visible = true;
            }
        }

        private static void Split(Rectangle whole, DockAlignment alignment, double proportion, out Rectangle part, out Rectangle rest)
        {
            if (proportion <= 0 || proportion >= 1)
                proportion = 0.5;
            int gap = Measures.SplitterSize;
            bool horizontal = alignment == DockAlignment.Left || alignment == DockAlignment.Right;
            int length = horizontal ? whole.Width : whole.Height;
            int size = Math.Max(0, (int)((length - gap) * proportion));
            int restSize = Math.Max(0, length - gap - size);
            switch (alignment)
            {
                case DockAlignment.Left:
                    part = new Rectangle(whole.X, whole.Y, size, whole.Height);
                    rest = new Rectangle(whole.X + size + gap, whole.Y, restSize, whole.Height);
                    break;
                case DockAlignment.Right:
                    rest = new Rectangle(whole.X, whole.Y, restSize, whole.Height);
                    part = new Rectangle(whole.X + restSize + gap, whole.Y, size, whole.Height);
                    break;
                case DockAlignment.Top:
                    part = new Rectangle(whole.X, whole.Y, whole.Width, size);
                    rest = new Rectangle(whole.X, whole.Y + size + gap, whole.Width, restSize);
                    break;
                default:
                    rest = new Rectangle(whole.X, whole.Y, whole.Width, restSize);
                    part = new Rectangle(whole.X, whole.Y + restSize + gap, whole.Width, size);
                    break;
            }
        }
    }

    /// <summary>
    /// The panes of a window that show something now.
    /// </summary>
    public class VisibleNestedPaneCollection : IEnumerable<DockPane>
    {
        private readonly NestedPaneCollection m_nestedPanes;

        internal VisibleNestedPaneCollection(NestedPaneCollection nestedPanes)
        {
            m_nestedPanes = nestedPanes;
        }

        public NestedPaneCollection NestedPanes { get { return m_nestedPanes; } }

        private List<DockPane> Current
        {
            get { return m_nestedPanes.Where(p => !p.IsDisposed && !p.IsHidden).ToList(); }
        }

        public int Count { get { return Current.Count; } }

        public DockPane this[int index] { get { return Current[index]; } }

        public int IndexOf(DockPane pane) { return Current.IndexOf(pane); }

        public bool Contains(DockPane pane) { return Current.Contains(pane); }

        public IEnumerator<DockPane> GetEnumerator() { return Current.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
