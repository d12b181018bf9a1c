/*
 * Draws a Fibonacci retracement: one horizontal line per level, at a height set by the level's
 * percent between the second and first anchors. Each line runs from the leftmost anchor to well
 * past the rightmost one. Lines are painted and also added to the object's GraphicsPath, and level
 * descriptions are drawn near the second anchor's x, capped at the control's width. The line color
 * is kept in step with the chart manager's style through LineColor and SetColorLine, and templates
 * save it as one attribute.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using SmartX.Common;
using SmartAssembly.Attributes;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects.Fibonacci
{
    [DoNotObfuscate, Description("Коррекция Фибоначчи")]
    class ChartObjectFiboRetracement : ChartObjectFibo
    {
        #region Уровни Фибоначчи

        /// <summary>
        /// Level 0 falls on the second anchor and level 100 on the first, while 161.8 extends past
        /// the first anchor.
        /// </summary>
        private static readonly float[] PercentInit = new float[] { 0.0F, 23.6F, 38.2F, 50F, 61.8F, 78.6F, 100.0F, 161.8F };

        #endregion Уровни Фибоначчи

        #region Поля '/Fields

        private Pen fiboPen;
        private Pen fiboPenSel;
        private Color fiboColor;
        private readonly StringFormat sformat;

        #endregion Поля '/Fields

        #region Создание объекта '/Instance

        public ChartObjectFiboRetracement(string name)
            : base(name)
        {
            // Far alignment places label text at the right and bottom of its box.
            sformat = new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far };
            this.Cursor_type = "COFibo";
            TypeName = "Коррекция Фибоначчи";

            Levels = new FibonacciLevel[PercentInit.Length];
            fiboColor = Color.Chocolate;
            fiboPen = new Pen(fiboColor, 1.0F); 
            fiboPenSel = new Pen(fiboColor, 2.0F);

            for (int i = 0; i < Levels.Length; i++)
            {
                Levels[i] = new FibonacciLevel() { Value = PercentInit[i] };
            }
        }

        #endregion Создание объекта '/Instance

        #region Свойства '/Properties

        [Category("Style"), DisplayName("Цвет линий"), Description("Цвет линий")]
        public Color LineColor
        {
            get { return fiboPen.Color; }
            set
            {
                fiboColor = value;
                fiboPen.Color = value;
                fiboPenSel.Color = value;
                SetAnchorColor(value);
                // Also stores the color in the chart style so the next retracement placed with the
                // mouse starts with it.
                if (this.ChartBox!=null && ChartBox.ChartManager != null) this.ChartBox.ChartManager.Style.FiboCorrColor = value;
            }
        }

        #endregion Свойства '/Properties

        #region Методы '/Methods

        #region Отрисовка '/Draw

        protected override void OnPaintObject(Graphics g)
        {
            CoPoint cp2 = GetCoPoint(1);
            // Nothing is drawn until the second anchor exists.
            if (cp2 == null) return;
            int xa = CoPoints[0].X;
            int ya = CoPoints[0].Y;
            int xb = cp2.X;
            int yb = cp2.Y;
            int xbig = Math.Max(xa, xb);
            int spanX = Math.Abs(xb - xa);
            int xsmall = Math.Min(xa, xb);
            // Lines end three anchor spans past the rightmost anchor, and at least 35 pixels past
            // it. For example, xa=100 and xb=200 give lenx=max(500,235)=500, while xa=xb=100 gives
            // 135.
            int lenx = Math.Max(xbig + spanX * 3, xbig + 35);
            // Labels use the second anchor's x, capped at the control's width so they stay on
            // screen when that anchor lies further right.
            int labelX = Math.Min(ChartBox.Width, xb);
            GraphicsPath gp = GraphicsPath;//Region скрипта
            // The color and the pen are picked once per paint and used for every level.
            SetColorLine();
            Pen pen = ChartBox.ChartManager.SelectedFigureMouse == this ? fiboPenSel : fiboPen;
            for (int i = 0; i < Levels.Length; i++)
            {
                // Example with ya=300, yb=100 and level 61.8: lymin=(100-300)*61.8/100=-123.6,
                // which casts to -123, so lymin2=223.
                float lymin = (yb - ya) * (Levels[i].Value) / 100;
                int lymin2 = yb - (int)lymin;
                //Рисуем линию
                g.DrawLine(pen, xsmall, lymin2, lenx, lymin2);
                //Region
                gp.StartFigure();
                gp.AddLine(xsmall, lymin2, lenx, lymin2);//Region
                gp.CloseFigure();

                //описал тут вывод текста для каждого уровня по аналогии цвета
                if (xsmall < ChartBox.Width && lenx > 0 && Levels[i].Description != string.Empty)
                {
                    //Метод-измерение высоты и ширины строки текста
                    SizeF s = g.MeasureString(Levels[i].Description + "W", this.Font, new PointF(labelX, lymin2), sformat); //W - для запаса длины текста
                    // This is reached only when the line overlaps the control horizontally and the
                    // level has a description. Convert.ToInt32 rounds the measured size to whole
                    // pixels.
                    int w = Convert.ToInt32(s.Width);
                    int h = Convert.ToInt32(s.Height);

                    //Вывод текста - центрирование по горизонтали и вертикали
                    int xt = labelX - w / 2;
                    // The box is centered on labelX and the level line. With Far alignment, the
                    // text sits at the lower right and the extra measured width stays on the left.
                    int yt = lymin2 - h / 2;

                    RectangleF rt = new RectangleF(xt,yt,w,h);
                    g.DrawString(Levels[i].Description, this.Font, this.ForeBrush, rt, sformat);
                }
            }
        }

        #endregion Отрисовка '/Draw

        #region Вспомогательные методы '/Utilities

        /// <summary> Установка цвета объекта </summary>
        private void SetColorLine()
        {
            // Acts only while this object is being placed by mouse. An empty or fully transparent
            // style color is replaced by Chocolate, and then both pens are rebuilt from the style.
            if (ChartBox.ChartManager.Status == ChartManagerStatus.AddObjectFromMouse && ChartBox.ChartManager.MouseType == this)
            {
            if (ChartBox.ChartManager.Style.FiboCorrColor.IsEmpty || ChartBox.ChartManager.Style.FiboCorrColor == Color.FromArgb(0, 0, 0, 0))
            {
                ChartBox.ChartManager.Style.FiboCorrColor = Color.Chocolate;
            }

            fiboPen = new Pen(ChartBox.ChartManager.Style.FiboCorrColor, 1.0F); //обновление цветов за счёт храниния стиля
            fiboPenSel = new Pen(ChartBox.ChartManager.Style.FiboCorrColor, 2.0F); //обновление цветов за счёт храниния стиля
            }
        }

        #endregion Вспомогательные методы '/Utilities
        
        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            // The color is saved under FiboArcColor. OnLoadTemplate reads that key back through
            // LineColor, defaulting to Chocolate, so the pens, anchors and style are updated too.
            nodeManager.SetAttribute("FiboArcColor", LineColor);
        }

        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            base.OnLoadTemplate(nodeManager);
            LineColor = nodeManager.GetAttributeColor("FiboArcColor", Color.Chocolate);
        }

        #endregion Методы '/Methods

    }
}
