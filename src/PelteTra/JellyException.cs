/*
 * Exception that carries an integer error code next to its message; the parameterless constructor
 * leaves the code at zero.
 */
using System;

namespace PelteTra
{
	public class JellyException : Exception
	{
		private int m_ErrorCode;

		public JellyException(string msg, int code) : base(msg)
		{
			this.errorCode = code;
		}

		public JellyException()
		{
		}

		public int errorCode
		{
			get
			{
				return this.m_ErrorCode;
			}
			set
			{
				this.m_ErrorCode = value;
			}
		}
	}
}
