/*
 * Applies the preferences dialog when OK is pressed. It reads each control and writes the values
 * into the application settings, the color theme, the risk manager and the open windows, then
 * saves the settings and closes. The three stop, trail and take text fields are parsed before
 * anything is written, so bad input there leaves every setting as it was. The volume field is
 * checked later, after some settings have already been assigned. Two static helpers collect the
 * description texts of the browsable properties of RiskSettings and PortfolioLoss. The grids'
 * pending edits are committed at the start of OK, because OnClosing cancels them on every close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using PelraTro.Lang;
using SmartX.Common;
using SmartX.Common.RiskManager;
using SmartX.Controls;
using SmartX.Controls.TableControl;
using SmartX.Controls.TableControl.Portfolio;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Notifications;

namespace SmartX.Forms
{
	public partial class FrmPreferences : frmDialog
	{
		/// <summary>
		/// Returns one description per public RiskSettings property, in the order GetProperties
		/// gives them. Properties marked Browsable(false) are skipped. A property with no
		/// DescriptionAttribute, or with more than one, gives an empty string, so each visible
		/// property still keeps its own slot in the array.
		/// </summary>
		private static string[] GetDescrs()
		{
			List<string> list = new List<string>();
			foreach (var propertyInfo in typeof(RiskSettings).GetProperties())
			{
				var satts = propertyInfo.GetCustomAttributes(typeof(BrowsableAttribute), false);

				if (satts != null && satts.Length == 1 && ((BrowsableAttribute)satts[0]).Browsable == false)
					continue;

				satts = propertyInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

				if (satts != null && satts.Length == 1)
				{
					list.Add(((DescriptionAttribute)satts[0]).Description);
				}
				else
				{
					list.Add("");
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Same rule as GetDescrs, applied to the properties of PortfolioLoss.
		/// </summary>
		private static string[] GetLDescrs()
		{
			List<string> list = new List<string>();
			foreach (var propertyInfo in typeof(PortfolioLoss).GetProperties())
			{
				var satts = propertyInfo.GetCustomAttributes(typeof(BrowsableAttribute), false);

				if (satts != null && satts.Length == 1 && ((BrowsableAttribute)satts[0]).Browsable == false)
					continue;

				satts = propertyInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

				if (satts != null && satts.Length == 1)
				{
					list.Add(((DescriptionAttribute)satts[0]).Description);
				}
				else
				{
					list.Add("");
				}
			}

			return list.ToArray();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Commits the cell being edited in the connections and risk grids; otherwise a value
			// still in edit mode would be lost, because OnClosing cancels pending edits.
			this.nDataGridConnections.EndEdit();
			this.dtgRiskSettings.EndEdit();
			this.dtgPLoss.EndEdit();

			// When auto-stop is enabled, the user must confirm the warning first. Any answer other
			// than Yes returns before any setting is touched.
			if (cbxStop.Checked)
			{
				if (UnmanagedMethods.ShowMessage(Properties.Resources.AutoStopWarning1 + "\r\n\r\n" + Properties.Resources.AutoStopWarning2 + "\r\n\r\n" + Properties.Resources.AutoStopWarning3 + "\r\n\r\n" + L.T("Применить введенные настройки?"),
					L.T("Внимание!"), MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
				{
					return;
				}
			}

			int intValue = 0;
			double stopValue = 0.0;
			double takeValue = 0.0;
			double trailValue = 0.0;

			// The three risk values are parsed with the current culture before anything is
			// written. A failure shows a message and returns with the settings unchanged.
			if (!double.TryParse(txtStop.Text, out stopValue))
			{
				UnmanagedMethods.ShowMessage(L.T("Ошибка: поле 'Значение авто-стоп' содержит недопустимые символы!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (!double.TryParse(txtTrail.Text, out trailValue))
			{
				UnmanagedMethods.ShowMessage(L.T("Ошибка: поле 'Значение трейл' содержит недопустимые символы!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (!double.TryParse(txtTake.Text, out takeValue))
			{
				UnmanagedMethods.ShowMessage(L.T("Ошибка: поле 'Значение тейк-профит' содержит недопустимые символы!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			#region Коннекции к сервера

			Properties.Settings.Default.SaveLogin = cbSaveLogin.Checked;
			Properties.Settings.Default.Username = txtLogin.Text;
			// The password is stored encrypted, with the login passed as the second argument, only
			// when SavePswd is already set; otherwise an empty string is stored. The data manager
			// always receives the plain text.
			Properties.Settings.Default.Password = Properties.Settings.Default.SavePswd ? Cryptography.Encrypt(txtPassword.Text, txtLogin.Text) : "";
			Program.dataManagerInternal.SetUserNameAndPassword(txtLogin.Text, txtPassword.Text);

			#endregion

			Properties.Settings.Default.SaveWorkspaceOnClose = this.cbAutoSaveWorkspace.Checked;
			Properties.Settings.Default.ShowLogConsole = cbShowConnectionWindow.Checked;

			// If the connection list has items but none is checked, the first one is marked
			// checked. For example, with three unchecked items, item 0 becomes checked.
			var items = ConnectionItems.ToList();

			if (items.FirstOrDefault(item => item.Checked) == null && ConnectionItems.Count > 0)
				ConnectionItems[0].Checked = true;

			Program.ConnectionInfos = items;

			Properties.Settings.Default.AutoReconnect = cbxAutoReconnect.Checked;
			Properties.Settings.Default.AutoReconnectTry = (int)npdAutoreceonnectTry.Value;
			Properties.Settings.Default.AutoReconnectInterval = (int)npdAutoReconnectTimeout.Value;
			// The failed-try counter is set one above the configured retry count, so a value of 3
			// gives 4.
			frmMain.connectionFailedTry = (int)npdAutoreceonnectTry.Value + 1;

			Properties.Settings.Default.ShowTradesByPrices = this.cbxShowTradesByPrice.Checked;

			Properties.Settings.Default.UseOpenBarTime = this.cbxUseOpenBarTime.Checked;

			// An invalid minimum volume shows a message and returns. Settings assigned above this
			// point are not saved by this call, and the dialog stays open.
			if (int.TryParse(txtVolume.Text, out intValue))
			{
				Properties.Settings.Default.MinDisplayVolume = intValue;
			}
			else
			{
				UnmanagedMethods.ShowMessage(L.T("Ошибка: поле 'Мин. отображаемый объем' содержит недопустимые символы!"), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// An unparsable inactive time is ignored and the old value is kept. Negative values
			// are clamped, so -5 becomes 0. The result is also copied to
			// Program.quoteInactiveTimeMin for use at run time.
			if (int.TryParse(this.nTextBoxInactiveTimeMinutes.Text, out intValue))
			{
				Properties.Settings.Default.QuoteInactiveTimeMin = Math.Max(intValue, 0);
				Program.quoteInactiveTimeMin = Properties.Settings.Default.QuoteInactiveTimeMin;
			}

			Properties.Settings.Default.DefaultOrderAmount = (int)this.npdDefaultAmount.Value;
			Properties.Settings.Default.DefaultBestIndent = (int)this.npdDefaultBestIndent.Value;
			Properties.Settings.Default.DoMTrading = this.cbDomTrading.Checked;
			Properties.Settings.Default.ConfimOrders = this.cbConfimOrders.Checked;
			Properties.Settings.Default.TradingPanelPosition = this.nCheckBoxTradingPanelPosition.Checked;
			Properties.Settings.Default.AllowMMOrders = this.cbxAllowMM.Checked;

			ColorThemeManager.HighColor = this.clrHigh.Color;
			ColorThemeManager.LowColor = this.clrLow.Color;
			ColorThemeManager.UpPriceColor = this.clrUp.Color;
			ColorThemeManager.DownPriceColor = this.clrDown.Color;
			ColorThemeManager.BidColor = this.clrBid.Color;
			ColorThemeManager.AskColor = this.clrAsk.Color;
			ColorThemeManager.OwnBuyColor = this.clrOwnBuy.Color;
			ColorThemeManager.OwnSellColor = this.clrOwnSell.Color;
			ColorThemeManager.SpredColor = this.clrSpred.Color;
			ColorThemeManager.AuctionColor = this.clrAuction.Color;
			ColorThemeManager.ExpandedColor = this.clrExpanded.Color;
			ColorThemeManager.PendingOrderColor = this.clrPending.Color;
			ColorThemeManager.ActiveOrderColor = this.clrActive.Color;
			ColorThemeManager.PartialOrderColor = this.clrPartial.Color;
			ColorThemeManager.FilledOrderColor = this.clrFilled.Color;
			ColorThemeManager.CanceledOrderColor = this.clrCanceled.Color;
			ColorThemeManager.RejectedOrderColor = this.clrRejected.Color;
			ColorThemeManager.BuyTradeColor = this.clrBuyTrade.Color;
			ColorThemeManager.SellTradeColor = this.clrSellTrade.Color;
			ColorThemeManager.CnlTradeColor = this.clrCnlTrade.Color;
			ColorThemeManager.CorrTradeColor = this.clrCorrTrade.Color;
			ColorThemeManager.PositiveValueColor = this.clrPositive.Color;
			ColorThemeManager.NegativeValueColor = this.clrNegative.Color;

			Properties.Settings.Default.TrPanelTopMost = this.cbxTrPanelTopMost.Checked;
			Properties.Settings.Default.OrderMassCancelAll = this.cbxTrPanelMassCancelAll.Checked;
			Properties.Settings.Default.TableFont = (int)this.npdTableFont.Value;
			Properties.Settings.Default.GraphFont = (int)this.npdGraphFont.Value;
			Properties.Settings.Default.ScrollStep = (int)this.cbxScrollStep.Value;

			Properties.Settings.Default.FreeVertScroll = this.cbxFreeVertScrollChecked.Checked;
			Properties.Settings.Default.FormCaptionInstrument = this.nComboBoxFormCaption.SelectedIndex;
			Properties.Settings.Default.DefaultOrderbookType = this.nComboBoxOrderbookType.SelectedIndex;
			Properties.Settings.Default.EntryOrderCursorPosition = this.nComboBoxCursorPosition.SelectedIndex;
			Properties.Settings.Default.ExportApplication = this.nComboBoxExportApp.SelectedIndex;

			// Index 0 of the combo means volume in lots. If the choice differs from the value
			// currently in effect, the user is told that a restart is needed. The new value is
			// still stored.
			var volInLots = nComboBoxVolumeInLots.SelectedIndex == 0;
			if (volInLots != GlobalReadonlyProperties.VolumeInLots)
			{
				UnmanagedMethods.ShowMessage(L.T("Объем: изменения вступят в силу после перезагрузки терминала."), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			Properties.Settings.Default.VolumeInLots = volInLots;

			Properties.Settings.Default.TradingPanelSetLotType = this.nComboBoxSetLotType.SelectedIndex;

			Properties.Settings.Default.UseDefaultPortfolio = this.nCheckBoxDefaultPortfolio.Checked;

			// The default portfolio is only overwritten when an item is selected, so an empty
			// selection keeps the previous name.
			if (nComboBoxDefaultPortfolio.SelectedItem != null)
				Properties.Settings.Default.DefaultPortfolio = (string)nComboBoxDefaultPortfolio.SelectedItem;

			// When the default portfolio is enabled and its name is not blank, a selection-changed
			// notification is sent so listeners switch to it.
			if (Properties.Settings.Default.UseDefaultPortfolio && !string.IsNullOrWhiteSpace(Properties.Settings.Default.DefaultPortfolio))
			{
				PortfolioSelectionChangedNotification n = new PortfolioSelectionChangedNotification()
				{
					Portfolio = Properties.Settings.Default.DefaultPortfolio
				};

				Program.MainForm.Notificator.SendNotification(n);
			}

			// These run after TableFont and GraphFont have been assigned above.
			SmartX.Controls.TableControl.TableControl.Common.TableControl.UpdateHeight();
			SmartX.Controls.BranoRel.Analysis.Chart.ChartManager.UpdateFontHeight();

			// Walks every dock tab and treats its first control as a DockPanel. Info controls
			// refresh their titles, and charts take the new trades-by-price and bar-time options.
			for (int i = 0; i < Program.MainForm.DockTabControl.TabPages.Count; i++)
			{
				foreach (var item in (Program.MainForm.DockTabControl.TabPages[i].Controls[0] as SmartX.Controls.Docking.DockPanel).Contents)
				{
					var info = item as SmartX.Controls.Parents.InfoControl;

					if (info != null)
					{
						info.UpdateTitle();
					}

					var chart = item as SmartX.Controls.BranoRel.ctlChart;

					if (chart != null)
					{
						chart.chartManager.SetTradesFigureMode(cbxShowTradesByPrice.Checked);
						chart.UpdateBarTimeType();
					}
				}
			}

			(Program.MainForm.TradingPanel as System.Windows.Forms.Form).TopMost = Properties.Settings.Default.TrPanelTopMost;

			// Copies the key edited in each HotKeyBox on the hot-key tab into its HotKey object,
			// ahead of the hot-key serialization below.
			foreach (Control control in m_TabHotKey.Controls)
			{
				if (control is HotKeyBox)
				{
					HotKeyBox box = control as HotKeyBox;

					box.HotKey.Key = box.Key;
				}
			}

			// For each checked account in the three lists, the account key is collected. If the
			// account is an EDP master, the keys of its slaves are added as well. Example:
			// accounts A (a master with slaves S1 and S2) and B, with only A checked, give
			// "A|S1|S2".
			List<string> orderAccounts = new List<string>();
			List<string> tradeAccounts = new List<string>();
			List<string> positionAccounts = new List<string>();
			int checkedOrders = 0, checkedTrades = 0, checkedPositions = 0;

			// An empty list also satisfies the count check below (0 equals 0), so it produces "*".
			for (int i = 0; i < lbxChartOrders.Items.Count; i++)
			{
				var item = lbxChartOrders.Items[i];

				if (item.Checked)
				{
					checkedOrders++;
					var account = (PelteTra.UserAccount) item.Tag;
					orderAccounts.Add(account.key);

					if (SmartX.Common.DataManager.Extender.IsEdpMaster(account))
					{
						var slaves = Program.dataManagerInternal.GetEDPSlaves(account.portfolio);
						foreach (var acc in slaves)
						{
							orderAccounts.Add(acc.key);
						}
					}
				}
			}

			// "*" means every account and is written only when every item is checked. Checking
			// nothing gives an empty string.
			if (checkedOrders == lbxChartOrders.Items.Count)
				Properties.Settings.Default.ChartOrderPortfolios = "*";
			else
				Properties.Settings.Default.ChartOrderPortfolios = String.Join("|", orderAccounts.ToArray());

			// Trades use the same rules as orders: checked keys plus EDP slaves, or "*" when every
			// item is checked.
			for (int i = 0; i < lbxChartTrades.Items.Count; i++)
			{
				var item = lbxChartTrades.Items[i];
				if (item.Checked)
				{
					checkedTrades++;
					var account = (PelteTra.UserAccount) item.Tag;
					tradeAccounts.Add(account.key);
					if (SmartX.Common.DataManager.Extender.IsEdpMaster(account))
					{
						var slaves = Program.dataManagerInternal.GetEDPSlaves(account.portfolio);
						foreach (var acc in slaves)
						{
							tradeAccounts.Add(acc.key);
						}
					}
				}
			}

			if (checkedTrades == lbxChartTrades.Items.Count)
				Properties.Settings.Default.ChartTradesPortfolios = "*";
			else
				Properties.Settings.Default.ChartTradesPortfolios = String.Join("|", tradeAccounts.ToArray());

			// Positions follow the same rules as orders and trades.
			for (int i = 0; i < lbxChartPositions.Items.Count; i++)
			{
				var item = lbxChartPositions.Items[i];
				if (item.Checked)
				{
					checkedPositions++;
					var account = (PelteTra.UserAccount) item.Tag;
					positionAccounts.Add(account.key);
					if (SmartX.Common.DataManager.Extender.IsEdpMaster(account))
					{
						var slaves = Program.dataManagerInternal.GetEDPSlaves(account.portfolio);
						foreach (var acc in slaves)
						{
							positionAccounts.Add(acc.key);
						}
					}
				}
			}

			if (checkedPositions == lbxChartPositions.Items.Count)
				Properties.Settings.Default.ChartPosPortfolios = "*";
			else
				Properties.Settings.Default.ChartPosPortfolios = String.Join("|", positionAccounts.ToArray());

			Properties.Settings.Default.UseHotKeys = this.nCheckBox_Use.Checked;

			// Risk-manager flags and the three values parsed at the start are applied directly to
			// the live risk manager.
			Program.DataManager.RskManager.UseSlippageForMarket = this.cbxSlip4Market.Checked;
			Program.DataManager.RskManager.UseSlippageForStop = this.cbxSlip4Stop.Checked;
			Program.DataManager.RskManager.AllowAutoStop = this.cbxStop.Checked;
			Program.DataManager.RskManager.UseSymbolStopSettings = this.rbtRisk4Stop.Checked;

			Program.DataManager.RskManager.AllowAutoTake = this.cbxTakeProfit.Checked;
			Program.DataManager.RskManager.UseSymbolTakeSettings = this.rbtRisk4Take.Checked;
			Program.DataManager.RskManager.StopValue = stopValue;
			Program.DataManager.RskManager.TrailValue = trailValue;
			Program.DataManager.RskManager.TakeValue = takeValue;
			// The cache is replaced with an array built from settingsRisk.
			Program.DataManager.RskManager.SettingsCache = settingsRisk.ToArray();

			Properties.Settings.Default.PosResultBidAsk = this.rbnPosResultBidAsk.Checked;
			Properties.Settings.Default.CheckPriceVariation = this.cbCheckPriceValidation.Checked;
			Properties.Settings.Default.PriceVariationLimitPers = (int)this.npdPriceVariationLimitPers.Value;
			Properties.Settings.Default.CheckPointsPnL = this.cbCheckPointsPnL.Checked;

			// Open-position tables of the AllPortfolios or WithoutFilter type reapply their
			// columns. This runs after PosResultBidAsk and CheckPointsPnL have been assigned.
			for (int i = 0; i < Program.MainForm.DockTabControl.TabPages.Count; i++)
			{
				foreach (var item in (Program.MainForm.DockTabControl.TabPages[i].Controls[0] as SmartX.Controls.Docking.DockPanel).Contents)
				{
					var info = item as SmartX.Controls.TableControl.Portfolio.Children.ctlOpenPosTable;

					if (info != null)
					{
						if (info.PortfolioTableType == PortfolioTableType.AllPortfolios || info.PortfolioTableType == PortfolioTableType.WithoutFilter)
						{
							ColumnInfo columninfo = info.GetColumnInfo();
							info.ApplyColumns(columninfo, true);
						}
					}
				}
			}

			string output;
			// The serializer is given HotKeyEvent as a base type for the list being written.
			Type[] baseTypes = { typeof(HotKeyEvent) };

			string serializedHotKeys = PelraTro.Serialization.Serializer.SerializeToString(new List<HotKeyEvent>(SmartX.Common.HotKeyHandler.Instance.HotKeys), baseTypes, out output);
			Properties.Settings.Default.HotKeysString = serializedHotKeys;

			string riskOutput;
			Type[] riskBaseTypes = RiskManager.Types;

			// The whole risk manager is serialized after its properties were set above, so the
			// stored string holds the new values.
			string serializedRisk = PelraTro.Serialization.Serializer.SerializeToString(Program.DataManager.RskManager, riskBaseTypes, out riskOutput);
			Properties.Settings.Default.RiskManagment = serializedRisk;

			Properties.Settings.Default.AllowOneClickTrading = this.cbxOneClickTrading.Checked;
			Properties.Settings.Default.OneClickTradingTypeB = this.rbtVariantB.Checked;
			Properties.Settings.Default.AllowDblClickCancel = this.cbxDblClickCancel.Checked;

			// If none of the three panel radio buttons is checked, TrPanelType keeps its previous
			// value. SetTradingPanel runs after the type is chosen.
			if (rbnTrPanelProfi.Checked)
				Properties.Settings.Default.TrPanelType = "Pro";
			else if (rbnTrPanelLooser.Checked)
				Properties.Settings.Default.TrPanelType = "Big";
			else if (rbnTrPanelEasy.Checked)
				Properties.Settings.Default.TrPanelType = "Easy";

			Program.MainForm.SetTradingPanel();

			// The lot presets are stored here, and SetLots below is called after they are
			// assigned.
			Properties.Settings.Default.Lot5 = (int)this.npd5Lot.Value;
			Properties.Settings.Default.Lot10 = (int)this.npd10Lot.Value;
			Properties.Settings.Default.Lot50 = (int)this.npd50Lot.Value;
			Properties.Settings.Default.Lot100 = (int)this.npd100Lot.Value;
			Properties.Settings.Default.Lot500 = (int)this.npd500Lot.Value;

			Properties.Settings.Default.TrPanelAutoHide = this.cbxTrPanelAutoHide.Checked;

			// Sound paths are taken from each text box's Tag, not from its Text.
			Properties.Settings.Default.AlertSoundPath = GetSoundPathProperty(this.txtAlertSound);
			Properties.Settings.Default.DealSoundPath = GetSoundPathProperty(this.txtDealSound);
			Properties.Settings.Default.IQMessageSoundPath = GetSoundPathProperty(this.txtIQMessageSound);

			Properties.Settings.Default.PlayDealSound = this.cbxDealSound.Checked;

			Properties.Settings.Default.PlayIQMessagesSound = this.cbxIQMessageSound.Checked;
			Properties.Settings.Default.MessagesToLog = this.rbtMessagesToLog.Checked;

			Properties.Settings.Default.ReplaceVolumeInsteadOfAdd = this.rbnReplaceVolume.Checked;

			Program.MainForm.TradingPanel.SetLots();

			// One Save writes every setting assigned above to storage. The steps after it read the
			// saved values.
			Properties.Settings.Default.Save();

			// One-click options are pushed to ctlBidAskQueue from the settings just saved.
			ctlBidAskQueue.AllowOneClickTrading = Properties.Settings.Default.AllowOneClickTrading;
			ctlBidAskQueue.OneClickTradingTypeB = Properties.Settings.Default.OneClickTradingTypeB;

			SmartX.Common.PortfolioCalculator.PortfolioCalculator.PlayDealSound = Properties.Settings.Default.PlayDealSound;

			// Close raises OnClosing, which cancels any grid edits. That is harmless here because
			// they were committed at the start.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();

			// The language is reapplied after the dialog closes, and the main form is then
			// repainted.
			L.SetLanguage(LangLoader.LanguageId, true);

			Program.MainForm.Invalidate();
		}

		/// <summary>
		/// Returns the Tag's text, or an empty string when the Tag is null or its ToString is
		/// empty.
		/// </summary>
		private string GetSoundPathProperty(Nevron.UI.WinForm.Controls.NTextBox textbox)
		{
			if (textbox.Tag == null)
				return "";

			if (string.IsNullOrEmpty(textbox.Tag.ToString()))
				return "";

			return textbox.Tag.ToString();
		}

		/// <summary>
		/// Закрыть без сохранения результата
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Nothing is written to the settings here, and OnClosing discards any cell still being
			// edited.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// На закрытии диалогового окна отключение режима редактирования
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Each of the three grids drops its pending edit and clears its current cell before
			// base closing. A value not committed by EndEdit is therefore lost, whichever button
			// closed the form.
			this.nDataGridConnections.CancelEdit();
			this.nDataGridConnections.CurrentCell = null;

			this.dtgRiskSettings.CancelEdit();
			this.dtgRiskSettings.CurrentCell = null;

			this.dtgPLoss.CancelEdit();
			this.dtgPLoss.CurrentCell = null;

			base.OnClosing(e);
		}
	}
}
