/*
 * Security-level helpers for form captions, currency rates, volume conversions and order price
 * checks. Rate lookups all go through Program.DataManager: a currency id is mapped to its matrix
 * symbol with GetMatrixSymbol, and that symbol's last quote supplies the rate, with the close
 * price used when there is no last price. Volume conversions depend on whether the instrument
 * IsTMS and on GlobalReadonlyProperties.VolumeInLots.
 */
using System;
using PelteTra;
using PelviZa;
using SmartX.Forms;
using SmartX.Properties;


namespace SmartX.Common.Helpers
{
    public static class SecurityHelper
    {
        public static string GetFormCaption(this Security security)
        {
            // If the stored setting cannot be read or cast, the caption falls back to the ticker
            // choice.
            FormCaptionInstrument formCaptureInstrumentType = FormCaptionInstrument.Ticker;
            try
            {
                formCaptureInstrumentType = (FormCaptionInstrument)Settings.Default.FormCaptionInstrument;
            }
            catch
            {
            }
            switch (formCaptureInstrumentType)
            {
                case FormCaptionInstrument.Ticker:
                    return security.short_name;
                case FormCaptionInstrument.ShortName:
                    return Program.ShortNameToLatinName(security);
                case FormCaptionInstrument.InstrumentCode:
                    return security.code;
                // Values outside the three known choices show the tiker field.
                default:
                    return security.tiker;
            }
        }

        public static double GetRateForFaceCurrencyOfBond(Security sec)
        {
            double curRate = 1.0;
            Security matrixSec;
            // face_currency must parse as an integer currency id that has a matrix symbol;
            // otherwise the rate stays 1.
            if (int.TryParse(sec.face_currency, out int faceCurrency) &&
                (matrixSec = Program.DataManager.GetMatrixSymbol(faceCurrency)) != null)
            {
                Quote quote = Program.DataManager.GetLastQuote(matrixSec.code);
                // Last price, else close, else 1, rounded to four decimals.
                curRate = Math.Round(
                    quote.last > 0 ? quote.last : quote.close > 0 ? quote.close : 1, 4);
            }
            return curRate;
        }

        public static double GetVolumeFromLots(this Security security, double lots)
        {
            // For a TMS instrument with lot_size 10 and volume not counted in lots, 3 lots become
            // 30, rounded to two decimals.
            if (security.IsTMS())
            {
                return
                    Math.Round(GlobalReadonlyProperties.VolumeInLots
                        ? lots
                        : lots * security.lot_size, 2);
            }
            // Other instruments convert through GetAmountFromLots only when volume is not counted
            // in lots; otherwise the lot count is returned unchanged.
            if (!GlobalReadonlyProperties.VolumeInLots)
            {
                return security.GetAmountFromLots(lots);
            }

            return lots;
        }

        public static double GetVolumeFromQuantity(this Security security, double quantity)
        {
            if (security.IsTMS())
            {
                // In lots mode, the quantity is divided by lot_size and truncated by the int cast,
                // so 25 with lot_size 10 gives 2.
                return
                    Math.Round(GlobalReadonlyProperties.VolumeInLots
                        ? (int)(quantity / security.lot_size)
                        : quantity, 2);
            }
            if (!GlobalReadonlyProperties.VolumeInLots)
            {
                return quantity;
            }

            return security.GetAmountFromPapers(quantity);
        }

        public static double GetVolumeOrderFromQuantity(this Security security, double quantity)
        {
            if (security.IsTMS())
            {
                // Unlike GetVolumeFromQuantity, the TMS branch here multiplies by lot_size when
                // volume is not in lots.
                return
                    Math.Round(GlobalReadonlyProperties.VolumeInLots
                        ? quantity
                        : quantity * security.lot_size, 2);
            }
            if (!GlobalReadonlyProperties.VolumeInLots)
            {
                return quantity;
            }

            return security.GetAmountFromPapers(quantity);
        }

        /// <summary>
        /// пересчитывает цену пункта в валюте инструмента в цену пункта в валюте депозита (currRate возвращает коэффициент перевода цены валюты инструмента в цену валюты депозита) <br/>
        /// на выходе так же можно отловить факт пересчета цены пункта (когда цена пункта в валюте инструмента равна цене пункта в валюте депозита)
        /// </summary>
        public static double GetPunktInCorrectCurrency(this Security security, out double curr_rate)
        {
            // With a leg quote of 90 and a point value of 10, this returns 900 and sets curr_rate
            // to 90. Without a leg quote, it returns the plain point value with curr_rate 1, and
            // it returns 0 for a null security.
            curr_rate = 1.0;
            if (security == null)
                return 0.0;

            if (TryGetLegSecurityQuote(security, out var legQuote))
            {
                curr_rate = legQuote;
                return security.GetRealPunkt() * legQuote;
            }

            return security.GetRealPunkt();
        }

