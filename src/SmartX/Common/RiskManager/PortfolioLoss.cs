using System;
using System.ComponentModel;

namespace SmartX.Common.RiskManager
{
    /// <summary>
    /// The loss limit of one account: when its loss reaches MaxLoss, no new position may be
    /// opened. Zero values mean no limit.
    /// </summary>
    [Serializable]
    public sealed class PortfolioLoss
    {
        private string portfolio = "";
        [ReadOnly(true)]
        [RiskSettings.DisplayName("Портфель")]
        [RiskSettings.Description("Портфель, к которому применяется ограничение")]
        public string Portfolio
        {
            get { return portfolio; }
            set { portfolio = value ?? ""; }
        }

        private double maxLoss;
        [RiskSettings.DisplayName("Макс. убыток")]
        [RiskSettings.Description("Максимальный убыток по портфелю, при достижении которого открытие новых позиций запрещается. Не используется, если введенное значение равно 0")]
        public double MaxLoss
        {
            get { return maxLoss; }
            // Stored as a magnitude, like the other limits.
            set { maxLoss = Math.Abs(value); }
        }

        private int lifeTime;
        [RiskSettings.DisplayName("Время жизни приказов")]
        [RiskSettings.Description("Время в секундах, через которое активная заявка по портфелю подлежит снятию. Параметр не используется, если его значение равно 0")]
        public int LifeTime
        {
            get { return lifeTime; }
            set { lifeTime = Math.Abs(value); }
        }

        /// <summary>
        /// True when the entry holds no limit, so it only stands for a known account.
        /// </summary>
        internal bool IsEmpty
        {
            get { return maxLoss == 0 && lifeTime == 0; }
        }
    }
}
