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
        User = 256, //!< User: one window closed by the user
        Exit = 1024 //!< Exit
    }
}
