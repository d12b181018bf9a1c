/*
 * Formats numbers for display with a space as the thousands separator and a dot as the decimal
 * point. Float and double values are first converted to decimal by GetIsFloatInvalid or
 * GetIsDoubleInvalid, which hand back an empty string when conversion fails, and the caller
 * returns that string instead of formatting. Numeric and volume strings pick their number of
 * decimals through GetFormat, which either honours a requested count or derives one from the
 * value's fractional digits, and then takes a cached provider from FormatProviders. Money, percent
 * and integer strings use the fixed MoneyFormat or IntFormat.
 */
using System;
using System.Globalization;
using PelteTra;
using SmartX.Properties;

namespace SmartX.Common.Helpers
{
    public static class FormatHelper
    {
        /// <summary>
        /// Two decimals, used for money amounts and money percentages.
        /// </summary>
        public static readonly NumberFormatInfo MoneyFormat = new NumberFormatInfo
        {
            NumberDecimalDigits = 2,
            NumberGroupSeparator = " ",
            NumberDecimalSeparator = ".",
            PercentDecimalDigits = 2,
            PercentGroupSeparator = " ",
            PercentDecimalSeparator = "."
        };

        public static readonly NumberFormatInfo IntFormat = new NumberFormatInfo
        {
            NumberDecimalDigits = 0,
            NumberGroupSeparator = " ",
            NumberDecimalSeparator = ".",
            PercentDecimalDigits = 0,
            PercentGroupSeparator = " ",
            PercentDecimalSeparator = "."
        };

        /// <summary>
        /// Index i holds a provider with i decimals, from 0 through 10; GetFormat clamps its count
        /// to this range so the lookup stays in bounds.
        /// </summary>
        private static readonly NumberFormatInfo[] FormatProviders = CreateFormatProviders();

        private static NumberFormatInfo[] CreateFormatProviders()
        {
            var result = new NumberFormatInfo[11];
            for (var i = 0; i < 11; i++)
            {
                result[i] = new NumberFormatInfo()
                {
                    NumberDecimalDigits = i,
                    NumberGroupSeparator = " ",
                    NumberDecimalSeparator = ".",
                    PercentDecimalDigits = i,
                    PercentGroupSeparator = " ",
                    PercentDecimalSeparator = "."
                };
            }

            return result;
        }

        /// <summary>
        /// decimals forces a decimal count; when null, the count follows the value's own fractional
        /// digits. Either way it is capped at maxDecimals, which is itself capped at 10, so passing
        /// decimals 8 with the default cap gives 6 decimals and 1.5 becomes 1.500000.
        /// </summary>
        public static string ToNumericString(this float value, int? decimals = null, int maxDecimals = 6)
        {
            decimal decimalValue;

            var invalid = GetIsFloatInvalid(value, out decimalValue);
            if (invalid != null)
                return invalid;

            return decimalValue.ToNumericString(decimals, maxDecimals);
        }

        public static string ToNumericString(this double value, int? decimals = null, int maxDecimals = 6)
        {
            decimal decimalValue;

            var invalid = GetIsDoubleInvalid(value, out decimalValue);
            if (invalid != null)
                return invalid;

            return decimalValue.ToNumericString(decimals, maxDecimals);
        }

        private static string ToNumericString(this decimal value, int? decimals = null, int maxDecimals = 6)
        {
            return value.ToString("n", GetFormat(value, decimals, maxDecimals));
        }

        public static string ToVolumeString(this double volume)
        {
            decimal decimalVolume;

            var invalid = GetIsDoubleInvalid(volume, out decimalVolume);
            if (invalid != null)
                return invalid;

            return decimalVolume.ToVolumeString();
        }

        public static string ToVolumeString(this decimal volume)
        {
            return volume.ToNumericString(null);
        }

        public static string ToPriceString(this double price, Security security = null)
        {
            decimal decimalPrice;

            var invalid = GetIsDoubleInvalid(price, out decimalPrice);
            if (invalid != null)
                return invalid;

            return decimalPrice.ToPriceString(security);
        }

        public static string ToPriceString(this float price, Security security = null)
        {
            decimal decimalPrice;

            var invalid = GetIsFloatInvalid(price, out decimalPrice);
            if (invalid != null)
                return invalid;

            return decimalPrice.ToPriceString(security);
        }

        /// <summary>
        /// With a security, its own Format decides the decimals; without one, the price is
        /// formatted like a volume, with the decimals taken from the value.
        /// </summary>
        public static string ToPriceString(this decimal price, Security security = null)
        {
            if (security != null)
                return price.ToString("N", security.Format);

            return price.ToVolumeString();
        }

        public static string ToMoneyString(this double money)
        {
            decimal decimalMoney;

            var invalid = GetIsDoubleInvalid(money, out decimalMoney);
            if (invalid != null)
                return invalid;

            return decimalMoney.ToMoneyString();
        }

