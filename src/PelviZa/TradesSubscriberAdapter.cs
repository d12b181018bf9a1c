using System;
using System.Collections.Generic;
using PelteTra;
using PelraTro.ObjectPool;

namespace PelviZa
{
    /// <summary>
    /// Адаптер для обратной совместимости со старым порядком работы с обновлениями ТСВ
    /// </summary>
    public class TradesSubscriberAdapter : ITicksSubscriber, IEquatable<TradesSubscriberAdapter>
    {
        /// <summary>
        /// Актуальная реализация интерфейса
        /// </summary>
        private readonly ITicksSubscriber newListener;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="newListener">Актуальная реализация интерфейса</param>
        public TradesSubscriberAdapter(ITicksSubscriber newListener)
        {
            // Failing here surfaces a missing listener at construction instead of on the first
            // update.
            if (newListener == null) throw new ArgumentNullException("newListener");

            this.newListener = newListener;
        }

        /// <summary>
        /// Новое обновление ТСВ
        /// </summary>
        /// <param name="ticks">Блок тиков</param>
        public void OnNewTicks(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks)
        {
            // The listener must receive the chunk before this adapter drops its reference to the
            // pooled data.
            newListener.OnNewTicks(ticks);
            // This reference is dropped once the call returns, so a listener that keeps the chunk
            // longer needs its own reference.
            ticks.RemoveReference();
        }

        /// <summary>
        /// Переопределение проверки равенства
        /// </summary>
        /// <param name="obj">Другой объект</param>
        /// <returns>Результат проверки</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as TradesSubscriberAdapter);
        }

        /// <summary>
        /// Переопределение проверки равенства
        /// </summary>
        /// <param name="other">Другой объект</param>
        /// <returns>Результат проверки</returns>
        public bool Equals(TradesSubscriberAdapter other)
        {
            // Adapters are equal when they wrap equal listeners, so wrapping the same listener
            // twice gives equal adapters.
            return (object)other != null && Equals(newListener, other.newListener);
        }

        /// <summary>
        /// Переопределение получения хэшкода
        /// </summary>
        /// <returns>Хэшкод</returns>
        public override int GetHashCode()
        {
            if (newListener == null) return 0;

            // The hash follows the wrapped listener to stay consistent with Equals.
            return newListener.GetHashCode();
        }

        /// <summary>
        /// Переопределение проверки равенства
        /// </summary>
        /// <param name="x">Первый объект</param>
        /// <param name="y">Второй объект</param>
        /// <returns>Результат проверки</returns>
        public static bool operator ==(TradesSubscriberAdapter x, TradesSubscriberAdapter y)
        {
            // Casting to object forces a reference comparison; comparing the adapter types with ==
            // here would call this operator again.
            if ((object)x == (object)y) return true;
            if (null == (object)x || null == (object)y) return false;
            return Equals(x.newListener, y.newListener);
        }

        /// <summary>
        /// Переопределение проверки неравенства
        /// </summary>
        /// <param name="x">Первый объект</param>
        /// <param name="y">Второй объект</param>
        /// <returns>Результат проверки</returns>
        public static bool operator !=(TradesSubscriberAdapter x, TradesSubscriberAdapter y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Создание объекта в формате старого порядка работы с данными
        /// </summary>
        /// <param name="ticks">Блок тиков</param>
        /// <returns>Устаревший формат тиков</returns>
        private List<Trade> CreateObsoleteData(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks)
        {
            // Copying into a new list keeps the result usable after the pooled chunk is released;
            // capacity matches the chunk length.
            var trades = new List<Trade>(ticks.Length);
            trades.AddRange(ticks);
            return trades;
        }
    }
}
