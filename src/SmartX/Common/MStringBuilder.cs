/*
 * Builds the display and log text for orders, trades, accounts and counts. Order messages are put
 * together from shared helpers: an action word from GetOrderActionRus or GetOrderActionRusGen, a
 * quantity from GetLotStr, and a price part from GetOrderPriceStr or GetOrderPriceStrFull, joined
 * with fragments passed through L.T. GetLotStr looks up the instrument in Program.DataManager and
 * reads GlobalReadonlyProperties.VolumeInLots, so quantity text depends on loaded market data and
 * that global setting. The class keeps no state besides the read-only MinDate. The English forms
 * (GetShortOrderDescr, GetOrderSideString, GetOrderStatus and similar) skip L.T.
 */
using System;
using System.Globalization;
using SmartX.Common.Helpers;
using PelteTra;
using SmartX.Forms;

namespace SmartX.Common
{
    /// <summary>
    /// Статический класс, для генерирования различных строковых представлений объектов
    /// Smart-X.
    /// </summary>
    public static class MStringBuilder
    {
        /// <summary>
        /// Dates at or before midnight of 1 January 1970 count as unset in GetDateString.
        /// </summary>
        private static readonly DateTime MinDate = new DateTime(1970, 1, 1);

        /// <summary>
        /// Возвращает строковое представление даты.
        /// </summary>
        /// <param name="date"></param>
        public static string GetDateString(DateTime date)
        {
            // The comparison is strict, so MinDate itself and default(DateTime) both give an empty
            // string. A later date such as 5 March 2021 gives "05.03.2021".
            if (date > MinDate)
                return date.ToString("dd.MM.yyyy");
            return "";
        }

        /// <summary>
        /// Возвращает описание статуса торгового счета на сервере.
        /// </summary>
        /// <param name="status">Статус торгового счета на сервере.</param>
        public static string GetPortfolioStatusString(int status)
        {
            // Any code outside 0 through 6, including a negative one, falls to the default text.
            switch (status)
            {
                case 0: return L.T("Брокерский");
                case 1: return L.T("ДУ");
                case 2: return L.T("Котировочный");
                case 3: return L.T("Блокирован");
                case 4: return L.T("Ограниченный");
                case 5: return L.T("Ограниченный (авто)");
                case 6: return L.T("Ограниченный (реестр)");
                default:
                    return L.T("Неопределенный");
            }
        }

        /// <summary>
        /// Возвращает описание приказа в консольном формате(Русский язык).
        /// </summary>
        /// <param name="action">Операция приказа.</param>
        /// <param name="symbol">Код инструмента.</param>
        /// <param name="amount">Количество инструмента.</param>
        /// <param name="price">Цена приказа.</param>
        /// <param name="type">Тип приказа.</param>
        /// <param name="portfolio">Номер торгового счета.</param>
        /// <param name="stopprice">Стоп-цена приказа</param>
        public static string GetOrderDetails(MyOrder.OrderAction action, string symbol, double amount, double price, MyOrder.OrderType type,
            string portfolio, double stopprice = 0, bool mmOrder=false)
        {
            // The four parts are built separately so that both overloads and GetIqOrderDetails
            // share the same action, quantity and price wording.
            string act = GetOrderActionRus(action);
            string lot = GetLotStr(amount, symbol);
            string priceStr = GetOrderPriceStr(type, price, stopprice);
            // The marker ends in a carriage return and line feed, so the order description starts
            // on a new line under it. When mmOrder is false nothing is prepended.
            string mmStr = mmOrder ? "[MM ORDER]\r\n" : "";

            // The result is the action, the quantity, the instrument word and code, the price
            // part, and then the account in parentheses.
            return mmStr + act + " " + lot + L.T(" инструмент ") + symbol + " " + priceStr + " (" + portfolio + ")";
        }

        /// <summary>
        /// Возвращает описание приказа в консольном формате(Русский язык) без номера торгового счета.
        /// </summary>
        /// <param name="action">Операция приказа.</param>
        /// <param name="symbol">Код инструмента.</param>
        /// <param name="amount">Количество инструмента.</param>
        /// <param name="price">Цена приказа.</param>
        /// <param name="type">Тип приказа.</param>
        /// <param name="stopprice">Стоп-цена приказа</param>
        public static string GetOrderDetails(MyOrder.OrderAction action, string symbol, double amount, double price, MyOrder.OrderType type,
            double stopprice = 0, bool mmOrder = false)
        {
            string act = GetOrderActionRus(action);
            string lot = GetLotStr(amount, symbol);
            string priceStr = GetOrderPriceStr(type, price, stopprice);

            // This overload builds the same text as the one above but without the account suffix.
            // It ignores mmOrder.
            return act + " " + lot + L.T(" инструмент ") + symbol + " " + priceStr;
        }

