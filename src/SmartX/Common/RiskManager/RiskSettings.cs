/*
 * Holds per-instrument risk-management parameters, with captions and descriptions passed through
 * L.T by nested attribute classes. Setters normalize input: amounts are clamped or made
 * non-negative, and price offsets are rounded with PortfolioCalculator.RoundPrice against MinStep.
 * The initialized flag switches the price setters from silently keeping the rounded value to
 * throwing when rounding changes it. So MinStep should be set first, then the values loaded, then
 * SetInitialized called. Clone copies every field and returns an already initialized copy.
 */
using System;
using SmartAssembly.Attributes;
using System.ComponentModel;
using SmartX.Common.PortfolioCalculator;

namespace SmartX.Common.RiskManager
{
    [Serializable]
    [DoNotObfuscateType]
    public sealed class RiskSettings : ICloneable
    {
        private const int KoefMinstep = 1;

        private int bestIndent = 1;
        [DisplayName("Отступ от выбранной цены"),
        Description("Отступ от выбранной цены в минимальных шагах цены.\nЦена покупки = выбранная цена + ОТСТУП * МШЦ\nЦена продажи = выбранная цена - ОТСТУП * МШЦ")]
        public int BestIndent
        {
            get { return bestIndent; }
            // Stored as given, with no clamping, unlike the amount setters.
            set
            {
                bestIndent = value;
            }
        }

        /// <summary>
        /// The constructor is internal, so only this assembly can apply the attribute; the caption
        /// goes through L.T before the base attribute stores it.
        /// </summary>
        [AttributeUsage(AttributeTargets.All)]
        public class DisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
        {
            internal DisplayNameAttribute(string data)
                : base(L.T(data))
            {

            }
        }

        /// <summary>
        /// Same as the caption attribute above, but with a public constructor.
        /// </summary>
        [AttributeUsage(AttributeTargets.All)]
        public class DescriptionAttribute : System.ComponentModel.DescriptionAttribute
        {
            public DescriptionAttribute(string data)
                : base(L.T(data))
            {

            }
        }

        private string symbol = "";
        [Browsable(false)]
        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        private string ticker = "";
        [ReadOnly(true)]
        [DisplayName("Инструмент"), Description("Инструмент, к которому применяются настройки риск-менеджмента")]
        public string Ticker
        {
            get { return ticker; }
            set { ticker = value; }
        }

        private int defordamount = 1;
        [DisplayName("Заявка по умолчанию"),
        Description("Объем заявки, подставляемый по умолчанию в форму ввода заявки")]
        public int DefaultOrderAmount
        {
            get { return defordamount; }
            // Values below 1 become 1, so 0 or -5 are stored as 1.
            set { defordamount = Math.Max(1, value); }
        }

        private int maxordamount;
        [DisplayName("Макс. заявка"),
        Description("Максимальный объем заявки, которую разрешено выводить на рынок. Не используется, если введенное значение равно 0")]
        public int MaxOrderAmount
        {
            get { return maxordamount; }
            // The sign is dropped, so -10 is stored as 10; 0 stays 0.
            set { maxordamount = Math.Abs(value); }
        }

        private int maxpos;
        [DisplayName("Макс. позиция"),
        Description("Максимальная длинная или короткая позиция, которую разрешено открывать. Не используется, если введенное значение равно 0")]
        public int MaxPosition
        {
            get { return maxpos; }
            // Like MaxOrderAmount, -3 is stored as 3.
            set { maxpos = Math.Abs(value); }
        }

        private double slippage;
        [DisplayName("Проскальзывание"),
        Description("Значение проскальзывания, подставяемое в форму ввода заявки")]
        public double Slippage
        {
            get { return slippage; }
            set
            {
                // Rounding uses minstep as it currently stands, so MinStep must be assigned before
                // this setter. Before SetInitialized a changed value is replaced by the rounded
                // one; afterwards the setter throws and the old value stays. Unlike the other
                // price fields, the sign is kept.
                decimal newVal = PortfolioCalculator.PortfolioCalculator.RoundPrice((decimal)value, (decimal)minstep);
                if (newVal != (decimal)value && initialized)
                    throw new InvalidOperationException(L.T("Проскальзывание не кратно минимальному шагу цены!"));
                slippage = (double)newVal;
            }
        }

