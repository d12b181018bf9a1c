/*
 * Holds the latest prices, day range, volume and bond coupon and offer data of one security as a
 * value type with settable properties. Being a struct, every assignment or pass copies all of
 * these fields.
 */
using System;

namespace PelteTra
{
	/// <summary>
	/// The last prices and bond data of one security, as the server sends them.
	/// </summary>
	public struct Quote
	{
		public string exchange_name { get; set; }
		public string security_name { get; set; }
		public double bid { get; set; }
		public double ask { get; set; }
		public double last { get; set; }
		public double open { get; set; }
		public double high { get; set; }
		public double low { get; set; }
		public double close { get; set; }
		public double volume { get; set; }
		public double go_buy { get; set; }
		public double go_sell { get; set; }
		public double open_auction_price { get; set; }
		public double coupon { get; set; }
		public double coupon_value { get; set; }
		/// <summary>
		/// A coupon or offer date that was never set stays default(DateTime), which is
		/// DateTime.MinValue.
		/// </summary>
		public DateTime coupon_date { get; set; }
		public double coupon_period { get; set; }
		public double offer_price { get; set; }
		public DateTime offer_date { get; set; }
		public double yield { get; set; }
		public PelviZa.SecurityProperty.ExchangeStatus status { get; set; }
	}
}
