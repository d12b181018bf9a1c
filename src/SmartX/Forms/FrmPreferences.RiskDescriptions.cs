/*
 * Holds two static readonly string arrays for the preferences dialog, each filled once at type
 * initialization by its own static helper call.
 */
using SmartX.Common;
using SmartX.Common.RiskManager;
using Nevron.UI.WinForm.Controls;
using System.Windows.Forms;

namespace SmartX.Forms
{
    public partial class FrmPreferences : frmDialog
    {
        private static readonly string[] RDescrs = GetDescrs();
        private static readonly string[] LDescrs = GetLDescrs();
    }
}
