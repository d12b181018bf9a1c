using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

namespace SmartX.Common
{
    /// <summary>
    /// Класс содержит информацию о сервере, к которому выполняется подключение приложения Smart-X.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("[{Name} {Server} {Port} {Checked}]")]
    [XmlRoot("ConnectionInfo")]
    public class SmartXConnectionInfo
    {
        /// <summary>
        /// Порт сервера.
        /// </summary>
        uint port;

        /// <summary>
        /// Название подключения.
        /// </summary>
        string name;

        /// <summary>
        /// Имя хоста или IP-адрес сервера.
        /// </summary>
        string server;

        /// <summary>
        /// Создает экземпляр класса SmartXConnectionInfo.
        /// </summary>
        public SmartXConnectionInfo()
        {

        }

        /// <summary>
        /// Возвращает или задает название подключения.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // A null or empty name is stored as the localized "Не задано", so Name is never
                // empty after a set.
                name = String.IsNullOrEmpty(value) ? L.T("Не задано") : value;
            }
        }

        /// <summary>
        /// Возвращает или задает значение, указывающее, является ли данное подключение выбранным.
        /// </summary>
        public bool Checked { get; set; }

        /// <summary>
        /// Возвращает или задает имя хоста или IP-адрес сервера.
        /// </summary>
        public string Server
        {
            get
            {
                return server;
            }
            set
            {
                // A null value is stored as "", so Server never returns null once it has been set.
                server = String.IsNullOrEmpty(value) ? "" : value;
            }
        }

        /// <summary>
        /// Возвращает или задает порт сервера.
        /// </summary>
        public string Port
        {
            // Port is exposed as a string so it can be serialized to XML. The value is kept as a
            // uint.
            get
            {
                // Invariant culture keeps the digits free of any group separators, so they
                // round-trip through TryParse.
                return port.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                uint tmp;
                // Text that is not a valid uint, such as "-1", "abc", "70000000000" or null, is
                // ignored and the previous port is kept. The port is 0 until a valid value is set.
                if (uint.TryParse(value, out tmp))
                    port = tmp;
            }
        }

        /// <summary>
        /// Возвращает или задает значение, указывающее, является ли данное подключение видимым среди подключений по-умолчанию.
        /// Saved with the list, so a server added in Preferences is still listed after a restart.
        /// </summary>
        public bool IsCustom { get; set; }
    }
}
