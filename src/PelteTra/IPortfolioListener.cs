using System.Collections.Generic;

namespace PelteTra
{
	/// <summary>
	/// Receives the state of one subscribed portfolio.
	/// </summary>
	public interface IPortfolioListener
	{
		void SetMyOrders(IEnumerable<MyOrder> orders);
		void SetOpenPos(IEnumerable<OpenPos> positions);
		void SetMyTrades(IEnumerable<MyTrade> trades);
		void SetClosePos(IEnumerable<ClosePos> positions);
		void SetMyPortfolio(Portfolio portfolio);
	}
}
