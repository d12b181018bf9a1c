/*
 * Fills the preferences dialog from saved application settings, the color theme, the risk manager
 * and the connection list, and handles the dialog's printing, grid-error, risk-list and
 * enable/disable events. OnLoad first runs the CheckedChanged handlers, then copies each stored
 * value into its control and binds the risk, portfolio-loss and connection grids to BindingLists
 * held in the settingsRisk, portfLoss and ConnectionItems fields. btnAddRisk_Click and
 * btnRemoveRisk_Click edit settingsRisk directly, so the risk grid shows their changes. The
 * CheckedChanged handlers read only the current control state, which lets OnLoad call them
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using Nevron.UI;
using System.Drawing.Printing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using Nevron.UI.WinForm;
using PelteTra;
using SmartX.Controls;
using System.ComponentModel;
using System.Globalization;
using System.Security.Cryptography;
using SmartX.Forms.Helpers;
using System.Net.Sockets;
using PelraTro;
using SmartX.Common;
using SmartX.Common.DataManager;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Common.RiskManager;
using System.Net.Http;
using System.Linq.Expressions;

namespace SmartX.Forms
{
	public partial class FrmPreferences : frmDialog
	{
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ttpLooser.SetToolTip(pictureBox1, L.T("Расширенное окно ввода заявки"));
			ttpPro.SetToolTip(pictureBox2, L.T("Компактное окно ввода заявки"));
			ttpLite.SetToolTip(pictureBox3, L.T("Простое окно ввода заявки"));

			// These handlers ignore sender and e and only read control state, so calling them with
			// null arguments applies their enable and visibility rules at load time.
			// cbxStop_CheckedChanged runs after rbtFixedStop_CheckedChanged, so its stricter rule
			// for txtStop and txtTrail is the one left in force.
			cbxStakanMouseTrading_CheckedChanged(this, null);
			rbtVariantA_CheckedChanged(this, null);
			rbtFixedStop_CheckedChanged(this, null);
			rbtFixedTake_CheckedChanged(this, null);
			cbxStop_CheckedChanged(this, null);
			cbxTakeProfit_CheckedChanged(this, null);
			nCheckBox1_CheckedChanged(this, null);

            txtLogin.Text = Properties.Settings.Default.Username;
            string temp = Properties.Settings.Default.Password;
            // An empty or null saved password skips decryption and leaves the box empty; otherwise
            // the stored text is passed to Cryptography.Decrypt together with the login just
            // loaded into txtLogin.
            txtPassword.Text = string.IsNullOrEmpty(temp) ? "" : Cryptography.Decrypt(temp, txtLogin.Text);
			cbxAutoReconnect.Checked = Properties.Settings.Default.AutoReconnect;
			cbxShowTradesByPrice.Checked = Properties.Settings.Default.ShowTradesByPrices;
            cbxUseOpenBarTime.Checked = Properties.Settings.Default.UseOpenBarTime;
            npdAutoreceonnectTry.Value = Properties.Settings.Default.AutoReconnectTry;
			npdAutoReconnectTimeout.Value = Properties.Settings.Default.AutoReconnectInterval;
            // Both numbers are written with the invariant culture, so the text has the same format
            // whatever the user's regional settings.
            txtVolume.Text = Properties.Settings.Default.MinDisplayVolume.ToString(CultureInfo.InvariantCulture);
			nTextBoxInactiveTimeMinutes.Text = Properties.Settings.Default.QuoteInactiveTimeMin.ToString(System.Globalization.CultureInfo.InvariantCulture);
			npdDefaultAmount.Value = Properties.Settings.Default.DefaultOrderAmount;
			npdDefaultBestIndent.Value = Properties.Settings.Default.DefaultBestIndent;

			cbDomTrading.Checked = Properties.Settings.Default.DoMTrading;
			cbConfimOrders.Checked = Properties.Settings.Default.ConfimOrders;
			nCheckBoxTradingPanelPosition.Checked = Properties.Settings.Default.TradingPanelPosition;
			cbxAllowMM.Checked = Properties.Settings.Default.AllowMMOrders;
			cbSaveLogin.Checked = Properties.Settings.Default.SaveLogin;
            cbAutoSaveWorkspace.Checked = Properties.Settings.Default.SaveWorkspaceOnClose;
			cbShowConnectionWindow.Checked = Properties.Settings.Default.ShowLogConsole;

			clrLow.Color = ColorThemeManager.LowColor;
			clrHigh.Color = ColorThemeManager.HighColor;
			clrUp.Color = ColorThemeManager.UpPriceColor;
			clrDown.Color = ColorThemeManager.DownPriceColor;
			clrBid.Color = ColorThemeManager.BidColor;
			clrAsk.Color = ColorThemeManager.AskColor;
			clrOwnBuy.Color = ColorThemeManager.OwnBuyColor;
			clrOwnSell.Color = ColorThemeManager.OwnSellColor;
			clrSpred.Color = ColorThemeManager.SpredColor;
			clrAuction.Color = ColorThemeManager.AuctionColor;
			clrExpanded.Color = ColorThemeManager.ExpandedColor;
			clrPending.Color = ColorThemeManager.PendingOrderColor;
			clrActive.Color = ColorThemeManager.ActiveOrderColor;
			clrPartial.Color = ColorThemeManager.PartialOrderColor;
			clrFilled.Color = ColorThemeManager.FilledOrderColor;
			clrCanceled.Color = ColorThemeManager.CanceledOrderColor;
			clrRejected.Color = ColorThemeManager.RejectedOrderColor;
			clrBuyTrade.Color = ColorThemeManager.BuyTradeColor;
			clrSellTrade.Color = ColorThemeManager.SellTradeColor;
			clrCnlTrade.Color = ColorThemeManager.CnlTradeColor;
			clrCorrTrade.Color = ColorThemeManager.CorrTradeColor;
			clrPositive.Color = ColorThemeManager.PositiveValueColor;
			clrNegative.Color = ColorThemeManager.NegativeValueColor;

			cbxTrPanelTopMost.Checked = Properties.Settings.Default.TrPanelTopMost;
			cbxTrPanelMassCancelAll.Checked = Properties.Settings.Default.OrderMassCancelAll;
			// Saved values are clamped before assignment: a stored table font of 20 shows as 14
			// and one of 3 shows as 5. The graph font uses the same 5 to 14 range, and the scroll
			// step uses 1 to 20.
			npdTableFont.Value = Math.Max(5, Math.Min(14, Properties.Settings.Default.TableFont));
			npdGraphFont.Value = Math.Max(5, Math.Min(14, Properties.Settings.Default.GraphFont));
			cbxScrollStep.Value = Math.Max(1, Math.Min(20, Properties.Settings.Default.ScrollStep));
			cbxFreeVertScrollChecked.Checked = Properties.Settings.Default.FreeVertScroll;

			nComboBoxFormCaption.SelectedIndex = Properties.Settings.Default.FormCaptionInstrument;
			// The combo's first item stands for "in lots": true selects index 0 and false selects
			// index 1.
			nComboBoxVolumeInLots.SelectedIndex = (Properties.Settings.Default.VolumeInLots) ? 0 : 1;
			nComboBoxOrderbookType.SelectedIndex = Properties.Settings.Default.DefaultOrderbookType;
			nComboBoxCursorPosition.SelectedIndex = Properties.Settings.Default.EntryOrderCursorPosition;
            // A negative saved lot type, for example -1, is raised to 0, so the first item is
            // selected instead of an invalid index.
            nComboBoxSetLotType.SelectedIndex = Math.Max(Properties.Settings.Default.TradingPanelSetLotType, 0);
            nComboBoxExportApp.SelectedIndex = Properties.Settings.Default.ExportApplication;

            lbxChartOrders.Items.Clear();
			lbxChartTrades.Items.Clear();
			lbxChartPositions.Items.Clear();

			string chartOrderPortfolio = Properties.Settings.Default.ChartOrderPortfolios;
			string chartTradePortfolio = Properties.Settings.Default.ChartTradesPortfolios;
			string chartPositionPortfolio = Properties.Settings.Default.ChartPosPortfolios;

			foreach (UserAccount account in Program.DataManager.GetAccounts())
			{
				// Hidden accounts are skipped, so they appear in none of the three lists.
				if (account.IsToBeHidden())
					continue;
				string port = account.portfolio;
				string acc = account.key;
				// A saved value is "*" (every account) or the account keys joined with "|"; an
				// account is checked when its key is one of them.
				// Items are added to the three lists in the same order, one per visible account.
				// Each item carries its account in Tag, so the checked accounts can be read back
				// without parsing the text.
				int index = lbxChartOrders.Items.Add(port);
				lbxChartOrders.Items[index].Checked = (chartOrderPortfolio == "*" || chartOrderPortfolio.Split('|').Contains(acc));
				lbxChartOrders.Items[index].Tag = account;

				index = lbxChartTrades.Items.Add(port);
				lbxChartTrades.Items[index].Checked = (chartTradePortfolio == "*" || chartTradePortfolio.Split('|').Contains(acc));
				lbxChartTrades.Items[index].Tag = account;

				index = lbxChartPositions.Items.Add(port);
				lbxChartPositions.Items[index].Checked = (chartPositionPortfolio == "*" || chartPositionPortfolio.Split('|').Contains(acc));
				lbxChartPositions.Items[index].Tag = account;
			}

			//hot keys
			foreach (Control control in m_TabHotKey.Controls)
			{
				// Each HotKeyBox is matched to the registered hot key with the same Name.
				// SingleOrDefault gives null when there is no match and throws when two hot keys
				// share that name.
				if (control is HotKeyBox)
				{
					HotKeyBox hkb = control as HotKeyBox;
					hkb.HotKey = HotKeyHandler.Instance.HotKeys.SingleOrDefault(hk => hk.Name == hkb.Name);
				}
			}

			nCheckBox_Use.Checked = Properties.Settings.Default.UseHotKeys;

			//risk
			settingsRisk = new BindingList<RiskSettings>();
			settingsRisk.AllowNew = true;
			settingsRisk.AllowEdit = true;
			settingsRisk.AllowRemove = true;
			foreach(RiskSettings rs in Program.DataManager.RskManager.GetRiskSettings())
				settingsRisk.Add(rs);
			dtgRiskSettings.DataSource = settingsRisk;
			dtgRiskSettings.ShowCellToolTips = true;
			// Each cell in column j gets RDescrs[j] as its tooltip, so RDescrs needs at least one
			// entry per grid column. Only rows present at load get tooltips; rows added later by
			// btnAddRisk_Click do not.
			for (int i = 0; i < dtgRiskSettings.Rows.Count; i++)
			{
				for (int j = 0; j < dtgRiskSettings.ColumnCount; j++)
				{
					dtgRiskSettings[j, i].ToolTipText = RDescrs[j];
				}
			}

			portfLoss = new BindingList<PortfolioLoss>(Program.DataManager.RskManager.GetPortfolioLoss());
			dtgPLoss.DataSource = portfLoss;
			dtgPLoss.ShowCellToolTips = true;
			// Same per-column tooltip pattern as above, using LDescrs for the portfolio-loss grid.
			for (int i = 0; i < dtgPLoss.Rows.Count; i++)
			{
				for (int j = 0; j < dtgPLoss.ColumnCount; j++)
				{
					dtgPLoss[j, i].ToolTipText = LDescrs[j];
				}
			}

			if (Properties.Settings.Default.PosResultBidAsk)
				rbnPosResultBidAsk.Checked = true;
			else
				rbnPosResultLast.Checked = true;

			cbCheckPointsPnL.Checked = Properties.Settings.Default.CheckPointsPnL;
			cbCheckPriceValidation.Checked = Properties.Settings.Default.CheckPriceVariation;
			npdPriceVariationLimitPers.Value = (decimal)Properties.Settings.Default.PriceVariationLimitPers;

			cbxDblClickCancel.Checked = Properties.Settings.Default.AllowDblClickCancel;
			cbxOneClickTrading.Checked = Properties.Settings.Default.AllowOneClickTrading;
			if (Properties.Settings.Default.OneClickTradingTypeB)
				rbtVariantB.Checked = true;
			else
				rbtVariantA.Checked = true;

			cbxSlip4Market.Checked = Program.DataManager.RskManager.UseSlippageForMarket;
			cbxSlip4Stop.Checked = Program.DataManager.RskManager.UseSlippageForStop;

			cbxStop.Checked = Program.DataManager.RskManager.AllowAutoStop;
			if (Program.DataManager.RskManager.UseSymbolStopSettings)
				rbtRisk4Stop.Checked = true;
			else
				rbtFixedStop.Checked = true;
			txtStop.Text = FormatHelper.ToPriceString(Program.DataManager.RskManager.StopValue);
			txtTrail.Text = FormatHelper.ToPriceString(Program.DataManager.RskManager.TrailValue);

			txtTake.Text = FormatHelper.ToPriceString(Program.DataManager.RskManager.TakeValue);
			cbxTakeProfit.Checked = Program.DataManager.RskManager.AllowAutoTake;
			if (Program.DataManager.RskManager.UseSymbolTakeSettings)
				rbtRisk4Take.Checked = true;
			else
				rbtFixedTake.Checked = true;

			// "Big", an empty string and null all select the Looser panel. Any other stored string
			// matches no case and leaves the three radio buttons as they were.
			switch (Properties.Settings.Default.TrPanelType)
			{
				case "Big":
				case "":
				case null:
					rbnTrPanelProfi.Checked = false;
					rbnTrPanelLooser.Checked = true;
					rbnTrPanelEasy.Checked = false;
					break;
				case "Pro":
					rbnTrPanelLooser.Checked = false;
					rbnTrPanelProfi.Checked = true;
					rbnTrPanelEasy.Checked = false;
					break;
				case "Easy":
					rbnTrPanelLooser.Checked = false;
					rbnTrPanelProfi.Checked = false;
					rbnTrPanelEasy.Checked = true;
					break;
			}

			npd5Lot.Value = Properties.Settings.Default.Lot5;
			npd10Lot.Value = Properties.Settings.Default.Lot10;
			npd50Lot.Value = Properties.Settings.Default.Lot50;
			npd100Lot.Value = Properties.Settings.Default.Lot100;
			npd500Lot.Value = Properties.Settings.Default.Lot500;
			cbxTrPanelAutoHide.Checked = Properties.Settings.Default.TrPanelAutoHide;

			cbxDealSound.Checked = Properties.Settings.Default.PlayDealSound;
            cbxIQMessageSound.Checked = Properties.Settings.Default.PlayIQMessagesSound;
            UpdateSoundTextBox(txtAlertSound, Properties.Settings.Default.AlertSoundPath);
			UpdateSoundTextBox(txtDealSound, Properties.Settings.Default.DealSoundPath);
            UpdateSoundTextBox(txtIQMessageSound, Properties.Settings.Default.IQMessageSoundPath);
			rbtMessagesToLog.Checked = Properties.Settings.Default.MessagesToLog;


			//dg connections
			List<SmartXConnectionInfo> cinfos = new List<SmartXConnectionInfo>();
			// Only custom connections go into the editable grid.
			foreach (SmartXConnectionInfo info in Program.ConnectionInfos)
				if (info.IsCustom)
					cinfos.Add(info);

			ConnectionItems = new BindingList<SmartXConnectionInfo>(cinfos);
			nDataGridConnections.DataSource = ConnectionItems;
			// The columns are addressed by position, so these settings depend on the column order
			// generated for SmartXConnectionInfo. Column 1 is made read-only and then hidden,
			// column 4 is hidden, and column 3 takes the remaining width.
			nDataGridConnections.Columns[1].ReadOnly = true;
			nDataGridConnections.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			nDataGridConnections.Columns[4].Visible = false;
			nDataGridConnections.Columns[1].Visible = false;


			nComboBoxDefaultPortfolio.Items.Clear();
			// The list leaves out portfolios whose IsEdpSlave is true. The saved default is
			// selected only when it is not blank.
			foreach (string pfl in Program.DataManager.GetPortfolios().Where(calc => !calc.IsEdpSlave).Select(calc => calc.PfName).ToList())
				nComboBoxDefaultPortfolio.Items.Add(pfl);
			if (!String.IsNullOrWhiteSpace(Properties.Settings.Default.DefaultPortfolio))
				nComboBoxDefaultPortfolio.SelectedItem = Properties.Settings.Default.DefaultPortfolio;

			rbnReplaceVolume.Checked = Properties.Settings.Default.ReplaceVolumeInsteadOfAdd;
		}

		/// <summary>
		/// Keeps the full path in Tag and shows only the file name. For example,
		/// "C:\Sounds\deal.wav" shows as "deal.wav" with the full path in Tag. A null or empty
		/// value clears both Text and Tag.
		/// </summary>
		private void UpdateSoundTextBox(NTextBox textbox, string value)
		{
			if (String.IsNullOrEmpty(value))
			{
				textbox.Text = "";
				textbox.Tag = "";
			}
			else
			{
				textbox.Tag = value;
				textbox.Text = new FileInfo(value).Name;
			}
		}

		/// <summary>
		/// Despite its name, this handler prints: after the user confirms the print dialog, a
		/// PrintDocument with the chosen printer settings is printed through pd_PrintPage.
		/// </summary>
		private void nButton_HotKey_Click(object sender, EventArgs e)
		{
			PrintDialog printDlg = new PrintDialog();
			if (printDlg.ShowDialog() == DialogResult.OK)
			{
				// Set up the printer document.
				var pd = new PrintDocument();
				pd.PrintPage += (pd_PrintPage);
				pd.PrinterSettings = printDlg.PrinterSettings;
				pd.Print();
			}
		}

		/// <summary>
		/// Renders the selected tab page to a bitmap the size of its client area and draws it at
		/// (10, 10). HasMorePages is not set, so the output is a single page.
		/// </summary>
		private void pd_PrintPage(object sender, PrintPageEventArgs e)
		{
			NTabPage page = prefernceTabs.SelectedTab;
			var myBitmap = new Bitmap(
					page.ClientRectangle.Width, page.ClientRectangle.Height);
			page.DrawToBitmap(myBitmap, page.ClientRectangle);
			if (e.Graphics != null)
				e.Graphics.DrawImage(myBitmap, new Point(10, 10));
		}

		/// <summary>
		/// Handles data errors from the grids that use it. Edits in both the risk and the
		/// portfolio-loss grids are cancelled, whichever grid raised the error. The message is
		/// titled with the header of the failing column, and the exception text is appended only
		/// for InvalidOperationException.
		/// </summary>
		private void nDataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			if (!(sender is NDataGridView)) return;
			var nDataGrid = sender as NDataGridView;
			var fieldName = L.T("Проверьте правильность вводимых данных!");
			dtgRiskSettings.CancelEdit();
			dtgPLoss.CancelEdit();

			if (e.Exception is InvalidOperationException)
			{
				fieldName += "\r\n" + e.Exception.Message;
			}
			UnmanagedMethods.ShowMessage(fieldName, nDataGrid.Columns[e.ColumnIndex].HeaderText, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Turning on one-click trading enables the A and B variants and also clears and disables
		/// double-click cancel. Turning it off only re-enables double-click cancel and leaves it
		/// unchecked.
		/// </summary>
		private void cbxStakanMouseTrading_CheckedChanged(object sender, EventArgs e)
		{
			rbtVariantA.Enabled = cbxOneClickTrading.Checked;
			rbtVariantB.Enabled = cbxOneClickTrading.Checked;
			if (cbxOneClickTrading.Checked)
			{
				cbxDblClickCancel.Enabled = false;
				cbxDblClickCancel.Checked = false;
			}
			else cbxDblClickCancel.Enabled = true;
		}

		private void rbtVariantA_CheckedChanged(object sender, EventArgs e)
		{
			// Layout is suspended while both panels change visibility and runs once at
			// ResumeLayout(true). When neither variant is checked, both panels are hidden.
			SuspendLayout();
			if (rbtVariantA.Checked)
			{
				pnlVariantB.Visible = false;
				pnlVariantA.Visible = true;
			}
			else if (rbtVariantB.Checked)
			{
				pnlVariantA.Visible = false;
				pnlVariantB.Visible = true;
			}
			else
			{
				pnlVariantA.Visible = false;
				pnlVariantB.Visible = false;
			}
			ResumeLayout(true);
		}

		/// <summary>
		/// Enables the fixed stop and trail boxes only when the fixed-stop option is chosen. This
		/// does not check cbxStop; cbxStop_CheckedChanged adds that condition.
		/// </summary>
		private void rbtFixedStop_CheckedChanged(object sender, EventArgs e)
		{
			txtStop.Enabled = rbtFixedStop.Checked;
			txtTrail.Enabled = rbtFixedStop.Checked;
		}

		private void rbtFixedTake_CheckedChanged(object sender, EventArgs e)
		{
			txtTake.Enabled = rbtFixedTake.Checked;
		}

		/// <summary>
		/// All stop controls follow the auto-stop checkbox. The value boxes also need fixed-stop
		/// mode, so with cbxStop checked and rbtRisk4Stop chosen, txtStop and txtTrail stay
		/// disabled.
		/// </summary>
		private void cbxStop_CheckedChanged(object sender, EventArgs e)
		{
			rbtFixedStop.Enabled = cbxStop.Checked;
			rbtRisk4Stop.Enabled = cbxStop.Checked;
			label47.Enabled = cbxStop.Checked;
			txtStop.Enabled = cbxStop.Checked && rbtFixedStop.Checked;
			txtTrail.Enabled = cbxStop.Checked && rbtFixedStop.Checked;
		}

		/// <summary>
		/// Same rule as the stop settings, applied to the take-profit controls.
		/// </summary>
		private void cbxTakeProfit_CheckedChanged(object sender, EventArgs e)
		{
			rbtFixedTake.Enabled = cbxTakeProfit.Checked;
			rbtRisk4Take.Enabled = cbxTakeProfit.Checked;
			txtTake.Enabled = cbxTakeProfit.Checked && rbtFixedTake.Checked;
		}

        private void btnAddRisk_Click(object sender, EventArgs e)
        {
            // Candidates are the quote-table symbols that resolve to a security, do not have one
            // of the excluded type or exchange codes, and have no risk row with the same code yet.
            var madeTable = new List<PelteTra.Security>((from a in Program.DataManager.GetQuoteTableSymbols().Select(symbol => new
            {
              symbol = symbol,
              s = Program.DataManager.GetSymbol(symbol)
            })
            where a.s != null
            where (!a.s.security_type.Contains("IDX") && a.s.security_type != "WEST" && a.s.exchange_name != "ITIIDX")
            where settingsRisk.FirstOrDefault(rs => rs.Symbol == a.s.code) == null
            select a.s));
            // crossNames runs parallel to madeTable: entry i is the display name of madeTable[i],
            // and both arrays go to the selection dialog in that order.
            List<string> crossNames = new List<string>(madeTable.Select(s => Program.ShortNameToLatinName(s)));

            if (madeTable.Count < 1)
            {
                UnmanagedMethods.ShowMessage(L.T("Риск-менеджмент уже содержит все инструменты из таблицы \"Котировки\"!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var form = DialogFormHelper.ShowItemSelectionDialog(crossNames.ToArray(), new HashSet<int>(), madeTable.ToArray());
            // A null result returns without changes. Each returned item carries its Security in
            // Tag, and items without one are skipped.
            if (form == null) return;
            foreach (var item in form)
            {
                var security = item.Tag as PelteTra.Security;
                if (security != null)
                {
                    var settings = new RiskSettings()
                    {
                        Symbol = security.code,
                        Ticker = Program.ShortNameToLatinName(security),
                        MinStep = security.step,
                    };
                    // SetInitialized is called on each new row before it is added to the list the
                    // grid is bound to.
                    settings.SetInitialized();
                    settingsRisk.Add(settings);
                }
            }
            dtgRiskSettings.Refresh();
        }

		private void btnRemoveRisk_Click(object sender, EventArgs e)
		{
			// Removal goes ahead only when exactly one row is selected; no selection or several
			// selected rows return silently.
			if (dtgRiskSettings.SelectedRows.Count == 0) return;
			if (dtgRiskSettings.SelectedRows.Count < 0)
			{
				UnmanagedMethods.ShowMessage("Выберите инструмент!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if (dtgRiskSettings.SelectedRows.Count > 1) return;

			// Получим номер выделенной строки
			int index = dtgRiskSettings.SelectedRows[0].Index;
			if (UnmanagedMethods.ShowMessage(L.T("Вы действительно хотите удалить ") + settingsRisk[index].Ticker
				+ L.T(" из риск-менеджмента?"), L.T("Внимание"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			// The row is removed only after the user answers Yes.
			settingsRisk.RemoveAt(index);
			dtgRiskSettings.Refresh();
		}
	}
}
