// Stand-in for the Nevron UI control library (not served by any registry), written from the calls in
// this project: buttons, check boxes, text and number boxes, colour buttons, decorators, groupers,
// lines, grids, list views and scroll bars, each a thin subclass of the nearest Windows Forms control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Nevron.UI;

namespace Nevron.UI.WinForm.Controls
{
    /// <summary>A control of this library: it has its own palette and follows the application's one.</summary>
    public interface NControlBase
    {
        NPalette Palette { get; set; }
        void ApplyPalette(NPalette palette);
    }

    internal static class PaletteHelper
    {
        /// <summary>Starts a control on the application's palette and lists it for later palette changes.</summary>
        internal static NPalette Init(Control c, bool window)
        {
            var p = NUIManager.Palette.Clone();
            c.BackColor = window ? p.Window : p.Control;
            c.ForeColor = window ? p.WindowText : p.ControlText;
            Shown.Add(c, new[] { c.BackColor, c.ForeColor });
            NUIManager.Register((NControlBase)c);
            return p;
        }

        /// <summary>The colours each control last took from a palette (its own palette may have been changed since).</summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Control, Color[]> Shown =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Control, Color[]>();

        /// <summary>
        /// Takes the colours of <paramref name="palette"/> into the control's own palette. A colour of the
        /// control that still shows the colours a palette gave it or its previous palette follows; one the
        /// program chose itself stays.
        /// </summary>
        internal static NPalette Apply(Control c, NPalette own, NPalette palette, bool window)
        {
            if (palette == null)
                return null;
            var old = own.Clone();
            own.CopyFrom(palette);
            var shown = Shown.GetValue(c, k => new[] { window ? old.Window : old.Control, window ? old.WindowText : old.ControlText });
            Color back = window ? own.Window : own.Control, fore = window ? own.WindowText : own.ControlText;
            if (c.BackColor != Color.Transparent)
                c.BackColor = Pick(Pick(c.BackColor, shown[0], back), window ? old.Window : old.Control, back);
            c.ForeColor = Pick(Pick(c.ForeColor, shown[1], fore), window ? old.WindowText : old.ControlText, fore);
            shown[0] = back;
            shown[1] = fore;
            c.Invalidate(true);
            return old;
        }

        internal static Color Pick(Color current, Color oldColor, Color newColor) =>
            current.ToArgb() == oldColor.ToArgb() ? newColor : current;
    }

    /// <summary>Border colour of a control.</summary>
    public class NBorder
    {
        /// <summary>
        /// BaseColor is only stored in this stub and no control here draws a border with it, unlike
        /// Nevron, where it sets the colour the control's border is painted in.
        /// </summary>
        public Color BaseColor { get; set; }
    }

    /// <summary>Tool tip of a control, shown through a Windows Forms tool tip.</summary>
    public class NTooltipInfo
    {
        private readonly Control owner;
        private ToolTip tip;
        private string captionText = "", contentText = "";
        private int visibleDuration, initialDelay = 500, betweenDelay = 100;
        private bool canDisplay = true;

        internal NTooltipInfo(Control owner) { this.owner = owner; }

        public string CaptionText { get => captionText; set { captionText = value ?? ""; Update(); } }
        public string ContentText { get => contentText; set { contentText = value ?? ""; Update(); } }
        public int VisibleDuration { get => visibleDuration; set { visibleDuration = value; Update(); } }
        public int InitialDelay { get => initialDelay; set { initialDelay = value; Update(); } }
        public int BetweenDelay { get => betweenDelay; set { betweenDelay = value; Update(); } }
        public bool CanDisplay { get => canDisplay; set { canDisplay = value; Update(); } }
        /// <summary>
        /// ContentTextRenderMode is stored but never passed to the Windows Forms tool tip, so it
        /// has no effect in this stub, unlike Nevron, which uses it to render the tool tip's
        /// content text.
        /// </summary>
        public TextRenderMode ContentTextRenderMode { get; set; }

