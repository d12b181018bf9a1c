using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Controls;
using SmartX.Controls.BranoRel;
using SmartX.Controls.Docking;
using SmartX.Controls.BranoRel.Analysis.Chart;
using SmartX.Controls.BranoRel.Analysis.Chart.Figures;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects.Fibonacci;
using SmartX.Forms;
using Xunit;

namespace SmartX.Tests
{
    /// <summary>J8-J13: the chart window, its drawing tools, indicators, overlays, trading and files.</summary>
    [Collection(TerminalCollection.Name)]
    public class ChartTests : IDisposable
    {
        private readonly Terminal t;
        private ctlChart chart;

        public ChartTests(Terminal terminal) { t = terminal; }

        public void Dispose()
        {
            t.Ui(() => Terminal.Get<frmChartProperties>(typeof(frmChartProperties), "one")?.Close());
            if (chart != null) t.Ui(() => chart.Close());
        }

        private ChartManager Manager => chart.chartManager;

        /// <summary>Chart > New chart, as a user picks the symbol and the time frame in frmSelectChart and presses OK.</summary>
        private ctlChart OpenChart(string symbol = "SBER", string interval = "1 Min")
        {
            t.Connect();
            t.Click("mnuChartCreate");
            t.Until(() => Application.OpenForms.OfType<frmSelectChart>().Any(f => f.Visible), "the new chart dialog");
            var before = t.Ui(() => Charts().ToList());
            t.Ui(() =>
            {
                var dialog = Application.OpenForms.OfType<frmSelectChart>().Single();
                dialog.cboSymbol.Text = symbol;
                var names = Enumerable.Range(0, dialog.cboPeriodicity.Items.Count).Select(i => dialog.cboPeriodicity.Items[i].Text).ToList();
                Assert.Contains(interval, names);
                dialog.cboPeriodicity.SelectedIndex = names.IndexOf(interval);
            });
            t.Post(() => Application.OpenForms.OfType<frmSelectChart>().Single().cmdOK.PerformClick());
            t.Until(() => Charts().Except(before).Any(), "the chart window");
            chart = t.Ui(() => Charts().Except(before).Single());
            t.Until(() => Manager.Bars != null && Manager.Bars.Count > 0 && Terminal.Get<int>(chart, "requestState") == 0, "the history bars");
            return chart;
        }

        private static IEnumerable<ctlChart> Charts() => Application.OpenForms.Cast<Form>().SelectMany(AllControls).OfType<ctlChart>();

        private static IEnumerable<Control> AllControls(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(AllControls(x)));

