namespace SmartX.Common
{
    /// <summary>
    /// The translation call under the SmartX.Common name; the same as SmartX.L.T.
    /// </summary>
    public static class L
    {
        public static string T(string str)
        {
            return SmartX.L.T(str);
        }
    }
}
