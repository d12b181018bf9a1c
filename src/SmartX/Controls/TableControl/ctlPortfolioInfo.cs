/*
 * Shows one table row per portfolio from the program's data manager, filtered by a search box on
 * an optional toolbar and refreshed on a throttled timer. Rows hold PortfolioCalculator items, and
 * the cell values, export values and most comparisons are delegated to them by column name. The
 * parameterless constructor chains to the column constructor, which creates the context commands;
 * it then builds the search toolbar, which starts hidden. Both toolbar commands toggle the toolbar
 * and keep their checked state in step, and that state is saved to and restored from the window
 * template. Selecting a row puts the portfolio name on the four context commands and sends a
 * selection notification.
 */
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.PortfolioCalculator;
using SmartX.Controls.TableControl.TableControl;
using SmartX.Notifications;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SmartX.Properties;
using SmartAssembly.Attributes;
using PelteTra;
using System.Linq;

namespace SmartX.Controls.TableControl
{
    /// <summary>
    /// Table control for portfolio rows; the overridden flags below enable selection, column setup,
    /// sorting and export, and disable drag-and-drop and coloring.
    /// </summary>
    [DoNotObfuscate]
    class ctlPortfolioInfo : TableControl<PortfolioCalculator>
    {
        /// <summary>
        /// Each of the four row commands carries the selected portfolio name in its Tag, and its
        /// Click is re-exposed through the matching Needed event further down.
        /// </summary>
        readonly NCommand ordersCmd;
        readonly NCommand tradesCmd;
        readonly NCommand openPosCmd;
        readonly NCommand closePosCmd;
        /// <summary>
        /// Both panel commands toggle the search toolbar through the same handler; only panelUCmd
        /// is registered as a user command.
        /// </summary>
        readonly NCommand panelSysCmd;
        readonly NCommand panelUCmd;

        /// <summary>
        /// Realized P&amp;L is recalculated on every second accepted tick, because this period is
        /// twice the general update period.
        /// </summary>
        readonly TimeSpan realizedPnlUpdatePeriod = TimeSpan.FromMilliseconds(1000);
        readonly TimeSpan updatePeriod = TimeSpan.FromMilliseconds(500);

        readonly NToolbar toolBar;
        private NPanelBar nPanelBar;
        /// <summary>
        /// Starting at MinValue makes the first timer tick pass both throttle checks.
        /// </summary>
        DateTime lastRealizedPnlUpdateTime = DateTime.MinValue;
        DateTime lastUpdateTime = DateTime.MinValue;

        /// <summary>
        /// Field initializers for mLabelSymbol and txtSymbolPrefix run before the chained
        /// constructor, so both controls already exist here; the toolbar itself is created only on
        /// this path.
        /// </summary>
        public ctlPortfolioInfo():
            this(GetDefaultColumns())
        {
            mLabelSymbol.Location = new System.Drawing.Point(2, 3);
            mLabelSymbol.MaximumSize = new System.Drawing.Size(60, 13);
            mLabelSymbol.MinimumSize = new System.Drawing.Size(46, 13);
            mLabelSymbol.Name = "mLabelSymbol";
            mLabelSymbol.Size = new System.Drawing.Size(46, 13);
            mLabelSymbol.TabIndex = 7;
            mLabelSymbol.Text = L.T("Поиск");
            mLabelSymbol.TextAlign = ContentAlignment.TopLeft;
            txtSymbolPrefix.Location = new Point(46, 1);
            txtSymbolPrefix.Name = "txtSymbolPrefix";
            txtSymbolPrefix.Size = new Size(100, 40);
            txtSymbolPrefix.TabIndex = 0;
            txtSymbolPrefix.TextChanged += txtSymbolPrefix_TextChanged;

            // Palette colors are applied once here, before the global palette event is hooked, and
            // the toolbar is hidden until a template or the panel command shows it.
            SuspendLayout();
            toolBar = new NToolbar();
            toolBar.HasGripper = false;
            nPanelBar = new Nevron.UI.WinForm.Controls.NPanelBar();
            nPanelBar.Location = new System.Drawing.Point(-1, -1);
            toolBar.Controls.Add(this.txtSymbolPrefix);
            toolBar.Controls.Add(this.mLabelSymbol);
            toolBar.Controls.Add(this.nPanelBar);
            AddToolBar(toolBar);
            OnPaletteChanged(null, null);
            HideToolBar(true);
            NUIManager.GlobalPaletteChange += OnPaletteChanged;
            ResumeLayout(true);
        }
        System.Windows.Forms.Label mLabelSymbol = new System.Windows.Forms.Label();
        NTextBox txtSymbolPrefix = new NTextBox();

