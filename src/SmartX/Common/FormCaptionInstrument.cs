namespace SmartX.Common
{
    /// <summary>
    /// How a window caption names its instrument; the values are the indexes of the Preferences
    /// combo stored in the FormCaptionInstrument setting.
    /// </summary>
    public enum FormCaptionInstrument
    {
        Ticker = 0,
        ShortName = 1,
        InstrumentCode = 2
    }
}
