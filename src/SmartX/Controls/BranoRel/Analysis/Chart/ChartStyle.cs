/*
 * Holds the colours, widths and switches of one chart and raises StyleChangedEvent when one of
 * them really changes. Browsable setters go through Set, which compares the old and new value
 * first. Saving and loading a template use reflection to find every public writable Color, bool or
 * int property and store it as an attribute under its own name. ChartStyleContainer exposes the
 * style of a ChartManager to the property grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using SmartX.Common;

namespace SmartX.Controls.BranoRel.Analysis.Chart
{
    /// <summary>
    /// Colours, widths and switches of one chart. The properties of category "Client" (the
    /// client's orders, positions and trades) are edited on the chart's own page, the others with
    /// the bars. Every change raises StyleChangedEvent.
    /// </summary>
    internal class ChartStyle
    {
        /// <summary>
        /// These category names are used in the attributes below and split the properties between
        /// the two editing pages.
        /// </summary>
        private const string Client = "Client";
        private const string Chart = "Chart";

        private Color backColor = Color.White;
        private Color foreColor = Color.Black;
        private Color gridColor = Color.LightGray;
        private bool showGrid = true;
        private Color barUpColor = Color.Green;
        private Color barDownColor = Color.Red;
        private Color candleUpColor = Color.White;
        private Color candleDownColor = Color.Black;
        private Color lineColor = Color.Black;
        private int barWidth = 1;
        private bool indicatorGrouping;

        private bool orders = true;
        private bool positions = true;
        private bool trades = true;
        private Color buyLimit = Color.Green;
        private Color sellLimit = Color.Red;
        private Color buyStop = Color.DarkGreen;
        private Color sellStop = Color.DarkRed;
        private Color buyTrade = Color.Blue;
        private Color sellTrade = Color.Magenta;
        private Color textColor = Color.White;
        private int ordWidth = 1;
        private int posWidth = 1;
        private int trdWidth = 1;

        /// <summary>
        /// Raised by Set only when a value differs, and always once by CSGordagoStyle.
        /// </summary>
        internal event EventHandler StyleChangedEvent;

        [Category(Chart), DisplayName("Цвет фона"), Description("Цвет фона графика")]
        public Color BackColor { get => backColor; set => Set(ref backColor, value); }

        [Category(Chart), DisplayName("Цвет шкал"), Description("Цвет шкал и подписей")]
        public Color ForeColor { get => foreColor; set => Set(ref foreColor, value); }

        [Category(Chart), DisplayName("Цвет сетки"), Description("Цвет сетки")]
        public Color GridColor { get => gridColor; set => Set(ref gridColor, value); }

        [Category(Chart), DisplayName("Сетка"), Description("Показывать сетку")]
        public bool ShowGrid { get => showGrid; set => Set(ref showGrid, value); }

        [Category(Chart), DisplayName("Бар роста"), Description("Цвет бара и контура растущей свечи")]
        public Color BarUpColor { get => barUpColor; set => Set(ref barUpColor, value); }

        [Category(Chart), DisplayName("Бар падения"), Description("Цвет бара и контура падающей свечи")]
        public Color BarDownColor { get => barDownColor; set => Set(ref barDownColor, value); }

        [Category(Chart), DisplayName("Свеча роста"), Description("Цвет тела растущей свечи")]
        public Color CandleUpColor { get => candleUpColor; set => Set(ref candleUpColor, value); }

        [Category(Chart), DisplayName("Свеча падения"), Description("Цвет тела падающей свечи")]
        public Color CandleDownColor { get => candleDownColor; set => Set(ref candleDownColor, value); }

        [Category(Chart), DisplayName("Цвет линии"), Description("Цвет линейного графика")]
        public Color LineColor { get => lineColor; set => Set(ref lineColor, value); }

        /// <summary>
        /// Pen width of bars and of the line chart, from 1 to 10; candle bodies grow with it.
        /// </summary>
        [Category(Chart), DisplayName("Толщина бара"), Description("Толщина бара (1-10)")]
        public int BarWidth { get => barWidth; set => Set(ref barWidth, Math.Max(1, Math.Min(10, value))); }

        [Category(Chart), DisplayName("Группировать индикаторы"), Description("Одинаковые индикаторы в одной панели")]
        public bool IndicatorGrouping { get => indicatorGrouping; set => Set(ref indicatorGrouping, value); }

        [Category(Client), DisplayName("Заявки"), Description("Показывать заявки клиента")]
        public bool Orders { get => orders; set => Set(ref orders, value); }

        [Category(Client), DisplayName("Позиции"), Description("Показывать позиции клиента")]
        public bool Positions { get => positions; set => Set(ref positions, value); }

        [Category(Client), DisplayName("Сделки"), Description("Показывать сделки клиента")]
        public bool Trades { get => trades; set => Set(ref trades, value); }

        [Category(Client), DisplayName("Лимитная покупка"), Description("Цвет лимитной заявки на покупку")]
        public Color BuyLimit { get => buyLimit; set => Set(ref buyLimit, value); }

        [Category(Client), DisplayName("Лимитная продажа"), Description("Цвет лимитной заявки на продажу")]
        public Color SellLimit { get => sellLimit; set => Set(ref sellLimit, value); }

        [Category(Client), DisplayName("Стоп покупка"), Description("Цвет стоп-заявки на покупку")]
        public Color BuyStop { get => buyStop; set => Set(ref buyStop, value); }

        [Category(Client), DisplayName("Стоп продажа"), Description("Цвет стоп-заявки на продажу")]
        public Color SellStop { get => sellStop; set => Set(ref sellStop, value); }

        [Category(Client), DisplayName("Покупка"), Description("Цвет сделки и длинной позиции")]
        public Color BuyTrade { get => buyTrade; set => Set(ref buyTrade, value); }

        [Category(Client), DisplayName("Продажа"), Description("Цвет сделки и короткой позиции")]
        public Color SellTrade { get => sellTrade; set => Set(ref sellTrade, value); }

        [Category(Client), DisplayName("Цвет текста"), Description("Цвет текста на метках")]
        public Color TextColor { get => textColor; set => Set(ref textColor, value); }

        /// <summary>
        /// These widths only have a lower bound: a value of -3 or 0 is stored as 1, and there is no
        /// upper limit.
        /// </summary>
        [Category(Client), DisplayName("Толщина заявок"), Description("Толщина линий заявок")]
        public int OrdWidth { get => ordWidth; set => Set(ref ordWidth, Math.Max(1, value)); }

        [Category(Client), DisplayName("Толщина позиций"), Description("Толщина линий позиций")]
        public int PosWidth { get => posWidth; set => Set(ref posWidth, Math.Max(1, value)); }

        [Category(Client), DisplayName("Толщина сделок"), Description("Толщина меток сделок")]
        public int TrdWidth { get => trdWidth; set => Set(ref trdWidth, Math.Max(1, value)); }

        // The last colours chosen for each kind of drawing tool; a new tool starts with them.
        [Browsable(false)] public Color TrendLineColor { get; set; } = Color.Red;
        /// <summary>
        /// Although they are hidden from the grid, these are public writable colours, so
        /// SavedProperties includes them in templates. As plain auto-properties, they never raise
        /// StyleChangedEvent.
        /// </summary>
        [Browsable(false)] public Color PriceChannelColor { get; set; } = Color.Red;
        [Browsable(false)] public Color FiboCorrColor { get; set; } = Color.Chocolate;
        [Browsable(false)] public Color FiboFanColor { get; set; } = Color.Chocolate;
        [Browsable(false)] public Color VertLineColor { get; set; } = Color.Blue;

        /// <summary>
        /// This style in the colours of the current colour scheme (background, grid, scales and
        /// candles); the client's settings stay.
        /// </summary>
        internal ChartStyle CSGordagoStyle
        {
            // Writes the fields directly instead of going through Set, so the event fires once at
            // the end rather than for each colour. The getter changes this instance and returns
            // the same object, not a copy. lineColor takes the scheme's fore colour.
            get
            {
                backColor = ColorThemeManager.ChartBackColor;
                foreColor = ColorThemeManager.ForeColor;
                gridColor = ColorThemeManager.GridColor;
                barUpColor = ColorThemeManager.BarBorderUpColor;
                barDownColor = ColorThemeManager.BarBorderDownColor;
                candleUpColor = ColorThemeManager.CandleUpColor;
                candleDownColor = ColorThemeManager.CandleDownColor;
                lineColor = ColorThemeManager.ForeColor;
                OnStyleChanged();
                return this;
            }
        }

        /// <summary>
        /// Uses object.Equals on the boxed values. For Color this compares the name as well as the
        /// ARGB value, so Color.Red and FromArgb(255, 0, 0) count as different and setting one over
        /// the other raises the event.
        /// </summary>
        private void Set<T>(ref T field, T value)
        {
            if (Equals(field, value)) return;
            field = value;
            OnStyleChanged();
        }

        private void OnStyleChanged()
        {
            // With no subscribers, nothing happens.
            StyleChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The list is rebuilt by reflection on each call. CSGordagoStyle is internal and therefore
        /// left out. Because attributes are keyed by name, the order GetProperties returns does not
        /// matter.
        /// </summary>
        private static PropertyInfo[] SavedProperties()
        {
            return Array.FindAll(typeof(ChartStyle).GetProperties(BindingFlags.Public | BindingFlags.Instance),
                p => p.CanWrite && (p.PropertyType == typeof(Color) || p.PropertyType == typeof(bool) || p.PropertyType == typeof(int)));
        }

        /// <summary>
        /// Each colour, switch and width as an attribute of the node, under its property name.
        /// </summary>
        internal void OnSaveTemplate(XmlNodeManager nodeManager)
        {
            foreach (var property in SavedProperties())
            {
                object value = property.GetValue(this, null);
                // Every other property that passes the filter is an int, so the cast holds.
                if (value is Color color) nodeManager.SetAttribute(property.Name, color);
                else if (value is bool flag) nodeManager.SetAttribute(property.Name, flag);
                else nodeManager.SetAttribute(property.Name, (int)value);
            }
        }

        /// <summary>
        /// Reads back what OnSaveTemplate wrote; a missing attribute keeps the current value.
        /// </summary>
        internal void OnLoadTemplate(XmlNodeManager nodeManager)
        {
            foreach (var property in SavedProperties())
            {
                // The current value serves as the default when the attribute is missing.
                object value = property.GetValue(this, null);
                if (value is Color color) value = nodeManager.GetAttributeColor(property.Name, color);
                else if (value is bool flag) value = nodeManager.GetAttributeBoolean(property.Name, flag);
                else value = nodeManager.GetAttributeInt32(property.Name, (int)value);
                // Going through the setter applies the clamping, so a stored BarWidth of 15 loads
                // as 10. Each property that changes raises its own StyleChangedEvent.
                property.SetValue(this, value, null);
            }
        }
    }

    /// <summary>
    /// The chart's style as one object for the property grid (ChartStyleTdp shows its "Client"
    /// properties), with the chart it belongs to.
    /// </summary>
    [TypeDescriptionProvider(typeof(ChartStyleTdp))]
    internal class ChartStyleContainer
    {
        /// <summary>
        /// The container holds no style of its own.
        /// </summary>
        internal ChartStyleContainer(ChartManager manager)
        {
            Manager = manager;
        }

        internal ChartManager Manager { get; }

        /// <summary>
        /// Read through the manager on every access, so it always follows the manager's current
        /// style.
        /// </summary>
        internal ChartStyle Style => Manager.Style;
    }
}
