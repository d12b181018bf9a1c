/*
 * Draws dashed vertical separators wherever the trading day changes between consecutive visible
 * bars, on timeframes shorter than a day. The line colour is the BackColor property; setting it
 * also updates the pen, and it is saved to and loaded from chart templates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SmartAssembly.Attributes;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    [DoNotObfuscate]
    [Description("Разделители сессий")]
    internal class ChartFigureSessions : ChartFigure
    {
        public static string FigureName = L.T("Разделители сессий");
        private readonly Pen pen;
        private Color backcolor;

        public ChartFigureSessions()
            : this(FigureName)
        { }

        public ChartFigureSessions(string name)
            : base(name)
        {
            backcolor = Color.DarkGray;
            pen = new Pen(backcolor, 2) { DashStyle = DashStyle.Dash };
            EnableScale = false;
        }

        [DisplayName("Цвет линии")]
        [Description("Цвет линии")]
        public Color BackColor
        {
            get { return backcolor; }
            set
            {
                backcolor = value;
                pen.Color = value;
            }
        }

        protected internal override void OnPaint(Graphics g)
        {
            var bl = ChartBox.ChartManager.Bars;
            // 86400 seconds is one day, so daily and longer bars need no separators; an empty bar
            // list has nothing to compare.
            if (bl.TimeFrame.Second >= 86400)
                return;
            if (bl.Count < 1)
                return;
            var start = ChartBox.ChartManager.Position;
            var end = ChartBox.ChartManager.Position + Map.Length - 1;
            if (start == 0) ++start;
            // Each bar is compared with the one before it, so the index starts at 1 or later.
            for (var i = Math.Max(1, start); i < Math.Min(bl.Count, end); i++)
            {
                // For example, a bar closing at 00:00 on a Tuesday becomes Monday 23:59:59.9999999
                // and stays with Monday.
                var d1 = (bl[i]).TimeClose.AddTicks(-1);
                var d0 = (bl[i - 1]).TimeClose.AddTicks(-1);
                // A bar that closes exactly at midnight is counted with the day it ends; only a bar
                // whose close falls later into the new day marks the change.
                if (d1.Date == d0.Date)
                    continue;
                // The line sits at the left edge of bar i, half a bar spacing before its centre;
                // lines on or beyond the chart edges are dropped.
                var x = ChartBox.GetX(i) - ChartBox.Deltax / 2f;
                if (x <= 0 || x >= ChartBox.Width)
                    continue;
                g.DrawLine(pen, x, 0, x, ChartBox.Height);
            }
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("BackColor", backcolor);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // Templates without the attribute get dark grey.
            BackColor = nodeManager.GetAttributeColor("BackColor", Color.DarkGray);
        }
    }
}
