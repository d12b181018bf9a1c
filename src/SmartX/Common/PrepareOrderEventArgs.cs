/*
 * Carries the settings of an order to prepare from the code that raises the event to its handlers.
 * These settings include the order type, instrument, account, price, amount, trigger condition
 * with its instrument and value, iceberg quantum, initial focus, and what Enter and Ctrl+Enter do.
 * Every member is a plain auto-property with no checks.
 */
using System;

namespace SmartX.Common
{
	public sealed class PrepareOrderEventArgs : EventArgs
	{
        public enum PrepareOrderType
        {
            Limit
            , Market
            , Stop
            , StopLimit
            , IqLimit
            , IqMarket
            , Iceberg
            , Expiry
            , Repo
	    }

	    public enum PrepareOrderCondition
	
	    {
	        None
            , Fall
            , Raise
	    }
		
	    public enum PrepareOrderFocus
	    {
		Default
		, Price
		, Amount
	    }

	    public enum PrepareOrderAction
	    {
		Nothing
		, Buy
		, Sell
	    }
		
	    /// <summary>
	    /// The constructor sets nothing, so the enum properties start at their first members:
	    /// Limit, None, Default and Nothing. The numeric properties start at zero.
	    /// </summary>
	    public PrepareOrderEventArgs()
		{
	    }

	    public PrepareOrderType OrderType { get; set; }

	    public string Symbol { get; set; }

	    public PortfolioCalculator.PortfolioCalculator Account { get; set; }

	    public decimal Price { get; set; }

	    public int Amount { get; set; }

	    public int Direction { get; set; }

	    public decimal Slippage { get; set; }

	    public string CondSymbol { get; set; }

	    public decimal CondValue { get; set; }

	    public PrepareOrderCondition Condition { get; set; }

	    public int AmountQuant { get; set; }

	    public PrepareOrderFocus Focus { get; set; }

	    public PrepareOrderAction DoOnEnter { get; set; }

	    public PrepareOrderAction DoOnCtrlEnter { get; set; }

	    public double AveragePrice { get; set; }

	    public bool isLong { get; set; }
	    
	}
}
