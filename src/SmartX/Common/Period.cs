using System;

namespace SmartX.Common
{
    /// <summary>
    /// Объект для хранения диапазона дат.
    /// </summary>
    [Serializable]
    public class Period
    {
        /// <summary>
        /// Parameterless constructor for serializers. An instance created this way has both dates
        /// at DateTime.MinValue.
        /// </summary>
        private Period()
        {
        }

        /// <summary>
        /// From equal to To is allowed and gives a one-instant period. The check runs only here;
        /// the property setters accept any values.
        /// </summary>
        public Period(DateTime from, DateTime to)
        {
            if (from > to)
                throw new ArgumentException("min > max");

            From = from;
            To = to;
        }

        /// <summary>
        /// Начальная дата.
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// Конечная дата.
        /// </summary>
        public DateTime To { get; set; }

        /// <summary>
        /// Проверяет дату на принадлежность к периоду.
        /// </summary>
        /// <param name="value">Проверяемая дата.</param>
        /// <returns>True, если дата принадлежит периоду, в противном случае - False.</returns>
        public bool IsInRange(DateTime value)
        {
            // Both ends are inclusive. For example, the period 01.01 to 31.01 contains both 01.01
            // and 31.01 exactly.
            return value >= From && value <= To;
        }
    }
}
