/*
 * Presents one field of each bar in an IBarList as a sequence of floats, with the field (Close,
 * High, Low, Open, Volume or OpenInt) fixed by the BarsTypeValue given at construction. Volume is
 * passed through the symbol's GetVolumeFromQuantity before being cast to float. The indexer turns
 * an uninitialized bar into 0 and an exception or unmatched field into NaN.
 */
using System;
using PelraTro.Collections;
using PelraTro.Model;

namespace SmartX.Controls.BranoRel.Analysis
{
  sealed internal class BarsVector : IVector, IDisposable
  {
    #region Variables (3)

    /// <summary>
    /// Kept by reference, so Count and every value are read live from the list at each call.
    /// </summary>
    private readonly IBarList bars;

    private readonly BarsTypeValue barsType;

    private readonly Symbol.Symbol symbol;
    #endregion Variables

    internal BarsVector(IBarList bars, BarsTypeValue barsType, Symbol.Symbol symbol)
    {
      this.bars = bars;
      this.barsType = barsType;
      this.symbol = symbol;
    }

    #region Properties (4)

    public IBarList Bars
    {
      get { return bars; }
    }

    public int Count
    {
      get { return bars.Count; }
    }

    /// <summary>
    /// Unlike the indexer, this reads bars.Last with no Initialized check and no exception
    /// handling; an unmatched field gives NaN.
    /// </summary>
    public float Last
    {
      get
      {
        switch (barsType)
        {
          case BarsTypeValue.Close: return bars.Last.Close;
          case BarsTypeValue.High: return bars.Last.High;
          case BarsTypeValue.Low: return bars.Last.Low;
          case BarsTypeValue.Open: return bars.Last.Open;
          case BarsTypeValue.Volume: return (float)symbol.GetVolumeFromQuantity(bars.Last.Volume);
          case BarsTypeValue.OpenInt: return bars.Last.OpenInt;
          default: return Single.NaN;
        }
      }
    }

    public float this[int index]
    {
      get
      {
        // If the list or the volume conversion throws for an index, the catch below swallows it
        // and the getter returns NaN.
        try
        {
          Bar bar = bars[index];
          // An uninitialized bar yields 0 rather than NaN, so it is told apart from a failed read
          // or an unmatched field.
          if (bar.Initialized == false) return 0.0F;
          switch (barsType)
          {
            case BarsTypeValue.Close: return bar.Close;
            case BarsTypeValue.High: return bar.High;
            case BarsTypeValue.Low: return bar.Low;
            case BarsTypeValue.Open: return bar.Open;
            case BarsTypeValue.Volume: return (float)symbol.GetVolumeFromQuantity(bar.Volume);
            case BarsTypeValue.OpenInt: return bar.OpenInt;
            default:
              break;
          }
        }
        catch { /* ignored */}
        return Single.NaN;
      }
      set
      {
      }
    }
    #endregion Properties
    #region Methods (2)

    // Public Methods (2) 

    public void Add(float value)
    { }
    public void RemoveLastValue()
    { }
    #endregion Methods

    public bool Disposed { get; private set; }

    /// <summary>
    /// Only sets the Disposed flag; the bar list and symbol are left untouched.
    /// </summary>
    public void Dispose()
    {
      Disposed = true;
    }
  }
}