        /// <summary>
        /// Creates and registers the row commands before the title and localized texts are set,
        /// since InitializeComponent2 writes to the panel commands.
        /// </summary>
        public ctlPortfolioInfo(TableControl.Common.ColumnInfo columns):
            base(columns)
        {
            HideOnClose = true;
            ordersCmd = new NCommand();
            tradesCmd = new NCommand();
            openPosCmd = new NCommand();
            closePosCmd = new NCommand();
            panelSysCmd = new NCommand();
            panelUCmd = new NCommand();
            AddUserCommand(ordersCmd);
            AddUserCommand(tradesCmd);
            AddUserCommand(openPosCmd);
            AddUserCommand(closePosCmd);
            AddUserCommand(panelUCmd);
            panelSysCmd.Properties.Text = L.T("Панель поиска");
            panelUCmd.Properties.Text = L.T("Панель поиска");
            panelUCmd.Click += new CommandEventHandler(mnuPanelToolbar_Click);
            panelSysCmd.Click += new CommandEventHandler(mnuPanelToolbar_Click);

            Icon = Properties.Resources.sostoynie_scheta_my;
            // GetTitle reads the current Text, so the assignment keeps a custom title and replaces
            // only the two default titles with the localized one.
            Text = GetTitle();
            InitializeComponent2();
        }

        /// <summary>
        /// HideToolBar receives the current visibility, so a visible toolbar is hidden and a hidden
        /// one is shown; the resize relays out the grid under the changed toolbar.
        /// </summary>
        void mnuPanelToolbar_Click(object sender, CommandEventArgs e)
        {
            HideToolBar(toolBar.Visible);
            OnResize(EventArgs.Empty);
            // Reading Visible after the toggle makes both commands show the new state.
            panelSysCmd.Checked = toolBar.Visible;
            panelUCmd.Checked = toolBar.Visible;
            nPanelBar.Palette.Scheme = NUIManager.Palette.Scheme;
        }

        /// <summary>
        /// Only panelSysCmd is saved; the toggle handler and OnLoadTemplate keep both commands
        /// equal, so either would do.
        /// </summary>
        protected override void OnSaveTemplate(XmlNodeManager manager)
        {
            base.OnSaveTemplate(manager);
            manager.SetAttribute("ShowToolBar", panelSysCmd.Checked);
        }

        protected override void OnLoadTemplate(XmlNodeManager manager)
        {
            base.OnLoadTemplate(manager);
            // A missing attribute reads as false, so templates without it load with the toolbar
            // hidden.
            bool hiddenToolBar = !manager.GetAttributeBoolean("ShowToolBar", false);
            panelSysCmd.Checked = !hiddenToolBar;
            panelUCmd.Checked = !hiddenToolBar;
            HideToolBar(hiddenToolBar);
        }

        /// <summary>
        /// Called with null arguments from the constructor and as the global palette change
        /// handler; the toolbar scheme is set only when its accessibility description is non-null.
        /// </summary>
        void OnPaletteChanged(object sender, EventArgs e)
        {
            BackColor = NUIManager.Palette.Control;
            if (toolBar.AccessibilityObject.Description != null)
            {
                toolBar.Palette.Scheme = NUIManager.Palette.Scheme;
            }
        }

        void InitializeComponent2()
        {
            menu_localize();
            mLabelSymbol.Text = L.T("Поиск");
            panelSysCmd.Properties.Text = L.T("Панель поиска");
            panelUCmd.Properties.Text = L.T("Панель поиска");
        }

        public override Size DefaultFloatSize
        {
            get { return new Size(640, 480); }
        }

        protected override string TableType
        {
            get { return "PortfolioInfo"; }
        }

        protected override bool Selectable
        {
            get { return true; }
        }