        private void Update()
        {
            if (tip == null)
            {
                if (captionText.Length == 0 && contentText.Length == 0)
                    return;
                tip = new ToolTip { ShowAlways = true };
                owner.Disposed += (s, e) => tip.Dispose();
            }
            bool both = captionText.Length > 0 && contentText.Length > 0;
            tip.ToolTipTitle = both ? captionText : "";
            tip.InitialDelay = initialDelay;
            tip.ReshowDelay = betweenDelay;
            if (visibleDuration > 0)
                tip.AutoPopDelay = visibleDuration;
            tip.Active = canDisplay;
            tip.SetToolTip(owner, contentText.Length > 0 ? contentText : captionText);
        }
    }

    /// <summary>Look of a button-like control and its tool tip.</summary>
    public class NButtonProperties
    {
        internal NButtonProperties(Control owner) { TooltipInfo = new NTooltipInfo(owner); }

        /// <summary>
        /// BorderOffset, ImageSize and ShowFocusRect are only stored in this stub, and its buttons
        /// draw as plain Windows Forms buttons, unlike Nevron, whose own button rendering uses
        /// these settings.
        /// </summary>
        public int BorderOffset { get; set; }
        public Size ImageSize { get; set; }
        public bool ShowFocusRect { get; set; }
        public NTooltipInfo TooltipInfo { get; }
    }

    public class NButton : Button, NControlBase
    {
        private readonly NPalette palette;

        public NButton()
        {
            palette = PaletteHelper.Init(this, false);
            ButtonProperties = new NButtonProperties(this);
        }

        public NButtonProperties ButtonProperties { get; }
        public NBorder Border { get; } = new NBorder();
        public PaletteInheritance PaletteInheritance { get; set; }
        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, false);

