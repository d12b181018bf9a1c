/*
 * A single shared properties window edits whichever chart manager it was last shown for. ShowForm
 * swaps in that manager and moves the FigureCountChanged subscription with it, so only the chart
 * being edited refreshes the figure tree. It then rebuilds the tree and both chart grids and
 * brings the window up over the chart's form. Property edits, deletions and added indicators all
 * end in ChartChanged, which flags every pane for rescaling and repaints the manager. Picking a
 * drawing tool hides the window and hands focus to the chart, and closing the window drops both
 * the subscription and the manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SmartX.Common;
using SmartX.Controls.BranoRel;
using SmartX.Controls.BranoRel.Analysis;
using SmartX.Controls.BranoRel.Analysis.Chart;
using SmartX.Controls.BranoRel.Analysis.Chart.Figures;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects;

namespace SmartX.Forms
{
    /// <summary>
    /// The properties window of a chart, one for all charts, on four pages: 0 the figures of each
    /// pane (edit, delete), 1 the chart (bars and colours, the client's orders, positions and
    /// trades), 2 the indicators to add, 3 the drawing tools to put on the chart.
    /// </summary>
    internal sealed class frmChartProperties : TerminalForm
    {
        /// <summary>
        /// The instance handed out by One, replaced only once it has been disposed.
        /// </summary>
        private static frmChartProperties one;

        private readonly TabControl tabs = new TabControl();
        private readonly TreeView treeFigures = new TreeView();
        private readonly PropertyGrid gridFigure = new PropertyGrid();
        private readonly Button cmdDelete = new Button();
        private readonly PropertyGrid gridChart = new PropertyGrid();
        private readonly PropertyGrid gridClient = new PropertyGrid();
        private readonly TreeView treeIndicators = new TreeView();
        private readonly Label lblIndicator = new Label();
        private readonly Button cmdAddIndicator = new Button();
        private readonly ListBox listObjects = new ListBox();
        private readonly Button cmdAddObject = new Button();
        /// <summary>
        /// The chart being edited: null before the first ShowForm and after closing. Only ShowForm
        /// sets it, and it moves the event subscription in the same step.
        /// </summary>
        private ChartManager manager;

        internal static frmChartProperties One
        {
            get
            {
                // A modelessly shown form is disposed when it closes, so a fresh window is built.
                // OnFormClosed has already dropped the old instance's manager subscription.
                if (one == null || one.IsDisposed)
                    one = new frmChartProperties();
                return one;
            }
        }

        private frmChartProperties()
        {
            Text = L.T("Свойства графика");
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(520, 520);
            MinimumSize = new Size(400, 360);

            tabs.Dock = DockStyle.Fill;
            // The page order fixes the indexes that ShowForm's page argument uses and that
            // AddIndicator relies on when it switches to page 0.
            tabs.TabPages.Add(FiguresPage());
            tabs.TabPages.Add(ChartPage());
            tabs.TabPages.Add(IndicatorsPage());
            tabs.TabPages.Add(ObjectsPage());
            Controls.Add(tabs);
        }

        private TabPage FiguresPage()
        {
            var page = new TabPage(L.T("Объекты графика"));
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 150 };
            treeFigures.Dock = DockStyle.Fill;
            treeFigures.HideSelection = false;
            treeFigures.AfterSelect += (s, e) =>
            {
                // Pane nodes carry no Tag, so selecting one empties the grid and disables Delete.
                var figure = e.Node?.Tag as ChartFigure;
                gridFigure.SelectedObject = figure;
                // Figures marked Unique can never be deleted, and CmdDeleteOnClick checks the same
                // flag again.
                cmdDelete.Enabled = figure != null && !figure.Unique;
            };
            split.Panel1.Controls.Add(treeFigures);
            gridFigure.Dock = DockStyle.Fill;
            gridFigure.ToolbarVisible = false;
            // Every edit in this grid ends in ChartChanged, which repaints the chart.
            gridFigure.PropertyValueChanged += (s, e) => ChartChanged();
            split.Panel2.Controls.Add(gridFigure);
            cmdDelete.Text = L.T("Удалить");
            cmdDelete.Dock = DockStyle.Bottom;
            cmdDelete.Enabled = false;
            cmdDelete.Click += CmdDeleteOnClick;
            page.Controls.Add(split);
            page.Controls.Add(cmdDelete);
            return page;
        }

        private TabPage ChartPage()
        {
            var page = new TabPage(L.T("Свойства"));
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 230 };
            gridChart.Dock = DockStyle.Fill;
            gridChart.ToolbarVisible = false;
            gridChart.PropertyValueChanged += (s, e) => ChartChanged();
            gridClient.Dock = DockStyle.Fill;
            gridClient.ToolbarVisible = false;
            // gridClient edits a ChartStyleContainer built around the manager, so its changes
            // repaint through the same path.
            gridClient.PropertyValueChanged += (s, e) => ChartChanged();
            split.Panel1.Controls.Add(gridChart);
            split.Panel2.Controls.Add(gridClient);
            page.Controls.Add(split);
            return page;
        }

        private TabPage IndicatorsPage()
        {
            var page = new TabPage(L.T("Индикаторы"));
            treeIndicators.Dock = DockStyle.Fill;
            treeIndicators.HideSelection = false;
            treeIndicators.AfterSelect += (s, e) =>
            {
                var indicator = e.Node?.Tag as Indicator;
                cmdAddIndicator.Enabled = indicator != null;
                lblIndicator.Text = indicator == null ? "" : indicator.Name + "\n" + indicator.Copyright + "\n" + indicator.Link;
            };
            // A double-click on a group node passes null, which AddIndicator ignores.
            treeIndicators.NodeMouseDoubleClick += (s, e) => AddIndicator(e.Node?.Tag as Indicator);
            // A null GroupName joins the empty-string group, which therefore sorts first. Groups
            // are ordered by their raw key before L.T translates it, so the shown order follows
            // the untranslated names.
            foreach (var group in IndicatorManager.Indicators.GroupBy(i => i.GroupName ?? "").OrderBy(g => g.Key, StringComparer.Ordinal))
            {
                var node = treeIndicators.Nodes.Add(L.T(group.Key));
                var list = group.ToList();
                list.Sort(IndicatorComparer.One);
                foreach (var indicator in list)
                    node.Nodes.Add(new TreeNode(indicator.Name) { Tag = indicator });
            }
            lblIndicator.Dock = DockStyle.Bottom;
            lblIndicator.Height = 50;
            cmdAddIndicator.Text = L.T("Добавить");
            cmdAddIndicator.Dock = DockStyle.Bottom;
            cmdAddIndicator.Enabled = false;
            cmdAddIndicator.Click += (s, e) => AddIndicator(treeIndicators.SelectedNode?.Tag as Indicator);
            page.Controls.Add(treeIndicators);
            page.Controls.Add(lblIndicator);
            page.Controls.Add(cmdAddIndicator);
            return page;
        }

        private TabPage ObjectsPage()
        {
            var page = new TabPage(L.T("Инструменты"));
            listObjects.Dock = DockStyle.Fill;
            // The list is filled once for the life of the window, and each entry keeps the tool's
            // Type for AddObject.
            for (int i = 0; i < ChartObjectManager.Count; i++)
                listObjects.Items.Add(new ObjectItem(ChartObjectManager.GetItem(i)));
            listObjects.DoubleClick += (s, e) => AddObject();
            cmdAddObject.Text = L.T("Нарисовать");
            cmdAddObject.Dock = DockStyle.Bottom;
            cmdAddObject.Click += (s, e) => AddObject();
            page.Controls.Add(listObjects);
            page.Controls.Add(cmdAddObject);
            return page;
        }

        /// <summary>
        /// A list entry for one drawing tool. The ListBox shows its ToString, the translated
        /// description, and AddObject reads back Type.
        /// </summary>
        private sealed class ObjectItem
        {
            internal ObjectItem(Type type)
            {
                Type = type;
            }

            internal Type Type { get; }

            public override string ToString() => L.T(ChartObjectManager.GetDescription(Type));
        }

        /// <summary>
        /// Shows the window for the chart on the page (a negative page keeps the page shown).
        /// </summary>
        internal void ShowForm(ChartManager chartManager, string title, int page, ctlChart chart)
        {
            // The handler moves only when the chart changes, so showing the same manager twice
            // never subscribes it twice.
            if (manager != chartManager)
            {
                if (manager != null)
                    manager.FigureCountChanged -= ManagerOnFigureCountChanged;
                manager = chartManager;
                if (manager != null)
                    manager.FigureCountChanged += ManagerOnFigureCountChanged;
            }
            Text = L.T("Свойства графика") + (string.IsNullOrEmpty(title) ? "" : " - " + title);
            // Reselects the manager's selected figure when the tree still lists it.
            FillFigures(manager?.SelectedFigure);
            FillChart();
            // A page outside the tab range, such as -1, leaves the current tab shown.
            if (page >= 0 && page < tabs.TabPages.Count)
                tabs.SelectedIndex = page;
            if (!Visible)
            {
                var owner = chart?.FindForm();
                // The chart's form becomes the owner so the tool window stays above it. A form
                // can't own itself, so that case falls back to an unowned Show.
                if (owner != null && owner != this)
                    Show(owner);
                else
                    Show();
            }
            Activate();
        }

        private void ManagerOnFigureCountChanged(object sender, EventArgs e)
        {
            // The figure still in the grid is reselected after the rebuild, as long as the tree
            // lists it again.
            if (Visible && !IsDisposed)
                FillFigures(gridFigure.SelectedObject as ChartFigure);
        }

        private void FillFigures(ChartFigure selected)
        {
            treeFigures.BeginUpdate();
            treeFigures.Nodes.Clear();
            // The old nodes are gone, so the grid and Delete are reset. Setting SelectedNode below
            // fires AfterSelect, which fills them again.
            gridFigure.SelectedObject = null;
            cmdDelete.Enabled = false;
            if (manager != null && !manager.IsDisposed)
            {
                var boxes = manager.ChartBoxes;
                for (int i = 0; i < boxes.Length; i++)
                {
                    // Pane 0 gets its own caption, and the others are numbered by index: index 2
                    // gets the translated word followed by " 2".
                    var boxNode = treeFigures.Nodes.Add(i == 0 ? L.T("Основное окно") : L.T("Окно") + " " + i);
                    foreach (var figure in boxes[i].Figures.Figures)
                    {
                        // Non-browsable figures, and those the manager reports as not to be shown,
                        // get no node, so they can't be selected or deleted here.
                        if (!figure.Browsable || !manager.CheckFigureToBeVisible(figure)) continue;
                        var node = boxNode.Nodes.Add(figure.Name);
                        node.Tag = figure;
                        if (figure == selected)
                            treeFigures.SelectedNode = node;
                    }
                    boxNode.Expand();
                }
            }
            treeFigures.EndUpdate();
        }

        private void FillChart()
        {
            // With no live manager, or with no panes, both grids are emptied.
            if (manager == null || manager.IsDisposed || manager.ChartBoxes.Length == 0)
            {
                gridChart.SelectedObject = null;
                gridClient.SelectedObject = null;
                return;
            }
            // The chart grid edits the first bar figure of the main pane. With none,
            // FirstOrDefault gives null and the grid stays empty.
            gridChart.SelectedObject = manager.ChartBoxes[0].Figures.Figures.OfType<ChartFigureBar>().FirstOrDefault();
            gridClient.SelectedObject = new ChartStyleContainer(manager);
        }

        private void ChartChanged()
        {
            if (manager == null || manager.IsDisposed) return;
            foreach (var box in manager.ChartBoxes)
                box.PfScaleChanged = true;
            manager.Invalidate();
        }

        private void CmdDeleteOnClick(object sender, EventArgs e)
        {
            var figure = treeFigures.SelectedNode?.Tag as ChartFigure;
            // Nothing is removed without a selected figure, or for a Unique one.
            if (manager == null || figure == null || figure.Unique) return;
            manager.RemoveFigure(figure);
            // A pane left empty by the removal is dropped only when AutoDeleteEmptyChartBox is
            // set.
            if (manager.AutoDeleteEmptyChartBox)
                manager.DeleteEmptyChartBox();
            // The tree is rebuilt with nothing selected, since the removed figure no longer has a
            // node.
            FillFigures(null);
            ChartChanged();
        }

        private void AddIndicator(Indicator indicator)
        {
            if (manager == null || manager.IsDisposed || indicator == null) return;
            var figure = manager.CreateIndicator(indicator);
            // The figure is created and then added, and the rebuilt tree selects it for editing.
            manager.AddIndicator(figure);
            FillFigures(figure);
            // The figures page is shown only when the indicator landed in a pane, where the
            // rebuilt tree lists it.
            if (figure.ChartBox != null)
                tabs.SelectedIndex = 0;
            ChartChanged();
        }

        private void AddObject()
        {
            // Runs only with a live manager and a selected tool entry.
            if (manager == null || manager.IsDisposed || !(listObjects.SelectedItem is ObjectItem item)) return;
            manager.AddObject(item.Type);
            // The tool is placed on the chart with the mouse.
            Hide();
            // Hiding rather than closing keeps the manager and subscription for the next ShowForm.
            manager.Focus();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Unsubscribing keeps the manager from calling into the disposed window, and One then
            // builds a new one.
            if (manager != null)
                manager.FigureCountChanged -= ManagerOnFigureCountChanged;
            manager = null;
            base.OnFormClosed(e);
        }
    }
}
