/*
 * Gives the trading panel a static string-to-Security table and size properties for ITradingPanel
 * that forward to the class's own Width and Height.
 */
using Nevron.UI.WinForm.Controls;

namespace SmartX.Forms
{
    using System.Collections.Generic;
    using PelteTra;
    using Nevron.UI;
    using SmartX.Common.PortfolioCalculator;
    using SmartX.Controls;
    using SmartX.Controls.Parents;
    using SmartX.Controls.Trading;

    internal partial class frmTradingPanel : ISymbolNotifyableControl, IPortfolioNotifyableControl, ITradingPanel
    {
        /// <summary>
        /// Static, so every panel instance shares this one table.
        /// </summary>
        private static readonly Dictionary<string, Security> symbols = new Dictionary<string, Security>();
        /// <summary>
        /// Explicit implementation, reachable only through an ITradingPanel reference; it reads and
        /// writes the class's own Width.
        /// </summary>
        int ITradingPanel.Width
        {
            get => Width;
            set => Width = value;
        }

        int ITradingPanel.Height
        {
            get => Height;
            set => Height = value;
        }
    }
}