        public static string GetOrderDetailsFull(MyOrder order, double real_amount)
        {
            string act = GetOrderActionRus(order.action);
            // The amount comes from real_amount rather than order.amount. Passing inPcs as true
            // means the lot word is never used here, even when volume is shown in lots.
            string lot = GetLotStr(real_amount, order.security, true);
            string priceStr = GetOrderPriceStrFull(order);


            // The FOK suffix is added only when the order's execution behavior is FOK. Otherwise
            // nothing follows the price part.
            return act + " " + lot + L.T(" инструмент ") + order.security + " " + priceStr + (order.behavior == MyOrder.OrderExecBehavior.FOK ? " FOK" : "");
        }

        /// <summary>
        /// Возвращает описание приказа в формате для связанного приказа.
        /// </summary>
        /// <param name="action">Операция приказа.</param>
        /// <param name="symbol">Код инструмента.</param>
        /// <param name="amount">Количество инструмента.</param>
        /// <param name="pricetake">Цена Take.</param>
        /// <param name="pricestop">Цена Stop.</param>
        public static string GetTakeLossDetails(MyOrder.OrderAction action, string symbol, double amount, double pricetake, double pricestop)
        {
            // The genitive action form is used because the action follows the word for "on" in the
            // message. The prices are printed with double.ToString in the current culture, not
            // through FormatHelper.
            string act = GetOrderActionRusGen(action);
            string lot = GetLotStr(amount, symbol);

            return L.T("Будут выставлены связанные приказы:\n с ценой стоп ") + pricestop.ToString() +
                L.T(" и\n") + L.T("Тейк-профит с ценой ") + pricetake.ToString() + "\n" +
                L.T("на ") + act + " " + lot + L.T(" инструмент ") + symbol + L.T(".\nПродолжить?");
        }

        /// <summary>
        /// Вернуть описание для вопроса об отмене заявки
        /// </summary>
        /// <param name="order">Данные о заявке</param>
        public static string GetCancelOrderQuestion(MyOrder order)
        {
            // The order type is passed as well, so an EXPIRY order is described by the expiry word
            // whatever its action.
            string act = GetOrderActionRusGen(order.action, order.type);
            string lot = GetLotStr(order.amount, order.security);
            // For STOP and STOPLIMIT orders the quantity shown is order.executed, looked up with
            // an empty symbol, instead of the order amount.
            if (order.type == MyOrder.OrderType.STOP || order.type == MyOrder.OrderType.STOPLIMIT)
                lot = GetLotStr(order.executed, "");

            string priceStr = GetOrderPriceStrFull(order);

            return L.T("Отменить заявку ") + GetOrderNoStr(order) + L.T(" на ") + act + "  " + lot + L.T(" инструмент ") + order.security + " " + priceStr + "?";
        }

        /// <summary>
        /// Вернуть описание для вопроса об отмене заявки
        /// </summary>
        /// <param name="order">Данные о заявке</param>
        /// <param name="portfolio">Код счета заявки</param>

        public static string GetCancelOrderQuestion(MyOrder order, string portfolio)
        {
            string act = GetOrderActionRusGen(order.action, order.type);
            string lot = GetLotStr(order.amount, order.security);
            // Unlike the overload above, only STOP swaps in the executed amount here. A STOPLIMIT
            // order keeps order.amount.
            if (order.type == MyOrder.OrderType.STOP)
                lot = GetLotStr(order.executed, "");

            string priceStr = GetOrderPriceStrFull(order);

            // The account follows the order number, and the rest of the question goes on a second
            // line.
            string cancelStr = L.T("Отменить заявку ") + GetOrderNoStr(order) + L.T(" по счету ") + portfolio + L.T("\nна ") + act + "  " + lot + L.T(" инструмент ") + order.security + " " + priceStr + "?";

            return cancelStr;
        }

        /// <summary>
        /// Возвращает описание приказа в формате для трейлинг-стопа.
        /// </summary>
        /// <param name="action">Операция приказа.</param>
        /// <param name="symbol">Код инструмента.</param>
        /// <param name="amount">Количество инструмента.</param>
        /// <param name="pricestop">Цена Stop.</param>
        /// <param name="trail">Трейлинг.</param>
        public static string GetTrailStopDetails(MyOrder.OrderAction action, string symbol, double amount, double pricestop, double trail)
        {
            // The stop price and the trail step are both printed with double.ToString, and the
            // confirmation question ends the message.
            string act = GetOrderActionRusGen(action);
            string lot = GetLotStr(amount, symbol);

            return L.T("Будет выставлен трейлинг-стоп с ценой стоп ") + pricestop.ToString() +
                L.T(" и трейлингом ") + trail.ToString() + "\n" + 
                L.T("на ") + act + " " + lot + L.T(" инструмент ") + symbol + L.T(".\nПродолжить?");

        }