        public static string ToMoneyString(this decimal money)
        {
            return money.ToString("N", MoneyFormat);
        }

        public static string ToMoneyPercentString(this double money)
        {
            decimal decimalMoney;

            var invalid = GetIsDoubleInvalid(money, out decimalMoney);
            if (invalid != null)
                return invalid;

            return decimalMoney.ToMoneyPercentString();
        }

        /// <summary>
        /// The P format multiplies by 100, so 0.1234 is shown as 12.34 with a percent sign.
        /// </summary>
        public static string ToMoneyPercentString(this decimal money)
        {
            return money.ToString("P", MoneyFormat);
        }

        public static string ToIntString(this int value)
        {
            // Widened to long so both integer overloads share the same IntFormat call.
            return ((long)value).ToIntString();
        }

        public static string ToIntString(this long value)
        {
            return value.ToString("n", IntFormat);
        }

        public static string ToIntString(this double value)
        {
            decimal decimalValue;

            var invalid = GetIsDoubleInvalid(value, out decimalValue);
            if (invalid != null)
                return invalid;

            return decimalValue.ToString("n", IntFormat);
        }

        public static string ToIntString(this decimal value)
        {
            return value.ToString("n", IntFormat);
        }

        #region ====  Number format provider  ====

        private const decimal Tenpow10 = 10000000000M;

        private static readonly long[] Dividers = new long[] { 1000000000L, 100000000L, 10000000L, 1000000L, 100000L, 10000L, 1000L, 100L, 10L, 1L, 1L };

        private static NumberFormatInfo GetFormat(decimal value, int? decimalsLength = null, int maxLength = 6)
        {
            // Capped at 10 because FormatProviders only has entries for 0 to 10 decimals.
            maxLength = Math.Min(10, maxLength);
            int decimalsCount;
            if (decimalsLength == null)
            {
                var intValue = Decimal.Floor(value);
                // Whole numbers, including 0, skip digit counting and show no decimals.
                if (intValue == value)
                {
                    return IntFormat;
                }

                // The fraction is scaled to ten digits and rounded; for example, 1.25 gives 0.25 ×
                // 10^10 = 2500000000.
                long decimalPart = (long)((value - intValue) * Tenpow10 + 0.5M);

                decimalsCount = 0;
                // Each pass removes the highest digit position still present by taking the
                // remainder modulo the next power of ten. Counting stops when nothing is left or
                // the cap is reached. For 2500000000, mod 10^9 leaves 500000000 (count 1) and mod
                // 10^8 leaves 0 (count 2), so 1.25 gets two decimals. For 1.1234567 with cap 6,
                // the loop stops at 6 and the value is shown rounded as 1.123457.
                while (decimalPart > 0 && decimalsCount < maxLength)
                {
                    decimalPart %= Dividers[decimalsCount];
                    decimalsCount++;
                }
            }
            else
            {
                decimalsCount = (int)decimalsLength;
            }

            // A negative requested count becomes 0, and a larger one becomes the cap.
            decimalsCount = decimalsCount < 0
                ? 0
                : (decimalsCount > maxLength ? maxLength : decimalsCount);
            return FormatProviders[decimalsCount];
        }

        #endregion

        #region ====  Validation  ====

        private static string GetIsFloatInvalid(float value, out decimal decimalValue)
        {
            decimalValue = 0;

            // Infinity passes this test, but Convert.ToDecimal then throws, as it does for values
            // beyond decimal's range, so those also end in the empty string; NaN fails here
            // directly.
            var isValid = (!Single.IsNaN(value) || Single.IsInfinity(value) || Single.IsNegativeInfinity(value) || Single.IsPositiveInfinity(value));
            if (isValid)
            {
                try
                {
                    decimalValue = Convert.ToDecimal(value);
                }
                catch
                {
                    isValid = false;
                }
            }

            // null signals success to the callers; an empty string is what they print for an
            // unusable value.
            return isValid
                ? null
                : "";
        }

        private static string GetIsDoubleInvalid(double value, out decimal decimalValue)
        {
            decimalValue = 0;

            // Same rules as the float check: NaN, infinities and out-of-range values produce an
            // empty string.
            var isValid = (!Double.IsNaN(value) || Double.IsInfinity(value) || Double.IsNegativeInfinity(value) || Double.IsPositiveInfinity(value));
            if (isValid)
            {
                try
                {
                    decimalValue = Convert.ToDecimal(value);
                }
                catch
                {
                    isValid = false;
                }
            }

            return isValid
                ? null
                : "";
        }

        #endregion

        /// <summary>
        /// Any export setting other than Excel gets the OpenOffice caption; both captions go
        /// through L.T.
        /// </summary>
        public static string ExportNameApp()
        {
            if (Settings.Default.ExportApplication != ExportArg.Excel)
                return L.T("Экспорт в OpenOffice");
            else
                return L.T("Экспорт в Excel");
        }
    }
}
