/*
 * Holds a connection result in a mutable value type and maps its error code, through two static
 * switches, to display text and to a retry policy; callers pass an ErrorCode in and get text or a
 * CanConnect value back, with no state kept between calls. SmartMessage is a separate record of a
 * message that sorts by id alone.
 */
using System;

namespace PelteTra
{
    /// <summary>
    /// A connection outcome: the error text, the library error code and the accompanying system
    /// code.
    /// </summary>
    public struct ConnectionStatus
    {
        /// <summary>
        /// Nothing in the struct fills this from m_ErrorCode; it holds whatever the setter
        /// receives, and a default instance holds null. getErrorText can supply the text.
        /// </summary>
        private string m_ErrorText;

        private ConnectionStatus.ErrorCode m_ErrorCode;

        /// <summary>
        /// No check ties this to m_ErrorCode; any int can be stored alongside any library code.
        /// </summary>
        private int m_SystemCode;

        public enum ErrorCode
        {
            OK = 0,

            /// <summary>
            /// NO_ERROR and OK share the value 0, so either name gives empty text from getErrorText
            /// and CONNECT_OR_DIE from canConnect.
            /// </summary>
            NO_ERROR = 0,

            INTERNAL = -1,

            WIN32ERR = -2,

            WINSOCKERR = -3,

            /// <summary>
            /// NETWORK_ERROR shares -3 with WINSOCKERR, so the WINSOCKERR arms in the switch also
            /// match NETWORK_ERROR, and both names print alike.
            /// </summary>
            NETWORK_ERROR = -3,

            NORESOURCES = -4,

            RECURSION = -5,

            /// <summary>
            /// The codes from -1000 down to -1007 form a separate block from the small codes -1 to
            /// -5.
            /// </summary>
            LOOKUP_FAILED = -1000,

            BAD_SERVER_RESPONSE = -1001,

            UNAUTHORIZED = -1002,

            FORBIDDEN = -1003,

            SERVER_CLOSED_CONNECTION = -1004,

            DENIED = -1005,

            UNAVAILABLE = -1006,

            USERINACTIVE = -1007,

            /// <summary>
            /// This value is not one of the codes mapped to text or to a retry policy. It yields
            /// empty text and CONNECT_OR_DIE.
            /// </summary>
            USER_DISCONNECT = -1049856
        }

        /// <summary>
        /// The implicit values are SINGLE_TRY 0, SEVERAL_TRY 1 and CONNECT_OR_DIE 2. NOT_UNDERSTAND
        /// and CAN_CONNECT are second names for 0 and 1, so they compare equal to those members.
        /// </summary>
        public enum CanConnect
        {
            SINGLE_TRY,

            NOT_UNDERSTAND = SINGLE_TRY,

            SEVERAL_TRY,

            CAN_CONNECT = SEVERAL_TRY,

            CONNECT_OR_DIE
        }

        public string errorText
        {
            get
            {
                return this.m_ErrorText;
            }
            set
            {
                this.m_ErrorText = value;
            }
        }

        public ConnectionStatus.ErrorCode errorCode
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

        public int systemCode
        {
            get
            {
                return this.m_SystemCode;
            }
            set
            {
                this.m_SystemCode = value;
            }
        }

