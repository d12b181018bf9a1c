using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using System;
using System.Drawing;
using SmartX.Properties;
namespace SmartX.Forms
{
	internal partial class frmMain : TerminalForm

	{
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.m_MainMenu = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNewWorkspace = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFileSave = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFileLoad = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFileWorkspaces = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuFileClose = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuStyle = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLonghornBlack = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOfficeBlue = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOfficeSilver = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuWindowsVista = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBars = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsConnection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsWorkspace = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsWindows = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsChart = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsChartObjects = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsInstrument = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsPortfolio = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCancelOrders = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSwithCulture = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTabs = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsTabAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsTabRename = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToolBarsTabDel = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuQuotes = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAlerts = new System.Windows.Forms.ToolStripMenuItem();
			this.mnu_Logs = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNews = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIQMessages = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAccount = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOrder = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPortfInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemAllMyOrders = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemAllMyTrades = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemAllMyOpenPos = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemAllMyClosePos = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuChart = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartCreate = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuChartProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSaveChartTemplate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartLoadTemplate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSaveChartImage = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartExportExcel = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.MnuChartCandles = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartBars = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartLine = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuChartHZoomIn = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartHZoomOut = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartVZoomIn = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartVZoomOut = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartVAutoScale = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuChartGoLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartGoRight = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartGoToEnd = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuObjectClone = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPreferences = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsCommon = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsConnection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsDesign = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsChart = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsTrade = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsRisks = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsStopMarket = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsStakanTrade = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsHotKey = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsSounds = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPlugIns = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuInstallPlugins = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelpHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.BackgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.m_ToolsConnection = new System.Windows.Forms.ToolStrip();
			this.cmdConnect = new System.Windows.Forms.ToolStripButton();
			this.cmdDisconnect = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdSaveWorkspace = new System.Windows.Forms.ToolStripButton();
			this.cmdLoadWorkspace = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator35 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdQuotes = new System.Windows.Forms.ToolStripButton();
			this.cmdAlerts = new System.Windows.Forms.ToolStripButton();
			this.cmdLogs = new System.Windows.Forms.ToolStripButton();
			this.cmdNews = new System.Windows.Forms.ToolStripButton();
			this.cmdIQMessages = new System.Windows.Forms.ToolStripButton();
			this.cmdPortfInfo = new System.Windows.Forms.ToolStripButton();
			this.cmdAddOrder = new System.Windows.Forms.ToolStripButton();
			this.m_ToolsChartObjects = new System.Windows.Forms.ToolStrip();
			this.cmdIndicator = new System.Windows.Forms.ToolStripButton();
			this.cmdTrendLine = new System.Windows.Forms.ToolStripButton();
			this.cmdHorLine = new System.Windows.Forms.ToolStripButton();
			this.cmdVertLine = new System.Windows.Forms.ToolStripButton();
			this.cmdFibo = new System.Windows.Forms.ToolStripButton();
			this.cmdFiboFan = new System.Windows.Forms.ToolStripButton();
			this.cmdFiboArcs = new System.Windows.Forms.ToolStripButton();
			this.cmdFiboExpansion = new System.Windows.Forms.ToolStripButton();
			this.cmdFiboTimeZones = new System.Windows.Forms.ToolStripButton();
			this.cmdRectangle = new System.Windows.Forms.ToolStripButton();
			this.cmdText = new System.Windows.Forms.ToolStripButton();
			this.cmdCycleLines = new System.Windows.Forms.ToolStripButton();
			this.cmdChannel = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdObjectClone = new System.Windows.Forms.ToolStripButton();
			this.cmdGoToEnd = new System.Windows.Forms.ToolStripButton();
			this.m_ToolsChart = new System.Windows.Forms.ToolStrip();
			this.cmdTimeFrame = new System.Windows.Forms.ToolStripSplitButton();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdChartProperties = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdChartToExcel = new System.Windows.Forms.ToolStripButton();
			this.cmdChartPrint = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdChartStyleCandles = new System.Windows.Forms.ToolStripButton();
			this.cmdChartStyleBars = new System.Windows.Forms.ToolStripButton();
			this.cmdChartStyleLine = new System.Windows.Forms.ToolStripButton();
			this.cmdCrosshair = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdBarWidthMinus = new System.Windows.Forms.ToolStripButton();
			this.cmdBawWidthPlus = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdZoomIn = new System.Windows.Forms.ToolStripButton();
			this.cmdZoomOut = new System.Windows.Forms.ToolStripButton();
			this.cmdVZoomIn = new System.Windows.Forms.ToolStripButton();
			this.cmdVZoomOut = new System.Windows.Forms.ToolStripButton();
			this.cmdVAutoScale = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdGoLeft = new System.Windows.Forms.ToolStripButton();
			this.cmdGoRight = new System.Windows.Forms.ToolStripButton();
			this.m_ToolPanelTop = new System.Windows.Forms.ToolStripPanel();
			this.m_ToolsCancelOrders = new System.Windows.Forms.ToolStrip();
			this.mnuCancelAll = new System.Windows.Forms.ToolStripButton();
			this.mnuCancelBuy = new System.Windows.Forms.ToolStripButton();
			this.mnuCancelSell = new System.Windows.Forms.ToolStripButton();
			this.m_ToolsInstrument = new System.Windows.Forms.ToolStrip();
			this.cmdInstrumentChange = new System.Windows.Forms.ToolStripSplitButton();
			this.cmdTabChange = new System.Windows.Forms.ToolStripSplitButton();
			this.DockTabControl = new Nevron.UI.WinForm.Controls.NTabControl();
			this.m_TabTrPanel = new Nevron.UI.WinForm.Controls.NTabPage();
			this.m_ToolPanelLeft = new System.Windows.Forms.ToolStripPanel();
			this.m_MainMenu.SuspendLayout();
			this.m_ToolsConnection.SuspendLayout();
			this.m_ToolsChartObjects.SuspendLayout();
			this.m_ToolsChart.SuspendLayout();
			this.m_ToolPanelTop.SuspendLayout();
			this.m_ToolsCancelOrders.SuspendLayout();
			this.m_ToolsInstrument.SuspendLayout();
			this.DockTabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_MainMenu
			// 
			this.m_MainMenu.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.m_MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuFile,
			this.mnuView,
			this.mnuAccount,
			this.mnuChart,
			this.mnuPreferences,
			this.mnuPlugIns,
			this.mnuHelp});
			this.m_MainMenu.Location = new System.Drawing.Point(0, 0);
			this.m_MainMenu.Name = "m_MainMenu";
			this.m_MainMenu.Size = new System.Drawing.Size(1718, 28);
			this.m_MainMenu.TabIndex = 7;
			this.m_MainMenu.Text = "menuStrip1";
			// 
			// mnuFile
			// 
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuNewWorkspace,
			this.mnuFileSave,
			this.mnuFileSaveAs,
			this.mnuFileLoad,
			this.mnuFileWorkspaces,
			this.toolStripSeparator1,
			this.mnuFileClose});
			this.mnuFile.Name = "mnuFile";
			this.mnuFile.Size = new System.Drawing.Size(59, 24);
			this.mnuFile.Text = "Файл";
			// 
			// mnuNewWorkspace
			// 
			this.mnuNewWorkspace.Image = SmartX.Properties.Resources.document_plain_new;
			this.mnuNewWorkspace.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuNewWorkspace.Name = "mnuNewWorkspace";
			this.mnuNewWorkspace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.mnuNewWorkspace.Size = new System.Drawing.Size(379, 26);
			this.mnuNewWorkspace.Text = "Новое рабочее пространство";
			this.mnuNewWorkspace.Click += new System.EventHandler(this.mnuNewWorkspace_Click);
			// 
			// mnuFileSave
			// 
			this.mnuFileSave.Image = SmartX.Properties.Resources.Save;
			this.mnuFileSave.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuFileSave.Name = "mnuFileSave";
			this.mnuFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.mnuFileSave.Size = new System.Drawing.Size(379, 26);
			this.mnuFileSave.Text = "Сохранить рабочее пространство";
			this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSaveWorkspace_Click);
			// 
			// mnuFileSaveAs
			// 
			this.mnuFileSaveAs.Name = "mnuFileSaveAs";
			this.mnuFileSaveAs.Size = new System.Drawing.Size(379, 26);
			this.mnuFileSaveAs.Text = "Сохранить рабочее пространство как";
			this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveAsWorkspace_Click);
			// 
			// mnuFileLoad
			// 
			this.mnuFileLoad.Image = SmartX.Properties.Resources.Open;
			this.mnuFileLoad.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuFileLoad.Name = "mnuFileLoad";
			this.mnuFileLoad.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.mnuFileLoad.Size = new System.Drawing.Size(379, 26);
			this.mnuFileLoad.Text = "Загрузить рабочее пространство";
			this.mnuFileLoad.Click += new System.EventHandler(this.mnuFileLoadWorkspace_Click);
			// 
			// mnuFileWorkspaces
			// 
			this.mnuFileWorkspaces.Name = "mnuFileWorkspaces";
			this.mnuFileWorkspaces.Size = new System.Drawing.Size(379, 26);
			this.mnuFileWorkspaces.Text = "Рабочие пространства";
			this.mnuFileWorkspaces.Visible = false;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(376, 6);
			// 
			// mnuFileClose
			// 
			this.mnuFileClose.Name = "mnuFileClose";
			this.mnuFileClose.Size = new System.Drawing.Size(379, 26);
			this.mnuFileClose.Text = "Выход";
			this.mnuFileClose.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// mnuView
			// 
			this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuStyle,
			this.mnuToolBars,
			this.mnuSwithCulture,
			this.mnuTabs,
			this.toolStripSeparator2,
			this.mnuQuotes,
			this.mnuAlerts,
			this.mnu_Logs,
			this.mnuNews,
			this.mnuIQMessages});
			this.mnuView.Name = "mnuView";
			this.mnuView.Size = new System.Drawing.Size(49, 24);
			this.mnuView.Text = "Вид";
			// 
			// mnuStyle
			// 
			this.mnuStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuLonghornBlack,
			this.mnuOfficeBlue,
			this.mnuOfficeSilver,
			this.mnuWindowsVista});
			this.mnuStyle.Name = "mnuStyle";
			this.mnuStyle.Size = new System.Drawing.Size(247, 26);
			this.mnuStyle.Text = "Стиль программы";
			// 
			// mnuLonghornBlack
			// 
			this.mnuLonghornBlack.Name = "mnuLonghornBlack";
			this.mnuLonghornBlack.Size = new System.Drawing.Size(128, 26);
			this.mnuLonghornBlack.Text = "Black";
			this.mnuLonghornBlack.Click += new System.EventHandler(this.longhornToolStripMenuItem_Click);
			// 
			// mnuOfficeBlue
			// 
			this.mnuOfficeBlue.Name = "mnuOfficeBlue";
			this.mnuOfficeBlue.Size = new System.Drawing.Size(128, 26);
			this.mnuOfficeBlue.Text = "Blue";
			this.mnuOfficeBlue.Click += new System.EventHandler(this.mnuAppOffice2007_Click);
			// 
			// mnuOfficeSilver
			// 
			this.mnuOfficeSilver.Name = "mnuOfficeSilver";
			this.mnuOfficeSilver.Size = new System.Drawing.Size(128, 26);
			this.mnuOfficeSilver.Text = "Silver";
			this.mnuOfficeSilver.Click += new System.EventHandler(this.mnuAppOfficeSilver_Click);
			// 
			// mnuWindowsVista
			// 
			this.mnuWindowsVista.Name = "mnuWindowsVista";
			this.mnuWindowsVista.Size = new System.Drawing.Size(128, 26);
			this.mnuWindowsVista.Text = "Gray";
			this.mnuWindowsVista.Click += new System.EventHandler(this.mnuVista_Click);
			// 
			// mnuToolBars
			// 
			this.mnuToolBars.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuToolBarsConnection,
			this.mnuToolBarsWorkspace,
			this.mnuToolBarsWindows,
			this.mnuToolBarsChart,
			this.mnuToolBarsChartObjects,
			this.mnuToolBarsInstrument,
			this.mnuToolBarsPortfolio,
			this.mnuCancelOrders});
			this.mnuToolBars.Name = "mnuToolBars";
			this.mnuToolBars.Size = new System.Drawing.Size(247, 26);
			this.mnuToolBars.Text = "Панели инструментов";
			// 
			// mnuToolBarsConnection
			// 
			this.mnuToolBarsConnection.CheckOnClick = true;
			this.mnuToolBarsConnection.Name = "mnuToolBarsConnection";
			this.mnuToolBarsConnection.Size = new System.Drawing.Size(266, 26);
			this.mnuToolBarsConnection.Text = "Основные";
			this.mnuToolBarsConnection.CheckedChanged += new System.EventHandler(this.mnuToolBars_Click);
			// 
			// mnuToolBarsWorkspace
			// 
			this.mnuToolBarsWorkspace.CheckOnClick = true;
			this.mnuToolBarsWorkspace.Name = "mnuToolBarsWorkspace";
			this.mnuToolBarsWorkspace.Size = new System.Drawing.Size(266, 26);
			this.mnuToolBarsWorkspace.Text = "Рабочее пространство";
			this.mnuToolBarsWorkspace.Visible = false;
			this.mnuToolBarsWorkspace.CheckedChanged += new System.EventHandler(this.mnuToolBars_Click);
			// 
			// mnuToolBarsWindows
			// 
			this.mnuToolBarsWindows.CheckOnClick = true;
			this.mnuToolBarsWindows.Name = "mnuToolBarsWindows";
			this.mnuToolBarsWindows.Size = new System.Drawing.Size(266, 26);
			this.mnuToolBarsWindows.Text = "Окна";
			this.mnuToolBarsWindows.Visible = false;
			this.mnuToolBarsWindows.CheckedChanged += new System.EventHandler(this.mnuToolBars_Click);
			// 
			// mnuToolBarsChart
			// 
			this.mnuToolBarsChart.CheckOnClick = true;
			this.mnuToolBarsChart.Name = "mnuToolBarsChart";
			this.mnuToolBarsChart.Size = new System.Drawing.Size(266, 26);
			this.mnuToolBarsChart.Text = "График";
			this.mnuToolBarsChart.CheckedChanged += new System.EventHandler(this.mnuToolBars_Click);
			// 
			// mnuToolBarsChartObjects
			// 
			this.mnuToolBarsChartObjects.CheckOnClick = true;
			this.mnuToolBarsChartObjects.Name = "mnuToolBarsChartObjects";
			this.mnuToolBarsChartObjects.Size = new System.Drawing.Size(266, 26);
			this.mnuToolBarsChartObjects.Text = "Графические объекты";
			this.mnuToolBarsChartObjects.CheckedChanged += new System.EventHandler(this.mnuToolBars_Click);
			// 
			// mnuToolBarsInstrument
			// 
			this.mnuToolBarsInstrument.CheckOnClick = true;
			this.mnuToolBarsInstrument.Name = "mnuToolBarsInstrument";
			this.mnuToolBarsInstrument.Size = new System.Drawing.Size(266, 26);
			this.mnuToolBarsInstrument.Text = "Выбор инструмента";
			this.mnuToolBarsInstrument.CheckedChanged += new System.EventHandler(this.mnuToolBars_Click);
			// 
			// mnuToolBarsPortfolio
			// 
			this.mnuToolBarsPortfolio.CheckOnClick = true;
			this.mnuToolBarsPortfolio.Name = "mnuToolBarsPortfolio";
			this.mnuToolBarsPortfolio.Size = new System.Drawing.Size(266, 26);
			this.mnuToolBarsPortfolio.Text = "Выбор портфеля";
			this.mnuToolBarsPortfolio.Visible = false;
			this.mnuToolBarsPortfolio.CheckedChanged += new System.EventHandler(this.mnuToolBars_Click);
			// 
			// mnuCancelOrders
			// 
			this.mnuCancelOrders.CheckOnClick = true;
			this.mnuCancelOrders.Name = "mnuCancelOrders";
			this.mnuCancelOrders.Size = new System.Drawing.Size(266, 26);
			this.mnuCancelOrders.Text = "Массовая отмена заявок";
			this.mnuCancelOrders.CheckedChanged += new System.EventHandler(this.mnuToolBars_Click);
			// 
			// mnuSwithCulture
			// 
			this.mnuSwithCulture.Name = "mnuSwithCulture";
			this.mnuSwithCulture.Size = new System.Drawing.Size(247, 26);
			this.mnuSwithCulture.Text = "Язык интерфейса";
			// 
			// mnuTabs
			// 
			this.mnuTabs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuToolBarsTabAdd,
			this.mnuToolBarsTabRename,
			this.mnuToolBarsTabDel});
			this.mnuTabs.Name = "mnuTabs";
			this.mnuTabs.Size = new System.Drawing.Size(247, 26);
			this.mnuTabs.Text = "Рабочие столы";
			// 
			// mnuToolBarsTabAdd
			// 
			this.mnuToolBarsTabAdd.Name = "mnuToolBarsTabAdd";
			this.mnuToolBarsTabAdd.Size = new System.Drawing.Size(204, 26);
			this.mnuToolBarsTabAdd.Tag = "mnu_add";
			this.mnuToolBarsTabAdd.Text = "Добавить";
			this.mnuToolBarsTabAdd.Click += new System.EventHandler(this.AddNewTab);
			// 
			// mnuToolBarsTabRename
			// 
			this.mnuToolBarsTabRename.Name = "mnuToolBarsTabRename";
			this.mnuToolBarsTabRename.Size = new System.Drawing.Size(204, 26);
			this.mnuToolBarsTabRename.Text = "Переименовать";
			this.mnuToolBarsTabRename.Click += new System.EventHandler(this.RenameTab);
			// 
			// mnuToolBarsTabDel
			// 
			this.mnuToolBarsTabDel.Name = "mnuToolBarsTabDel";
			this.mnuToolBarsTabDel.Size = new System.Drawing.Size(204, 26);
			this.mnuToolBarsTabDel.Text = "Удалить";
			this.mnuToolBarsTabDel.Click += new System.EventHandler(this.DeleteTab);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(244, 6);
			// 
			// mnuQuotes
			// 
			this.mnuQuotes.Image = SmartX.Properties.Resources.kotirovky_mx_png;
			this.mnuQuotes.Name = "mnuQuotes";
			this.mnuQuotes.Size = new System.Drawing.Size(247, 26);
			this.mnuQuotes.Text = "Котировки";
			this.mnuQuotes.Click += new System.EventHandler(this.mnuCotir_Click);
			// 
			// mnuAlerts
			// 
			this.mnuAlerts.Image = SmartX.Properties.Resources.alerts_png;
			this.mnuAlerts.Name = "mnuAlerts";
			this.mnuAlerts.Size = new System.Drawing.Size(247, 26);
			this.mnuAlerts.Text = "Алерты";
			this.mnuAlerts.Click += new System.EventHandler(this.mnuAlerts_Click);
			// 
			// mnu_Logs
			// 
			this.mnu_Logs.Image = SmartX.Properties.Resources.logi_png;
			this.mnu_Logs.Name = "mnu_Logs";
			this.mnu_Logs.Size = new System.Drawing.Size(247, 26);
			this.mnu_Logs.Text = "Логи и события";
			this.mnu_Logs.Click += new System.EventHandler(this.mnuLogsAlerts_Click);
			// 
			// mnuNews
			// 
			this.mnuNews.Image = SmartX.Properties.Resources.flash_png;
			this.mnuNews.Name = "mnuNews";
			this.mnuNews.Size = new System.Drawing.Size(247, 26);
			this.mnuNews.Text = "Новости";
			this.mnuNews.Click += new System.EventHandler(this.mnuNews_Click);
			// 
			// mnuIQMessages
			// 
			this.mnuIQMessages.Image = SmartX.Properties.Resources.information_png;
			this.mnuIQMessages.Name = "mnuIQMessages";
			this.mnuIQMessages.Size = new System.Drawing.Size(247, 26);
			this.mnuIQMessages.Text = "Оповещения";
			this.mnuIQMessages.Click += new System.EventHandler(this.mnuIQMessages_Click);
			// 
			// mnuAccount
			// 
			this.mnuAccount.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuOrder,
			this.mnuPortfInfo,
			this.toolStripSeparator17,
			this.toolStripMenuItemAllMyOrders,
			this.toolStripMenuItemAllMyTrades,
			this.toolStripMenuItemAllMyOpenPos,
			this.toolStripMenuItemAllMyClosePos,
			this.toolStripSeparator19});
			this.mnuAccount.Name = "mnuAccount";
			this.mnuAccount.Size = new System.Drawing.Size(54, 24);
			this.mnuAccount.Text = "Счет";
			// 
			// mnuOrder
			// 
			this.mnuOrder.Image = (System.Drawing.Image)resources.GetObject("mnuOrder.Image");
			this.mnuOrder.Name = "mnuOrder";
			this.mnuOrder.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
			this.mnuOrder.Size = new System.Drawing.Size(227, 26);
			this.mnuOrder.Text = "Ввод заявки";
			this.mnuOrder.Click += new System.EventHandler(this.mnuAddOrder_Click);
			// 
			// mnuPortfInfo
			// 
			this.mnuPortfInfo.Image = (System.Drawing.Image)resources.GetObject("mnuPortfInfo.Image");
			this.mnuPortfInfo.Name = "mnuPortfInfo";
			this.mnuPortfInfo.ShowShortcutKeys = false;
			this.mnuPortfInfo.Size = new System.Drawing.Size(227, 26);
			this.mnuPortfInfo.Text = "Состояние счета";
			this.mnuPortfInfo.Click += new System.EventHandler(this.cmdPortfolioInfo_Click);
			// 
			// toolStripSeparator17
			// 
			this.toolStripSeparator17.Name = "toolStripSeparator17";
			this.toolStripSeparator17.Size = new System.Drawing.Size(224, 6);
			// 
			// toolStripMenuItemAllMyOrders
			// 
			this.toolStripMenuItemAllMyOrders.Image = SmartX.Properties.Resources.zayvki_png;
			this.toolStripMenuItemAllMyOrders.Name = "toolStripMenuItemAllMyOrders";
			this.toolStripMenuItemAllMyOrders.Size = new System.Drawing.Size(227, 26);
			this.toolStripMenuItemAllMyOrders.Text = "Все заявки";
			this.toolStripMenuItemAllMyOrders.Click += new System.EventHandler(this.toolStripMenuItemAllMyOrders_Click);
			// 
			// toolStripMenuItemAllMyTrades
			// 
			this.toolStripMenuItemAllMyTrades.Image = SmartX.Properties.Resources.sdelki_clienta_png;
			this.toolStripMenuItemAllMyTrades.Name = "toolStripMenuItemAllMyTrades";
			this.toolStripMenuItemAllMyTrades.Size = new System.Drawing.Size(227, 26);
			this.toolStripMenuItemAllMyTrades.Text = "Все сделки";
			this.toolStripMenuItemAllMyTrades.Click += new System.EventHandler(this.toolStripMenuItemAllMyTrades_Click);
			// 
			// toolStripMenuItemAllMyOpenPos
			// 
			this.toolStripMenuItemAllMyOpenPos.Image = SmartX.Properties.Resources.open_position_png;
			this.toolStripMenuItemAllMyOpenPos.Name = "toolStripMenuItemAllMyOpenPos";
			this.toolStripMenuItemAllMyOpenPos.Size = new System.Drawing.Size(227, 26);
			this.toolStripMenuItemAllMyOpenPos.Text = "Все откр. позиции";
			this.toolStripMenuItemAllMyOpenPos.Click += new System.EventHandler(this.toolStripMenuItemAllMyOpenPos_Click);
			// 
			// toolStripMenuItemAllMyClosePos
			// 
			this.toolStripMenuItemAllMyClosePos.Image = SmartX.Properties.Resources.close_position_png;
			this.toolStripMenuItemAllMyClosePos.Name = "toolStripMenuItemAllMyClosePos";
			this.toolStripMenuItemAllMyClosePos.Size = new System.Drawing.Size(227, 26);
			this.toolStripMenuItemAllMyClosePos.Text = "Все закр. позиции";
			this.toolStripMenuItemAllMyClosePos.Click += new System.EventHandler(this.toolStripMenuItemAllMyClosePos_Click);
			// 
			// toolStripSeparator19
			// 
			this.toolStripSeparator19.Name = "toolStripSeparator19";
			this.toolStripSeparator19.Size = new System.Drawing.Size(224, 6);
			// 
			// mnuChart
			// 
			this.mnuChart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuChartCreate,
			this.toolStripSeparator4,
			this.mnuChartProperties,
			this.mnuSaveChartTemplate,
			this.mnuChartLoadTemplate,
			this.mnuSaveChartImage,
			this.mnuChartExportExcel,
			this.mnuChartPrint,
			this.toolStripSeparator12,
			this.MnuChartCandles,
			this.mnuChartBars,
			this.mnuChartLine,
			this.toolStripSeparator13,
			this.mnuChartHZoomIn,
			this.mnuChartHZoomOut,
			this.mnuChartVZoomIn,
			this.mnuChartVZoomOut,
			this.mnuChartVAutoScale,
			this.toolStripSeparator3,
			this.mnuChartGoLeft,
			this.mnuChartGoRight,
			this.mnuChartGoToEnd,
			this.toolStripSeparator15,
			this.mnuObjectClone});
			this.mnuChart.Name = "mnuChart";
			this.mnuChart.Size = new System.Drawing.Size(73, 24);
			this.mnuChart.Text = "График";
			// 
			// mnuChartCreate
			// 
			this.mnuChartCreate.Name = "mnuChartCreate";
			this.mnuChartCreate.Size = new System.Drawing.Size(352, 26);
			this.mnuChartCreate.Text = "Новый график";
			this.mnuChartCreate.Click += new System.EventHandler(this.mnuChartCreate_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(349, 6);
			// 
			// mnuChartProperties
			// 
			this.mnuChartProperties.Image = SmartX.Properties.Resources.Properties;
			this.mnuChartProperties.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuChartProperties.Name = "mnuChartProperties";
			this.mnuChartProperties.Size = new System.Drawing.Size(352, 26);
			this.mnuChartProperties.Text = "Свойства графика";
			this.mnuChartProperties.Click += new System.EventHandler(this.cmdChartProperties_Click);
			// 
			// mnuSaveChartTemplate
			// 
			this.mnuSaveChartTemplate.Name = "mnuSaveChartTemplate";
			this.mnuSaveChartTemplate.Size = new System.Drawing.Size(352, 26);
			this.mnuSaveChartTemplate.Text = "Сохранить заготовку графика";
			this.mnuSaveChartTemplate.Click += new System.EventHandler(this.mnuFileSaveTemplate_Click);
			// 
			// mnuChartLoadTemplate
			// 
			this.mnuChartLoadTemplate.Image = SmartX.Properties.Resources.Template;
			this.mnuChartLoadTemplate.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuChartLoadTemplate.Name = "mnuChartLoadTemplate";
			this.mnuChartLoadTemplate.Size = new System.Drawing.Size(352, 26);
			this.mnuChartLoadTemplate.Text = "Применить заготовку графика";
			this.mnuChartLoadTemplate.Click += new System.EventHandler(this.mnuApplyTemplate_Click);
			// 
			// mnuSaveChartImage
			// 
			this.mnuSaveChartImage.Name = "mnuSaveChartImage";
			this.mnuSaveChartImage.Size = new System.Drawing.Size(352, 26);
			this.mnuSaveChartImage.Text = "Сохранить график как изображение";
			this.mnuSaveChartImage.Click += new System.EventHandler(this.mnuFileSaveImage_Click);
			// 
			// mnuChartExportExcel
			// 
			this.mnuChartExportExcel.Image = SmartX.Properties.Resources.excel;
			this.mnuChartExportExcel.Name = "mnuChartExportExcel";
			this.mnuChartExportExcel.Size = new System.Drawing.Size(352, 26);
			this.mnuChartExportExcel.Text = "Экспорт в Excel";
			this.mnuChartExportExcel.Click += new System.EventHandler(this.mnuFileExport_Click);
			// 
			// mnuChartPrint
			// 
			this.mnuChartPrint.Image = SmartX.Properties.Resources.Print;
			this.mnuChartPrint.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuChartPrint.Name = "mnuChartPrint";
			this.mnuChartPrint.Size = new System.Drawing.Size(352, 26);
			this.mnuChartPrint.Text = "Распечатать график";
			this.mnuChartPrint.Click += new System.EventHandler(this.mnuFilePrint_Click);
			// 
			// toolStripSeparator12
			// 
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			this.toolStripSeparator12.Size = new System.Drawing.Size(349, 6);
			// 
			// MnuChartCandles
			// 
			this.MnuChartCandles.Image = SmartX.Properties.Resources.Candles;
			this.MnuChartCandles.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.MnuChartCandles.Name = "MnuChartCandles";
			this.MnuChartCandles.Size = new System.Drawing.Size(352, 26);
			this.MnuChartCandles.Text = "Тип графика - Свечи";
			this.MnuChartCandles.Click += new System.EventHandler(this.cmdChartStyleCandles_Click);
			// 
			// mnuChartBars
			// 
			this.mnuChartBars.Image = SmartX.Properties.Resources.Bars_menu;
			this.mnuChartBars.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuChartBars.Name = "mnuChartBars";
			this.mnuChartBars.Size = new System.Drawing.Size(352, 26);
			this.mnuChartBars.Text = "Тип графика - Бары";
			this.mnuChartBars.Click += new System.EventHandler(this.cmdChartStyleBars_Click);
			// 
			// mnuChartLine
			// 
			this.mnuChartLine.Image = SmartX.Properties.Resources.Bands;
			this.mnuChartLine.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuChartLine.Name = "mnuChartLine";
			this.mnuChartLine.Size = new System.Drawing.Size(352, 26);
			this.mnuChartLine.Text = "Тип графика - Линия";
			this.mnuChartLine.Click += new System.EventHandler(this.cmdChartStyleLine_Click);
			// 
			// toolStripSeparator13
			// 
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			this.toolStripSeparator13.Size = new System.Drawing.Size(349, 6);
			// 
			// mnuChartHZoomIn
			// 
			this.mnuChartHZoomIn.Image = SmartX.Properties.Resources.m_co_h_zoom_in;
			this.mnuChartHZoomIn.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuChartHZoomIn.Name = "mnuChartHZoomIn";
			this.mnuChartHZoomIn.Size = new System.Drawing.Size(352, 26);
			this.mnuChartHZoomIn.Text = "Увеличить масштаб по горизонтали";
			this.mnuChartHZoomIn.Click += new System.EventHandler(this.cmdZoomIn_Click);
			// 
			// mnuChartHZoomOut
			// 
			this.mnuChartHZoomOut.Image = SmartX.Properties.Resources.m_co_h_zoom_out;
			this.mnuChartHZoomOut.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuChartHZoomOut.Name = "mnuChartHZoomOut";
			this.mnuChartHZoomOut.Size = new System.Drawing.Size(352, 26);
			this.mnuChartHZoomOut.Text = "Уменьшить масштаб по горизонтали";
			this.mnuChartHZoomOut.Click += new System.EventHandler(this.cmdZoomOut_Click);
			// 
			// mnuChartVZoomIn
			// 
			this.mnuChartVZoomIn.Image = SmartX.Properties.Resources.m_co_v_zoom_in;
			this.mnuChartVZoomIn.Name = "mnuChartVZoomIn";
			this.mnuChartVZoomIn.Size = new System.Drawing.Size(352, 26);
			this.mnuChartVZoomIn.Text = "Увеличить масштаб по вертикали";
			this.mnuChartVZoomIn.Click += new System.EventHandler(this.cmdVZoomIn_Click);
			// 
			// mnuChartVZoomOut
			// 
			this.mnuChartVZoomOut.Image = SmartX.Properties.Resources.m_co_v_zoom_out;
			this.mnuChartVZoomOut.Name = "mnuChartVZoomOut";
			this.mnuChartVZoomOut.Size = new System.Drawing.Size(352, 26);
			this.mnuChartVZoomOut.Text = "Уменьшить масштаб по вертикали";
			this.mnuChartVZoomOut.Click += new System.EventHandler(this.cmdVZoomOut_Click);
			// 
			// mnuChartVAutoScale
			// 
			this.mnuChartVAutoScale.Image = SmartX.Properties.Resources.m_co_v_autoscale;
			this.mnuChartVAutoScale.Name = "mnuChartVAutoScale";
			this.mnuChartVAutoScale.Size = new System.Drawing.Size(352, 26);
			this.mnuChartVAutoScale.Text = "Автомасштаб по вертикали";
			this.mnuChartVAutoScale.Click += new System.EventHandler(this.cmdVAutoScale_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(349, 6);
			// 
			// mnuChartGoLeft
			// 
			this.mnuChartGoLeft.Image = SmartX.Properties.Resources.m_co_left;
			this.mnuChartGoLeft.Name = "mnuChartGoLeft";
			this.mnuChartGoLeft.Size = new System.Drawing.Size(352, 26);
			this.mnuChartGoLeft.Text = "Сдвинуть график влево";
			this.mnuChartGoLeft.Click += new System.EventHandler(this.cmdGoLeft_Click);
			// 
			// mnuChartGoRight
			// 
			this.mnuChartGoRight.Image = SmartX.Properties.Resources.m_co_right;
			this.mnuChartGoRight.Name = "mnuChartGoRight";
			this.mnuChartGoRight.Size = new System.Drawing.Size(352, 26);
			this.mnuChartGoRight.Text = "Сдвинуть график вправо";
			this.mnuChartGoRight.Click += new System.EventHandler(this.cmdGoRight_Click);
			// 
			// mnuChartGoToEnd
			// 
			this.mnuChartGoToEnd.Image = SmartX.Properties.Resources.m_co_gotoend;
			this.mnuChartGoToEnd.Name = "mnuChartGoToEnd";
			this.mnuChartGoToEnd.Size = new System.Drawing.Size(352, 26);
			this.mnuChartGoToEnd.Text = "В конец графика";
			this.mnuChartGoToEnd.Click += new System.EventHandler(this.cmdGoToEnd_Click);
			// 
			// toolStripSeparator15
			// 
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(349, 6);
			// 
			// mnuObjectClone
			// 
			this.mnuObjectClone.Image = SmartX.Properties.Resources.m_co_clone;
			this.mnuObjectClone.Name = "mnuObjectClone";
			this.mnuObjectClone.Size = new System.Drawing.Size(352, 26);
			this.mnuObjectClone.Text = "Скопировать выделенный объект";
			this.mnuObjectClone.Click += new System.EventHandler(this.cmdObjectClone_Click);
			// 
			// mnuPreferences
			// 
			this.mnuPreferences.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuSettingsCommon,
			this.mnuSettingsConnection,
			this.mnuSettingsDesign,
			this.mnuSettingsChart,
			this.mnuSettingsTrade,
			this.mnuSettingsRisks,
			this.mnuSettingsStopMarket,
			this.mnuSettingsStakanTrade,
			this.mnuSettingsHotKey,
			this.mnuSettingsSounds});
			this.mnuPreferences.Name = "mnuPreferences";
			this.mnuPreferences.Size = new System.Drawing.Size(98, 24);
			this.mnuPreferences.Text = "Настройки";
			// 
			// mnuSettingsCommon
			// 
			this.mnuSettingsCommon.Name = "mnuSettingsCommon";
			this.mnuSettingsCommon.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.mnuSettingsCommon.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsCommon.Tag = "10000";
			this.mnuSettingsCommon.Text = "Общие настройки";
			this.mnuSettingsCommon.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsConnection
			// 
			this.mnuSettingsConnection.Name = "mnuSettingsConnection";
			this.mnuSettingsConnection.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsConnection.Tag = "10001";
			this.mnuSettingsConnection.Text = "Соединение";
			this.mnuSettingsConnection.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsDesign
			// 
			this.mnuSettingsDesign.Name = "mnuSettingsDesign";
			this.mnuSettingsDesign.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsDesign.Tag = "10002";
			this.mnuSettingsDesign.Text = "Оформление";
			this.mnuSettingsDesign.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsChart
			// 
			this.mnuSettingsChart.Name = "mnuSettingsChart";
			this.mnuSettingsChart.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsChart.Tag = "10003";
			this.mnuSettingsChart.Text = "График";
			this.mnuSettingsChart.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsTrade
			// 
			this.mnuSettingsTrade.Name = "mnuSettingsTrade";
			this.mnuSettingsTrade.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsTrade.Tag = "10004";
			this.mnuSettingsTrade.Text = "Торговля";
			this.mnuSettingsTrade.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsRisks
			// 
			this.mnuSettingsRisks.Name = "mnuSettingsRisks";
			this.mnuSettingsRisks.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsRisks.Tag = "10005";
			this.mnuSettingsRisks.Text = "Риски";
			this.mnuSettingsRisks.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsStopMarket
			// 
			this.mnuSettingsStopMarket.Name = "mnuSettingsStopMarket";
			this.mnuSettingsStopMarket.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsStopMarket.Tag = "10006";
			this.mnuSettingsStopMarket.Text = "Приказы Стоп/Маркет";
			this.mnuSettingsStopMarket.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsStakanTrade
			// 
			this.mnuSettingsStakanTrade.Name = "mnuSettingsStakanTrade";
			this.mnuSettingsStakanTrade.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsStakanTrade.Tag = "10007";
			this.mnuSettingsStakanTrade.Text = "Торговля по стакану";
			this.mnuSettingsStakanTrade.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsHotKey
			// 
			this.mnuSettingsHotKey.Name = "mnuSettingsHotKey";
			this.mnuSettingsHotKey.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsHotKey.Tag = "10008";
			this.mnuSettingsHotKey.Text = "Горячие клавиши";
			this.mnuSettingsHotKey.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuSettingsSounds
			// 
			this.mnuSettingsSounds.Name = "mnuSettingsSounds";
			this.mnuSettingsSounds.Size = new System.Drawing.Size(268, 26);
			this.mnuSettingsSounds.Tag = "10009";
			this.mnuSettingsSounds.Text = "Звуки";
			this.mnuSettingsSounds.Click += new System.EventHandler(this.mnuPreferences_Click);
			// 
			// mnuPlugIns
			// 
			this.mnuPlugIns.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuInstallPlugins,
			this.toolStripSeparator8});
			this.mnuPlugIns.Name = "mnuPlugIns";
			this.mnuPlugIns.Size = new System.Drawing.Size(110, 24);
			this.mnuPlugIns.Text = "Расширения";
			// 
			// mnuInstallPlugins
			// 
			this.mnuInstallPlugins.Name = "mnuInstallPlugins";
			this.mnuInstallPlugins.Size = new System.Drawing.Size(289, 26);
			this.mnuInstallPlugins.Text = "Управление расширениями";
			this.mnuInstallPlugins.Click += new System.EventHandler(this.mnuInstallPlugins_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(286, 6);
			// 
			// mnuHelp
			// 
			this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuHelpHelp,
			this.toolStripSeparator5,
			this.mnuHelpAbout});
			this.mnuHelp.Name = "mnuHelp";
			this.mnuHelp.Size = new System.Drawing.Size(83, 24);
			this.mnuHelp.Text = "Помощь";
			// 
			// mnuHelpHelp
			// 
			this.mnuHelpHelp.Image = SmartX.Properties.Resources.Help;
			this.mnuHelpHelp.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.mnuHelpHelp.Name = "mnuHelpHelp";
			this.mnuHelpHelp.Size = new System.Drawing.Size(197, 26);
			this.mnuHelpHelp.Text = "Вызов справки";
			this.mnuHelpHelp.Click += new System.EventHandler(this.mnuContents_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(194, 6);
			// 
			// mnuHelpAbout
			// 
			this.mnuHelpAbout.Name = "mnuHelpAbout";
			this.mnuHelpAbout.Size = new System.Drawing.Size(197, 26);
			this.mnuHelpAbout.Text = "О SMARTx";
			this.mnuHelpAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// BackgroundWorker1
			// 
			this.BackgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker1_DoWork);
			// 
			// m_ToolsConnection
			// 
			this.m_ToolsConnection.Dock = System.Windows.Forms.DockStyle.None;
			this.m_ToolsConnection.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.m_ToolsConnection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cmdConnect,
			this.cmdDisconnect,
			this.toolStripSeparator25,
			this.cmdSaveWorkspace,
			this.cmdLoadWorkspace,
			this.toolStripSeparator35,
			this.cmdQuotes,
			this.cmdAlerts,
			this.cmdLogs,
			this.cmdNews,
			this.cmdIQMessages,
			this.cmdPortfInfo,
			this.cmdAddOrder});
			this.m_ToolsConnection.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.m_ToolsConnection.Location = new System.Drawing.Point(3, 0);
			this.m_ToolsConnection.MinimumSize = new System.Drawing.Size(0, 28);
			this.m_ToolsConnection.Name = "m_ToolsConnection";
			this.m_ToolsConnection.Size = new System.Drawing.Size(344, 28);
			this.m_ToolsConnection.TabIndex = 0;
			// 
			// cmdConnect
			// 
			this.cmdConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdConnect.Image = SmartX.Properties.Resources.connect;
			this.cmdConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdConnect.Name = "cmdConnect";
			this.cmdConnect.Size = new System.Drawing.Size(29, 25);
			this.cmdConnect.Text = "Установить соединение";
			this.cmdConnect.Click += new System.EventHandler(this.cmdConnect_Click);
			// 
			// cmdDisconnect
			// 
			this.cmdDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdDisconnect.Image = SmartX.Properties.Resources.disconnect;
			this.cmdDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdDisconnect.Name = "cmdDisconnect";
			this.cmdDisconnect.Size = new System.Drawing.Size(29, 25);
			this.cmdDisconnect.Text = "Разорвать соединение";
			this.cmdDisconnect.Click += new System.EventHandler(this.cmdDisconnect_Click);
			// 
			// toolStripSeparator25
			// 
			this.toolStripSeparator25.Name = "toolStripSeparator25";
			this.toolStripSeparator25.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdSaveWorkspace
			// 
			this.cmdSaveWorkspace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdSaveWorkspace.Image = SmartX.Properties.Resources.Save;
			this.cmdSaveWorkspace.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdSaveWorkspace.Name = "cmdSaveWorkspace";
			this.cmdSaveWorkspace.Size = new System.Drawing.Size(29, 25);
			this.cmdSaveWorkspace.Text = "Сохранить рабочее пространство";
			this.cmdSaveWorkspace.Click += new System.EventHandler(this.cmdSaveWorkspace_Click);
			// 
			// cmdLoadWorkspace
			// 
			this.cmdLoadWorkspace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdLoadWorkspace.Image = SmartX.Properties.Resources.Open;
			this.cmdLoadWorkspace.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdLoadWorkspace.Name = "cmdLoadWorkspace";
			this.cmdLoadWorkspace.Size = new System.Drawing.Size(29, 25);
			this.cmdLoadWorkspace.Text = "Загрузить рабочее пространство";
			this.cmdLoadWorkspace.Click += new System.EventHandler(this.cmdLoadWorkspace_Click);
			// 
			// toolStripSeparator35
			// 
			this.toolStripSeparator35.Name = "toolStripSeparator35";
			this.toolStripSeparator35.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdQuotes
			// 
			this.cmdQuotes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdQuotes.Image = SmartX.Properties.Resources.kotirovky_mx_png;
			this.cmdQuotes.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdQuotes.Name = "cmdQuotes";
			this.cmdQuotes.Size = new System.Drawing.Size(29, 25);
			this.cmdQuotes.Text = "Котировки";
			this.cmdQuotes.Click += new System.EventHandler(this.mnuCotir_Click);
			// 
			// cmdAlerts
			// 
			this.cmdAlerts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdAlerts.Image = SmartX.Properties.Resources.alerts_png;
			this.cmdAlerts.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdAlerts.Name = "cmdAlerts";
			this.cmdAlerts.Size = new System.Drawing.Size(29, 25);
			this.cmdAlerts.Text = "Алерты";
			this.cmdAlerts.Click += new System.EventHandler(this.mnuAlerts_Click);
			// 
			// cmdLogs
			// 
			this.cmdLogs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdLogs.Image = SmartX.Properties.Resources.logi_png;
			this.cmdLogs.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdLogs.Name = "cmdLogs";
			this.cmdLogs.Size = new System.Drawing.Size(29, 25);
			this.cmdLogs.Text = "Логи и события";
			this.cmdLogs.Click += new System.EventHandler(this.mnuLogsAlerts_Click);
			// 
			// cmdNews
			// 
			this.cmdNews.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdNews.Image = SmartX.Properties.Resources.flash_png;
			this.cmdNews.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdNews.Name = "cmdNews";
			this.cmdNews.Size = new System.Drawing.Size(29, 25);
			this.cmdNews.Text = "Новости";
			this.cmdNews.Click += new System.EventHandler(this.mnuNews_Click);
			// 
			// cmdIQMessages
			// 
			this.cmdIQMessages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdIQMessages.Image = SmartX.Properties.Resources.information_png;
			this.cmdIQMessages.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdIQMessages.Name = "cmdIQMessages";
			this.cmdIQMessages.Size = new System.Drawing.Size(29, 25);
			this.cmdIQMessages.Text = "Оповещения";
			this.cmdIQMessages.Click += new System.EventHandler(this.mnuIQMessages_Click);
			// 
			// cmdPortfInfo
			// 
			this.cmdPortfInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdPortfInfo.Image = (System.Drawing.Image)resources.GetObject("cmdPortfInfo.Image");
			this.cmdPortfInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdPortfInfo.Name = "cmdPortfInfo";
			this.cmdPortfInfo.Size = new System.Drawing.Size(29, 25);
			this.cmdPortfInfo.Text = "Состояние счета";
			this.cmdPortfInfo.Click += new System.EventHandler(this.cmdPortfolioInfo_Click);
			// 
			// cmdAddOrder
			// 
			this.cmdAddOrder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdAddOrder.Image = (System.Drawing.Image)resources.GetObject("cmdAddOrder.Image");
			this.cmdAddOrder.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdAddOrder.Name = "cmdAddOrder";
			this.cmdAddOrder.Size = new System.Drawing.Size(29, 25);
			this.cmdAddOrder.Text = "Ввод заявки";
			this.cmdAddOrder.Click += new System.EventHandler(this.mnuAddOrder_Click);
			// 
			// m_ToolsChartObjects
			// 
			this.m_ToolsChartObjects.Dock = System.Windows.Forms.DockStyle.None;
			this.m_ToolsChartObjects.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.m_ToolsChartObjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cmdIndicator,
			this.cmdTrendLine,
			this.cmdHorLine,
			this.cmdVertLine,
			this.cmdFibo,
			this.cmdFiboFan,
			this.cmdFiboArcs,
			this.cmdFiboExpansion,
			this.cmdFiboTimeZones,
			this.cmdRectangle,
			this.cmdText,
			this.cmdCycleLines,
			this.cmdChannel,
			this.toolStripSeparator14,
			this.cmdObjectClone});
			this.m_ToolsChartObjects.Location = new System.Drawing.Point(1124, 0);
			this.m_ToolsChartObjects.MinimumSize = new System.Drawing.Size(0, 28);
			this.m_ToolsChartObjects.Name = "m_ToolsChartObjects";
			this.m_ToolsChartObjects.Size = new System.Drawing.Size(425, 28);
			this.m_ToolsChartObjects.TabIndex = 4;
			// 
			// cmdIndicator
			// 
			this.cmdIndicator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdIndicator.Image = SmartX.Properties.Resources.m_co_indicator;
			this.cmdIndicator.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdIndicator.Name = "cmdIndicator";
			this.cmdIndicator.Size = new System.Drawing.Size(29, 25);
			this.cmdIndicator.Text = "Индикатор";
			this.cmdIndicator.Click += new System.EventHandler(this.cmdIndicator_Click);
			// 
			// cmdTrendLine
			// 
			this.cmdTrendLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdTrendLine.Image = SmartX.Properties.Resources.m_co_trendline;
			this.cmdTrendLine.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdTrendLine.Name = "cmdTrendLine";
			this.cmdTrendLine.Size = new System.Drawing.Size(29, 25);
			this.cmdTrendLine.Text = "Линия тренда";
			// 
			// cmdHorLine
			// 
			this.cmdHorLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdHorLine.Image = SmartX.Properties.Resources.m_co_horline;
			this.cmdHorLine.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdHorLine.Name = "cmdHorLine";
			this.cmdHorLine.Size = new System.Drawing.Size(29, 25);
			this.cmdHorLine.Text = "Горизонтальная линия";
			// 
			// cmdVertLine
			// 
			this.cmdVertLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdVertLine.Image = SmartX.Properties.Resources.m_co_vertline;
			this.cmdVertLine.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdVertLine.Name = "cmdVertLine";
			this.cmdVertLine.Size = new System.Drawing.Size(29, 25);
			this.cmdVertLine.Text = "вертикальная линия";
			// 
			// cmdFibo
			// 
			this.cmdFibo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdFibo.Image = SmartX.Properties.Resources.m_co_fibo;
			this.cmdFibo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdFibo.Name = "cmdFibo";
			this.cmdFibo.Size = new System.Drawing.Size(29, 25);
			this.cmdFibo.Text = "Коррекция Фибоначчи";
			// 
			// cmdFiboFan
			// 
			this.cmdFiboFan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdFiboFan.Image = SmartX.Properties.Resources.m_co_fibo_fan;
			this.cmdFiboFan.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdFiboFan.Name = "cmdFiboFan";
			this.cmdFiboFan.Size = new System.Drawing.Size(29, 25);
			this.cmdFiboFan.Text = "Веер Фибоначчи";
			// 
			// cmdFiboArcs
			// 
			this.cmdFiboArcs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdFiboArcs.Image = SmartX.Properties.Resources.m_co_fibo_arcs;
			this.cmdFiboArcs.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdFiboArcs.Name = "cmdFiboArcs";
			this.cmdFiboArcs.Size = new System.Drawing.Size(29, 25);
			this.cmdFiboArcs.Text = "Дуги Фибоначчи";
			// 
			// cmdFiboExpansion
			// 
			this.cmdFiboExpansion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdFiboExpansion.Image = SmartX.Properties.Resources.m_co_fibo_expansion;
			this.cmdFiboExpansion.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdFiboExpansion.Name = "cmdFiboExpansion";
			this.cmdFiboExpansion.Size = new System.Drawing.Size(29, 25);
			this.cmdFiboExpansion.Text = "Расширение Фибоначчи";
			// 
			// cmdFiboTimeZones
			// 
			this.cmdFiboTimeZones.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdFiboTimeZones.Image = SmartX.Properties.Resources.m_co_fibo_timezone;
			this.cmdFiboTimeZones.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdFiboTimeZones.Name = "cmdFiboTimeZones";
			this.cmdFiboTimeZones.Size = new System.Drawing.Size(29, 25);
			this.cmdFiboTimeZones.Text = "Временные зоны Фибоначчи";
			// 
			// cmdRectangle
			// 
			this.cmdRectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdRectangle.Image = SmartX.Properties.Resources.m_co_rectangle;
			this.cmdRectangle.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdRectangle.Name = "cmdRectangle";
			this.cmdRectangle.Size = new System.Drawing.Size(29, 25);
			this.cmdRectangle.Text = "Прямоугольник";
			// 
			// cmdText
			// 
			this.cmdText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdText.Image = SmartX.Properties.Resources.m_co_label;
			this.cmdText.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdText.Name = "cmdText";
			this.cmdText.Size = new System.Drawing.Size(29, 25);
			this.cmdText.Text = "Текст";
			// 
			// cmdCycleLines
			// 
			this.cmdCycleLines.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdCycleLines.Image = SmartX.Properties.Resources.m_co_cycle_lines;
			this.cmdCycleLines.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdCycleLines.Name = "cmdCycleLines";
			this.cmdCycleLines.Size = new System.Drawing.Size(29, 25);
			this.cmdCycleLines.Text = "Серия вертикальных линий";
			// 
			// cmdChannel
			// 
			this.cmdChannel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdChannel.Image = SmartX.Properties.Resources.m_co_tradingRange;
			this.cmdChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdChannel.Name = "cmdChannel";
			this.cmdChannel.Size = new System.Drawing.Size(29, 25);
			this.cmdChannel.Text = "Ценовой канал";
			// 
			// toolStripSeparator14
			// 
			this.toolStripSeparator14.Name = "toolStripSeparator14";
			this.toolStripSeparator14.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdObjectClone
			// 
			this.cmdObjectClone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdObjectClone.Image = SmartX.Properties.Resources.m_co_clone;
			this.cmdObjectClone.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdObjectClone.Name = "cmdObjectClone";
			this.cmdObjectClone.Size = new System.Drawing.Size(29, 25);
			this.cmdObjectClone.Text = "Скопировать выделенный объект";
			this.cmdObjectClone.Click += new System.EventHandler(this.cmdObjectClone_Click);
			// 
			// cmdGoToEnd
			// 
			this.cmdGoToEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdGoToEnd.Image = SmartX.Properties.Resources.m_co_gotoend;
			this.cmdGoToEnd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdGoToEnd.Name = "cmdGoToEnd";
			this.cmdGoToEnd.Size = new System.Drawing.Size(29, 25);
			this.cmdGoToEnd.Text = "В конец графика";
			this.cmdGoToEnd.Click += new System.EventHandler(this.cmdGoToEnd_Click);
			// 
			// m_ToolsChart
			// 
			this.m_ToolsChart.Dock = System.Windows.Forms.DockStyle.None;
			this.m_ToolsChart.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.m_ToolsChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cmdTimeFrame,
			this.toolStripSeparator10,
			this.cmdChartProperties,
			this.toolStripSeparator6,
			this.cmdChartToExcel,
			this.cmdChartPrint,
			this.toolStripSeparator7,
			this.cmdChartStyleCandles,
			this.cmdChartStyleBars,
			this.cmdChartStyleLine,
			this.cmdCrosshair,
			this.toolStripSeparator16,
			this.cmdBarWidthMinus,
			this.cmdBawWidthPlus,
			this.toolStripSeparator9,
			this.cmdZoomIn,
			this.cmdZoomOut,
			this.cmdVZoomIn,
			this.cmdVZoomOut,
			this.cmdVAutoScale,
			this.toolStripSeparator11,
			this.cmdGoLeft,
			this.cmdGoRight,
			this.cmdGoToEnd});
			this.m_ToolsChart.Location = new System.Drawing.Point(471, 0);
			this.m_ToolsChart.MinimumSize = new System.Drawing.Size(0, 28);
			this.m_ToolsChart.Name = "m_ToolsChart";
			this.m_ToolsChart.Size = new System.Drawing.Size(653, 28);
			this.m_ToolsChart.TabIndex = 3;
			this.m_ToolsChart.EndDrag += new System.EventHandler(this.m_ToolStrip_DragDrop);
			// 
			// cmdTimeFrame
			// 
			this.cmdTimeFrame.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdTimeFrame.Image = (System.Drawing.Image)resources.GetObject("cmdTimeFrame.Image");
			this.cmdTimeFrame.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdTimeFrame.Name = "cmdTimeFrame";
			this.cmdTimeFrame.Size = new System.Drawing.Size(111, 25);
			this.cmdTimeFrame.Text = "Таймфрейм";
			this.cmdTimeFrame.Click += new System.EventHandler(this.cmdTimeFrame_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdChartProperties
			// 
			this.cmdChartProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdChartProperties.Image = SmartX.Properties.Resources.Properties;
			this.cmdChartProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdChartProperties.Name = "cmdChartProperties";
			this.cmdChartProperties.Size = new System.Drawing.Size(29, 25);
			this.cmdChartProperties.Text = "Свойства графика";
			this.cmdChartProperties.Click += new System.EventHandler(this.cmdChartProperties_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdChartToExcel
			// 
			this.cmdChartToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdChartToExcel.Image = SmartX.Properties.Resources.excel;
			this.cmdChartToExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdChartToExcel.Name = "cmdChartToExcel";
			this.cmdChartToExcel.Size = new System.Drawing.Size(29, 25);
			this.cmdChartToExcel.Text = "Экспорт в Excel";
			this.cmdChartToExcel.Click += new System.EventHandler(this.mnuExcel_Click);
			// 
			// cmdChartPrint
			// 
			this.cmdChartPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdChartPrint.Image = SmartX.Properties.Resources.Print;
			this.cmdChartPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdChartPrint.Name = "cmdChartPrint";
			this.cmdChartPrint.Size = new System.Drawing.Size(29, 25);
			this.cmdChartPrint.Text = "Распечатать";
			this.cmdChartPrint.Click += new System.EventHandler(this.cmdPrintChart_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdChartStyleCandles
			// 
			this.cmdChartStyleCandles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdChartStyleCandles.Image = SmartX.Properties.Resources.Candles;
			this.cmdChartStyleCandles.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdChartStyleCandles.Name = "cmdChartStyleCandles";
			this.cmdChartStyleCandles.Size = new System.Drawing.Size(29, 25);
			this.cmdChartStyleCandles.Text = "Тип графика - свечи";
			this.cmdChartStyleCandles.Click += new System.EventHandler(this.cmdChartStyleCandles_Click);
			// 
			// cmdChartStyleBars
			// 
			this.cmdChartStyleBars.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdChartStyleBars.Image = SmartX.Properties.Resources.Bars_menu;
			this.cmdChartStyleBars.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdChartStyleBars.Name = "cmdChartStyleBars";
			this.cmdChartStyleBars.Size = new System.Drawing.Size(29, 25);
			this.cmdChartStyleBars.Text = "Тип графика - бары";
			this.cmdChartStyleBars.Click += new System.EventHandler(this.cmdChartStyleBars_Click);
			// 
			// cmdChartStyleLine
			// 
			this.cmdChartStyleLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdChartStyleLine.Image = SmartX.Properties.Resources.Bands;
			this.cmdChartStyleLine.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdChartStyleLine.Name = "cmdChartStyleLine";
			this.cmdChartStyleLine.Size = new System.Drawing.Size(29, 25);
			this.cmdChartStyleLine.Text = "Тип графика - линия";
			this.cmdChartStyleLine.Click += new System.EventHandler(this.cmdChartStyleLine_Click);
			// 
			// cmdCrosshair
			// 
			this.cmdCrosshair.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdCrosshair.Image = SmartX.Properties.Resources.m_col_verhorline;
			this.cmdCrosshair.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdCrosshair.Name = "cmdCrosshair";
			this.cmdCrosshair.Size = new System.Drawing.Size(29, 25);
			this.cmdCrosshair.Text = "Показать/скрыть перекрестье";
			this.cmdCrosshair.Click += new System.EventHandler(this.cmdCrosshair_Click);
			// 
			// toolStripSeparator16
			// 
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdBarWidthMinus
			// 
			this.cmdBarWidthMinus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdBarWidthMinus.Image = SmartX.Properties.Resources.BarsWM_menu;
			this.cmdBarWidthMinus.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdBarWidthMinus.Name = "cmdBarWidthMinus";
			this.cmdBarWidthMinus.Size = new System.Drawing.Size(29, 25);
			this.cmdBarWidthMinus.Text = "Уменьшить толщину бара";
			this.cmdBarWidthMinus.Click += new System.EventHandler(this.cmdBarWidthMinus_Click);
			// 
			// cmdBawWidthPlus
			// 
			this.cmdBawWidthPlus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdBawWidthPlus.Image = SmartX.Properties.Resources.BarsWP_menu;
			this.cmdBawWidthPlus.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdBawWidthPlus.Name = "cmdBawWidthPlus";
			this.cmdBawWidthPlus.Size = new System.Drawing.Size(29, 25);
			this.cmdBawWidthPlus.Text = "Увеличить толщину бара";
			this.cmdBawWidthPlus.Click += new System.EventHandler(this.cmdBawWidthPlus_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdZoomIn
			// 
			this.cmdZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdZoomIn.Image = SmartX.Properties.Resources.m_co_h_zoom_in;
			this.cmdZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdZoomIn.Name = "cmdZoomIn";
			this.cmdZoomIn.Size = new System.Drawing.Size(29, 25);
			this.cmdZoomIn.Text = "Увеличить масштаб по горизонтали";
			this.cmdZoomIn.Click += new System.EventHandler(this.cmdZoomIn_Click);
			// 
			// cmdZoomOut
			// 
			this.cmdZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdZoomOut.Image = SmartX.Properties.Resources.m_co_h_zoom_out;
			this.cmdZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdZoomOut.Name = "cmdZoomOut";
			this.cmdZoomOut.Size = new System.Drawing.Size(29, 25);
			this.cmdZoomOut.Text = "Уменьшить масштаб по горизонтали";
			this.cmdZoomOut.Click += new System.EventHandler(this.cmdZoomOut_Click);
			// 
			// cmdVZoomIn
			// 
			this.cmdVZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdVZoomIn.Image = SmartX.Properties.Resources.m_co_v_zoom_in;
			this.cmdVZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdVZoomIn.Name = "cmdVZoomIn";
			this.cmdVZoomIn.Size = new System.Drawing.Size(29, 25);
			this.cmdVZoomIn.Text = "Увеличить масштаб по вертикали";
			this.cmdVZoomIn.Click += new System.EventHandler(this.cmdVZoomIn_Click);
			// 
			// cmdVZoomOut
			// 
			this.cmdVZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdVZoomOut.Image = SmartX.Properties.Resources.m_co_v_zoom_out;
			this.cmdVZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdVZoomOut.Name = "cmdVZoomOut";
			this.cmdVZoomOut.Size = new System.Drawing.Size(29, 25);
			this.cmdVZoomOut.Text = "Уменьшить масштаб по вертикали";
			this.cmdVZoomOut.Click += new System.EventHandler(this.cmdVZoomOut_Click);
			// 
			// cmdVAutoScale
			// 
			this.cmdVAutoScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdVAutoScale.Image = SmartX.Properties.Resources.m_co_v_autoscale;
			this.cmdVAutoScale.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdVAutoScale.Name = "cmdVAutoScale";
			this.cmdVAutoScale.Size = new System.Drawing.Size(29, 25);
			this.cmdVAutoScale.Text = "Автомасштаб по вертикали";
			this.cmdVAutoScale.Click += new System.EventHandler(this.cmdVAutoScale_Click);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(6, 28);
			// 
			// cmdGoLeft
			// 
			this.cmdGoLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdGoLeft.Image = SmartX.Properties.Resources.m_co_left;
			this.cmdGoLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdGoLeft.Name = "cmdGoLeft";
			this.cmdGoLeft.Size = new System.Drawing.Size(29, 25);
			this.cmdGoLeft.Text = "Сдвинуть график влево";
			this.cmdGoLeft.Click += new System.EventHandler(this.cmdGoLeft_Click);
			// 
			// cmdGoRight
			// 
			this.cmdGoRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.cmdGoRight.Image = SmartX.Properties.Resources.m_co_right;
			this.cmdGoRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdGoRight.Name = "cmdGoRight";
			this.cmdGoRight.Size = new System.Drawing.Size(29, 25);
			this.cmdGoRight.Text = "Сдвинуть график вправо";
			this.cmdGoRight.Click += new System.EventHandler(this.cmdGoRight_Click);
			// 
			// m_ToolPanelTop
			// 
			this.m_ToolPanelTop.Controls.Add(this.m_ToolsCancelOrders);
			this.m_ToolPanelTop.Controls.Add(this.m_ToolsChart);
			this.m_ToolPanelTop.Controls.Add(this.m_ToolsChartObjects);
			this.m_ToolPanelTop.Controls.Add(this.m_ToolsInstrument);
			this.m_ToolPanelTop.Controls.Add(this.m_ToolsConnection);
			this.m_ToolPanelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_ToolPanelTop.Location = new System.Drawing.Point(0, 28);
			this.m_ToolPanelTop.MinimumSize = new System.Drawing.Size(0, 30);
			this.m_ToolPanelTop.Name = "m_ToolPanelTop";
			this.m_ToolPanelTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.m_ToolPanelTop.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.m_ToolPanelTop.Size = new System.Drawing.Size(1718, 30);
			this.m_ToolPanelTop.Resize += new System.EventHandler(this.OnToolStripContainer_PanelResize);
			// 
			// m_ToolsCancelOrders
			// 
			this.m_ToolsCancelOrders.Dock = System.Windows.Forms.DockStyle.None;
			this.m_ToolsCancelOrders.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.m_ToolsCancelOrders.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuCancelAll,
			this.mnuCancelBuy,
			this.mnuCancelSell});
			this.m_ToolsCancelOrders.Location = new System.Drawing.Point(1549, 0);
			this.m_ToolsCancelOrders.MinimumSize = new System.Drawing.Size(0, 28);
			this.m_ToolsCancelOrders.Name = "m_ToolsCancelOrders";
			this.m_ToolsCancelOrders.Size = new System.Drawing.Size(169, 28);
			this.m_ToolsCancelOrders.TabIndex = 9;
			this.m_ToolsCancelOrders.EndDrag += new System.EventHandler(this.m_ToolStrip_DragDrop);
			// 
			// mnuCancelAll
			// 
			this.mnuCancelAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.mnuCancelAll.Image = (System.Drawing.Image)resources.GetObject("mnuCancelAll.Image");
			this.mnuCancelAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuCancelAll.Name = "mnuCancelAll";
			this.mnuCancelAll.Size = new System.Drawing.Size(132, 25);
			this.mnuCancelAll.Text = "Снять Все заявки";
			this.mnuCancelAll.Click += new System.EventHandler(this.mnuCancel_Click);
			// 
			// mnuCancelBuy
			// 
			this.mnuCancelBuy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.mnuCancelBuy.Image = (System.Drawing.Image)resources.GetObject("mnuCancelBuy.Image");
			this.mnuCancelBuy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuCancelBuy.Name = "mnuCancelBuy";
			this.mnuCancelBuy.Size = new System.Drawing.Size(144, 24);
			this.mnuCancelBuy.Text = "Снять Все Покупки";
			this.mnuCancelBuy.Click += new System.EventHandler(this.mnuCancel_Click);
			// 
			// mnuCancelSell
			// 
			this.mnuCancelSell.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.mnuCancelSell.Image = (System.Drawing.Image)resources.GetObject("mnuCancelSell.Image");
			this.mnuCancelSell.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuCancelSell.Name = "mnuCancelSell";
			this.mnuCancelSell.Size = new System.Drawing.Size(150, 24);
			this.mnuCancelSell.Text = "Снять Все Продажи";
			this.mnuCancelSell.Click += new System.EventHandler(this.mnuCancel_Click);
			// 
			// m_ToolsInstrument
			// 
			this.m_ToolsInstrument.Dock = System.Windows.Forms.DockStyle.None;
			this.m_ToolsInstrument.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.m_ToolsInstrument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cmdInstrumentChange});
			this.m_ToolsInstrument.Location = new System.Drawing.Point(347, 0);
			this.m_ToolsInstrument.MinimumSize = new System.Drawing.Size(0, 28);
			this.m_ToolsInstrument.Name = "m_ToolsInstrument";
			this.m_ToolsInstrument.Size = new System.Drawing.Size(124, 28);
			this.m_ToolsInstrument.TabIndex = 5;
			this.m_ToolsInstrument.EndDrag += new System.EventHandler(this.m_ToolStrip_DragDrop);
			// 
			// cmdInstrumentChange
			// 
			this.cmdInstrumentChange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdInstrumentChange.Image = (System.Drawing.Image)resources.GetObject("cmdInstrumentChange.Image");
			this.cmdInstrumentChange.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdInstrumentChange.Name = "cmdInstrumentChange";
			this.cmdInstrumentChange.Size = new System.Drawing.Size(111, 25);
			this.cmdInstrumentChange.Text = "Инструмент";
			this.cmdInstrumentChange.Click += new System.EventHandler(this.cmdInstrumentChange_Click);
			// 
			// cmdTabChange
			// 
			this.cmdTabChange.Name = "cmdTabChange";
			this.cmdTabChange.Size = new System.Drawing.Size(23, 23);
			// 
			// DockTabControl
			// 
			this.DockTabControl.AllowTabReorder = true;
			this.DockTabControl.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
			this.DockTabControl.Controls.Add(this.m_TabTrPanel);
			this.DockTabControl.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.DockTabControl.Location = new System.Drawing.Point(23, 71);
			this.DockTabControl.Name = "DockTabControl";
			this.DockTabControl.Padding = new System.Windows.Forms.Padding(4, 30, 4, 4);
			this.DockTabControl.Palette.Border = System.Drawing.Color.FromArgb(150, 150, 150);
			this.DockTabControl.Palette.Caption = System.Drawing.Color.FromArgb(86, 86, 86);
			this.DockTabControl.Palette.CaptionText = System.Drawing.Color.FromArgb(255, 255, 255);
			this.DockTabControl.Palette.CheckedDark = System.Drawing.Color.FromArgb(255, 235, 198);
			this.DockTabControl.Palette.CheckedLight = System.Drawing.Color.FromArgb(255, 192, 69);
			this.DockTabControl.Palette.Control = System.Drawing.Color.FromArgb(230, 230, 230);
			this.DockTabControl.Palette.ControlBorder = System.Drawing.Color.FromArgb(180, 180, 180);
			this.DockTabControl.Palette.ControlDark = System.Drawing.Color.FromArgb(225, 225, 225);
			this.DockTabControl.Palette.ControlLight = System.Drawing.Color.FromArgb(255, 255, 255);
			this.DockTabControl.Palette.ControlText = System.Drawing.Color.FromArgb(0, 0, 0);
			this.DockTabControl.Palette.Highlight = System.Drawing.Color.FromArgb(255, 158, 0);
			this.DockTabControl.Palette.HighlightDark = System.Drawing.Color.FromArgb(255, 174, 46);
			this.DockTabControl.Palette.HighlightLight = System.Drawing.Color.FromArgb(255, 236, 201);
			this.DockTabControl.Palette.HighlightText = System.Drawing.Color.FromArgb(0, 0, 0);
			this.DockTabControl.Palette.Menu = System.Drawing.Color.FromArgb(255, 255, 255);
			this.DockTabControl.Palette.MenuText = System.Drawing.Color.FromArgb(0, 0, 0);
			this.DockTabControl.Palette.PressedDark = System.Drawing.Color.FromArgb(255, 192, 69);
			this.DockTabControl.Palette.PressedLight = System.Drawing.Color.FromArgb(255, 235, 198);
			this.DockTabControl.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Gray;
			this.DockTabControl.Palette.SecondaryBorder = System.Drawing.Color.FromArgb(250, 250, 250);
			this.DockTabControl.Palette.SelectedBorder = System.Drawing.Color.FromArgb(180, 180, 180);
			this.DockTabControl.Palette.Window = System.Drawing.Color.FromArgb(245, 245, 245);
			this.DockTabControl.Palette.WindowText = System.Drawing.Color.FromArgb(0, 0, 0);
			this.DockTabControl.Selectable = true;
			this.DockTabControl.SelectedIndex = 0;
			this.DockTabControl.Size = new System.Drawing.Size(688, 322);
			this.DockTabControl.TabFitMode = Nevron.UI.WinForm.Controls.TabFitMode.ShrinkShowScrollButtons;
			this.DockTabControl.TabIndex = 13;
			this.DockTabControl.SelectedTabChanged += new System.EventHandler(this.DockTabControl_SelectedIndexChanged);
			this.DockTabControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DockTabControl_MouseClick);
			// 
			// m_TabTrPanel
			// 
			this.m_TabTrPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TabTrPanel.Location = new System.Drawing.Point(4, 30);
			this.m_TabTrPanel.Name = "m_TabTrPanel";
			this.m_TabTrPanel.Size = new System.Drawing.Size(680, 288);
			this.m_TabTrPanel.TabIndex = 0;
			this.m_TabTrPanel.Text = "Торговля";
			this.m_TabTrPanel.Visible = false;
			this.m_TabTrPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DockTabControl_MouseClick);
			// 
			// m_ToolPanelLeft
			// 
			this.m_ToolPanelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_ToolPanelLeft.Location = new System.Drawing.Point(0, 58);
			this.m_ToolPanelLeft.Name = "m_ToolPanelLeft";
			this.m_ToolPanelLeft.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.m_ToolPanelLeft.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.m_ToolPanelLeft.Size = new System.Drawing.Size(0, 742);
			this.m_ToolPanelLeft.Resize += new System.EventHandler(this.OnToolStripContainer_PanelResize);
			// 
			// frmMain
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(1718, 800);
			this.Controls.Add(this.DockTabControl);
			this.Controls.Add(this.m_ToolPanelLeft);
			this.Controls.Add(this.m_ToolPanelTop);
			this.Controls.Add(this.m_MainMenu);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.m_MainMenu;
			this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.Name = "frmMain";
			this.Text = "SMARTx";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.m_MainMenu.ResumeLayout(false);
			this.m_MainMenu.PerformLayout();
			this.m_ToolsConnection.ResumeLayout(false);
			this.m_ToolsConnection.PerformLayout();
			this.m_ToolsChartObjects.ResumeLayout(false);
			this.m_ToolsChartObjects.PerformLayout();
			this.m_ToolsChart.ResumeLayout(false);
			this.m_ToolsChart.PerformLayout();
			this.m_ToolPanelTop.ResumeLayout(false);
			this.m_ToolPanelTop.PerformLayout();
			this.m_ToolsCancelOrders.ResumeLayout(false);
			this.m_ToolsCancelOrders.PerformLayout();
			this.m_ToolsInstrument.ResumeLayout(false);
			this.m_ToolsInstrument.PerformLayout();
			this.DockTabControl.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
