/*
 * Detaches the trading panel from its event sources when it is disposed, and recolours its value
 * boxes and text from the current Nevron palette. Dispose unsubscribes four handlers, then
 * releases designer components and finally calls the base form.
 */
using System;
using System.Windows.Forms;

using SmartX.Notifications;
using SmartX.Controls.Parents;
using SmartX.Controls.Trading;


namespace SmartX.Forms
{
    /// <summary>
    /// Panel to place trading controls.
    /// </summary>
    internal partial class CtlTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
    {
        #region CtlTPanel (public methods)

        protected override void Dispose(bool disposing)
        {
            // A new delegate over the same instance method compares equal to the one added, so -=
            // removes the existing subscription. This stops publishers reached through Program
            // from keeping the panel alive or calling it after disposal.
            Program.DataManager.ConnectionState -= new PelviZa.ConnectionCallbackDelegate(this.ConnectionListener);
            Nevron.UI.WinForm.Controls.NUIManager.GlobalPaletteChange -= new EventHandler(this.NUIManager_GlobalPaletteChange);
            Program.MainForm.Notificator.OnSymbolSelectionChanged -= new SmartX.Notifications.SymbolSelectionChangedEventHandler(this.Notify);
            Program.MainForm.Notificator.OnPortfolioSelectionChanged -= new SmartX.Notifications.PortfolioSelectionChangedEventHandler(this.Notify);
            // The components container is released only on explicit disposal, and only when one
            // was created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The base form is disposed last, after the handlers and components are released.
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Takes the colours of the current Nevron palette: the two value boxes are filled with the
        /// window colour and the labels and values are drawn in the control text colour.
        /// </summary>
        private void OnPaletteChange()
        {
            // Any exception while reading the palette or setting colours is swallowed, so a failed
            // recolour leaves the earlier colours in place.
            try
            {
                this.nDecorator1.FillInfo.Color = Nevron.UI.WinForm.Controls.NUIManager.Palette.Window;
                this.nDecorator2.FillInfo.Color = Nevron.UI.WinForm.Controls.NUIManager.Palette.Window;
                this.label3.ForeColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ControlText;
                this.label5.ForeColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ControlText;
                this.label9.ForeColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ControlText;
                this.nAmountTextBox.ForeColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ControlText;
                this.TrBox.ForeColor = Nevron.UI.WinForm.Controls.NUIManager.Palette.ControlText;
            }
            catch
            {
            }
        }
    }
}