        /// <summary>
        /// Возвращает описание приказа в формате для iceberg.
        /// </summary>
        /// <param name="action">Операция приказа.</param>
        /// <param name="symbol">Код инструмента.</param>
        /// <param name="amount">Количество инструмента.</param>
        /// <param name="amountStep">Шаг разбиения в лотах.</param>
        /// <param name="price">Цена Iceberg.</param>
        public static string GetIcebergDetails(MyOrder.OrderAction action, string symbol, double amount, int amountStep, double price)
        {
            string act = GetOrderActionRusGen(action);
            string lot = GetLotStr(amount, symbol);
            // The volume quantum is an int and is widened to double for GetLotStr. It gets the
            // same lot or piece ending rules as the full amount.
            string loteStep = GetLotStr(amountStep, symbol);
            return L.T("Будет выставлен приказ АЙСБЕРГ с ценой ") + price.ToString() + "\n" +
                L.T("на ") + act + " " + lot + L.T(" инструмент ") + symbol + L.T(" с квантом объема ")+ loteStep + L.T(".\nПродолжить?");
        }

        /// <summary>
        /// Возвращает описание приказа в формате для экспирации.
        /// </summary>
        /// <param name="symbol">Код инструмента.</param>
        /// <param name="amount">Количество инструмента.</param>
        public static string GetExpiryDetails(string symbol, double amount)
        {
            string lot = GetLotStr(amount, symbol);
            // The message has no action word and no price, only the quantity and the instrument
            // code.
            return L.T("Будет выставлен приказ на экспирацию ") + lot +" "+ symbol + L.T(".\nПродолжить?");
        }

        /// <summary>
        /// Возвращает описание приказа iQmessage в консольном формате(Русский язык).
        /// </summary>
        /// <param name="action">Операция приказа.</param>
        /// <param name="type">Тип приказа.</param>
        /// <param name="symbol">Код инструмента.</param>
        /// <param name="amount">Количество инструмента.</param>
        /// <param name="price">Цена приказа.</param>
        /// <param name="cond">Условие наступления срабатывания.</param>
        /// <param name="condSymbol">Код инструмента условия.</param>
        /// <param name="condPrice">Цена условия.</param>
        public static string GetIqOrderDetails(MyOrder.OrderAction action, MyOrder.OrderType type, string symbol,
            double amount, double price, MyOrder.OrderCond cond, string condSymbol, double condPrice)
        {
            string act = GetOrderActionRus(action);
            string lot = GetLotStr(amount, symbol);
            // The stop price is fixed at 0 because the IQ order types this is meant for print only
            // the limit price.
            string priceStr = GetOrderPriceStr(type, price, 0);

            string cond_decr = GetOrderConditionDescription(cond, condSymbol, condPrice);

            // If the condition is neither a price fall nor a price rise, the condition text is
            // empty and the question mark follows a lone space.
            return act + " " + lot + L.T(" инструмент ") + symbol + " " + priceStr + " " + cond_decr + "?";

        }

