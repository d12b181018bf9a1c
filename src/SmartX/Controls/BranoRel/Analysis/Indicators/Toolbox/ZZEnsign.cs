/*
 * Draws a zigzag whose turns need confirmation. ZZEnsign walks new bars, keeping in a
 * ZZEnsignVector the trend, the current leg's extreme and its bar index. It writes a high or low
 * into the output only at pivot bars and leaves all other bars NaN. After a pullback, a leg
 * reverses when price closes beyond the opposite stored extreme. It also reverses when the Bars
 * countdown has run out and price has moved more than Size points back from the leg's extreme. On
 * the last bar the previous bar is tested instead, and the unconfirmed tail is redrawn on each
 * call.
 */
using System;
using System.Drawing;
using SmartX.Common;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Indicators.Toolbox
{
  /// <summary>
  /// Сигнальная линия зигзага с подтверждением
  /// </summary>
  [Function("ZZEnsign")]
  class ZZEnsign : Function
  {
    #region Функции Класса
    internal override IVector Compute(Analyzer analyzer, ConcurrentArraySegment<IVector>.ArrayChunkWrapper vectors, ConcurrentArraySegment<Parameter>.ArrayChunkWrapper valueParameters, IVector result)
    {


      // Parameters
      ParameterInteger bars = (ParameterInteger)valueParameters[0];
      ParameterInteger size = (ParameterInteger)valueParameters[1];


      int bar = bars.Value;
      int sz = size.Value;

      IVector low = vectors[0];
      IVector high = vectors[1];
      IVector close = vectors[2];

      if (result == null)
      {
        result = new ZZEnsignVector();
        ZZEnsignVector newVector = (ZZEnsignVector)result;
        // di turns Size into a price distance: with Size 5 and an analyzer Point of 0.01 it is
        // 0.05. Both di and countBar are set only when the vector is created.
        newVector.di = (float)(sz * analyzer.Point);
        newVector.countBar = bar;
        

      }

      ZZEnsignVector vec = (ZZEnsignVector)result;
      if (result.Count == low.Count)
      {
        vec.RemoveLastValue();
      }
      // countcl is the index of the last bar, which is rebuilt on each call; the tests below
      // switch to bar countcl - 1 there.
      int countcl = low.Count - 1;
      for (int idx = vec.Count; idx < low.Count; idx++)
      {
        vec.Add(float.NaN);
        // The first six bars get no processing and stay NaN, so every idx - 1 read below stays in
        // range.
        if (idx > 5)
        {
          if (idx == 0)
          {
            vec.LastLow = low[idx];
            vec.LastHigh = high[idx];

          }
          // While no trend exists, a bar whose low and high both exceed LastLow and LastHigh
          // starts an up leg there, and a bar below both starts a down leg.
          if (vec.Trend == ZZTrend.Null)
          {
            if (vec.LastLow < low[idx] && vec.LastHigh < high[idx])
            {
              vec.Trend = ZZTrend.Up;
              vec.LastHigh = vec.SavedLH = high[idx];
              vec.SavedIndexUpTrend = vec.ai = idx;
            }

            if (vec.LastLow > low[idx] && vec.LastHigh > high[idx])
            {
              vec.Trend = ZZTrend.Down;
              vec.LastLow = vec.SavedLH = low[idx];
              vec.SavedIndexDownTrend = vec.bi = idx;
            }

          }
          // Runs once per bar index; a recomputed last bar keeps the same index, so it skips the
          // countdown and reversal tests.
          if (vec.SavedIndex != idx)
          {

            vec.SavedIndex = idx;
            int cj = vec.SavedIndexUpTrend;
            int rj = vec.SavedIndexDownTrend;
            vec.fcount0 = false;

            // While a pullback flag is set, countBar counts down by one per new bar and stops at
            // zero.
            if (vec.FlagUp || vec.FlagDown)
            {
              if (vec.countBar > 0)
              {

                vec.countBar--;

                if (idx == countcl && vec.countBar == 0)
                {
                  vec.fcount0 = true;
                }

              }

            }

            if (vec.Trend == ZZTrend.Up)
            { 


              // A high below the leg's high marks a pullback and sets FlagUp, which every reversal
              // test below requires.
              if (vec.LastHigh > high[idx] && !vec.FlagUp)
              {
                vec.FlagUp = true;

              }

              if (idx == countcl)
              {

                // On the last bar the previous bar's close and range are tested, because the last
                // bar is rebuilt on each call.
                if (close[idx - 1] < vec.LastLow && vec.FlagUp)
                {
                  vec.Trend = ZZTrend.Down;
                  vec.countBar = bar;
                  vec.FlagUp = false;
              
                }
                if(vec.countBar == 0 && vec.SavedLH - vec.di > low[idx - 1] && high[idx - 1] < vec.LastHigh && cj > idx - 1 && vec.FlagUp)
                {
                  vec.Trend = ZZTrend.Down;
                  vec.countBar = bar;
                  vec.FlagUp = false;
                }

                // On a turn down, the leg's high bar is written as a pivot and the new down leg
                // starts at bar idx - 1.
                if (vec.Trend == ZZTrend.Down)
                {
                  vec[cj] = high[cj];
                  vec.LastLow = vec.SavedLH = low[idx - 1];
                  vec.SavedIndexDownTrend = vec.bi = idx - 1;
                }

              }
              else
              {

                // A close below LastLow reverses at once. After the countdown, a low more than di
                // below the leg's high also reverses: with a high of 1.20 and di 0.05, a low of
                // 1.14 qualifies and 1.16 does not.
                if (close[idx] < vec.LastLow && vec.FlagUp)
                {
                  vec.Trend = ZZTrend.Down;
                  vec.countBar = bar;
                  vec.FlagUp = false;
                }

                if (vec.countBar == 0 && vec.SavedLH - vec.di > low[idx] && high[idx] < vec.LastHigh && vec.FlagUp)
                {

                  vec.Trend = ZZTrend.Down;
                  vec.countBar = bar;
                  vec.FlagUp = false;
                }

                if (vec.Trend == ZZTrend.Down)
                {
                  vec[vec.ai] = high[vec.ai];
                  vec.LastLow = vec.SavedLH = low[idx];
                  vec.SavedIndexDownTrend = vec.bi = idx;
                }

              }

            }
            else
            {


              // This mirrors the up branch: a low above the leg's low sets FlagDown, and a
              // reversal needs a close above LastHigh or, after the countdown, a high more than di
              // above the leg's low.
              if (vec.LastLow < low[idx] && !vec.FlagDown)
              {
                vec.FlagDown = true;
              }
              if (idx == countcl)
              {
  
 


                if (close[idx - 1] > vec.LastHigh && vec.FlagDown)
                {
                  vec.Trend = ZZTrend.Up;
                  vec.countBar = bar;
                  vec.FlagDown = false;
                }
                if(vec.countBar == 0 && vec.SavedLH + vec.di < high[idx - 1] && low[idx - 1] > vec.LastLow && rj > idx - 1 && vec.FlagDown)
                {
                  vec.Trend = ZZTrend.Up;
                  vec.countBar = bar;
                  vec.FlagDown = false;

                }

                if (vec.Trend == ZZTrend.Up)
                {
                  vec[rj] = low[rj];
                  vec.LastHigh = vec.SavedLH = high[idx - 1];
                  vec.SavedIndexUpTrend = vec.ai = idx - 1;
           
                  

                }

              }
              else
              {


                if (close[idx] > vec.LastHigh && vec.FlagDown)
                {
                  vec.Trend = ZZTrend.Up;
                  vec.countBar = bar;
                  vec.FlagDown = false;

                }

                if (vec.countBar == 0 && vec.SavedLH + vec.di < high[idx] && low[idx] > vec.LastLow && vec.FlagDown)
                {
                  vec.Trend = ZZTrend.Up;
                  vec.countBar = bar;
                  vec.FlagDown = false;
                }

                if (vec.Trend == ZZTrend.Up)
                {
                  vec[vec.bi] = low[vec.bi];
                  vec.LastHigh = vec.SavedLH = high[idx];
                  vec.SavedIndexUpTrend = vec.ai = idx;
                  
                }

              }

            }

            

          }

          // A new extreme extends the current leg: its index and value move to this bar, the
          // countdown restarts at Bars and the pullback flag is cleared.
          if (vec.Trend == ZZTrend.Up && high[idx] > vec.SavedLH)
          {
            vec.SavedIndexUpTrend = vec.ai = idx;
            vec.LastHigh = vec.SavedLH = high[idx];
            vec.countBar = bar;
            vec.FlagUp = false;
          }
          if (vec.Trend == ZZTrend.Down && low[idx] < vec.SavedLH)
          {
            vec.bi = idx;
            vec.SavedIndexDownTrend = idx;
            vec.LastLow = low[idx];
            vec.SavedLH = low[idx];
            vec.countBar = bar;
            vec.FlagDown= false;
          }

          // On the last bar the tail is rebuilt: values after the opposite leg's pivot, up to the
          // bar before the last, are cleared, and then the current leg's extreme is written.
          if (idx == countcl)
          {
            int ci = vec.SavedIndexUpTrend;
            int ri = vec.SavedIndexDownTrend;

            if (vec.Trend == ZZTrend.Up)
            {
              for (int i = ri + 1; i < low.Count - 1; i++)
              {
                vec[i] = float.NaN;
              }
              vec[ci] = high[ci];
            }

            if (vec.Trend == ZZTrend.Down)
            {
              for (int i = ci + 1; i < low.Count - 1; i++)
              {
                vec[i] = float.NaN;
              }
              vec[ri] = low[ri];
            }
          }
        }
      }
      return vec;

    }
    #endregion

    protected override void Initialize()
    {
      // Bars defaults to 12 and Size to 5, each limited to the range 1 through 10000.
      RegParameter(new ParameterInteger("Bars", 12, 1, 10000));
      RegParameter(new ParameterInteger("Size", 5, 1, 10000));

      ParameterVector low = new ParameterVector("Low", "Low");
      low.Visible = false;
      RegParameter(low);

      ParameterVector high = new ParameterVector("High", "High");
      high.Visible = false;
      RegParameter(high);

      RegParameter(CreateVectorParamApplyTo("Close"));
      ParameterVector vectorTime = new ParameterVector("vectorTime", "Time");
      vectorTime.Visible = false;
      RegParameter(vectorTime);

      RegParameter(new ParameterColor("Color", new string[] { "Цвет", L.T("Цвет") }, Color.Green));
    }


  }
  /// <summary>
  /// Holds all zigzag state between calls, so Compute must get the same instance back each time; a
  /// new instance starts with no trend.
  /// </summary>
  class ZZEnsignVector : Vector
  {
    #region Индикаторы
    /// <summary>
    /// ai and bi are the bar indexes of the current up-leg high and down-leg low that get written
    /// as pivots.
    /// </summary>
    internal int ai = 0;
    internal int bi = 0;
    #endregion

    #region Флаги

    internal bool FlagUp = false;     // флаг пересечения High оборывающий восходящий тренд
    internal bool FlagDown = false;   // флаг пересечения Low оборывающий нисходящий тренд
    #endregion

    #region Бары

    /// <summary>
    /// Reset to the Bars parameter on each new extreme or reversal, and counted down while a
    /// pullback flag is set.
    /// </summary>
    internal int countBar = 0;       // количество баров для подтверждения
    #endregion

    #region Значения

    /// <summary>
    /// Set only when an up leg starts or extends, so during a down leg it still holds the last up
    /// leg's high.
    /// </summary>
    internal float LastHigh = 0;     // High предыдущего бара
    internal float LastLow = 0;      // Low предыдущего бара
    /// <summary>
    /// During an up leg this is the leg's highest high; during a down leg it is the leg's lowest
    /// low.
    /// </summary>
    internal float SavedLH = 0;      // High/Low подтвержденный
    internal float di = 0;           // растояние
    #endregion

    #region Тренд
    internal ZZTrend Trend = ZZTrend.Null;
    internal bool fcount0 = false;
    #endregion

    #region Сохранение
    internal int SavedIndex = -1;   // какой бар уже был обработан
    internal int SavedIndexDownTrend = -1; // сохранение нисходящего тренда
    internal int SavedIndexUpTrend = -1;   // сохранение восходящего тренда
    #endregion

    public ZZEnsignVector()
    {

    }

  }
  }
