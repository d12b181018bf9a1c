using PelteTra;
using SmartX.Common;
using SmartX.Common.PortfolioCalculator;

namespace SmartX.Controls.Trading
{
    /// <summary>
    /// The order-entry panel of the main window ("Big", "Pro" or "Easy", by Settings.TrPanelType), as the
    /// chart, the order book, the tables and the hot keys use it. The order methods return true when the
    /// order was sent (or there was nothing to do), false when a check or the user stopped it.
    /// </summary>
    public interface ITradingPanel
    {
        /// <summary>Account selected in the panel (null before the accounts are loaded).</summary>
        PortfolioCalculator ActiveAccount { get; }

        /// <summary>Code of the selected instrument.</summary>
        string ActiveSymbol { get; }

        /// <summary>Quantity typed in the panel, in the units the orders are sent in.</summary>
        int Volume { get; }

        /// <summary>Limit price of the panel.</summary>
        double Price { get; set; }

        int Width { get; set; }

        int Height { get; set; }

        /// <summary>Fills the panel from another window: symbol, account, price, amount, and what Enter sends.</summary>
        void PrepareOrder(object sender, PrepareOrderEventArgs e);

        /// <summary>Adds the quote-table symbols the panel does not list yet.</summary>
        void UpdateSymbols();

        /// <summary>Shows the lot quantities of the settings on the lot buttons.</summary>
        void SetLots();

        bool SupportsOrderType(MyOrder.OrderType type);

        bool OrderLimit(MyOrder.OrderAction action, int amount = 0);

        bool OrderMarket(MyOrder.OrderAction action, int amount = 0);

        bool OrderBestBid(MyOrder.OrderAction action, int amount = 0);

        bool OrderBestAsk(MyOrder.OrderAction action, int amount = 0);

        bool CancelLast(bool isHotKey);

        bool CancelBuys();

        bool CancelSells();

        bool CancelAll();

        bool MoveOrder();

        bool Reverse();

        bool CloseBid();

        bool CloseAsk();

        bool TakeProfit();

        bool StopLoss();

        bool TakeLoss();

        bool TrailStop();
    }

    /// <summary>
    /// The stop panel that protects an open position (open-positions table, "Защитить позицию...").
    /// </summary>
    public interface ITradingStopPanel
    {
        /// <summary>Takes the position: symbol, account, amount, average price and side (isLong).</summary>
        void PrepareOrder(object sender, PrepareOrderEventArgs e);

        void UpdateSymbols();
    }
}
