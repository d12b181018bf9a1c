/*
 * Crosshair chart figure that only carries drawing style: a background brush, a label brush, a
 * line pen and a centered, no-wrap text format. Each color property stores the value in its
 * backing field and pushes it into the matching brush or pen, so drawing code can use the GDI
 * objects while templates use the fields. Saving a template writes the three colors as attributes.
 * Loading reads them back through the properties, so the brushes and pen stay in step.
 */
using System.ComponentModel;
using System.Drawing;
using SmartAssembly.Attributes;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects
{
    /// <summary>
    ///     Объект "Crosshair"
    /// </summary>
    [DoNotObfuscate]
    [Description("Crosshair")]
    internal class ChartObjectCrosshair : ChartFigure
    {
        /// <summary>
        ///     Кисть заднего фона
        /// </summary>
        internal readonly SolidBrush BackBrush;
        /// <summary>
        ///     Кисть шрифта
        /// </summary>
        internal readonly SolidBrush ForeBrush;
        /// <summary>
        ///     Перо линии
        /// </summary>
        internal readonly Pen LinePen;
        /// <summary>
        ///     Формат строки
        /// </summary>
        internal readonly StringFormat Sformat;

        /// <summary>
        /// These are backing copies of the brush and pen colors that template save writes out, so
        /// they should change only through the properties, together with the GDI objects.
        /// </summary>
        Color backColor;
        Color foreColor;
        Color lineColor;

        public ChartObjectCrosshair(string name) : base(name)
        {
            // The line color starts from the theme foreground, while the background starts red and
            // the labels black; lineColor is read back from the pen so both agree.
            LinePen = new Pen(ColorThemeManager.ForeColor);
            BackBrush = new SolidBrush(Color.Red);
            ForeBrush = new SolidBrush(Color.Black);
            backColor = Color.Red;
            foreColor = Color.Black;
            lineColor = LinePen.Color;
            Sformat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap
            };
        }

        /// <summary>
        ///     Цвет заднего фона
        /// </summary>
        [Category("Scale Info")]
        [DisplayName("Цвет фона")]
        [Description("Цвет фона")]
        public Color BackColor
        {
            get => backColor;
            set
            {
                backColor = value;
                BackBrush.Color = value;
            }
        }

        /// <summary>
        ///     Цвет линий
        /// </summary>
        [Category("Scale Info")]
        [DisplayName("Цвет линий")]
        [Description("Цвет линий")]
        public Color LineColor
        {
            get => lineColor;
            set
            {
                lineColor = value;
                LinePen.Color = value;
            }
        }

        /// <summary>
        ///     Цвет шрифта
        /// </summary>
        [Category("Scale Info")]
        [DisplayName("Цвет подписей")]
        [Description("Цвет подписей")]
        public Color ForeColor
        {
            get => foreColor;
            set
            {
                foreColor = value;
                ForeBrush.Color = value;
            }
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            nodeManager.SetAttribute("BackColor", backColor);
            nodeManager.SetAttribute("ForeColor", foreColor);
            nodeManager.SetAttribute("LineColor", lineColor);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            // Assigning through the properties rather than the fields also updates the brushes and
            // pen. Missing attributes fall back to a black background, black lines and white
            // labels, which differ from the constructor's starting colors.
            BackColor = nodeManager.GetAttributeColor("BackColor", Color.Black);
            LineColor = nodeManager.GetAttributeColor("LineColor", Color.Black);
            ForeColor = nodeManager.GetAttributeColor("ForeColor", Color.White);
        }

        /// <summary>
        /// Hit testing never matches, so a click point never selects this figure.
        /// </summary>
        internal override bool CheckFigure(Point p) => false;
    }
}
