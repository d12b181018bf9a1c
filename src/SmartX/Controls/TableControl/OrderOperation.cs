namespace SmartX.Controls.TableControl
{
    /// <summary>
    /// The side of an order prepared from a table, as the trading panel's Direction takes it.
    /// </summary>
    public enum OrderOperation
    {
        Buy = 1,
        Sell = 2
    }

    /// <summary>
    /// The side of a position: a long one is closed by selling, a short one by buying.
    /// </summary>
    public enum OrderSide
    {
        Long = 1,
        Short = 2
    }

    /// <summary>
    /// The values of PrepareOrderEventArgs.Direction: 1 buys, 2 sells.
    /// </summary>
    public static class PrepareOrderDirection
    {
        public const int Buy = 1;
        public const int Sell = 2;
    }
}
