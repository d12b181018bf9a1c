/*
 * Base for calculators that belong to an EDP master; Master is assigned by EdpCalculator.AddSlave,
 * and GetMasterPortfolio forwards to it, so that link must be set first.
 */
using PelteTra;

namespace SmartX.Common.PortfolioCalculator.EDP
{
    public abstract class EdpSlaveCalculator : PortfolioCalculator
    {
        protected EdpCalculator MasterCalculator;

        protected EdpSlaveCalculator(UserAccount uac, bool isNts) :
            base(uac, isNts)
        {
        }

        public sealed override bool IsEdpSlave { get { return true; } }

        /// <summary>
        /// Defaults to saldoCash; the derivatives slave overrides it with 0.
        /// </summary>
        public virtual double Cash { get { return Portfolioval.saldoCash; } }

        public EdpCalculator Master
        {
            get { return MasterCalculator; }
            internal set { MasterCalculator = value; }
        }

        public override string GetMasterPortfolio()
        {
            return MasterCalculator.GetMasterPortfolio();
        }
    }
}