        /// <summary>
        /// Mono's button leaves the text out when the height is under the font height plus its
        /// borders; the low buttons of the dialogs (20 px) draw it themselves.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Height < Font.Height + 9)
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }

    public class NCheckBox : CheckBox, NControlBase
    {
        private readonly NPalette palette;
        private bool transparentBackground;

        public NCheckBox()
        {
            palette = PaletteHelper.Init(this, false);
            ButtonProperties = new NButtonProperties(this);
        }

        public NButtonProperties ButtonProperties { get; }

        /// <summary>When set the box shows its parent's background.</summary>
        public bool TransparentBackground
        {
            get => transparentBackground;
            set { transparentBackground = value; if (value) BackColor = Color.Transparent; }
        }

        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, false);
    }

    public class NRadioButton : RadioButton, NControlBase
    {
        private readonly NPalette palette;
        private bool transparentBackground;

        public NRadioButton()
        {
            palette = PaletteHelper.Init(this, false);
            ButtonProperties = new NButtonProperties(this);
        }

        public NButtonProperties ButtonProperties { get; }

        /// <summary>When set the button shows its parent's background.</summary>
        public bool TransparentBackground
        {
            get => transparentBackground;
            set { transparentBackground = value; if (value) BackColor = Color.Transparent; }
        }

        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, false);
    }

    /// <summary>A button showing a colour; a click lets the user pick another one.</summary>
    public class NColorButton : Button, NControlBase
    {
        private readonly NPalette palette;
        private Color color = Color.Black;

        public NColorButton()
        {
            palette = PaletteHelper.Init(this, false);
            ButtonProperties = new NButtonProperties(this);
        }

        public Color Color
        {
            get => color;
            set { color = value; Invalidate(); }
        }

        public bool ArrowClickOptions { get; set; }
        public int ArrowWidth { get; set; } = 14;
        public Size CellSize { get; set; } = new Size(21, 21);
        public NButtonProperties ButtonProperties { get; }
        public NBorder Border { get; } = new NBorder();
        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, false);

        protected override void OnClick(EventArgs e)
        {
            using (var dlg = new ColorDialog { Color = color, FullOpen = true })
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                    Color = dlg.Color;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int arrow = Math.Max(0, Math.Min(ArrowWidth, Width / 2));
            var cell = new Rectangle(4, 4, Math.Max(1, Width - 8 - arrow), Math.Max(1, Height - 8));
            using (var b = new SolidBrush(color))
                e.Graphics.FillRectangle(b, cell);
            using (var pen = new Pen(palette.ControlBorder))
                e.Graphics.DrawRectangle(pen, cell);
            if (arrow > 0)
            {
                int cx = Width - 4 - arrow / 2, cy = Height / 2;
                using (var b = new SolidBrush(ForeColor))
                    e.Graphics.FillPolygon(b, new[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) });
            }
        }
    }

    public enum TextBoxInputMode
    {
        Text,
        Integer,
        UnsignedInteger
    }

    public class NTextBox : TextBox, NControlBase
    {
        private readonly NPalette palette;

        public NTextBox()
        {
            palette = PaletteHelper.Init(this, true);
        }

        /// <summary>Which characters the user may type: any, a whole number, or a whole number without sign.</summary>
        public TextBoxInputMode InputMode { get; set; }

        public NBorder Border { get; } = new NBorder();
        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, true);

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (InputMode != TextBoxInputMode.Text && !char.IsControl(c) && !char.IsDigit(c))
            {
                bool sign = c == '-' && InputMode == TextBoxInputMode.Integer && SelectionStart == 0 && !Text.Contains("-");
                if (!sign)
                    e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }

    public class NNumericUpDown : NumericUpDown, NControlBase
    {
        private readonly NPalette palette;

        public NNumericUpDown()
        {
            palette = PaletteHelper.Init(this, true);
            // Mono's box passes its KeyDown and KeyPress on to the control, but not its KeyUp.
            foreach (Control box in Controls)
                if (box is TextBox)
                    box.KeyUp += (s, e) => OnKeyUp(e);
        }

        /// <summary>Raised whenever the text in the box changes, typed or set.</summary>
        public event EventHandler EditTextChanged;

        public NBorder Border { get; } = new NBorder();
        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, true);

        protected override void OnTextBoxTextChanged(object source, EventArgs e)
        {
            base.OnTextBoxTextChanged(source, e);
            EditTextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Mono leaves the box marked as changing its own text when the number it writes is the text
        /// already there (.NET clears the mark after every write), so the user's next edit was not
        /// taken as an edit and the value kept the old number.
        /// </summary>
        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            ChangingText = false;
        }

        /// <summary>Mono raises ValueChanged before it writes the new number into the box: the text is written first.</summary>
        protected override void OnValueChanged(EventArgs e)
        {
            UpdateEditText();
            base.OnValueChanged(e);
        }
    }

    /// <summary>A separator line across the control, horizontal or vertical.</summary>
    public class NLineControl : Control, NControlBase
    {
        private readonly NPalette palette;
        private Orientation orientation = Orientation.Horizontal;

        public NLineControl()
        {
            palette = PaletteHelper.Init(this, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
        }

        public Orientation Orientation
        {
            get => orientation;
            set { orientation = value; Invalidate(); }
        }

        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, false);

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var dark = new Pen(palette.ControlBorder))
            using (var light = new Pen(palette.ControlLight))
            {
                if (orientation == Orientation.Horizontal)
                {
                    int y = Height / 2;
                    e.Graphics.DrawLine(dark, 0, y, Width, y);
                    e.Graphics.DrawLine(light, 0, y + 1, Width, y + 1);
                }
                else
                {
                    int x = Width / 2;
                    e.Graphics.DrawLine(dark, x, 0, x, Height);
                    e.Graphics.DrawLine(light, x + 1, 0, x + 1, Height);
                }
            }
        }
    }

    /// <summary>A container panel with its own palette.</summary>
    public class NPaletteUIElementHost : Panel, NControlBase
    {
        private readonly NPalette palette;

        public NPaletteUIElementHost()
        {
            palette = PaletteHelper.Init(this, false);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public NPalette Palette { get => palette; set => ApplyPalette(value); }

        public virtual void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, false);
    }

    public enum FillStyle
    {
        Solid,
        LinearGradient
    }

    /// <summary>How a decorator fills its background: one colour or a vertical gradient.</summary>
    public class NRenderInfo
    {
        private readonly Control owner;
        private Color color, gradient1, gradient2;
        private FillStyle fillStyle;

        internal NRenderInfo(Control owner) { this.owner = owner; }

        public Color Color { get => color; set { color = value; owner.Invalidate(); } }
        public Color Gradient1 { get => gradient1; set { gradient1 = value; owner.Invalidate(); } }
        public Color Gradient2 { get => gradient2; set { gradient2 = value; owner.Invalidate(); } }
        public FillStyle FillStyle { get => fillStyle; set { fillStyle = value; owner.Invalidate(); } }

        internal void Reset()
        {
            color = gradient1 = gradient2 = Color.Empty;
            owner.Invalidate();
        }
    }

    /// <summary>A panel filled as its <see cref="FillInfo"/> says, with a border.</summary>
    public class NDecorator : NPaletteUIElementHost, ISupportInitialize
    {
        public NDecorator()
        {
            FillInfo = new NRenderInfo(this);
        }

        public NRenderInfo FillInfo { get; }

        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout();

        /// <summary>A new palette also brings back the fill of that palette.</summary>
        public override void ApplyPalette(NPalette p)
        {
            base.ApplyPalette(p);
            if (p != null)
                FillInfo.Reset();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            var r = ClientRectangle;
            if (r.Width <= 0 || r.Height <= 0)
                return;
            if (FillInfo.FillStyle == FillStyle.LinearGradient)
            {
                var c1 = FillInfo.Gradient1.IsEmpty ? Palette.ControlLight : FillInfo.Gradient1;
                var c2 = FillInfo.Gradient2.IsEmpty ? BackColor : FillInfo.Gradient2;
                using (var b = new LinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(b, r);
            }
            else
            {
                var c = FillInfo.Color.IsEmpty || BackColor == Color.Transparent ? BackColor : FillInfo.Color;
                if (c == Color.Transparent)
                    base.OnPaintBackground(e);
                else
                    using (var b = new SolidBrush(c))
                        e.Graphics.FillRectangle(b, r);
            }
            using (var pen = new Pen(Palette.Border))
                e.Graphics.DrawRectangle(pen, 0, 0, r.Width - 1, r.Height - 1);
        }
    }

    /// <summary>Style of a grouper item: its font.</summary>
    public class NGrouperItemStyle
    {
        private readonly NGrouperItem item;
        private NThemeFontInfo fontInfo = new NThemeFontInfo(Control.DefaultFont.Name, Control.DefaultFont.Size, FontStyle.Bold);

        internal NGrouperItemStyle(NGrouperItem item) { this.item = item; }

        public NThemeFontInfo FontInfo
        {
            get => fontInfo;
            set { fontInfo = value ?? fontInfo; item.Touch(); }
        }
    }

    /// <summary>The header or footer of a grouper.</summary>
    public class NGrouperItem : NVisualElement
    {
        private string text = "";
        private ContentAlignment contentAlign = ContentAlignment.MiddleLeft;

        internal NGrouperItem() { Style = new NGrouperItemStyle(this); }

        public string Text { get => text; set { text = value ?? ""; OnChanged(); } }
        public ContentAlignment ContentAlign { get => contentAlign; set { contentAlign = value; OnChanged(); } }
        public NGrouperItemStyle Style { get; }

        internal void Touch() => OnChanged();
    }

    /// <summary>A decorator with a caption on top and an optional footer line.</summary>
    public class NGrouper : NDecorator
    {
        private const int ItemHeight = 20;

        public NGrouper()
        {
            HeaderItem = new NGrouperItem();
            FooterItem = new NGrouperItem();
            HeaderItem.Changed += (s, e) => Invalidate();
            FooterItem.Changed += (s, e) => Invalidate();
            // A docked child fills the area below the caption.
            Padding = new Padding(0, ItemHeight + 1, 0, 0);
        }

        public NGrouperItem HeaderItem { get; }
        public NGrouperItem FooterItem { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (HeaderItem.Visible)
            {
                DrawItem(e.Graphics, HeaderItem, new Rectangle(6, 0, Width - 12, ItemHeight));
                using (var pen = new Pen(Palette.ControlBorder))
                    e.Graphics.DrawLine(pen, 4, ItemHeight, Width - 5, ItemHeight);
            }
            if (FooterItem.Visible && FooterItem.Text.Length > 0)
                DrawItem(e.Graphics, FooterItem, new Rectangle(6, Height - ItemHeight, Width - 12, ItemHeight));
        }

        private void DrawItem(Graphics g, NGrouperItem item, Rectangle r)
        {
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            switch (item.ContentAlign)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right;
                    break;
            }
            using (var font = item.Style.FontInfo.CreateFont())
                TextRenderer.DrawText(g, item.Text, font, r, ForeColor, flags);
        }
    }

    /// <summary>A bar filled with the palette's gradient, used behind tool bar controls.</summary>
    public class NPanelBar : NPaletteUIElementHost
    {
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            var r = ClientRectangle;
            if (r.Width <= 0 || r.Height <= 0)
                return;
            using (var b = new LinearGradientBrush(r, Palette.ControlLight, Palette.Control, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(b, r);
        }
    }

    public class NDataGridView : DataGridView, NControlBase
    {
        private readonly NPalette palette;

        public NDataGridView()
        {
            palette = NUIManager.Palette.Clone();
            BackgroundColor = palette.Control;
            GridColor = palette.ControlBorder;
            DefaultCellStyle.BackColor = palette.Window;
            DefaultCellStyle.ForeColor = palette.WindowText;
            NUIManager.Register(this);
        }

        public NPalette Palette { get => palette; set => ApplyPalette(value); }

        public void ApplyPalette(NPalette p)
        {
            if (p == null)
                return;
            var old = palette.Clone();
            palette.CopyFrom(p);
            BackgroundColor = PaletteHelper.Pick(BackgroundColor, old.Control, palette.Control);
            GridColor = PaletteHelper.Pick(GridColor, old.ControlBorder, palette.ControlBorder);
            DefaultCellStyle.BackColor = PaletteHelper.Pick(DefaultCellStyle.BackColor, old.Window, palette.Window);
            DefaultCellStyle.ForeColor = PaletteHelper.Pick(DefaultCellStyle.ForeColor, old.WindowText, palette.WindowText);
            Invalidate();
        }
    }

    public class NListView : ListView, NControlBase
    {
        private readonly NPalette palette;

        public NListView()
        {
            palette = PaletteHelper.Init(this, true);
        }

        /// <summary>
        /// AlternateRowColorBackColor is only stored in this stub and the list view never paints
        /// rows with it, unlike Nevron, whose list view fills alternate rows with this colour.
        /// </summary>
        public Color AlternateRowColorBackColor { get; set; }
        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, true);
    }

    public class ScrollBarEventArgs : EventArgs
    {
    }

    public class NVScrollBar : VScrollBar
    {
        public void ApplyPalette(NPalette palette) => BackColor = palette.Control;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            OnValueChanged(new ScrollBarEventArgs());
        }

        protected virtual void OnValueChanged(ScrollBarEventArgs e)
        {
        }
    }

    public class NHScrollBar : HScrollBar
    {
        public void ApplyPalette(NPalette palette) => BackColor = palette.Control;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            OnValueChanged(new ScrollBarEventArgs());
        }

        protected virtual void OnValueChanged(ScrollBarEventArgs e)
        {
        }
    }
}