        protected override bool Columnable
        {
            get { return true; }
        }

        protected override bool Sortable
        {
            get { return true; }
        }

        protected override bool DragDropable
        {
            get { return false; }
        }

        protected override bool Colorable
        {
            get { return false; }
        }

        protected override bool Exportable
        {
            get { return true; }
        }

        protected override string DefaultExportFileName
        {
            get { return L.T("Состояние счета"); }
        }

        /// <summary>
        /// Returns the localized default title when Text is either default title, and otherwise the
        /// current Text unchanged.
        /// </summary>
        public override string GetTitle()
        {
            if (Text == "Состояние счета" || Text == "Portfolios")
                return L.T("Состояние счета");
            return Text;
        }

        public event CommandEventHandler OrdersNeeded
        {
            add { ordersCmd.Click += value; }
            remove { ordersCmd.Click -= value; }
        }

        public event CommandEventHandler TradesNeeded
        {
            add { tradesCmd.Click += value; }
            remove { tradesCmd.Click -= value; }
        }

        public event CommandEventHandler OpenPosNeeded
        {
            add { openPosCmd.Click += value; }
            remove { openPosCmd.Click -= value; }
        }

        public event CommandEventHandler ClosePosNeeded
        {
            add { closePosCmd.Click += value; }
            remove { closePosCmd.Click -= value; }
        }

        /// <summary>
        /// Rows are cleared first so a reconnect does not add every portfolio a second time; the
        /// search filter is not applied here.
        /// </summary>
        protected override void OnConnected(bool reconnect)
        {
            ClearRows();
            ConnectPortfolios();
        }

        /// <summary>
        /// Example: with ticks every 250 ms from t=0, work runs at 0 (gains and realized P&amp;L),
        /// 500 (gains only), 1000 (both), 1500 (gains only), and ticks in between return at once.
        /// </summary>
        protected override void OnTimer()
        {
            var now = DateTime.Now;
            if (now - lastUpdateTime < updatePeriod)
                return;

            lastUpdateTime = now;

            var updateRealizedPnL = false;
            if (now - lastRealizedPnlUpdateTime >= realizedPnlUpdatePeriod)
            {
                lastRealizedPnlUpdateTime = now;
                updateRealizedPnL = true;
            }

            // Row 0 is the header row, so the loop starts at 1.
            for (int i = 1; i < RowCount; i++)
            {
                var pc = GetRowItem(i);
                if (updateRealizedPnL)
                {
                    pc.RecalculateRealizedPnL();
                }
                pc.CalculateGains();
            }

            // Gains have just changed, so the rows are resorted before being redrawn to keep a
            // sorted column in order.
            if (Sorted)
            {
                Sort();
            }

            RefreshItems(true);
        }

        protected override object GetExportValue(PortfolioCalculator item, string column)
        {
            return item.GetExportValue(column);
        }

        protected override void UpdateCellValue(PortfolioCalculator item, string column, ref TableControl.Common.CellItem value)
        {
            item.UpdateCellValue(column, ref value);
        }

        /// <summary>
        /// Command texts and tags are updated for any mouse button, so a right-click context menu
        /// shows the clicked portfolio even though the notification below is sent only for left
        /// clicks or non-mouse selection.
        /// </summary>
        protected override void OnSelectedObjectChanged(object sender, TableSelectionEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var tempPortfolioName = e.SelectedItem.PfName;

            ordersCmd.Properties.Text = string.Format(L.T("Заявки") + " {0}", tempPortfolioName);
            tradesCmd.Properties.Text = string.Format(L.T("Сделки") + " {0}", tempPortfolioName);
            openPosCmd.Properties.Text = string.Format(L.T("Открытые позиции") + " {0}", tempPortfolioName);
            closePosCmd.Properties.Text = string.Format(L.T("Закрытые позиции") + " {0}", tempPortfolioName);
            panelSysCmd.Properties.Text = L.T("Панель поиска");
            panelUCmd.Properties.Text = L.T("Панель поиска");

            // Handlers of OrdersNeeded and the other Needed events can read the portfolio name
            // from the command's Tag.
            ordersCmd.Properties.Tag = tempPortfolioName;
            tradesCmd.Properties.Tag = tempPortfolioName;
            openPosCmd.Properties.Tag = tempPortfolioName;
            closePosCmd.Properties.Tag = tempPortfolioName;

            // Если нажата не левая клавиша мыши, то выход.
            if (e.Button != System.Windows.Forms.MouseButtons.Left && e.Button != System.Windows.Forms.MouseButtons.None)
                return;

            // Отсылка нотификатора об изменении выделенного счета.
            var notification = new PortfolioSelectionChangedNotification();
            notification.Portfolio = tempPortfolioName;
            Program.MainForm.Notificator.SendNotification(notification);

            // Once the portfolio count reaches the MaxLoadPortfolios setting, a mass request is
            // sent for the selected portfolio alone.
            if (Program.DataManager.GetPortfolios().Count >= Properties.Settings.Default.MaxLoadPortfolios)
            {
                var pfList = new List<string> { tempPortfolioName };
                Program.dataManagerInternal.Connection.PortfoliosMassRequest(pfList);
            }
        }