        private double takeprofit;
        [DisplayName("Тейк-профит"),
        Description("Величина тейк-профита. Тейк-профит не выставляется, если введенная величина равна 0")]
        public double TakeProfit
        {
            get { return takeprofit; }
            set
            {
                decimal newVal = PortfolioCalculator.PortfolioCalculator.RoundPrice((decimal)value, (decimal)minstep);
                if (newVal != (decimal)value && initialized)
                    throw new InvalidOperationException(L.T("Тейк-профит не кратен минимальному шагу цены!"));
                // Stored as an absolute value, so a rounded -0.5 becomes 0.5.
                takeprofit = (double)Math.Abs(newVal);
            }
        }

        private double stoploss;
        [DisplayName("Стоп-лосс"),
        Description("Величина стоп-лосса, который выставляется для защиты позиции. Стоп-лосс не выставляется, если введенная величина равна 0")]
        public double StopLoss
        {
            get { return stoploss; }
            set
            {
                decimal newVal = PortfolioCalculator.PortfolioCalculator.RoundPrice((decimal)value, (decimal)minstep);
                if (newVal != (decimal)value && initialized)
                    throw new InvalidOperationException(L.T("Авто-стоп не кратен минимальному шагу цены!"));
                // Same rounding and sign rule as TakeProfit.
                stoploss = (double)Math.Abs(newVal);
            }
        }

        private double trailstop;
        [DisplayName("Трейл-стоп"),
        Description("Величина, на которую должна уйти цена инструмента в сторону увеличения прибыли для того, чтобы стоп-приказ, защищающий позицию, был передвинут. Стоп-приказ не передвигается, если введен 0")]
        public double TrailLoss
        {
            get { return trailstop; }
            set
            {
                decimal newVal = PortfolioCalculator.PortfolioCalculator.RoundPrice((decimal)value, (decimal)minstep);
                if (newVal != (decimal)value && initialized)
                    throw new InvalidOperationException(L.T("Трейл-стоп не кратен минимальному шагу цены!"));
                // A nonzero value below one step is raised to one step while loading, but rejected
                // with an exception once initialized.
                if (newVal != 0 && newVal < (decimal)(1 * minstep))
                {
                    if (initialized)
                        throw new InvalidOperationException(L.T("Трейл-стоп не может быть меньше 20 минимальных шагов цены!"));
                    else
                        newVal = (decimal)(1 * minstep);
                }
                trailstop = (double)Math.Abs(newVal);
            }
        }

        private int lifetime;
        [DisplayName("Время жизни заявки"),
        Description("Время в секундах, через которое активная заявка подлежит снятию. Параметр не используется, если его значение равно 0")]
        public int LifeTime
        {
            get { return lifetime; }
            // Seconds are stored without sign, so -30 becomes 30.
            set { lifetime = Math.Abs(value); }
        }

        private double minstep;
        [Browsable(false)]
        public double MinStep
        {
            get { return minstep; }
            // Changing the step doesn't re-round values already stored.
            set { minstep = value; }
        }

        /// <summary>
        /// Fields are assigned directly, bypassing the setters, so no rounding or checks run on the
        /// copy. It is then marked initialized, so later edits on it are validated strictly.
        /// </summary>
        public object Clone()
        {
            RiskSettings copy = new RiskSettings();
            copy.defordamount = defordamount;
            copy.maxordamount = maxordamount;
            copy.maxpos = maxpos;
            copy.minstep = minstep;
            copy.slippage = slippage;
            copy.stoploss = stoploss;
            copy.symbol = symbol;
            copy.ticker = ticker;
            copy.takeprofit = takeprofit;
            copy.trailstop = trailstop;
            copy.lifetime = lifetime;
            copy.bestIndent = bestIndent;
            copy.SetInitialized();
            return copy;
        }

        /// <summary>
        /// One-way: no code here sets the flag back to false.
        /// </summary>
        public void SetInitialized() { initialized = true; }

        /// <summary>
        /// False while a fresh instance is being filled in, letting the price setters round instead
        /// of throw.
        /// </summary>
        private bool initialized = false;
    }
}
