/*
 * Keeps one application-wide set of display colors in step with the current UI palette. The static
 * constructor subscribes to NUIManager.GlobalPaletteChange and then runs the handler once, so
 * every cached color is filled before any property is first read, and every later palette change
 * recomputes them all from the palette's scheme. Almost every cached color branches only on
 * whether the scheme is Black. User-adjustable colors for prices, bids, orders and trades are not
 * cached here but kept in Settings.Default as a pair per color, and CurrentColorScheme picks which
 * member of the pair is read or written. The Check* methods translate a color that suits one
 * scheme into its counterpart for the current scheme.
 */
using System;
using System.Drawing;

using Nevron.UI.WinForm.Controls;

using SmartX.Properties;

namespace SmartX.Common;


public static class ColorThemeManager
{
    /// <summary>
    /// Subscribing before the direct call means both the first fill and every later palette change
    /// go through the same handler. The direct call passes null for sender and args, which the
    /// handler never reads.
    /// </summary>
    static ColorThemeManager()
    {
        NUIManager.GlobalPaletteChange += OnGlobalPaletteChange;
        OnGlobalPaletteChange(null, null);
    }
    
    /// <summary>
    /// Scheme captured at the last palette change; every scheme-dependent getter, setter and Check*
    /// method reads it, so they switch to the other settings slot as soon as the handler runs.
    /// </summary>
    public static ColorScheme CurrentColorScheme 
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Taken from the palette's control text color; InactiveColor is blended from it, and on the
    /// Black scheme CandleUpColor and both bar border colors copy it, so it is assigned before
    /// those in the handler.
    /// </summary>
    public static Color ForeColor
    {
        get;
        private set;
    }

    /// <summary>
    /// The palette's HighlightDark on the Black scheme and plain white otherwise; on Black,
    /// ChartBackColor and StripEvenColor copy it.
    /// </summary>
    public static Color BackColor
    {
        get;
        private set;
    }

    public static Color ControlColor 
    {
        get;
        private set;
    }

    /// <summary>
    /// Palette HighlightLight; on the Black scheme it is also used as StripOddColor.
    /// </summary>
    public static Color LightBackColor 
    {
        get;
        private set;
    }

    /// <summary>
    /// Palette ControlDark; on the Black scheme CandleDownColor copies it, so it must be assigned
    /// before SetCandleDownColor runs.
    /// </summary>
    public static Color DarkBackColor 
    {
        get;
        private set;
    }

    /// <summary>
    /// Palette border color; LightBorderColor copies it on every scheme except Black.
    /// </summary>
    public static Color BorderColor 
    {
        get;
        private set;
    }

    /// <summary>
    /// White on the Black scheme, otherwise the palette border; CheckChartBorderColor returns it in
    /// place of black borders on Black and white borders elsewhere.
    /// </summary>
    public static Color LightBorderColor
    {
        get;
        private set;
    }

    /// <summary>
    /// A 30% ForeColor, 70% gray mix computed by Blend; see the worked example there.
    /// </summary>
    public static Color InactiveColor 
    {
        get;
        private set;
    }

    /// <summary>
    /// Three-way choice, unlike the other cached colors: Black, Grayish, and every other scheme.
    /// </summary>
    public static Color BusyWaitColor 
    {
        get;
        private set;
    }

    public static Color CustomNegativeColor 
    {
        get;
        private set;
    }

    public static Color CustomPositiveColor 
    {
        get;
        private set;
    }

    public static Color CustomWarnColor 
    {
        get;
        private set;
    }

    public static Color CustomNegativeBackColor
    {
        get;
        private set;
    }

    public static Color CustomPositiveBackColor
    {
        get;
        private set;
    }

    public static Color CustomWarnBackColor
    {
        get;
        private set;
    }

    public static Color CandleUpColor
    {
        get;
        private set;
    }

    public static Color CandleDownColor
    {
        get;
        private set;
    }

