namespace SmartX.Controls.TableControl
{
    /// <summary>
    /// What a row of the order book shows: a bid level, an ask level, a level inside the spread,
    /// or a level of the expanded (sparse) book between the best prices.
    /// </summary>
    public enum eBidAsk
    {
        Bid,
        Ask,
        Spred,
        Expanded
    }
}
