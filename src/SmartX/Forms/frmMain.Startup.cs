/*
 * Builds the main terminal window and wires its startup behaviour. The constructor clamps timer
 * settings, registers a render-queue callback and two message filters, puts a dock panel in the
 * first desktop tab, and wires the tab context menu, chart-object buttons and language menu.
 * InitializeComponent2 then sets every localized caption. Order matters: designer controls exist
 * only after InitializeComponent, and the tab menu items must exist before InitializeComponent2
 * gives them captions. PerformReconnect drops any open connection, marking why, then connects
 * again and shows a wait dialog if the link is still down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartAssembly.Attributes;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects;
using SmartX.Controls.BranoRel.Analysis.Chart.Objects.Fibonacci;
using SmartX.Controls.TableControl;
using SmartX.Notifications;
using SmartX.Properties;

namespace SmartX.Forms;

internal partial class frmMain : TerminalForm
{
	private readonly object locker = new object();

	private readonly SXNotificationDispatcher notificationDispatcher = new SXNotificationDispatcher();

	/// <summary>
	/// Starts at DateTime.MinValue, so any real time compares as later than it.
	/// </summary>
	private DateTime lastDisconnect = DateTime.MinValue;

	public ctlConnectionInfo connectionInfo = new ctlConnectionInfo();

	public ColorScheme CurrentColorScheme = (ColorScheme)4;

	private IntPtr handle = IntPtr.Zero;

	private ContextMenuStrip contextMenuTabs = new ContextMenuStrip();

	private ToolStripStatusLabel mainMenuServerInfo = new ToolStripStatusLabel();

	private List<OtherStrips> _otherStrips = new List<OtherStrips>();

	public frmMain()
	{
		Program.MainForm = this;
		// Both settings are clamped to 1..10: a stored 0 becomes 1, 25 becomes 10, and 4 stays 4.
		guiTimerMultiplier = Math.Max(1, Math.Min(Settings.Default.GuiTimerMultiplier, 10));
		connectionCheckPeriodSec = Math.Max(1, Math.Min(Settings.Default.ServerCheckPeriodSec, 10));
		// The index returned by the render queue identifies OnMainTimerWorkInternal there and is
		// kept in globalTimerCommandIndex.
		globalTimerCommandIndex = Program.renderQueue.RegisterRenderCommand(OnMainTimerWorkInternal);
		Application.AddMessageFilter(new MessageFilter());
		// FormGlobalMouseAction is subscribed before the filter is added, so no filtered mouse
		// message is raised without a handler.
		GlobalMouseHandler globalMouseHandler = new GlobalMouseHandler();
		globalMouseHandler.FormGlobalMouseAction += FormGlobalMouseAction;
		Application.AddMessageFilter(globalMouseHandler);
		// Creates the designer controls; DockTabControl, the menus and the toolbars used below are
		// only usable after this call.
		InitializeComponent();
		DockTabControl.Dock = DockStyle.Fill;
		IsMdiContainer = true;
		// The desktops show their documents in their own dock panels (DockingWindow style), so the
		// MDI client area stays hidden; under Mono it would be drawn over the desktop tabs.
		foreach (MdiClient mdiClient in Controls.OfType<MdiClient>())
			mdiClient.Visible = false;
		// The dock panel fills the first tab page, and its ActiveContentChanged event goes to
		// m_DockManager_ActiveContentChanged.
		DockPanel val = new DockPanel();
		DockTabControl.TabPages[0].Controls.Add(val);
		val.ActiveAutoHideContent = null;
		val.DocumentStyle = DocumentStyle.DockingWindow;
		val.Dock = DockStyle.Fill;
		val.DockBackColor = SystemColors.ControlDark;
		val.Location = new Point(4, 2);
		val.Margin = new Padding(0);
		val.Name = "m_DockManager";
		val.TabIndex = 6;
		val.ActiveContentChanged += m_DockManager_ActiveContentChanged;
		// The three tab menu items must exist before InitializeComponent2 runs, since it assigns
		// them longer captions that replace these.
		cmd_add = new ToolStripMenuItem
		{
			Text = L.T("Добавить"),
			Tag = "Add",
			ForeColor = NUIManager.Palette.MenuText
		};
		cmd_add.Click += AddNewTab;
		cmd_ren = new ToolStripMenuItem
		{
			Text = L.T("Переименовать"),
			Tag = "Rename",
			ForeColor = NUIManager.Palette.MenuText
		};
		cmd_ren.Click += RenameTab;
		cmd_del = new ToolStripMenuItem
		{
			Text = L.T("Удалить"),
			Tag = "Del",
			ForeColor = NUIManager.Palette.MenuText
		};
		cmd_del.Click += DeleteTab;
		contextMenuTabs.Items.AddRange(new ToolStripItem[3] { cmd_add , cmd_ren , cmd_del });
		// Only when the first child of DockTabControl is an NTabStrip do mouse-up events on the
		// strip reach DockTabControl_MouseClick; otherwise nothing here attaches the handler.
		if (DockTabControl.Controls[0] is NTabStrip ns)
		{
			ns.MouseUp += DockTabControl_MouseClick;
		}
		// Runs after cmd_add, cmd_ren and cmd_del are created, because it sets their Text.
		InitializeComponent2();
		logView = new ctlLogView();
		ctlData = new ctlData();
		iqMessages = new ctlIQMessages();
		LoadTimeFrames();
		contextMenuTabs.Renderer = new NStyleRenderer();
		m_MainMenu.Renderer = new NStyleRenderer();
		// Under Mono a menu's drop-downs keep the manager's renderer: they take the menu's whenever it opens.
		m_MainMenu.MenuActivate += (s, e) => SetForeColors(m_MainMenu);
		m_ToolPanelTop.Renderer = new NStyleRenderer();
		m_ToolPanelLeft.Renderer = new NStyleRenderer();
		m_ToolsChart.Renderer = new NStyleRenderer();
		m_ToolsChartObjects.Renderer = new NStyleRenderer();
		m_ToolsConnection.Renderer = new NStyleRenderer();
		m_ToolsInstrument.Renderer = new NStyleRenderer();
		m_ToolsCancelOrders.Renderer = new NStyleRenderer();
		UpdatePlugInButtons(false);
		// Each of the twelve chart-object buttons holds the Type of a chart object in its Tag, and
		// all twelve share the click handler cmdChartObject_Click.
		cmdTrendLine.Tag = typeof(ChartObjectTrendLine);
		cmdHorLine.Tag = typeof(ChartObjectHorizontalLine);
		cmdVertLine.Tag = typeof(ChartObjectVerticalLine);
		cmdFibo.Tag = typeof(ChartObjectFiboRetracement);
		cmdFiboArcs.Tag = typeof(ChartObjectFiboArcs);
		cmdFiboFan.Tag = typeof(ChartObjectFiboFan);
		cmdFiboExpansion.Tag = typeof(ChartObjectFiboExpansion);
		cmdFiboTimeZones.Tag = typeof(ChartObjectFiboTimeZones);
		cmdRectangle.Tag = typeof(ChartObjectRectagle);
		cmdText.Tag = typeof(ChartObjectLabel);
		cmdCycleLines.Tag = typeof(ChartObjectCycleLines);
		cmdChannel.Tag = typeof(ChartObjectPriceChannel);
		cmdTrendLine.Click += cmdChartObject_Click;
		cmdHorLine.Click += cmdChartObject_Click;
		cmdVertLine.Click += cmdChartObject_Click;
		cmdFibo.Click += cmdChartObject_Click;
		cmdFiboArcs.Click += cmdChartObject_Click;
		cmdFiboFan.Click += cmdChartObject_Click;
		cmdFiboExpansion.Click += cmdChartObject_Click;
		cmdFiboTimeZones.Click += cmdChartObject_Click;
		cmdRectangle.Click += cmdChartObject_Click;
		cmdText.Click += cmdChartObject_Click;
		cmdCycleLines.Click += cmdChartObject_Click;
		cmdChannel.Click += cmdChartObject_Click;
		// The menu item and the toolbar button for messages are both shown or hidden by the same
		// WhiteLabel flag.
		mnuIQMessages.Visible=WhiteLabel.Show_IQMessage;
		cmdIQMessages.Visible=WhiteLabel.Show_IQMessage;
		// Adds one menu item per loaded language, with the language id as Tag; only the en-US
		// culture gets a flag image.
		foreach (PelraTro.Lang.LangInfo item in PelraTro.Lang.LangLoader.Languages)
		{
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem
			{
				Text = item.DisplayName,
				Tag = item.LangId,
				Image = ((item.Culture == "en-US") ? SmartX.Properties.Resources.en_lang : null)
			};
			toolStripMenuItem.Click += mnuSwitchCulture_Click;
			mnuSwithCulture.DropDownItems.Add(toolStripMenuItem);
		}
		// The Russian item is built by hand with Tag set to the boxed int 0, the form
		// mnuSwitchCulture_Click unboxes, and Insert(0) puts it first in the list.
		ToolStripMenuItem russianItem = new ToolStripMenuItem
		{
			Text = "Русский",
			Tag = 0,
			Image = SmartX.Properties.Resources.ru_lang
		};
		russianItem.Click += mnuSwitchCulture_Click;
		mnuSwithCulture.DropDownItems.Insert(0, russianItem);
		// The language menu appears only when at least one extra language is loaded; with none,
		// the menu holding only the Russian item stays hidden.
		mnuSwithCulture.Visible = PelraTro.Lang.LangLoader.LanguagesCount > 0;
		cmdDisconnect.Enabled = false;
		m_MainMenu.ShowItemToolTips = true;
		m_MainMenu.AutoSize = false;
		UpdateStyle(true);
		// The updater check waits for the Shown event, so it runs once the window is on screen
		// instead of during construction.
		Shown += FrmMain_Shown;
	}

	/// <summary>
	/// Starts the updater only when NeedStartUpdater returns true.
	/// </summary>
	private void FrmMain_Shown(object sender, EventArgs e)
	{
		if (NeedStartUpdater())
		{
			StartUpdater();
		}
	}

	private void mnuSwitchCulture_Click(object sender, EventArgs e)
	{
		// Only a menu item with a non-null Tag switches the language; the Tag is unboxed to int
		// and passed to L.SetLanguage with false.
		if (sender is ToolStripMenuItem { Tag: not null } toolStripMenuItem)
		{
			int langId = (int)toolStripMenuItem.Tag;
			L.SetLanguage(langId, false);
		}
	}

	private void InitializeComponent2()
	{
		// Each button caption is run through L.T while the manager is unregistered, then the
		// manager is registered again, so message boxes use the current language.
		MessageBoxManager.Unregister();
		MessageBoxManager.Yes = L.T("Да");
		MessageBoxManager.OK = L.T("ОК");
		MessageBoxManager.Abort = L.T("Прервать");
		MessageBoxManager.Cancel = L.T("Отмена");
		MessageBoxManager.Ignore = L.T("Игонрировать");
		MessageBoxManager.No = L.T("Нет");
		MessageBoxManager.Retry = L.T("Повторить");
		MessageBoxManager.Register();
		// Every caption below is looked up through L.T using the Russian text as its key, so the
		// menus and toolbars follow the selected language.
		mnuFile.Text = L.T("Файл");
		mnuNewWorkspace.Text = L.T("Новое рабочее пространство");
		mnuFileSave.Text = L.T("Сохранить рабочее пространство");
		mnuFileSaveAs.Text = L.T("Сохранить рабочее пространство как");
		mnuFileLoad.Text = L.T("Загрузить рабочее пространство");
		mnuFileWorkspaces.Text = L.T("Рабочие пространства");
		mnuFileClose.Text = L.T("Выход");
		mnuView.Text = L.T("Вид");
		mnuStyle.Text = L.T("Стиль программы");
		mnuToolBars.Text = L.T("Панели инструментов");
		mnuSwithCulture.Text = L.T("Язык интерфейса");
		mnuToolBarsConnection.Text = L.T("Основные");
		mnuToolBarsWorkspace.Text = L.T("Рабочее пространство");
		mnuToolBarsWindows.Text = L.T("Окна");
		mnuToolBarsChart.Text = L.T("График");
		mnuToolBarsChartObjects.Text = L.T("Графические объекты");
		mnuToolBarsInstrument.Text = L.T("Выбор инструмента");
		mnuToolBarsPortfolio.Text = L.T("Выбор портфеля");
		mnuCancelAll.Text = L.T("Снять Все заявки");
		mnuCancelBuy.Text = L.T("Снять Все Покупки");
		mnuCancelSell.Text = L.T("Снять Все Продажи");
		mnuCancelOrders.Text = L.T("Массовая отмена заявок");
		mnuQuotes.Text = L.T("Котировки");
		mnuAlerts.Text = L.T("Алерты");
		mnu_Logs.Text = L.T("Логи и события");
		mnuNews.Text = L.T("Новости");
		mnuIQMessages.Text=L.T("Оповещения");
		mnuAccount.Text = L.T("Счет");
		mnuOrder.Text = L.T("Ввод заявки");
		mnuPortfInfo.Text = L.T("Состояние счета");
		mnuChart.Text = L.T("График");
		mnuChartCreate.Text = L.T("Новый график");
		mnuChartProperties.Text = L.T("Свойства графика");
		mnuSaveChartTemplate.Text = L.T("Сохранить заготовку графика");
		mnuChartLoadTemplate.Text = L.T("Применить заготовку графика");
		mnuSaveChartImage.Text = L.T("Сохранить график как изображение");
		// The export caption comes from FormatHelper.ExportNameApp rather than from L.T.
		mnuChartExportExcel.Text = FormatHelper.ExportNameApp();
		mnuChartPrint.Text = L.T("Распечатать график");
		MnuChartCandles.Text = L.T("Тип графика - Свечи");
		mnuChartBars.Text = L.T("Тип графика - Бары");
		mnuChartLine.Text = L.T("Тип графика - Линия");
		mnuChartHZoomIn.Text = L.T("Увеличить масштаб по горизонтали");
		mnuChartHZoomOut.Text = L.T("Уменьшить масштаб по горизонтали");
		mnuChartVZoomIn.Text = L.T("Увеличить масштаб по вертикали");
		mnuChartVZoomOut.Text = L.T("Уменьшить масштаб по вертикали");
		mnuChartVAutoScale.Text = L.T("Автомасштаб по вертикали");
		mnuChartGoLeft.Text = L.T("Сдвинуть график влево");
		mnuChartGoRight.Text = L.T("Сдвинуть график вправо");
		mnuChartGoToEnd.Text = L.T("В конец графика");
		mnuObjectClone.Text = L.T("Скопировать выделенный объект");
		mnuPreferences.Text = L.T("Настройки");
		mnuSettingsCommon.Text = L.T("Общие настройки");
		mnuSettingsConnection.Text = L.T("Соединение");
		mnuSettingsDesign.Text = L.T("Оформление");
		mnuSettingsChart.Text = L.T("График");
		mnuSettingsTrade.Text = L.T("Торговля");
		mnuSettingsRisks.Text = L.T("Риски");
		mnuSettingsStopMarket.Text = L.T("Приказы Стоп/Маркет");
		mnuSettingsStakanTrade.Text = L.T("Торговля по стакану");
		mnuSettingsHotKey.Text = L.T("Горячие клавиши");
		mnuSettingsSounds.Text = L.T("Звуки");
		mnuPlugIns.Text = L.T("Расширения");
		mnuHelp.Text = L.T("Помощь");
		mnuHelpHelp.Text = L.T("Вызов справки");
		// The About caption joins a translated prefix with WhiteLabel.ProductName, so it names the
		// product configured for this build.
		mnuHelpAbout.Text = L.T("О ") + WhiteLabel.ProductName;
		cmdIndicator.Text = L.T("Индикатор");
		cmdTrendLine.Text = L.T("Линия тренда");
		cmdHorLine.Text = L.T("Горизонтальная линия");
		cmdVertLine.Text = L.T("Вертикальная линия");
		cmdFibo.Text = L.T("Коррекция Фибоначчи");
		cmdFiboFan.Text = L.T("Веер Фибоначчи");
		cmdFiboArcs.Text = L.T("Дуги Фибоначчи");
		cmdFiboExpansion.Text = L.T("Расширение Фибоначчи");
		cmdFiboTimeZones.Text = L.T("Временные зоны Фибоначчи");
		cmdRectangle.Text = L.T("Прямоугольник");
		cmdChannel.Text = L.T("Канал");
		cmdText.Text = L.T("Текст");
		cmdCycleLines.Text = L.T("Серия вертикальных линий");
		cmdObjectClone.Text = L.T("Скопировать выделенный объект");
		cmdGoToEnd.Text = L.T("В конец графика");
		cmdSaveWorkspace.Text = L.T("Сохранить рабочее пространство");
		cmdLoadWorkspace.Text = L.T("Загрузить рабочее пространство");
		cmdTimeFrame.Text = L.T("Таймфрейм");
		cmdChartProperties.Text = L.T("Свойства графика");
		cmdChartToExcel.Text = FormatHelper.ExportNameApp();
		cmdChartPrint.Text = L.T("Распечатать");
		cmdChartStyleCandles.Text = L.T("Тип графика - свечи");
		cmdChartStyleBars.Text = L.T("Тип графика - бары");
		cmdChartStyleLine.Text = L.T("Тип графика - линия");
		cmdCrosshair.Text = L.T("Показать/скрыть перекрестье");
		cmdBarWidthMinus.Text = L.T("Уменьшить толщину бара");
		cmdBawWidthPlus.Text = L.T("Увеличить толщину бара");
		cmdZoomIn.Text = L.T("Увеличить масштаб по горизонтали");
		cmdZoomOut.Text = L.T("Уменьшить масштаб по горизонтали");
		cmdVZoomIn.Text = L.T("Увеличить масштаб по вертикали");
		cmdVZoomOut.Text = L.T("Уменьшить масштаб по вертикали");
		cmdVAutoScale.Text = L.T("Автомасштаб по вертикали");
		cmdGoLeft.Text = L.T("Сдвинуть график влево");
		cmdGoRight.Text = L.T("Сдвинуть график вправо");
		cmdConnect.Text = L.T("Установить соединение");
		cmdDisconnect.Text = L.T("Разорвать соединение");
		cmdQuotes.Text = L.T("Котировки");
		cmdAlerts.Text = L.T("Алерты");
		cmdLogs.Text = L.T("Логи и события");
		cmdNews.Text = L.T("Новости");
		cmdIQMessages.Text=L.T("Оповещения");
		cmdPortfInfo.Text = L.T("Состояние счета");
		cmdAddOrder.Text = L.T("Ввод заявки");
		cmdInstrumentChange.Text = L.T("Инструмент");
		toolStripMenuItemAllMyOrders.Text = L.T("Все заявки");
		toolStripMenuItemAllMyTrades.Text = L.T("Все сделки");
		toolStripMenuItemAllMyOpenPos.Text = L.T("Все откр. позиции");
		toolStripMenuItemAllMyClosePos.Text = L.T("Все закр. позиции");
		// These captions replace the shorter ones given to the tab menu items in the constructor.
		cmd_add.Text = L.T("Добавить рабочий стол");
		cmd_ren.Text = L.T("Переименовать рабочий стол");
		cmd_del.Text = L.T("Удалить рабочий стол");
		mnuTabs.Text = L.T("Рабочие столы");
		mnuToolBarsTabAdd.Text = L.T("Добавить рабочий стол");
		mnuToolBarsTabRename.Text = L.T("Переименовать рабочий стол");
		mnuToolBarsTabDel.Text = L.T("Удалить рабочий стол");
		mnuInstallPlugins.Text = L.T("Управление расширениями");
	}

	/// <summary>
	/// Disconnects first when connected, then always calls SafeConnect; on a connected client the
	/// result is a full drop and reconnect.
	/// </summary>
	internal void PerformReconnect()
	{
		if (Program.DataManager.Connected)
		{
			// Set before Disconnect, so any code that reads mClosedByUser while the link drops
			// sees Reconnect and not No.
			mClosedByUser = ClosedByUser.Reconnect;
			Program.dataManagerInternal.Disconnect();
		}
		else
		{
			// With no live connection, nothing is dropped, and the reason is reset to No before
			// connecting.
			mClosedByUser = ClosedByUser.No;
		}
		// Cleared before SafeConnect; if the flag is true once SafeConnect returns, the wait
		// dialog below is skipped.
		connectCancelClick = false;
		Program.dataManagerInternal.SafeConnect();
		// The wait dialog opens only when the attempt was not cancelled and the data manager is
		// still not connected.
		if (!connectCancelClick && !Program.DataManager.Connected)
		{
			frmDataLogin.ShowWait();
		}
	}
}
