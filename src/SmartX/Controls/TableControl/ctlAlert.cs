/*
 * Keeps a local list of alerts from the data manager and shows them as grid rows with symbol,
 * status, condition, creation time and fired time and value. On connect the full list arrives
 * through SetAlerts, then the subscription pushes changes into AlertUpdate; every change, filter
 * switch or disconnect rebuilds the whole grid through UpdateAlerts. The status filter in the
 * toolbar combo is copied into filterStatus, and CheckAlert applies it while rows are built. The
 * change and remove commands drop the selected alert from the grid and the list, then call
 * RemoveAlert for every account on the alert's exchange. The template stores only the filter
 * index, on top of what the base table saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelteTra;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.TableControl;
using SmartX.Controls.TableControl.Portfolio;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Forms;
using SmartX.Forms.Helpers;
using SmartX.Properties;
using PelviZa;
using Alert = PelteTra.Alert;

namespace SmartX.Controls.TableControl
{
    internal class ctlAlert :
        TableControl<SymbolWrapper<Alert>>,
        IAlertsSubscriber
    {
        /// <summary>
        /// Master list of all alerts the grid can show, kept unfiltered and unsorted by column; the
        /// grid is rebuilt from it each time and never edited row by row except on removal.
        /// </summary>
        private readonly List<Alert> alerts = new List<Alert>();
        private readonly NComboBoxCommand filterAlert;
        private readonly NToolbar toolBar;
        /// <summary>
        /// Selected filter index: 0 shows all, 1 pending, 2 executed or done, and any other value
        /// falls to "all" in CheckAlert.
        /// </summary>
        private int filterStatus;

        public ctlAlert()
            : base(DefaultColumns())
        {
            Container components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ctlAlert));
            ImageList imageList1 = new ImageList(components);
            SuspendLayout();

            // Image 0 is used by the add command and image 1 by the remove command below.
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Fuchsia;

            this.toolBar = new NToolbar {HasGripper = false};

            var addAlertToolBar = new NCommand
            {
                Properties = 
                {
                    ID = addAlert_ID,
                    Text = L.T("Добавить"),
                    Style = CommandStyle.ImageAndText,
                    TooltipText = "",
                    TooltipHeading = false,
                    ImageList = imageList1,
                    ImageIndex = 0,
                }
            };
            addAlertToolBar.Click += OnAddAlertClick;
            toolBar.Commands.Add(addAlertToolBar);

            var removeAlertToolBar = new NCommand
            {
                Properties =
                {
                    ID = removeAlert_ID,
                    Text = L.T("Удалить"),
                    Style = CommandStyle.ImageAndText,
                    TooltipText = "",
                    TooltipHeading = false,
                    ImageList = imageList1,
                    ImageIndex = 1,
                }
            };
            removeAlertToolBar.Click += OnRemoveAlertClick;
            toolBar.Commands.Add(removeAlertToolBar);

            this.filterAlert = new NComboBoxCommand();
            // The order of these items sets the index that CheckAlert switches on, so reordering
            // them changes what each filter shows.
            var commandItems = new object[]
            {
                new NListBoxItem(L.T("Все")),
                new NListBoxItem(L.T("Ожидающие")),
                new NListBoxItem(L.T("Исполненные")),
            };

            this.filterAlert.Items.AddRange(commandItems);
            this.filterAlert.HostedControl.ListProperties.ColumnOnLeft = false;
            // Starts on "all", which matches the field default of filterStatus being 0.
            this.filterAlert.HostedControl.SelectedIndex = 0;
            this.filterAlert.HostedControl.SelectedIndexChanged += OnFilterChanged;
            this.toolBar.Commands.Add(this.filterAlert);

            var showAlertCtx = new NCommand
            {
                Properties =
                {
                    ID = showAlert_ID,
                    Text = L.T("Показать Alert"),
                    Style = CommandStyle.Text,
                    TooltipText = "",
                    TooltipHeading = false,
                }
            };
            showAlertCtx.Click += OnShowAlertClick;
            AddUserCommand(showAlertCtx);

            var changeAlertCtx = new NCommand
            {
                Properties =
                {
                    ID = changeAlertCtx_ID,
                    Text = L.T("Изменить Alert"),
                    Style = CommandStyle.Text,
                    TooltipText = "",
                    TooltipHeading = false,
                }
            };
            changeAlertCtx.Click += OnChangeAlertClick;
            AddUserCommand(changeAlertCtx);

            var removeAlertCtx = new NCommand
            {
                Properties =
                {
                    ID = removeAlertCtx_ID,
                    Text = L.T("Удалить Alert"),
                    Style = CommandStyle.Text,
                    TooltipText = "",
                    TooltipHeading = false,
                }
            };
            // The toolbar remove button and this context-menu entry share one handler, so both ask
            // the same question and do the same removal.
            removeAlertCtx.Click += OnRemoveAlertClick;
            AddUserCommand(removeAlertCtx);

            AddToolBar(toolBar);

            // Applies the current palette once before subscribing, so the first paint already uses
            // the right colours instead of waiting for a palette change.
            OnPaletteChanged(null, null);
            NUIManager.GlobalPaletteChange += OnPaletteChanged;
            Text = GetTitle();
            Icon = Resources.alerts;
        }

        private void InitializeComponent2()
        {
            this.filterAlert.Items[0].Text = L.T("Все");
            this.filterAlert.Items[1].Text = L.T("Ожидающие");
            this.filterAlert.Items[2].Text = L.T("Исполненные");
        }

        public override Size DefaultFloatSize => new Size(520, 320);
        protected override bool Selectable => true;
        protected override bool Columnable => true;
        protected override bool DragDropable => false;
        protected override bool Sortable => true;

        protected override string TableType => "Alerts";

        /// <summary>
        /// Merges pushed changes by alertno. For example, with alerts 5 and 7 held and an update
        /// holding 5 not good and 9 good, 5 is removed, 7 stays and 9 is appended. An alert that
        /// fails IsGood and is not already held is ignored. An empty update returns without
        /// redrawing.
        /// </summary>
        public void AlertUpdate(List<Alert> alertsFromServer)
        {
            if (alertsFromServer.Count <= 0)
                return;

            foreach (var alertFromServer in alertsFromServer)
            {
                var index = this.alerts.FindIndex(a => a.alertno == alertFromServer.alertno);
                if (index > -1)
                {
                    // A known alert is replaced when still good and dropped otherwise; continue
                    // then skips the add branch so it is never added twice.
                    if (alertFromServer.IsGood())
                        this.alerts[index] = alertFromServer;
                    else
                        this.alerts.RemoveAt(index);

                    continue;
                }

                if (alertFromServer.IsGood())
                    this.alerts.Add(alertFromServer);
            }

            UpdateAlerts();
        }

        public override string GetTitle()
        {
            return L.T("Алерты");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void OnFilterChanged(object sender, EventArgs e)
        {
            // SelectedIndex can be -1 when nothing is selected; clamping turns that into 0, the
            // "all" filter.
            this.filterStatus = Math.Max(0, this.filterAlert.HostedControl.SelectedIndex);
            UpdateAlerts();
        }

        protected override void OnDispose()
        {
            // Detaches the handler added in the constructor, so palette changes no longer reach
            // this disposed control.
            NUIManager.GlobalPaletteChange -= OnPaletteChanged;
            base.OnDispose();
        }

        protected override void OnItemDoubleClick(object sender, TableClickEventArgs e)
        {
            var pair = e.Value;

            // A click outside any data row gives no value and opens nothing.
            if (pair == null)
                return;

            DialogFormHelper.ShowDialogOnMousePosition(new frmNewAlert(pair.Item), this);
        }

        private void OnPaletteChanged(object sender, EventArgs e)
        {
            this.BackColor = NUIManager.Palette.Control;
            this.toolBar.Palette.Scheme = NUIManager.Palette.Scheme;
        }

        /// <summary>
        /// Returns when the grid reports fewer than two rows, and when nothing is selected;
        /// otherwise it opens the alert form for the selected item.
        /// </summary>
        private void OnShowAlertClick(object sender, CommandEventArgs e)
        {
            if (this.RowCount < 2)
                return;

            var pair = GetCurrentSelected();
            if (pair == null)
                return;

            DialogFormHelper.ShowDialogOnMousePosition(new frmNewAlert(pair.Item), this);
        }

        /// <summary>
        /// After the edit form closes with OK, the selected alert is removed from the grid, from
        /// the local list and on the server for each account whose exchange matches the symbol's
        /// exchange name. Alerts with an alertno of zero or below are skipped before any dialog
        /// opens.
        /// </summary>
        private void OnChangeAlertClick(object sender, CommandEventArgs e)
        {
            if (this.RowCount < 2)
                return;

            var pair = GetCurrentSelected();
            if (pair == null)
                return;

            if (pair.Item.alertno <= 0)
                return;

            if (DialogFormHelper.ShowDialogOnMousePosition(new frmNewAlert(pair.Item, false), this) !=
                DialogResult.OK)
                return;

            // Equalier matches rows by alertno, so the row is found even if the grid holds a
            // different wrapper instance for the same alert.
            RemoveRow2(Equalier, pair);

            var i = this.alerts.FindIndex(a => a.alertno == pair.Item.alertno);
            if (i > -1)
                this.alerts.RemoveAt(i);

            // One RemoveAlert call per matching account; each failure is shown as a warning and
            // the loop goes on, so one failing account does not stop the others.
            foreach (var client in Program.DataManager.GetAccounts().Where(a => a.exchange == pair.Security.exchange_name))
            {
                try
                {
                    Program.DataManager.RemoveAlert(client.portfolio, pair.Item.alertno);
                }
                catch (Exception exception)
                {
                    Program.ShowAlertMessage(exception.Message, OutputIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Same flow as the change handler, but gated by a Yes/No question instead of the edit
        /// form; anything but Yes leaves the alert in place.
        /// </summary>
        private void OnRemoveAlertClick(object sender, CommandEventArgs e)
        {
            if (this.RowCount < 2)
                return;

            var pair = GetCurrentSelected();
            if (pair == null)
                return;

            if (pair.Item.alertno <= 0)
                return;

            if (UnmanagedMethods.ShowMessage(L.T("Удалить выбранный Alert из системы?"), L.T("Вопрос"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // The row and list entry are dropped before the server calls, so they disappear even
            // if every RemoveAlert call throws.
            RemoveRow2(Equalier, pair);

            var i = this.alerts.FindIndex(a => a.alertno == pair.Item.alertno);
            if (i > -1)
                this.alerts.RemoveAt(i);

            foreach (var client in Program.DataManager.GetAccounts().Where(a => a.exchange == pair.Security.exchange_name))
            {
                try
                {
                    Program.DataManager.RemoveAlert(client.portfolio, pair.Item.alertno);
                }
                catch (Exception exception)
                {
                    Program.ShowAlertMessage(exception.Message, OutputIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Only opens the form; nothing is added to the list or grid here.
        /// </summary>
        private void OnAddAlertClick(object sender, CommandEventArgs e)
        {
            var dialog = new frmNewAlert();
            DialogFormHelper.ShowFormOnMousePosition(dialog, this);
        }

        /// <summary>
        /// The full list is requested first with SetAlerts as the callback, then the subscription
        /// is made so later changes arrive through AlertUpdate.
        /// </summary>
        protected override void OnConnected(bool reconnect)
        {
            Program.DataManager.GetAlerts(0, SetAlerts);
            Program.DataManager.SubscribeAlerts(this);
        }

        protected override void OnDisconnected()
        {
            // Emptying the list and rebuilding leaves an empty grid until the next connect refills
            // it.
            this.alerts.Clear();
            UpdateAlerts();
        }

        protected override void OnSaveTemplate(XmlNodeManager manager)
        {
            base.OnSaveTemplate(manager);
            // Saves the index in use, which the load below writes back into the combo.
            manager.SetAttribute("Filter", this.filterStatus);
        }

        protected override void OnLoadTemplate(XmlNodeManager manager)
        {
            base.OnLoadTemplate(manager);
            // Only the combo index is set here; filterStatus and the rows follow through the
            // SelectedIndexChanged handler attached in the constructor. A missing attribute gives
            // 0, the "all" filter.
            this.filterAlert.HostedControl.SelectedIndex = manager.GetAttributeInt32("Filter", 0);
        }

        /// <summary>
        /// A null or empty reply leaves the current list as it is; any other reply replaces the
        /// list with its alerts that pass IsGood.
        /// </summary>
        private void SetAlerts(List<Alert> alertsFromServer)
        {
            if (alertsFromServer == null || alertsFromServer.Count <= 0)
                return;

            this.alerts.Clear();
            this.alerts.AddRange(alertsFromServer.Where(a => a.IsGood()));
            UpdateAlerts();
        }

        /// <summary>
        /// Sort then Reverse puts the list in descending order by the alerts' own comparison, which
        /// sets row order when no column sort is active. Alerts whose symbol lookup returns null
        /// stay in the list but get no row, so they show up once the symbol is known and the grid
        /// is rebuilt.
        /// </summary>
        private void UpdateAlerts()
        {
            ClearRows();
            this.alerts.Sort();
            this.alerts.Reverse();

            var pairList = from alert in this.alerts
                where CheckAlert(alert)
                let sec = Program.DataManager.GetSymbol(alert.security)
                where sec != null
                select new SymbolWrapper<Alert> { Item = alert, Security = sec };

            AddRows(pairList);
            // A column sort chosen by the user is applied again after the rows are re-added, so it
            // wins over the list order.
            if (Sorted)
                Sort();

            RefreshGridLazy();
        }

        private bool CheckAlert(Alert alert)
        {
            switch (this.filterStatus)
            {
                // Index 0 and any value outside 1 and 2 show every alert.
                default: // Все
                    return true;

                case 1: // Pending Order
                    return alert.status == Alert.AlertStatus.STATUS_PENDING;

                case 2: // Executed Order
                    // STATUS_EXECUTED and STATUS_DONE both count as executed for this filter.
                    return alert.status == Alert.AlertStatus.STATUS_EXECUTED || alert.status == Alert.AlertStatus.STATUS_DONE;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // Draws the separator along the bottom edge of the toolbar, across the full control
            // width.
            e.Graphics.DrawLine(NPanel.border, 0, this.toolBar.Height, Width, this.toolBar.Height);
        }

        protected override void UpdateCellValue(SymbolWrapper<Alert> item, string column, ref CellItem value)
        {
            // Under the GoldenRatio scheme the status colour goes to the text on the theme
            // background; under any other scheme the status colour fills the cell and the text
            // uses the theme foreground.
            if (ColorThemeManager.CurrentColorScheme == ColorScheme.GoldenRatio)
            {
                value.BackColor = ColorThemeManager.BackColor;
                value.ForeColor = GetCellColor(item.Item);
            }
            else
            {
                value.BackColor = GetCellColor(item.Item);
                value.ForeColor = ColorThemeManager.ForeColor;
            }

            switch (column)
            {
                case "Symbol":
                    // Shows the converted name of the symbol, while sorting on this column
                    // compares the raw security string, so sorted order may not follow the shown
                    // text.
                    value.Value = Program.ShortNameToLatinName(item.Security);
                    break;

                case "Status":
                    value.Value = GetStatusString(item.Item);
                    break;

                case "Condition":
                    value.Value = GetCondString(item.Item);
                    break;

                case "Created":
                    value.Value = item.Item.created.ToString("HH:mm:ss dd.MM.yyyy");
                    break;

                case "Fired":
                    // DateTime.MinValue means the alert has not fired, which gives an empty cell.
                    value.Value = item.Item.fired > DateTime.MinValue ? item.Item.fired.ToString("HH:mm:ss dd.MM.yyyy") : "";
                    break;

                case "FiredValue":
                    // A fired value of zero or below gives an empty cell; otherwise it is
                    // formatted with the symbol's price formatting.
                    value.Value = item.Item.fired_value > 0 ? FormatHelper.ToPriceString(item.Item.fired_value, item.Security) : "";
                    break;
            }
        }

        /// <summary>
        /// Compares the raw fields behind each column rather than the shown text; a column name not
        /// listed here returns 0, so those rows keep their order.
        /// </summary>
        protected override int OnCompare(string column, SymbolWrapper<Alert> x, SymbolWrapper<Alert> y)
        {
            switch (column)
            {
                case "Symbol":
                    return string.Compare(x.Item.security, y.Item.security, StringComparison.Ordinal);

                case "Status":
                    return x.Item.status.CompareTo(y.Item.status);

                case "Condition":
                    return x.Item.cond.CompareTo(y.Item.cond);

                case "Created":
                    return x.Item.created.CompareTo(y.Item.created);

                case "Fired":
                    return x.Item.fired.CompareTo(y.Item.fired);

                case "FiredValue":
                    return x.Item.fired_value.CompareTo(y.Item.fired_value);
            }

            return 0;
        }

        /// <summary>
        /// Builds field word, then direction word, then the threshold. For FIELD_LAST with
        /// CONDITION_GT and a cond_value of 105, the text is "Last " plus the localized "grow to"
        /// phrase plus "105". A field or condition not listed adds nothing, leaving just the value.
        /// </summary>
        private static string GetCondString(Alert item)
        {
            var condition = "";

            switch (item.field)
            {
                case Alert.AlertField.FIELD_LAST:
                    condition += "Last ";
                    break;

                case Alert.AlertField.FIELD_ASK:
                    condition += "Ask ";
                    break;

                case Alert.AlertField.FIELD_BID:
                    condition += "Bid ";
                    break;

                case Alert.AlertField.FIELD_VOLTODAY:
                    condition += "Volume ";
                    break;
            }

            switch (item.cond)
            {
                case Alert.AlertCondition.CONDITION_LT:
                    condition += L.T("упадет до ");
                    break;

                case Alert.AlertCondition.CONDITION_GT:
                    condition += L.T("вырастет до ");
                    break;
            }

            return condition + item.cond_value;
        }

        /// <summary>
        /// Maps each status to a localized label; STATUS_ERROR and STATUS_NOT_FOUND share the same
        /// text, and any status not listed gives an empty string.
        /// </summary>
        private static string GetStatusString(Alert item)
        {
            switch (item.status)
            {
                case Alert.AlertStatus.STATUS_PENDING:  // 10 ожидается срабатывание сигнализации
                {
                    return L.T("Ожидает");
                }

                case Alert.AlertStatus.STATUS_DONE:     // 60 сигнализация отработала
                {
                    return L.T("Исполнен");
                }

                case Alert.AlertStatus.STATUS_EXECUTED: // 20 сигнализация сработала, выполняется обработка
                {
                    return L.T("Сработал");
                }

                case Alert.AlertStatus.STATUS_CANCELLED: // 110 сигнализация отменена
                {
                    return L.T("Отменен");
                }

                case Alert.AlertStatus.STATUS_ERROR: // 70 сигнализация сработала с ошибкой
                {
                    return L.T("Ошибка");
                }

                case Alert.AlertStatus.STATUS_EXPIRED: // 100 сигнализация просрочена
                {
                    return L.T("Устарел");
                }

                case Alert.AlertStatus.STATUS_NOT_FOUND: // 40 сигнализация не найдена
                {
                    return L.T("Ошибка");
                }

                default:
                    return "";
            }
        }

        /// <summary>
        /// Only pending, done and executed get theme colours; every other status, cancelled and
        /// expired included, is painted white.
        /// </summary>
        private static Color GetCellColor(Alert item)
        {
            switch (item.status)
            {
                case Alert.AlertStatus.STATUS_PENDING:  // 10 ожидается срабатывание сигнализации
                {
                    return ColorThemeManager.PendingOrderColor;
                }

                case Alert.AlertStatus.STATUS_DONE:     // 60 сигнализация отработала
                {
                    return ColorThemeManager.FilledOrderColor;
                }

                case Alert.AlertStatus.STATUS_EXECUTED: // 20 сигнализация сработала, выполняется обработка
                {
                    return ColorThemeManager.ActiveOrderColor;
                }
            }

            return Color.White;
        }

        protected override ColumnInfo CreateColumns()
        {
            return DefaultColumns();
        }

        /// <summary>
        /// Used both for the base constructor and for CreateColumns; each Name here must match the
        /// column strings in UpdateCellValue and OnCompare, or that column stays blank and
        /// unsorted.
        /// </summary>
        private static ColumnInfo DefaultColumns()
        {
            return new ColumnInfo
            {
                Key = "Alerts",
                Items = new List<ColumnInfo.ColumnInfoItem>
                {
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Symbol",
                        Text = L.T("Инструмент"),
                        Width = 60,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center,
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Status",
                        Text = L.T("Статус"),
                        Width = 80,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center,
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Condition",
                        Text = L.T("Условие"),
                        Width = 170,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center,
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Created",
                        Text = L.T("Создан"),
                        Width = 120,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center,
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "Fired",
                        Text = L.T("Сработал"),
                        Width = 120,
                        Visible = true,
                        Alignment = ColumnInfo.Alignment.Center,
                    },
                    new ColumnInfo.ColumnInfoItem
                    {
                        Name = "FiredValue",
                        Text = L.T("Значение срабатывания"),
                        Width = 80,
                        Visible = true,
                    },
                }
            };
        }
        /// <summary>
        /// Row identity for removal: two wrappers are equal when their alerts share an alertno,
        /// whatever their symbol or status.
        /// </summary>
        private static readonly Func<SymbolWrapper<Alert>, SymbolWrapper<Alert>, bool> Equalier = delegate(SymbolWrapper<Alert> pu1, SymbolWrapper<Alert> pu2)
        {
            return pu1.Item.alertno == pu2.Item.alertno;
        };
    }
}
