/*
 * Draws a market profile, a horizontal histogram of traded volume per price level, over a chosen
 * span of recent bars on a chart box. SetSecurity marks the figure as loading and drops the
 * current MarketProfileCalculator. BarsLoaded then clears that flag and rebuilds the calculator
 * through InitCalculatorFromBars, which sizes the span with CalculateBarsCount from StartPoint.
 * After that, SetNewBar feeds closed bars and ticks into it. OnPaint draws the levels, volume
 * labels, selected level, mouse tooltip and span start line, and recomputes the value area on a
 * throttled timer. Property setters either rebuild the calculator or rebuild brushes, and template
 * save and load persist the settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PelteTra;
using PelraTro.Collections;
using PelraTro.Model;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.Helpers;
using Bar = PelraTro.Model.Bar;


namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
    /// <summary>
    /// Holds at most one MarketProfileCalculator in currentCalculator and disposes it before
    /// building another, on a security change and in Dispose. Scaling, painting and hit testing all
    /// return early while it is null, while loading is set or while barsCountCalc is 1 or less.
    /// </summary>
    [DoNotObfuscateAttribute()]
    [Description("Профиль рынка")]
    internal class ChartFigureClusterAnalysis : ChartFigure, IDisposable
    {
        /// <summary>
        /// Picks where the profile's span begins. CLPeriod takes the last BarsCount bars, CLADay
        /// the bars after the newest change of calendar day, and CLADate the bars from BarsDate
        /// onward.
        /// </summary>
        public enum CLANStartPoint
        {
            [EnumDisplayName("Период")]
            CLPeriod,
            [EnumDisplayName("Начало дня")]
            CLADay,
            [EnumDisplayName("Дата")]
            CLADate
        }

        /// <summary>
        /// Fifty percent transparency becomes alpha 128 in CalculateColors, because 127.5 rounds to
        /// even.
        /// </summary>
        private const int DefaultTransparencyPercent = 50;
        private const int DefaultWidthPercent = 30;
        private const int DefaultBarsCount = 50;
        private const int DefaultStep = 5;
        private static readonly Color DefaultTextForeColor = Color.Blue;
        private const FigureAxisPosition DefaultAxisPosition = FigureAxisPosition.Left;
        /// <summary>
        /// An instance field, so it holds the date on which this figure was constructed and is the
        /// fallback when a template has no BarsDate.
        /// </summary>
        private DateTime DefaultDate = DateTime.Now.Date;

        public static string FigureName = L.T("Профиль рынка");

        /// <summary>
        /// Next moment at which OnPaint may call RecalculateValueArea; it starts at
        /// DateTime.MinValue, so the first paint always recalculates.
        /// </summary>
        private DateTime valueAreaNextRefresh;
        /// <summary>
        /// Replaced by CalculateValueAreaRefreshPeriod each time a calculator is built.
        /// </summary>
        private int valueAreaRefreshPeriodSec = 1;

        /// <summary>
        /// Used as the span length only for CLPeriod, but also gates calculator creation and sets
        /// the refresh period.
        /// </summary>
        private int barsCount;
        private CLANStartPoint startPoint;
        private DateTime barsDate;
        /// <summary>
        /// Height of one profile level as a count of the symbol's MinStep.
        /// </summary>
        private int step;

        private Color barColor;
        /// <summary>
        /// Colors with the shared transparency alpha applied; CalculateColors rebuilds them and
        /// their brushes together.
        /// </summary>
        private Color barColorTransperant;
        private Brush barBrush;

        private Color maxVolumeColor;
        private Color maxVolumeColorTransperant;
        private Brush maxVolumeBrush;

        private Color valueAreaColor;
        private Color valueAreaColorTransperant;
        private Brush valueAreaBrush;

        private Color expectedPriceColor;
        private Color expectedPriceColorTransperant;
        private Brush expectedPriceBrush;

        private MarketProfileCalculator currentCalculator;
        private float widthPercent;
        private int transparencyPercent;
        private readonly StringFormat sformat;
        private Color textForeColor;
        private Color textBackColor;
        private Pen textBackPen;
        private SolidBrush textBackBrush;
        private SolidBrush textForeBrush;
        private Security security;
        private bool loading;
        /// <summary>
        /// Level marked with two horizontal lines; it follows the max-volume level on every paint
        /// until a click on a bar sets mouseClicked.
        /// </summary>
        private MarketProfileLevel? currentSelectedLevel;
        /// <summary>
        /// Level under the cursor, refreshed by mouse moves and clicks and null when the cursor is
        /// off every bar; CheckFigure reports a hit from it.
        /// </summary>
        private MarketProfileLevel? currentMouseLevel;
        private Point mousePosition;
        private readonly ChartFigureComment comment;
        private bool mouseClicked;
        private Pen horizontalLinePen;
        private Pen verticalLinePen;
        private Pen selectedLevelPen;
        /// <summary>
        /// Span length from the last CalculateBarsCount run, not clamped to the loaded bar count; 1
        /// or less disables drawing and hit testing.
        /// </summary>
        private int barsCountCalc;

        public ChartFigureClusterAnalysis(string name)
            : base(name)
        {
            PropertyEnable = true;
            Unique = true;

            EnableScale = false;
            ShowTooltip = true;
            ShowHorizontalLines = true;
            ShowVerticalLine = true;
            ShowText = true;

            AxisPosition = DefaultAxisPosition;

            barsCount = DefaultBarsCount;
            barsDate = DefaultDate;
            step = DefaultStep;

            barColor = ColorThemeManager.MarketProfileBarColor;
            maxVolumeColor = ColorThemeManager.MarketProfileMaxVolumeColor;
            valueAreaColor = ColorThemeManager.MarketProfileValueAreaColor;
            expectedPriceColor = ColorThemeManager.MarketProfileExpectedPriceColor;

            transparencyPercent = DefaultTransparencyPercent;
            comment = new ChartFigureComment("");
            widthPercent = DefaultWidthPercent;
            sformat = new StringFormat()
                      {
                          Alignment = StringAlignment.Near,
                          LineAlignment = StringAlignment.Center,
                          FormatFlags = StringFormatFlags.NoWrap
                      };
            // Goes through the property, so CalculateColors already runs here; the theme colors
            // and transparencyPercent must be assigned before this line.
            TextForeColor = DefaultTextForeColor;
            // Placeholder pen; BarsLoaded replaces it with one whose color is derived from the
            // chart background.
            verticalLinePen = new Pen(Color.FromArgb(90, Color.Gray)) { Width = 6f };
            horizontalLinePen = new Pen(ColorThemeManager.ForeColor);
            selectedLevelPen = new Pen(ColorThemeManager.ForeColor) { DashStyle = DashStyle.Dash, Width = 2f };

            CalculateColors();
        }

        /// <summary>
        /// Re-reads the theme colors through the properties, each of which rebuilds the brushes,
        /// and recreates the two pens that follow the theme foreground.
        /// </summary>
        public void UpdateStyle()
        {
            ValueAreaColor = ColorThemeManager.MarketProfileValueAreaColor;
            BarColor = ColorThemeManager.MarketProfileBarColor;
            MaxVolumeColor = ColorThemeManager.MarketProfileMaxVolumeColor;
            ExpectedPriceColor = ColorThemeManager.MarketProfileExpectedPriceColor;
            horizontalLinePen = new Pen(ColorThemeManager.ForeColor);
            selectedLevelPen = new Pen(ColorThemeManager.ForeColor) { DashStyle = DashStyle.Dash, Width = 2f };
        }

        /// <summary>
        /// Обновляет расчеты на новом баре
        /// </summary>
        /// <param name="newBar">Новый бар</param>
        /// <param name="closedBar">Закрытый бар</param>
        public void SetNewBar(Bar newBar, Bar? closedBar)
        {
            // Bars arriving while loading are ignored because BarsLoaded rebuilds the profile from
            // the whole series.
            if (!Visible || loading || currentCalculator == null || security == null)
                return;

            // The closed bar is committed before the new bar's close and volume go in as a tick.
            if (closedBar != null)
                currentCalculator.CloseCurrentBar(closedBar.Value);

            currentCalculator.AddTick(newBar.Close, newBar.Volume);
        }

        public ChartFigureClusterAnalysis()
            : this(FigureName)
        {
        }

        /// <summary>
        /// Начали заполнение баров для данного инструмента
        /// </summary>
        /// <param name="sec"></param>
        public void SetSecurity(Security sec)
        {
            // Sets loading so that SetNewBar, painting, scaling and VisibleChanged stand idle
            // until BarsLoaded runs, and clears the click so the selection falls back to the
            // max-volume level.
            loading = true;
            mouseClicked = false;

            if (currentCalculator != null)
                currentCalculator.Dispose();

            currentCalculator = null;
            security = sec;
        }

        /// <summary>
        /// Закончили заполнение баров для данного инструмента и сейчас будут поступать исторические бары
        /// или новые бары или и исторические и новые бары одновременно
        /// </summary>
        /// <param name="sec"></param>
        public void BarsLoaded(Security sec)
        {
            // Clears loading first, then builds the profile from the bars already on the chart.
            loading = false;
            InitCalculatorFromBars();

            var areaColor = ChartBox.ChartManager.Style.BackColor;
            // Each channel is the distance of a fixed value from the background channel, at alpha
            // 90. A white background (255,255,255) gives (55,65,25), and a black one gives
            // (200,190,230).
            verticalLinePen = new Pen(Color.FromArgb(90, Math.Abs(200 - areaColor.R), Math.Abs(190 - areaColor.G), Math.Abs(230 - areaColor.B))) { Width = 6f };
        }

        protected override void VisibleChanged()
        {
            // While loading, the rebuild is left to BarsLoaded.
            if (loading)
                return;

            InitCalculatorFromBars();
        }

        /// <summary>
        /// Делает расчет всех уровней исходя из уже загруженных баров
        /// </summary>
        public bool InitCalculatorFromBars()
        {
            // The old calculator is disposed before any early return, and the field is cleared so
            // no exit keeps pointing at it.
            if (currentCalculator != null)
                currentCalculator.Dispose();
            currentCalculator = null;

            // A hidden figure keeps no calculator; becoming visible again triggers VisibleChanged,
            // which rebuilds it.
            if (!Visible)
            {
                currentCalculator = null;
                return false;
            }

            // Returns false before the figure is attached to a chart box.
            if (ChartBox == null)
                return false;

            barsCountCalc = CalculateBarsCount();
            // A span of 0 or 1 bar produces no profile, and since the old calculator is already
            // gone, nothing is drawn.
            if (barsCountCalc <= 1)
                return false;

            var bars = ChartBox.ChartManager.Bars;
            // Clamps the span to the loaded bars. For example, CLPeriod with 50 and only 30 bars
            // gives calcCount 30 starting at index 0, while barsCountCalc stays 50 and is passed
            // as the last argument.
            var calcCount = Math.Min(barsCountCalc, bars.Count);

            var timeframe = ChartBox.ChartManager.Bars.TimeFrame.Name;
            // A tick timeframe is recognised only by the name "Tick".
            bool isTick = timeframe == "Tick";

            var symbol = ChartBox.ChartManager.Symbol;
            double priceStep = symbol.MinStep;

            // Builds a calculator only when the level height in price units is above 1e-6, for
            // example MinStep 0.01 with step 5 gives 0.05. Otherwise it returns true with no
            // calculator, so the figure draws nothing.
            if (priceStep * step > 0.000001f && barsCount > 1)
            {
                currentCalculator = new MarketProfileCalculator(bars, bars.Count - calcCount, calcCount, step,
                                                                (float)priceStep, isTick, barsCountCalc);
                CalculateValueAreaRefreshPeriod();
            }

            return true;
        }

        /// <summary>
        /// Количество баров, которые будут прорассчитваться исходя из параметров точки отсчета
        /// </summary>
        /// <returns></returns>
        private int CalculateBarsCount()
        {
            var bars = ChartBox.ChartManager.Bars;
            // An empty series returns 0, which InitCalculatorFromBars treats as no profile.
            if (bars.Count < 1)
                return bars.Count;
            // CLPeriod returns the setting as is, even when fewer bars are loaded.
            if (StartPoint == CLANStartPoint.CLPeriod)
                return barsCount;

            // Midnight of the chosen date; the comparisons below use it as a day boundary.
            var date = Convert.ToDateTime(barsDate.Date);

            if (StartPoint == CLANStartPoint.CLADate)
            {
                // All bars closed before the chosen date, so the span is empty.
                if (bars[bars.Count - 1].TimeClose < date)
                    return 0;
            }

            if (StartPoint == CLANStartPoint.CLADate)
            {
                // With fewer than two bars, or when the second bar already closes on or after the
                // date, the whole series is used.
                if (bars.Count < 2 || bars[1].TimeClose >= date)
                    return bars.Count;
            }

            // Scans pairs from the newest bar backwards; the loop stops at i = 2, so bars[0] is
            // never compared.
            for (var i = bars.Count - 1; i > 1; i--)
            {
                var prevTime = bars[i].TimeClose;
                var time = bars[i - 1].TimeClose;
                if (StartPoint == CLANStartPoint.CLADate)
                {
                    // Finds the newest pair where bars[i] falls on or before the date and
                    // bars[i-1] before it. For example, with 10 bars, bars 7 to 9 on date D and
                    // bar 6 on D-1, i = 7 returns 3. If no bar falls on D, with bars 7 to 9 on D+1
                    // and bars 5 and 6 on D-1, i = 6 returns 10-6-1 = 3 and leaves out bar 6.
                    if (prevTime.Date <= date)
                    {
                        if (time.Date < date)
                        {
                            if (prevTime.Date < date)
                                return bars.Count - i - 1;
                            else
                                return bars.Count - i;
                        }
                    }
                }
                else
                {
                    // CLADay takes bars after the newest day change: with 10 bars, bars 8 and 9
                    // today and bar 7 yesterday, i = 8 returns 2.
                    if (prevTime.Date != time.Date)
                        return bars.Count - i;
                }
            }

            // No boundary was found, so the whole series is used.
            return bars.Count;
        }

        /// <summary>
        /// Периодичность обновления линии среднего отклонения.
        /// С расширением таймфрейма обновление происходит реже
        /// </summary>
        private void CalculateValueAreaRefreshPeriod()
        {
            // The period grows with the time the setting covers, second * barsCount. For example,
            // 60-second bars times 50 gives 50 minutes, which is over 30 and under 2 hours, so 4
            // seconds. Timeframes with no seconds, such as ticks, refresh every second.
            int second = ChartBox.ChartManager.Bars.TimeFrame.Second;
            if (second <= 0)
            {
                valueAreaRefreshPeriodSec = 1;
                return;
            }

            int totalMinutes = second * barsCount / 60;
            if (totalMinutes <= 30)
            {
                valueAreaRefreshPeriodSec = 2;
                return;
            }

            int totalHours = totalMinutes / 60;
            if (totalHours <= 2)
            {
                valueAreaRefreshPeriodSec = 4;
                return;
            }

            if (totalHours <= 10)
            {
                valueAreaRefreshPeriodSec = 6;
                return;
            }

            if (totalHours <= 100)
            {
                valueAreaRefreshPeriodSec = 10;
                return;
            }

            valueAreaRefreshPeriodSec = 60;
        }

        protected internal override void OnCalculateScale()
        {
            if (!Visible || loading || currentCalculator == null || security == null || barsCountCalc <= 1)
                return;

            // The vertical range runs from the lowest to the highest level that the calculator
            // marks as valuable.
            var minPrice = currentCalculator.GetPriceOnIndex(currentCalculator.MinValuableIndex);
            var maxPrice = currentCalculator.GetPriceOnIndex(currentCalculator.MaxValuableIndex);

            SetScaleValue(minPrice, maxPrice);
        }

        protected internal override void OnPaint(Graphics g)
        {
            if (loading || g == null || currentCalculator == null || security == null || !Visible || barsCountCalc <= 1)
                return;

            var maxVolumeLevel = currentCalculator.GetMaxVolumeLevel();
            // With no usable max-volume level there is nothing to scale bar lengths against, and
            // the divisions in DrawLevels and DrawLevelText rely on this check.
            if (maxVolumeLevel.Price < 0 || maxVolumeLevel.Volume <= 0)
                return;

            var time = DateTime.Now;
            // Limits value-area recalculation to once per refresh period, however often the chart
            // repaints.
            if (time > valueAreaNextRefresh)
            {
                valueAreaNextRefresh = time.AddSeconds(valueAreaRefreshPeriodSec); ;
                currentCalculator.RecalculateValueArea();
            }

            int boxWidthPixels = GetBoxWidthPixels();
            var expectedLevel = currentCalculator.GetExpectedLevel();
            var lowAreaLevel = currentCalculator.GetLowAreaLevel();
            var highAreaLevel = currentCalculator.GetHighAreaLevel();

            // Without a click, the selection tracks the max-volume level. A clicked level is kept
            // until its price leaves the calculator's range, then the selection reverts.
            if (!mouseClicked)
                currentSelectedLevel = maxVolumeLevel;
            else
            {
                if (currentSelectedLevel != null && currentCalculator.IsOutOfRange(currentSelectedLevel.Value.Price))
                {
                    mouseClicked = false;
                    currentSelectedLevel = maxVolumeLevel;
                }
            }

            // Bars are drawn first; labels, selection lines, the tooltip and the start line are
            // layered on top in this order.
            DrawLevels(g, boxWidthPixels, maxVolumeLevel, expectedLevel, lowAreaLevel, highAreaLevel);
            DrawLevelText(g, lowAreaLevel, maxVolumeLevel, boxWidthPixels);
            DrawLevelText(g, highAreaLevel, maxVolumeLevel, boxWidthPixels);
            DrawLevelText(g, expectedLevel, maxVolumeLevel, boxWidthPixels);
            DrawLevelText(g, maxVolumeLevel, maxVolumeLevel, boxWidthPixels);
            DrawSelectedLevel(g);
            DrawMouseSelection(g, maxVolumeLevel);
            DrawVerticalLine(g);
        }

        private int GetBoxWidthPixels()
        {
            // WidthPercent is a float, so the division keeps fractions: an 800-pixel box at 30
            // percent gives 240 pixels.
            return (int)(ChartBox.Width * (WidthPercent / 100));
        }

        private void DrawLevels(Graphics graphic, int boxWidthPixels, MarketProfileLevel maxVolumeLevel,
                                MarketProfileLevel expectedLevel, MarketProfileLevel lowAreaLevel, MarketProfileLevel highAreaLevel)
        {
            // Walks the levels from lowest to highest price. Each bar's length is its volume
            // relative to the max-volume level, so that level fills boxWidthPixels and a level
            // with half its volume fills half.
            var entries = currentCalculator.Entries;
            var minvalueable = currentCalculator.MinValuableIndex;
            var maxvalueable = currentCalculator.MaxValuableIndex;
            var lastBarTopPosition = float.MaxValue;
            for (int i = minvalueable; i <= maxvalueable; i++)
            {
                float curBarVol = entries[i];
                if (curBarVol <= 0)
                    continue;
                float priceInSteps = currentCalculator.GetPriceOnIndex(i);
                float boxlen = boxWidthPixels * (curBarVol / maxVolumeLevel.Volume);

                // With the axis on the right, bars grow leftward from the right edge.
                int curBoxLeftPos = AxisPosition == FigureAxisPosition.Right ? ChartBox.Width - (int)boxlen : 0;
                
                float step = currentCalculator.StepInPriceSteps;
                // A level covers price to price plus one step, so its top edge is at the higher
                // price; the height is kept at least 1 pixel.
                var curBarTopPosition = ChartBox.GetY(priceInSteps + step);
                var curBarHeight = Math.Max(ChartBox.GetY(priceInSteps) - curBarTopPosition, 1);

                // Later checks win: max volume over expected price, expected price over value
                // area, value area over the plain bar color.
                Brush brush = barBrush;
                if (i >= lowAreaLevel.Index && i <= highAreaLevel.Index)
                    brush = valueAreaBrush;
                if (i == expectedLevel.Index)
                    brush = expectedPriceBrush;
                if (i == maxVolumeLevel.Index)
                    brush = maxVolumeBrush;

                // Y grows downward, so each higher level should sit above the last one drawn. When
                // rounding makes it overlap, a bar taller than 1 pixel is moved up onto the
                // previous one, and a 1-pixel overlapping bar is skipped.
                if (curBarTopPosition + curBarHeight <= lastBarTopPosition)
                {
                    var curBarTopPositionAdj = curBarTopPosition;
                    graphic.FillRectangle(brush,
                                           curBoxLeftPos,
                                           curBarTopPositionAdj,
                                           boxlen, curBarHeight);
                    lastBarTopPosition = curBarTopPositionAdj;
                }
                else if (curBarHeight > 1)
                {
                    var curBarTopPositionAdj = lastBarTopPosition - curBarHeight;
                    graphic.FillRectangle(brush, curBoxLeftPos, curBarTopPositionAdj, boxlen, curBarHeight);
                    lastBarTopPosition = curBarTopPositionAdj;
                }
            }
        }

        private void DrawLevelText(Graphics graphic, MarketProfileLevel level, MarketProfileLevel maxVolumeLevel, int boxWidthPixels)
        {
            if (!ShowText)
                return;

            // The level volume is truncated to whole units, then converted from quantity for the
            // security before it is formatted.
            var volume = (long)level.Volume;
            var volumeText = FormatHelper.ToVolumeString((double)(long)SecurityHelper.GetVolumeFromQuantity(security, volume));
            float boxlen = boxWidthPixels * (volume / maxVolumeLevel.Volume);
            var textSize = graphic.MeasureString(volumeText, ChartManager.TextFont);
            // The label starts at the end of the level's bar, or ends there when the axis is on
            // the right, and is centered on the level's middle price.
            int curBoxLeft = AxisPosition == FigureAxisPosition.Right ? ChartBox.Width - (int)(boxlen + textSize.Width) : (int)boxlen;
            int curBoxTop = ChartBox.GetY(level.Price + currentCalculator.StepInPriceSteps / 2) - (int)(textSize.Height / 2);
            RectangleF textBounds = new RectangleF(curBoxLeft, curBoxTop, textSize.Width, textSize.Height);
            Rectangle backBounds = new Rectangle(curBoxLeft, curBoxTop, (int)textSize.Width, (int)textSize.Height);
            // Background first, then border, then text, so the text stays readable over the bars.
            graphic.FillRectangle(textBackBrush, backBounds);
            graphic.DrawRectangle(textBackPen, backBounds);
            graphic.DrawString(volumeText, ChartManager.TextFont, textForeBrush, textBounds, sformat);
        }

        private void DrawVerticalLine(Graphics graphics)
        {
            if (!ShowVerticalLine)
                return;

            if (barsCountCalc <= 1)
                return;

            // X position of the first bar in the span. No line is drawn when the span is longer
            // than the loaded series, for example 50 requested with 30 bars loaded.
            var startIndex = ChartBox.ChartManager.Bars.Count - barsCountCalc;
            if (startIndex< 0)
                return;

            var x = ChartBox.GetX(startIndex);
            graphics.DrawLine(verticalLinePen, x,0,x,ChartBox.Height );
        }

        private void DrawSelectedLevel(Graphics graphics)
        {
            if (currentSelectedLevel == null || !ShowHorizontalLines)
                return;

            // Lines at the level's lower and upper prices, drawn across the whole chart width.
            var minYPos = ChartBox.GetY(currentSelectedLevel.Value.Price);

            var maxPriceInPixels =
                ChartBox.GetY(currentSelectedLevel.Value.Price + currentCalculator.StepInPriceSteps);

            graphics.DrawLine(horizontalLinePen, 0, minYPos, ChartBox.Width, minYPos);
            graphics.DrawLine(horizontalLinePen, 0, maxPriceInPixels, ChartBox.Width, maxPriceInPixels);
        }

        private void DrawMouseSelection(Graphics graphics, MarketProfileLevel maxVolumeLevel)
        {
            // Drawn only while the chart manager reports this figure as the one under the mouse.
            if (!ShowTooltip || currentMouseLevel == null || ChartBox.ChartManager.SelectedFigureMouse != this ||
                currentCalculator == null)
                return;

            long volume = (long)currentMouseLevel.Value.Volume;

            if (volume <= 0) return;

            // maxPrice holds the level's own price and minPrice that price plus one step; the text
            // below shows them in that order.
            var maxPrice = currentMouseLevel.Value.Price;
            var minPrice = currentMouseLevel.Value.Price + currentCalculator.StepInPriceSteps;

            float boxlen = GetBoxWidthPixels() * (volume / maxVolumeLevel.Volume);
            int curBoxLeftPos = AxisPosition == FigureAxisPosition.Right ? ChartBox.Width - (int)boxlen : 0;
            var step = currentCalculator.StepInPriceSteps;
            var curBarTopPosition = ChartBox.GetY(maxPrice + step);
            var curBarHeight = Math.Max(ChartBox.GetY(maxPrice) - curBarTopPosition, 1);

            // The hovered bar is outlined even when the cursor is outside its length; the text
            // tooltip requires the cursor to be within it.
            graphics.DrawRectangle(selectedLevelPen, curBoxLeftPos, curBarTopPosition, boxlen, curBarHeight);

            if (mousePosition.X < curBoxLeftPos || mousePosition.X > curBoxLeftPos + (int)boxlen)
                return;

            // Shows a range when a level spans more than one MinStep, for example step 5 at 0.01
            // gives 0.05, and a single price otherwise.
            string priceText = minPrice - maxPrice > ChartBox.ChartManager.Symbol.MinStep ? $"{FormatHelper.ToPriceString(maxPrice, security)} - {FormatHelper.ToPriceString(minPrice, security)}" : FormatHelper.ToPriceString(maxPrice, security);

            var volumeText = FormatHelper.ToVolumeString((double)(long)SecurityHelper.GetVolumeFromQuantity(security, volume));
            comment.Text = $"Price: {priceText}\r\nVolume: {volumeText}";
            DrawComment(graphics, comment, mousePosition.X, mousePosition.Y, ContentAlignment.MiddleCenter);
        }

        private void CalculateColors()
        {
            // Converts transparency to alpha: 0 percent gives 255 (opaque), 100 percent gives 0,
            // and 50 percent gives 128.
            int alpha = (int)Math.Round(255.0 * (1.0 - (transparencyPercent / 100.0)));
            barColorTransperant = Color.FromArgb(alpha, barColor);
            barBrush = new SolidBrush(barColorTransperant);

            maxVolumeColorTransperant = Color.FromArgb(alpha, maxVolumeColor);
            maxVolumeBrush = new SolidBrush(maxVolumeColorTransperant);

            valueAreaColorTransperant = Color.FromArgb(alpha, valueAreaColor);
            valueAreaBrush = new SolidBrush(valueAreaColorTransperant);

            expectedPriceColorTransperant = Color.FromArgb(alpha, expectedPriceColor);
            expectedPriceBrush = new SolidBrush(expectedPriceColorTransperant);

            textForeBrush = new SolidBrush(textForeColor);

            // The label background is the inverse of the text color at the same alpha: blue
            // (0,0,255) text gets a yellow (255,255,0) background.
            textBackColor = Color.FromArgb(alpha, 255 - textForeColor.R, 255 - textForeColor.G, 255 - textForeColor.B);
            textBackBrush = new SolidBrush(textBackColor);
            textBackPen = new Pen(textForeColor);
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            // The position is stored before the early exits, so a tooltip drawn later uses the
            // latest point.
            mousePosition = e.Location;
            if (!Visible || !ShowTooltip)
                return;

            // The level is stored even when it is null, but a repaint is requested only while the
            // cursor is over a bar.
            if ((currentMouseLevel = GetMouseWithinBoxLevel(e.Location)) == null)
                return;

            Invalidate();
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            mousePosition = e.Location;
            if (!Visible || !ShowHorizontalLines)
                return;

            // A click on a bar selects it and sets mouseClicked. A click off every bar clears both
            // levels without touching mouseClicked, so OnPaint either shows no selection or falls
            // back to the max-volume level.
            if ((currentSelectedLevel = currentMouseLevel = GetMouseWithinBoxLevel(e.Location)) == null)
                return;

            mouseClicked = true;
            Invalidate();
        }

        /// <summary>
        /// Hit test that uses the same geometry as DrawLevels: maps the cursor y to a price and a
        /// level, then requires x to lie within that level's bar length.
        /// </summary>
        private MarketProfileLevel? GetMouseWithinBoxLevel(Point mousePoint)
        {
            if (currentCalculator == null || barsCountCalc <= 1)
                return null;

            float mousePrice = ChartBox.GetPrice(mousePoint.Y);
            var mouseLevel = currentCalculator.GetLevelFromPrice(mousePrice);

            if (mouseLevel == null)
                return null;

            var maxVolumeLevel = currentCalculator.GetMaxVolumeLevel();
            if (maxVolumeLevel.Volume <= 0)
                return null;

            float boxlen = GetBoxWidthPixels() * (mouseLevel.Value.Volume / maxVolumeLevel.Volume);
            int curBoxLeftPos = AxisPosition == FigureAxisPosition.Right ? ChartBox.Width - (int)boxlen : 0;
            if (mousePoint.X > curBoxLeftPos + boxlen ||
                mousePoint.X < curBoxLeftPos)
                return null;

            return mouseLevel;
        }

        /// <summary>
        /// Attribute names here must match those read in OnLoadTemplate.
        /// </summary>
        protected override void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            base.OnSaveTemplate(nodeManager);

            nodeManager.SetAttribute("BarColor", BarColor);
            nodeManager.SetAttribute("MaxVolumeColor", MaxVolumeColor);
            nodeManager.SetAttribute("ValueAreaColor", ValueAreaColor);
            nodeManager.SetAttribute("ExpectedPriceColor", ExpectedPriceColor);
            nodeManager.SetAttribute("TextForeColor", TextForeColor);
            nodeManager.SetAttribute("StartPoint", StartPoint.ToString());
            nodeManager.SetAttribute("BarsCount", barsCount);
            nodeManager.SetAttribute("BarsDate", barsDate);
            nodeManager.SetAttribute("Step", Step);
            nodeManager.SetAttribute("WidthPercent", WidthPercent);
            nodeManager.SetAttribute("AxisPosition", AxisPosition.ToString());
            nodeManager.SetAttribute("ShowText", ShowText);
            nodeManager.SetAttribute("TransparencyPercent", TransparencyPercent);
            nodeManager.SetAttribute("AutoScaleY", AutoScaleY);
            nodeManager.SetAttribute("ShowTooltip", ShowTooltip);
            nodeManager.SetAttribute("ShowHorizontalLines", ShowHorizontalLines);
            nodeManager.SetAttribute("ShowVerticalLine", ShowVerticalLine);
        }

        /// <summary>
        /// Most settings are written straight to fields, which skips the setters' range checks and
        /// rebuilds; StartPoint and the flags go through properties. Brushes are rebuilt once at
        /// the end. A missing StartPoint defaults to CLADay, and Enum.Parse throws on a name it
        /// does not know.
        /// </summary>
        protected override void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            barColor = nodeManager.GetAttributeColor("BarColor", ColorThemeManager.MarketProfileBarColor);
            maxVolumeColor = nodeManager.GetAttributeColor("MaxVolumeColor", ColorThemeManager.MarketProfileMaxVolumeColor);
            valueAreaColor = nodeManager.GetAttributeColor("ValueAreaColor", ColorThemeManager.MarketProfileValueAreaColor);
            expectedPriceColor = nodeManager.GetAttributeColor("ExpectedPriceColor", ColorThemeManager.MarketProfileExpectedPriceColor);
            textForeColor = nodeManager.GetAttributeColor("TextForeColor", DefaultTextForeColor);

            StartPoint = (CLANStartPoint)Enum.Parse(typeof(CLANStartPoint), nodeManager.GetAttributeString("StartPoint", "CLADay"));
            barsCount = nodeManager.GetAttributeInt32("BarsCount", DefaultBarsCount);
            barsDate = nodeManager.GetAttributeDateTime("BarsDate", DefaultDate);
            step = nodeManager.GetAttributeInt32("Step", DefaultStep);
            widthPercent = nodeManager.GetAttributeFloat("WidthPercent", DefaultWidthPercent);
            AxisPosition = (FigureAxisPosition)Enum.Parse(typeof(FigureAxisPosition), nodeManager.GetAttributeString("AxisPosition", "Left"));
            ShowText = nodeManager.GetAttributeBoolean("ShowText", true);
            transparencyPercent = nodeManager.GetAttributeInt32("TransparencyPercent", DefaultTransparencyPercent);
            AutoScaleY = nodeManager.GetAttributeBoolean("AutoScaleY", false);
            ShowTooltip = nodeManager.GetAttributeBoolean("ShowTooltip", true);
            ShowHorizontalLines = nodeManager.GetAttributeBoolean("ShowHorizontalLines", true);
            ShowVerticalLine = nodeManager.GetAttributeBoolean("ShowVerticalLine", true);

            CalculateColors();
            base.OnLoadTemplate(nodeManager);
        }

        /// <summary>
        /// Counts as hit whenever the last mouse event found the cursor over a bar, whatever the
        /// point passed in.
        /// </summary>
        internal override bool CheckFigure(Point p)
        {
            return currentMouseLevel != null;
        }

        #region Propeties

        [DisplayName("Точка отсчета")]
        [Description("От какой точки отсчета начинать расчет")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public CLANStartPoint StartPoint
        {
            get { return startPoint; }

            set
            {
                // The span is rebuilt only when the value actually changes.
                if (value == startPoint)
                    return;
                startPoint = value;
                InitCalculatorFromBars();
            }
        }

        [DisplayName("Период")]
        [Description("Количество последних свечей для расчета")]
        public int BarsCount
        {
            get { return barsCount; }

            set
            {
                // Values outside 2 to 10000, or equal to the current one, are ignored without
                // notice.
                if (value < 2 || value > 10000 || value == barsCount)
                    return;
                barsCount = value;
                InitCalculatorFromBars();
            }
        }

        [DisplayName("Дата")]
        [Description("Дата начала расчета")]
        public DateTime BarsDate
        {
            get { return barsDate; }

            set
            {
                if (value.ToString() == "" || value == barsDate)
                    return;
                barsDate = value;
                // The rebuild happens before the check below, so the profile is already built from
                // the loaded bars when the warning appears.
                InitCalculatorFromBars();
                // A date before the first loaded bar is warned of: the profile starts at that bar.
                var bars = ChartBox?.ChartManager.Bars;
                if (bars != null && bars.Count > 0 && bars[0].TimeClose.Date > barsDate.Date)
                    SmartX.Common.UnmanagedMethods.ShowMessage("Указанной даты нет в загруженных данных графика. Профиль рынка будет строиться и обновляться только по имеющимся данным", L.T("Предупреждение"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        [DisplayName("Шаг")]
        [Description("Шаг уровня в количестве шагов цены")]
        public int Step
        {
            get { return step; }

            set
            {
                // Accepts 1 to 100 price steps per level; anything else is ignored.
                if (value < 1 || value > 100 || value == step)
                    return;
                step = value;
                InitCalculatorFromBars();
            }
        }

        [DisplayName("Ширина %")]
        [Description("Ширина фигуры в процентах от ширины графика")]
        public float WidthPercent
        {
            get { return widthPercent; }

            set
            {
                // Clamped to 1 to 100; no rebuild is needed because the width is read on each
                // paint.
                var percent = Math.Max(1, Math.Min(100, value));
                widthPercent = percent;
            }
        }

        [DisplayName("Положение")]
        [Description("С какой стороны графика показывать фигуру")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public FigureAxisPosition AxisPosition { get; set; }

        [DisplayName("Значимые уровни")]
        [Description("Отображать значение значимых уровней")]
        public bool ShowText { get; set; }

        [DisplayName("Прозрачность")]
        [Description("Прозрачность фигуры в %")]
        public int TransparencyPercent
        {
            get { return transparencyPercent; }
            set
            {
                // Clamped to 0 to 100; only the brushes change, not the calculator.
                var percent = Math.Max(0, Math.Min(100, value));
                if (percent == transparencyPercent)
                    return;
                transparencyPercent = percent;
                CalculateColors();
            }
        }

        [DisplayName("Автомасштаб")]
        [Description("Влияет ли отображение фигуры на автомасштаб по оси Y")]
        public bool AutoScaleY
        {
            // Maps directly onto the base EnableScale flag, which the constructor sets to false.
            get { return EnableScale; }
            set { EnableScale = value; }
        }

        [DisplayName("Подсказки")]
        [Description("Показывать информацию по уровню при наведении мыши")]
        public bool ShowTooltip { get; set; }

        [DisplayName("Выделение")]
        [Description("Возможность выделять уровни мышью")]
        public bool ShowHorizontalLines { get; set; }

        [DisplayName("Начало отсчета")]
        [Description("Показывать начало отсчета периода в виде вертикальной линии")]
        public bool ShowVerticalLine { get; set; }

        [DisplayName("Цвет")]
        [Description("Цвет фигуры")]
        [Category("Цвета")]
        public Color BarColor
        {
            get { return barColor; }
            set
            {
                barColor = value;
                CalculateColors();
            }
        }

        [DisplayName("Цвет макс. об.")]
        [Description("Цвет уровня с максимальным объемом")]
        [Category("Цвета")]
        public Color MaxVolumeColor
        {
            get { return maxVolumeColor; }
            set
            {
                maxVolumeColor = value;
                CalculateColors();
            }
        }

        [DisplayName("Цвет Value Area")]
        [Description("Цвет области стандартного отклонения объема")]
        [Category("Цвета")]
        public Color ValueAreaColor
        {
            get { return valueAreaColor; }
            set
            {
                valueAreaColor = value;
                CalculateColors();
            }
        }

        [DisplayName("Цвет средн. цены")]
        [Description("Цвет уровня с ожидаемой ценой")]
        [Category("Цвета")]
        public Color ExpectedPriceColor
        {
            get { return expectedPriceColor; }
            set
            {
                expectedPriceColor = value;
                CalculateColors();
            }
        }

        [DisplayName("Цвет текста")]
        [Description("Цвет текста")]
        [Category("Цвета")]
        public Color TextForeColor
        {
            get { return textForeColor; }
            set
            {
                textForeColor = value;
                CalculateColors();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the calculator and clears the field, so painting and input handling treat the
        /// figure as having no profile.
        /// </summary>
        public void Dispose()
        {
            if (currentCalculator != null)
                currentCalculator.Dispose();

            currentCalculator = null;
        }

        #endregion
    }
}
