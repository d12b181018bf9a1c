/*
 * Draws a Fibonacci fan: one ray per level starting at the first anchor point. Each ray passes
 * through a point at the second anchor's x, at a height set by that level's percent between the
 * two anchors. Rays are painted and also added to the object's GraphicsPath, and any level
 * description is centered on the second anchor's x. The line color is shared with the chart
 * manager's style, which SetColorLine reads back while the object is being placed with the mouse.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using SmartX.Common;
using SmartAssembly.Attributes;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Objects.Fibonacci
{
    [DoNotObfuscate, Description("Веер Фибоначчи")]
    class ChartObjectFiboFan : ChartObjectFibo
    {
        #region Уровни Фибоначчи

        /// <summary>
        /// These are the default level percents, and each one becomes one ray, so a new fan has
        /// four rays.
        /// </summary>
        private static readonly float[] PercentInit = new float[] { 23.6F, 38.2F, 50F, 61.8F };

        #endregion Уровни Фибоначчи

        #region Поля '/Fields

        private Pen fiboPen;
        private Pen fiboPenSel;
        private Color fiboColor;
        private readonly StringFormat sformat;

        #endregion Поля '/Fields

        #region Создание объекта '/Instance

        public ChartObjectFiboFan(string name)
            : base(name)
        {
            sformat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            this.Cursor_type = "COFiboFan";
            TypeName = "Веер Фибоначчи";
            fiboColor = Color.Chocolate;
            fiboPen = new Pen(fiboColor, 1.0F); ;
            fiboPenSel = new Pen(fiboColor, 2.0F);

            Levels = new FibonacciLevel[PercentInit.Length];
            for (int i = 0; i < PercentInit.Length; i++)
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
            // Updates both pens and the anchors, and writes the color into the chart style so
            // SetColorLine uses it for the next fan placed with the mouse.
            set
            {
                fiboColor = value;
                fiboPen.Color = value;
                fiboPenSel.Color = value;
                SetAnchorColor(value);
                if (this.ChartBox != null && ChartBox.ChartManager != null) this.ChartBox.ChartManager.Style.FiboFanColor = value;
            }
        }

        #endregion Свойства '/Properties

        #region Методы '/Methods

        protected override void OnPaintObject(Graphics g)
        {
            CoPoint cp2 = GetCoPoint(1);
            // Nothing is drawn until the second anchor point exists.
            if (cp2 == null) return;
            int xa = CoPoints[0].X;
            int ya = CoPoints[0].Y;
            int xb = cp2.X;
            int yb = cp2.Y;
            GraphicsPath gp = GraphicsPath;//Region скрипта
            for (int i = 0; i < Levels.Length; i++)
            {
                // Example with A=(0,100), B=(50,0) and level 50: lymin=-50, lymin2=50,
                // lx=50+50*10=550 and ly=50+(50-100)*10=-450, so the ray runs from A through
                // (50,50) and ten more spans past it. Level 0 passes through B, and level 100
                // stays level with A.
                int k = 10;
                int lx = xb + (xb - xa) * k;
                float lymin = (yb - ya) * (Levels[i].Value) / 100;
                int lymin2 = yb - (int)lymin;
                int ly = lymin2 + (lymin2 - ya) * k;
                SetColorLine();
                // The thicker pen marks the object that the mouse has currently picked.
                Pen pen = ChartBox.ChartManager.SelectedFigureMouse == this ? fiboPenSel : fiboPen;
                g.DrawLine(pen, xa, ya, lx, ly);

                // Each ray goes into the path as a separate figure.
                gp.StartFigure();
                gp.AddLine(xa, ya, lx, ly);//Region
                gp.CloseFigure();

                //описал тут вывод текста для каждого уровня по аналогии цвета
                if (Levels[i].Description != string.Empty)
                {
                    //Метод-измерение высоты и ширины строки текста
                    Size s = GetStringSize(g, Levels[i].Description + "W"); //W - для запаса длины текста
                    int w = s.Width;
                    int h = s.Height;

                    //Вывод текста - центрирование по горизонтали и вертикали
                    int xt = xb - w / 2;
                    // The label box is centered on the second anchor's x and the level's height
                    // lymin2, and sformat centers the text inside it.
                    int yt = lymin2 - h / 2;

                    RectangleF rt = new RectangleF(xt, yt, w, h);
                    g.DrawString(Levels[i].Description, this.Font, this.ForeBrush, rt, sformat);
                }
            }
        }

        /// <summary> Установка цвета объекта </summary>
        private void SetColorLine()
        {
            // Acts only while this fan is being placed by mouse. An empty or fully transparent
            // style color falls back to Chocolate, and both pens are rebuilt from the style color.
            if (ChartBox.ChartManager.Status == ChartManagerStatus.AddObjectFromMouse && ChartBox.ChartManager.MouseType == this)
            {
                if (ChartBox.ChartManager.Style.FiboFanColor.IsEmpty || ChartBox.ChartManager.Style.FiboFanColor == Color.FromArgb(0, 0, 0, 0))
                {
                    ChartBox.ChartManager.Style.FiboFanColor = Color.Chocolate;
                }

                fiboPen = new Pen(ChartBox.ChartManager.Style.FiboFanColor, 1.0F); //обновление цветов за счёт храниния стиля
                fiboPenSel = new Pen(ChartBox.ChartManager.Style.FiboFanColor, 2.0F); //обновление цветов за счёт храниния стиля
            }
        }

        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            // The color is stored under FiboArcColor. OnLoadTemplate reads the same key, defaults
            // to Chocolate, and sets the color through LineColor so the pens, anchors and style
            // follow.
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
