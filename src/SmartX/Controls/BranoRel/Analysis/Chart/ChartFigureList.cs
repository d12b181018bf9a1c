using System.Collections.Generic;

namespace SmartX.Controls.BranoRel.Analysis.Chart
{
    /// <summary>
    /// The figures of one chart box, in drawing order. Adding a figure attaches it to the box;
    /// removing it lets it release what it holds, and drops it from the manager's selection.
    /// </summary>
    internal class ChartFigureList
    {
        private readonly ChartBox chartBox;
        private readonly List<ChartFigure> figures = new List<ChartFigure>();

        internal ChartFigureList(ChartBox chartBox)
        {
            this.chartBox = chartBox;
        }

        internal int Count => figures.Count;

        internal ChartFigure this[int index] => figures[index];

        /// <summary>
        /// A copy of the list, so that callers may add or remove figures while going through it.
        /// </summary>
        internal IEnumerable<ChartFigure> Figures => figures.ToArray();

        internal void Add(ChartFigure figure)
        {
            if (figure == null || figures.Contains(figure)) return;
            figures.Add(figure);
            figure.SetChartBox(chartBox);
            chartBox.PfScaleChanged = true;
            chartBox.ChartManager.OnfigureCountChanged();
        }

        /// <summary>
        /// Puts the figure first, so that it is drawn under all others.
        /// </summary>
        internal void Insert(ChartFigure figure)
        {
            if (figure == null || figures.Contains(figure)) return;
            figures.Insert(0, figure);
            figure.SetChartBox(chartBox);
            chartBox.PfScaleChanged = true;
            chartBox.ChartManager.OnfigureCountChanged();
        }

        internal void Remove(ChartFigure figure)
        {
            if (figure == null || !figures.Remove(figure)) return;
            figure.OnDestroy();
            var manager = chartBox.ChartManager;
            if (manager.SelectedFigure == figure)
                manager.SelectedFigure = null;
            if (manager.SelectedFigureMouse == figure)
                manager.SelectFigureMouse(null);
            chartBox.PfScaleChanged = true;
            manager.OnfigureCountChanged();
        }

        /// <summary>
        /// The figure itself when it is in this list, otherwise null.
        /// </summary>
        internal ChartFigure GetFigure(ChartFigure figure)
        {
            return figure != null && figures.Contains(figure) ? figure : null;
        }
    }
}