        /// <summary>
        /// Возвращает количество лотов.
        /// </summary>
        /// <param name="lot">Лоты.</param>
        /// <param name="symbol">Код инструмента.</param>
        public static string GetLotStr(double lot, string symbol, bool inPcs = false)
        {
            string lotstr, tmsTypeStr = "";
            bool isTms = false;
            // An instrument code that the data manager does not resolve gives an empty quantity
            // string, and the caller's message simply lacks the amount.
            PelteTra.Security sec = Program.DataManager.GetSymbol(symbol);
            if (sec == null) return "";
            if (sec.IsTMS()) 
            {

                // For TMS instruments the unit word is the currency name of the matrix symbol for
                // the base currency.
                tmsTypeStr = Program.DataManager.GetMatrixSymbol(sec.curr_base).currency_name;
                isTms = sec.IsTMS();
                // With volume in lots the value is printed as passed. Otherwise it is multiplied
                // by lot size, so 2 lots with lot_size 10 print as 20.
                if (GlobalReadonlyProperties.VolumeInLots)
                {
                    lotstr = FormatHelper.ToNumericString(lot);
                }
                else
                {
                    lotstr = FormatHelper.ToNumericString(lot * sec.lot_size);
                }
            } 
            else
            {
                // Non-TMS quantities are cast to int, which truncates toward zero, so 2.7 prints
                // as 2 and -2.7 as -2.
                lotstr = FormatHelper.ToIntString((int)lot);
            }

            // The lot word applies only when the global setting shows lots and the caller did not
            // ask for pieces. Otherwise the piece or currency branch below runs.
            if (GlobalReadonlyProperties.VolumeInLots && !inPcs)
            {
                // The ending follows the last digit of the integer lot count. For example, 1 and
                // 21 give "лот", 3 gives "лота", and 5 and 0 give "лотов"; 11 through 14 give
                // "лотов" as well.
                switch ((int)lot % 100 / 10 == 1 ? 0 : (int)lot % 10)
                {
                    case 1:
                        return lotstr + L.T(" лот");
                    case 2:
                    case 3:
                    case 4:
                        return lotstr + L.T(" лота");
                    default:
                        return lotstr + L.T(" лотов");
                }
            }
            // The piece ending is still chosen from the lot count, not from the value multiplied
            // by lot size; 11 through 14 take the "штук" ending.
            switch ((int)lot % 100 / 10 == 1 ? 0 : (int)lot % 10)
            {
                case 1:
                    return lotstr + (sec.IsTMS()? " " + tmsTypeStr : L.T(" штука"));
                case 2:
                case 3:
                case 4:
                    return lotstr + (sec.IsTMS() ? " " + tmsTypeStr : L.T(" штуки"));
                default:
                    return lotstr + (isTms ? " " + tmsTypeStr : L.T(" штук"));
            }

        }

        /// <summary>
        /// Возвращает описание условия срабатывания заявки
        /// </summary>
        /// <param name="cond">Условие срабатывания.</param>
        /// <param name="condSymbol">Код инструмента.</param>
        /// <param name="condPrice">Цена условия.</param>
        public static string GetOrderConditionDescription(MyOrder.OrderCond cond, string condSymbol, double condPrice)
        {
            string descr = "";
            // Only a price fall or a price rise produces text. Any other condition returns an
            // empty string.
            if (cond == MyOrder.OrderCond.PRICE_FALL)
                descr = L.T("если цена ") + condSymbol + L.T(" упадёт до ") + condPrice.ToString();
            else if (cond == MyOrder.OrderCond.PRICE_RAISE)
                descr = L.T("если цена ") + condSymbol + L.T(" вырастет до ") + condPrice.ToString();

            return descr;
        }

