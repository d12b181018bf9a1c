using PelteTra;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls.TableControl.TableControl;

namespace SmartX.Common.DataManager
{
    public static class Extender
    {
        /// <summary>
        /// Sub-accounts of a unified account are hidden. This uses the same test as IsEdpSlave.
        /// </summary>
        public static bool IsToBeHidden(this UserAccount uac)
        {
            return !string.IsNullOrEmpty(uac.edpId) && uac.edpId != uac.portfolio;
        }

        public static bool IsEdpSlave(this UserAccount uac)
        {
            return !string.IsNullOrEmpty(uac.edpId) && uac.edpId != uac.portfolio;
        }

        /// <summary>
        /// Master detection relies only on the portfolio code containing "MO".
        /// </summary>
        public static bool IsEdpMaster(this UserAccount uac)
        {
            return uac.portfolio.Contains("MO");
        }

        public static bool IsToBeHidden(this PortfolioCalculator.PortfolioCalculator calc)
        {
            return calc.IsEdpSlave;
        }

        /// <summary>
        /// A quote-table entry that names one of the user's portfolios rather than an instrument; the
        /// trading panels leave such entries out of their instrument lists.
        /// </summary>
        public static bool IsPfSymbol(this string symbol)
        {
            return Program.DataManager != null && Program.DataManager.GetPortfolio(symbol) != null;
        }
    }
}
