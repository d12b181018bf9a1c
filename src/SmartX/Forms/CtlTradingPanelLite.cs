using System.Drawing;
using System.Windows.Forms;
using SmartX.Controls.Parents;
using SmartX.Controls.Trading;

namespace SmartX.Forms
{
    /// <summary>
    /// The "Easy" order panel (Settings.TrPanelType "Easy"): the "Pro" panel reduced to what a plain order
    /// needs, namely account, instrument, quantity and price, buy and sell at the price or at market, and
    /// cancel (right-click: all; right-click on buy/sell cancels that side). Every order, cancel and
    /// position action of the panel interface (hot keys, order book, chart, tables) works as in the "Pro"
    /// panel.
    /// </summary>
    internal sealed class CtlTradingPanelLite : CtlTradingPanel
    {
        public CtlTradingPanelLite()
        {
            ApplyLiteLayout();
        }
    }

    internal partial class CtlTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
    {
        /// <summary>
        /// Hides the stop, best-price, reverse, close, lot and slippage controls and lays the rest out in
        /// two rows of buttons above the account, instrument, quantity and price fields.
        /// </summary>
        private protected void ApplyLiteLayout()
        {
            SuspendLayout();
            panel1.SuspendLayout();
            foreach (Control control in new Control[]
                     {
                         nStopBuy, nStopSell, nButton_BuyBestBid, nButton_SellBestAsk, nButtonReverse, nButtonCloseLimit,
                         nButton5lots, nButton10lots, nButton50lots, nButton100lots, nButton500lots, nButton0lots,
                         nButtonDef, nLineControl1, nSlideNum, label9, nMarketStop, nDecorator1
                     })
                control.Visible = false;

            nLimitBuy.Location = new Point(3, 3);
            nLimitSell.Location = new Point(73, 3);
            nButtonLast.Location = new Point(143, 3);
            nMarketBuy.Location = new Point(3, 42);
            nMarketSell.Location = new Point(73, 42);

            PortfolioComboBox.Location = new Point(143, 44);
            PortfolioComboBox.Size = new Size(67, 20);
            nInstrumentBox.Location = new Point(143, 66);
            nInstrumentBox.Size = new Size(67, 20);
            label3.Location = new Point(1, 84);
            nVolumeNum.Location = new Point(42, 81);
            nDecorator2.Location = new Point(93, 81);
            nDecorator2.Size = new Size(47, 20);
            label5.Location = new Point(7, 109);
            nLimitPrice.Location = new Point(42, 105);
            nLimitPrice.Size = new Size(98, 22);

            panel1.Size = new Size(213, 130);
            ClientSize = new Size(213, 130);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
