using SmartX.Controls.Parents;

namespace SmartX.Controls.TableControl.Portfolio
{
    /// <summary>
    /// A portfolio table (orders, trades, open or closed positions): it shows one account, or
    /// follows the account selected elsewhere (State 1), and can be switched to another.
    /// </summary>
    public interface IPortfolioTableControl : IPortfolioNotifyableControl
    {
        PortfolioTableType PortfolioTableType { get; }
    }
}
