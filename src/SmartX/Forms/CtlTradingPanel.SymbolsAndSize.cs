/*
 * Adds a static string-keyed security map and explicit ITradingPanel size properties that pass
 * through to the form's own Width and Height.
 */
using System.Collections.Generic;
using SmartX.Controls.Parents;
using SmartX.Controls.Trading;

namespace SmartX.Forms;
internal partial class CtlTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
{
    /// <summary>
    /// Static, so every panel instance shares this one map.
    /// </summary>
    private static readonly Dictionary<string, PelteTra.Security> symbols = new();

    /// <summary>
    /// Reachable only through an ITradingPanel reference.
    /// </summary>
    int ITradingPanel.Width
    {
        get => base.Width; 
        set => base.Width = value;
    }

    int ITradingPanel.Height
    {
        get => base.Height; 
        set => base.Height = value;
    }
}