        /// <summary>
        /// Equity and MinMargin are compared here; all other columns go to the item's own CompareTo
        /// and fall back to the portfolio name on ties.
        /// </summary>
        protected override int OnCompare(string column, PortfolioCalculator x, PortfolioCalculator y)
        {
            if (column == "Equity")
            {
                // A zero Equity is replaced by pureMoney: x with Equity 0 and pureMoney 150
                // against y with Equity 100 compares 150 to 100, so x sorts after y.
                var xv = x.Equity != 0 ? x.Equity : x.PortfolioVal.pureMoney;
                var yv = y.Equity != 0 ? y.Equity : y.PortfolioVal.pureMoney;
                // These two branches return their result directly, so equal values are not ordered
                // by name.
                return xv.CompareTo(yv);
            }
            if (column == "MinMargin")
            {
                return x.MinimalMargin.CompareTo(y.MinimalMargin);
            }
            var compareResult = x.CompareTo(column, y);

            if (compareResult == 0)
                return string.Compare(x.PfName, y.PfName, StringComparison.Ordinal);
            return compareResult;
        }

        protected override TableControl.Common.ColumnInfo CreateColumns()
        {
            return GetDefaultColumns();
        }

        /// <summary>
        /// Adds every portfolio except EDP slaves, ignoring the search text; the caller clears the
        /// rows first.
        /// </summary>
        public void ConnectPortfolios()
        {
            foreach (var v in Program.DataManager.GetPortfolios())
            {
                if (v.IsEdpSlave)
                    continue;

                AddRow2(v);
            }
        }

