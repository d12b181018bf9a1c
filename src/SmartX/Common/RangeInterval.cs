using System;

namespace SmartX.Common
{
    /// <summary>
    /// Объект для хранения диапазона объемов.
    /// </summary>
    [Serializable]
    public class RangeInterval
    {
        /// <summary>
        /// Parameterless constructor for serializers. An instance created this way has Min = Max =
        /// 0.
        /// </summary>
        private RangeInterval()
        {
        }

        /// <summary>
        /// Min equal to Max is allowed. The check runs only here; the property setters accept Min
        /// &gt; Max.
        /// </summary>
        public RangeInterval(decimal min, decimal max)
        {
            if (min > max)
                throw new ArgumentException("min > max");

            Min = min;
            Max = max;
        }

        /// <summary>
        /// Минимальный объем.
        /// </summary>
        public decimal Min { get; set; }

        /// <summary>
        /// Максимальный объем.
        /// </summary>
        public decimal Max { get; set; }

        /// <summary>
        /// Проверяет объем на принадлежность к нижней и верхней границам.
        /// </summary>
        /// <param name="value">Проверяемый объем.</param>
        /// <returns>True, если объем находится между границами, в противном случае - False.</returns>
        public bool IsInRange(decimal value)
        {
            // Both bounds are inclusive. For example, the range 10..100 accepts 10 and 100.
            return value >= Min && value <= Max;
        }
    }
}