        /// <summary>
        /// Возвращает строку с ценой заявки
        /// </summary>
        /// <param name="order">Данные о заявке</param>
        public static string GetOrderPriceStrFull(MyOrder order)
        {
            // All values are read from the order itself. IQ types add their trigger condition, and
            // ICEBERG and STOP_TAKE_PROFIT are described here, which GetOrderPriceStr does not do.
            switch (order.type)
            {
                case MyOrder.OrderType.MARKET:
                    return L.T("по рынку приказ MARKET");
                case MyOrder.OrderType.LIMIT:
                    return L.T("по цене ") + FormatHelper.ToPriceString(order.price) + L.T(" приказ LIMIT");
                case MyOrder.OrderType.STOP:
                    return L.T("по рынку приказ STOP ") + FormatHelper.ToPriceString(order.priceStop);
                case MyOrder.OrderType.STOPLIMIT:
                    return L.T("по цене ") + FormatHelper.ToPriceString(order.price) + L.T(" приказ STOP ") + FormatHelper.ToPriceString(order.priceStop);
                case MyOrder.OrderType.IQMARKET:
                    return L.T("по рынку, ") + GetOrderConditionDescription(order.cond, order.condSecurity, order.condVal);
                case MyOrder.OrderType.IQLIMIT:
                    return L.T("по цене ") + FormatHelper.ToPriceString(order.price) + ", " + GetOrderConditionDescription(order.cond, order.condSecurity, order.condVal);
                case MyOrder.OrderType.ICEBERG:
                    return L.T("по цене ") + FormatHelper.ToPriceString(order.price) + L.T(" приказ ICEBERG");
                case MyOrder.OrderType.EXPIRY:
                    return L.T(" приказ EXPIRY");
                case MyOrder.OrderType.REPO_REQUEST:
                    return L.T(" приказ REPO с ЦК");
                case MyOrder.OrderType.STOP_TAKE_PROFIT:
                    return L.T(" приказ STOPLOSS-TAKEPROFIT");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Возвращает строку с ценой заявки
        /// </summary>
        /// <param name="type">Тип заявки.</param>
        /// <param name="limitPrice">Цена лимитной заявки.</param>
        /// <param name="stopPrice">Цена стоп-заявки.</param>
        public static string GetOrderPriceStr(MyOrder.OrderType type, double limitPrice, double stopPrice)
        {
            // Prices come from arguments rather than an order. ICEBERG and STOP_TAKE_PROFIT fall
            // to the default and give an empty string.
            switch (type)
            {
                case MyOrder.OrderType.MARKET:
                    return L.T("по рынку приказ MARKET");
                case MyOrder.OrderType.LIMIT:
                    return L.T("по цене ") + FormatHelper.ToPriceString(limitPrice) + L.T(" приказ LIMIT");
                case MyOrder.OrderType.STOP:
                    return L.T("по рынку приказ STOP ") + FormatHelper.ToPriceString(stopPrice);
                case MyOrder.OrderType.STOPLIMIT:
                    return L.T("по цене ") + FormatHelper.ToPriceString(limitPrice) + L.T(" приказ STOP ") + FormatHelper.ToPriceString(stopPrice);
                case MyOrder.OrderType.IQMARKET:
                    return L.T("по рынку приказ IQ MARKET");
                case MyOrder.OrderType.IQLIMIT:
                    return L.T("по цене ") + FormatHelper.ToPriceString(limitPrice) + L.T(" приказ IQ LIMIT");
                case MyOrder.OrderType.EXPIRY:
                    return L.T(" приказ EXPIRY");
                case MyOrder.OrderType.REPO_REQUEST:
                    return L.T("по цене ") + FormatHelper.ToPriceString(limitPrice) + L.T(" приказ REPO CC");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Возвращает строку с ценой заявки в формате курсов валют
        /// </summary>
        /// <param name="type">Тип заявки.</param>
        /// <param name="limitPrice">Цена лимитной заявки.</param>
        /// <param name="stopPrice">Цена стоп-заявки.</param>
        public static string GetOrderPriceStrEng(MyOrder.OrderType type, double limitPrice, double stopPrice)
        {
            // Labels are fixed English text and not translated. Prices use double.ToString in the
            // current culture. STOPLIMIT puts the stop price before the limit price.
            switch (type)
            {
                case MyOrder.OrderType.MARKET:
                    return "MARKET";
                case MyOrder.OrderType.LIMIT:
                    return "LIMIT " + limitPrice.ToString();
                case MyOrder.OrderType.STOP:
                    return "STOP " + stopPrice.ToString();
                case MyOrder.OrderType.STOPLIMIT:
                    return "STOP " + stopPrice.ToString() + " LIMIT " + limitPrice.ToString();
                case MyOrder.OrderType.IQLIMIT:
                    return "IQ LIMIT " + limitPrice.ToString();
                case MyOrder.OrderType.IQMARKET:
                    return "IQ MARKET";
                case MyOrder.OrderType.EXPIRY:
                    return " EXPIRY";
                case MyOrder.OrderType.REPO_REQUEST:
                    return "REPO CC " + limitPrice.ToString();
                default:
                    return "";
            }
        }

        public static string GetShortOrderPriceStr(MyOrder.OrderType type, double limitPrice, double stopPrice)
        {

            // MARKET and IQMARKET give "0" rather than an empty string. STOPLIMIT returns its stop
            // price, not its limit price. EXPIRY and unlisted types give an empty string.
            switch (type)
            {
                case MyOrder.OrderType.MARKET:
                    return "0";
                case MyOrder.OrderType.LIMIT:
                    return FormatHelper.ToPriceString(limitPrice);
                case MyOrder.OrderType.STOP:
                    return FormatHelper.ToPriceString(stopPrice);
                case MyOrder.OrderType.STOPLIMIT:
                    return FormatHelper.ToPriceString(stopPrice);
                case MyOrder.OrderType.IQLIMIT:
                    return FormatHelper.ToPriceString(limitPrice);
                case MyOrder.OrderType.IQMARKET:
                    return "0";
                case MyOrder.OrderType.EXPIRY:
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Возвращает описание операции в консольном формате(Русский язык).
        /// </summary>
        /// <param name="orderAction">Операция приказа.</param>
        public static string GetOrderActionRus(MyOrder.OrderAction orderAction)
        {
            // Closing a short is worded as a buy and a short sale as a sell. Any other action
            // gives an empty string.
            switch (orderAction)
            {
                case MyOrder.OrderAction.Buy:
                case MyOrder.OrderAction.BuyClose:
                    return L.T("КУПИТЬ");
                case MyOrder.OrderAction.Sell:
                case MyOrder.OrderAction.SellShort:
                    return L.T("ПРОДАТЬ");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Возвращает строку описания приказа согласно ESD.
        /// </summary>
        public static string GetShortOrderDescr(string symbol, string portfolio, double amount, MyOrder.OrderAction orderAction, MyOrder.OrderType type, double limitPrice, double stopPrice)
        {
            string actionStr = "";
            // An action outside the four listed leaves the action empty, so the result then starts
            // with a space.
            switch (orderAction)
            {
                case MyOrder.OrderAction.Buy:
                case MyOrder.OrderAction.BuyClose:
                    actionStr = "BUY";
                    break;
                case MyOrder.OrderAction.Sell:
                case MyOrder.OrderAction.SellShort:
                    actionStr = "SELL";
                    break;
            }

            string typeStr = "";
            switch (type)
            {
                case MyOrder.OrderType.MARKET:
                    typeStr = "MARKET";
                    break;
                case MyOrder.OrderType.LIMIT:
                    typeStr = "LIMIT " + limitPrice.ToString();
                    break;
                case MyOrder.OrderType.STOP:
                    typeStr = "STOP " + stopPrice.ToString();
                    break;
                case MyOrder.OrderType.STOPLIMIT:
                    typeStr = "STOP " + stopPrice.ToString() + " LIMIT " + limitPrice.ToString();
                    break;
                case MyOrder.OrderType.IQLIMIT:
                    typeStr = "IQ LIMIT " + limitPrice.ToString();
                    break;
                case MyOrder.OrderType.IQMARKET:
                    typeStr = "IQ MARKET";
                    break;
                case MyOrder.OrderType.ICEBERG:
                    typeStr = "ICEBERG " + limitPrice.ToString();
                    break;
                case MyOrder.OrderType.EXPIRY:
                    typeStr = "EXPIRY";
                    break;
                case MyOrder.OrderType.REPO_REQUEST:
                    typeStr = "REPO CC " + limitPrice.ToString();
                    break;
                default:
                    break;
            }

            // Parts are joined with single spaces even when empty, and the amount goes through
            // FormatHelper while the prices use double.ToString.
            return actionStr + " " + FormatHelper.ToNumericString(amount) + " " + symbol + " " + typeStr + " " + portfolio;
        }

        public static string GetShortTakeStopDescr(string symbol, string portfolio, double amount, MyOrder.OrderAction orderAction, double priceTake, double priceStop)
        {
            string actionStr = "";
            switch (orderAction)
            {
                case MyOrder.OrderAction.Buy:
                case MyOrder.OrderAction.BuyClose:
                    actionStr = "BUY";
                    break;
                case MyOrder.OrderAction.Sell:
                case MyOrder.OrderAction.SellShort:
                    actionStr = "SELL";
                    break;
            }

            // priceStop is concatenated directly, which calls its ToString just like priceTake.
            string typeStr = "TAKE " + priceTake.ToString() + " STOP " + priceStop;

            return string.Format("{0} {1} {2} {3} {4}", actionStr, FormatHelper.ToNumericString(amount), symbol, typeStr, portfolio);
        }

        /// <summary>
        /// Возвращает описание операции в родительном падеже для Русского языка.
        /// </summary>
        /// <param name="orderAction">Операция приказа.</param>
        public static string GetOrderActionRusGen(MyOrder.OrderAction orderAction, 
            MyOrder.OrderType type = default(MyOrder.OrderType))
        {
            // The EXPIRY check comes first, so for expiry orders the action is ignored.
            if(type == MyOrder.OrderType.EXPIRY)
                return L.T("ЭКСПИРАЦИЮ");

            switch (orderAction)
            {
                case MyOrder.OrderAction.Buy:
                case MyOrder.OrderAction.BuyClose:
                    return L.T("ПОКУПКУ");
                case MyOrder.OrderAction.Sell:
                case MyOrder.OrderAction.SellShort:
                    return L.T("ПРОДАЖУ");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Возвращает строку с операцией для спецификации и приказов к акту.
        /// </summary>
        /// <param name="orderAction">Операция приказа.</param>
        public static string GetOrderSideString(MyOrder.OrderAction orderAction)
        {
            // Unlike the Russian helpers, each action gets its own text here, and All is named as
            // closing everything.
            switch (orderAction)
            {
                case MyOrder.OrderAction.Buy:
                    return "Buy";
                case MyOrder.OrderAction.BuyClose:
                    return "Close short";
                case MyOrder.OrderAction.Sell:
                    return "Sell";
                case MyOrder.OrderAction.SellShort:
                    return "Sell Short";
                case MyOrder.OrderAction.All:
                    return "Close all";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Возвращает строку описывающую тип позиции для спецификации и приказов к акту.
        /// </summary>
        /// <param name="type">Тип позиции.</param>
        public static string GetPositionSideString(OpenPos.OpenType type)
        {
            switch (type)
            {
                case OpenPos.OpenType.Long:
                    return "Long";
                case OpenPos.OpenType.Short:
                    return "Short";
                default:
                    return "";
            }
        }


        /// <summary>
        /// Возвращает статус приказа для спецификации и приказов к акту.
        /// </summary>
        /// <param name="state">Состояние приказа.</param>
        public static string GetOrderStatus(MyOrder.OrderState state)
        {
            // Cancelled is reported as a counterparty cancel, as distinct from Cancel.
            switch (state)
            {
                case MyOrder.OrderState.Cancel:
                    return "Cancel";
                case MyOrder.OrderState.Cancelled:
                    return "Contragent_cancel";
                case MyOrder.OrderState.Expired:
                    return "Expired";
                case MyOrder.OrderState.Filled:
                    return "Filled";
                case MyOrder.OrderState.Open:
                    return "Open";
                case MyOrder.OrderState.Partial:
                    return "Partial";
                case MyOrder.OrderState.Pending:
                    return "Pending";
                case MyOrder.OrderState.SystemCancel:
                    return "System cancel";
                case MyOrder.OrderState.SystemReject:
                    return "System reject";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Возвращает тип приказа для спецификации и приказов к акту.
        /// </summary>
        /// <param name="type">Тип приказа.</param>
        public static string GetOrderTypeString(MyOrder.OrderType type)
        {
            switch (type)
            {
                case MyOrder.OrderType.MARKET:
                    return "MARKET";
                case MyOrder.OrderType.LIMIT:
                    return "LIMIT";
                case MyOrder.OrderType.STOP:
                    return "STOP";
                case MyOrder.OrderType.STOPLIMIT:
                    return "STOP LIMIT";
                case MyOrder.OrderType.IQLIMIT:
                    return "IQ LIMIT";
                case MyOrder.OrderType.IQMARKET:
                    return "IQ MARKET";
                case MyOrder.OrderType.ICEBERG:
                    return "ICEBERG";
                case MyOrder.OrderType.EXPIRY:
                    return "EXPIRY";
                case MyOrder.OrderType.REPO_REQUEST:
                    return "REPO CC";
                case MyOrder.OrderType.STOP_TAKE_PROFIT:
                    return "STOPLOSS-TAKEPROFIT";
                default:
                    // Unknown types are not hidden: the enum name is returned with an invalid
                    // mark, whereas the other type switches return an empty string.
                    return type.ToString() + " (INVALID)";
            }
        }

        public static string GetPortfolioTypeName(PortfolioCalculator.PortfolioCalculator portfolioCalculator,
                                                  Portfolio.PortfolioType type)
        {
            // IIS is checked first, so an IIS account gets the IIS label even if its calculator is
            // an EDP master, and the calculator is not read in that case.
            if(type == Portfolio.PortfolioType.IIS)
            {
                return L.T("ИИС");
            }
            if (portfolioCalculator.IsEdpMaster)
            {
                return L.T("ЕДП");
            }

            return L.T("ПОЗ");
        }


        /// <summary>
        /// Возвращает описание количества в падеже в соответствии с числом.
        /// </summary>
        /// <param name="cnt">Количество.</param>
        /// <param name="one">Слово с окончанием для числа 1.</param>
        /// <param name="twoFour">Слово с окончанием для чисел 2-4.</param>
        /// <param name="more">Слово с окончанием для остальных чисел.</param>
        public static string GetCountString(int cnt, string one, string twoFour, string more)
        {
            // The ending is chosen from the last digit. For example, 21 gives one, 22 gives
            // twoFour, and 25 gives more; 11 through 14 give more. A negative count gives a
            // negative remainder and falls to more.
            switch (cnt % 100 / 10 == 1 ? 0 : cnt % 10)
            {
                case 1:
                    return one;
                case 2:
                case 3:
                case 4:
                    return twoFour;
                default:
                    return more;
            }
        }

        /// <summary>
        /// Вернет номер заявки в русском формате
        /// </summary>
        /// <param name="ord">Данные о заявке</param>
        public static string GetOrderNoStr(MyOrder ord)
        {
            // A positive exchange number wins. For STOP and STOPLIMIT orders it is prefixed with
            // "iq", so 12345 becomes "iq12345". The number is printed with the invariant culture.
            if (ord.orderno > 0)
            {
                if(ord.type == PelteTra.MyOrder.OrderType.STOP || ord.type == PelteTra.MyOrder.OrderType.STOPLIMIT)
                    return "iq" + ord.orderno.ToString(System.Globalization.CultureInfo.InvariantCulture);
                else
                    return ord.orderno.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else {
                // Without a positive number, a string number other than "0" is used. Otherwise the
                // internal id is shown with the "iq" prefix.
                if (!String.IsNullOrEmpty(ord.sorderno) && ord.sorderno != "0")
                    return ord.sorderno;
                else return "iq" + ord.id.ToString();
            }
        }

        /// <summary>
        /// Вернет номер сделки в русском формате
        /// </summary>
        /// <param name="trd">Данные о сделке</param>
        public static string GetOrderNoStr(MyTrade trd)
        {
            // The trade order number falls back to its string form and then to "<undefined>".
            // Unlike the order overload, a string value of "0" is returned as is.
            if (trd.orderno > 0)
                return trd.orderno.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(trd.sorderno))
                return trd.sorderno;
            return "<undefined>";
        }

        public static string GetTradeNoStr(MyTrade trd)
        {
            if (trd.tradeno > 0)
                return trd.tradeno.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(trd.stradeno))
                return trd.stradeno;
            return "<undefined>";
        }

        public static string GetRefTradeNoStr(MyTrade trd)
        {
            // The reference trade number falls back to an empty string rather than "<undefined>".
            if (trd.reftradeno > 0)
                return trd.reftradeno.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(trd.sreftradeno))
                return trd.sreftradeno;
            return "";
        }

        public static string GetExecTypeStr(MyTrade trd)
        {
            // The execution type is turned into a char, so the switch can match the NUL character
            // and the letters H and G.
            char c = Convert.ToChar(trd.exectype);

            switch (c)
            {
                case '\0':
                {
                    return L.T("Обычная");
                }

                case 'H':
                {
                    return L.T("Trade Cancel");
                }

                case 'G':
                {
                    return L.T("Trade Correct");
                }

                // Any other execution type is shown as its raw value instead of a label.
                default:
                {
                    return trd.exectype.ToString();
                }
            }
        }

        public static string GetSettlStr(DateTime dt)
        {
            // Both sentinels are parsed with the current culture. Day and month are both 1, so
            // day-month order does not change the result. The first equals default(DateTime) when
            // it parses.
            if (dt.Equals(Convert.ToDateTime("01.01.0001 00:00")))
            {
                return L.T("Не задано");
            }

        	// The 1 January 1900 sentinel is shown as delivered. Any other date is shown in the
        	// current culture's short date format.
        	if (dt.Equals(Convert.ToDateTime("01.01.1900 00:00")))
            {
                return L.T("Поставлено");
            }

            return dt.ToShortDateString();
        }

        public static string GetTradeDirectionStr(MyTrade trade)
        {
            return GetTradeDirectionStr(trade.action);
        }

        public static string GetTradeDirectionStr(MyTrade.TradeAction tradeAction)
        {
            return GetTradeDirectionStr((int)tradeAction);
        }

        public static string GetTradeDirectionStr(int tradeAction)
        {
            // Only the value 1 means buy. Every other value, including 0 and values outside the
            // enum, is reported as a sell.
            switch (tradeAction)
            {
                case 1:
                    return "Buy";

                default:
                    return "Sell";
            }
        }

        /// <summary>
        /// Возвращает строку с региона для диалога покупки/продажи облигаций
        /// </summary>
        public static string GetFormCaptionInstrumentStr(FormCaptionInstrument value)
        {
            // Unlisted values give an empty caption.
            switch (value)
            {
                case FormCaptionInstrument.Ticker:
                    return L.T("Тикер");
                case FormCaptionInstrument.ShortName:
                    return L.T("Крат. наименование");
                case FormCaptionInstrument.InstrumentCode:
                    return L.T("Код инструмента");
                default:
                    return "";
            }
        }

        public static string AppendQuantityHeader(this string quantityHeader)
        {
            // This is an extension on string: a header such as "Объем" becomes "Объем(лоты)" or
            // "Объем(шт)", with no space before the parenthesis.
            return string.Format("{0}({1})", quantityHeader, GlobalReadonlyProperties.VolumeInLots ?
                L.T("лоты") : L.T("шт"));
        }
    }
}
