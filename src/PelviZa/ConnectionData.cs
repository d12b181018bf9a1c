/*
 * Immutable connection settings holding a server, port, login and password; the constructor is the
 * only place they are assigned.
 */
using System.Runtime.CompilerServices;

namespace PelviZa
{
    public struct ConnectionData
    {
        public readonly string Server;
        public readonly int Port;
        public readonly string Login;
        public readonly string Password;

        /// <summary>
        /// Values are stored as given, without checks for null strings or port range.
        /// </summary>
        public ConnectionData(string server, int port, string login, string password)
        {
            Server = server;
            Port = port;
            Login = login;
            Password = password;
        }
    }
}
