/*
 * Keeps one portfolio's account summary, active orders, open positions and closed trades, and
 * turns them into money figures for a portfolio table and for export. GetCalc picks a concrete
 * calculator from the account's exchange and whether it points to a separate EDP id. The Set*
 * methods take incoming updates, drop those for other portfolios, store the rest in the
 * dictionaries and then call OnCalculateGains, which subclasses implement to refill the money
 * fields. UpdateCellValue, GetExportValue and CompareTo read those fields through the same column
 * keys, so a new column needs a case in each.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using PelteTra;
using SmartX.Common.Helpers;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Properties;

namespace SmartX.Common.PortfolioCalculator
{
	/// <summary>
	/// Base for all portfolio calculators; each instance serves a single portfolio, identified by
	/// Name, and ignores updates addressed to any other portfolio.
	/// </summary>
	public abstract class PortfolioCalculator : IPortfolioListener
	{
		/// <summary>
		/// Inner wrapper object for open positions.
		/// </summary>
		protected sealed class MyPosWrapper
		{
			public OpenPos Position;
			public Security Security;
		}

		public struct PortfolioCalculatorComparer : IComparer<PortfolioCalculator>
		{
			/// <summary>
			/// Orders by portfolio name with ordinal comparison; a null on either side counts as
			/// equal rather than throwing.
			/// </summary>
			public int Compare(PortfolioCalculator x, PortfolioCalculator y)
			{
				if(x == null || y == null)
					return 0;
				return String.CompareOrdinal(x.Name, y.Name);
			}
		}

		/// <summary>
		/// Флаг воспроизведения звука всякий раз при совершении сделки.
		/// </summary>
		internal static bool PlayDealSound;

		/// <summary>
		/// Компаратор <see cref="PortfolioCalculator"/> по имени портфеля.
		/// </summary>
		public static readonly IComparer<PortfolioCalculator> Comparer = new PortfolioCalculatorComparer();

		/// <summary>
		/// Точка входа для расчетов.
		/// </summary>
		/// <param name="acct">Портфель.</param>
		/// <param name="isNts">Для расчетов по NTS.</param>
		/// <returns>Расчётный калькулятор.</returns>
		public static PortfolioCalculator GetCalc(UserAccount acct, bool isNts)
		{
			// "MON" is checked before the switch, so it always gets the EDP calculator whatever
			// its edpId.
			if(acct.exchange.Equals("MON"))
				return new SmartX.Common.PortfolioCalculator.EDP.EdpCalculator(acct, isNts);
			switch(acct.exchange)
			{
				case "RTS_FUT":
				case "CME":
				case "CBOT":
				case "PMX":
					// An account counts as standalone when it has no edpId or is itself the EDP
					// portfolio. For example, exchange "CME" with edpId empty gives FutCalculator,
					// while edpId "A" with portfolio "B" gives EdpFutCalculator.
					if(string.IsNullOrEmpty(acct.edpId) || acct.portfolio == acct.edpId)
						return new FutCalculator(acct, isNts);
					return new EDP.EdpFutCalculator(acct, isNts);
				case "FOB":
					return new FutCalculator(acct, isNts);
				default:
					if(string.IsNullOrEmpty(acct.edpId) || acct.portfolio == acct.edpId)
						return new SpotCalculator(acct, isNts);
					return new EDP.EdpSpotCalculator(acct, isNts);
			}
		}

		#region Fields
		protected readonly string Exchange;
		protected readonly bool IsNts;
		protected readonly string Name;
		protected readonly int Status;
		protected readonly string StatusString;
		/// <summary>
		/// Open positions keyed by security code, each paired with its resolved Security so later
		/// calculations need no symbol lookup.
		/// </summary>
		protected readonly Dictionary<string, MyPosWrapper> OpenPos = new Dictionary<string, MyPosWrapper>();
		/// <summary>
		/// Closed trades keyed by "buyOrder/sellOrder", which lets SetClosePos skip a pair it has
		/// already counted into Pnl.
		/// </summary>
		protected readonly Dictionary<string, ClosePos> ClosePos = new Dictionary<string, ClosePos>();
		protected readonly Dictionary<long, MyOrder> orders = new Dictionary<long, MyOrder>();
		/// <summary>
		/// Active orders grouped by security and then by order id; SetMyOrders adds to and removes
		/// from this and orders together so both hold the same set.
		/// </summary>
		protected readonly Dictionary<string, Dictionary<long, MyOrder>> SymblOrders = new Dictionary<string, Dictionary<long, MyOrder>>();
		protected double buyPower;
		protected double Debt;
		protected double dostupny;
		protected double equity;
		protected double free;
		protected double initialMargin;
		protected double licvidationValue;
		protected double longPos;
		protected double longPosM;
		protected double longPosNm;
		protected double marginLevel;
		protected double minimalMargin;
		protected int orderCount;
		protected double pl_money;
		protected double pl_zaim;
		protected double Pnl;
		protected double real_short;
		protected double realLong;
		protected double shortPos;
		protected Portfolio.PortfolioType type;
		protected double uPnL;
		protected double varMargin;
		protected double Velobesp;
		protected int acccurr;
		protected double udost;
		protected double npr1;
		protected double npr2;
		protected Portfolio Portfolioval;
		#endregion

		protected PortfolioCalculator(UserAccount uac, bool isNts)
		{
			Name = uac.portfolio;
			Exchange = uac.exchange;
			IsNts = isNts;
			Status = uac.status;
			StatusString = MStringBuilder.GetPortfolioStatusString(Status);
		}

		#region IPortfolioListener Members

		#region Properties
		public string PfName
		{
			get { return Name; }
		}

		public string ExchangeName
		{
			get { return Exchange; }
		}
		
		public Portfolio PortfolioVal
		{
			get { return Portfolioval; }
		}

		public double BuyPower
		{
			get { return buyPower; }
		}

		public int OrderCount
		{
			get { return orderCount; }
		}

		public double LicvidationValue
		{
			get { return licvidationValue; }
		}

		public double UnrealizedPnL
		{
			get { return uPnL; }
		}

		public double PnL
		{
			get { return Pnl; }
		}

		public double Debit
		{
			get { return Debt; }
		}

		public double ShortPos
		{
			get { return shortPos; }
		}

		public double LongPos
		{
			get { return longPos; }
		}

		public double LongPosM
		{
			get { return longPosM; }
		}

		public double LongPosNM
		{
			get { return longPosNm; }
		}

		public double MarginLevel
		{
			get { return marginLevel; }
		}

		public double Dostupny
		{
			get { return dostupny; }
		}

		public double VelObesp
		{
			get { return Velobesp; }
		}

		public double Free
		{
			get { return free; }
		}

		public double RealLong
		{
			get { return realLong; }
		}

		public double RealShort
		{
			get { return real_short; }
		}

		public double PlMoney
		{
			get { return pl_money; }
		}

		public double PlZaim
		{
			get { return pl_zaim; }
		}

		public double Go
		{
			get { return initialMargin; }
		}

		public double Vm
		{
			get { return varMargin; }
		}

		public double InitialMargin
		{
			get { return initialMargin; }
		}

		public double MinimalMargin
		{
			get { return minimalMargin; }
		}

		public double Equity
		{
			get { return equity; }
		}

		public Portfolio.PortfolioType Type
		{
			get { return type; }
		}

		public string TypeName
		{
			get { return MStringBuilder.GetPortfolioTypeName(this, type); }
		}

		public int AccCurr
		{
			get { return acccurr; }
		}

		public double NPR1
		{
			get { return npr1; }
		}

		public double NPR2
		{
			get { return npr2; }
		}
		#endregion
		#endregion

		internal static DateTime GetMskTime()
		{
			// Converts local time to Moscow time by time zone id: the Windows id on Windows, the
			// IANA id where the system names its zones that way.
			var moscow = Environment.OSVersion.Platform == PlatformID.Win32NT ? "Russian Standard Time" : "Europe/Moscow";
			return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, TimeZoneInfo.Local.Id, moscow);
		}

		/// <summary>
		/// Strict comparison, so an order with an equal timestamp does not replace the current one
		/// in GetLastOrder.
		/// </summary>
		protected static bool IsOrderNewer(MyOrder candidate, MyOrder comparand)
		{
			return candidate.dateTime > comparand.dateTime;
		}

		/// <summary>
		/// Sort helper for the table: compares one stored field of this and calc by column key, and
		/// returns 0 for any unlisted key, such as "Equity" or "MinMargin", so those columns keep
		/// their existing order. "Fee" reads Portfolioval, so both calculators must have received
		/// SetMyPortfolio first.
		/// </summary>
		public int CompareTo(string column, PortfolioCalculator calc)
		{
			switch(column)
			{
				case "LV":
					return licvidationValue.CompareTo(calc.licvidationValue);
				case "BP":
					return buyPower.CompareTo(calc.buyPower);
				case "Dost":
					return dostupny.CompareTo(calc.dostupny);
				case "UD":
					return udost.CompareTo(calc.udost);
				case "VelObesp":
					return Velobesp.CompareTo(calc.Velobesp);
				case "Orders":
					return orderCount.CompareTo(calc.orderCount);
				case "Long":
					return longPos.CompareTo(calc.longPos);
				case "Short":
					return shortPos.CompareTo(calc.shortPos);
				case "GODM":
					return initialMargin.CompareTo(calc.initialMargin);
				case "VMGP":
					return varMargin.CompareTo(calc.varMargin);
				case "Realized":
					return Pnl.CompareTo(calc.Pnl);
				case "NonRealized":
					return uPnL.CompareTo(calc.uPnL);
				case "Fee":
					return Portfolioval.comissTotal.CompareTo(calc.Portfolioval.comissTotal);
				case "AccCurr":
					return acccurr.CompareTo(calc.AccCurr);
				case "Portfolio":
					return String.Compare(PfName, calc.PfName, StringComparison.Ordinal);
				case "Type":
					return String.Compare(TypeName, calc.TypeName, StringComparison.Ordinal);
				case "Status":
					return String.Compare(StatusString, calc.StatusString, StringComparison.Ordinal);
				case "NPR1":
					return npr1.CompareTo(calc.npr1);
				case "NPR2":
					return npr2.CompareTo(calc.npr2);
				default:
					return 0;
			}
		}

		#region Methods
		protected abstract void OnCalculateGains();
		protected abstract double GetLoss();
		#endregion

		#region Update & Compare
		/// <summary>
		/// Fills a table cell from the fields last set by OnCalculateGains; value is passed by ref
		/// so the caller's cell gets the text and colours. Unknown keys leave the cell unchanged.
		/// </summary>
		public virtual void UpdateCellValue(string column, ref CellItem value)
		{
			switch(column)
			{
				case "LV":
					value.Value = FormatHelper.ToMoneyString(licvidationValue);
					break;
				case "Dost":
					value.Value = FormatHelper.ToMoneyString(dostupny);
					value.ForeColor = GetCellColor(dostupny);
					break;
				case "VelObesp":
					value.Value = FormatHelper.ToMoneyString(Velobesp);
					value.ForeColor = GetMargincolor(Velobesp, initialMargin, minimalMargin);
					break;
				case "Long":
					value.Value = FormatHelper.ToMoneyString(longPos);
					break;
				case "Short":
					value.Value = FormatHelper.ToMoneyString(shortPos);
					break;
				case "VMGP":
					value.Value = FormatHelper.ToMoneyString(varMargin);
					value.ForeColor = GetCellColor(varMargin);
					break;
				case "GODM":
					value.Value = FormatHelper.ToMoneyString(initialMargin);
					value.ForeColor = GetCellColor(initialMargin);
					break;
				case "Equity":
					value.Value = FormatHelper.ToMoneyString(equity);
					value.ForeColor = GetCellColor(equity);
					break;
				case "MinMargin":
					value.Value = FormatHelper.ToMoneyString(minimalMargin);
					value.ForeColor = GetCellColor(minimalMargin);
					break;
				case "Realized":
					value.Value = FormatHelper.ToMoneyString(Pnl);
					value.ForeColor = GetCellColor(Pnl);
					break;
				case "NonRealized":
					value.Value = FormatHelper.ToMoneyString(uPnL);
					value.ForeColor = GetCellColor(uPnL);
					break;
				case "Orders":
					value.Value = FormatHelper.ToIntString(orderCount);
					break;
				case "AccCurr":
					value.Value = GetAccCurr(acccurr);
					break;
				case "UD":
					// Margin sufficiency ratio, capped at 1, shown as a percentage and coloured by
					// GetUDColor thresholds.
					var ud = GetUD(Velobesp, initialMargin);
					value.Value = FormatHelper.ToMoneyPercentString(ud);
					value.ForeColor = GetUDColor(ud);
					value.BackColor = Color.Coral;
					break;
				case "Portfolio":
					value.Value = PfName;
					break;
				case "Type":
					value.Value = TypeName;
					break;
				case "Status":
					value.Value = MStringBuilder.GetPortfolioStatusString(Status);
					break;
				case "NPR1":
					// npr1 and npr2 are assigned here when the column is drawn, so CompareTo and
					// GetExportValue read whatever value this last stored.
					npr1 = Velobesp - initialMargin;
					value.Value = FormatHelper.ToMoneyString(npr1);
					break;
				case "NPR2":
					npr2 = Velobesp - minimalMargin;
					value.Value = FormatHelper.ToMoneyString(npr2);
					break;
			}
		}

		/// <summary>
		/// Returns raw numbers instead of formatted text for export; "Zaim" exists only here, and
		/// unknown keys give null.
		/// </summary>
		public virtual object GetExportValue(string column)
		{
			switch(column)
			{
				case "LV": return licvidationValue;
				case "Dost":return dostupny;
				case "Zaim": return Debt;
				case "VelObesp": return Velobesp;
				case "Long": return longPos;
				case "Short": return shortPos;
				case "VMGP": return varMargin;
				case "GODM": return initialMargin;
				case "Equity": return equity;
				case "MinMargin": return minimalMargin;
				case "Realized": return Pnl;
				case "NonRealized": return uPnL;
				case "Orders": return orderCount;
				case "AccCurr": return GetAccCurr(acccurr);
				case "UD": return udost;
				case "Portfolio": return PfName;
				case "Type": return TypeName;
				case "Status": return StatusString;
				case "NPR1": return npr1;
				case "NPR2": return npr2;
				default: return null;
			}
		}

		public virtual string GetMasterPortfolio()
		{
			return Name;
		}

		public virtual bool IsEdpMaster
		{
			get { return false; }
		}

		public virtual bool IsEdpSlave
		{
			get { return false; }
		}

		public virtual bool CheckAccount(string portfolio)
		{
			return portfolio == Name;
		}

		public virtual bool CheckExchange(string exchangeName)
		{
			return exchangeName == Exchange;
		}

		public virtual double GetLeverage(string exchange)
		{
			return ExchangeName == Exchange ? Portfolioval.leverage : 2d;
		}
		#endregion

		#region Positions & Orders
		public virtual IEnumerable<MyOrder> Orders
		{
			// Returns an array copy, so a caller can enumerate it while SetMyOrders changes the
			// dictionary.
			get { var copy = new MyOrder[orders.Count]; orders.Values.CopyTo(copy, 0); return copy; }
		}

		public virtual IEnumerable<OpenPos> Positions
		{
			get { return OpenPos.Values.Select(wrapper => wrapper.Position).ToList(); }
		}

		public virtual int PositionCount
		{
			get { return OpenPos.Count; }
		}

		/// <summary>
		/// Adds each closed trade not yet seen to ClosePos and its realized result to Pnl, so
		/// repeating the same batch does not count it twice; gains are then recalculated once for
		/// the whole batch.
		/// </summary>
		public void SetClosePos(IEnumerable<ClosePos> closepos)
		{
			foreach(var newClose in closepos)
			{
				var key = string.Format("{0}/{1}", newClose.buyOrder, newClose.sellOrder);
				if(!ClosePos.ContainsKey(key))
				{
					ClosePos.Add(key, newClose);
					Pnl += GetRealizedPnLValue(newClose);
				}
			}
			OnCalculateGains();
		}

		/// <summary>
		/// Rebuilds Pnl from every stored closed trade, for when the per-trade values need
		/// recomputing rather than the running total.
		/// </summary>
		internal virtual void RecalculateRealizedPnL()
		{
			Pnl = 0;
			foreach(var closePos in ClosePos.Values)
				Pnl += GetRealizedPnLValue(closePos);
		}

		/// <summary>
		/// Realized result is amount times price difference times the point value in the account
		/// currency. For example, 10 units bought at 100 and sold at 105 with a point value of 1
		/// give 50.
		/// </summary>
		private double GetRealizedPnLValue(ClosePos closePos)
		{
			var punkt = SecurityHelper.GetPunktInCorrectCurrency(Program.DataManager.GetSymbol(closePos.security), out double exchangeRate);
			return closePos.amount * (closePos.priceSell - closePos.priceBuy) * punkt;
		}

		/// <summary>
		/// Active orders of this portfolio are inserted or replaced by id; any other state removes
		/// the order, so filled or cancelled orders leave both dictionaries. orderCount is
		/// refreshed before recalculation.
		/// </summary>
		public void SetMyOrders(IEnumerable<MyOrder> myorders)
		{
			foreach(var myOrder in myorders)
			{
				if(myOrder.portfolio != Name)
					continue;
				if(MyOrder.IsActive(myOrder))
				{
					orders[myOrder.id] = myOrder;
					if(!SymblOrders.TryGetValue(myOrder.security, out var dict))
					{
						dict = new Dictionary<long, MyOrder>();
						SymblOrders[myOrder.security] = dict;
					}
					dict[myOrder.id] = myOrder;
				}
				else
				{
					orders.Remove(myOrder.id);
					if(SymblOrders.TryGetValue(myOrder.security, out var dict))
					{
						dict.Remove(myOrder.id);
					}
				}
			}
			orderCount = orders.Count;
			OnCalculateGains();
		}

		/// <summary>
		/// Updates for other portfolios are ignored; only a matching one replaces the stored
		/// summary and type.
		/// </summary>
		public void SetMyPortfolio(Portfolio portf)
		{
			if(Name != portf.name)
				return;
			Portfolioval = portf;
			type = Portfolioval.type;
			OnCalculateGains();
		}

		private static void DoPlayDealSound(object state)
		{
			UnmanagedMethods.PlaySound(Settings.Default.DealSoundPath);
		}

		internal static DateTime ConnectionTime = DateTime.MinValue;

		/// <summary>
		/// Plays the deal sound on a thread-pool thread, only for batches whose first trade is
		/// later than ConnectionTime, so trades loaded at connect stay silent.
		/// </summary>
		public void SetMyTrades(IEnumerable<MyTrade> mytrade)
		{
			if(PlayDealSound)
				if(mytrade.FirstOrDefault().datetime > ConnectionTime)
					ThreadPool.QueueUserWorkItem(DoPlayDealSound);
		}

		/// <summary>
		/// A non-positive amount removes the position. An existing entry gets the new data but
		/// keeps its Security; a new one is added only if the symbol resolves.
		/// </summary>
		public void SetOpenPos(IEnumerable<OpenPos> openpos)
		{
			foreach(var newPos in openpos)
			{
				if(newPos.portfolio != PfName)
					continue;
				if(newPos.amount <= 0)
				{
					OpenPos.Remove(newPos.security);
					continue;
				}
				if(OpenPos.TryGetValue(newPos.security, out var currentPos))
				{
					currentPos.Position = newPos;
				}
				else
				{
					var sym = Program.DataManager.GetSymbol(newPos.security);
					// An unknown security is skipped here; later positions are still applied.
					if(sym == null)
						continue;
					currentPos = new MyPosWrapper { Position = newPos, Security = sym };
					OpenPos[newPos.security] = currentPos;
				}
			}
			OnCalculateGains();
		}
		#endregion

		#region Helpers
		public static double RoundPrice(double price, double minstep)
		{
			// A step of zero, a negative step or NaN returns the price unchanged. Otherwise it
			// snaps to the nearest step multiple: 101.37 with step 0.05 gives 2027.4, rounded to
			// 2027, so 101.35.
			if (!(minstep > 0d)) return price;
			return Math.Round(price / minstep, MidpointRounding.AwayFromZero) * minstep;
		}

		public static decimal RoundPrice(decimal price, decimal minstep)
		{
			if (minstep == 0) return price;
			// Step 1 rounds directly to a whole number, so 2.5 becomes 3 with midpoint away from
			// zero.
			if (minstep == 1) return Math.Round(price, MidpointRounding.AwayFromZero);
			return Math.Round(price / minstep, MidpointRounding.AwayFromZero) * minstep;
		}
		#endregion

		public bool AllowNewPos(double loss)
		{
			// A non-positive loss limit disables the check. Otherwise GetLoss is negative or zero,
			// so with limit 1000 and a loss of -500 the test is 500 < 1000 and a new position is
			// allowed.
			return loss <= 0 || -GetLoss() < loss;
		}

		/// <summary>
		/// Signed size: positive for a long, negative for a short, 0 when there is no position,
		/// with the amount converted by GetOpenPos.
		/// </summary>
		public virtual int GetPosition(string symbol)
		{
			if(OpenPos.TryGetValue(symbol, out var pos))
			{
				var p = GetOpenPos(symbol);
				return p.type == PelteTra.OpenPos.OpenType.buy
					? (int) p.amount
					: -(int) p.amount;
			}
			return 0;
		}
		
		public virtual OpenPos GetOpenPos(string symbol)
		{
			OpenPos result;
			if(OpenPos.TryGetValue(symbol, out var pos))
			{
				result = pos.Position;
				// Converts the stored amount through the security's GetAmountFromPapers before
				// returning it.
				result.amount = pos.Security.GetAmountFromPapers(result.amount);
			}
			else
				result = default;
			return result;
		}

		/// <summary>
		/// Scans all active orders and keeps the one with the latest dateTime, starting from the
		/// default value.
		/// </summary>
		public virtual MyOrder GetLastOrder()
		{
			MyOrder result = default;
			foreach(var order in orders.Values)
				if(IsOrderNewer(order, result))
					result = order;
			return result;
		}

		public virtual MyOrder GetLastOrderByTicker(string ticker)
		{
			MyOrder result = default;
			foreach(var order in orders.Values)
				if(ticker == order.security &&
				   IsOrderNewer(order, result))
					result = order;
			return result;
		}

		public virtual IList<MyOrder> GetBuyOrders(string symbol = null)
		{
			return orders.Values.Where(order => order.action == MyOrder.OrderAction.buy && (symbol == null || order.security == symbol)).ToList();
		}

		public virtual IList<MyOrder> GetSellOrders(string symbol = null)
		{
			return orders.Values.Where(order => order.action == MyOrder.OrderAction.sell && (symbol == null || order.security == symbol)).ToList();
		}
		
		public virtual IList<MyOrder> GetAllOrders(string symbol = null)
		{
			return orders.Values.Where(order => symbol == null || order.security == symbol).ToList();
		}

		public virtual IList<MyOrder> SelectOrders(Func<MyOrder, bool> selector)
		{
			return new List<MyOrder>(orders.Values.Where(order => selector(order)));
		}

		public void CalculateGains()
		{
			OnCalculateGains();
		}

		#region Helpers
		protected static string GetAccCurr(int acccurr)
		{
			return Program.DataManager.GetMatrixSymbol(acccurr) != null ? Program.DataManager.GetMatrixSymbol(acccurr).code : "";
		}

		/// <summary>
		/// Ratio of collateral to initial margin, capped at 1; with zero initial margin it reports
		/// 1. For example, 80 against 100 gives 0.8.
		/// </summary>
		protected static double GetUD(double velobesp, double initialMargin)
		{
			double udost = velobesp / initialMargin;
			if (initialMargin != 0)
			{
				return udost <= 1 ? udost : 1;
			}
			return 1;
		}

		protected static Color GetCellColor(double value)
		{
			if(value > 0)
				return ColorThemeManager.CustomPositiveColor;
			else if(value < 0)
				return ColorThemeManager.CustomNegativeColor;
			else
				return ColorThemeManager.ForeColor;
		}

		/// <summary>
		/// Colour bands for the ratio from GetUD: exactly 0 plain, 1 positive, from 0.80
		/// yellow-green, from 0.67 warning, below that negative. 0.8 shows yellow-green.
		/// </summary>
		protected static Color GetUDColor(double value)
		{
			if(value == 0)
				return ColorThemeManager.ForeColor;
			else if(value >= 1)
				return ColorThemeManager.CustomPositiveColor;
			else if(value >= 0.80)
				return Color.YellowGreen;
			else if(value >= 0.67)
				return ColorThemeManager.CustomWarnColor;
			else if(value < 0.67)
				return ColorThemeManager.CustomNegativeColor;
			else
				return ColorThemeManager.ForeColor;
		}

		/// <summary>
		/// Collateral below the minimal margin shows as negative, below the initial margin as a
		/// warning, and above both and positive as positive.
		/// </summary>
		protected static Color GetMargincolor(double vo, double initMargin, double minMargin)
		{
			if(vo < minMargin)
				return ColorThemeManager.CustomNegativeColor;
			else if(vo < initMargin)
				return ColorThemeManager.CustomWarnColor;
			else if(vo > 0)
				return ColorThemeManager.CustomPositiveColor;
			else
				return ColorThemeManager.ForeColor;
		}
		#endregion

		#region Futures
		/// <summary>
		/// For RTS_FUT, the margin per contract is discount × point value × price ÷ step, using the
		/// close price when last is 0. Other exchanges take the larger of the buy and sell margins
		/// from the quote.
		/// </summary>
		public static double GetTotalForFutures(Security sec, double leverage, Quote lastQuote)
		{
			double value;
			if (sec.exchange_name == "RTS_FUT")
			{
				double discount;
				double last = lastQuote.last;
				double close = lastQuote.close;
				if (leverage >= 4)
				{
					discount = sec.discount;
				}
				else
				{
					// Below leverage 4 the discount is raised to the power 4/leverage. Discount
					// 0.1 at leverage 2 gives 1.1² − 1 = 0.21.
					discount = Math.Round(Math.Pow(1.0 + sec.discount, (4.0 / leverage)) - 1.0, 2, MidpointRounding.AwayFromZero);
				}
				value = (discount * sec.punkt * (last == 0 ? close : last)) / sec.step;
			}
			else
			{
				value = Math.Max(lastQuote.go_sell, lastQuote.go_buy);
			}
			return value;
		}
		#endregion
	}
}