        /// <summary>
        /// Returns a Russian message for each failure code. OK and unmapped codes give an empty
        /// string.
        /// </summary>
        public static string getErrorText(ConnectionStatus.ErrorCode errCode)
        {
            // Thirteen codes have an arm. Any other value, including an int cast to ErrorCode that
            // has no named member, reaches default.
            switch (errCode)
            {
                case ConnectionStatus.ErrorCode.USERINACTIVE:
                    return "Пользователь заблокирован";
                case ConnectionStatus.ErrorCode.UNAVAILABLE:
                    return "Сервер недоступен";
                case ConnectionStatus.ErrorCode.DENIED:
                    return "Отказано";
                case ConnectionStatus.ErrorCode.SERVER_CLOSED_CONNECTION:
                    return "Соединение закрыто сервером";
                case ConnectionStatus.ErrorCode.FORBIDDEN:
                    return "Запрещено";
                case ConnectionStatus.ErrorCode.UNAUTHORIZED:
                    return "Неверное имя пользователя или пароль";
                case ConnectionStatus.ErrorCode.BAD_SERVER_RESPONSE:
                    return "Неверный ответ сервера";
                case ConnectionStatus.ErrorCode.LOOKUP_FAILED:
                    return "Сервер не найден";
                case ConnectionStatus.ErrorCode.RECURSION:
                    return "Рекурсия";
                case ConnectionStatus.ErrorCode.NORESOURCES:
                    return "Нет ресурсов";
                case ConnectionStatus.ErrorCode.WINSOCKERR:
                    return "Сетевая ошибка";
                case ConnectionStatus.ErrorCode.WIN32ERR:
                    return "Ошибка приложения";
                case ConnectionStatus.ErrorCode.INTERNAL:
                    return "Внутренняя ошибка";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Bad credentials and a blocked user get a single try. Refusals and server-side closes
        /// allow several tries. Every other code, OK included, maps to CONNECT_OR_DIE.
        /// </summary>
        public static ConnectionStatus.CanConnect canConnect(ConnectionStatus.ErrorCode errCode)
        {
            // Each test checks distinct values, so reordering them changes no result. For example,
            // UNAVAILABLE (-1006) and LOOKUP_FAILED (-1000) match none of the tests and fall
            // through to the last return.
            if (errCode == ConnectionStatus.ErrorCode.USERINACTIVE)
            {
                return ConnectionStatus.CanConnect.SINGLE_TRY;
            }
            if (errCode == ConnectionStatus.ErrorCode.DENIED || errCode == ConnectionStatus.ErrorCode.SERVER_CLOSED_CONNECTION || errCode == ConnectionStatus.ErrorCode.FORBIDDEN)
            {
                return ConnectionStatus.CanConnect.SEVERAL_TRY;
            }
            if (errCode == ConnectionStatus.ErrorCode.UNAUTHORIZED)
            {
                return ConnectionStatus.CanConnect.SINGLE_TRY;
            }
            return ConnectionStatus.CanConnect.CONNECT_OR_DIE;
        }
    }

    /// <summary>
    /// A message ordered only by id. Equal ids compare as equal whatever the contents.
    /// </summary>
    public struct SmartMessage : IComparable<SmartMessage>
    {
        public long id
        {
            get
            {
                return this.m_Id;
            }
            set
            {
                this.m_Id = value;
            }
        }

        public DateTime datetime
        {
            get
            {
                return this.m_DateTime;
            }
            set
            {
                this.m_DateTime = value;
            }
        }

        public string sender
        {
            get {
                return this.m_Sender;
            }

            set {
                this.m_Sender = value;
            }
        }

        public string title
        {
            get {
                return this.m_Title;
            }

            set {
                this.m_Title = value;
            }
        }

        public string body
        {
            get {
                return this.m_Body;
            }

            set {
                this.m_Body = value;
            }
        }

        /// <summary>
        /// Uses long.CompareTo rather than subtracting ids, so values near the ends of the long
        /// range cannot overflow. For ids 5 and 9 the result is negative. datetime and the text
        /// fields play no part, and List.Sort is unstable, so messages with equal ids can end up in
        /// any order among themselves.
        /// </summary>
        public int CompareTo(SmartMessage other)
        {
            return this.m_Id.CompareTo(other.m_Id);
        }

        /// <summary>
        /// In a default SmartMessage this is 0, m_DateTime is DateTime.MinValue and the three
        /// strings are null.
        /// </summary>
        private long m_Id;

        private DateTime m_DateTime;

        private string m_Sender;

        private string m_Title;

        private string m_Body;
    }
}
