/*
 * Orders indicators by name with an ordinal, culture-independent string comparison, shared through
 * the one stateless instance One.
 */
using System;
using System.Collections.Generic;

namespace SmartX.Controls.BranoRel.Analysis
{
	internal class IndicatorComparer : IComparer<Indicator>
	{
		internal static readonly IComparer<Indicator> One = new IndicatorComparer();

		public int Compare(Indicator x, Indicator y)
		{
			return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
		}
	}
}
