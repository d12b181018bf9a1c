namespace SmartX.Controls.Docking
{
    /// <summary>
    /// Why a dock window is closing; values are spaced apart rather than consecutive.
    /// </summary>
    public enum DockClosingCase
    {
        Unknown = 0, //!< Unknown
        CloseWindow = 1, //!< CloseWindow
        Workspace = 16, //!< Workspace
        Exit = 1024 //!< Exit
    }
}
