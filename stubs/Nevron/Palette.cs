// Stand-in for the Nevron UI control library (not served by any registry), written from the calls in
// this project: the colour palette, its schemes, the global palette manager and the licence holder.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Nevron.UI
{
    /// <summary>Font of a themed element (a grouper's header).</summary>
    public class NThemeFontInfo
    {
        public NThemeFontInfo(string name, float size, FontStyle style)
        {
            Name = name;
            Size = size;
            Style = style;
        }

        public string Name { get; }
        internal float Size { get; }
        public FontStyle Style { get; }

        internal Font CreateFont()
        {
            try { return new Font(Name, Size, Style); }
            catch (ArgumentException) { return new Font(Control.DefaultFont.FontFamily, Size, Style); }
        }
    }

    /// <summary>A visual part of a control (a grouper's header or footer) that can be hidden.</summary>
    public class NVisualElement
    {
        private bool visible = true;
        internal event EventHandler Changed;

        public bool Visible
        {
            get => visible;
            set { visible = value; OnChanged(); }
        }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public enum TextRenderMode
    {
        SingleLine,
        MultipleLines
    }
}

namespace Nevron.UI.WinForm.Controls
{
    public enum ColorScheme
    {
        Custom = 0,
        Automatic = 1,
        Default = 2,
        Blue = 3,
        Office2007Silver = 4,
        Office2007Blue = 5,
        Office2007 = 6,
        WindowsVista = 7,
        VistaAero = 8,
        Longhorn = 9,
        // The dark scheme that the Black style sets, under the names the project's files test it by.
        Black = Longhorn,
        BlackSte = Longhorn,
        Bright = Longhorn,
        Chocolate = Longhorn,
        DarkBlue2010 = Longhorn,
        GoldenRatio = Longhorn,
        Metro = Longhorn,
        Silver = 29,
        Gray,
        Grayish,
        DarkGray,
        BlueShape,
        NevronExtraBlue,
        Perception,
        Player,
        WhidbeyHomestead,
        Zune
    }

    /// <summary>Window frame look chosen with a style; the stand-in's forms keep the system frame.</summary>
    public enum PredefinedFrame
    {
        Office2003,
        Office2007,
        Office2007Blue,
        Office2007Silver,
        WindowsVista,
        Longhorn,
        ModernFrame,
        Windows2000
    }

    public enum PaletteInheritance
    {
        None,
        InheritApplicationOptions
    }

    /// <summary>One colour of a palette's colour table.</summary>
    public sealed class NPaletteColor
    {
        internal NPaletteColor(Color color) { Color = color; }
        public Color Color { get; }
    }

    /// <summary>The palette's colours as table entries.</summary>
    public sealed class NPaletteColorTable
    {
        private readonly NPalette palette;
        internal NPaletteColorTable(NPalette palette) { this.palette = palette; }

        public NPaletteColor Control => new NPaletteColor(palette.Control);
        public NPaletteColor HighlightLight => new NPaletteColor(palette.HighlightLight);
        public NPaletteColor HighlightDark => new NPaletteColor(palette.HighlightDark);
    }

    /// <summary>
    /// The colours a control is drawn with. Setting <see cref="Scheme"/> to a known scheme loads that
    /// scheme's colours; single colours can then be changed.
    /// </summary>
    public class NPalette
    {
        // Colour order of the scheme tables below.
        private static readonly string[] Order =
        {
            "Border", "Caption", "CaptionText", "CheckedDark", "CheckedLight", "Control", "ControlBorder", "ControlDark",
            "ControlLight", "ControlText", "Highlight", "HighlightDark", "HighlightLight", "HighlightText", "Menu", "MenuText",
            "PressedDark", "PressedLight", "SecondaryBorder", "SelectedBorder", "Window", "WindowText"
        };

        private static readonly int[] SilverTable =
        {
            0x969696, 0x565656, 0xFFFFFF, 0xFFEBC6, 0xFFC045, 0xE6E6E6, 0xB4B4B4, 0xE1E1E1,
            0xFFFFFF, 0x000000, 0xFF9E00, 0xFFAE2E, 0xFFECC9, 0x000000, 0xFFFFFF, 0x000000,
            0xFFC045, 0xFFEBC6, 0xFAFAFA, 0xB4B4B4, 0xF5F5F5, 0x000000
        };

        private static readonly Dictionary<ColorScheme, int[]> Tables = new Dictionary<ColorScheme, int[]>
        {
            [ColorScheme.Office2007Silver] = SilverTable,
            [ColorScheme.Silver] = SilverTable,
            [ColorScheme.Office2007Blue] = new[]
            {
                0x6593CF, 0x4D72A8, 0xFFFFFF, 0xFFEBC6, 0xFFC045, 0xD6E3F2, 0x8DB2E3, 0xBFDBFF,
                0xE3EFFF, 0x000000, 0xFF9E00, 0xFFAE2E, 0xFFECC9, 0x000000, 0xF6FAFF, 0x000000,
                0xFFC045, 0xFFEBC6, 0xF0F6FF, 0x8DB2E3, 0xF0F6FF, 0x000000
            },
            [ColorScheme.WindowsVista] = new[]
            {
                0x787878, 0x606060, 0xFFFFFF, 0xCCE8FF, 0x99CCFF, 0xD2D2D2, 0xA0A0A0, 0xBEBEBE,
                0xEBEBEB, 0x000000, 0x3399FF, 0x99CCFF, 0xCCE8FF, 0x000000, 0xF5F5F5, 0x000000,
                0x99CCFF, 0xCCE8FF, 0xF0F0F0, 0x3399FF, 0xEBEBEB, 0x000000
            },
            [ColorScheme.Longhorn] = new[]
            {
                0x141414, 0x141414, 0xFFFFFF, 0x5A4628, 0xB07A1E, 0x2D2D30, 0x5A5A5A, 0x1E1E1E,
                0x46464A, 0xE6E6E6, 0xFF9E00, 0x3C3C40, 0x505054, 0xFFFFFF, 0x2D2D30, 0xE6E6E6,
                0xB07A1E, 0x5A4628, 0x3C3C40, 0x808080, 0x1E1E1E, 0xE6E6E6
            }
        };

        private readonly Color[] colors = new Color[Order.Length];
        private ColorScheme scheme;

        public NPalette()
        {
            Load(SilverTable);
            scheme = ColorScheme.Office2007Silver;
        }

        public ColorScheme Scheme
        {
            get => scheme;
            set
            {
                bool changed = scheme != value;
                scheme = value;
                if (value != ColorScheme.Custom)
                    Load(Tables.TryGetValue(value, out var table) ? table : SilverTable);
                // The application's palette recolours every control at once when its scheme changes.
                if (changed && this == NUIManager.Palette)
                    NUIManager.ApplyPalette();
            }
        }

        public NPaletteColorTable ColorTable => new NPaletteColorTable(this);

        public Color Border { get => colors[0]; set => colors[0] = value; }
        public Color Caption { get => colors[1]; set => colors[1] = value; }
        public Color CaptionText { get => colors[2]; set => colors[2] = value; }
        public Color CheckedDark { get => colors[3]; set => colors[3] = value; }
        public Color CheckedLight { get => colors[4]; set => colors[4] = value; }
        public Color Control { get => colors[5]; set => colors[5] = value; }
        public Color ControlBorder { get => colors[6]; set => colors[6] = value; }
        public Color ControlDark { get => colors[7]; set => colors[7] = value; }
        public Color ControlLight { get => colors[8]; set => colors[8] = value; }
        public Color ControlText { get => colors[9]; set => colors[9] = value; }
        public Color Highlight { get => colors[10]; set => colors[10] = value; }
        public Color HighlightDark { get => colors[11]; set => colors[11] = value; }
        public Color HighlightLight { get => colors[12]; set => colors[12] = value; }
        public Color HighlightText { get => colors[13]; set => colors[13] = value; }
        public Color Menu { get => colors[14]; set => colors[14] = value; }
        public Color MenuText { get => colors[15]; set => colors[15] = value; }
        public Color PressedDark { get => colors[16]; set => colors[16] = value; }
        public Color PressedLight { get => colors[17]; set => colors[17] = value; }
        public Color SecondaryBorder { get => colors[18]; set => colors[18] = value; }
        public Color SelectedBorder { get => colors[19]; set => colors[19] = value; }
        public Color Window { get => colors[20]; set => colors[20] = value; }
        public Color WindowText { get => colors[21]; set => colors[21] = value; }

        private void Load(int[] table)
        {
            for (int i = 0; i < colors.Length; i++)
                colors[i] = Color.FromArgb(255, Color.FromArgb(table[i]));
        }

        internal void CopyFrom(NPalette other)
        {
            Array.Copy(other.colors, colors, colors.Length);
            scheme = other.scheme;
        }

        internal NPalette Clone()
        {
            var p = new NPalette();
            p.CopyFrom(this);
            return p;
        }
    }

    /// <summary>
    /// The application's palette. <see cref="ApplyPalette()"/> tells every listener and recolours every
    /// live control of this library with it.
    /// </summary>
    public static class NUIManager
    {
        private static readonly List<WeakReference<NControlBase>> Controls = new List<WeakReference<NControlBase>>();
        private static PredefinedFrame frame = PredefinedFrame.Office2003;

        public static NPalette Palette { get; } = new NPalette();

        public static event EventHandler GlobalPaletteChange;

        /// <summary>Remembers the frame look of the chosen style.</summary>
        public static void SetPredefinedFrame(PredefinedFrame predefinedFrame) => frame = predefinedFrame;

        public static void ApplyPalette()
        {
            NControlBase[] live;
            lock (Controls)
            {
                Controls.RemoveAll(r => !r.TryGetTarget(out var c) || ((Control)c).IsDisposed);
                live = new NControlBase[Controls.Count];
                for (int i = 0; i < live.Length; i++)
                    Controls[i].TryGetTarget(out live[i]);
            }
            foreach (var c in live)
                if (c != null && !((Control)c).IsDisposed)
                    c.ApplyPalette(Palette);
            GlobalPaletteChange?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Applies the application's palette to the control and to every control inside it.</summary>
        public static void ApplyPalette(Control control)
        {
            if (control == null)
                return;
            if (control is NControlBase n)
                n.ApplyPalette(Palette);
            foreach (Control child in control.Controls)
                ApplyPalette(child);
        }

        internal static void Register(NControlBase control)
        {
            lock (Controls)
            {
                // Controls that are gone are dropped now and then, so the list stays as long as the live ones.
                if (Controls.Count > 0 && Controls.Count % 512 == 0)
                    Controls.RemoveAll(r => !r.TryGetTarget(out var c) || ((Control)c).IsDisposed);
                Controls.Add(new WeakReference<NControlBase>(control));
            }
        }
    }

    /// <summary>A licence key as the program hands it over.</summary>
    public sealed class NLicense
    {
        public NLicense(string key) { Key = key; }
        internal string Key { get; }
    }

    /// <summary>Holds the program's licence; once locked it keeps that licence. Nothing is checked.</summary>
    public sealed class NLicenseManager
    {
        public static NLicenseManager Instance { get; } = new NLicenseManager();

        private NLicense license;

        public bool LockLicense { get; set; }

        public void SetLicense(NLicense value)
        {
            if (!LockLicense)
                license = value;
        }
    }
}
