namespace SmartX.Controls.TableControl.Portfolio
{
    /// <summary>
    /// Which accounts a portfolio table shows; saved in workspaces as its number. The tables name
    /// the one-account kind in several ways, which share one value.
    /// </summary>
    public enum PortfolioTableType
    {
        None = 0,
        OnePortfolio = 1,
        Simple = OnePortfolio,
        Normal = OnePortfolio,
        PortfolioBased = OnePortfolio,
        CurrentUser = OnePortfolio,
        AllPortfolios = 2,
        WithoutFilter = 3
    }
}
