/*
 * Builds and shows the modal preferences dialog, whose tabs group general, connection, appearance,
 * chart, trading, risk, order book, hot key, auto-stop and take-profit settings. The constructor
 * first runs InitializeComponent, then InitializeComponent2. InitializeComponent2 empties the
 * option combo boxes and passes every caption, tooltip and list entry through L.T. It also refills
 * the fixed lists and seeds the default-portfolio controls from Settings.Default. The constructor
 * then attaches three tooltips to the components container and applies the shared NUIManager
 * palette. Callers open the form through showDialog, which picks the starting tab before the modal
 * loop begins.
 */
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.RiskManager;
using SmartX.Controls;
using SmartX.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace SmartX.Forms
{
    public partial class FrmPreferences : frmDialog
    {
        // Rows of the risk, portfolio-loss and custom-connection grids, refilled on every OnLoad.
        private BindingList<RiskSettings> settingsRisk;
        private BindingList<PortfolioLoss> portfLoss;
        private BindingList<SmartXConnectionInfo> ConnectionItems;

        // Risk row the dragged row would land on (-1: none); a risk grid cell is being edited.
        private int currentDragRow = -1;
        private bool tableOnedit;

        // Tooltips of the three order-form pictures.
        private ToolTip ttpLooser;
        private ToolTip ttpPro;
        private ToolTip ttpLite;

        /// <summary>
        /// Leaves the form fully captioned and styled but with no tab chosen for display;
        /// showDialog makes that choice each time the dialog is opened.
        /// </summary>
        public FrmPreferences()
        {
            // Must come first: InitializeComponent2 writes to the controls InitializeComponent
            // creates, so swapping the two calls would make the first Clear call hit a null
            // reference.
            InitializeComponent();
            // Runs before the grids are bound in OnLoad, so the position-based risk headers are
            // left to the columns' own names.
            InitializeComponent2();

            // The ToolTip(IContainer) constructor adds each tooltip to components, so disposing
            // that container also disposes the tooltips. The container must be non-null at this
            // point or the constructor throws ArgumentNullException.
            ttpLooser = new ToolTip(components);
            ttpPro = new ToolTip(components);
            ttpLite = new ToolTip(components);

            // The form takes the palette held by NUIManager rather than one of its own. It
            // therefore matches the other Nevron-styled windows that use that same palette.
            this.Palette = NUIManager.Palette;
        }

        /// <summary>
        /// Sets every user-visible text of the dialog and fills the fixed option lists. Apart from
        /// the two default-portfolio controls, it reads no stored preference. It shapes what the
        /// controls offer, not which option is selected in them.
        /// </summary>
        private void InitializeComponent2()
        {
            // Clearing first leaves each list with exactly the entries added further down: nothing
            // from the designer, and no duplicates if this ever runs again.
            // nComboBoxDefaultPortfolio is not cleared here and keeps any items it already had.
            this.nComboBoxVolumeInLots.Items.Clear();
            this.nComboBoxFormCaption.Items.Clear();
            this.nComboBoxSetLotType.Items.Clear();
            this.nComboBoxOrderbookType.Items.Clear();
            this.nComboBoxCursorPosition.Items.Clear();
            this.nComboBoxExportApp.Items.Clear();

            // Each caption is whatever L.T returns for a fixed source text. This overwrites the
            // Text set in the designer, so changing what a control shows means changing the
            // argument here.
            m_TabBasicSettings.Text = L.T("Общие");
            
            this.nGrouper23.HeaderItem.Text = L.T("Звуковое оформление");
            cbxIQMessageSound.Text = L.T("Проигрывать звук при получении IQ-сообщения");
            cbxDealSound.Text = L.T("Проигрывать звук при совершении сделки");
            label86.Text = L.T("Расположение звукового файла Alert");
            rbtMessagesToWindow.Text = L.T("показывать в виде окон");
            label35.Text = L.T("Мин.объем сделки, по умолчанию:");
            rbtMessagesToLog.Text = L.T("выводить в окно \"Логи и события\"");
            label80.Text = L.T("Выделять котировки, которые не обновлялись"); 
            label89.Text = L.T("минут");
            
            this.nGrouper28.HeaderItem.Text = L.T("Глобальные настройки");
            cbAutoSaveWorkspace.Text = L.T("Автосохранение рабочего пространства");
            cbDomTrading.Text = L.T("Разрешить торговлю в стакане");

            m_TabConnection.Text = L.T("Соединение");

            this.nGrouper21.HeaderItem.Text = L.T("Автоматическое пересоединение");
            this.cbxAutoReconnect.Text = L.T("Автоматически восстанавливать соединение");
            this.cbSaveLogin.Text = L.T("Запоминать логин при входе");
            this.label85.Text = L.T("секунд");
            this.label84.Text = L.T("попыток соединения с интервалом");
            this.label83.Text = L.T("Совершать не более");
            
            this.nGrouper1.HeaderItem.Text = L.T("Настройки соединения");
            
            this.nButtonTestConnection.Text = L.T("Соединиться с выбранным сервером");
            this.lblPassword.Text = L.T("Пароль");
            this.label3.Text = L.T("Логин");
            
            this.m_TabAppearance.Text = L.T("Оформление");

            this.nGrouper20.HeaderItem.Text = L.T("Сделки");
            this.label79.Text = L.T("В графиках");
            
            this.nGrouper5.HeaderItem.Text = L.T("Размер шрифта");
            this.label78.Text = L.T("В таблицах");

            
            this.nGrouperColor.HeaderItem.Text = L.T("Лента сделок и стакан");
            this.nGrouperColor.Text = L.T("Цвета ленты сделок и стакана");
            this.label4.Text = L.T("Предложение");
            this.DownPriceLabel.Text = L.T("Снижение цены");
            this.label5.Text = L.T("Свои покупки");
            this.HighLabel.Text = L.T("Максимум цены");
            this.label6.Text = L.T("Спрос");
            this.UpPriceLabel.Text = L.T("Увеличение цены");
            this.label7.Text = L.T("Свои продажи");
            this.LowLabel.Text = L.T("Минимум цены");

            this.nGrouper4.HeaderItem.Text = L.T("Заявки");
            this.label13.Text = L.T("Продажа");
            this.label8.Text = L.T("Част. исполн.");
            this.label15.Text = L.T("Покупка");
            this.label9.Text = L.T("Исполненная");
            this.label17.Text = L.T("Условная");
            this.label10.Text = L.T("Активная");
            this.label12.Text = L.T("Отклоненная");
            this.label11.Text = L.T("Отмененная");
            this.label100.Text = L.T("Отмененная");
            this.label101.Text = L.T("Корректирующая");
            this.label87.Text = L.T("Цены спреда");
            this.label105.Text = L.T("Цена аукциона");
            this.label107.Text = L.T("Разреж.уровни");

            this.nGrouper6.HeaderItem.Text = L.T("Котировки и позиции");
            this.label14.Text = L.T("Отрицательные");
            this.label16.Text = L.T("Положительные");

            this.m_TabChart.Text = L.T("График");
            this.nGrouper26.HeaderItem.Text = L.T("Открытые позиции на графике");
            this.nGrouper26.Text = L.T("Цвета ленты сделок и стакана");
            this.nGrouper25.HeaderItem.Text = L.T("Заявки на графике");
            this.nGrouper25.Text = L.T("Цвета ленты сделок и стакана");
            this.nGrouper24.HeaderItem.Text = L.T("Сделки на графике");
            this.nGrouper24.Text = L.T("Цвета ленты сделок и стакана");
            this.nGrouper29.Text = L.T("Сообщения и ошибки");
            this.nGrouper29.HeaderItem.Text = L.T("Сообщения и ошибки");


            this.m_TabTrPanel.Text = L.T("Торговля");

            this.nGrouper22.HeaderItem.Text = L.T("Массовая отмена заявок");
            this.cbxTrPanelMassCancelAll.Text = L.T("По всем счетам и инструментам");
            this.cbxTrPanelMassCancelActive.Text = L.T("По активному счету и инструменту");

            this.nGrouper19.HeaderItem.Text = L.T("Настройки по умолчанию");
            this.label1.Text = L.T("Отступ от цены");
            this.label36.Text = L.T("Объем заявки");

            this.nGrouper18.HeaderItem.Text = L.T("Параметры");
            this.label46.Text = L.T("поверх все окон");
            this.label44.Text = L.T("после ввода заявки");
            this.cbxTrPanelTopMost.Text = L.T("Окно \"Ввод заявки\"");
            this.cbxTrPanelAutoHide.Text = L.T("Закрывать автоматически");
            this.cbConfimOrders.Text = L.T("Подтверждать заявки");
            this.nCheckBoxTradingPanelPosition.Text = L.T("Запоминать позицию окна");
            // Besides its caption, this check box gets tooltip text through its
            // ButtonProperties.TooltipInfo, again passed through L.T, so it follows the same text
            // handling as the captions.
            this.nCheckBoxTradingPanelPosition.ButtonProperties.TooltipInfo.ContentText = L.T("Если установлено, то окно ввода заявки открывается в запомненном положении, иначе - рядом с курсором");
            this.cbxAllowMM.Text = L.T("Разрешить ММ заявки");

            this.nGrouper15.HeaderItem.Text = L.T("Объемы");
            this.nGrouper14.HeaderItem.Text = L.T("Вид окна ввода заявки");
            this.nGrouper14.Text = L.T("Вид окна ввода заявки");
            this.nGrouper17.HeaderItem.Text = L.T("Настройки тейк-профит");

            this.m_TabRisks.Text = L.T("Риски");
            this.nGrouper8.HeaderItem.Text = L.T("Расчет результата по позициям");
            this.rbnPosResultBidAsk.Text = L.T("По лучшему биду/аску");
            this.rbnPosResultLast.Text = L.T("По цене посл.сделки");
            
            this.btnRemoveRisk.Text = L.T("Удалить тикер");
            this.nGrouper13.HeaderItem.Text = L.T("По портфелям");
            this.nGrouper7.HeaderItem.Text = L.T("По инструментам");
            
            this.btnAddRisk.Text = L.T("Добавить тикер");

            this.m_TabPrikaz.Text = L.T("Стоп/Маркет");
            this.nGrouper3.HeaderItem.Text = L.T("Приказы STOP");

            this.cbxSlip4Stop.Text = L.T("Использовать проскальзывание для вычисления цены приказа STOP");

            this.nGrouper2.HeaderItem.Text = L.T("Приказы MARKET");
            this.cbxSlip4Market.Text = L.T("Использовать проскальзывание для вычисления цены приказа MARKET");

            this.m_TabStakan.Text = L.T("Стакан");
            nGrouper12.HeaderItem.Text = L.T("Подсказка");
            label77.Text = L.T("Клик");
            label76.Text = L.T("левой кнопкой");
            label67.Text = L.T("приказ");
            label75.Text = L.T("Клик");
            label74.Text = L.T("ЛИМИТ");
            label69.Text = L.T("выводит на рынок");
            label73.Text = L.T("правой кнопкой");
            label70.Text = L.T("приказ");
            label72.Text = L.T("выводит на рынок");
            label71.Text = L.T("МАРКЕТ");
            label52.Text = L.T("Клик");
            label56.Text = L.T("левой кнопкой");
            label58.Text = L.T("Клик");
            // The text is built from three L.T results joined with +, each looked up on its own.
            // The CRLF sequences inside the first two pieces break the label into separate lines.
            label59.Text = L.T("По биду - приказ КУПИТЬ по цене БИД плюс 1 шаг цены (лучший лимит-приказ)\r\nПо аск") + L.T("у - приказ КУПИТЬ по цене АСК (перекрестный  лимит-приказ)\r\nПри зажатой клавише ") + L.T("CTRL - ОТМЕНА заявки с выбранной ценой");
            label60.Text = L.T("ПОКУПКУ");

            label61.Text = L.T("выводит на рынок приказ на");
            label62.Text = L.T("правой кнопкой");
            label64.Text = L.T("выводит на рынок приказ на");
            label65.Text = L.T("ПРОДАЖУ");

            this.nGrouper11.HeaderItem.Text = L.T("Торговля в стакане");
            this.rbtVariantB.Text = L.T("Вариант В");
            this.rbtVariantA.Text = L.T("Вариант А");
            this.cbxOneClickTrading.Text = L.T("Использовать стакан для подачи приказов мышью");
            this.cbxDblClickCancel.Text = L.T("Снимать заявку двойным кликом по уровню цены");

            this.m_TabHotKey.Text = L.T("Горячие клавиши");
            label54.Text = L.T("Выставить тейк-профит");
            label28.Text = L.T("Продать по цене LIMIT");
            label32.Text = L.T("Купить по рынку (Market)");
            nCheckBox_Use.Text = L.T("Использовать горячие клавиши");
            label63.Text = L.T("Выставить стоп-лосс");
            label29.Text = L.T("Переместить на цену LIMIT");
            label25.Text = L.T("Перевернуться");
            label34.Text = L.T("Отменить последнюю заявку");
            label57.Text = L.T("Выставить трейлинг-стоп");
            label27.Text = L.T("Выйти лучшим бидом");
            label31.Text = L.T("Отменить заявки на продажу");
            label26.Text = L.T("Купить лучшим бидом");
            label55.Text = L.T("Выставить тейк-профит и стоп-лосс");
            label19.Text = L.T("Отменить заявки на покупку");
            label23.Text = L.T("Выйти лучшим аском");
            label33.Text = L.T("Продать по рынку (Market)");
            label30.Text = L.T("Купить по цене LIMIT");
            label22.Text = L.T("Купить по первому аску");
            label24.Text = L.T("Продать по первому биду");
            label20.Text = L.T("Отменить все заявки");
            label21.Text = L.T("Продать лучшим аском");
            this.nButton_PrintHotKey.Text = L.T("Распечатать страницу");

            this.m_TabStop.Text = L.T("Авто-стоп");
            this.nGrouper9.HeaderItem.Text = L.T("Настройки авто-стоп");
            this.rbtFixedStop.Text = L.T("Всегда размещать авто-стоп относительно цены входа на");
            this.rbtRisk4Stop.Text = L.T("Использовать настройки таблицы \"Риск-менеджмент\"");
            this.cbxStop.Text = L.T("Защищать позицию стоп-приказом автоматически (авто-стоп)");
            this.label49.Text = L.T("пт");
            this.label48.Text = L.T("пт");
            this.label47.Text = L.T("и перемещать стоп-приказ при уходе цены на");

            this.m_TabTake.Text = L.T("Тейк-профит");
            this.nGrouper10.HeaderItem.Text = L.T("Настройки тейк-профит");
            this.rbtFixedTake.Text = L.T("Всегда размещать тейк-профит относительно цены входа на");
            this.rbtRisk4Take.Text = L.T("Использовать настройки таблицы \"Риск-менеджмент\"");
            this.cbxTakeProfit.Text = L.T("Выставлять приказ тейк-профит");
            this.label51.Text = L.T("пт");

            // The format string goes through L.T before string.Format inserts
            // WhiteLabel.ProductName. Whatever L.T returns must still contain the {0} placeholder,
            // or the product name is dropped. An unmatched brace in it would make string.Format
            // throw FormatException.
            this.Text = string.Format(L.T("Настройка {0}"), WhiteLabel.ProductName);
            this.cbShowConnectionWindow.Text = L.T("Показывать лог подключения");

            // Enum.GetValues returns the members sorted by their underlying values. Item i of the
            // combo box is therefore the i-th value in that order, not necessarily the value
            // numbered i. For values 0, 2 and 5, items 0, 1 and 2 stand for 0, 2 and 5.
            List<FormCaptionInstrument> wfDefaultFormCaption = Enum.GetValues(typeof(FormCaptionInstrument)).Cast<FormCaptionInstrument>().ToList();

            // One slot per enum value, so the loop fills the whole array. AddRange then appends
            // all texts in a single call and keeps their order.
            object[] ItemsNameRange = new object[wfDefaultFormCaption.Count];
            for (int i = 0; i < wfDefaultFormCaption.Count; i++)
            {
                // Only the display string from MStringBuilder.GetFormCaptionInstrumentStr is
                // stored, not the enum value itself. Code that reads the selection has to map the
                // index back through the same GetValues order.
                ItemsNameRange[i] = MStringBuilder.GetFormCaptionInstrumentStr(wfDefaultFormCaption[i]);
            }
            this.nComboBoxFormCaption.Items.AddRange(ItemsNameRange);
            this.nComboBoxFormCaption.TooltipInfo.ContentText = L.T("Наименование инструмента, отображаемое в заголовках окон");
            // The same ColumnOnLeft = false setting is applied to all seven option combo boxes
            // filled in this method.
            this.nComboBoxFormCaption.ListProperties.ColumnOnLeft = false;

            // Two fixed entries, so the selected index can only be 0 or 1, or -1 when nothing is
            // selected. Each entry carries no value of its own; its meaning is its position.
            this.nComboBoxOrderbookType.Items.Add(L.T("Вид 1"));
            this.nComboBoxOrderbookType.Items.Add(L.T("Вид 2"));
            this.nComboBoxOrderbookType.ListProperties.ColumnOnLeft = false;

            // Same position-based scheme as the order book list: index 0 is the first entry added
            // and index 1 the second, so reordering these lines changes what stored indexes mean.
            this.nComboBoxCursorPosition.Items.Add(L.T("Поле 'Цена'"));
            this.nComboBoxCursorPosition.Items.Add(L.T("Поле 'Кол-во'"));
            this.nComboBoxCursorPosition.ListProperties.ColumnOnLeft = false;
            
            this.nComboBoxVolumeInLots.Items.Add(L.T("Объем в лотах"));
            this.nComboBoxVolumeInLots.Items.Add(L.T("Объем в штуках"));
            this.nComboBoxVolumeInLots.TooltipInfo.ContentText = L.T("Глобальная настройка отображения объема в терминале");
            this.nComboBoxVolumeInLots.ListProperties.ColumnOnLeft = false;

            // Even the application names go through L.T. The combo box holds only these two
            // strings, so its index is the only thing that tells the choices apart.
            this.nComboBoxExportApp.Items.Add(L.T("MS Excel"));
            this.nComboBoxExportApp.Items.Add(L.T("OpenOffice"));
            this.nComboBoxExportApp.ListProperties.ColumnOnLeft = false;

            // A stored portfolio name is added and selected only when it is not null, empty or
            // whitespace. When it is blank, this method adds no item and makes no selection in
            // this combo box.
            if (!string.IsNullOrWhiteSpace(Settings.Default.DefaultPortfolio))
            {
                nComboBoxDefaultPortfolio.Items.Add(Settings.Default.DefaultPortfolio);
                // Selecting the same string that was just added makes it the current item, so the
                // box opens showing the saved portfolio.
                nComboBoxDefaultPortfolio.SelectedItem = Settings.Default.DefaultPortfolio;
            }
            this.nComboBoxDefaultPortfolio.TooltipInfo.ContentText = L.T("Выбранный портфель будет подставляться в окно ввода заявки по умолчанию");
            this.nComboBoxDefaultPortfolio.ListProperties.ColumnOnLeft = false;
            // The check box and the combo box read the same UseDefaultPortfolio flag. The
            // portfolio list therefore starts disabled whenever the feature is off, even if a
            // portfolio name was loaded above.
            this.nCheckBoxDefaultPortfolio.Checked = Settings.Default.UseDefaultPortfolio;
            this.nComboBoxDefaultPortfolio.Enabled = Settings.Default.UseDefaultPortfolio;

            // Three entries, indexes 0 to 2. Their tooltip, set just below, is switched to
            // multi-line rendering so its longer text wraps instead of running on one line.
            this.nComboBoxSetLotType.Items.Add(L.T("Введенный объем"));
            this.nComboBoxSetLotType.Items.Add(L.T("Объем по умолчанию"));
            this.nComboBoxSetLotType.Items.Add(L.T("Объем строки стакана"));
            this.nComboBoxSetLotType.TooltipInfo.ContentText = L.T("Какой объем подставлять в форму ввода заявки");
            this.nComboBoxSetLotType.TooltipInfo.ContentTextRenderMode = Nevron.UI.TextRenderMode.MultipleLines;
            this.nComboBoxSetLotType.ListProperties.ColumnOnLeft = false;

            // The connection grid's headers are set through its column fields, so they do not
            // depend on column position or on the grid having columns yet, unlike the risk and
            // portfolio-loss grids below.
            this.NameColumn.HeaderText = L.T("Название");
            this.ServerColumn.HeaderText = L.T("Сервер");
            this.PortColumn.HeaderText = L.T("Порт");
            this.nButtonAddConnection.Text = L.T("Добавить соединение");
            this.nButtonRemoveConnection.Text = L.T("Удалить соединение");

            this.m_TabSound.Text = L.T("Звуки");
            this.nCheckBoxDefaultPortfolio.Text = L.T("Портфель по умолчанию:");
            this.label2.Text = L.T("Отображение объема в терминале:");
            this.rbnReplaceVolume.Text = L.T("Заменять");
            this.rbnAddVolume.Text = L.T("Добавлять");
            this.label81.Text = L.T("объем в окне ввода заявки");
            this.label41.Text = L.T("к объему в окне ввода заявки");

            this.cbxShowTradesByPrice.Text = L.T("Показывать сделки на их ценовом уровне");
            this.cbxUseOpenBarTime.Text = L.T("Отображать время начала свечи");
            this.cbCheckPriceValidation.Text = L.T("Проверять отклонение цены плюс/минус:");
            this.cbCheckPointsPnL.Text = L.T("Показывать 'PnL' по позициям в единицах шага цены");

            this.nGrouper27.HeaderItem.Text = L.T("Ограничение на отклонение цены заявки");

            this.cbxFreeVertScrollChecked.Text = L.T("Разрешить свободный скроллинг по вертикали");
            this.label102.Text = L.T("Шаг горизонтального скроллинга (макс.20)");
            this.label42.Text = L.T("В случае использования проскальзывания для приказов MARKET на покупку программа выставит на рынок заявку по цене лучшего предложения плюс проскальзывание");
            this.label88.Text = L.T("В случае использования проскальзывания для приказов MARKET на продажу программа выставит на рынок заявку по цене лучшего спроса минус проскальзывание");
            this.label43.Text = L.T("В случае использования проскальзывания для приказов STOP на покупку программа выставит на рынок заявку по цене STOP плюс проскальзывание");
            this.label90.Text = L.T("В случае использования проскальзывания для приказов STOP на продажу программа выставит на рынок заявку по цене STOP минус проскальзывание");
            this.label68.Text = L.T("По биду - приказ КУПИТЬ по цене БИД плюс 1 шаг цены (лучший лимит-приказ)");
            this.label91.Text = L.T("По аску - приказ ПРОДАТЬ по цене АСК минус 1 шаг цены (лучший лимит-приказ)");
            this.label92.Text = L.T("При зажатой клавише CTRL - ОТМЕНА заявки с выбранной ценой");
            this.label66.Text = L.T("По биду - приказ ПРОДАТЬ по цене БИД (перекрестный лимит-приказ)");
            this.label93.Text = L.T("По аску - приказ КУПИТЬ по цене АСК (перекрестный лимит-приказ)");
            this.label94.Text = L.T("При зажатой клавише CTRL - приказ на ЗАКРЫТИЕ позиции по инструменту в портфеле");
            // label59 was already given a three-part text earlier in this method. This assignment
            // runs later, so its text is what the label keeps.
            this.label59.Text = L.T("По биду - приказ КУПИТЬ по цене БИД плюс 1 шаг цены (лучший лимит-приказ)");
            this.label95.Text = L.T("По аску - приказ КУПИТЬ по цене АСК (перекрестный лимит-приказ)");
            this.label96.Text = L.T("При зажатой клавише CTRL - ОТМЕНА заявки с выбранной ценой");
            this.label53.Text = L.T("По биду - приказ ПРОДАТЬ по цене БИД (перекрестный лимит-приказ)");
            this.label97.Text = L.T("По аску - приказ ПРОДАТЬ по цене АСК минус 1 шаг цены (лучший лимит-приказ)");
            this.label98.Text = L.T("При зажатой клавише CTRL - приказ на ЗАКРЫТИЕ позиции по инструменту в портфеле");
            this.label99.Text = L.T("Инструмент в заголовке:");
            this.label103.Text = L.T("Вид стакана");
            this.label104.Text = L.T("Положение курсора при открытии окна");
            this.label106.Text = L.T("Программа для экспорта:");

            // The risk grid's headers are set by index, so the block runs only when columns exist
            // at this point. With zero columns it is skipped. Once any column exists it needs at
            // least ten, in the order Columns[0] to Columns[9] name here, or the indexer throws
            // ArgumentOutOfRangeException.
            if (this.dtgRiskSettings.Columns.Count > 0)
            {
                this.dtgRiskSettings.Columns[0].HeaderText = L.T("Инструмент");
                this.dtgRiskSettings.Columns[1].HeaderText = L.T("Заявка по умолчанию");
                this.dtgRiskSettings.Columns[2].HeaderText = L.T("Макс. заявка");
                this.dtgRiskSettings.Columns[3].HeaderText = L.T("Макс. позиция");
                this.dtgRiskSettings.Columns[4].HeaderText = L.T("Проскальзывание");
                this.dtgRiskSettings.Columns[5].HeaderText = L.T("Тейк-профит");
                this.dtgRiskSettings.Columns[6].HeaderText = L.T("Стоп-лосс");
                this.dtgRiskSettings.Columns[7].HeaderText = L.T("Трейл-стоп");
                this.dtgRiskSettings.Columns[8].HeaderText = L.T("Отступ от выбранной цены");
                this.dtgRiskSettings.Columns[9].HeaderText = L.T("Время жизни заявки");
            }

            // Same position-based rule for the portfolio-loss grid: skipped while it has no
            // columns, and at least three columns needed once it has any.
            if (this.dtgPLoss.Columns.Count > 0)
            {
                this.dtgPLoss.Columns[0].HeaderText = L.T("Портфель");
                this.dtgPLoss.Columns[1].HeaderText = L.T("Макс. убыток");
                this.dtgPLoss.Columns[2].HeaderText = L.T("Время жизни приказов");
            }

        }

        /// <summary>
        /// Opens the dialog modally on a chosen tab and returns the DialogResult from
        /// base.ShowDialog. The lowercase name keeps it apart from the inherited ShowDialog, which
        /// callers could still call directly without the tab selection.
        /// </summary>
        public System.Windows.Forms.DialogResult showDialog(int tabpage = 0, System.Windows.Forms.Form parent = null)
        {
            // An index outside 0 to TabPages.Count - 1 falls back to the first tab instead of
            // failing. With four pages, 4 and -1 both become 0, while 3 opens the last page.
            if (tabpage < 0 || tabpage >= prefernceTabs.TabPages.Count)
            {
                tabpage = 0;
            }
            // Set before the modal loop starts, so the form opens on this tab rather than on
            // whichever tab was selected before.
            prefernceTabs.SelectedIndex = tabpage;

            // A null parent is passed through unchanged. ShowDialog(null) behaves like the
            // parameterless ShowDialog, where WinForms picks the owner from the active window.
            return base.ShowDialog(parent);
        }
    }

}
