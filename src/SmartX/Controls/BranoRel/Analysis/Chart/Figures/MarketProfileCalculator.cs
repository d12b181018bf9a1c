/*
 * Builds a histogram of volume by price level, where each level spans step * priceStep. Volume is
 * stored in a pooled float array whose index 0 is level minSteps, and the array grows when volume
 * lands outside it. With maxCount <= 0 all added volume accumulates. Otherwise a sliding window is
 * kept: in tick mode, evicted ticks are subtracted; in bar mode, each bar's volume goes into a
 * child calculator, and when a full buffer of children evicts one, its volume is subtracted. Each
 * change updates the non-zero index bounds and the maximum-volume level. The value area is the
 * volume-weighted mean price plus or minus one standard deviation. Dispose returns every array to
 * the pool.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PelraTro.Collections;
using PelraTro.Model;
using PelraTro.ObjectPool;

namespace SmartX.Controls.BranoRel.Analysis.Chart.Figures
{
	internal class MarketProfileCalculator : IDisposable
	{
		private static readonly bool IsLogErrors = Properties.Settings.Default.LogErrors;
		
		/// <summary>
		/// CircularBuffer is chosen whenever maxCount &gt; 0; GrowBuffer keeps all volume and is
		/// always used by child calculators.
		/// </summary>
		private enum MarketProfileType
		{
			GrowBuffer,
			CircularBuffer
		}

		private readonly float priceStep;
		private readonly float stepInPriceSteps;
		/// <summary>
		/// Padding sizes used when an array is first created: 300 levels for a top-level profile
		/// and 30 for a child. CapacityFactor adds 20% of the price range on each side.
		/// </summary>
		private const int MinCapacity = 300;
		private const int MinChildCapacity = 30;
		private const float CapacityFactor = 0.2f;
		
		
		private int minSteps;
		private int maxSteps;
		private readonly MarketProfileType type;
		private readonly bool isTicks;
		private CircularBuffer<MarketProfileCalculator> childProfilesBuffer;
		private CircularBuffer<KeyValuePair<float, float>> ticksBuffer;
		
		/// <summary>
		/// Volume per level; entries[i] belongs to price level (minSteps + i) * stepInPriceSteps.
		/// </summary>
		private ConcurrentArraySegment<float>.ArrayChunkWrapper entries;
		/// <summary>
		/// Bounds of the non-zero levels. They start inverted (MaxValue/MinValue) to mark an empty
		/// profile.
		/// </summary>
		private int minValuableIndex;
		private int maxValuableIndex;
		private MarketProfileLevel maxLevel;
		
		private int expectedLevelIndex;
		private int valueAreaLowLevelIndex;
		private int valueAreaHighLevelIndex;

		/// <summary>
		/// In bar mode, the child that collects the bar still being built. In tick mode the same
		/// field collects ticks until CloseCurrentBar marks it closed.
		/// </summary>
		private MarketProfileCalculator currentChildProfile;
		private bool currentChildProfileClosed;
		
		private bool valueAreaChanged;

		private readonly bool isChild;

		public MarketProfileCalculator(IBarList bars, int startIndex, int count, int step, float priceStep, bool isTicks, int maxCount)
		{
			// The child buffer holds maxCount - 1 profiles, so a maxCount of 1 would give it zero
			// capacity.
			if (maxCount == 1 && !isTicks) throw new ArgumentException("maxCount");
			
			minValuableIndex = int.MaxValue;
			maxValuableIndex = int.MinValue;
			maxLevel = new MarketProfileLevel();
			
			type = maxCount > 0 ? MarketProfileType.CircularBuffer : MarketProfileType.GrowBuffer;

			this.priceStep = priceStep;
			this.isTicks = isTicks;
			stepInPriceSteps = step * priceStep;

			// With more than one bar the array is presized from their range; otherwise it is
			// created on the first AddBar or AddTick.
			if (count > 1)
			{
				InitMinMaxFromBars(bars, startIndex, count, CapacityFactor);
				InitNewEntries(MinCapacity);
			}

			if (type == MarketProfileType.CircularBuffer)
			{
				if (isTicks)
				{
					ticksBuffer = new CircularBuffer<KeyValuePair<float, float>>(maxCount, new PoolBufferMemoryManager<KeyValuePair<float, float>>());
				}
				else
				{
					childProfilesBuffer = new CircularBuffer<MarketProfileCalculator>(maxCount - 1, new PoolBufferMemoryManager<MarketProfileCalculator>());
				}
			}

			int endIndex = startIndex + count - 1;
			for (int index = startIndex; index <= endIndex; ++index)
			{
				Bar bar = bars[index];
				// Every bar except the last is treated as closed, so the last one stays in an open
				// child in bar-window mode.
				bool isBarClosed = index < endIndex;
				AddBar(bar, isBarClosed);
			}
			
			if (count > 1)
			{
				RecalculateValueArea();
			}
		}

		/// <summary>
		/// Дочернее инкрементальное распределение-гистограмма объемов
		/// </summary>
		/// <param name="prevCalculator">Предыдущий дочерний инкрементальный объемов</param>
		private MarketProfileCalculator(float priceStep, float stepInPriceSteps, MarketProfileCalculator prevCalculator)
		{
			isChild = true;

			minValuableIndex = int.MaxValue;
			maxValuableIndex = int.MinValue;
			maxLevel = new MarketProfileLevel();

			type = MarketProfileType.GrowBuffer;

			this.priceStep = priceStep;
			this.stepInPriceSteps = stepInPriceSteps;

			// The array is sized from the previous child's non-zero range widened by 20% per side.
			// If there is no previous child, or its range covers one index or less, entries stays
			// null and the first added volume creates it.
			if (prevCalculator != null && prevCalculator.MaxValuableIndex > prevCalculator.MinValuableIndex)
			{
				CheckMinAndMaxValuableIndex(prevCalculator);
				float prevMinPrice = prevCalculator.GetPriceOnIndex(prevCalculator.MinValuableIndex);
				float prevMaxPrice = prevCalculator.GetPriceOnIndex(prevCalculator.MaxValuableIndex);
				Assert(prevMaxPrice >= prevMinPrice, "maxPrice >= minPrice");
				
				if (prevMaxPrice < prevMinPrice)
				{
					return;
				}

				float prevRangeSize = prevMaxPrice - prevMinPrice;
				float newMaxPrice = prevMaxPrice + prevRangeSize*CapacityFactor;
				float newMinPrice = prevMinPrice - prevRangeSize*CapacityFactor;
				newMinPrice = Math.Max(newMinPrice, 0);
				Bar historyBar = new Bar(newMinPrice, newMinPrice, newMaxPrice, newMaxPrice, 0, 0, 0);
				
				InitMinMaxFromBar(historyBar, CapacityFactor);
				InitNewEntries(MinChildCapacity);
			}
		}

		/// <summary>
		/// Распределение-гистограмма объемов
		/// </summary>
		private MarketProfileCalculator(float priceStep, float stepInPriceSteps, Bar historyBar)
		{
			isChild = true;

			minValuableIndex = int.MaxValue;
			maxValuableIndex = int.MinValue;
			maxLevel = new MarketProfileLevel();

			type = MarketProfileType.GrowBuffer;

			this.priceStep = priceStep;
			this.stepInPriceSteps = stepInPriceSteps;

			// No margin and no padding (minimum capacity 0), so the array covers exactly the bar's
			// Low..High levels.
			InitMinMaxFromBar(historyBar, 0);
			InitNewEntries(0);
			AddBar(historyBar, true);
			CheckMinAndMaxValuableIndex(this);
		}

		public ConcurrentArraySegment<float>.ArrayChunkWrapper Entries
		{
			get { return entries; }
		}

		public int MinValuableIndex
		{
			get { return minValuableIndex; }
		}

		public int MaxValuableIndex
		{
			get { return maxValuableIndex; }
		}

		public int MinSteps
		{
			get { return minSteps; }
		}

		public int MaxSteps
		{
			get { return maxSteps; }
		}

		public float StepInPriceSteps
		{
			get { return stepInPriceSteps; }
		}

		/// <summary>
		/// Example: minSteps 100, index 5, stepInPriceSteps 0.5 gives 105 * 0.5 = 52.5.
		/// </summary>
		public float GetPriceOnIndex(int index)
		{
			int levelStepIndex = minSteps + index;
			return levelStepIndex*stepInPriceSteps;
		}

		/// <summary>
		/// Starts a new child after a close, or when none exists yet. The new child is seeded from
		/// the previous child's range, so its array usually fits without growing.
		/// </summary>
		private void UpdateCurrentChildProfile(float price, float volume)
		{
			if (currentChildProfileClosed || currentChildProfile == null)
			{
				MarketProfileCalculator prevProfile = currentChildProfile;
				currentChildProfile = new MarketProfileCalculator(priceStep, stepInPriceSteps, prevProfile);
				currentChildProfileClosed = false;
			}

			currentChildProfile.AddTick(price, volume);
		}

		/// <summary>
		/// Example: lows down to 100, highs up to 110, factor 0.2 gives a 98..112 range; with
		/// stepInPriceSteps 0.5 that is minSteps 196 and maxSteps 224. The lower bound is clamped
		/// at 0, and maxSteps is forced to at least 1.
		/// </summary>
		private void InitMinMaxFromBars(IBarList bars, int startIndex, int count, float capacityFactor)
		{
			if (bars.Count == 0) return;
			
			float minPrice = float.MaxValue;
			float maxPrice = float.MinValue;

			int endIndex = startIndex + count;
			for (int index = startIndex; index < endIndex; ++index)
			{
				Bar bar = bars[index];
				if (bar.High > maxPrice) maxPrice = bar.High;
				if (bar.Low < minPrice) minPrice = bar.Low;
			}

			float rangeSize = (maxPrice - minPrice);
			maxPrice += rangeSize*capacityFactor;
			minPrice -= rangeSize * capacityFactor;
			minPrice = Math.Max(minPrice, 0);

			minSteps = (int) (minPrice / stepInPriceSteps);
			maxSteps = (int) (maxPrice / stepInPriceSteps);
			if (maxSteps == 0) maxSteps++;
			
			Assert(maxSteps > 0, "maxSteps > 0");
		}

		private void InitMinMaxFromBar(Bar bar, float capacityFactor)
		{
			float rangeSize = (bar.High - bar.Low);
			float maxPrice = bar.High + rangeSize * capacityFactor;
			float minPrice = bar.Low - rangeSize * capacityFactor;
			minPrice = Math.Max(minPrice, 0);

			minSteps = (int)(minPrice / stepInPriceSteps);
			maxSteps = (int)(maxPrice / stepInPriceSteps);
			if (maxSteps == 0) maxSteps++;
		}

		/// <summary>
		/// Pads the level range up to minCapacity, alternating growth above and below, but never
		/// taking minSteps under 0. Example: 196..224 (29 levels) padded to 300 adds 271 levels:
		/// 136 above and 135 below, giving 61..360.
		/// </summary>
		private void InitNewEntries(int minCapacity)
		{
			Assert(maxSteps > 0, "maxSteps > 0");

			int oldCapacity = maxSteps - minSteps + 1;
			int newCapacity = Math.Max(minCapacity, oldCapacity);

			for (int i = 0, zerro = newCapacity - oldCapacity; i < zerro; ++i)
			{
				if (i%2 == 0)
				{
					maxSteps++;
				}
				else if (minSteps > 0)
				{
					minSteps--;
				}
				else
				{
					maxSteps++;
				}
			}

			Assert(maxSteps - minSteps + 1 == newCapacity, "maxSteps - minSteps + 1 == newCapacity");
			// The chunk comes from a shared pool, so Clear zeroes it before use. Any caller
			// holding old data must copy it afterwards, as CopyEntries does.
			entries = ConcurrentArraySegmentManager<float>.Instance.GetArrayChunk(newCapacity);
			entries.Clear();
			valueAreaChanged = true;
		}

		public MarketProfileLevel GetMaxVolumeLevel()
		{
			return maxLevel;
		}

		public MarketProfileLevel GetExpectedLevel()
		{
			return GetLevelFromIndex(expectedLevelIndex);
		}

		public MarketProfileLevel GetLowAreaLevel()
		{
			return GetLevelFromIndex(valueAreaLowLevelIndex);
		}

		public MarketProfileLevel GetHighAreaLevel()
		{
			return GetLevelFromIndex(valueAreaHighLevelIndex);
		}

		/// <summary>
		/// Places the old array at offset oldMinSteps - minSteps in the new one and shifts the
		/// non-zero bounds by the same amount. Example: old minSteps 61 and new minSteps 50 put old
		/// index 0 at new index 11. The old chunk goes back to the pool.
		/// </summary>
		private void CopyEntries(
			ConcurrentArraySegment<float>.ArrayChunkWrapper oldEntries,
			int oldMinSteps,
			int oldMaxSteps)
		{
			Assert(oldMaxSteps <= maxSteps, "oldMaxSteps <= maxSteps");
			int firstIndexInNewArray = oldMinSteps - minSteps;
			Assert(firstIndexInNewArray >= 0, "firstIndexInNewArray >= 0");
			
			CheckMinAndMaxValuableIndex(this);
			
			minValuableIndex += firstIndexInNewArray;
			maxValuableIndex += firstIndexInNewArray;

			ConcurrentArraySegment<float>.ArrayChunkWrapper.CopyTo(
				oldEntries,
				entries,
				0,
				firstIndexInNewArray,
				oldEntries.Length);
			oldEntries.Dispose();
			
			CheckMinAndMaxValuableIndex(this);
		}

		/// <summary>
		/// After the optional alerts, clamps the bounds into the array. If they are still inverted,
		/// as in an empty profile, they reset to the whole array, so later scans cover every level.
		/// </summary>
		private static void CheckMinAndMaxValuableIndex(MarketProfileCalculator calculator, bool isAssert = true)
		{
			if (isAssert)
			{
				Assert(calculator.maxValuableIndex >= calculator.minValuableIndex, "maxValuableIndex >= minValuableIndex");
				Assert(calculator.minValuableIndex >= 0, "minValuableIndex >= 0");
				Assert(calculator.maxValuableIndex < calculator.entries.Length, "maxValuableIndex < entries.Length");
			}
			
			if (calculator.minValuableIndex < 0)
			{
				calculator.minValuableIndex = 0;
			}
			
			if (calculator.maxValuableIndex >= calculator.entries.Length)
			{
				calculator.maxValuableIndex = calculator.entries.Length - 1;
			}
			
			if (calculator.maxValuableIndex < calculator.minValuableIndex)
			{
				calculator.minValuableIndex = 0;
				calculator.maxValuableIndex = calculator.entries.Length - 1;
			}
		}

		public void AddBar(Bar bar, bool closedBar)
		{
			if (entries == null)
			{
				InitMinMaxFromBar(bar, CapacityFactor);
				InitNewEntries(MinCapacity);
			}

			if (type == MarketProfileType.GrowBuffer)
			{
				AddOrRemoveBarInternal(bar, true);
			}
			else
			{
				if (isTicks)
				{
					// In tick-window mode a bar is treated as one tick at its Close price.
					int onStep = (int) (bar.Close/stepInPriceSteps);
					AddOrRemoveVolumeInternal(onStep, bar.Volume);
					AddTickToCircularBuffer(bar.Close, bar.Volume);
				}
				else
				{
					if (currentChildProfile == null)
					{
						// The child constructor already adds this bar, so it is not added to the
						// child a second time.
						currentChildProfile = new MarketProfileCalculator(priceStep, stepInPriceSteps, bar);
					}
					else
					{
						currentChildProfile.AddBar(bar, false);
					}

					if (closedBar)
					{
						// Если бар закрылся, то добавим его объемы в распределение; и добавим дочернее распределение в кольцетвой буфер
						AddOrRemoveVolumeFromChildCalculator(currentChildProfile, true);
						AddChildToCircularBuffer(currentChildProfile);
						currentChildProfile = null;
					}
					else
					{
						AddOrRemoveBarInternal(bar, true);
					}
				}
			}
		}

		public void AddTick(float price, float volume)
		{
			if (type == MarketProfileType.CircularBuffer && !isTicks)
			{
				UpdateCurrentChildProfile(price, volume);
			}
			
			if (entries == null)
			{
				InitMinMaxFromBar(new Bar(price, price, price, price, volume, 0, 0), CapacityFactor);
				InitNewEntries(MinCapacity);
			}
			
			// Levels use truncation toward zero: price 52.7 with stepInPriceSteps 0.5 lands on
			// level 105.
			int onStep = (int)(price/stepInPriceSteps);
			AddOrRemoveVolumeInternal(onStep, volume);
			
			if (type == MarketProfileType.CircularBuffer && isTicks)
			{
				AddTickToCircularBuffer(price, volume);
			}
		}

		public void CloseCurrentBar(Bar closedBar)
		{
			// Only applies to bar-window mode fed by ticks. The ticks' volume already reached this
			// profile through AddTick, so closing only hands the child to the buffer for later
			// eviction.
			if (type != MarketProfileType.CircularBuffer || isTicks || currentChildProfileClosed)
			{
				return;
			}
			
			AddChildToCircularBuffer(currentChildProfile);
			currentChildProfileClosed = true;
		}

		private void AddOrRemoveVolumeFromChildCalculator(MarketProfileCalculator child, bool isAdd)
		{
			Assert(child.Entries != null, "child.Entries != null");
			
			if (child.Entries == null)
			{
				return;
			}
			
			int endIndex = child.MaxValuableIndex;
			for (int index = child.MinValuableIndex; index <= endIndex; ++index)
			{
				float volume = child.Entries[index];
				int stepValue = child.MinSteps + index;
				AddOrRemoveVolumeInternal(stepValue, isAdd ? volume : -volume);
			}
		}

		/// <summary>
		/// When Add reports an evicted profile, that profile's volume is subtracted from this
		/// histogram and its array is returned to the pool.
		/// </summary>
		private void AddChildToCircularBuffer(MarketProfileCalculator childCalculator)
		{
			MarketProfileCalculator removedCalculator;
			if (childProfilesBuffer.Add(childCalculator, out removedCalculator))
			{
				AddOrRemoveVolumeFromChildCalculator(removedCalculator, false);
				removedCalculator.Dispose();
			}
		}
		
		private void AddTickToCircularBuffer(float price, float volume)
		{
			KeyValuePair<float, float> removedTick;
			if (ticksBuffer.Add(new KeyValuePair<float, float>(price, volume), out removedTick))
			{
				int onStep = (int) (removedTick.Key/stepInPriceSteps);
				AddOrRemoveVolumeInternal(onStep, -removedTick.Value);
			}
		}

		/// <summary>
		/// Spreads a bar's volume evenly across priceStep increments from Low to High. Volume is
		/// flushed into a level once the walk crosses into the next level. Example: Low 100, High
		/// 101, priceStep 0.25, stepInPriceSteps 0.5, volume 40 gives 4 increments of 10. Step 200
		/// gets 20 at price 100.5, and step 201 gets 20 on the forced last flush, for a total of
		/// 40.
		/// </summary>
		private void AddOrRemoveBarInternal(Bar bar, bool isAdd)
		{
			double barHigh = bar.High;
			double barLow = bar.Low;
			double barVolume = bar.Volume;
			double priceRange = barHigh - barLow;

			// A bar narrower than one priceStep puts all its volume on its Low level.
			bool isOneStepBar = priceRange < priceStep;
			double currentPrice = barLow;

			int firstStepIndex = (int) (currentPrice/stepInPriceSteps);
			if (isOneStepBar)
			{
				AddOrRemoveVolumeInternal(firstStepIndex, (float) (isAdd ? barVolume : -barVolume));
				return;
			}

			double barVolumeCheck = 0;
			int maxStepOnBar = (int) (priceRange/priceStep);
			int firstNotPassedStep = firstStepIndex + 1;
			double addRemoveVolume = 0d;
			double averageVolumeByPriceStep = barVolume/maxStepOnBar;
			for (int i = 1; i <= maxStepOnBar; ++i)
			{
				currentPrice += priceStep;
				addRemoveVolume += averageVolumeByPriceStep;

				firstStepIndex = (int) (currentPrice/stepInPriceSteps);
				// The last increment always flushes the remaining volume into the level after the
				// last one flushed, so the total matches the bar volume.
				if (i == maxStepOnBar /*Если это последний шаг для бара*/)
				{
					firstStepIndex = firstNotPassedStep;
				}

				if(firstStepIndex >= firstNotPassedStep)
				{
					firstNotPassedStep = firstStepIndex + 1;
					barVolumeCheck += addRemoveVolume;
					AddOrRemoveVolumeInternal(firstStepIndex - 1, (float) (isAdd ? addRemoveVolume : -addRemoveVolume));
					addRemoveVolume = 0;
				}
			}
			
			Assert(Math.Abs(barVolume - barVolumeCheck) <= 0.1,"Math.Abs(barVolume - barVolumeCheck) <= epsilon");
		}

		/// <summary>
		/// Zero volume changes nothing. Signed volume lets eviction reuse the same path as adding.
		/// </summary>
		private void AddOrRemoveVolumeInternal(int onStep, float signedVolume)
		{
			if (signedVolume == 0)
			{
				return;
			}
			
			valueAreaChanged = true;

			// Growth extends the range to include onStep and at least doubles the capacity.
			// Indexes shift after growth, so the value area and maximum level are recomputed.
			if (onStep > maxSteps || onStep < minSteps)
			{
				CheckMinAndMaxValuableIndex(this, false);
				
				var oldMinStep = minSteps;
				var oldMaxStep = maxSteps;
				var oldEntries = entries;
				
				minSteps = Math.Min(minSteps, onStep);
				maxSteps = Math.Max(maxSteps, onStep);
				InitNewEntries(entries.Length*2);
				CopyEntries(oldEntries, oldMinStep, oldMaxStep);
				
				RecalculateValueArea();
				RecalculateMaxLevel();
			}

			int indexOfLevel = onStep - minSteps;
			float newVolume = entries[indexOfLevel] + signedVolume;
			// Small negatives from float rounding are tolerated. The level is clamped to 0 and
			// counts as removed.
			Assert(newVolume >= -0.1f, "newVolume >= -epsilon", false);
			
			bool isRemoveLevel = newVolume <= 0;
			newVolume = isRemoveLevel ? 0 : newVolume;
			
			entries[indexOfLevel] = newVolume;

			AdjustMinMaxValuableIndexes(indexOfLevel, isRemoveLevel);
			AdjustMaxVolumeLevel(indexOfLevel, onStep, newVolume);
		}

		/// <summary>
		/// Widens the bounds to any touched index. When a boundary level becomes empty, scans
		/// inward to the nearest positive level; if none is found, the scan stops at the opposite
		/// bound.
		/// </summary>
		private void AdjustMinMaxValuableIndexes(int indexOfLevel, bool isRemoveLevel)
		{
			bool isRemoveMaxEntry = isRemoveLevel && indexOfLevel == maxValuableIndex;
			bool isRemoveMinEntry = isRemoveLevel && indexOfLevel == minValuableIndex;

			if (indexOfLevel > maxValuableIndex)
			{
				maxValuableIndex = indexOfLevel;
			}
			
			if (indexOfLevel < minValuableIndex)
			{
				minValuableIndex = indexOfLevel;
			}
			
			if (isRemoveMaxEntry)
			{
				for (int index = indexOfLevel; index >= minValuableIndex; --index)
				{
					maxValuableIndex = index;
					if (entries[index] > 0)
					{
						break;
					}
				}
			}
			
			if (isRemoveMinEntry)
			{
				for (int index = indexOfLevel; index <= maxValuableIndex; ++index)
				{
					minValuableIndex = index;
					if (entries[index] > 0)
					{
						break;
					}
				}
			}
			
			CheckMinAndMaxValuableIndex(this);
		}

		private void AdjustMaxVolumeLevel(int indexOfLevel, int onStep, float newVolume)
		{
			// Children never track the maximum level or the value area; they keep only entries and
			// bounds.
			if (isChild)
			{
				return;
			}
			
			if (newVolume > maxLevel.Volume)
			{
				maxLevel.Volume = newVolume;
				maxLevel.Index = indexOfLevel;
				maxLevel.Price = onStep * stepInPriceSteps;
			}
			else if (indexOfLevel == maxLevel.Index) // Попали по самому большому уровню, значит нужно пересчитывать
			{
				RecalculateValueArea();
				RecalculateMaxLevel();
			}
		}

		private void RecalculateMaxLevel()
		{
			if (isChild)
			{
				return;
			}
			
			CheckMinAndMaxValuableIndex(this);
			if (minValuableIndex < 0 || minValuableIndex > maxValuableIndex || maxValuableIndex >= entries.Length)
			{
				return;
			}

			maxLevel = new MarketProfileLevel();
			// The strict comparison keeps the lowest index among equal volumes.
			for (int index = minValuableIndex; index <= maxValuableIndex; ++index)
			{
				if (entries[index] > maxLevel.Volume)
				{
					maxLevel = GetLevelFromIndex(index);
				}
			}
		}

		/// <summary>
		/// Mean = sum(p * v) / sum(v); variance = sum(p² * v) / sum(v) - mean². Example: price 10
		/// and 12 with volume 1 each give mean 11, variance 122 - 121 = 1, and an area of 10..12.
		/// Indexes are clamped into the array range.
		/// </summary>
		public void RecalculateValueArea()
		{
			if (!valueAreaChanged || isChild)
			{
				return;
			}

			// The flag is cleared before the guards, so a failed computation is not retried until
			// volume changes again. The old indexes stay in place.
			valueAreaChanged = false;
			
			CheckMinAndMaxValuableIndex(this);
			if (minValuableIndex < 0 || minValuableIndex > maxValuableIndex || maxValuableIndex >= entries.Length)
			{
				return;
			}

			double numerator = 0;
			double denominator = 0;
			double sum = 0;
			for (int index = minValuableIndex; index <= maxValuableIndex; ++index)
			{
				double priceOnIndex = GetPriceOnIndex(index);
				double volumeOnPrice = entries[index];

				numerator += priceOnIndex * volumeOnPrice;
				denominator += priceOnIndex * priceOnIndex * volumeOnPrice;
				sum += volumeOnPrice;
			}

			if (sum <= 0)
			{
				return;
			}
			
			double expectedValue = numerator / sum;
			double dispertion = denominator / sum - expectedValue * expectedValue;
			Assert(dispertion >= 0, "dispertionByFormula >= 0");
			// A single non-zero level gives zero variance and leaves the previous indexes
			// unchanged.
			if (dispertion <= 0)
			{
				return;
			}
			
			double standardDeviation = Math.Sqrt(dispertion);
			float upMarker = (float)(expectedValue + standardDeviation);
			float downMarker = (float)(expectedValue - standardDeviation);

			expectedLevelIndex = GetIndexFromPriceWithTruncate((float) expectedValue);
			valueAreaHighLevelIndex = GetIndexFromPriceWithTruncate(upMarker);
			valueAreaLowLevelIndex = GetIndexFromPriceWithTruncate(downMarker);
		}

		private int GetIndexFromPrice(float price)
		{
			int minStepsRes = (int)(price/stepInPriceSteps);
			int entitiesIndex = minStepsRes - minSteps;
			return entitiesIndex;
		}
		
		public MarketProfileLevel? GetLevelFromPrice(float price)
		{
			int entitiesIndex = GetIndexFromPrice(price);

			// Returns null for prices outside the non-zero levels.
			if (entitiesIndex < minValuableIndex || entitiesIndex > maxValuableIndex)
			{
				return null;
			}
			
			var level = GetLevelFromIndex(entitiesIndex);
			return level;
		}
		
		public bool IsOutOfRange(float price)
		{
			int entitiesIndex = GetIndexFromPrice(price);
			
			// The level just below the lowest non-zero one still counts as in range.
			if (entitiesIndex < 0 || entitiesIndex < minValuableIndex - 1 || entitiesIndex > maxValuableIndex)
			{
				return true;
			}
			
			return false;
		}

		private int GetIndexFromPriceWithTruncate(float price)
		{
			int valueAreaMinSteps = (int)(price / stepInPriceSteps);
			valueAreaMinSteps = Math.Min(maxSteps, valueAreaMinSteps);
			valueAreaMinSteps = Math.Max(minSteps, valueAreaMinSteps);
			return valueAreaMinSteps - minSteps;
		}

		/// <summary>
		/// The index is not bounds-checked. The value-area indexes stay 0 until the first
		/// successful RecalculateValueArea.
		/// </summary>
		private MarketProfileLevel GetLevelFromIndex(int index)
		{
			MarketProfileLevel level = new MarketProfileLevel
			{
				Index = index,
				Price = GetPriceOnIndex(index),
				Volume = entries[index],
			};
			return level;
		}

		/// <summary>
		/// Never throws. When the LogErrors setting is on, it only shows a warning alert, so
		/// callers follow asserts with their own guards.
		/// </summary>
		private static void Assert(bool predicate, string predicateString, bool isDebugAssert = true)
		{
			if (!predicate)
			{
				if (IsLogErrors)
				{
					Program.ShowAlertMessage(string.Format("Assert catch: {0}", predicateString), OutputIcon.Warning,
						DateTime.Now.ToString(CultureInfo.InvariantCulture));
				}
			}
		}

		public void Dispose()
		{
			if (entries != null)
			{
				entries.Dispose();
			}
			
			entries = null;

			if (type == MarketProfileType.CircularBuffer)
			{
				if (isTicks && ticksBuffer != null)
				{
					ticksBuffer.Dispose();
				}
				
				if (!isTicks && childProfilesBuffer != null)
				{
					// A closed current child is already in the buffer, so only an open one is
					// disposed here to avoid disposing it twice.
					if (currentChildProfile != null && !currentChildProfileClosed)
					{
						currentChildProfile.Dispose();
					}
					
					foreach (MarketProfileCalculator calculator in childProfilesBuffer)
					{
						if (calculator != null)
						{
							calculator.Dispose();
						}
					}
					
					childProfilesBuffer.Dispose();
				}
			}
			
			ticksBuffer = null;
			childProfilesBuffer = null;
		}
	}
}
