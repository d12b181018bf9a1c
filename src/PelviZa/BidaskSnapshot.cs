using System.Collections.Generic;

namespace PelviZa
{
    /// <summary>
    /// The order book in the form of the obsolete IBidAskSubscriber: one list of levels.
    /// </summary>
    public class BidaskSnapshot
    {
        public string exchange;
        public string security;
        public List<BidAsk> snapshot;
    }

    public struct BidAsk
    {
        public enum OrderType
        {
            buyOrder,
            sellOrder
        }

        public double price;
        public double volume;
        public OrderType type;
    }
}