    public static Color ChartBackColor
    {
        get;
        private set;
    }

    public static Color StripEvenColor
    {
        get;
        private set;
    }

    public static Color StripOddColor
    {
        get;
        private set;
    }

    public static Color MarketProfileValueAreaColor
    {
        get;
        private set;
    }

    public static Color MarketProfileBarColor
    {
        get;
        private set;
    }

    public static Color MarketProfileMaxVolumeColor
    {
        get;
        private set;
    }

    public static Color MarketProfileExpectedPriceColor
    {
        get;
        private set;
    }

    public static Color BarBorderUpColor
    {
       get;
        private set;
    }

    public static Color BarBorderDownColor
    {
        get;
        private set;
    }

    public static Color GridColor
    {
        get;
        private set;
    }

  

    /// <summary>
    /// Recomputes every cached color from the palette. Order matters: ForeColor, BackColor,
    /// LightBackColor, DarkBackColor and BorderColor are read by later setters, so moving a setter
    /// above the value it copies would leave that color holding the previous scheme's value, or
    /// Color.Empty on the first run.
    /// </summary>
    private static void OnGlobalPaletteChange(Object sender, System.EventArgs e)
    {
        // Read once and passed to each setter so that all of them branch on the same scheme value.
        ColorScheme colorScheme = NUIManager.Palette.Scheme;

        CurrentColorScheme = colorScheme;
        ForeColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ControlText;
        SetBackColor(colorScheme);
        SetControlColor(colorScheme);
        LightBackColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ColorTable.HighlightLight.Color;
        DarkBackColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ControlDark;
        BorderColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.Border;
        // With black text, for example, each channel is 0 * 0.3 + 128 * 0.7 = 89.6, which Blend
        // truncates to 89, giving (89, 89, 89).
        InactiveColor = Blend(ForeColor, Color.Gray, 0.3);
        SetBusyWaitColor(colorScheme);
        SetNegativeColor(colorScheme);
        SetPositiveColor(colorScheme);
        SetWarnColor(colorScheme);
        // Both candle setters copy ForeColor and DarkBackColor on Black, which are assigned above.
        SetCandleUpColor(colorScheme);
        SetCandleDownColor(colorScheme);
        // Bar outlines and the chart grid: light on the black scheme, green/red and light grey
        // otherwise.
        BarBorderUpColor = colorScheme == ColorScheme.Black ? ForeColor : Color.Green;
        BarBorderDownColor = colorScheme == ColorScheme.Black ? ForeColor : Color.Red;
        GridColor = colorScheme == ColorScheme.Black ? Color.FromArgb(64, 64, 64) : Color.LightGray;
        // Copies BackColor on Black, so it stays after SetBackColor.
        SetChartBackColor(colorScheme);
        // Copies BorderColor on every scheme but Black, so it stays after the BorderColor
        // assignment.
        SetLightBorderColor(colorScheme);
        SetMarketProfileValueAreaColor(colorScheme);
        SetMarketProfileBarColor(colorScheme);
        SetMarketProfileMaxVolumeColor(colorScheme);
        SetMarketProfileExpectedPriceColor(colorScheme);
        // On Black the even strip copies BackColor and the odd strip LightBackColor, both assigned
        // above.
        SetStripEvenColor(colorScheme);
        SetStripOddColor(colorScheme);
    }

