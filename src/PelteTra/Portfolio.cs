/*
 * Holds one account's money figures as a mutable value type. When it is filled from server data,
 * cash, saldoCash and pureMoney all come from the same field.
 */
using System;

namespace PelteTra
{
	/// <summary>
	/// The money state of one account.
	/// </summary>
	public struct Portfolio
	{
		/// <summary>
		/// Account kind, numbered 0 and 1; the server reader shown does not set it, so it stays
		/// Usual.
		/// </summary>
		public enum PortfolioType : int
		{
			Usual = 0,
			IIS = 1,
		}
		public string name { get; set; }
		public PortfolioType type { get; set; }
		public int accIdCurr { get; set; }
		public double cash { get; set; }
		/// <summary>
		/// Filled with the same value as cash when read from the server.
		/// </summary>
		public double saldoCash { get; set; }
		public double pureMoney { get; set; }
		public double positions { get; set; }
		public double variationMargin { get; set; }
		public double totalAssets { get; set; }
		public double minimalMargin { get; set; }
		public double liquidationValue { get; set; }
		public double leverage { get; set; }
		public double comissTotal { get; set; }
		public DateTime settledate { get; set; }
	}
}
