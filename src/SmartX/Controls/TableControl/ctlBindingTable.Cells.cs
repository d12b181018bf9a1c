/*
 * Holds one bid or ask entry prepared for display: its price value, volumes, yield, side, and
 * flags for auction and last price.
 */
namespace SmartX.Controls.TableControl
{
    public struct BidAskToDisplay
    {
        public double Value { get; set; }

        public double Volume { get; set; }
        public double OwnVolume { get; set; }
        public double SumVolume { get; set; }

        public double Yield { get; set; }

        public eBidAsk Type { get; set; }

        public bool isAuctionPrice { get; set; }

        public bool isLastPrice { get; set; }
    }
}