        public static bool TryGetLegSecurityQuote(this Security security, out double legQuote)
        {
            legQuote = 0.0;

            Security currSecurity;

            // A settlement currency of 0, or one with no matrix symbol, means no conversion is
            // available.
            if (security == null ||
                security.curr_settl == 0 ||
                (currSecurity = Program.DataManager.GetMatrixSymbol(security.curr_settl)) == null)
                return false;

            Security fxSecurity = Program.DataManager.GetMatrixSymbol(security.curr_settl);
            string legCode = fxSecurity != null ? fxSecurity.code : currSecurity.code;
            Quote quote = Program.DataManager.GetLastQuote(legCode);
            // Falls back from last to close to 1, so a successful lookup never reports zero.
            legQuote = quote.last > 0 ? quote.last : quote.close > 0 ? quote.close : 1;
            return true;
        }

        public static bool TryGetLegSecurityQuote(string symbol, out double legQuote)
        {
            legQuote = 0.0;

            var security = Program.DataManager.GetSymbol(symbol);
            return security != null && TryGetLegSecurityQuote(security, out legQuote);
        }

        public static bool IsCurrency(this Security security)
        {
            return security.security_type == "CUR";
        }

        public static bool TryGetCurrencyQuote(this Security currencySecurity, out double currencyQuote)
        {
            currencyQuote = 0.0;

            // Only securities whose security_type is CUR are quoted here.
            if (!currencySecurity.IsCurrency())
                return false;

            Security matrixSec = Program.DataManager.GetMatrixSymbol(currencySecurity.id_source_settl);
            if (matrixSec == null)
                return false;

            Quote quote = Program.DataManager.GetLastQuote(matrixSec.code);
            // Unlike the leg quote, there is no fallback to 1, so true can come with a zero rate
            // when neither last nor close is set.
            currencyQuote = quote.last > 0 ? quote.last : (quote.close);
            return true;
        }

        public static bool TryGetCurrencyQuote(string currencySymbol, out double currencyQuote)
        {
            currencyQuote = 0.0;

            var security = Program.DataManager.GetSymbol(currencySymbol);
            return security != null && TryGetCurrencyQuote(security, out currencyQuote);
        }

        /// <summary>
        /// true lets the order go ahead; false with question set asks the user to confirm the
        /// price; false without question blocks the order and explains why in errMessage.
        /// </summary>
        public static bool CheckPriceVariation(MyOrder.OrderAction side, Security sec, double userPrice,
            out string errMessage, out bool question, bool isMove = false)
        {
            errMessage = string.Empty;
            question = false;
            if (!Settings.Default.CheckPriceVariation)
                return true;

            bool isBuy = side == MyOrder.OrderAction.Buy || side == MyOrder.OrderAction.LimitBuy;
            Quote quote = Program.DataManager.GetLastQuote(sec.code);
            // Buy orders are compared with the bid, and sell orders with the ask.
            double refPrice = isBuy ? quote.bid : quote.ask;
            // With no reference price the deviation cannot be computed, so the order is refused
            // rather than asked about.
            if (refPrice == 0)
            {
                errMessage = L.T("Невозможно проверить отклонение цены заявки, так как сделок по инструменту ") +
                             sec.short_name + L.T(" не было.") + Environment.NewLine +
                             L.T("Чтобы выставить заявку, отключите проверку в разделе Настройки - Риски");
                question = false;
                return false;
            }

            // Deviation as a percent of the reference price: bid 100, user price 106 and a 5%
            // limit give 6 > 5, so a confirmation question is raised.
            if (Math.Abs(userPrice - refPrice) / refPrice * 100 > Settings.Default.PriceVariationLimitPers)
            {
                errMessage = L.T("Внимание! Вы ввели цену, отклоняющуюся от текущей рыночной более, чем на ") +
                             Settings.Default.PriceVariationLimitPers + "%. " + Environment.NewLine +
                             Environment.NewLine +
                             (isMove
                                 ? L.T("Изменить цену заявки на ")
                                 : L.T("Выставить заявку по цене "))
                             + userPrice.ToPriceString(sec) + "?";
                question = true;
                return false;
            }

            return true;
        }
    }
}
