/*
 * Defines value types for trading records: orders, own trades, open and closed positions, market
 * trades, connection statistics, alerts and exchanges. Almost every member is a property over a
 * private field. Orders, own trades and alerts carry their own sort order. Orders, own trades and
 * closed positions build a string key from a numeric number, falling back to string numbers. The
 * order state helpers decide which states count as active. Booleans marked MarshalAs U1 are
 * marshalled as a single byte.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace PelteTra
{
	/// <summary>
	/// A struct, so assignment copies it and setting a property on a copy leaves the original
	/// unchanged. A default instance has state 0 and type 0, which no OrderState or OrderType
	/// member names. Its action is Unknown (0).
	/// </summary>
	public struct MyOrder : IComparable<MyOrder>
	{
		private string _portfolio;
		private string _exchange;
		private string _security;
		private long _id;
		private OrderAction _action;
		private OrderType _type;
		private OrderState _state;
		private double _price;
		private double _priceStop;
		private double _amount;
		private double _executed;
		private double _goBuy;
		private double _goSell;
		private OrderCond _cond;
		private string _condSecurity;
		private OrderCondMetric _condMetric;
		private double _condVal;
		private DateTime _dateTime;
		private long _orderno;
		private OrderValidity _validity;
		private int _statusMask;
		private long _markOrderId;
		private double _lastPrice;
		private double _stepPrice;
		private double _couponValue;
		private OrderExecBehavior _behavior;
		private string _sorderno;
		private int _version;
		private string _cancelDescr;
		/// <summary>
		/// Many names share one value: Buy, LimitBuy, buy, OA_Buy and OA_BUY are all 1, and
		/// BuyClose, BuyCover and OA_Cover are all 4. Enum.ToString on a shared value may return
		/// any of those names, so don't parse the text back expecting the same name.
		/// </summary>
		public enum OrderAction : int
		{
			ST_ORDER_ACTION_BUY = 1,
			ST_ORDER_ACTION_SELL = 2,
			ST_ORDER_ACTION_SELL_SHORT = 3,
			ST_ORDER_ACTION_CLOSE_SHORT = 4,
			ST_ORDER_ACTION_CLOSE_ALL = 5,
			Unknown = 0,
			Buy = 1,
			Sell = 2,
			SellShort = 3,
			BuyClose = 4,
			BuyCover = 4,
			All = 5,
			UserRequest = -1,
			LimitBuy = 1,
			buy = 1,
			sell = 2,
			OA_Buy = 1,
			OA_Sell = 2,
			OA_Short = 3,
			OA_Cover = 4,
			OA_BUY = 1,
			OA_SELL = 2,
			OA_SELLSHORT = 3,
		}
		/// <summary>
		/// Values 1 to 11 have ST_ names; 12 to 16 exist only under the short names. Aliases such
		/// as Stop, StopMarket and otStop are the same value 3, so a switch can list only one of
		/// them per case.
		/// </summary>
		public enum OrderType : int
		{
			ST_ORDER_TYPE_MARKET = 1,
			ST_ORDER_TYPE_LIMIT = 2,
			ST_ORDER_TYPE_STOP = 3,
			ST_ORDER_TYPE_STOP_LIMIT = 4,
			ST_ORDER_TYPE_INTEL_LIMIT = 5,
			ST_ORDER_TYPE_INTEL_MARKET = 6,
			ST_ORDER_TYPE_ICEBERG = 7,
			ST_ORDER_TYPE_EXPIRY_ORDER = 8,
			ST_ORDER_TYPE_REPO_CC = 9,
			ST_ORDER_TYPE_SPOTLOSS_TAKEPROFIT = 10,
			ST_ORDER_TYPE_TRAILLING_STOP = 11,
			Market = 1,
			MARKET = 1,
			OT_Market = 1,
			otMarket = 1,
			Limit = 2,
			LIMIT = 2,
			OT_Limit = 2,
			otLimit = 2,
			limit = 2,
			Stop = 3,
			STOP = 3,
			StopMarket = 3,
			OT_Stop = 3,
			otStop = 3,
			stop = 3,
			StopLimit = 4,
			STOPLIMIT = 4,
			OT_StopLimit = 4,
			otStopLimit = 4,
			IQLIMIT = 5,
			IqLimit = 5,
			OT_StopIQ = 5,
			IQMARKET = 6,
			IqMarket = 6,
			OT_MarketIQ = 6,
			ICEBERG = 7,
			Iceberg = 7,
			OT_Iceberg = 7,
			otIceberg = 7,
			limiticeberg = 7,
			EXPIRY = 8,
			REPO_REQUEST = 9,
			OT_RepoCC = 9,
			STOP_TAKE_PROFIT = 10,
			LinkedLimit = 12,
			LinkedMarket = 13,
			BestOffer = 14,
			otAON = 15,
			mitlosslimit = 16,
		}
		/// <summary>
		/// Cancel, Canceled and DELETED are 4, while Cancelled is 7, the same as
		/// ST_ORDER_STATE_CONTRAGENT_CANCEL. Rejected and SystemReject share 8. Values 10 to 13
		/// have no ST_ name, and IsActive treats them as not active.
		/// </summary>
		public enum OrderState : int
		{
			ST_ORDER_STATE_PENDING = 1,
			ST_ORDER_STATE_OPEN = 2,
			ST_ORDER_STATE_EXPIRED = 3,
			ST_ORDER_STATE_CANCEL = 4,
			ST_ORDER_STATE_FILLED = 5,
			ST_ORDER_STATE_PARTIAL = 6,
			ST_ORDER_STATE_CONTRAGENT_CANCEL = 7,
			ST_ORDER_STATE_SYSTEM_REJECT = 8,
			ST_ORDER_STATE_SYSTEM_CANCEL = 9,
			Pending = 1,
			Open = 2,
			Active = 2,
			Expired = 3,
			Cancel = 4,
			Canceled = 4,
			Cancelled = 7,
			DELETED = 4,
			Filled = 5,
			Partial = 6,
			Rejected = 8,
			SystemReject = 8,
			SystemCancel = 9,
			InProcessing = 10,
			Session_suspended = 11,
			Filled_Active = 12,
			NewWaitCancelled = 13,
		}
		/// <summary>
		/// Zero means no condition under three names. PRICE_RAISE and GreaterEqual both equal
		/// ST_ORDER_COND_RAISE (2).
		/// </summary>
		public enum OrderCond : int
		{
			ST_ORDER_COND_NONE = 0,
			ST_ORDER_COND_FALL = 1,
			ST_ORDER_COND_RAISE = 2,
			OC_None = 0,
			MC_IMMEDIATE = 0,
			PRICE_FALL = 1,
			PRICE_RAISE = 2,
			GreaterEqual = 2,
		}
		/// <summary>
		/// Only two values exist. A default order has validity 0, which matches neither.
		/// </summary>
		public enum OrderValidity : int
		{
			ST_ORDER_VALIDITY_DAY = 1,
			ST_ORDER_VALIDITY_GTC = 2,
			Day = 1,
			ovDay = 1,
			GTC = 2,
			GoodTillCancel = 2,
			GoodTillCancelled = 2,
			ovCancelled = 2,
		}
		/// <summary>
		/// There is no zero member, so an order whose condMetric was never set holds an unnamed 0.
		/// </summary>
		public enum OrderCondMetric : int
		{
			ST_ORDER_COND_METRIC_PERCENT = 1,
			ST_ORDER_COND_METRIC_ABSOLUTE = 2,
		}
		/// <summary>
		/// OEB_Partitionally and oebPutInQueue alias OEB_NORMAL (1). FOK and oebFillOrKill alias
		/// OEB_FILL_OR_KILL (2).
		/// </summary>
		public enum OrderExecBehavior : int
		{
			OEB_NORMAL = 1,
			OEB_FILL_OR_KILL = 2,
			OEB_Partitionally = 1,
			oebPutInQueue = 1,
			FOK = 2,
			oebFillOrKill = 2,
		}
		/// <summary>
		/// Returns true only for PENDING (1), OPEN (2) and PARTIAL (6). Every other value,
		/// including 0 and values outside the enum, gives false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsActive(OrderState state)
		{
			int result;
			switch (state)
			{
				case MyOrder.OrderState.ST_ORDER_STATE_OPEN:
				case MyOrder.OrderState.ST_ORDER_STATE_PENDING:
				case MyOrder.OrderState.ST_ORDER_STATE_PARTIAL:
					result = 1;
					break;
				default:
					result = 0;
					break;
			}
			return result != 0;
		}
		/// <summary>
		/// The order is passed by value and its private state field is read directly, so no
		/// property getter runs.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsActive(MyOrder order)
		{
			int result;
			// Switches on OPEN, PENDING and PARTIAL, the same states as the OrderState overload.
			switch (order._state)
			{
				case MyOrder.OrderState.ST_ORDER_STATE_OPEN:
				case MyOrder.OrderState.ST_ORDER_STATE_PENDING:
				case MyOrder.OrderState.ST_ORDER_STATE_PARTIAL:
					result = 1;
					break;
				default:
					result = 0;
					break;
			}
			return result != 0;
		}
		/// <summary>
		/// Exact complement of IsActive. A state is active when it is in 1..2 or equals 6, and also
		/// at least 1. Traces: 6 passes both tests and gives false; 0 passes the first test but
		/// fails the lower bound and gives true; 3 fails the first test and gives true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsNotActive(OrderState state)
		{
			int result = (state <= MyOrder.OrderState.ST_ORDER_STATE_OPEN || state == MyOrder.OrderState.ST_ORDER_STATE_PARTIAL) && state >= MyOrder.OrderState.ST_ORDER_STATE_PENDING ? 0 : 1;
			return result != 0;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsNotActive(MyOrder order)
		{
			OrderState state = order._state;
			// Same test as the OrderState overload: PENDING, OPEN and PARTIAL are active. An
			// order with a default state of 0 is reported as not active.
			int result = (state <= MyOrder.OrderState.ST_ORDER_STATE_OPEN || state == MyOrder.OrderState.ST_ORDER_STATE_PARTIAL) && state >= MyOrder.OrderState.ST_ORDER_STATE_PENDING ? 0 : 1;
			return result != 0;
		}
		public string portfolio
		{
			get
			{
				return this._portfolio;
			}
			set
			{
				this._portfolio = value;
			}
		}
		public string exchange
		{
			get
			{
				return this._exchange;
			}
			set
			{
				this._exchange = value;
			}
		}
		public string security
		{
			get
			{
				return this._security;
			}
			set
			{
				this._security = value;
			}
		}
		/// <summary>
		/// Used by GetKey as the last fallback, prefixed with "iq".
		/// </summary>
		public long id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
		public OrderAction action
		{
			get
			{
				return this._action;
			}
			set
			{
				this._action = value;
			}
		}
		public OrderType type
		{
			get
			{
				return this._type;
			}
			set
			{
				this._type = value;
			}
		}
		public OrderState state
		{
			get
			{
				return this._state;
			}
			set
			{
				this._state = value;
			}
		}
		public double price
		{
			get
			{
				return this._price;
			}
			set
			{
				this._price = value;
			}
		}
		public double priceStop
		{
			get
			{
				return this._priceStop;
			}
			set
			{
				this._priceStop = value;
			}
		}
		public double amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				this._amount = value;
			}
		}
		public double executed
		{
			get
			{
				return this._executed;
			}
			set
			{
				this._executed = value;
			}
		}
		public double goBuy
		{
			get
			{
				return this._goBuy;
			}
			set
			{
				this._goBuy = value;
			}
		}
		public double goSell
		{
			get
			{
				return this._goSell;
			}
			set
			{
				this._goSell = value;
			}
		}
		public OrderCond cond
		{
			get
			{
				return this._cond;
			}
			set
			{
				this._cond = value;
			}
		}
		public string condSecurity
		{
			get
			{
				return this._condSecurity;
			}
			set
			{
				this._condSecurity = value;
			}
		}
		public OrderCondMetric condMetric
		{
			get
			{
				return this._condMetric;
			}
			set
			{
				this._condMetric = value;
			}
		}
		public double condVal
		{
			get
			{
				return this._condVal;
			}
			set
			{
				this._condVal = value;
			}
		}
		/// <summary>
		/// The only field CompareTo looks at.
		/// </summary>
		public DateTime dateTime
		{
			get
			{
				return this._dateTime;
			}
			set
			{
				this._dateTime = value;
			}
		}
		/// <summary>
		/// GetKey uses this number when it is positive; zero or negative means the key comes from
		/// sorderno or id instead.
		/// </summary>
		public long orderno
		{
			get
			{
				return this._orderno;
			}
			set
			{
				this._orderno = value;
			}
		}
		public OrderValidity validity
		{
			get
			{
				return this._validity;
			}
			set
			{
				this._validity = value;
			}
		}
		public int statusMask
		{
			get
			{
				return this._statusMask;
			}
			set
			{
				this._statusMask = value;
			}
		}
		public long mark_order_id
		{
			get
			{
				return this._markOrderId;
			}
			set
			{
				this._markOrderId = value;
			}
		}
		public double lastPrice
		{
			get
			{
				return this._lastPrice;
			}
			set
			{
				this._lastPrice = value;
			}
		}
		public double step_price
		{
			get
			{
				return this._stepPrice;
			}
			set
			{
				this._stepPrice = value;
			}
		}
		public double couponValue
		{
			get
			{
				return this._couponValue;
			}
			set
			{
				this._couponValue = value;
			}
		}
		public OrderExecBehavior behavior
		{
			get
			{
				return this._behavior;
			}
			set
			{
				this._behavior = value;
			}
		}
		/// <summary>
		/// Second choice for GetKey, used when orderno is not positive.
		/// </summary>
		public string sorderno
		{
			get
			{
				return this._sorderno;
			}
			set
			{
				this._sorderno = value;
			}
		}
		public int version
		{
			get
			{
				return this._version;
			}
			set
			{
				this._version = value;
			}
		}
		public string cancelDescr
		{
			get
			{
				return this._cancelDescr;
			}
			set
			{
				this._cancelDescr = value;
			}
		}
		/// <summary>
		/// Negates the DateTime comparison, so sorting puts the newest order first. Example: a at
		/// 10:00 and b at 11:00 gives a.CompareTo(b) = -(-1) = 1, so b comes first. Equal times
		/// give 0, and List.Sort does not keep the order of equal items.
		/// </summary>
		public int CompareTo(MyOrder other)
		{
			return -this.dateTime.CompareTo(other.dateTime);
		}
		/// <summary>
		/// Compares six fields only: type, action, amount, price, priceStop and security.
		/// Portfolio, exchange, state and every number are ignored. The doubles must be exactly
		/// equal, so 0.1 + 0.2 does not match 0.3. Security uses string ==, which is ordinal and
		/// case-sensitive, and two nulls are equal.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsSimilar(MyOrder x, MyOrder y)
		{
			int result = (x.type == y.type && x.action == y.action && x.amount == y.amount && x.price == y.price && x.priceStop == y.priceStop && x.security == y.security) ? 1 : 0;
			return result != 0;
		}
		/// <summary>
		/// Key order is a positive orderno as decimal text, then a non-empty sorderno, then "iq"
		/// plus id. Example: orderno 0, sorderno null, id 42 gives "iq42". Numeric and string
		/// numbers share one key space, so orderno 123 and sorderno "123" produce the same key.
		/// </summary>
		public static string GetKey(MyOrder order)
		{
			string result;
			long orderno = order.orderno;
			if (orderno > 0)
			{
				result = orderno.ToString();
			}
			else
			{
				result = order.sorderno;
				if (string.IsNullOrEmpty(result))
				{
					result = "iq" + order.id.ToString();
				}
			}
			return result;
		}
	}
	/// <summary>
	/// Own trade record. The action is a plain int, not TradeAction, so callers cast between the
	/// two. CompareTo sorts newest first, like MyOrder.
	/// </summary>
	public struct MyTrade : IComparable<MyTrade>
	{
		private string _portfolio;
		private string _exchange;
		private string _security;
		private int _action;
		private double _price;
		private double _amount;
		private DateTime _datetime;
		private long _orderno;
		private long _tradeno;
		private string _sorderno;
		private string _stradeno;
		private DateTime _settledate;
		private long _reftradeno;
		private string _sreftradeno;
		private sbyte _exectype;
		/// <summary>
		/// Values 1 to 4 match the numbers of MyOrder.OrderAction, but there is no 5 here.
		/// </summary>
		public enum TradeAction : int
		{
			ST_TRADE_ACTION_BUY = 1,
			ST_TRADE_ACTION_SELL = 2,
			ST_TRADE_ACTION_SELL_SHORT = 3,
			ST_TRADE_ACTION_CLOSE_SHORT = 4,
			Buy = 1,
			Sell = 2,
		}
		/// <summary>
		/// Sorts oldest first, which is the reverse of MyTrade.CompareTo.
		/// </summary>
		public struct TimeComparer : IComparer<MyTrade>
		{
			public int Compare(MyTrade x, MyTrade y)
			{
				return DateTime.Compare(x.datetime, y.datetime);
			}
		}
		/// <summary>
		/// Sorts by tradeno ascending. Trades known only by stradeno all have tradeno 0, so they
		/// compare equal to each other.
		/// </summary>
		public struct NumComparer : IComparer<MyTrade>
		{
			public int Compare(MyTrade x, MyTrade y)
			{
				return x.tradeno.CompareTo(y.tradeno);
			}
		}
		/// <summary>
		/// Negated so that the later datetime sorts first.
		/// </summary>
		public int CompareTo(MyTrade other)
		{
			return -this.datetime.CompareTo(other.datetime);
		}
		public string portfolio
		{
			get
			{
				return this._portfolio;
			}
			set
			{
				this._portfolio = value;
			}
		}
		public string exchange
		{
			get
			{
				return this._exchange;
			}
			set
			{
				this._exchange = value;
			}
		}
		public string security
		{
			get
			{
				return this._security;
			}
			set
			{
				this._security = value;
			}
		}
		public int action
		{
			get
			{
				return this._action;
			}
			set
			{
				this._action = value;
			}
		}
		public double price
		{
			get
			{
				return this._price;
			}
			set
			{
				this._price = value;
			}
		}
		public double amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				this._amount = value;
			}
		}
		public DateTime datetime
		{
			get
			{
				return this._datetime;
			}
			set
			{
				this._datetime = value;
			}
		}
		public long orderno
		{
			get
			{
				return this._orderno;
			}
			set
			{
				this._orderno = value;
			}
		}
		public long tradeno
		{
			get
			{
				return this._tradeno;
			}
			set
			{
				this._tradeno = value;
			}
		}
		public string sorderno
		{
			get
			{
				return this._sorderno;
			}
			set
			{
				this._sorderno = value;
			}
		}
		public string stradeno
		{
			get
			{
				return this._stradeno;
			}
			set
			{
				this._stradeno = value;
			}
		}
		public DateTime settledate
		{
			get
			{
				return this._settledate;
			}
			set
			{
				this._settledate = value;
			}
		}
		public long reftradeno
		{
			get
			{
				return this._reftradeno;
			}
			set
			{
				this._reftradeno = value;
			}
		}
		public string sreftradeno
		{
			get
			{
				return this._sreftradeno;
			}
			set
			{
				this._sreftradeno = value;
			}
		}
		public sbyte exectype
		{
			get
			{
				return this._exectype;
			}
			set
			{
				this._exectype = value;
			}
		}
		/// <summary>
		/// Both fields are set by the static constructor to boxed comparer instances. Either can be
		/// passed to List.Sort or a SortedSet.
		/// </summary>
		public static IComparer<MyTrade> time_comparer;
		public static IComparer<MyTrade> num_comparer;
		/// <summary>
		/// Key order is a positive tradeno, then a non-empty stradeno, then the fixed text
		/// "&lt;undefined&gt;". Every trade with neither number gets that same key, so a dictionary
		/// keyed by it keeps only one of them.
		/// </summary>
		public static string GetKey(MyTrade trade)
		{
			string result;
			long tradeno = trade.tradeno;
			if (tradeno > 0)
			{
				result = tradeno.ToString();
			}
			else
			{
				result = trade.stradeno;
				if (string.IsNullOrEmpty(result))
				{
					result = "<undefined>";
				}
			}
			return result;
		}
		/// <summary>
		/// Runs before the first access to any static member of MyTrade. Assigning a struct to an
		/// interface-typed field boxes it once here.
		/// </summary>
		static MyTrade()
		{
			TimeComparer timeComparer = default(TimeComparer);
			time_comparer = timeComparer;
			NumComparer numComparer = default(NumComparer);
			num_comparer = numComparer;
		}
	}
	/// <summary>
	/// Marked Obsolete, so any use of this type is flagged as obsolete.
	/// </summary>
	[Obsolete]
	public struct MyRealPos
	{
		private string _exchange;
		private string _security;
		private double _amount;
		public string exchange
		{
			get
			{
				return this._exchange;
			}
			set
			{
				this._exchange = value;
			}
		}
		public string security
		{
			get
			{
				return this._security;
			}
			set
			{
				this._security = value;
			}
		}
		public double amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				this._amount = value;
			}
		}
	}
	/// <summary>
	/// Position record with no key or ordering logic. Its type defaults to 0, which is neither Long
	/// nor Short.
	/// </summary>
	public struct OpenPos
	{
		private string _portfolio;
		private double _amount;
		private double _amountBeg;
		private double _amountPlanned;
		private double _averagePrice;
		private double _price;
		private string _exchange;
		private string _security;
		private OpenType _type;
		private double _couponValue;
		private double _profit;
		private double _goBuy;
		private double _goSell;
		private double _stepPrice;
		private double _bid;
		private double _ask;
		private DateTime _settledate;
		private bool _isNettoPos;
		private string _nettoPosId;
		/// <summary>
		/// The lowercase buy aliases Long (1).
		/// </summary>
		public enum OpenType : int
		{
			ST_OPEN_TYPE_LONG = 1,
			ST_OPEN_TYPE_SHORT = 2,
			Long = 1,
			OpenTypeLong = 1,
			buy = 1,
			Short = 2,
			OpenTypeShort = 2,
		}
		public string portfolio
		{
			get
			{
				return this._portfolio;
			}
			set
			{
				this._portfolio = value;
			}
		}
		public double amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				this._amount = value;
			}
		}
		public double amount_beg
		{
			get
			{
				return this._amountBeg;
			}
			set
			{
				this._amountBeg = value;
			}
		}
		public double amountPlanned
		{
			get
			{
				return this._amountPlanned;
			}
			set
			{
				this._amountPlanned = value;
			}
		}
		public double averagePrice
		{
			get
			{
				return this._averagePrice;
			}
			set
			{
				this._averagePrice = value;
			}
		}
		public double price
		{
			get
			{
				return this._price;
			}
			set
			{
				this._price = value;
			}
		}
		public string exchange
		{
			get
			{
				return this._exchange;
			}
			set
			{
				this._exchange = value;
			}
		}
		public string security
		{
			get
			{
				return this._security;
			}
			set
			{
				this._security = value;
			}
		}
		public OpenType type
		{
			get
			{
				return this._type;
			}
			set
			{
				this._type = value;
			}
		}
		public double couponValue
		{
			get
			{
				return this._couponValue;
			}
			set
			{
				this._couponValue = value;
			}
		}
		public double profit
		{
			get
			{
				return this._profit;
			}
			set
			{
				this._profit = value;
			}
		}
		public double goBuy
		{
			get
			{
				return this._goBuy;
			}
			set
			{
				this._goBuy = value;
			}
		}
		public double goSell
		{
			get
			{
				return this._goSell;
			}
			set
			{
				this._goSell = value;
			}
		}
		public double stepPrice
		{
			get
			{
				return this._stepPrice;
			}
			set
			{
				this._stepPrice = value;
			}
		}
		public double Bid
		{
			get
			{
				return this._bid;
			}
			set
			{
				this._bid = value;
			}
		}
		public double Ask
		{
			get
			{
				return this._ask;
			}
			set
			{
				this._ask = value;
			}
		}
		public DateTime settledate
		{
			get
			{
				return this._settledate;
			}
			set
			{
				this._settledate = value;
			}
		}
		/// <summary>
		/// Both the getter result and the setter argument are marshalled as one byte.
		/// </summary>
		public bool isNettoPos
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this._isNettoPos;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this._isNettoPos = value;
			}
		}
		public string nettoPosId
		{
			get
			{
				return this._nettoPosId;
			}
			set
			{
				this._nettoPosId = value;
			}
		}
	}
	/// <summary>
	/// Closed position that links a buy order and a sell order, by numeric or by string numbers.
	/// </summary>
	public struct ClosePos
	{
		private string _portfolio;
		private string _exchange;
		private string _security;
		private double _amount;
		private double _priceBuy;
		private double _priceSell;
		private DateTime _postime;
		private long _buyOrder;
		private long _sellOrder;
		private string _sbuyOrder;
		private string _ssellOrder;
		public string portfolio
		{
			get
			{
				return this._portfolio;
			}
			set
			{
				this._portfolio = value;
			}
		}
		public string exchange
		{
			get
			{
				return this._exchange;
			}
			set
			{
				this._exchange = value;
			}
		}
		public string security
		{
			get
			{
				return this._security;
			}
			set
			{
				this._security = value;
			}
		}
		public double amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				this._amount = value;
			}
		}
		public double priceBuy
		{
			get
			{
				return this._priceBuy;
			}
			set
			{
				this._priceBuy = value;
			}
		}
		public double priceSell
		{
			get
			{
				return this._priceSell;
			}
			set
			{
				this._priceSell = value;
			}
		}
		public DateTime postime
		{
			get
			{
				return this._postime;
			}
			set
			{
				this._postime = value;
			}
		}
		public long buyOrder
		{
			get
			{
				return this._buyOrder;
			}
			set
			{
				this._buyOrder = value;
			}
		}
		public long sellOrder
		{
			get
			{
				return this._sellOrder;
			}
			set
			{
				this._sellOrder = value;
			}
		}
		public string sbuyOrder
		{
			get
			{
				return this._sbuyOrder;
			}
			set
			{
				this._sbuyOrder = value;
			}
		}
		public string ssellOrder
		{
			get
			{
				return this._ssellOrder;
			}
			set
			{
				this._ssellOrder = value;
			}
		}
		/// <summary>
		/// Uses the numeric pair only when both numbers are nonzero. Example: 15 and 27 give
		/// "15|27". If either is 0, both string numbers are joined instead, and a null concatenates
		/// as empty, so two nulls give "|". Negative numbers count as nonzero.
		/// </summary>
		public static string GetKey(ClosePos closepos)
		{
			if (closepos.buyOrder != 0L && closepos.sellOrder != 0L)
			{
				return closepos.buyOrder.ToString() + "|" + closepos.sellOrder.ToString();
			}
			return closepos.sbuyOrder + "|" + closepos.ssellOrder;
		}
	}
	/// <summary>
	/// Market trade. Its side reuses MyOrder.OrderAction, and it has no key or comparer.
	/// </summary>
	public struct Trade
	{
		private MyOrder.OrderAction _buySell;
		private string _exchangeName;
		private string _securityName;
		private DateTime _datetime;
		private double _price;
		private double _volume;
		private long _tradeno;
		private double _openInt;
		public MyOrder.OrderAction buySell
		{
			get
			{
				return this._buySell;
			}
			set
			{
				this._buySell = value;
			}
		}
		public string exchange_name
		{
			get
			{
				return this._exchangeName;
			}
			set
			{
				this._exchangeName = value;
			}
		}
		public string security_name
		{
			get
			{
				return this._securityName;
			}
			set
			{
				this._securityName = value;
			}
		}
		public DateTime datetime
		{
			get
			{
				return this._datetime;
			}
			set
			{
				this._datetime = value;
			}
		}
		public double price
		{
			get
			{
				return this._price;
			}
			set
			{
				this._price = value;
			}
		}
		public double volume
		{
			get
			{
				return this._volume;
			}
			set
			{
				this._volume = value;
			}
		}
		public long tradeno
		{
			get
			{
				return this._tradeno;
			}
			set
			{
				this._tradeno = value;
			}
		}
		public double open_int
		{
			get
			{
				return this._openInt;
			}
			set
			{
				this._openInt = value;
			}
		}
	}
	/// <summary>
	/// The byte counters are unsigned 64-bit, so they cannot go negative.
	/// </summary>
	public struct ConnectionInfo
	{
		private ulong _bytesSent;
		private ulong _bytesReceived;
		private ulong _bytesExpanded;
		private DateTime _serverTime;
		private double _pingMs;
		private string _tsVersion;
		public ulong bytes_sent
		{
			get
			{
				return this._bytesSent;
			}
			set
			{
				this._bytesSent = value;
			}
		}
		public ulong bytes_received
		{
			get
			{
				return this._bytesReceived;
			}
			set
			{
				this._bytesReceived = value;
			}
		}
		public ulong bytes_expanded
		{
			get
			{
				return this._bytesExpanded;
			}
			set
			{
				this._bytesExpanded = value;
			}
		}
		public DateTime server_time
		{
			get
			{
				return this._serverTime;
			}
			set
			{
				this._serverTime = value;
			}
		}
		public double ping_ms
		{
			get
			{
				return this._pingMs;
			}
			set
			{
				this._pingMs = value;
			}
		}
		public string tsVersion
		{
			get
			{
				return this._tsVersion;
			}
			set
			{
				this._tsVersion = value;
			}
		}
	}
	/// <summary>
	/// CompareTo orders alerts by status first, then by newest creation time.
	/// </summary>
	public struct Alert : IComparable<Alert>
	{
		private string _exchange;
		private string _security;
		private AlertStatus _status;
		private long _alertno;
		private string _workspace;
		private string _sound;
		private string _email;
		private string _sms;
		private double _condValue;
		private DateTime _fired;
		private double _firedValue;
		private AlertFlags _flags;
		private DateTime _created;
		private int _days;
		private AlertField _field;
		private AlertCondition _cond;
		private DateTime timestemp;
		public enum AlertCondition : int
		{
			ST_ALERT_COND_FALL = 1,
			ST_ALERT_COND_RAISE = 2,
			CONDITION_LT = 1,
			CONDITION_GT = 2,
		}
		/// <summary>
		/// The numeric order matters because CompareTo compares statuses by value. Pending (10)
		/// sorts before fired (20), done (60), error (70), expired (100) and cancelled (110).
		/// STATUS_EXECUTED and AS_FIRED both alias 20.
		/// </summary>
		public enum AlertStatus : int
		{
			ST_ALERT_PENDING_STATUS = 10,
			ST_ALERT_FIRE_STATUS = 20,
			ST_ALERT_PARTERROR_STATUS = 40,
			ST_ALERT_FILL_STATUS = 60,
			ST_ALERT_ERROR_STATUS = 70,
			ST_ALERT_OLD_STATUS = 100,
			ST_ALERT_CANCEL_STATUS = 110,
			STATUS_NOT_FOUND = 0,
			STATUS_PENDING = 10,
			STATUS_EXECUTED = 20,
			AS_FIRED = 20,
			STATUS_ERROR = 70,
			STATUS_DONE = 60,
			STATUS_EXPIRED = 100,
			STATUS_CANCELLED = 110,
		}
		public enum AlertField : int
		{
			ST_ALERT_FIELD_LAST = 1,
			ST_ALERT_FIELD_BID = 2,
			ST_ALERT_FIELD_ASK = 3,
			ST_ALERT_FIELD_VOLUME = 4,
			FIELD_LAST = 1,
			FIELD_BID = 2,
			FIELD_ASK = 3,
			FIELD_VOLTODAY = 4,
		}
		/// <summary>
		/// Bit flags meant to be combined with |. For example, EMAIL | SMS = 10. ALERT_FLAG_MBOX is
		/// the same bit as ST_ALERT_SMART (4), and ALERT_FLAG_SDIALOG is the same bit as
		/// ST_ALERT_SOUND (16).
		/// </summary>
		[Flags]
		public enum AlertFlags : int
		{
			ST_ALERT_ITTRADE = 1,
			ST_ALERT_EMAIL = 2,
			ST_ALERT_SMART = 4,
			ST_ALERT_SMS = 8,
			ST_ALERT_SOUND = 16,
			ALERT_FLAG_MBOX = 4,
			ALERT_FLAG_SDIALOG = 16,
		}
		public string exchange
		{
			get
			{
				return this._exchange;
			}
			set
			{
				this._exchange = value;
			}
		}
		public string security
		{
			get
			{
				return this._security;
			}
			set
			{
				this._security = value;
			}
		}
		public AlertStatus status
		{
			get
			{
				return this._status;
			}
			set
			{
				this._status = value;
			}
		}
		public long alertno
		{
			get
			{
				return this._alertno;
			}
			set
			{
				this._alertno = value;
			}
		}
		public string workspace
		{
			get
			{
				return this._workspace;
			}
			set
			{
				this._workspace = value;
			}
		}
		public string sound
		{
			get
			{
				return this._sound;
			}
			set
			{
				this._sound = value;
			}
		}
		public string email
		{
			get
			{
				return this._email;
			}
			set
			{
				this._email = value;
			}
		}
		public string sms
		{
			get
			{
				return this._sms;
			}
			set
			{
				this._sms = value;
			}
		}
		public double cond_value
		{
			get
			{
				return this._condValue;
			}
			set
			{
				this._condValue = value;
			}
		}
		public DateTime fired
		{
			get
			{
				return this._fired;
			}
			set
			{
				this._fired = value;
			}
		}
		public double fired_value
		{
			get
			{
				return this._firedValue;
			}
			set
			{
				this._firedValue = value;
			}
		}
		public AlertFlags flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				this._flags = value;
			}
		}
		public DateTime created
		{
			get
			{
				return this._created;
			}
			set
			{
				this._created = value;
			}
		}
		public int days
		{
			get
			{
				return this._days;
			}
			set
			{
				this._days = value;
			}
		}
		public AlertField @field
		{
			get
			{
				return this._field;
			}
			set
			{
				this._field = value;
			}
		}
		public AlertCondition cond
		{
			get
			{
				return this._cond;
			}
			set
			{
				this._cond = value;
			}
		}
		/// <summary>
		/// Builds the text as field name, then the condition phrase in Russian ("will fall to" or
		/// "will rise to"), then the value. Example: LAST, FALL and 12.5 give "Last упадет до
		/// 12.5". An unknown field or condition adds nothing. The value uses the current culture,
		/// so the decimal separator may be a comma.
		/// </summary>
		public string getCondString()
		{
			string text = string.Empty;
			switch (this._field)
			{
				case AlertField.ST_ALERT_FIELD_LAST:
					text += "Last ";
					break;
				case AlertField.ST_ALERT_FIELD_BID:
					text += "Bid ";
					break;
				case AlertField.ST_ALERT_FIELD_ASK:
					text += "Ask ";
					break;
				case AlertField.ST_ALERT_FIELD_VOLUME:
					text += "Volume ";
					break;
			}
			switch (this._cond)
			{
				case AlertCondition.ST_ALERT_COND_FALL:
					text += "упадет до ";
					break;
				case AlertCondition.ST_ALERT_COND_RAISE:
					text += "вырастет до ";
					break;
			}
			return text + this._condValue.ToString();
		}
		/// <summary>
		/// True only for pending (10), fired (20) and filled (60). Partial error, error, old,
		/// cancelled and 0 give false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsGood()
		{
			int result;
			switch (this._status)
			{
				case AlertStatus.ST_ALERT_PENDING_STATUS:
				case AlertStatus.ST_ALERT_FIRE_STATUS:
				case AlertStatus.ST_ALERT_FILL_STATUS:
					result = 1;
					break;
				default:
					result = 0;
					break;
			}
			return result != 0;
		}
		public int CompareTo(Alert other)
		{
			AlertStatus alertStatus = _status;
			AlertStatus otherStatus = other._status;
			// Enum.CompareTo compares the underlying ints, so a lower status value always sorts
			// first, whatever the creation times.
			if (alertStatus.CompareTo(otherStatus) != 0)
			{
				return alertStatus.CompareTo(otherStatus);
			}
			// Only reached on equal status. The negation puts the later created alert first: 10:00
			// against 9:00 gives -1, so the 10:00 alert comes first.
			return -DateTime.Compare(this.created, other.created);
		}
	}
	/// <summary>
	/// Plain record of an exchange's name, description and code, with no logic.
	/// </summary>
	public struct Exchange
	{
		private string _name;
		private string _description;
		private string _code;
		public string name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}
		public string description
		{
			get
			{
				return this._description;
			}
			set
			{
				this._description = value;
			}
		}
		public string code
		{
			get
			{
				return this._code;
			}
			set
			{
				this._code = value;
			}
		}
	}
}