        public static TableControl.Common.ColumnInfo GetDefaultColumns()
        {
            // Nineteen columns in total: ten shown by default and nine hidden; the Name values are
            // the keys passed to OnCompare, UpdateCellValue and GetExportValue, for example
            // "Equity" and "MinMargin".
            return new TableControl.Common.ColumnInfo
            {
                Key = "PortfolioInfo",
                Items = new List<TableControl.Common.ColumnInfo.ColumnInfoItem>
                {
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Portfolio",
                        Text = L.T("Портфель"),
                        ToolTipText = L.T("Лицевой счет"),
                        Width = 90,
                        Visible = true,
                        Alignment = TableControl.Common.ColumnInfo.Alignment.Center
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Type",
                        Text = L.T("Тип"),
                        ToolTipText = L.T("Тип портфеля"),
                        Width = 60,
                        Visible = true,
                        Alignment = TableControl.Common.ColumnInfo.Alignment.Center
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "LV",
                        Text = L.T("Ликвидационная стоимость"),
                        ToolTipText = L.T("Стоимость счета после закрытия всех позиций по текущим рыночным ценам"),
                        Width = 60,
                        Visible = true
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Dost",
                        Text = L.T("Доступные"),
                        ToolTipText = L.T("Средства, доступные для торговли"),
                        Width = 60,
                        Visible = true
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "VelObesp",
                        Text = L.T("В.О."),
                        ToolTipText = L.T("Величина Обеспечения"),
                        Width = 60,
                        Visible = true
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "UD",
                        Text = L.T("Уровень достаточности"),
                        ToolTipText = L.T("Уровень достаточности"),
                        Width = 60,
                        Visible = true
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Orders",
                        Text = L.T("Заявок"),
                        ToolTipText = L.T("Количество активных заявок"),
                        Width = 60,
                        Visible = true
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Status",
                        Text = L.T("Статус"),
                        ToolTipText = L.T("Статус портфеля"),
                        Width = 90,
                        Visible = true,
                        Alignment = TableControl.Common.ColumnInfo.Alignment.Center
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Long",
                        Text = L.T("Лонг"),
                        ToolTipText = L.T("Стоимость длинных позиций"),
                        Width = 60,
                        Visible = false
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Short",
                        Text = L.T("Шорт"),
                        ToolTipText = L.T("Стоимость коротких позиций"),
                        Width = 60,
                        Visible = false
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "GODM",
                        Text = L.T("Начальная маржа (ГО)"),
                        ToolTipText = L.T("Требуемая величина залогов, необходимых для удержания открытых позиций"),
                        Width = 60,
                        Visible = false
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "MinMargin",
                        Text = L.T("Минимальная маржа"),
                        ToolTipText = L.T("Минимально допустимая величина залогов"),
                        Width = 60,
                        Visible = false
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "VMGP",
                        Text = L.T("В.М."),
                        ToolTipText = L.T("Вариационная маржа. Транслируется биржей"),
                        Width = 60,
                        Visible = false
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Equity",
                        Text = L.T("Собственные средства"),
                        ToolTipText = L.T("Собственные средства"),
                        Width = 60,
                        Visible = false
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "Realized",
                        Text = L.T("Реализованый P&L"),
                        ToolTipText = L.T("Реализованная прибыль (убыток)"),
                        Width = 60,
                        Visible = false
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "NonRealized",
                        Text = L.T("Нереализованый P&L"),
                        ToolTipText = L.T("Нереализованная прибыль (убыток)"),
                        Width = 60,
                        Visible = false
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "AccCurr",
                        Text = L.T("Валюта счета"),
                        ToolTipText = L.T("Валюта счета"),
                        Width = 60,
                        Visible = false,
                        Alignment = TableControl.Common.ColumnInfo.Alignment.Center
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "NPR1",
                        Text = L.T("НПР1"),
                        ToolTipText = L.T("НПР1"),
                        Width = 60,
                        Visible = true,
                        Alignment = TableControl.Common.ColumnInfo.Alignment.Right
                    },
                    new TableControl.Common.ColumnInfo.ColumnInfoItem
                    {
                        Name = "NPR2",
                        Text = L.T("НПР2"),
                        ToolTipText = L.T("НПР2"),
                        Width = 60,
                        Visible = true,
                        Alignment = TableControl.Common.ColumnInfo.Alignment.Right
                    }
                }
            };
        }

        /// <summary>
        /// Every edit to the search text rebuilds the whole grid.
        /// </summary>
        private void txtSymbolPrefix_TextChanged(object sender, EventArgs e)
        {
            PopulateGrid();
        }
        /// <summary>
        /// Rebuilds the rows from the data manager, keeping non-slave portfolios whose name
        /// contains the search text.
        /// </summary>
        private void PopulateGrid()
        {
            try
            {
                // The wait cursor and suspended layout are undone in finally, so a failure while
                // adding rows still restores the cursor and layout.
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                SuspendLayout();

                GetColumnInfo();
                ClearRows();

                foreach (var pc in Program.DataManager.GetPortfolios())
                {
                    if (pc.IsEdpSlave)
                        continue;

                    // Both strings are uppercased, so the match ignores case: "abc" matches
                    // "XABC1"; an empty search text matches every name.
                    if (!pc.PfName.ToUpper().Contains(txtSymbolPrefix.Text.ToUpper()))
                        continue;

                    AddRow2(pc);
                }

                // Items are refreshed before the lazy grid refresh so the new rows have values
                // when they are drawn.
                RefreshItems(false);
                RefreshGridLazy();

            }
            catch (Exception ex)
            {
                // Any exception is shown to the user as a warning alert rather than propagated to
                // the text-changed event.
                Program.ShowAlertMessage(ex.Message, OutputIcon.Warning, "");
            }
            finally
            {
                this.ResumeLayout(true);
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
    }
}
