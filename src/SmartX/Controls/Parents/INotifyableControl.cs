namespace SmartX.Controls.Parents
{
    /// <summary>
    /// A window that may follow the selection broadcasts. State 0 (ChildState.Hidden) ignores
    /// them, so the sender forces the value on it directly; State 1 follows them.
    /// </summary>
    public interface INotifyableControl
    {
        int State { get; set; }

        /// <summary>
        /// Toggles between following and not following; returns the new state.
        /// </summary>
        int SwitchState();
    }

    /// <summary>
    /// A window showing one instrument that can be switched to another one.
    /// </summary>
    public interface ISymbolNotifyableControl : INotifyableControl
    {
        string Symbol { get; }

        void ForceNotification(string symbol);
    }

    /// <summary>
    /// A window showing one account that can be switched to another one.
    /// </summary>
    public interface IPortfolioNotifyableControl : INotifyableControl
    {
        string Portfolio { get; }

        void ForceNotification(string portfolio);
    }

    /// <summary>
    /// Values of INotifyableControl.State for a window that does not follow the broadcasts.
    /// </summary>
    public static class ChildState
    {
        public const int Hidden = 0;
    }

    /// <summary>
    /// Values of INotifyableControl.State as the account selection names them.
    /// </summary>
    public static class ControlStateType
    {
        public const int Construction = 0;
    }
}
