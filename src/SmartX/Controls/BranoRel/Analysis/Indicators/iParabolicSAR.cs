/*
 * Describes the Parabolic SAR indicator over the price chart and supplies its custom painter. The
 * painter takes colour and width from the figure's parameters in PaintElementInit, then
 * PaintElement draws each non-NaN vector value at a bar as a small dot whose outline and marks
 * depend on the selection Status.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis.Indicators
{
    internal class iParabolicSAR : Indicator
    {
        #region Methods

        internal override void Initialize()
        {
            this.Copyright = "Copyright © 2006, Brightline Analytics Co.";
            this.Link = "http://www.brightline-charts.example/";
            this.GroupName = "Absolute scaled";
            this.Name = "Parabolic SAR";
            this.ShortName = "SAR";
            this.SetImage("i.gif");
            this.IsSeparateWindow = false;
            this.RegFunction("ParabolicSAR");
            // No pen is set on the ParabolicSAR function; its look comes from the drawing type
            // named here.
            this.SetCustomDrawingIndicator(typeof(iParabolicSARCustomDrawing));
        }


        #endregion
    }

    internal class iParabolicSARCustomDrawing : DrawingIndicator
    {
        #region Methods

        /// <summary>
        /// Alpha 50 of 255 keeps the dot fill translucent; PaintElementInit keeps that alpha when
        /// it applies the parameter colour.
        /// </summary>
        readonly SolidBrush _brush = new SolidBrush(Color.FromArgb(50, Color.Blue));
        readonly Pen _pen = new Pen(Color.Blue);
        readonly Pen _selectpen = new Pen(Color.Blue, 2);
        /// <summary>
        /// Dot size in pixels; with 4, integer halving gives a box from x-2 to x+2 and py-2 to
        /// py+2.
        /// </summary>
        int _ph = 4;
        int _pw = 4;

        protected internal override void PaintElementInit(Graphics g)
        {
            base.PaintElementInit(g);

            Parameter colorParam = this.Figure.GetParameter("Color") as ParameterColor;
            Parameter widthParam = this.Figure.GetParameter("Width") as ParameterInteger;
            // Without a Color parameter the brush and pens keep their blue defaults and default
            // widths.
            if (colorParam != null)
            {
                Color c = (colorParam as ParameterColor).Value;
                this._brush.Color = Color.FromArgb(50, c);
                this._pen.Color = c;
                this._selectpen.Color = c;
                this._pen.Width = (widthParam as ParameterInteger).Value;
                this._selectpen.Width = (widthParam as ParameterInteger).Value;

            }
        }
        protected internal override void PaintElement(Graphics g, int funcIndex, int vectorIndex, int x)
        {
            foreach (IVector vec in this.Vectors)
            {
                float y = vec[vectorIndex];
                // NaN marks bars where a vector has no value, so nothing is drawn there.
                if (!float.IsNaN(y))
                {
                    int py = ChartBox.GetY(y);

                    switch (this.Status)
                    {
                        case DrawingIndicatorStatus.Default:
                            g.FillEllipse(this._brush, x - this._pw / 2, py - this._ph / 2, this._pw, this._ph);
                            g.DrawArc(this._pen, x - this._pw / 2, py - this._ph / 2, this._pw, this._ph, 0, 360);
                            break;
                        case DrawingIndicatorStatus.MouseSelected:
                            g.FillEllipse(this._brush, x - this._pw / 2, py - this._ph / 2, this._pw, this._ph);
                            g.DrawArc(this._selectpen, x - this._pw / 2, py - this._ph / 2, this._pw, this._ph, 0, 360);

                            break;
                        // A user-selected dot also gets an X of two diagonals reaching 2 pixels
                        // either side of the centre, drawn before the fill and wide outline.
                        case DrawingIndicatorStatus.UserSelected:
                            {
                                int er = 2;
                                g.DrawLine(this._pen, x - er, py - er, x + er, py + er);
                                g.DrawLine(this._pen, x - er, py + er, x + er, py - er);
                                g.FillEllipse(this._brush, x - this._pw / 2, py - this._ph / 2, this._pw, this._ph);
                                g.DrawArc(this._selectpen, x - this._pw / 2, py - this._ph / 2, this._pw, this._ph, 0, 360);
                                break;
                            }
                    }
                }
            }
        }
        #endregion
    }
}
