using PelteTra;
using PelraTro.Model;
using System;
using System.Collections.Generic;

namespace PelviZa
{
    /// <summary>
    /// Адаптер для обратной совместимости со старым порядком работы с обновлениями дом
    /// </summary>
    public class DomSubscriberAdapter : IDomSnapshoptSubscriber, IEquatable<DomSubscriberAdapter>
    {
        /// <summary>
        /// Актуальная реализация интерфейса
        /// </summary>
        private readonly IDomSnapshoptSubscriber newListener;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="newListener">Актуальная реализация интерфейса</param>
        public DomSubscriberAdapter(IDomSnapshoptSubscriber newListener)
        {
            // Failing here surfaces a missing listener at construction instead of on the first
            // snapshot.
            if (newListener == null) throw new ArgumentNullException("oldListener");

            this.newListener = newListener;
        }

        /// <summary>
        /// Переопределение проверки равенства
        /// </summary>
        /// <param name="obj">Другой объект</param>
        /// <returns>Результат проверки</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as DomSubscriberAdapter);
        }

        /// <summary>
        /// Переопределение проверки равенства
        /// </summary>
        /// <param name="other">Другой объект</param>
        /// <returns>Результат проверки</returns>
        public bool Equals(DomSubscriberAdapter other)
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
        /// Обновление потребителя обновлениями дом
        /// </summary>
        /// <param name="snapshot">Снимок состояния дом</param>
        public void UpdateSnapshot(DomSnapshot snapshot)
        {
            // The listener must receive the snapshot before this adapter drops its reference to
            // the pooled data.
            newListener.UpdateSnapshot(snapshot);
            // This reference is dropped once the call returns, so a listener that keeps the
            // snapshot longer needs its own reference.
            snapshot.RemoveReference();
        }

        /// <summary>
        /// Переопределение проверки равенства
        /// </summary>
        /// <param name="x">Первый объект</param>
        /// <param name="y">Второй объект</param>
        /// <returns>Результат проверки</returns>
        public static bool operator ==(DomSubscriberAdapter x, DomSubscriberAdapter y)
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
        public static bool operator !=(DomSubscriberAdapter x, DomSubscriberAdapter y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Создание объекта в формате старого порядка работы с данными
        /// </summary>
        /// <param name="snapshot">Снимок дом</param>
        /// <returns>Устаревший формат снимка дом</returns>
        private BidaskSnapshot CreateObsoleteSnapshot(DomSnapshot snapshot)
        {
            // Capacity is the total number of levels, e.g. 5 bids and 5 asks reserve 10 entries,
            // so the list does not regrow.
            var bidaskSnapshot = new BidaskSnapshot
            {
                exchange = snapshot.Exchange,
                security = snapshot.Security,
                snapshot = new List<BidAsk>(snapshot.SortedBids.Length + snapshot.SortedAsks.Length)
            };

            // Bids go first, walked from the last element of SortedBids to the first, so their
            // order is reversed.
            for (int i = snapshot.SortedBids.Length - 1; i >= 0; i--)
            {
                var curLevel = snapshot.SortedBids[i];
                bidaskSnapshot.snapshot.Add(new BidAsk
                {
                    price = curLevel.Price,
                    volume = curLevel.Volume,
                    type = BidAsk.OrderType.sellOrder
                });
            }

            // Asks follow all bids and are likewise reversed from SortedAsks order.
            for (int i = snapshot.SortedAsks.Length - 1; i >= 0; i--)
            {
                var curLevel = snapshot.SortedAsks[i];
                bidaskSnapshot.snapshot.Add(new BidAsk
                {
                    price = curLevel.Price,
                    volume = curLevel.Volume,
                    type = BidAsk.OrderType.buyOrder
                });
            }

            return bidaskSnapshot;
        }
    }
}