    private static void SetBackColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            BackColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ColorTable.HighlightDark.Color;
        }
        else
        {
            BackColor = Color.White;
        }
    }

    /// <summary>
    /// The scheme argument is not read; the value comes straight from the palette's color table.
    /// </summary>
    private static void SetControlColor(ColorScheme colorScheme)
    {
        ControlColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ColorTable.Control.Color;
    }
    
    /// <summary>
    /// Black gets near-white, Grayish gets a light blue, and any other scheme, including ones added
    /// later to ColorScheme, falls to the default dim gray.
    /// </summary>
    private static void SetBusyWaitColor(ColorScheme colorScheme)
    {
        switch (colorScheme)
        {
            case ColorScheme.Black:
                BusyWaitColor = Color.WhiteSmoke;
                break;
            case ColorScheme.Grayish:
                BusyWaitColor = Color.DeepSkyBlue;
                break;
            default:
                BusyWaitColor = Color.DimGray;
                break;
        }
    }

    private static void SetNegativeColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            CustomNegativeColor = Color.Coral;
        }
        else
        {
            CustomNegativeColor = Color.FromArgb(222, 0, 0);
        }
    }

    private static void SetPositiveColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            CustomPositiveColor = Color.Lime;
        }
        else
        {
            CustomPositiveColor = Color.Green;
        }
    }

    private static void SetWarnColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            CustomWarnColor = Color.Orange;
        }
        else
        {
            CustomWarnColor = Color.Goldenrod;
        }
    }

    /// <summary>
    /// On Black, up candles use the text color rather than a fixed green.
    /// </summary>
    private static void SetCandleUpColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            CandleUpColor = ForeColor;
        }
        else
        {
            CandleUpColor = Color.Lime;
        }
    }

    /// <summary>
    /// On Black, down candles use the dark back color, so up and down differ only in brightness.
    /// </summary>
    private static void SetCandleDownColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            CandleDownColor = DarkBackColor;
        }
        else
        {
            CandleDownColor = Color.Coral;
        }
    }

    private static void SetChartBackColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            ChartBackColor = BackColor;
        }
        else
        {
            ChartBackColor = Color.White;
        }
    }

    private static void SetLightBorderColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            LightBorderColor = Color.White;
        }
        else
        {
            LightBorderColor = BorderColor;
        }
    }

    private static void SetMarketProfileValueAreaColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            MarketProfileValueAreaColor = Color.FromArgb(128, 128, 128);
        }
        else
        {
            MarketProfileValueAreaColor = Color.Blue;
        }
    }

    private static void SetMarketProfileBarColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            MarketProfileBarColor = Color.FromArgb(192, 192, 192);
        }
        else
        {
            MarketProfileBarColor = Color.RoyalBlue;
        }
    }

    private static void SetMarketProfileMaxVolumeColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            MarketProfileMaxVolumeColor = Color.Coral;
        }
        else
        {
            MarketProfileMaxVolumeColor = Color.Red;
        }
    }

    private static void SetMarketProfileExpectedPriceColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            MarketProfileExpectedPriceColor = Color.Lime;
        }
        else
        {
            MarketProfileExpectedPriceColor = Color.FromArgb(0, 192, 0);
        }
    }

    private static void SetStripEvenColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            StripEvenColor = BackColor;
        }
        else
        {
            StripEvenColor = Color.White;
        }
    }

    private static void SetStripOddColor(ColorScheme colorScheme)
    {
        if (colorScheme == ColorScheme.Black)
        {
            StripOddColor = LightBackColor;
        }
        else
        {
            StripOddColor = Color.FromArgb(240, 240, 240);
        }
    }

    /// <summary>
    /// Linear mix per channel: amount 1 yields color and 0 yields backColor. Each channel is
    /// truncated by the byte cast, not rounded, and alpha is not carried over, so the result is
    /// always fully opaque. Example: red (255, 0, 0) over white (255, 255, 255) at 0.5 gives R =
    /// 255, G = B = 127.5 truncated to 127.
    /// </summary>
    public static Color Blend(Color color, Color backColor, double amount)
    {
        byte r = (byte)((color.R * amount) + backColor.R * (1 - amount));
        byte g = (byte)((color.G * amount) + backColor.G * (1 - amount));
        byte b = (byte)((color.B * amount) + backColor.B * (1 - amount));
        return Color.FromArgb(r, g, b);
    }

    

    



    /// <summary>
    /// Extension that compares the four ARGB channels, alpha included despite the name. Color's own
    /// equality also compares known-color identity and name, so Color.White would not equal
    /// Color.FromArgb(255, 255, 255) there; this comparison lets the Check* methods match colors
    /// whatever way they were created.
    /// </summary>
    public static bool RgbEqual(this Color color, Color other)
    {
        return color.A == other.A && color.B == other.B
            && color.G == other.G && color.R == other.R;
    }


    /// <summary>
    /// Maps a chart background kept under the other scheme: white becomes ChartBackColor on Black,
    /// the (60, 60, 60) grey becomes white elsewhere, and any other color passes through unchanged.
    /// </summary>
    public static Color CheckChartBackColor(Color color)
    {
        if (CurrentColorScheme == ColorScheme.Black)
        {
            if (color.RgbEqual(Color.White))
            {
                return ChartBackColor;
            }
        }
        else
        {
            if (color.RgbEqual(Color.FromArgb(60, 60, 60)))
            {
                return Color.White;
            }
        }
        return color;
    }


    /// <summary>
    /// Black borders on the Black scheme and white borders on other schemes are replaced by
    /// LightBorderColor; all other colors are returned as given.
    /// </summary>
    public static Color CheckChartBorderColor(Color color)
    {
        if (CurrentColorScheme == ColorScheme.Black)
        {
            if (color.RgbEqual(Color.Black))
            {
                return LightBorderColor;
            }
        }
        else
        {
            if (color.RgbEqual(Color.White))
            {
                return LightBorderColor;
            }
        }
        return color;
    }

    /// <summary>
    /// On Black, both pure black and the (26, 26, 26) dark grey are switched to ForeColor;
    /// elsewhere only white is, and everything else passes through.
    /// </summary>
    public static Color CheckChartTextColor(Color color)
    {
        if (CurrentColorScheme == ColorScheme.Black)
        {
            if (color.RgbEqual(Color.Black) 
                || color.RgbEqual(Color.FromArgb(26, 26, 26)))
            {
                return ForeColor;
            }
        }
        else
        {
            if (color.RgbEqual(Color.White))
            {
                return ForeColor;
            }
        }
        return color;
    }

    /// <summary>
    /// Lime and white swap with the scheme: a lime up bar becomes white on Black, and a white one
    /// becomes lime on other schemes, so switching back and forth restores the original color.
    /// </summary>
    public static Color CheckChartBarUpColor(Color color)
    {
        if (CurrentColorScheme == ColorScheme.Black)
        {
            if (color.RgbEqual(Color.Lime))
            {
                return Color.White;
            }
        }
        else
        {
            if (color.RgbEqual(Color.White))
            {
                return Color.Lime;
            }
        }
        return color;
    }

    /// <summary>
    /// Counterpart of CheckChartBarUpColor for down bars, swapping coral and black.
    /// </summary>
    public static Color CheckChartBarDownColor(Color color)
    {
        if (CurrentColorScheme == ColorScheme.Black)
        {
            if (color.RgbEqual(Color.Coral))
            {
                return Color.Black;
            }
        }
        else
        {
            if (color.RgbEqual(Color.Black))
            {
                return Color.Coral;
            }
        }
        return color;
    }

    /// <summary>
    /// Exchanges the bid color between its two settings: on Black a color equal to BidColor's light
    /// slot becomes the Black slot, and on other schemes the reverse; a color matching neither
    /// passes through. Both settings are read at call time, so edits made through BidColor take
    /// effect on the next call.
    /// </summary>
    public static Color CheckBidColor(Color color)
    {
        if (CurrentColorScheme == ColorScheme.Black)
        {
            if (color.RgbEqual(Settings.Default.BidColor))
            {
                return Settings.Default.BidColorBlack;
            }
        }
        else
        {
            if (color.RgbEqual(Settings.Default.BidColorBlack))
            {
                return Settings.Default.BidColor;
            }
        }
        return color;
    }

    /// <summary>
    /// Same exchange as CheckBidColor, using the ask settings pair.
    /// </summary>
    public static Color CheckAskColor(Color color)
    {
        if (CurrentColorScheme == ColorScheme.Black)
        {
            if (color.RgbEqual(Settings.Default.AskColor))
            {
                return Settings.Default.AskColorBlack;
            }
        }
        else
        {
            if (color.RgbEqual(Settings.Default.AskColorBlack))
            {
                return Settings.Default.AskColor;
            }
        }
        return color;
    }

    /// <summary>
    /// Per-scheme setting: reads and writes the Black slot while the Black scheme is active and the
    /// plain slot otherwise, so a value set under one scheme is not seen under the other. The
    /// setter only changes Settings.Default; this class never saves the settings.
    /// </summary>
    public static Color UpPriceColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.UpPriceColorBlack;
            }
            else
            {
                return Settings.Default.UpPriceColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.UpPriceColorBlack = value;
            }
            else
            {
                Settings.Default.UpPriceColor = value;
            }
        }
    }

    /// <summary>
    /// Same Black/plain setting pair pattern as UpPriceColor.
    /// </summary>
    public static Color DownPriceColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.DownPriceColorBlack;
            }
            else
            {
                return Settings.Default.DownPriceColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.DownPriceColorBlack = value;
            }
            else
            {
                Settings.Default.DownPriceColor = value;
            }
        }
    }

    public static Color HighColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.HighColorBlack;
            }
            else
            {
                return Settings.Default.HighColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.HighColorBlack = value;
            }
            else
            {
                Settings.Default.HighColor = value;
            }
        }
    }

    public static Color LowColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.LowColorBlack;
            }
            else
            {
                return Settings.Default.LowColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.LowColorBlack = value;
            }
            else
            {
                Settings.Default.LowColor = value;
            }
        }
    }

    /// <summary>
    /// BidColor and AskColor use the same setting pairs that CheckBidColor and CheckAskColor
    /// compare against.
    /// </summary>
    public static Color BidColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.BidColorBlack;
            }
            else
            {
                return Settings.Default.BidColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.BidColorBlack = value;
            }
            else
            {
                Settings.Default.BidColor = value;
            }
        }
    }

    public static Color AskColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.AskColorBlack;
            }
            else
            {
                return Settings.Default.AskColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.AskColorBlack = value;
            }
            else
            {
                Settings.Default.AskColor = value;
            }
        }
    }

    public static Color OwnBuyColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.OwnBuyColorBlack;
            }
            else
            {
                return Settings.Default.OwnBuyColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.OwnBuyColorBlack = value;
            }
            else
            {
                Settings.Default.OwnBuyColor = value;
            }
        }
    }

    public static Color OwnSellColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.OwnSellColorBlack;
            }
            else
            {
                return Settings.Default.OwnSellColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.OwnSellColorBlack = value;
            }
            else
            {
                Settings.Default.OwnSellColor = value;
            }
        }
    }

    /// <summary>
    /// A single setting shared by all schemes, unlike the paired colors around it; ExpandedColor
    /// and AuctionColor follow the same pattern.
    /// </summary>
    public static Color SpredColor
    {
        get
        {
            return Settings.Default.SpredColor;
        }
        set
        {
            Settings.Default.SpredColor = value;
        }
    }

    public static Color ExpandedColor
    {
        get
        {
            return Settings.Default.ExpandedColor;
        }
        set
        {
            Settings.Default.ExpandedColor = value;
        }
    }

    public static Color AuctionColor
    {
        get
        {
            return Settings.Default.AuctionColor;
        }
        set
        {
            Settings.Default.AuctionColor = value;
        }
    }

    /// <summary>
    /// The order-state colors below each keep a Black and a plain setting, chosen by
    /// CurrentColorScheme as in UpPriceColor.
    /// </summary>
    public static Color ActiveOrderColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.ActiveOrderColorBlack;
            }
            else
            {
                return Settings.Default.ActiveOrderColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.ActiveOrderColorBlack = value;
            }
            else
            {
                Settings.Default.ActiveOrderColor = value;
            }
        }
    }

    public static Color PartialOrderColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.PartialOrderColorBlack;
            }
            else
            {
                return Settings.Default.PartialOrderColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.PartialOrderColorBlack = value;
            }
            else
            {
                Settings.Default.PartialOrderColor = value;
            }
        }
    }

    public static Color FilledOrderColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.FilledOrderColorBlack;
            }
            else
            {
                return Settings.Default.FilledOrderColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.FilledOrderColorBlack = value;
            }
            else
            {
                Settings.Default.FilledOrderColor = value;
            }
        }
    }

    public static Color CanceledOrderColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.CanceledOrderColorBlack;
            }
            else
            {
                return Settings.Default.CanceledOrderColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.CanceledOrderColorBlack = value;
            }
            else
            {
                Settings.Default.CanceledOrderColor = value;
            }
        }
    }

    public static Color RejectedOrderColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.RejectedOrderColorBlack;
            }
            else
            {
                return Settings.Default.RejectedOrderColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.RejectedOrderColorBlack = value;
            }
            else
            {
                Settings.Default.RejectedOrderColor = value;
            }
        }
    }

    /// <summary>
    /// Per-scheme settings pair; separate from the cached CustomPositiveColor and
    /// CustomNegativeColor, which the handler computes and which the user cannot change.
    /// </summary>
    public static Color PositiveValueColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.PositiveValueColorBlack;
            }
            else
            {
                return Settings.Default.PositiveValueColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.PositiveValueColorBlack = value;
            }
            else
            {
                Settings.Default.PositiveValueColor = value;
            }
        }
    }

    public static Color NegativeValueColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.NegativeValueColorBlack;
            }
            else
            {
                return Settings.Default.NegativeValueColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.NegativeValueColorBlack = value;
            }
            else
            {
                Settings.Default.NegativeValueColor = value;
            }
        }
    }

    /// <summary>
    /// Trade-side colors use the same Black/plain setting pairs, including CnlTradeColor and
    /// CorrTradeColor below.
    /// </summary>
    public static Color BuyTradeColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.BuyTradeColorBlack;
            }
            else
            {
                return Settings.Default.BuyTradeColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.BuyTradeColorBlack = value;
            }
            else
            {
                Settings.Default.BuyTradeColor = value;
            }
        }
    }

    public static Color SellTradeColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.SellTradeColorBlack;
            }
            else
            {
                return Settings.Default.SellTradeColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.SellTradeColorBlack = value;
            }
            else
            {
                Settings.Default.SellTradeColor = value;
            }
        }
    }

    public static Color CnlTradeColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.CnlTradeColorBlack;
            }
            else
            {
                return Settings.Default.CnlTradeColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.CnlTradeColorBlack = value;
            }
            else
            {
                Settings.Default.CnlTradeColor = value;
            }
        }
    }

    public static Color CorrTradeColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.CorrTradeColorBlack;
            }
            else
            {
                return Settings.Default.CorrTradeColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.CorrTradeColorBlack = value;
            }
            else
            {
                Settings.Default.CorrTradeColor = value;
            }
        }
    }

    


    /// <summary>
    /// Same per-scheme setting pair as the other order colors.
    /// </summary>
    public static Color PendingOrderColor
    {
        get
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                return Settings.Default.PendingOrderColorBlack;
            }
            else
            {
                return Settings.Default.PendingOrderColor;
            }
        }
        set
        {
            if (CurrentColorScheme == ColorScheme.Black)
            {
                Settings.Default.PendingOrderColorBlack = value;
            }
            else
            {
                Settings.Default.PendingOrderColor = value;
            }
        }
    }

}
