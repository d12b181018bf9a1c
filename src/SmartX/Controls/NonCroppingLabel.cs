/*
 * A label that draws its own text with TextRenderer, without padding and on a single line, and
 * shows the full text in a tooltip on hover when AutoEllipsis is on. OnPaint sets the flag that
 * the mouse handlers read, so the tooltip appears only after the label has painted at least once
 * with AutoEllipsis set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Controls
{
    public sealed class NonCroppingLabel : Label
    {
        private readonly ToolTip m_MyToolTip;
        private bool m_MyIsShowToolTip;

        public NonCroppingLabel()
        {
            m_MyToolTip = new ToolTip();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // NoPadding drops the margins TextRenderer would add, and EndEllipsis marks cut text
            // with an ellipsis only when AutoEllipsis is set.
            var flags = TextFormatFlags.NoPadding | TextFormatFlags.SingleLine;
            if (this.AutoEllipsis)
            {
                flags = flags | TextFormatFlags.EndEllipsis;
            }

            switch (this.TextAlign)
            {
                case ContentAlignment.BottomCenter:
                    flags = flags | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    flags = flags | TextFormatFlags.Bottom | TextFormatFlags.Left;
                    break;
                case ContentAlignment.BottomRight:
                    flags = flags | TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleCenter:
                    flags = flags | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.MiddleLeft:
                    flags = flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                    break;
                case ContentAlignment.MiddleRight:
                    flags = flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                    break;
                // Default adds no bits, so top alignment comes from leaving out Bottom and
                // VerticalCenter.
                case ContentAlignment.TopCenter:
                    flags = flags | TextFormatFlags.Default | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopLeft:
                    flags = flags | TextFormatFlags.Default | TextFormatFlags.Left;
                    break;
                case ContentAlignment.TopRight:
                    flags = flags | TextFormatFlags.Default | TextFormatFlags.Right;
                    break;
            }

            // base.OnPaint is not called, so only this drawing of the text appears; the rectangle
            // starts at 0,0 because drawing is in client coordinates, and its size comes from
            // Bounds.
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Rectangle(0, 0, Bounds.Width, Bounds.Height), this.ForeColor, flags);
            m_MyIsShowToolTip = AutoEllipsis;
        }
        protected override void OnMouseEnter(System.EventArgs e)
        {
            // On each entry the whole text is shown while AutoEllipsis is set, whether or not the
            // painted text was cut.
            if (!DesignMode && AutoEllipsis && m_MyIsShowToolTip && Text != null)
            {
                m_MyToolTip.Show(Text, this);
            }
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            // RemoveAll and Hide clear the tooltip opened on entry so it does not linger after the
            // pointer leaves.
            if (Text != null && m_MyIsShowToolTip)
            {
                m_MyToolTip.RemoveAll();
                m_MyToolTip.Hide(this);
            }
            base.OnMouseLeave(e);
        }

    }
}
