/*
 * Provides the shared base for account tables: it keeps a list of account names, subscribes this
 * control to each account through Program.DataManager, and filters rows by account, instrument and
 * exchange section. For an EdpCalculator account it also subscribes to each of that account's
 * subordinate accounts. OnConnected rebuilds the account list, resolves each name to a live
 * account, sends data requests, and then calls ForceNotification to switch to the selected
 * account. allPortfolios and portfolioToKeyMap are shared state: UpdateKeys must run after
 * allPortfolios changes, so that saved templates and titles use the current names. State switches
 * between a general mode and a mode that follows the global account selection.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SmartX.Common;
using SmartX.Controls.Parents;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Notifications;
using PelteTra;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;

#endregion

namespace SmartX.Controls.TableControl.Portfolio
{
    #region public abstract class PortfolioTableControl<T> : TableControl<TradedSymbolWrapper<T>>, IPortfolioListener, IPortfolioTableControl

    public abstract class PortfolioTableControl<T> : TableControl<TradedSymbolWrapper<T>>,
        PelteTra.IPortfolioListener,
        IPortfolioTableControl
    {
        #region static readonly Icon[]

        /// <summary>
        /// Each icon pair is indexed by State: element 0 is shown in state 0 (general) and element
        /// 1 in state 1 (following the selected account).
        /// </summary>
        private static readonly Icon[] OrdersIcons = new[] { Properties.Resources.zayvki, Properties.Resources.zayvki_green };
        private static readonly Icon[] TradesIcons = new[] { Properties.Resources.sdelki_clienta, Properties.Resources.sdelki_clienta_green };
        private static readonly Icon[] OpenposIcons = new[] { Properties.Resources.open_position_my, Properties.Resources.open_position_my_green };
        private static readonly Icon[] CloseposIcons = new[] { Properties.Resources.close_position_my, Properties.Resources.close_position_my_green };

        #endregion

        #region Filters

        /// <summary>
        /// The filter's option set grows as GetSecurity finds new instruments. Rows are matched by
        /// the same "short_name (tiker)" text that is built for each option, so the row key and the
        /// option text agree.
        /// </summary>
        public sealed class InstrumentFilter : EnumFilter<string>
        {
            public InstrumentFilter()
                : base("Instruments", new HashSet<string>(), null, "Symbol",
                       item => GetInstrumentName(item.Security),
                       str => str)
            { }

            /// <summary>
            /// The name comes from GetInstrumentName, the same helper the row selector uses; for
            /// example, short_name "AAA" with tiker "AA" gives "AAA (AA)".
            /// </summary>
            public void AddInstrument(Security security)
            {
                var name = GetInstrumentName(security);
                this.m_Values.Add(name);
            }

            private static string GetInstrumentName(Security security)
            {
                return $"{security.short_name} ({security.tiker})";
            }
        }

        /// <summary>
        /// Groups rows by the security's exchange_name. Its values are collected from GetSecurity
        /// in the same way as InstrumentFilter.
        /// </summary>
        public sealed class SectionFilter : EnumFilter<string>
        {
            public SectionFilter()
                : base("Sections", new HashSet<string>(), null, "Section",
                       item => item.Security.exchange_name,
                       str => str)
            { }

            public void AddSection(Security security)
            {
                var name = security.exchange_name;
                this.m_Values.Add(name);
            }
        }

        /// <summary>
        /// Starts with the given set of account names, which is empty when the control is restored
        /// from a template. OnConnected later extends it through TryAddItems.
        /// </summary>
        public sealed class PortfolioFilter : EnumFilter<string>
        {
            public PortfolioFilter(HashSet<string> allPortfolios)
                : base("Portfolios", allPortfolios, null, "Portfolio",
                       item => item.Portfolio, portfolio => portfolio)
            { }

            public void TryAddItems(IEnumerable<string> portfolios)
            {
                foreach (var portfolio in portfolios)
                {
                    this.m_Values.Add(portfolio);
                }
            }
        }

        #endregion

        /// <summary>
        /// A single-account table uses only element 0. OnConnected replaces the whole list, and
        /// ForceNotification overwrites element 0.
        /// </summary>
        public List<string> allPortfolios;
        protected const int RowsPerUpdate = 500;
        protected readonly NToolbar FilterMenuToolbar;
        /// <summary>
        /// Maps each subscribed account name to the top-level account it was requested for. A
        /// subordinate account of an EdpCalculator maps to the EDP account's name, and a plain
        /// account maps to itself.
        /// </summary>
        protected readonly Dictionary<string, string> PortfoliosToListen = new Dictionary<string, string>();
        private readonly NCommand hideShowPanelCommand;
        private readonly PortfolioFilter portfolioFilter;
        private readonly InstrumentFilter instrumentFilter = new InstrumentFilter();
        private readonly SectionFilter sectionFilter = new SectionFilter();

        /// <summary>
        /// An index-to-name copy of allPortfolios, rebuilt by UpdateKeys. OnSaveTemplate writes its
        /// values joined by "|".
        /// </summary>
        private readonly Dictionary<int, string> portfolioToKeyMap = new Dictionary<int, string>();

        /// <summary>
        /// Caches securities by symbol, so each symbol is fetched from DataManager and added to the
        /// filters only once.
        /// </summary>
        private readonly Dictionary<string, Security> symbols = new Dictionary<string, Security>();

        protected abstract void ClearData();

        /// <summary>
        /// interactionAllowed false: the table only shows its rows; the row menu and the
        /// double-click actions (cancel, change, prepare or close) are off.
        /// </summary>
        protected PortfolioTableControl(ColumnInfo columns, List<string> allPortfolios, PortfolioTableType portfolioTableType, bool onDeserialize, bool interactionAllowed = true)
            : base(columns)
        {
            InteractionAllowed = interactionAllowed;
            this.allPortfolios = allPortfolios;
            PortfolioTableType = portfolioTableType;

            // Needs allPortfolios to be assigned first, because it copies that list.
            UpdateKeys();

            // Инициализация тулбара с фильтрами
            FilterMenuToolbar = InitializeMenuToolbar();
            AddToolBar(FilterMenuToolbar);

            // Only a table of all accounts gets the account filter. For other table types
            // portfolioFilter stays null, and OnConnected touches it only for the all-accounts
            // type.
            if (portfolioTableType == PortfolioTableType.AllPortfolios)
            {
                portfolioFilter = new PortfolioFilter(onDeserialize ? new HashSet<string>() : new HashSet<string>(allPortfolios));
                this.AddMenuFilterCommand(CreateMenuItemCommand(L.T("Портфели"), L.T("Фильтр по портфелям"), null, portfolioFilter_ID), portfolioFilter);
            }
            this.AddMenuFilterCommand(CreateMenuItemCommand(L.T("Инструменты"), L.T("Фильтр по инструментам"), null, instrumentFilter_ID), instrumentFilter);
            this.AddMenuFilterCommand(CreateMenuItemCommand(L.T("Площадки"), L.T("Фильтр по площадкам"), null, sectionFilter_ID), sectionFilter);

            // Applies the current palette at once, because GlobalPaletteChange fires only on later
            // changes. FilterMenuToolbar must exist before this call, since the handler uses it.
            OnPaletteChanged(null, null);
            NUIManager.GlobalPaletteChange += this.OnPaletteChanged;

            // Подписываюсь на оповещения об изменении портфеля
            if (Program.MainForm != null)
            {
                // Detached again in OnDispose, together with the settings and palette handlers.
                Program.MainForm.Notificator.OnPortfolioSelectionChanged += OnNotifyPortfolioChanged;
            }

            // Регистрирую объект как того кто реагирует на глобальные настройки приложения
            SmartX.Properties.Settings.Default.PropertyChanged += this.DoOnProgramPropertyChanged;

            // Скрывание показывание панели
            hideShowPanelCommand = new NCommand { Properties = { ID = PanelCommand_ID, Text = L.T("Панель фильтров") }, Checked = true };
            // Checked = true means the filter panel is shown. The same command instance is placed
            // in both the system and the user menus.
            hideShowPanelCommand.Click += hideShowPanelCommand_Click;
            this.AddSysCommand(hideShowPanelCommand);
            this.AddUserCommand(hideShowPanelCommand);
        }

        private void InitializeComponent2()
        {
            menu_localize();
        }

        public PortfolioTableType PortfolioTableType { get; private set; }

        /// <summary>
        /// Whether the user may act on the rows (orders, positions) from this table.
        /// </summary>
        protected bool InteractionAllowed { get; }

        protected override bool EnableUserMenu => InteractionAllowed;

        protected override bool Selectable
        {
            get { return true; }
        }

        protected override bool Sortable
        {
            get { return true; }
        }

        protected override bool Filterable
        {
            get { return true; }
        }

        protected override bool Columnable
        {
            get { return true; }
        }

        protected override bool DragDropable
        {
            get { return false; }
        }

        protected override string TableType
        {
            get
            {
                return "";
            }
        }

        public override Size DefaultFloatSize
        {
            get { return new Size(640, 480); }
        }

        #region Обновление данных

        /// <summary>Устанавливает новую таблицу закрытых позиций</summary>
        public virtual void SetClosePos(IEnumerable<ClosePos> closepos)
        { }

        /// <summary>Устанавливает новую таблицу заявок</summary>
        public virtual void SetMyOrders(IEnumerable<MyOrder> myorders)
        { }

        /// <summary>Устанавливает новую таблицу портфелей</summary>
        public virtual void SetMyPortfolio(PelteTra.Portfolio portf)
        { }

        /// <summary>Устанавливает новую таблицу сделок</summary>
        public virtual void SetMyTrades(IEnumerable<MyTrade> mytrade)
        { }

        /// <summary>Устанавливает новую таблицу открытых позиций</summary>
        public virtual void SetOpenPos(IEnumerable<OpenPos> openpos)
        { }

        /// <summary>
        /// Принудительно изменяет текущий ключ у таблицы.
        /// </summary>
        public void ForceNotification(string newPortfolio)
        {
            // A table of all accounts keeps them all; only a one-account table switches.
            if (this.PortfolioTableType == PortfolioTableType.AllPortfolios)
            {
                return;
            }

            // Choosing the account already shown does nothing, so the existing subscriptions and
            // rows stay in place.
            if (newPortfolio == this.allPortfolios[0])
            {
                return;
            }

            // PortfoliosToListen still holds the old names at this point, so every old
            // subscription, including EDP subordinates, is dropped before the list is cleared.
            foreach (var portf in this.PortfoliosToListen)
            {
                var pfName = portf.Key;
                Program.DataManager.UnsubscribePortfoio(pfName, this);
            }

            // Удаляетм старые данные 
            this.allPortfolios[0] = newPortfolio;

            // Must follow the change to allPortfolios[0], so that the saved key and the title use
            // the new name.
            this.UpdateKeys();
            this.Text = GetTitle();
            ClearRows();
            ClearData();

            // Запрашиваем новые данные.
            PortfoliosToListen.Clear();
            // An empty name leaves the table cleared, with no subscriptions.
            if (!String.IsNullOrEmpty(newPortfolio))
            {
                var portfolio = Program.DataManager.GetPortfolio(newPortfolio);
                if (portfolio != null)
                {
                    // For an EDP account, each subordinate account is subscribed and mapped to the
                    // EDP name before the EDP account itself is added.
                    if (portfolio is SmartX.Common.PortfolioCalculator.EDP.EdpCalculator)
                    {
                        // подписываюсь на подчинённые портфели
                        var calc = (SmartX.Common.PortfolioCalculator.EDP.EdpCalculator)portfolio;
                        foreach (var slave in calc.Portfolios)
                        {
                            PortfoliosToListen.Add(slave.PfName, newPortfolio);
                            Program.DataManager.RequestPortfolio(slave.PfName, this);
                        }
                    }
                    PortfoliosToListen.Add(newPortfolio, newPortfolio);
                    Program.DataManager.RequestPortfolio(newPortfolio, this);
                }
            }
            // Redraws once, after the rows are cleared and the new requests are sent.
            RefreshGridLazy();
        }


        #endregion

        #region Стейт и переключалка

        /// <summary>
        /// - 0 - Общий
        /// - 1 - Портфельный
        /// </summary>
        public int SwitchState()
        {
            // Cycles 0 → 1 → 0. The State setter forces 0 for a table of all accounts, so there
            // this method always returns 0.
            State = (State + 1) % 2;
            return State;
        }

        #endregion

        #region State

        public int State
        {
            get { return stateSwitch; }
            set
            {
                // Negative values become 0 and others are taken mod 2, so 3 gives 1; a table of
                // all accounts is held at 0. Setting State also swaps the window icon to the
                // matching element of the pair for the concrete table type.
                stateSwitch = PortfolioTableType == PortfolioTableType.AllPortfolios ? 0 : Math.Max(0, value) % 2;
                this.Icon = GetIcons(this.GetType())[stateSwitch];
            }
        }

        private int stateSwitch;

        #endregion

        /// <summary>
        /// Returns an empty string for a table of all accounts; otherwise returns the first name,
        /// which OnConnected reads as the previous selection.
        /// </summary>
        public string Portfolio
        {
            get
            {
                if (this.PortfolioTableType == PortfolioTableType.AllPortfolios)
                {
                    return "";
                }

                return allPortfolios[0];
            }
        }

        /// <summary>
        /// Key i holds allPortfolios[i]; for example, ["A","B"] gives {0:"A", 1:"B"}.
        /// </summary>
        private void UpdateKeys()
        {
            this.portfolioToKeyMap.Clear();
            for (int i = 0; i < allPortfolios.Count; i++)
            {
                var pfCode = allPortfolios[i];
                this.portfolioToKeyMap[i] = pfCode;
            }
        }

        private void hideShowPanelCommand_Click(object sender, CommandEventArgs e)
        {
            // Inverting Checked and then hiding the toolbar on !Checked keeps the menu check mark
            // and the panel's visibility in step.
            e.Command.Checked = !e.Command.Checked;
            this.HideToolBar(!e.Command.Checked);
        }

        private static NToolbar InitializeMenuToolbar()
        {
            return new NToolbar
            {
                BackgroundType = BackgroundType.SystemStyle,
                DefaultCommandStyle = CommandStyle.Text,
                HasGripper = false
            };
        }

        private void OnPaletteChanged(object sender, EventArgs e)
        {
            BackColor = NUIManager.Palette.Control;
            FilterMenuToolbar.Palette.Scheme = NUIManager.Palette.Scheme;
        }

        /// <summary>
        /// Any exception from a derived OnSettingChanged is swallowed here, so it does not
        /// propagate back to whatever raised PropertyChanged.
        /// </summary>
        private void DoOnProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                OnSettingChanged(e.PropertyName);
            }
            catch { }
        }

        protected virtual void OnSettingChanged(string settingName)
        { }

        /// <summary>
        /// A symbol that DataManager does not know returns null and is not cached, so a later call
        /// asks again. A found security is cached, and its name and exchange are added to the
        /// filters.
        /// </summary>
        protected Security GetSecurity(string symbol)
        {
            Security security;
            if (this.symbols.TryGetValue(symbol, out security))
            {
                return security;
            }

            security = Program.DataManager.GetSymbol(symbol);

            if (security == null)
            {
                return null;
            }

            this.symbols[symbol] = security;

            this.instrumentFilter.AddInstrument(security);
            this.sectionFilter.AddSection(security);

            return security;
        }

        /// <summary>
        /// Detaches from the three events that the constructor subscribed to, before base disposal.
        /// </summary>
        protected override void OnDispose()
        {
            if (Program.MainForm != null)
            {
                Program.MainForm.Notificator.OnPortfolioSelectionChanged -= OnNotifyPortfolioChanged;
            }

            SmartX.Properties.Settings.Default.PropertyChanged -= this.DoOnProgramPropertyChanged;
            NUIManager.GlobalPaletteChange -= this.OnPaletteChanged;
            base.OnDispose();
        }

        /// <summary>
        /// On each connection or reconnection: clear the rows and data, rebuild the account list
        /// from DataManager without EDP subordinate accounts, then subscribe again.
        /// </summary>
        protected override void OnConnected(bool reconnect)
        {
            ClearRows();
            ClearData();

            PortfoliosToListen.Clear();

            // Read before allPortfolios is replaced, so it holds the account shown before
            // reconnecting; it is empty for a table of all accounts.
            var portf_selected = this.Portfolio;
            var allportfs = Program.DataManager.GetPortfolios();
            allPortfolios = Program.DataManager.GetPortfolios().Where(calc => !calc.IsEdpSlave).Select(calc => calc.PfName).ToList();
            UpdateKeys();
            // The map now holds the new names, so each key normally finds its own account. If no
            // name contains the key, the fallbacks are, in order: an account with ExchangeName
            // "MON", then a name containing "-MS-", then the first account.
            foreach (var portKey in this.portfolioToKeyMap)
            {
                var key_id = portKey.Key;
                var key = portKey.Value;
                // Contains matches substrings, so the first account in DataManager order whose
                // name includes the key wins, even if it is longer than the key.
                var portfolio = allportfs.FirstOrDefault(pc => pc.PfName.Contains(key));
                if (portfolio == null) 
                {
                    portfolio = allportfs.FirstOrDefault(p => p.ExchangeName.Equals("MON"));
                    if (portfolio == null) {
                        portfolio = allportfs.FirstOrDefault(p => p.PfName.Contains("-MS-"));
                        if (portfolio == null && allportfs.Count > 0)
                        {
                            portfolio = allportfs[0];
                        }
                    }
                }

                if (portfolio != null)
                {
                    // Replaces the list entry with the resolved name, so a fallback choice becomes
                    // the table's account.
                    string pfName = allPortfolios[key_id] = portfolio.PfName;
                    if (portfolio is SmartX.Common.PortfolioCalculator.EDP.EdpCalculator) 
                    {
                        // подписываюсь на подчинённые портфели
                        var calc = (SmartX.Common.PortfolioCalculator.EDP.EdpCalculator)portfolio;
                        foreach (var slave in calc.Portfolios)
                        {
                            // The ContainsKey checks keep the first owner when a subordinate
                            // account or a name appears twice. RequestPortfolio is still called
                            // each time.
                            if (!PortfoliosToListen.ContainsKey(slave.PfName))
                            {
                                PortfoliosToListen.Add(slave.PfName, pfName);
                            }
                            Program.DataManager.RequestPortfolio(slave.PfName, this);
                        }
                    }
                    if (!PortfoliosToListen.ContainsKey(pfName))
                    {
                        PortfoliosToListen.Add(pfName, pfName);
                    }
                    Program.DataManager.RequestPortfolio(pfName, this);
                }
                else
                {
                    Program.ShowAlertMessage(L.T(String.Format(L.T("Не найден портфель [{0}]"), key)), OutputIcon.Info);
                }
            }
            // Re-syncs the map with the names that were replaced inside the loop.
            UpdateKeys();
            if (this.PortfolioTableType == PortfolioTableType.AllPortfolios)
            {
                // For a table of all accounts, adds the rebuilt names to the account filter's
                // options.
                portfolioFilter.TryAddItems(allPortfolios);
            }
            this.Text = GetTitle();
            // With no accounts there is nothing to select, and the table stays empty.
            if (allportfs.Count == 0)
            {
                return;
            }
            // A name of six or more characters that differs from the new first account is cut to
            // its last five characters; for example, "ABC-MO-12345" becomes "12345", which is then
            // matched by substring below.
            if (portf_selected.Length >= 6 && portf_selected != this.Portfolio)
            {
                portf_selected = portf_selected.Remove(0, portf_selected.Length - 5);
            }
            // Short selections are resolved by substring: first the kept fragment, then any
            // account name containing "-MO-", else the first account returned. An empty fragment
            // matches the first account.
            if (portf_selected.Length < 6)
            {
                var newportf = allportfs.FirstOrDefault(p => p.PfName.Contains(portf_selected));
                if (newportf == null)
                {
                    newportf = allportfs.FirstOrDefault(p => p.PfName.Contains("-MO-"));
                    if (newportf == null)
                    {
                        portf_selected = allportfs[0].PfName;
                    }
                    else
                    {
                        portf_selected = newportf.PfName;
                    }
                }
                else
                {
                    portf_selected = newportf.PfName;
                }
            }
            // ForceNotification returns at once for a table of all accounts, and also when
            // the name equals allPortfolios[0], which the loop above may already have set; in that
            // case the old listeners stay and no rows are reloaded.
            ForceNotification(portf_selected);
        }

        /// <summary>
        /// "Key" stores the names in index order joined by "|". State and the toolbar's visibility
        /// are saved alongside it.
        /// </summary>
        protected override void OnSaveTemplate(XmlNodeManager manager)
        {
            base.OnSaveTemplate(manager);
            manager.SetAttribute("PortfolioTableType", (int)this.PortfolioTableType);
            manager.SetAttribute(
                "Key",
                string.Join("|", this.portfolioToKeyMap.Values.ToArray())
                );
            manager.SetAttribute("State", this.stateSwitch);
            manager.SetAttribute("ShowToolBar", this.hideShowPanelCommand.Checked);
        }

        protected override void OnLoadTemplate(XmlNodeManager manager)
        {
            base.OnLoadTemplate(manager);

            // Goes through the State setter, so the value is clamped and the icon is updated.
            State = manager.GetAttributeInt32("State", 0);

            // Defaults to a shown toolbar. The command check mark and the actual visibility are
            // set together so they match.
            var hidden = !manager.GetAttributeBoolean("ShowToolBar", true);
            this.hideShowPanelCommand.Checked = !hidden;
            this.HideToolBar(hidden);
        }

        #region Listen notification

        /// <summary>
        /// Слушает изменение портфеля.
        /// Уведомление о событии
        /// </summary>
        public void OnNotifyPortfolioChanged(object sender, AbstractNotification notification)
        {
            // In state 0 the global account selection is ignored; only state 1 follows it.
            if (State == 0)
            {
                return;
            }

            var psNotification = notification as PortfolioSelectionChangedNotification;
            if (psNotification == null)
            {
                return;
            }

            // Other notification types reaching this handler are ignored by the cast check above.
            this.ForceNotification(psNotification.Portfolio);
        }

        #endregion

        #region Localize

        protected override void OnCultureChanged()
        {
            base.OnCultureChanged();
            // The title is set again after a culture change, as ForceNotification and OnConnected
            // also do when the account changes.
            this.Text = GetTitle();
        }

        /// <summary>
        /// Compares the exact runtime type, not subclasses; any other type gets null.
        /// </summary>
        private static Icon[] GetIcons(Type t)
        {
            if (t == typeof(Children.ctlOrdersTable)) return OrdersIcons;
            if (t == typeof(Children.ctlTradesTable)) return TradesIcons;
            if (t == typeof(Children.ctlOpenPosTable)) return OpenposIcons;
            if (t == typeof(Children.ctlClosePosTable)) return CloseposIcons;

            return null;
        }

        #endregion
    }

    #endregion
}
