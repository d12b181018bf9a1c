namespace SmartX.Common
{
    /// <summary>
    /// The spreadsheet program tables export to; the values are the indexes of the Preferences
    /// combo stored in the ExportApplication setting.
    /// </summary>
    public static class ExportArg
    {
        public const int Excel = 0;
        public const int OpenOffice = 1;
    }
}
