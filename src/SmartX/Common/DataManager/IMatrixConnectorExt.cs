using System;
using System.Collections.Generic;
using PelteTra;
using PelviZa;
using SmartX.Common.PortfolioCalculator;
using SmartX.Common.RiskManager;

namespace SmartX.Common.DataManager
{
    /// <summary>
    /// Расширение интерфейса IMatrixConnector. Добавлены функции работы с коллекциями.
    /// </summary>
    public interface IMatrixConnectorExt : IMatrixConnector, IDisposable
    {
        /// <summary>
        /// Менеджер рисков
        /// </summary>
        RiskManager.RiskManager RskManager { get; }

        /// <summary>
        /// Возвращает, найденный по ID, инструмент. Если инструмент не найден, возвращается null.
        /// </summary>
        /// <param name="id">ID инструмента</param>
        /// <returns>Инструмент</returns>
        Security GetMatrixSymbol(int id);

        /// <summary>
        /// Возвращает коллекцию портфелей
        /// </summary>
        IList<PortfolioCalculator.PortfolioCalculator> GetPortfolios();

        /// <summary>
        /// Возвращает, найденный по коду, подсчетчик портфеля
        /// </summary>
        /// <param name="portfolio">Код портфеля</param>
        PortfolioCalculator.PortfolioCalculator GetPortfolio(string portfolio);

        /// <summary>
        /// Возвращает мастер-портфель - для данного портфеля, если он привязан, и для данного, если нет.
        /// </summary>
        string GetMasterPortfolio(string portfolio);

        /// <summary>
        /// Возвращает список инструментов, по которым запрашиваются котировки
        /// </summary>
        /// <returns>Список инструментов</returns>
        List<string> GetQuoteTableSymbols();

        /// <summary>
        /// Прочитать доступные настройки рисков для всех инструментов
        /// </summary>
        IEnumerable<RiskSettings> GetRiskSettings();

        /// <summary>
        /// Прочитать настройки рисков для инструмента
        /// </summary>
        /// <returns>Возвращается null, если не найдены настройки для подобного инструмента</returns>
        RiskSettings GetRiskSettings(string symbol);
        /// <summary>
        /// Получить настройки стоп-проверки для веса портфеля
        /// </summary>
        PortfolioLoss GetPortfolioLoss(string portfolio);

        /// <summary>
        /// Obsolete trade and bid-ask members remain for older callers; each names its replacement.
        /// </summary>
        [Obsolete("Use IsSubscribedTicks")]
        bool IsSubscribedTrades(string exchange, string security, ITicksSubscriber listener);

        [Obsolete("Use SubscribeTicks")]
        void SubscribeTrades(string exchange, string security, ITicksSubscriber listener);

        [Obsolete("Use UnsubscribeTicks")]
        void UnsubscribeTrades(string exchange, string security, ITicksSubscriber listener);

        [Obsolete("Use UnsubscribeAllTicks")]
        void UnsubscribeAllTrades(ITicksSubscriber listener);

        [Obsolete("Use IsSubscribedSnapshots")]
        bool IsSubscribedBidasks(string exchange, string security, IDomSnapshoptSubscriber listener);

        [Obsolete("Use SubscribeSnapshots")]
        void SubscribeBidasks(string exchange, string security, IDomSnapshoptSubscriber listener);

        [Obsolete("Use UnsubscribeSnapshots")]
        void UnsubscribeBidasks(string exchange, string security, IDomSnapshoptSubscriber listener);

        [Obsolete("Use UnsubscribeAllSnapshots")]
        void UnsubscribeAllBidAsks(IDomSnapshoptSubscriber listener);

        /// <summary>
        /// Cancels orders of this portfolio, security, type and side that carry the given mark.
        /// </summary>
        void CancelOrders(string portfolioName, string security, MyOrder.OrderType type, MyOrder.OrderAction action, long markId);

        /// <summary>
        /// Выставить трейлинг-ордер
        /// </summary>
        /// <param name="portfolioName">Имя портфеля</param>
        /// <param name="exchangeName">Имя биржи</param>
        /// <param name="symbol">Тикер инструмента</param>
        /// <param name="orderAction">Действия</param>
        /// <param name="quantity">Объем</param>
        /// <param name="stopPrice">Цена срабатывания стопа</param>
        /// <param name="trailloss">Трейлинговый убыток</param>
        /// <param name="orderValidity">Действителен</param>
        /// <param name="markId">Метка заявки</param>
        void ExecuteTrailStopOrder(string portfolioName, string exchangeName, string symbol, MyOrder.OrderAction orderAction,
            int quantity, double stopPrice, double trailloss, MyOrder.OrderValidity orderValidity, int markId = 0);

        /// <summary>
        /// Same as the overload above, with a callback that reports the result of the order action.
        /// </summary>
        void ExecuteTrailStopOrder(string portfolioName, string exchangeName, string symbol, MyOrder.OrderAction orderAction,
            int quantity, double stopPrice, double trailloss, MyOrder.OrderValidity orderValidity, int markId, OrderActionCallback reportCallback);

    }
}
