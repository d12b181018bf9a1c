/*
 * Reads settings once, on first use, into read-only static fields. The trade buffer capacity is
 * clamped to 5000..1,000,000, so a stored 200 becomes 5000, 2,000,000 becomes 1,000,000 and 50,000
 * stays as it is.
 */
using System;
using System.Linq;

namespace SmartX.Common
{
	public static class GlobalReadonlyProperties
	{
		public static readonly bool VolumeInLots;
		public static readonly int TradeCircularBufferCapacity;
		public static readonly int DefaultVectorCapacity;
		
		static GlobalReadonlyProperties()
		{
			VolumeInLots = Properties.Settings.Default.VolumeInLots;
			TradeCircularBufferCapacity = Math.Max(5000, Math.Min(Properties.Settings.Default.TradeCircularBufferCapacity, 1000000));
			DefaultVectorCapacity = 2048;
		}
	}
}
