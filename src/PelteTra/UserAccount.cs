/*
 * Plain account record whose static Comparer orders accounts by portfolio string and whose key is
 * the last five characters of the portfolio.
 */
using System;
using System.Collections.Generic;

namespace PelteTra
{
    public class UserAccount
	{
        public static IComparer<UserAccount> Comparer;

        static UserAccount()
        {
            Comparer = new UAC();
        }

        public struct UAC : IComparer<UserAccount>
        {
            /// <summary>
            /// Uses the culture-sensitive string.CompareTo. A null x or x.portfolio throws
            /// NullReferenceException, while a null y.portfolio sorts before x.
            /// </summary>
            public int Compare(UserAccount x, UserAccount y)
            {
                return x.portfolio.CompareTo(y.portfolio);
            }
        }

        private string m_No;

        private string m_Name;

        private string m_Portfolio;

        private string m_Exchange;

        private string m_EdpId;

        private int m_Status;

        /// <summary>
        /// For example, portfolio AB12345 gives 12345; a portfolio shorter than five characters
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public string key
		{
			get
			{
				string portfolio = this.m_Portfolio;
				string result = portfolio.Substring(portfolio.Length - 5, 5);
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Applies the same suffix rule as key to a raw portfolio string, so its result matches an
		/// account's key.
		/// </summary>
		public static string GetKey(string keyPortfolio)
		{
			return keyPortfolio.Substring(keyPortfolio.Length - 5, 5);
		}

		public string no
		{
			get
			{
				return this.m_No;
			}
			set
			{
				this.m_No = value;
			}
		}

		public string name
		{
			get
			{
				return this.m_Name;
			}
			set
			{
				this.m_Name = value;
			}
		}

		public string portfolio
		{
			get
			{
				return this.m_Portfolio;
			}
			set
			{
				this.m_Portfolio = value;
			}
		}

		public string exchange
		{
			get
			{
				return this.m_Exchange;
			}
			set
			{
				this.m_Exchange = value;
			}
		}

		public string edpId
		{
			get
			{
				return this.m_EdpId;
			}
			set
			{
				this.m_EdpId = value;
			}
		}

		public int status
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
	}
}
