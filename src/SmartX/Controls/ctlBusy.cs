/*
 * Draws a spinner of twelve rounded ticks on a ring. A WinForms timer advances a shared position
 * counter and invalidates the control, so OnPaint redraws it. The tick at that position is fully
 * opaque and each tick behind it is fainter, which makes the bright spot appear to travel. Nothing
 * moves until Start is called, Stop freezes the ring where it is, and disposing the control also
 * disposes the timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SmartX.Controls
{
    /// <summary>
    /// A busy spinner: a ring of ticks whose bright tick steps round the ring while it runs.
    /// </summary>
    public class ctlBusy : Control
    {
        public enum Direction
        {
            Clockwise,
            CounterClockwise
        }

        /// <summary>
        /// Drives both the wrap of position and the angle between ticks (360 / 12 = 30 degrees).
        /// </summary>
        private const int TickCount = 12;
        private readonly Timer timer = new Timer();
        /// <summary>
        /// Index of the bright tick, kept in 0..11 by the modulo in the tick handler.
        /// </summary>
        private int position;
        private Color tickColor = Color.DimGray;

        public ctlBusy()
        {
            // Double-buffered user painting avoids flicker on every redraw, and ResizeRedraw
            // repaints on resize because the radius depends on the client size.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                position = (position + 1) % TickCount;
                Invalidate();
            };
        }

        /// <summary>
        /// Milliseconds between two steps.
        /// </summary>
        [DefaultValue(100)]
        public int Interval
        {
            get { return timer.Interval; }
            // Values below 1 become 1, because the timer does not accept them.
            set { timer.Interval = Math.Max(1, value); }
        }

        /// <summary>
        /// Only mirrors each tick's angle, since position always counts up. Like StartAngle, it
        /// takes effect at the next repaint.
        /// </summary>
        [DefaultValue(Direction.Clockwise)]
        public Direction Rotation { get; set; }

        /// <summary>
        /// Where the first tick stands, in degrees clockwise from three o'clock.
        /// </summary>
        public float StartAngle { get; set; }

        public Color TickColor
        {
            get { return tickColor; }
            set
            {
                tickColor = value;
                // Repaints at once so a new colour shows even while the spinner is stopped.
                Invalidate();
            }
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float radius = Math.Min(ClientSize.Width, ClientSize.Height) / 2f;
            // Radius is half the shorter side, and below 4 px nothing is drawn.
            if (radius < 4)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            var center = new PointF(ClientSize.Width / 2f, ClientSize.Height / 2f);
            // For a 40x40 control: radius 20 and width 2.5, so each tick runs from 10 px to 17.5
            // px from the centre.
            float width = Math.Max(2f, radius / 8f);
            for (int i = 0; i < TickCount; i++)
            {
                // The bright tick is the current position; the ticks behind it fade out.
                int age = (position - i + TickCount) % TickCount;
                // Integer maths: age 0 gives 255 and age 11 gives 255-183 = 72, so no tick is
                // fully transparent.
                int alpha = 255 - age * 200 / TickCount;
                float step = 360f / TickCount * i;
                // Degrees to radians. Screen y grows downward, so a positive angle turns clockwise
                // on screen.
                double angle = (StartAngle + (Rotation == Direction.Clockwise ? step : -step)) * Math.PI / 180;
                // One pen per tick because each alpha differs, and using disposes it.
                using (var pen = new Pen(Color.FromArgb(alpha, tickColor), width) { StartCap = LineCap.Round, EndCap = LineCap.Round })
                {
                    e.Graphics.DrawLine(pen,
                        center.X + (float)Math.Cos(angle) * radius * 0.5f, center.Y + (float)Math.Sin(angle) * radius * 0.5f,
                        center.X + (float)Math.Cos(angle) * (radius - width), center.Y + (float)Math.Sin(angle) * (radius - width));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
