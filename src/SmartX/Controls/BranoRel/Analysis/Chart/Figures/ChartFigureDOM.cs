/*
 * Draws an order-book snapshot as horizontal volume bars along the chart's price axis, one bar per
 * price level, anchored to the chart's right or left edge according to AxisPosition. SetSnapshot
 * supplies the data, and SetSecurity supplies the instrument used to convert lots into volume;
 * painting and scaling do nothing until both are present. OnCalculateScale reports the price range
 * of the shown levels, and OnPaint scales every bar against a single maximum volume shared by both
 * sides. An optional label marks the largest level on each side. Colour setters and template
 * loading rebuild the cached brushes through CalculateColors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.Helpers;
using PelteTra;
using PelraTro.Model;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    [SmartAssembly.Attributes.DoNotObfuscate]
    [Description("Очередь заявок")]
    internal class ChartFigureDOM : ChartFigure, IDisposable
    {
        private static readonly Color DefaultTextForeColor = Color.Blue;
        private const int DefaultTransparencyPercent = 50;
        /// <summary>
        /// Clamped to 0..100 by the property; 0 gives opaque bars and 100 gives fully transparent
        /// ones.
        /// </summary>
        private int transparencyPercent;
        private const int DefaultWidthPercent = 30;


        public static string FigureName = L.T("Очередь заявок");


        private Color bidColor;
        private Color bidColorTransperant;
        private Brush bidBrush;

        private Color askColor;
        private Color askColorTransperant;
        private Brush askBrush;

        /// <summary>
        /// Held until SetSnapshot, SetSecurity or Dispose replaces it, and each of these calls
        /// RemoveReference on it first.
        /// </summary>
        private DomSnapshot currentSnapshot;

        /// <summary>
        /// Percent of ChartBox.Width given to the longest bar, kept within 1..100 by the property.
        /// </summary>
        private float widthPercent;

        private readonly StringFormat sformat;

        private Color textForeColor;
        private Color textBackColor;
        private Pen textBackPen;
        private SolidBrush textBackBrush;
        private SolidBrush textForeBrush;
        /// <summary>
        /// Painting is skipped while this is null, and it also feeds the lot-to-volume conversion
        /// in the max-volume label.
        /// </summary>
        private Security security = null;

        public ChartFigureDOM(string name)
            : base(name)
        {
            Unique = true;
            // Starts with the figure left out of Y autoscaling; AutoScaleY reads and writes this
            // same flag.
            EnableScale = false;
            bidColor = ColorThemeManager.BidColor;
            askColor = ColorThemeManager.AskColor;
            transparencyPercent = DefaultTransparencyPercent;
            AxisPosition = FigureAxisPosition.Right;
            DomDisplayType = DomDisplayType.LevelVolume;

            widthPercent = DefaultWidthPercent;

            // Label text starts at the left of its rectangle, is centred vertically on the level
            // price, and is not clipped to the box.
            sformat = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoClip
            };


            TextForeColor = DefaultTextForeColor;
            ShowText = true;

            CalculateColors();
        }

        public ChartFigureDOM()
            : this(FigureName)
        {
        }

        #region Свойства
        [DisplayName("Цвет бида")]
        [Description("Цвет бида")]
        [Category("Цвета")]
        public Color BidColor
        {
            get => bidColor;
            set
            {
                bidColor = value;
                CalculateColors();
            }
        }

        [DisplayName("Цвет аска")]
        [Description("Цвет аска")]
        [Category("Цвета")]
        public Color AskColor
        {
            get => askColor;
            set
            {
                askColor = value;
                CalculateColors();
            }
        }

        [DisplayName("Цвет текста")]
        [Description("Цвет текста")]
        [Category("Цвета")]
        public Color TextForeColor
        {
            get => textForeColor;
            set
            {
                textForeColor = value;
                CalculateColors();
            }
        }

        [DisplayName("Ширина %")]
        [Description("Ширина очереди заявок в процентах от ширины графика")]
        public float WidthPercent
        {
            get => widthPercent;
            set
            {
                // Out-of-range input is clamped rather than rejected, so 150 is stored as 100 and
                // 0 as 1.
                float newWidthPercent = Math.Max(1, Math.Min(100, value));
                widthPercent = newWidthPercent;
            }
        }

        [DisplayName("Положение")]
        [Description("С какой стороны графика показывать очередь заявок")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public FigureAxisPosition AxisPosition
        {
            get;
            set;
        }

        [DisplayName("Вид")]
        [Description("Вид представления очереди заявок")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public DomDisplayType DomDisplayType
        {
            get;
            set;
        }

        [DisplayName("Глубина")]
        [Description("Количество отображаемых уровней спроса и предложения (0 = все уровни)")]
        public int LevelsCount
        {
            get;
            set;
        }

        [DisplayName("Максимальный объем")]
        [Description("Отображать максимальный объем спроса и предложения")]
        public bool ShowText
        {
            get;
            set;
        }

        [DisplayName("Прозрачность")]
        [Description("Прозрачность очереди заявок в %")]
        public int TransparencyPercent
        {
            get => transparencyPercent;
            set
            {
                int calculated = Math.Max(0, Math.Min(100, value));
                // Returning on an unchanged value avoids rebuilding all the brushes.
                if (calculated == transparencyPercent)
                {
                    return;
                }
                transparencyPercent = calculated;
                CalculateColors();
            }
        }

        [DisplayName("Автомасштаб")]
        [Description("Влияет ли отображение очереди заявок на автомасштаб по оси Y")]
        public bool AutoScaleY
        {
            get => EnableScale;
            set => EnableScale = value;
        }

        public void SetSnapshot(DomSnapshot snapshot)
        {
            // Any earlier snapshot is released before the new one is stored, so at most one is
            // held at a time.
            if (currentSnapshot != null)
                currentSnapshot.RemoveReference();

            currentSnapshot = snapshot;
        }
        public void SetSecurity(Security sec)
        {
            // Changing the instrument drops the current snapshot, so nothing is drawn until a new
            // one arrives through SetSnapshot.
            if (currentSnapshot != null)
                currentSnapshot.RemoveReference();

            currentSnapshot = null;
            security = sec;
        }
        #endregion

        #region Реализация абстрактных методов
        protected internal override void OnCalculateScale()
        {
            // An empty book on both sides leaves the scale untouched, because there is no price to
            // report.
            if (currentSnapshot == null || security == null
                || (currentSnapshot.SortedBids.Length == 0 && currentSnapshot.SortedAsks.Length == 0))
            {
                return;
            }

            int bidsCount = GetLevelCount(currentSnapshot.SortedBids);
            int asksCount = GetLevelCount(currentSnapshot.SortedAsks);

            // Treats the last shown bid as the lowest price and the last shown ask as the highest,
            // so both sides must be ordered outward from the spread. If one side is empty, the
            // other side's first price stands in for it. For example, with bids 100, 99, 98, asks
            // 101, 102 and LevelsCount 2, the range is 99 to 102.
            float minRate = (float)(bidsCount > 0 ? currentSnapshot.SortedBids[bidsCount - 1].Price : currentSnapshot.SortedAsks[0].Price);
            float maxRate = (float)(asksCount > 0 ? currentSnapshot.SortedAsks[asksCount - 1].Price : currentSnapshot.SortedBids[0].Price);

            SetScaleValue(minRate, maxRate);
        }

        protected internal override void OnPaint(Graphics g)
        {
            if (g == null || currentSnapshot == null || security == null)
            {
                return;
            }

            int bidsCount = GetLevelCount(currentSnapshot.SortedBids);
            int asksCount = GetLevelCount(currentSnapshot.SortedAsks);

            // Maximum bar length in pixels, for example 800 px at 30% gives 240 px.
            int boxWidthPixels = (int)(ChartBox.Width * (WidthPercent / 100));

            StakanVolumeInfo maxVolumeInfo;
            // In per-level mode, DomHelper picks the largest single level within the depth limit.
            // In cumulative mode, the last shown level of each side carries the largest running
            // sum, so its index and SumVolume are used directly. An empty side gets index -1 and
            // volume 0.
            if (DomDisplayType == DomDisplayType.LevelVolume)
            {
                maxVolumeInfo = DomHelper.GetMaxVolumeInfo(currentSnapshot, LevelsCount);
            }
            else
            {
                maxVolumeInfo = new StakanVolumeInfo
                {
                    MaxBidsVolumeIndex = bidsCount - 1,
                    MaxAsksVolumeIndex = asksCount - 1,
                };
                maxVolumeInfo.MaxBidsVolume = maxVolumeInfo.MaxBidsVolumeIndex >= 0
                    ? currentSnapshot.SortedBids[maxVolumeInfo.MaxBidsVolumeIndex].SumVolume
                    : 0;
                maxVolumeInfo.MaxAsksVolume = maxVolumeInfo.MaxAsksVolumeIndex >= 0
                    ? currentSnapshot.SortedAsks[maxVolumeInfo.MaxAsksVolumeIndex].SumVolume
                    : 0;
                // Both sides are scaled against the larger of the two maxima, so bid and ask bar
                // lengths stay comparable.
                maxVolumeInfo.MaxVolume = Math.Max(maxVolumeInfo.MaxBidsVolume, maxVolumeInfo.MaxAsksVolume);
            }

            DrawLevels(true, bidsCount, boxWidthPixels, maxVolumeInfo.MaxVolume, g);
            DrawLevels(false, asksCount, boxWidthPixels, maxVolumeInfo.MaxVolume, g);

            if (!ShowText)
            {
                return;
            }

            DrawMaxVolumeText(currentSnapshot.SortedBids, boxWidthPixels, maxVolumeInfo.MaxBidsVolumeIndex,
                maxVolumeInfo.MaxBidsVolume, maxVolumeInfo.MaxVolume, g);
            DrawMaxVolumeText(currentSnapshot.SortedAsks, boxWidthPixels, maxVolumeInfo.MaxAsksVolumeIndex,
                maxVolumeInfo.MaxAsksVolume, maxVolumeInfo.MaxVolume, g);
        }

        private void DrawLevels(bool isBids, int count, int boxWidthPixels, double maxVolume, Graphics graphics)
        {
            // A zero maximum would divide by zero below, so nothing is drawn in that case.
            if (maxVolume <= 0d || count <= 0)
            {
                return;
            }

            ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper levels = isBids ? currentSnapshot.SortedBids : currentSnapshot.SortedAsks;

            Brush brush = isBids ? bidBrush : askBrush;

            double step = ChartBox.ChartManager.Symbol.MinStep;

            for (int i = 0; i < count; ++i)
            {
                DomLevel level = levels[i];
                double volume = DomDisplayType == DomDisplayType.LevelVolume ? level.Volume : level.SumVolume;

                // Bar length is proportional to the level volume, for example 240 px × 50 / 200
                // gives 60 px. On the right side the bar then starts at ChartBox.Width − 60.
                float xFloat = (float)(boxWidthPixels * (volume / maxVolume));
                int x = AxisPosition == FigureAxisPosition.Right ? ChartBox.Width - (int)xFloat : 0;
                // The bar covers half a price step on each side of the level price, so adjacent
                // levels meet edge to edge. Its height is kept at least 1 px when the step maps to
                // less than a pixel.
                int yPrice = ChartBox.GetY((float)(level.Price + (step / 2)));
                int yPrev = ChartBox.GetY((float)(level.Price - (step / 2)));
                int height = Math.Max(yPrev - yPrice, 1);

                graphics.FillRectangle(brush, x, yPrice, xFloat, height);
            }
        }

        private void DrawMaxVolumeText(ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper levels, int boxWidthPixels, int maxVolumeIndex,
            double maxLevelVolume, double maxVolume, Graphics graphics)
        {
            // A side with no levels (index -1) or an empty book gets no label.
            if (maxVolume <= 0d || maxVolumeIndex < 0)
            {
                return;
            }

            DomLevel maxVolumeLevel = levels[maxVolumeIndex];

            // The stored value is in lots and is converted to instrument volume through the
            // security before formatting.
            string volumeText = FormatHelper.ToNumericString(SecurityHelper.GetVolumeFromLots(security, maxLevelVolume), null, 6);

            float barWidth = (float)(boxWidthPixels * (maxLevelVolume / maxVolume));
            SizeF textSize = graphics.MeasureString(volumeText, ChartManager.TextFont);

            // The label sits just beyond the outer end of the largest bar. On the right side it is
            // shifted left by the bar length plus the text width, and on the left side it starts
            // where the bar ends.
            int x = AxisPosition == FigureAxisPosition.Right ? ChartBox.Width - (int)(barWidth + textSize.Width) : (int)barWidth;
            // Subtracting half the text height centres the label on the level price.
            int y = ChartBox.GetY((float)maxVolumeLevel.Price) - (int)textSize.Height / 2;

            RectangleF rfText = new RectangleF(x, y, textSize.Width, textSize.Height);

            Rectangle r1 = new Rectangle(x, y, (int)textSize.Width, (int)textSize.Height);


            // A filled background in the inverted text colour, outlined in the text colour, keeps
            // the label readable over bars and candles.
            graphics.FillRectangle(textBackBrush, r1);
            graphics.DrawRectangle(textBackPen, r1);

            graphics.DrawString(volumeText, ChartManager.TextFont, textForeBrush, rfText, sformat);
        }

        private int GetLevelCount(ConcurrentArraySegment<DomLevel>.ArrayChunkWrapper levels)
        {
            // A LevelsCount of 0 means all levels; otherwise it caps the depth, for example 10
            // requested with 4 available gives 4.
            return LevelsCount == 0 ? levels.Length : Math.Min(LevelsCount, levels.Length);
        }
        #endregion

        private void CalculateColors()
        {
            // Alpha is derived from transparency, for example 50% gives Math.Round(127.5) = 128,
            // because rounding goes to the even integer. The same alpha is applied to the bid
            // bars, the ask bars and the label background.
            int bidColorTransperantAlpha = (int)Math.Round(255 * (1 - (transparencyPercent / 100d)));

            bidColorTransperant = Color.FromArgb(bidColorTransperantAlpha, bidColor);
            askColorTransperant = Color.FromArgb(bidColorTransperantAlpha, askColor);

            bidBrush = new SolidBrush(bidColorTransperant);

            askBrush = new SolidBrush(askColorTransperant);

            // The text brush and the outline pen use the text colour at full opacity, independent
            // of the transparency setting.
            textForeBrush = new SolidBrush(textForeColor);

            // The background is the RGB complement of the text colour, so the default blue
            // (0,0,255) gives yellow (255,255,0).
            textBackColor = Color.FromArgb(bidColorTransperantAlpha, 255 - textForeColor.R, 255 - textForeColor.G, 255 - textForeColor.B);
            textBackBrush = new SolidBrush(textBackColor);

            textBackPen = new Pen(textForeColor);
        }

        #region Важные переопределенные методы
        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);
            // Enums are written by name so that OnLoadTemplate can restore them with Enum.Parse.
            nodeManager.SetAttribute("BidColor", BidColor);
            nodeManager.SetAttribute("AskColor", AskColor);
            nodeManager.SetAttribute("WidthPercent", WidthPercent);
            nodeManager.SetAttribute("AxisPosition", AxisPosition.ToString());
            nodeManager.SetAttribute("DomDisplayType", DomDisplayType.ToString());
            nodeManager.SetAttribute("LevelsCount", LevelsCount);
            nodeManager.SetAttribute("ShowText", ShowText);
            nodeManager.SetAttribute("TextForeColor", TextForeColor);
            nodeManager.SetAttribute("TransparencyPercent", TransparencyPercent);
            nodeManager.SetAttribute("AutoScaleY", AutoScaleY);
            nodeManager.SetAttribute("LevelsCount", LevelsCount);
        }
        
        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            // Fields are set directly to skip each setter's brush rebuild, and the brushes are
            // rebuilt once by CalculateColors after all values are read. Any missing attribute
            // falls back to the default given in its call.
            bidColor = nodeManager.GetAttributeColor("BidColor", ColorThemeManager.BidColor);
            askColor = nodeManager.GetAttributeColor("AskColor", ColorThemeManager.AskColor);
            widthPercent = nodeManager.GetAttributeFloat("WidthPercent", DefaultWidthPercent);
            AxisPosition = (FigureAxisPosition)Enum.Parse(typeof(FigureAxisPosition), nodeManager.GetAttributeString("AxisPosition", "Right"));
            DomDisplayType = (DomDisplayType)Enum.Parse(typeof(DomDisplayType), nodeManager.GetAttributeString("DomDisplayType", "LevelVolume"));
            ShowText = nodeManager.GetAttributeBoolean("ShowText", true);
            textForeColor = nodeManager.GetAttributeColor("TextForeColor", DefaultTextForeColor);
            transparencyPercent = nodeManager.GetAttributeInt32("TransparencyPercent", DefaultTransparencyPercent);
            AutoScaleY = nodeManager.GetAttributeBoolean("AutoScaleY", false);
            LevelsCount = nodeManager.GetAttributeInt32("LevelsCount", 0);

            CalculateColors();

            // The base template state is restored only after this figure's own settings and
            // brushes are in place.
            base.OnLoadTemplate(nodeManager);
        }


        #endregion

        #region Вспомогательные методы
        public void BarsLoaded(Security sec)
        {

        }
        #endregion

        public void Dispose()
        {
            // Releases the held snapshot so this figure keeps no reference to it after disposal.
            if (currentSnapshot != null)
                currentSnapshot.RemoveReference();

            currentSnapshot = null;
        }

        public void UpdateStyle()
        {
            // Assigning through the properties, rather than the fields, rebuilds the brushes with
            // the current theme's colours.
            this.BidColor = ColorThemeManager.BidColor;
            this.AskColor = ColorThemeManager.AskColor;
        }
    }
}
