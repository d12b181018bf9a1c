/*
 * Mutable value holding a price, a volume, a summed volume and an ask/bid marker character.
 */
namespace PelraTro.Model;

public struct DomLevel
{
    public double Price;
    public double Volume;
    public double SumVolume;
    public char AskBid;
}
