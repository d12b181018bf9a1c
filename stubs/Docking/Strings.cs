// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
namespace SmartX.Controls.Docking
{
    /// <summary>
    /// Messages of the layout loader.
    /// </summary>
    internal static class Strings
    {
        public const string DockPanel_LoadFromXml_InvalidXmlFormat = "Invalid XML format of the dock panel layout.";
        public const string DockPanel_LoadFromXml_InvalidFormatVersion = "Unsupported format version of the dock panel layout.";
    }
}
