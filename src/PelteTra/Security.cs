/*
 * Holds the descriptive fields of a tradable instrument, classifies it, and uses that
 * classification for lot conversion, point value and margin discounts. SetType must run after the
 * fields are filled in. It uses the matrix rules when secTypeId is nonzero and the rules based on
 * exchange name and security type otherwise, and either way it sets the boolean flags and the
 * derived point value and lot size. The instance helpers and getters read only that derived state,
 * so they reflect the last SetType call. The static methods discount bond cash flows taken from a
 * Quote back to today.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace PelteTra
{
   public   class Security
   {
		public enum SecurityStatus : int
		{
			ACTIVE = 0,
			STOP = 1
		}

		private string m_ExchangeName;

		private string m_CurrencyName;

		private string m_SecurityType;

		private string m_Code;

		private string m_Tiker;

		private string m_ShortName;

		private string m_LatinName;

		private Security.SecurityStatus m_Status;

		private bool m_Marginal;

		private double m_LotSize;

		private long m_FaceValue;

		private DateTime m_Maturity;

		private double m_Strike;

		private double m_Punkt;

		private double m_Step;

		private double m_LeverageBuy;

		private double m_LeverageSell;

		/// <summary>
		/// Zero means no matrix type id is set, and SetType then falls back to the exchange-name
		/// rules.
		/// </summary>
		private char m_SecTypeId;

		private int m_MatrixId;

		private int m_ParentId;

		private int m_GroupId;

		private int m_FsInstTerm;

		private double m_Discount;

		private double m_Correlation;

		private double m_GroupCorrelation;

		private int m_CurrBase;

		private int m_CurrSettl;

		private int m_IdSourceSettl;

		private char m_SecGrp;

		private string m_FaceCurrency;

		private double m_FaceValueFloat;

		private NumberFormatInfo m_Format;

		private bool m_IsBond;

		private bool m_IsForward;

		private bool m_IsFutures;

		private bool m_IsOption;

		private bool m_IsStock;

		private bool m_IsCETS;

		private bool m_IsTMS;

		/// <summary>
		/// m_RealPunkt and m_RealLotSize are written only by SetType and have no setters.
		/// </summary>
		private double m_RealPunkt;

		private double m_RealLotSize;

		/// <summary>
		/// Returns NaN unless SetType marked this a bond and both the next coupon date and maturity
		/// are today or later. Otherwise, with rate = 1 + yield/100 and t in years, it sums
		/// t·flow/rate^(t+1) over the redemption and each remaining coupon. That is the size of the
		/// derivative of calcBondPrice's discounted sum with respect to rate. Example: face 1000,
		/// yield 10, redemption in 365 days, no coupons in range gives 1·1000/1.21 = 826.45.
		/// </summary>
		public static double calcBondYieldKoefDiff(Security sec, Quote q)
		{
			if (!sec.m_IsBond)
			{
				return double.NaN;
			}
			DateTime today = DateTime.Today;
			if (q.coupon_date < today || sec.m_Maturity < today)
			{
				return double.NaN;
			}
			double coupon = q.coupon;
			double redemption;
			// The offer price is a percent of face value; for example, offer 101 on face 1000
			// gives a redemption of 1010.
			if (q.offer_price > 0.0)
			{
				redemption = q.offer_price * sec.m_FaceValueFloat / 100.0;
			}
			else
			{
				redemption = sec.m_FaceValueFloat;
			}
			double rate = q.yield / 100.0 + 1.0;
			double daysToRedemption;
			// An offer date after today replaces maturity as the redemption point.
			if (q.offer_date > today)
			{
				daysToRedemption = q.offer_date.Subtract(today).TotalDays;
			}
			else
			{
				daysToRedemption = sec.m_Maturity.Subtract(today).TotalDays;
			}
			double daysToCoupon = q.coupon_date.Subtract(today).TotalDays;
			double yearsToRedemption = daysToRedemption / 365.0;
			double result = yearsToRedemption * redemption / Math.Pow(rate, yearsToRedemption + 1.0);
			// Coupons count while their date lies at most a quarter period past redemption, so a
			// last coupon landing just after it is still included.
			double lastDay = q.coupon_period / 4 + daysToRedemption;
			if (daysToCoupon <= lastDay)
			{
				// The body runs once before the coupon_period > 0 test, so a zero or negative
				// period counts only the first coupon instead of looping forever.
				do
				{
					double years = daysToCoupon / 365.0;
					result = years * coupon / Math.Pow(rate, years + 1.0) + result;
					daysToCoupon += q.coupon_period;
				}
				while (q.coupon_period > 0 && daysToCoupon <= lastDay);
			}
			return result;
		}

		/// <summary>
		/// Returns the price in percent of face value for a yield given in percent. Redemption and
		/// each coupon are discounted by (1 + yield/100)^(days/365), q.coupon_value is subtracted,
		/// and the result is divided by face value. Only a non-bond or a past coupon date gives NaN
		/// here. Example: face 1000, yield 10, redemption in 365 days, no coupons, coupon_value 0
		/// gives 1000/1.1 = 909.09, which returns 90.91.
		/// </summary>
		public static double calcBondPrice(Security sec, Quote q, double yield)
		{
			if (!sec.m_IsBond)
			{
				return double.NaN;
			}
			DateTime dateTime = DateTime.Today;
			if (q.coupon_date < dateTime)
			{
				return double.NaN;
			}
			double coupon = q.coupon;
			double redemption;
			if (q.offer_price > 0.0)
			{
				redemption = q.offer_price * sec.m_FaceValueFloat / 100.0;
			}
			else
			{
				redemption = sec.m_FaceValueFloat;
			}
			double rate = yield / 100.0 + 1.0;
			DateTime today = DateTime.Today;
			double daysToRedemption;
			if (q.offer_date > today)
			{
				daysToRedemption = q.offer_date.Subtract(today).TotalDays;
			}
			else
			{
				daysToRedemption = sec.m_Maturity.Subtract(today).TotalDays;
			}
			double daysToCoupon = q.coupon_date.Subtract(today).TotalDays;
			double price = redemption / Math.Pow(rate, daysToRedemption / 365.0);
			double lastDay = q.coupon_period / 4 + daysToRedemption;
			if (daysToCoupon <= lastDay)
			{
				do
				{
					price = coupon / Math.Pow(rate, daysToCoupon / 365.0) + price;
					daysToCoupon += q.coupon_period;
				}
				while (q.coupon_period > 0 && daysToCoupon <= lastDay);
			}
			double nominal = sec.m_FaceValueFloat;
			return (price - q.coupon_value) / nominal * 100.0;
		}

		/// <summary>
		///   <para>Проверяет, является ли ценная бумага облигацией</para>
		/// </summary>
		/// <param name="sec">Ценная бумага</param>
		/// <returns>Истинно, если ценная бумага является облигацией</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsBond(Security sec)
		{
			string securityType = sec.m_SecurityType;
			bool result;
			// Only four-character codes starting with EQ can pass. The last two characters must be
			// EU, US, NB, NO, OB, OS, OV or DB, so EQOB is a bond and EQOA is not. This reads
			// security_type directly and does not depend on SetType.
			if (!string.IsNullOrEmpty(securityType) && securityType.Length == 4)
			{
				if (securityType[0] == 'E' && securityType[1] == 'Q')
				{
					if (securityType[2] == 'E')
					{
						return securityType[3] == 'U';
					}
					if (securityType[2] == 'U')
					{
						return securityType[3] == 'S';
					}
					if (securityType[2] == 'N')
					{
						return securityType[3] == 'B' || securityType[3] == 'O';
					}
					if (securityType[2] == 'O')
					{
						return securityType[3] == 'B' || securityType[3] == 'S' || securityType[3] == 'V';
					}
					if (securityType[2] == 'D')
					{
						return securityType[3] == 'B';
					}
				}
				result = false;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Numbers are formatted with a space as the thousands separator and zero decimals until
		/// decimals is set.
		/// </summary>
		public Security()
		{
			NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
			this.m_Format = numberFormatInfo;
			numberFormatInfo.NumberGroupSeparator = " ";
			this.m_Format.NumberDecimalDigits = 0;
			GC.KeepAlive(this);
		}

		public string exchange_name
		{
			get
			{
				return this.m_ExchangeName;
			}
			set
			{
				this.m_ExchangeName = value;
			}
		}

		public string currency_name
		{
			get
			{
				return this.m_CurrencyName;
			}
			set
			{
				this.m_CurrencyName = value;
			}
		}

		public string security_type
		{
			get
			{
				return this.m_SecurityType;
			}
			set
			{
				this.m_SecurityType = value;
			}
		}

		public string code
		{
			get
			{
				return this.m_Code;
			}
			set
			{
				this.m_Code = value;
			}
		}

		public string tiker
		{
			get
			{
				return this.m_Tiker;
			}
			set
			{
				this.m_Tiker = value;
			}
		}

		public string short_name
		{
			get
			{
				return this.m_ShortName;
			}
			set
			{
				this.m_ShortName = value;
			}
		}

		public string latin_name
		{
			get
			{
				return this.m_LatinName;
			}
			set
			{
				this.m_LatinName = value;
			}
		}

		public Security.SecurityStatus status
		{
			get
			{
				return this.m_Status;
			}
			set
			{
				this.m_Status = value;
			}
		}

		public bool marginal
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.m_Marginal;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this.m_Marginal = value;
			}
		}

		public double lot_size
		{
			get
			{
				return this.m_LotSize;
			}
			set
			{
				this.m_LotSize = value;
			}
		}

		public long face_value
		{
			get
			{
				return this.m_FaceValue;
			}
			set
			{
				this.m_FaceValue = value;
			}
		}

		public DateTime maturity
		{
			get
			{
				return this.m_Maturity;
			}
			set
			{
				this.m_Maturity = value;
			}
		}

		public double strike
		{
			get
			{
				return this.m_Strike;
			}
			set
			{
				this.m_Strike = value;
			}
		}

		public double punkt
		{
			get
			{
				return this.m_Punkt;
			}
			set
			{
				this.m_Punkt = value;
			}
		}

		public double step
		{
			get
			{
				return this.m_Step;
			}
			set
			{
				this.m_Step = value;
			}
		}

		public double leverageBuy
		{
			get
			{
				return this.m_LeverageBuy;
			}
			set
			{
				this.m_LeverageBuy = value;
			}
		}

		public double leverageSell
		{
			get
			{
				return this.m_LeverageSell;
			}
			set
			{
				this.m_LeverageSell = value;
			}
		}

		public char secTypeId
		{
			[return: MarshalAs(UnmanagedType.U2)]
			get
			{
				return this.m_SecTypeId;
			}
			[param: MarshalAs(UnmanagedType.U2)]
			set
			{
				this.m_SecTypeId = value;
			}
		}

		public int matrixid
		{
			get
			{
				return this.m_MatrixId;
			}
			set
			{
				this.m_MatrixId = value;
			}
		}

		public int parentid
		{
			get
			{
				return this.m_ParentId;
			}
			set
			{
				this.m_ParentId = value;
			}
		}

		public int groupid
		{
			get
			{
				return this.m_GroupId;
			}
			set
			{
				this.m_GroupId = value;
			}
		}

		public int fsInstTerm
		{
			get
			{
				return this.m_FsInstTerm;
			}
			set
			{
				this.m_FsInstTerm = value;
			}
		}

		public double discount
		{
			get
			{
				return this.m_Discount;
			}
			set
			{
				this.m_Discount = value;
			}
		}

		public double correlation
		{
			get
			{
				return this.m_Correlation;
			}
			set
			{
				this.m_Correlation = value;
			}
		}

		public double group_correlation
		{
			get
			{
				return this.m_GroupCorrelation;
			}
			set
			{
				this.m_GroupCorrelation = value;
			}
		}

		public int curr_base
		{
			get
			{
				return this.m_CurrBase;
			}
			set
			{
				this.m_CurrBase = value;
			}
		}

		public int curr_settl
		{
			get
			{
				return this.m_CurrSettl;
			}
			set
			{
				this.m_CurrSettl = value;
			}
		}

		public int id_source_settl
		{
			get
			{
				return this.m_IdSourceSettl;
			}
			set
			{
				this.m_IdSourceSettl = value;
			}
		}

		public char secGrp
		{
			[return: MarshalAs(UnmanagedType.U2)]
			get
			{
				return this.m_SecGrp;
			}
			[param: MarshalAs(UnmanagedType.U2)]
			set
			{
				this.m_SecGrp = value;
			}
		}

		public string face_currency
		{
			get
			{
				return this.m_FaceCurrency;
			}
			set
			{
				this.m_FaceCurrency = value;
			}
		}

		public double face_value_float
		{
			get
			{
				return this.m_FaceValueFloat;
			}
			set
			{
				this.m_FaceValueFloat = value;
			}
		}

		/// <summary>
		/// Both paths clear the flags first, so SetType can be called again after fields change
		/// without leaving stale flags.
		/// </summary>
		public void SetType()
		{
			if (this.m_SecTypeId > '\0')
			{
				this.SetTypeMatrix();
				return;
			}
			this.SetTypeOld();
		}

		/// <summary>
		/// The bond test on security type comes first, then the exchange-name checks in order. An
		/// unrecognised exchange leaves every flag false, with point value and lot size of 1. A
		/// null exchange_name throws NullReferenceException once the bond test fails, and a null
		/// security_type does the same on the branch that checks for TMS.
		/// </summary>
		private void SetTypeOld()
		{
			this.ClearTypeFields();
			if (Security.IsBond(this))
			{
				this.m_IsBond = true;
				// A bond point is one percent of face value; for example, face 1000 gives 10.
				this.m_RealPunkt = this.m_FaceValueFloat * 0.01;
				this.m_RealLotSize = this.m_LotSize;
				return;
			}
			if (this.m_ExchangeName.Equals("EQ") || this.m_ExchangeName.Equals("SPBEX"))
			{
				this.m_IsStock = true;
				this.m_RealPunkt = this.m_Punkt;
				this.m_RealLotSize = this.m_LotSize;
				return;
			}
			if (this.m_ExchangeName.Equals("CETS"))
			{
				this.m_IsStock = true;
				this.m_IsCETS = true;
				if (this.m_SecurityType.Equals("TMS"))
				{
					this.m_IsTMS = true;
				}
				this.m_RealPunkt = this.m_Punkt;
				this.m_RealLotSize = this.m_LotSize;
				return;
			}
			if (this.m_ExchangeName.Equals("RTS_FUT") || this.m_ExchangeName.Equals("CME"))
			{
				this.m_IsForward = true;
				// Futures and option flags need exact type codes; any other code on these
				// exchanges sets only m_IsForward.
				this.m_IsFutures = (this.m_SecurityType == "FUT" || this.m_SecurityType == "FFICSX");
				this.m_IsOption = (this.m_SecurityType == "OPT" || this.m_SecurityType == "OPTM");
				// The point value is scaled per price step; for example, punkt 10 with step 0.5
				// gives 20. Forwards always count lots as 1.
				this.m_RealPunkt = this.m_Punkt / this.m_Step;
				this.m_RealLotSize = 1.0;
				return;
			}
			if (this.m_ExchangeName.Equals("CURRENEX"))
			{
				this.m_IsStock = true;
				this.m_RealPunkt = this.m_Punkt;
				this.m_RealLotSize = this.m_LotSize;
				return;
			}
			this.m_RealPunkt = 1.0;
			this.m_RealLotSize = 1.0;
		}

		/// <summary>
		/// Maps the type id as follows: 1 or 2 is a stock, 3 to 8 or C is a bond, F is a future and
		/// O is an option. Any other id falls through to SetTypeOld, which clears the flags again.
		/// </summary>
		private void SetTypeMatrix()
		{
			this.ClearTypeFields();
			switch (this.m_SecTypeId)
			{
			case '1':
			case '2':
				this.m_IsStock = true;
				this.m_RealPunkt = this.m_Punkt;
				this.m_RealLotSize = this.m_LotSize;
				return;
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case 'C':
				this.m_IsBond = true;
				this.m_RealPunkt = this.m_FaceValueFloat * 0.01;
				this.m_RealLotSize = this.m_LotSize;
				return;
			case 'F':
				this.m_IsForward = true;
				this.m_IsFutures = true;
				this.m_RealPunkt = this.m_Punkt / this.m_Step;
				this.m_RealLotSize = 1.0;
				return;
			case 'O':
				this.m_IsForward = true;
				this.m_IsOption = true;
				this.m_RealPunkt = this.m_Punkt / this.m_Step;
				this.m_RealLotSize = 1.0;
				return;
			default:
				this.SetTypeOld();
				return;
			}
		}

		/// <summary>
		/// Only the flags are reset, because every classification branch overwrites m_RealPunkt and
		/// m_RealLotSize anyway.
		/// </summary>
		private void ClearTypeFields()
		{
			this.m_IsBond = false;
			this.m_IsForward = false;
			this.m_IsFutures = false;
			this.m_IsOption = false;
			this.m_IsStock = false;
			this.m_IsCETS = false;
			this.m_IsTMS = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsBond()
		{
			return this.m_IsBond;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool ISForward()
		{
			return this.m_IsForward;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsFutures()
		{
			return this.m_IsFutures;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsOption()
		{
			return this.m_IsOption;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsStock()
		{
			return this.m_IsStock;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsTMS()
		{
			return this.m_IsTMS;
		}

		public double GetRealLotSize()
		{
			return this.m_RealLotSize;
		}

		public double GetRealPunkt()
		{
			return this.m_RealPunkt;
		}

		/// <summary>
		/// Converts units to lots for stocks and bonds; for example, 250 with lot size 10 gives 25.
		/// TMS is checked first and truncates toward zero, so 255 gives 25. Forwards and
		/// unclassified securities are returned unchanged.
		/// </summary>
		public double GetAmountFromPapers(double amount)
		{
			double result;
			if (this.m_IsTMS)
			{
				result = (int)(amount / this.m_LotSize);
			}
			else if (this.m_IsStock || this.m_IsBond)
			{
				result = amount / this.m_LotSize;
			}
			else
			{
				result = amount;
			}
			return result;
		}

		/// <summary>
		/// Multiplies lots by lot size for non-TMS stocks and bonds; for example, 25 lots of 10
		/// gives 250. TMS, forwards and unclassified amounts are returned as given.
		/// </summary>
		public double GetAmountFromLots(double amount)
		{
			double result;
			if (this.m_IsTMS)
			{
				result = amount;
			}
			else if (this.m_IsStock || this.m_IsBond)
			{
				result = this.m_LotSize * amount;
			}
			else
			{
				result = amount;
			}
			return result;
		}

		/// <summary>
		/// Both values start at 1. For CETS or TMS both become 1/max(1, lev); for example, lev 4
		/// gives 0.25. Otherwise the formula applies only when strike is in (0, 1]: p = 4/max(2,
		/// lev), long = 1 − (1 − strike)^p, and short equals long when max(2, lev) ≥ 4, else (1 +
		/// strike)^p − 1. Example: strike 0.2 and lev 2 give p 2, long 0.36 and short 0.44.
		/// </summary>
		public void CalcDiscount(double lev, out double dsc_l, out double dsc_s)
		{
			dsc_l = (dsc_s = 1.0);
			double strike = this.m_Strike;
			if (this.m_IsCETS || this.m_IsTMS)
			{
				double flat = 1.0 / Math.Max(1.0, lev);
				dsc_l = (dsc_s = flat);
			}
			else if (strike > 0.0 && strike <= 1.0)
			{
				double power = 4.0 / Math.Max(2.0, lev);
				double longDiscount = 1.0 - Math.Pow(1.0 - strike, power);
				dsc_l = longDiscount;
				if (Math.Max(2.0, lev) >= 4.0)
				{
					dsc_s = longDiscount;
				}
				else
				{
					dsc_s = Math.Pow(strike + 1.0, power) - 1.0;
				}
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Uses the same formulas as the out overload. It returns the short value only when b_s is
		/// 2 and the long value for any other b_s, and CETS or TMS ignore b_s.
		/// </summary>
		public double CalcDiscount(double lev, int b_s)
		{
			double strike = this.m_Strike;
			double result;
			if (this.m_IsCETS || this.m_IsTMS)
			{
				double flat = 1.0 / Math.Max(1.0, lev);
				GC.KeepAlive(this);
				result = flat;
			}
			else
			{
				double longDiscount = 1.0;
				double shortDiscount = 1.0;
				if (strike > 0.0 && strike <= 1.0)
				{
					double power = 4.0 / Math.Max(2.0, lev);
					longDiscount = 1.0 - Math.Pow(1.0 - strike, power);
					if (Math.Max(2.0, lev) >= 4.0)
					{
						shortDiscount = longDiscount;
					}
					else
					{
						shortDiscount = Math.Pow(strike + 1.0, power) - 1.0;
					}
				}
				GC.KeepAlive(this);
				if (b_s == 2)
				{
					result = shortDiscount;
				}
				else
				{
					result = longDiscount;
				}
			}
			return result;
		}

		/// <summary>
		/// Stored in the shared NumberFormatInfo, which rejects values outside 0 to 99 with
		/// ArgumentOutOfRangeException.
		/// </summary>
		public int decimals
		{
			get
			{
				int numberDecimalDigits = this.m_Format.NumberDecimalDigits;
				GC.KeepAlive(this);
				return numberDecimalDigits;
			}
			set
			{
				this.m_Format.NumberDecimalDigits = value;
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Returns the stored instance itself, so any change a caller makes to it alters this
		/// security's formatting.
		/// </summary>
		public IFormatProvider Format
		{
			get
			{
				return this.m_Format;
			}
		}
	}
}
