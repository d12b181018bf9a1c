using System;

namespace PelteTra
{
	/// <summary>
	/// One history bar as the server sends it.
	/// </summary>
	public struct Bar
	{
		/// <summary>
		/// One name a value. The standard intervals lie strictly between Full (every trade of the
		/// history) and 18 (Minute1 to Year); Tick lies outside them. Any other positive value is
		/// a range interval (price range * 100000) and a negative value a volume interval (-volume).
		/// </summary>
		public enum BarsInterval : long
		{
			Full = 0,
			Minute1 = 1,
			Minute2 = 2,
			Minute3 = 3,
			Minute4 = 4,
			Minute5 = 5,
			Minute6 = 6,
			Minute10 = 7,
			Minute15 = 8,
			Minute30 = 9,
			Hour1 = 10,
			Hour2 = 11,
			Hour4 = 12,
			Day = 13,
			Week = 14,
			Month = 15,
			Quarter = 16,
			Year = 17,
			Tick = 18,
		}
		public double open { get; set; }
		public double high { get; set; }
		public double low { get; set; }
		public double close { get; set; }
		public double volume { get; set; }
		public double open_int { get; set; }
		public DateTime datetime { get; set; }
	}
}
