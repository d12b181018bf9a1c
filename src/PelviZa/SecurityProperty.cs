namespace PelviZa
{
    /// <summary>
    /// Trading properties of a security as the server reports them with its quotes.
    /// </summary>
    public static class SecurityProperty
    {
        public enum ExchangeStatus
        {
            Closed = 0,
            Opened = 1
        }
    }
}
