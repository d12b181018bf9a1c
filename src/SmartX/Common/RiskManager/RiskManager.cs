using System;
using System.Collections.Generic;
using System.Linq;
using PelteTra;

namespace SmartX.Common.RiskManager
{
    /// <summary>
    /// The risk settings of each instrument, the loss limit of each account and the Preferences
    /// choices for slippage and automatic stops. It is kept as XML in the RiskManagment setting;
    /// Types lists the classes that XML holds.
    /// </summary>
    [Serializable]
    public sealed class RiskManager
    {
        public static Type[] Types
        {
            get { return new[] { typeof(RiskSettings), typeof(PortfolioLoss) }; }
        }

        private readonly object locker = new object();
        private RiskSettings[] settingsCache = new RiskSettings[0];
        private List<PortfolioLoss> portfolioLosses = new List<PortfolioLoss>();

        /// <summary>
        /// A market order is sent as a limit order at the quote plus the instrument's slippage.
        /// </summary>
        public bool UseSlippageForMarket { get; set; }

        /// <summary>
        /// A stop order is sent as a stop-limit order with the instrument's slippage.
        /// </summary>
        public bool UseSlippageForStop { get; set; }

        public bool AllowAutoStop { get; set; }

        public bool AllowAutoTake { get; set; }

        /// <summary>
        /// The automatic stop takes the instrument's StopLoss and TrailLoss instead of StopValue
        /// and TrailValue.
        /// </summary>
        public bool UseSymbolStopSettings { get; set; }

        /// <summary>
        /// The automatic take-profit takes the instrument's TakeProfit instead of TakeValue.
        /// </summary>
        public bool UseSymbolTakeSettings { get; set; }

        public double StopValue { get; set; }

        public double TrailValue { get; set; }

        public double TakeValue { get; set; }

        /// <summary>
        /// The settings of every instrument. Settings set here are complete, so from now on
        /// their price values must be whole price steps.
        /// </summary>
        public RiskSettings[] SettingsCache
        {
            get { return settingsCache; }
            set
            {
                var settings = value ?? new RiskSettings[0];
                foreach (var rs in settings)
                    rs.SetInitialized();
                lock (locker)
                    settingsCache = settings;
            }
        }

        /// <summary>
        /// The loss limits, one per account.
        /// </summary>
        public List<PortfolioLoss> PortfolioLosses
        {
            get { return portfolioLosses; }
            set { portfolioLosses = value ?? new List<PortfolioLoss>(); }
        }

        public IEnumerable<RiskSettings> GetRiskSettings()
        {
            return settingsCache;
        }

        /// <summary>
        /// The settings of the instrument, or null when it has none. As is, the stored object is
        /// returned and changes to it are kept; otherwise a copy.
        /// </summary>
        public RiskSettings GetRiskSettings(string symbol, bool asis = true)
        {
            if (string.IsNullOrEmpty(symbol))
                return null;
            RiskSettings settings;
            lock (locker)
                settings = settingsCache.FirstOrDefault(rs => rs.Symbol == symbol);
            if (settings == null || asis)
                return settings;
            return (RiskSettings)settings.Clone();
        }

        /// <summary>
        /// The live list of loss limits; a list bound to it edits the limits themselves.
        /// </summary>
        public IList<PortfolioLoss> GetPortfolioLoss()
        {
            return portfolioLosses;
        }

        /// <summary>
        /// The account's loss limit; 0 means no limit.
        /// </summary>
        public double GetPortfolioLoss(string portfolio)
        {
            var loss = GetPortfolioLossEx(portfolio);
            return loss == null ? 0 : loss.MaxLoss;
        }

        public PortfolioLoss GetPortfolioLossEx(string portfolio)
        {
            lock (locker)
                return portfolioLosses.FirstOrDefault(pl => pl.Portfolio == portfolio);
        }

        /// <summary>
        /// Forgets the accounts of the last login: entries without a limit go, limits set by the
        /// user stay for when their account comes back.
        /// </summary>
        public void Clear()
        {
            lock (locker)
                portfolioLosses.RemoveAll(pl => pl.IsEmpty);
        }

        /// <summary>
        /// Gives the account an entry without a limit, unless it has one.
        /// </summary>
        public void Add(UserAccount account)
        {
            if (account == null || string.IsNullOrEmpty(account.portfolio))
                return;
            lock (locker)
            {
                if (portfolioLosses.All(pl => pl.Portfolio != account.portfolio))
                    portfolioLosses.Add(new PortfolioLoss { Portfolio = account.portfolio });
            }
        }
    }
}