        private IEnumerable<ToolStripItem> AllTools()
        {
            IEnumerable<ToolStripItem> All(ToolStripItemCollection items) => items.Cast<ToolStripItem>()
                .SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? All(d.DropDownItems) : Enumerable.Empty<ToolStripItem>()));
            return All(Terminal.Get<ToolStrip>(chart, "m_ToolsChart").Items);
        }

        private static IEnumerable<ChartFigure> Figures(ChartBox box) => Enumerable.Range(0, box.Figures.Count).Select(i => box.Figures[i]).ToList();

        private ToolStripItem Tool(string name) => AllTools().First(i => i.Name == name);

        private void Mouse(string what, MouseButtons button, Point p, int clicks = 1) =>
            typeof(Control).GetMethod("OnMouse" + what, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Manager, new object[] { new MouseEventArgs(button, clicks, p.X, p.Y, 0) });

        /// <summary>A left click at a point of the price pane given in fractions of its width and height.</summary>
        private Point At(float x, float y)
        {
            var box = Manager.ChartBoxes[0];
            return new Point(box.Left + (int)(box.Width * x), box.Top + (int)(box.Height * y));
        }

        /// <summary>Paints the chart now, as its render queue would, so figures know where they are drawn.</summary>
        private void Paint()
        {
            using (var bitmap = new Bitmap(Manager.Width, Manager.Height))
            using (var g = Graphics.FromImage(bitmap))
                typeof(Control).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(Manager, new object[] { new PaintEventArgs(g, Manager.ClientRectangle) });
        }

        private void ClickAt(Point p)
        {
            Mouse("Move", MouseButtons.None, p);
            Mouse("Down", MouseButtons.Left, p);
            Mouse("Up", MouseButtons.Left, p);
        }

        /// <summary>Picks a drawing tool from the chart's toolbar (or, when the toolbar is too narrow for it, as its menu does) and clicks its points.</summary>
        private ChartObject Draw(Type tool, params Point[] points)
        {
            var item = AllTools().FirstOrDefault(i => i.Tag as Type == tool);
            if (item != null) item.PerformClick(); else chart.AddObject(tool);
            Assert.Equal(ChartManagerStatus.AddObjectFromMouse, Manager.Status);
            var figure = Manager.MouseType;
            foreach (var p in points) ClickAt(p);
            return figure;
        }

        private void Key(Keys key)
        {
            var msg = Message.Create(Manager.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
            Manager.PreProcessMessage(ref msg);
        }

        [Fact]
        public void NewChart_ShowsHistoryToTheRightEdge_ZoomScrollEndAndBarType()
        {
            OpenChart();
            t.Ui(() =>
            {
                var bars = Manager.Bars.Count;
                Assert.True(bars >= 100, "bars " + bars);
                Assert.Equal("Сбербанк 1 Min", chart.Text);
                var box = Manager.ChartBoxes[0];
                Assert.Equal(bars, Manager.Position + box.Map.Length);
                Assert.True(Manager.Bars[bars - 1].TimeClose > Manager.Bars[0].TimeClose, "the newest bar is the last");
                Assert.True(DateTime.Now - Manager.Bars[bars - 1].TimeClose < TimeSpan.FromMinutes(2), "the last bar is now");
                var shown = box.Map.Length;
                Tool("cmdZoomOut").PerformClick();
                Assert.True(box.Map.Length > shown, "zoom out shows more bars");
                Tool("cmdZoomIn").PerformClick();
                Tool("cmdZoomIn").PerformClick();
                Assert.True(box.Map.Length < shown, "zoom in shows fewer bars");
                var end = Manager.Position;
                Tool("cmdGoLeft").PerformClick();
                Assert.Equal(end - Properties.Settings.Default.ScrollStep, Manager.Position);
                Key(Keys.End);
                Assert.Equal(end, Manager.Position);
                Key(Keys.L);
                Assert.Equal(ChartFigureBarType.Line, Manager.BarType);
                Key(Keys.B);
                Assert.Equal(ChartFigureBarType.Bar, Manager.BarType);
                Key(Keys.C);
                Assert.Equal(ChartFigureBarType.CandleStick, Manager.BarType);
                Tool("cmdCrosshair").PerformClick();
                Assert.True(Manager.Crosshair);
                Tool("cmdCrosshair").PerformClick();
                Assert.False(Manager.Crosshair);
                var width = Manager.Style.BarWidth;
                Tool("cmdBawWidthPlus").PerformClick();
                Assert.Equal(width + 1, Manager.Style.BarWidth);
                Tool("cmdBarWidthMinus").PerformClick();
                Assert.Equal(width, Manager.Style.BarWidth);

                // The context menu's time frames: 5 minutes asks the history again.
                var five = Terminal.Get<NCommand>(chart, "mnuTimeframe").Commands.Cast<NCommand>().Single(c => c.Properties.Text == "5 Min");
                typeof(NCommand).GetMethod("PerformClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(five, null);
            });
            t.Until(() => Manager.Bars.Count > 100 && Manager.Bars[1].TimeClose - Manager.Bars[0].TimeClose == TimeSpan.FromMinutes(5), "five-minute bars");
            Assert.Equal("Сбербанк 5 Min", t.Ui(() => chart.Text));

            // The main menu's chart commands are off for the floating chart and on again once it is docked back
            // (the tab menu's "Документ").
            var line = t.Ui(() => Terminal.Get<ToolStripMenuItem>(t.Main, "mnuChartLine"));
            Assert.False(t.Ui(() => line.Enabled));
            t.Ui(() =>
            {
                chart.DockHandler.DockState = DockState.Document;
                chart.DockHandler.Activate();
            });
            Assert.True(t.Ui(() => line.Enabled));
            t.Ui(() => line.PerformClick());
            Assert.Equal(ChartFigureBarType.Line, t.Ui(() => Manager.BarType));
        }

        [Fact]
        public void DrawingTools_EachIsPlacedByItsClicks_ThenSelectedMovedClonedAndDeleted()
        {
            OpenChart();
            t.Ui(() =>
            {
                var box = Manager.ChartBoxes[0];
                var tools = new[] { typeof(ChartObjectTrendLine), typeof(ChartObjectPriceChannel), typeof(ChartObjectHorizontalLine), typeof(ChartObjectVerticalLine),
                    typeof(ChartObjectRectagle), typeof(ChartObjectLabel), typeof(ChartObjectCycleLines), typeof(ChartObjectFiboRetracement), typeof(ChartObjectFiboFan),
                    typeof(ChartObjectFiboArcs), typeof(ChartObjectFiboExpansion), typeof(ChartObjectFiboTimeZones) };
                var points = new[] { At(0.3f, 0.3f), At(0.6f, 0.6f), At(0.7f, 0.4f) };
                foreach (var tool in tools)
                {
                    var figure = Draw(tool, points.Take(ChartObjectManager.Create(tool, "x").CoPoints.Count).ToArray());
                    Assert.True(figure.CoPoints.IsCreate, tool.Name);
                    Assert.Equal(ChartManagerStatus.None, Manager.Status);
                    Assert.Contains(figure, Figures(box).Cast<ChartFigure>());
                }

                // The trend line: its body dragged moves both points by the same bars and price.
                var line = Figures(box).OfType<ChartObjectTrendLine>().Single();
                Manager.SelectedFigure = line;
                Paint();
                var before = Enumerable.Range(0, 2).Select(i => (line.CoPoints[i].BarIndex, line.CoPoints[i].Price)).ToList();
                var middle = new Point((points[0].X + points[1].X) / 2 + 6, (points[0].Y + points[1].Y) / 2 + 6);
                Mouse("Down", MouseButtons.Left, middle);
                Mouse("Move", MouseButtons.Left, new Point(middle.X + 40, middle.Y + 20));
                Mouse("Up", MouseButtons.Left, new Point(middle.X + 40, middle.Y + 20));
                var bars = line.CoPoints[0].BarIndex - before[0].BarIndex;
                var price = line.CoPoints[0].Price - before[0].Price;
                Assert.True(bars > 0 && price < 0, $"moved by {bars} bars, {price}");
                Assert.Equal(before[1].BarIndex + bars, line.CoPoints[1].BarIndex);
                Assert.Equal(before[1].Price + price, line.CoPoints[1].Price, 3);

                // The toolbar's clone: a copy of the selected line a few pixels off, then Delete removes the selected one.
                Manager.SelectedFigure = line;
                Tool("cmdObjectClone").PerformClick();
                var copy = Figures(box).OfType<ChartObjectTrendLine>().Single(l => l != line);
                Assert.Equal(line.CoPoints[1].BarIndex, copy.CoPoints[1].BarIndex);
                Assert.NotEqual(line.CoPoints[0].Price, copy.CoPoints[0].Price);
                Manager.SelectedFigure = copy;
                Key(Keys.Delete);
                Assert.Equal(new[] { line }, Figures(box).OfType<ChartObjectTrendLine>());
            });
        }

        [Fact]
        public void DrawingTool_RightClickCancelsItBeforeItIsPlaced()
        {
            OpenChart();
            t.Ui(() =>
            {
                var figure = Draw(typeof(ChartObjectTrendLine), At(0.3f, 0.3f));
                Assert.Equal(1, figure.CoPoints.CountCoPointCreated);
                Mouse("Down", MouseButtons.Right, At(0.5f, 0.5f));
                Assert.Equal(ChartManagerStatus.None, Manager.Status);
                Assert.Null(Manager.MouseType);
                Assert.Empty(Figures(Manager.ChartBoxes[0]).OfType<ChartObject>());
            });
        }

        private frmChartProperties PropertiesForm(string toolbarItem)
        {
            t.Ui(() => Tool(toolbarItem).PerformClick());
            t.Until(() => Terminal.Get<frmChartProperties>(typeof(frmChartProperties), "one")?.Visible == true, "the chart properties");
            return Terminal.Get<frmChartProperties>(typeof(frmChartProperties), "one");
        }

        private static bool HasValues(ChartFigureIndicator figure) => Enumerable.Range(0, figure.Indicator.Functions.Count)
            .Any(f => Enumerable.Range(0, figure.ChartBox.ChartManager.ChartBoxes[0].Map.Length).Any(i => !float.IsNaN(figure.GetVisibleValue(f, i))));

        [Fact]
        public void Indicators_EachIsAddedFromThePropertiesFormComputedAndDeletedWithItsPane()
        {
            OpenChart();
            var form = PropertiesForm("cmdIndicator");
            t.Ui(() =>
            {
                var tabs = Terminal.Get<TabControl>(form, "tabs");
                var tree = Terminal.Get<TreeView>(form, "treeIndicators");
                var figures = Terminal.Get<TreeView>(form, "treeFigures");
                var leaves = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).ToList();
                Assert.Equal(45, leaves.Count);
                var panes = Manager.ChartBoxes.Length;
                var failed = new List<string>();
                foreach (var leaf in leaves)
                {
                    tabs.SelectedIndex = 2;
                    tree.SelectedNode = leaf;
                    Terminal.Get<Button>(form, "cmdAddIndicator").PerformClick();
                    var figure = (ChartFigureIndicator)figures.SelectedNode.Tag;
                    Assert.Equal(leaf.Text, figure.Name);
                    Assert.Equal(figure.Indicator.IsSeparateWindow ? panes + 1 : panes, Manager.ChartBoxes.Length);
                    Paint();
                    if (!HasValues(figure)) failed.Add(figure.Name);
                    Terminal.Get<Button>(form, "cmdDelete").PerformClick();
                    Assert.DoesNotContain(Manager.ChartBoxes, b => Figures(b).Contains(figure));
                    Assert.Equal(panes, Manager.ChartBoxes.Length);
                }
                Assert.Empty(failed);
            });
        }

        /// <summary>Adds an indicator as the properties form does on a double-click of its name, and returns its figure.</summary>
        private ChartFigureIndicator AddIndicator(frmChartProperties form, string name)
        {
            Terminal.Get<TabControl>(form, "tabs").SelectedIndex = 2;
            var tree = Terminal.Get<TreeView>(form, "treeIndicators");
            var leaf = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text == name);
            tree.SelectedNode = leaf;
            Terminal.Get<Button>(form, "cmdAddIndicator").PerformClick();
            return (ChartFigureIndicator)Terminal.Get<TreeView>(form, "treeFigures").SelectedNode.Tag;
        }

        [Fact]
        public void IndicatorEditedInTheGrid_AndTheChartTemplate_BringBackPanesFiguresStyleAndZoom()
        {
            OpenChart();
            var form = PropertiesForm("cmdIndicator");
            var file = Path.Combine(Terminal.Home, "template.xml");
            t.Ui(() =>
            {
                // The period of a moving average, edited in the grid of the selected figure.
                var ma = AddIndicator(form, "Moving Average");
                var grid = Terminal.Get<PropertyGrid>(form, "gridFigure");
                Assert.Same(ma, grid.SelectedObject);
                var period = TypeDescriptor.GetProperties(grid.SelectedObject).Cast<PropertyDescriptor>().Single(d => d.Name.IndexOf("period", StringComparison.OrdinalIgnoreCase) >= 0);
                period.SetValue(ma, 5);
                Paint();
                var last = Manager.ChartBoxes[0].Map.Length - 1;
                var closes = Enumerable.Range(Manager.Bars.Count - 5, 5).Select(i => (double)Manager.Bars[i].Close).Average();
                Assert.Equal(closes, ma.GetVisibleValue(0, last), 2);

                AddIndicator(form, "RSI");
                var line = Draw(typeof(ChartObjectTrendLine), At(0.3f, 0.3f), At(0.6f, 0.5f));
                var points = Enumerable.Range(0, 2).Select(i => (line.CoPoints[i].BarIndex, line.CoPoints[i].Price)).ToList();
                ((ChartObjectTrendLine)line).Width = 3;
                ((ChartObjectTrendLine)line).DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                Tool("cmdZoomIn").PerformClick();
                Key(Keys.L);
                var zoom = Manager.Zoom;
                var panes = Manager.ChartBoxes.Length;
                Manager.SaveTemplate(file);

                Key(Keys.C);
                Tool("cmdZoomOut").PerformClick();
                Manager.SelectedFigure = line;
                Key(Keys.Delete);
                Manager.RemoveFigure(ma);
                Manager.LoadTemplate(file);
                Assert.Equal(panes, Manager.ChartBoxes.Length);
                Assert.Equal(zoom, Manager.Zoom);
                Assert.Equal(ChartFigureBarType.Line, Manager.BarType);
                var loaded = Manager.ChartBoxes.SelectMany(Figures).OfType<ChartFigureIndicator>().ToList();
                Assert.Contains("RSI", loaded.Select(f => f.Name));
                Assert.Equal("5", loaded.Single(f => f.Name == "Moving Average").Parameters.Single(p => p.Name == period.Name).ValueString);
                var copy = Figures(Manager.ChartBoxes[0]).OfType<ChartObjectTrendLine>().Single();
                Paint();
                Assert.Equal(points, Enumerable.Range(0, 2).Select(i => (copy.CoPoints[i].BarIndex, copy.CoPoints[i].Price)));
                Assert.Equal((3, System.Drawing.Drawing2D.DashStyle.Dash), (copy.Width, copy.DashStyle));
            });
            // The market profile's period, edited the same way, asks nothing.
            t.Post(() => Manager.clusterAnalysisFigure.BarsCount = 30);
            t.Until(() => t.Ui(() => Manager.clusterAnalysisFigure.BarsCount) == 30, "the period 30");
            Assert.Empty(t.MessageBoxes());
        }

        [Fact]
        public void SaveAsPng_WritesTheChartPicture()
        {
            OpenChart();
            var file = Path.Combine(Terminal.Home, "chart.png");
            t.Ui(() => Manager.SaveBitmap(file, System.Drawing.Imaging.ImageFormat.Png));
            using (var image = Image.FromFile(file))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png.Guid, image.RawFormat.Guid);
                Assert.Equal(t.Ui(() => Manager.Size), image.Size);
            }
        }

        [Theory]
        [InlineData(SmartX.Common.ExportArg.Excel)]
        [InlineData(SmartX.Common.ExportArg.OpenOffice)]
        public void ExportToSpreadsheet_WritesTheLastBarsWithAHeaderToTheBook(int application)
        {
            var saved = Properties.Settings.Default.ExportApplication;
            Properties.Settings.Default.ExportApplication = application;
            try
            {
                OpenChart();
                t.Post(() => Tool("cmdChartToExcel").PerformClick());
                t.Until(() => Application.OpenForms.OfType<frmExportExcelChart>().Any(f => f.Visible), "the export dialog");
                var (file, sheetName) = t.Ui(() =>
                {
                    var dialog = Application.OpenForms.OfType<frmExportExcelChart>().Single();
                    dialog.BarsCount = 10;
                    return (dialog.FilePath, dialog.SheetName);
                });
                t.Post(() => Application.OpenForms.OfType<frmExportExcelChart>().Single().AcceptButton.PerformClick());
                t.Until(() => File.Exists(file), "the exported book");
                var sheet = Office.BookData.Load(file).Sheets.Single(x => x.Name == sheetName);
                Assert.Equal(new object[] { "Date", "Time", "Open", "High", "Low", "Close", "Volume" }, sheet.Rows[1].Values.Take(7));
                Assert.Equal(11, sheet.Rows.Count);
                // The last row is the chart's bar of that time (a new bar may have begun since the export).
                var exportedTime = Convert.ToString(sheet.GetCell(11, 2));
                var lastBar = t.Ui(() => Enumerable.Range(Manager.Bars.Count - 2, 2).Select(i => Manager.Bars[i])
                    .Single(b => Manager.GetBarDisplayTime(b.TimeClose).ToLongTimeString() == exportedTime));
                // Its prices read as the chart shows them, with the security's two decimals.
                Assert.Equal(Math.Round(lastBar.Open, 2), Convert.ToDouble(sheet.GetCell(11, 3)));
            }
            finally
            {
                Properties.Settings.Default.ExportApplication = saved;
            }
        }

        [Fact]
        public void BidAskLine_ShownSubscribesToQuotesAndFollowsThem_LastPriceIsTheLastClose()
        {
            OpenChart();
            var figure = t.Ui(() => Figures(Manager.ChartBoxes[0]).OfType<ChartFigureBidAsk>().Single());
            Assert.True(float.IsNaN(Terminal.Get<float>(figure, "bid")));
            t.Ui(() => figure.Visible = true);
            t.Until(() =>
            {
                var quote = Program.DataManager.GetLastQuote("SBER");
                return Terminal.Get<float>(figure, "bid") == (float)quote.bid && Terminal.Get<float>(figure, "ask") == (float)quote.ask;
            }, "the bid and ask of the last quote on the chart");
            t.Ui(() => figure.Visible = false);
        }

        private List<ChartFigureOrder> OrderLines() => t.Ui(() => Figures(Manager.ChartBoxes[0]).OfType<ChartFigureOrder>().ToList());

        private static PelteTra.MyOrder OrderOf(ChartFigureOrder line) => Terminal.Get<PelteTra.MyOrder>(line, "order");

        [Fact]
        public void OrderLine_IsDraggedToMoveTheOrder_AndDeleteCancelsIt()
        {
            var confirm = Properties.Settings.Default.ConfimOrders;
            var filter = Properties.Settings.Default.ChartOrderPortfolios;
            Properties.Settings.Default.ConfimOrders = false;
            try
            {
                OpenChart();
                var price = t.Ui(() => Math.Round(Manager.Bars.Last.Close - 0.5, 2));
                Properties.Settings.Default.ChartOrderPortfolios = "*";
                Program.DataManager.ExecuteOrder("DEMO-10001", "EQ", "SBER", PelteTra.MyOrder.OrderAction.OA_Buy, 2, price, PelteTra.MyOrder.OrderType.OT_Limit, PelteTra.MyOrder.OrderValidity.GTC, false, 0);
                t.Until(() => OrderLines().Count == 1, "the order line");
                var line = OrderLines().Single();
                Assert.Equal(price, OrderOf(line).price, 2);

                double moved = 0;
                t.Ui(() =>
                {
                    var box = Manager.ChartBoxes[0];
                    Manager.SelectedFigure = line;
                    Paint();
                    // An order below the prices shown is brought into view, as a user zooms the price axis out.
                    for (int i = 0; i < 20 && box.GetY((float)price) > box.Height - 20; i++, Paint())
                        Tool("cmdVZoomOut").PerformClick();
                    var at = new Point(box.Left + box.Width / 2, box.Top + box.GetY((float)price));
                    Mouse("Down", MouseButtons.Left, at);
                    Mouse("Move", MouseButtons.Left, new Point(at.X, at.Y - 15));
                    moved = Math.Round(Manager.priceMoveFigure, 2);
                    Mouse("Up", MouseButtons.Left, new Point(at.X, at.Y - 15));
                });
                Assert.True(moved > price, "moved to " + moved);
                t.Until(() => OrderLines().Count == 1 && Math.Abs(OrderOf(OrderLines()[0]).price - moved) < 0.001, "the order at " + moved);

                // The moved order is still one of 2 lots when Delete asks to cancel it.
                Properties.Settings.Default.ConfimOrders = true;
                t.Post(() =>
                {
                    Manager.SelectedFigure = Figures(Manager.ChartBoxes[0]).OfType<ChartFigureOrder>().Single();
                    Key(Keys.Delete);
                });
                // The order reports of the main window may come first.
                string question;
                while (!(question = t.CloseMessageBox(DialogResult.OK)).StartsWith("Отменить")) { }
                Assert.Contains("на ПОКУПКУ  2 лота инструмент SBER", question);
                t.Until(() => OrderLines().Count == 0, "the order line to go with the cancelled order");
            }
            finally
            {
                Properties.Settings.Default.ConfimOrders = confirm;
                Properties.Settings.Default.ChartOrderPortfolios = filter;
                foreach (var o in OrderLines().Select(OrderOf))
                    Program.DataManager.CancelOrder(o.portfolio, o.id, o.exchange, o.security, o.type);
                // The order reports of the main window.
                for (var end = DateTime.Now.AddSeconds(1.5); DateTime.Now < end; System.Threading.Thread.Sleep(50))
                    while (t.MessageBoxes().Count > 0) t.CloseMessageBox();
            }
        }

        [Fact]
        public void DoubleClickOnTheChart_OpensTheTradingPanelAtThatPrice()
        {
            OpenChart();
            double price = 0;
            t.Ui(() =>
            {
                Manager.SelectedFigure = null;
                var box = Manager.ChartBoxes[0];
                var at = At(0.5f, 0.4f);
                price = box.GetPrice(at.Y - box.Top);
                typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(Manager, new object[] { new MouseEventArgs(MouseButtons.Left, 2, at.X, at.Y, 0) });
            });
            t.Until(() => t.Main.TradingPanel is Form f && f.Visible, "the trading panel");
            t.Until(() => t.Main.TradingPanel.ActiveSymbol == "SBER" && Math.Abs(t.Main.TradingPanel.Price - price) < 0.011, "the panel at " + price);
            t.Ui(() => ((Form)t.Main.TradingPanel).Hide());
        }

        [Fact]
        public void VolumeBars_AreBuiltFromTheTicks_EachUpToTheChosenVolume()
        {
            OpenChart();
            t.Post(() => chart.SetTimeFrameVolume());
            t.Until(() => Application.OpenForms.OfType<frmIntValue>().Any(f => f.Visible), "the volume dialog");
            t.Ui(() => Application.OpenForms.OfType<frmIntValue>().Single().Value = 20);
            t.Post(() => Terminal.Get<NButton>(Application.OpenForms.OfType<frmIntValue>().Single(), "btnOK").PerformClick());
            t.Until(() => chart.Interval == (PelteTra.Bar.BarsInterval)(-20) && Manager.Bars.Count >= 3, "three volume bars");
            t.Ui(() =>
            {
                Assert.Equal(ChartFigureBarType.Bar, Manager.BarType);
                for (var i = 0; i < Manager.Bars.Count - 1; i++)
                    Assert.Equal(20f, Manager.Bars[i].Volume);
                Assert.True(Manager.Bars[Manager.Bars.Count - 1].Volume <= 20f);
            });
        }

        private static NCommand TimeFrameCommand(ctlChart chart, string name) =>
            Terminal.Get<NCommand>(chart, "mnuTimeframe").Commands.Cast<NCommand>().Single(c => c.Properties.Text == name);

        [Fact]
        public void TimeFrames_EachIsListedOnce_AndOpensAChartOfBarsOfItsLength()
        {
            // The new chart dialog starts on one minute.
            t.Connect();
            t.Click("mnuChartCreate");
            t.Until(() => Application.OpenForms.OfType<frmSelectChart>().Any(f => f.Visible), "the new chart dialog");
            var before = t.Ui(() => Charts().ToList());
            var listed = t.Ui(() =>
            {
                var dialog = Application.OpenForms.OfType<frmSelectChart>().Single();
                dialog.cboSymbol.Text = "SBER";
                Assert.Equal("1 Min", dialog.cboPeriodicity.Items[dialog.cboPeriodicity.SelectedIndex].Text);
                return Enumerable.Range(0, dialog.cboPeriodicity.Items.Count).Select(i => dialog.cboPeriodicity.Items[i].Text).ToList();
            });
            t.Post(() => Application.OpenForms.OfType<frmSelectChart>().Single().cmdOK.PerformClick());
            t.Until(() => Charts().Except(before).Any(), "the chart window");
            chart = t.Ui(() => Charts().Except(before).Single());
            t.Until(() => Terminal.Get<int>(chart, "requestState") == 0 && Manager.Bars.Count > 2, "the history bars");
            Assert.Equal("Сбербанк 1 Min", t.Ui(() => chart.Text));

            // The dialog, the chart's menu and the main tool bar list the same names, each once.
            var names = t.Ui(() => Terminal.Get<NCommand>(chart, "mnuTimeframe").Commands.Cast<NCommand>()
                .Where(c => c.Properties.Tag is PelteTra.Bar.BarsInterval).Select(c => c.Properties.Text).ToList());
            Assert.Equal(listed, names);
            Assert.Equal(names.Count, names.Distinct().Count());
            Assert.DoesNotContain(names, string.IsNullOrEmpty);
            Assert.Equal(names, t.Ui(() => Terminal.Get<ToolStripDropDownItem>(t.Main, "cmdTimeFrame").DropDownItems.Cast<ToolStripItem>()
                .Where(i => i.Tag is PelteTra.Bar.BarsInterval).Select(i => i.Text).ToList()));

            // Each opens bars of its length: the shortest step between bars (a month is 28 days at
            // least, a quarter 90), or one trade a bar.
            var days = TimeSpan.FromDays(1);
            var lengths = new Dictionary<string, TimeSpan>
            {
                ["1 Min"] = TimeSpan.FromMinutes(1), ["2 Min"] = TimeSpan.FromMinutes(2), ["3 Min"] = TimeSpan.FromMinutes(3),
                ["4 Min"] = TimeSpan.FromMinutes(4), ["5 Min"] = TimeSpan.FromMinutes(5), ["6 Min"] = TimeSpan.FromMinutes(6),
                ["10 Min"] = TimeSpan.FromMinutes(10), ["15 Min"] = TimeSpan.FromMinutes(15), ["30 Min"] = TimeSpan.FromMinutes(30),
                ["1 Hour"] = TimeSpan.FromHours(1), ["2 Hour"] = TimeSpan.FromHours(2), ["4 Hour"] = TimeSpan.FromHours(4),
                ["1 Day"] = days, ["1 Week"] = TimeSpan.FromDays(7), ["1 Month"] = TimeSpan.FromDays(28),
                ["1 Quater"] = TimeSpan.FromDays(90), ["1 Year"] = TimeSpan.FromDays(365)
            };
            foreach (var name in names)
            {
                t.Ui(() => typeof(NCommand).GetMethod("PerformClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(TimeFrameCommand(chart, name), null));
                t.Until(() => Terminal.Get<int>(chart, "requestState") == 0 && Manager.Bars.Count > 2, name + " bars");
                t.Ui(() =>
                {
                    Assert.Equal("Сбербанк " + name, chart.Text);
                    var bars = Enumerable.Range(0, Manager.Bars.Count - 1).Select(i => Manager.Bars[i]).ToList();
                    if (lengths.TryGetValue(name, out var length))
                        Assert.Equal(length, bars.Zip(bars.Skip(1), (a, b) => b.TimeClose - a.TimeClose).Min());
                    else
                        Assert.All(bars, b => Assert.True(b.High == b.Low && b.Open == b.Close, name + ": one trade a bar"));
                    if (name == "All ticks")
                        Assert.Equal(ChartFigureBarType.Line, Manager.BarType);
                });
            }
            Assert.Equal(lengths.Count + 2, names.Count);
        }

        [Fact]
        public void SessionsOverlay_OnOneHourBars_DrawsTheSeparatorsOfThePastDays()
        {
            OpenChart(interval: "1 Hour");
            t.Ui(() =>
            {
                Paint();
                var box = Manager.ChartBoxes[0];
                var sessions = Figures(box).OfType<ChartFigureSessions>().Single();
                using (var bitmap = new Bitmap(box.Width, box.Height))
                {
                    using (var g = Graphics.FromImage(bitmap))
                        sessions.OnPaint(g);
                    var drawn = Enumerable.Range(0, bitmap.Width).Count(x => bitmap.GetPixel(x, bitmap.Height / 2).A != 0 || bitmap.GetPixel(x, bitmap.Height / 2 + 3).A != 0);
                    Assert.True(drawn > 0, "no separator drawn");
                }
            });
        }

        [Fact]
        public void CtrlC_ClonesTheSelectedTrendLine_AndLeavesTheBarType()
        {
            OpenChart();
            var line = t.Ui(() =>
            {
                Key(Keys.B);
                var figure = Draw(typeof(ChartObjectTrendLine), At(0.3f, 0.3f), At(0.6f, 0.6f));
                Manager.SelectedFigure = figure;
                Manager.Focus();
                return figure;
            });
            // A real Ctrl+C from the keyboard, through the X server, to the focused chart.
            var handle = t.Ui(() => Manager.Handle);
            Terminal.Xdotool($"windowfocus --sync {handle} key ctrl+c");
            t.Until(() => Figures(Manager.ChartBoxes[0]).OfType<ChartObjectTrendLine>().Count() == 2, "the clone");
            t.Ui(() =>
            {
                var copy = Figures(Manager.ChartBoxes[0]).OfType<ChartObjectTrendLine>().Single(l => l != line);
                Assert.Equal(line.CoPoints[1].BarIndex, copy.CoPoints[1].BarIndex);
                Assert.NotEqual(line.CoPoints[0].Price, copy.CoPoints[0].Price);
                Assert.Equal(ChartFigureBarType.Bar, Manager.BarType);
            });
        }

        private List<object> ServerAlerts()
        {
            lock (Terminal.Get<object>(t.Server, "sync"))
            {
                var users = Terminal.Get<System.Collections.IDictionary>(t.Server, "users");
                return Terminal.Get<System.Collections.IList>(users[Terminal.User], "Alerts").Cast<object>().ToList();
            }
        }

        [Fact]
        public void AlertFromTheContextMenu_TakesTheClickedPrice_AndReachesTheServer()
        {
            OpenChart();
            var before = ServerAlerts().Count;
            double price = 0;
            var at = t.Ui(() => At(0.5f, 0.2f));
            t.Post(() => Mouse("Up", MouseButtons.Right, at));
            t.Ui(() =>
            {
                price = Manager.ChartBoxes[0].GetPrice(at.Y - Manager.ChartBoxes[0].Top);
                var command = Terminal.Get<NCommand>(chart, "mnuAddAlert");
                typeof(NCommand).GetMethod("PerformClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(command, null);
            });
            t.Until(() => Application.OpenForms.OfType<frmNewAlert>().Any(f => f.Visible), "the alert window");
            t.Ui(() =>
            {
                var form = Application.OpenForms.OfType<frmNewAlert>().Single();
                // The clicked price lies between steps: the alert takes it rounded to the step, as shown.
                Assert.Equal((decimal)Math.Round(price, 2, MidpointRounding.AwayFromZero), Terminal.Get<NumericUpDown>(form, "numValue").Value);
                Assert.Equal(price > Program.DataManager.GetLastQuote("SBER").last ? 1 : 0, form.cbxCondition.SelectedIndex);
                Terminal.Get<CheckBox>(form, "chkMessage").Checked = false;
                Terminal.Get<Button>(form, "btnOk").PerformClick();
            });
            t.Until(() => ServerAlerts().Count == before + 1, "the alert on the server");
            var alert = ServerAlerts().Last();
            Assert.Equal("SBER", Terminal.Get<string>(alert, "Sec"));
            Assert.Equal(Math.Round(price, 2, MidpointRounding.AwayFromZero), Terminal.Get<double>(alert, "Value"));
            Program.DataManager.RemoveAlert("DEMO-10001", Terminal.Get<long>(alert, "No"));
            t.Until(() => ServerAlerts().Count == before, "the alert removed");
        }
    }
}
