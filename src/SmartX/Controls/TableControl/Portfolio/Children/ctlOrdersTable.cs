/*
 * Shows trading orders in a grid and lets the user act on them. SetMyOrders queues incoming orders
 * by id and version. OnTimer then applies them to ordersDic and to the grid rows, converting
 * amounts and building each row's description. Selecting a row stores that order in the context
 * commands, which cancel it, change its price, copy it into the order entry panel or add its
 * symbol to quotes. A double click either cancels a live order or prefills a new one. Formatting,
 * sorting and export all switch on the column names defined in GetDefaultColumns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PelteTra;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Forms;
using SmartX.Forms.Helpers;
using SmartX.Notifications;

namespace SmartX.Controls.TableControl.Portfolio.Children
{
    /// <summary>
    /// Each row is a MyOrder held in a TradedSymbolWrapper and keyed by order id. The case labels
    /// in the column switches below must match the Name values in GetDefaultColumns.
    /// </summary>
    internal class ctlOrdersTable : PortfolioTableControl<MyOrder>
    {
	    #region Private Fields
		/// <summary>
		/// Cancel reasons by order id, written by OnDescrSet and read by GetCancelDescrForTable for
		/// rows whose state is neither canceled, live nor filled.
		/// </summary>
		readonly Dictionary<long, string> cancelDescription = new Dictionary<long, string>();
	    
		/// <summary>
		/// Rows now in the grid, one wrapper per order id. On update the wrapper stays and only its
		/// Item is replaced, so Equalier can still find the row by id.
		/// </summary>
		readonly Dictionary<long,TradedSymbolWrapper<MyOrder>> ordersDic = new Dictionary<long, TradedSymbolWrapper<MyOrder>>();
		/// <summary>
		/// Orders received by SetMyOrders but not yet applied. It holds at most one order per id,
		/// the newest version seen, and OnTimer empties it.
		/// </summary>
		readonly Dictionary<long, MyOrder> ordersMapDiff = new Dictionary<long, MyOrder>();		
		/// <summary>
		/// Ids whose cancel reason changed. OnTimer redraws their rows and then clears the set.
		/// </summary>
		readonly HashSet<long> updateDescription = new();

		private readonly NCommand changeCommand;
        private readonly NCommand copyCommand;

        private readonly NCommand delCommand;

        /// <summary>
        /// This instance keeps the value the setting had when the table was built.
        /// </summary>
        readonly bool doNotCacheCancel;
        /// <summary>
        /// Row identity for UpdateRow2, RemoveRow2 and UpdateRows: two wrappers count as the same
        /// row when their orders share an id, whatever their version or state.
        /// </summary>
        private static readonly Func<TradedSymbolWrapper<MyOrder>, TradedSymbolWrapper<MyOrder>, bool> Equalier = (first, second) =>
	        first.Item.id == second.Item.id;

	    #endregion
		/// <summary>
		/// Builds the table with the layout from GetDefaultColumns.
		/// </summary>
		public ctlOrdersTable(List<string> portfolios, PortfolioTableType portfolioTableType, bool onDeserialize = false, bool interactionAllowed = true)
            : this(GetDefaultColumns(), portfolios, portfolioTableType, onDeserialize, interactionAllowed)
        {}

        /// <summary>
        /// Registers the context commands and the direction and status menu filters.
        /// </summary>
        public ctlOrdersTable(ColumnInfo columns, List<string> portfolios, PortfolioTableType portfolioTableType, bool onDeserialize, bool interactionAllowed = true)
            : base(columns, portfolios, portfolioTableType, onDeserialize, interactionAllowed)
        {
			Icon = Properties.Resources.zayvki;

            copyCommand = new NCommand
            {
                Properties =
                {
                    ID = copyCommand_ID,
                    Text = L.T("Скопировать в окно ввода заявки")
                },
            };
            copyCommand.Click += OnCopyCommandClick;

            // No ID or text is set here. OnSelectedObjectChanged gives it the order number as text
            // and disables it when the selection cannot be canceled.
            delCommand = new NCommand();
			delCommand.Click += OnDelCommandClick;

			changeCommand = new NCommand
			{
				Properties =
				{
					ID = changeCommand_ID,
					Text = L.T("Изменить цену заявки")
				}
			};
			changeCommand.Click += OnChangeCommandClick;

			AddUserCommand(delCommand);
			AddUserCommand(changeCommand);
			AddUserCommand(copyCommand);

			doNotCacheCancel = Properties.Settings.Default.DoNotCacheCanceledOrders;

            // The status filter starts with every OrderState value selected, so no order is hidden
            // until the user unticks a state.
            var state = new HashSet<MyOrder.OrderState>(Enum.GetValues(typeof(MyOrder.OrderState)).Cast<MyOrder.OrderState>());
            var stateFilter =
                new EnumFilter<MyOrder.OrderState>("Status", state, null, "Status", wrap => wrap.Item.state,
                    MStringBuilder.GetOrderStatus);

            // Only Buy and Sell are offered. The selector reads wrap.Item.action and labels each
            // side with its upper-cased side string.
            var directions = new HashSet<MyOrder.OrderAction>
            {
                MyOrder.OrderAction.Buy,
                MyOrder.OrderAction.Sell,
            };
            var directionFilter =
                new EnumFilter<MyOrder.OrderAction>("Direction", directions, null, "BuySell", wrap => wrap.Item.action,
                    direction => MStringBuilder.GetOrderSideString(direction).ToUpperInvariant());

            AddMenuFilterCommand(CreateMenuItemCommand("Направление",
	            "Фильтр по направлению заявки", null, orderDirectionFilter_ID),
	            directionFilter);
            AddMenuFilterCommand(CreateMenuItemCommand("Статус",
	            "Фильтр по статусу заявки", null, orderStatusFilter_ID),
	            stateFilter);



			var addCommand = new NCommand
            {
                Properties =
                {
                    ID = commandAdd_ID,
                    Text = L.T("Добавить инструмент в котировки")
                }
            };
            addCommand.Click += OnAddClick;

            AddUserCommand(addCommand);
        }

        #region Overrides of TableControl<TradedSymbolWrapper<MyOrder>>

        protected override bool Exportable => true;

		protected override bool EnableToolTip => true;

        protected override string TableType => "Orders";

	    protected override string DefaultExportFileName => L.T("Заявки");

        /// <summary>
        /// Drops queued updates and all rows. Cached cancel reasons and pending description ids are
        /// kept.
        /// </summary>
        protected override void ClearData()
		{
			ordersMapDiff.Clear();
			ordersDic.Clear();
		}

		/// <summary>
		/// Returns the dictionary's live value collection, so callers see later adds and removals.
		/// </summary>
		protected override IEnumerable<TradedSymbolWrapper<MyOrder>> GetAllItems()
		{
			return ordersDic.Values;
		}

        /// <summary>
        /// Routes by state. Filled or canceled orders prefill the order entry panel with the same
        /// symbol, side and price. Active, partial or pending orders are canceled after an optional
        /// confirmation. Any other state shows its cancel reason.
        /// </summary>
        protected override void OnItemDoubleClick(object sender, TableClickEventArgs e)
		{
            if (!InteractionAllowed) return;
            var order = e.Value.Item;

            var sec = GetSecurity(order.security);

            // The amount is converted on the order object itself. TMS symbols go through
            // GetAmountFromLots; other symbols are divided by the real lot size when volumes are
            // shown in lots, then truncated. Example: amount 30 with lot size 10 and lots shown
            // gives 3.
            if (sec.IsTMS())
            {
                //ТМС сделка
                order.amount =
                    (float) sec.GetAmountFromLots(order.amount);
            }
            else
            {
                order.amount = (int)(GlobalReadonlyProperties.VolumeInLots
                    ? order.amount / sec.GetRealLotSize()
                    : order.amount);
            }

            // PrepareOrder runs after the conversion above, so GetAmountForPrepareOrder sees the
            // converted amount.
            if (order.state == MyOrder.OrderState.Filled ||
                order.state == MyOrder.OrderState.Canceled)
            {
                PrepareOrder(e.Value);
            }

            if (order.state is MyOrder.OrderState.Active or MyOrder.OrderState.Partial or MyOrder.OrderState.Pending)
            {
                // With confirmation enabled, any answer other than OK aborts before the cancel
                // request is sent.
                if (Properties.Settings.Default.ConfimOrders &&
                    UnmanagedMethods.ShowMessage(MStringBuilder.GetCancelOrderQuestion(order), "Confirm",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) !=
                    DialogResult.OK)
                    return;
                Program.DataManager.CancelOrder(order.portfolio, order.id, order.exchange, order.security,
                    order.type);

                // Returning here keeps live orders away from the cancel-reason dialog below.
                return;
            }

            // Reached only for states other than the five handled above, for example Rejected.
            if (order.state != MyOrder.OrderState.Filled && order.state != MyOrder.OrderState.Canceled)
                ShowOrGetCancelDescr(order);
		}

        /// <summary>
        /// Fills the order entry panel for a new order mirroring this one. The cursor goes to the
        /// price, Enter sends the order in the same direction, and Ctrl+Enter does nothing.
        /// </summary>
        private void PrepareOrder(TradedSymbolWrapper<MyOrder> wrp)
        {
			// Account is the first portfolio that is not an EDP slave and accepts the row's
			// portfolio; it is null when none matches.
			var e = new PrepareOrderEventArgs
            {
				Amount = GetAmountForPrepareOrder(wrp),
                Direction = wrp.Item.action == MyOrder.OrderAction.Sell ? PrepareOrderDirection.Sell : PrepareOrderDirection.Buy,
                Price = (decimal)wrp.Item.price,
                Symbol = wrp.Item.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(wrp.Portfolio)),
                Focus = PrepareOrderEventArgs.PrepareOrderFocus.Price,
                DoOnEnter = wrp.Item.action == MyOrder.OrderAction.Sell ? PrepareOrderEventArgs.PrepareOrderAction.Sell : PrepareOrderEventArgs.PrepareOrderAction.Buy,
                DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
            };
			
            // InitTradingPanel runs first so that TradingPanel exists before PrepareOrder is
            // called on it.
            Program.MainForm.InitTradingPanel();
			Program.MainForm.TradingPanel.PrepareOrder(this, e);
        }

        /// <summary>
        /// Non-TMS amounts are converted from papers by GetAmountFromPapers, while TMS amounts pass
        /// through unchanged. Both are truncated to int, so 2.7 becomes 2.
        /// </summary>
        private int GetAmountForPrepareOrder(TradedSymbolWrapper<MyOrder> wrp)
        {
	        if (!wrp.Security.IsTMS())
	        {
		        return (int) wrp.Security.GetAmountFromPapers(wrp.Item.amount);
	        }
	        else
	        {
		        return (int) wrp.Item.amount;
	        }
        }

        protected override ColumnInfo CreateColumns()
		{
			return GetDefaultColumns();
		}

		/// <summary>
		/// Compares by each column's underlying value, not its displayed text. Text columns use
		/// ordinal comparison, so culture and case rules do not affect the order. An unknown column
		/// name returns 0 and leaves the pair as it is.
		/// </summary>
		protected override int OnCompare(string column, TradedSymbolWrapper<MyOrder> x, TradedSymbolWrapper<MyOrder> y)
		{
			switch (column)
			{
				case "Time":
					return x.Item.dateTime.CompareTo(y.Item.dateTime);
				case "Symbol":
					return string.Compare(x.Item.security, y.Item.security, StringComparison.Ordinal);
				case "Ticker":
					return string.Compare(x.Security.short_name, y.Security.short_name, StringComparison.Ordinal);
                
                case "ShortName":
					return string.Compare(x.Security.tiker, y.Security.tiker, StringComparison.Ordinal);
                
                case "BuySell":
					return x.Item.action.CompareTo(y.Item.action);
                
                case "Price":
					return x.Item.price.CompareTo(y.Item.price);
                
                case "Quantity":
					// Sorts on the same converted volume that the Quantity cell shows.
					return x.Security.GetVolumeOrderFromQuantity(x.Item.amount).CompareTo(y.Security.GetVolumeOrderFromQuantity(y.Item.amount));
                
                case "Type":
					return x.Item.type.CompareTo(y.Item.type);
                
                case "Status":
					return x.Item.state.CompareTo(y.Item.state);
				
                case "OrderId":
					return x.Item.orderno.CompareTo(y.Item.orderno);
				case "Id":
					return x.Item.id.CompareTo(y.Item.id);
				case "MarkId":
					return x.Item.mark_order_id.CompareTo(y.Item.mark_order_id);
                
                case "Details":
					// Details sorts by the wrapper's description, which AddOrder and UpdateOrder
					// build.
					return string.CompareOrdinal(x.Description, y.Description);
				case "GTC":
					return x.Item.validity.CompareTo(y.Item.validity);
				case "CancelDescr":
					return string.CompareOrdinal(x.Item.cancelDescr, y.Item.cancelDescr);
				case "Stop":
					return x.Item.priceStop.CompareTo(y.Item.priceStop);
                
                case "Balance":
					return x.Security.GetVolumeOrderFromQuantity(x.Item.executed).CompareTo(y.Security.GetVolumeOrderFromQuantity(y.Item.executed));
                
                case "Portfolio":
					return string.CompareOrdinal(x.Portfolio, y.Portfolio);
				case "Section":
					return string.Compare(x.Item.exchange, y.Item.exchange, StringComparison.Ordinal);
				case "Value":
					// Sorts on GetValue's number rather than on the formatted money string.
					return GetValue(x.Item, x.Security).CompareTo(GetValue(y.Item, y.Security));
			}
			return 0;
		}

		/// <summary>
		/// Cell colors follow the order state. In the black scheme the state color goes on the text
		/// and the background stays themed; in other schemes the state color fills the cell.
		/// </summary>
		protected override void UpdateCellValue(TradedSymbolWrapper<MyOrder> order, string column, ref CellItem value)
		{
			if (ColorThemeManager.CurrentColorScheme == ColorScheme.Black)
			{
				value.BackColor = ColorThemeManager.BackColor;
				value.ForeColor = GetCellColor(order.Item);
			}
			else
			{
				value.BackColor = GetCellColor(order.Item);
				value.ForeColor = ColorThemeManager.ForeColor;
			}
			switch (column)
			{
				case "Time":
					// Only the time of day is displayed, while sorting still uses the full
					// dateTime.
					value.Value = order.Item.dateTime.ToString("HH:mm:ss");
					break;
				case "Symbol":
					value.Value = order.Item.security;
					break;
				case "Ticker":
					value.Value = order.Security.short_name;
					break;
                case "ShortName":
					value.Value = Program.ShortNameToLatinName(order.Security);
					break;
                case "BuySell":
					value.Value = MStringBuilder.GetOrderSideString(order.Item.action);
					break;
                case "Price":
					value.Value = order.Item.price.ToPriceString(order.Security);
					break;
                case "Quantity":
					value.Value = order.Security.GetVolumeOrderFromQuantity(order.Item.amount).ToVolumeString();
					break;
				case "Value":
					value.Value = GetValue(order.Item, order.Security).ToMoneyString();
					break;
				case "Type":
					value.Value = MStringBuilder.GetOrderTypeString(order.Item.type);
					break;
				case "Status":
					value.Value = MStringBuilder.GetOrderStatus(order.Item.state);
					break;
                case "OrderId":
					value.Value = MStringBuilder.GetOrderNoStr(order.Item);
					break;
                case "Id":
					// The internal id is shown with the iq prefix, and export uses the same text.
					value.Value = "iq" + order.Item.id;
					break;
				case "MarkId":
					value.Value = order.Item.mark_order_id;
					break;
                case "Details":
					value.Value = order.Description;
					break;
				case "GTC":
					// Any validity other than Day is displayed as GTC.
					value.Value = order.Item.validity == MyOrder.OrderValidity.Day ? "Day" : "GTC";
					break;
				case "CancelDescr":
					value.Value = order.Item.cancelDescr;
					break;
                case "Stop":
					value.Value = order.Item.priceStop.ToPriceString(order.Security);
					break;
                case "Balance":
					value.Value = order.Security.GetVolumeOrderFromQuantity(order.Item.executed).ToVolumeString();
					break;
				case "Portfolio":
					value.Value = order.Portfolio;
					break;
				case "Section":
					value.Value = order.Item.exchange;
					break;
			}
		}

		/// <summary>
		/// Every cell's tooltip is the order description. In the CancelDescr column a second line
		/// is added with the reason from GetCancelDescrForTable when that reason is not empty.
		/// </summary>
		protected override string GetToolTip(TradedSymbolWrapper<MyOrder> item, string column)
		{
			string toolTip = item.Description;
			if (column == "CancelDescr")
			{
				string cancelDescr = GetCancelDescrForTable(item.Item);
				if (!string.IsNullOrEmpty(cancelDescr))
				{
					toolTip = toolTip + Environment.NewLine + cancelDescr;
				}
			}
			return toolTip;
		}


		/// <summary>
		/// Mirrors UpdateCellValue, but price, quantity, value, stop and balance stay numbers so
		/// the exported data can be computed with. Unknown columns export null.
		/// </summary>
		protected override object GetExportValue(TradedSymbolWrapper<MyOrder> order, string column)
		{
			switch (column)
			{
				case "Time":
					return order.Item.dateTime.ToString("HH:mm:ss");
				case "Symbol":
					return order.Item.security;
				case "Ticker":
					return order.Security.short_name;
				case "ShortName":
					return Program.ShortNameToLatinName(order.Security);
                case "BuySell":
					return MStringBuilder.GetOrderSideString(order.Item.action);
                case "Price":
					return order.Item.price;
				case "Quantity":
					return order.Security.GetVolumeOrderFromQuantity(order.Item.amount);
				case "Value":
					return GetValue(order.Item, order.Security);
				case "Type":
					return MStringBuilder.GetOrderTypeString(order.Item.type);
				case "Status":
					return MStringBuilder.GetOrderStatus(order.Item.state);
                case "OrderId":
					return MStringBuilder.GetOrderNoStr(order.Item);
				case "Id":
					return "iq" + order.Item.id;
				case "MarkId":
					return order.Item.mark_order_id;
                case "Details":
					return order.Description;
                case "GTC":
					return order.Item.validity == MyOrder.OrderValidity.Day ? "Day" : "GTC";
				case "CancelDescr":
					return order.Item.cancelDescr;
				case "Stop":
					return order.Item.priceStop;
				case "Balance":
					return order.Security.GetVolumeOrderFromQuantity(order.Item.executed);
				case "Portfolio":
					return order.Portfolio;
				case "Section":
					return order.Item.exchange;
			}
			return null;
		}

		/// <summary>
		/// Order cost is price times amount times the symbol's point value; for bonds the point
		/// value is first scaled by the face-currency rate, and TMS amounts are also multiplied by
		/// lot size. Example: amount 10, price 100 and point 1 give 1000, and a TMS symbol with lot
		/// size 10 gives 10000.
		/// </summary>
		public static double GetValue(MyOrder order, Security sec)
		{
			double koef = sec.GetRealPunkt();
			if (sec.IsBond())
			{
				var rate = SecurityHelper.GetRateForFaceCurrencyOfBond(sec);
				koef *= rate;
			}
			if (sec.IsTMS())
			{
				return order.price * order.amount * koef * sec.lot_size;
			}
			else
			{
				return order.amount * order.price * koef;
			}
		}

		/// <summary>
		/// Canceled orders get a fixed canceled-by-user message. States other than filled, partial,
		/// active and pending show the order's own cancelDescr, and those four states show nothing.
		/// </summary>
		private void ShowOrGetCancelDescr(MyOrder order)
		{
			if (order.state == MyOrder.OrderState.Canceled)
			{
				UnmanagedMethods.ShowMessage(L.T("Заявка отменена пользователем"), L.T("Причина отмены"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (order.state != MyOrder.OrderState.Filled &&
				order.state != MyOrder.OrderState.Partial &&
				order.state != MyOrder.OrderState.Active &&
				order.state != MyOrder.OrderState.Pending)
			{
				UnmanagedMethods.ShowMessage(order.cancelDescr, L.T("Причина отмены"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Cancel-reason cell text: fixed text for canceled orders and empty text for live or
		/// filled ones. Any other state shows the reason cached in cancelDescription, or a hint to
		/// double-click while none is cached.
		/// </summary>
		private string GetCancelDescrForTable(MyOrder order)
		{
			switch (order.state)
			{
				case MyOrder.OrderState.Canceled:
					return L.T("Заявка отменена пользователем");
				case MyOrder.OrderState.Active:
				case MyOrder.OrderState.Filled:
				case MyOrder.OrderState.Partial:
				case MyOrder.OrderState.Pending:
					return "";
				default:
					string descr;
					if (!cancelDescription.TryGetValue(order.id, out descr))
					{
						return L.T("Двойной клик покажет причину отмены");
					}
					return descr;
			}
		}

		/// <summary>
		/// Maps each state to a theme color. Rejected, InProcessing, Session_suspended and
		/// Filled_Active share the rejected color, and any state not listed falls back to white.
		/// </summary>
		private static Color GetCellColor(MyOrder order)
		{
			switch (order.state)
			{
				case MyOrder.OrderState.Canceled:
					return ColorThemeManager.CanceledOrderColor;
				case MyOrder.OrderState.Rejected:
				case MyOrder.OrderState.InProcessing:
					return ColorThemeManager.RejectedOrderColor;
				case MyOrder.OrderState.Filled:
					return ColorThemeManager.FilledOrderColor;
				case MyOrder.OrderState.Active:
                    return ColorThemeManager.ActiveOrderColor;
                case MyOrder.OrderState.Partial:
					return ColorThemeManager.PartialOrderColor;
				case MyOrder.OrderState.Pending:
					return ColorThemeManager.PendingOrderColor;
				case MyOrder.OrderState.Session_suspended:
				case MyOrder.OrderState.Filled_Active:
					return ColorThemeManager.RejectedOrderColor;
				default:
					return Color.White;
			}
		}

		/// <summary>
		/// The tag holds the bare MyOrder set in OnSelectedObjectChanged, not the wrapper. With no
		/// selection it is null, so the pattern check returns early.
		/// </summary>
		private void OnDelCommandClick(object sender, CommandEventArgs e)
		{
			if (sender is not NCommand nCommand) { return; }
			if (nCommand.Properties.Tag is not MyOrder myOrder) return;
			var sec = GetSecurity(myOrder.security);
            // Same in-place amount conversion as in OnItemDoubleClick, done before the
            // confirmation text is built from the order.
            if (sec.IsTMS())
            {
                //ТМС сделка
                myOrder.amount =
                    (float) sec.GetAmountFromLots(myOrder.amount);
            }
            else
            {
                myOrder.amount = (int)(GlobalReadonlyProperties.VolumeInLots
                    ? myOrder.amount / sec.GetRealLotSize()
                    : myOrder.amount);
            }
            if (Properties.Settings.Default.ConfimOrders && UnmanagedMethods.ShowMessage(MStringBuilder.GetCancelOrderQuestion(myOrder), "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) { return; }
			// Portfolio, id, exchange, symbol and type all come from the tagged order.
			Program.DataManager.CancelOrder(myOrder.portfolio, myOrder.id, myOrder.exchange, myOrder.security, myOrder.type);
		}

		/// <summary>
		/// Opens a price dialog near the mouse for an active Limit or Stop order and moves the
		/// order to the chosen price. Limit orders edit price and Stop orders edit priceStop; other
		/// types return without a dialog.
		/// </summary>
		private void OnChangeCommandClick(object sender, CommandEventArgs e)
		{
			if (sender is not NCommand nCommand) { return; }
			if (nCommand.Properties.Tag is not TradedSymbolWrapper<MyOrder> { Item: {} orderForChange} wrapper) { return; }
			if (!MyOrder.IsActive(orderForChange)) { return; }

			decimal curPrice;
			if (orderForChange.type == MyOrder.OrderType.Limit)
			{
				curPrice = (decimal)orderForChange.price;
			}
			else if (orderForChange.type == MyOrder.OrderType.Stop)
			{
				curPrice = (decimal)orderForChange.priceStop;
			}
			else
				return;
			// The dialog range is 1000 price steps either side of the current price. Example:
			// price 250.5 and step 0.5 give -249.5 to 750.5.
			var step = (decimal) wrapper.Security.step;
			var minValue = curPrice - 1000 * step;
			var maxValue = curPrice + 1000 * step;

			var frm = new frmIntValue(minValue, maxValue, curPrice, step, wrapper.Security.decimals)
			{
				StartPosition = FormStartPosition.Manual,
			};
			
			if (frm.ShowDialogOnMousePosition(this) != DialogResult.OK) { return; }
			// A change smaller than one step counts as no change, and nothing is sent.
			var newPrice = frm.Value;
			//Если цена осталась прежней - ничего не делаем
			if (Math.Abs(newPrice - curPrice) < step) { return; }

			// проверка цены на лимиты.
			string message;
			bool isCriticalLimitation;
            // When the check fails on a critical limit, a Yes/No prompt appears and the move goes
            // ahead only on Yes. When it fails on a non-critical limit, a message is shown and the
            // move is dropped.
            if (!SecurityHelper.CheckPriceVariation(orderForChange.action, GetSecurity(orderForChange.security), (double)newPrice,
                out message,out isCriticalLimitation, true))
			{
				if (isCriticalLimitation)
				{
					if (UnmanagedMethods.ShowMessage(message, "Внимание",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						return;
					}
				}
				else
				{
					UnmanagedMethods.ShowMessage(message, "Внимание",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
			}

			// Reached only when the price moved by at least one step and the limit check passed or
			// the user confirmed it.
			Program.DataManager.MoveOrder(orderForChange.portfolio, orderForChange.id, (double)newPrice, 0);
		}

		/// <summary>
		/// Adds the symbol code of the selected row to quotes through OnAddSymbolClick.
		/// </summary>
		private void OnAddClick(object sender, CommandEventArgs e)
		{
			var item = GetCurrentSelected();
			OnAddSymbolClick(item.Security.code);
		}

		/// <summary>
		/// Copies the selected order into the order entry panel as a template. The panel must exist
		/// and support the order type; otherwise a message explains how to pick another panel in
		/// the settings. Order types not listed in the switch do nothing.
		/// </summary>
		private void OnCopyCommandClick(object sender, CommandEventArgs e)
		{
			if (sender is not NCommand nCommand) { return; }
			if (nCommand.Properties.Tag is not TradedSymbolWrapper<MyOrder> { Item: MyOrder order} item) { return; }
            if (Program.MainForm.TradingPanel == null || !Program.MainForm.TradingPanel.SupportsOrderType(order.type))
            {
                UnmanagedMethods.ShowMessage(string.Format(L.T("Выбранное окно ввода заявки не поддерживает операции с приказами '{0}'!" + Environment.NewLine + "Вы можете изменить окно ввода заявки в меню 'Настройки' во вкладке 'Торговля'."), MStringBuilder.GetOrderTypeString(order.type)), "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            switch (order.type)
            {
                case MyOrder.OrderType.Limit:
                    CopyLimitOrder(item);
                    break;
                case MyOrder.OrderType.Market:
                    CopyMarketOrder(item);
                    break;
                case MyOrder.OrderType.Stop:
                    CopyStopOrder(item);
                    break;
                case MyOrder.OrderType.StopLimit:
                    CopyStopLimitOrder(item);
                    break;
                case MyOrder.OrderType.IqLimit:
                    CopyIqLimitOrder(item);
                    break;
                case MyOrder.OrderType.IqMarket:
                    CopyIqMarketOrder(item);
                    break;
            }
		}

		/// <summary>
		/// Limit copy uses the same symbol, account, amount, side and limit price. Enter does
		/// nothing, so the user must send the order explicitly.
		/// </summary>
		private void CopyLimitOrder(TradedSymbolWrapper<MyOrder> item)
		{
			var order = item.Item;
			var args = new PrepareOrderEventArgs
			{
				OrderType = PrepareOrderEventArgs.PrepareOrderType.Limit,
				Symbol = order.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(item.Portfolio)),
				Amount = GetAmountForPrepareOrder(item),
				Price = (decimal)order.price,
                Direction = order.action == MyOrder.OrderAction.Sell ? PrepareOrderDirection.Sell : PrepareOrderDirection.Buy,
                Focus = PrepareOrderEventArgs.PrepareOrderFocus.Default,
				DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
				DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
			};

			Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }
		
		/// <summary>
		/// Market copy sets the price to 0 and otherwise matches the limit copy.
		/// </summary>
		private void CopyMarketOrder(TradedSymbolWrapper<MyOrder> item)
		{
			var order = item.Item;
			var args = new PrepareOrderEventArgs
			{
				OrderType = PrepareOrderEventArgs.PrepareOrderType.Market,
				Symbol = order.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(item.Portfolio)),
				Amount = GetAmountForPrepareOrder(item),
				Price = 0,
                Direction = order.action == MyOrder.OrderAction.Sell ? PrepareOrderDirection.Sell : PrepareOrderDirection.Buy,
                Focus = PrepareOrderEventArgs.PrepareOrderFocus.Default,
				DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
				DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
			};

			Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }
		/// <summary>
		/// Stop copy uses priceStop as the panel price rather than the limit price.
		/// </summary>
		private void CopyStopOrder(TradedSymbolWrapper<MyOrder> item)
		{
			var order = item.Item;
			var args = new PrepareOrderEventArgs
			{
				OrderType = PrepareOrderEventArgs.PrepareOrderType.Stop,
				Symbol = order.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(item.Portfolio)),
				Amount = GetAmountForPrepareOrder(item),
				Price = (decimal)order.priceStop,
                Direction = order.action == MyOrder.OrderAction.Sell ? PrepareOrderDirection.Sell : PrepareOrderDirection.Buy,
                Focus = PrepareOrderEventArgs.PrepareOrderFocus.Default,
				DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
				DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
			};

			Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }
		/// <summary>
		/// Stop-limit copy passes the limit price and the gap to the stop price as Slippage, with
		/// the sign set so the usual setup is positive. Example: a sell with stop 100 and limit 98
		/// gives 2, and a buy with stop 100 and limit 102 also gives 2.
		/// </summary>
		private void CopyStopLimitOrder(TradedSymbolWrapper<MyOrder> item)
		{
			var order = item.Item;
			var args = new PrepareOrderEventArgs
			{
				OrderType = PrepareOrderEventArgs.PrepareOrderType.StopLimit,
				Symbol = order.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(item.Portfolio)),
				Amount = GetAmountForPrepareOrder(item),
				Price = (decimal)order.price,
				Slippage = (decimal)(order.action == MyOrder.OrderAction.Sell ? order.priceStop - order.price : order.price - order.priceStop),
                Direction = order.action == MyOrder.OrderAction.Sell ? PrepareOrderDirection.Sell : PrepareOrderDirection.Buy,
                Focus = PrepareOrderEventArgs.PrepareOrderFocus.Default,
				DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
				DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
			};

			Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }
		/// <summary>
		/// Iq limit copy also carries the condition, its symbol and its value. The condition is
		/// cast directly from order.cond, so the two enums must keep the same underlying numbers.
		/// Any action that is not Buy becomes Sell here, the reverse default of the non-Iq copies.
		/// </summary>
		private void CopyIqLimitOrder(TradedSymbolWrapper<MyOrder> item)
		{
			var order = item.Item;
			var args = new PrepareOrderEventArgs
			{
				OrderType = PrepareOrderEventArgs.PrepareOrderType.IqLimit,
				Symbol = order.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(item.Portfolio)),
				Amount = GetAmountForPrepareOrder(item),
				Price = (decimal)order.price,
                Direction = order.action == MyOrder.OrderAction.Buy ? PrepareOrderDirection.Buy : PrepareOrderDirection.Sell,
                Condition = (PrepareOrderEventArgs.PrepareOrderCondition)order.cond,
				CondSymbol = order.condSecurity,
				CondValue = (decimal)order.condVal,
				Focus = PrepareOrderEventArgs.PrepareOrderFocus.Default,
				DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
				DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
			};

			Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }
		/// <summary>
		/// Same as the Iq limit copy but with price 0.
		/// </summary>
		private void CopyIqMarketOrder(TradedSymbolWrapper<MyOrder> item)
		{
			var order = item.Item;
			var args = new PrepareOrderEventArgs
			{
				OrderType = PrepareOrderEventArgs.PrepareOrderType.IqMarket,
				Symbol = order.security,
                Account = Program.DataManager.GetPortfolios().FirstOrDefault(ua => !ua.IsEdpSlave && ua.CheckAccount(item.Portfolio)),
				Amount = GetAmountForPrepareOrder(item),
				Price = 0,
                Direction = order.action == MyOrder.OrderAction.Buy ? PrepareOrderDirection.Buy : PrepareOrderDirection.Sell,
                Condition = (PrepareOrderEventArgs.PrepareOrderCondition)order.cond,
				CondSymbol = order.condSecurity,
				CondValue = (decimal)order.condVal,
				Focus = PrepareOrderEventArgs.PrepareOrderFocus.Default,
				DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
				DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
			};

			Program.MainForm.InitTradingPanel();
            Program.MainForm.TradingPanel.PrepareOrder(this, args);
        }

		/// <summary>
		/// Keeps the command tags and enabled flags in step with the selection. Copy and change
		/// receive the wrapper and delete receives the bare MyOrder, as their click handlers
		/// expect. Delete is enabled for active, partial and pending orders and for suspended GTC
		/// ones.
		/// </summary>
		protected override void OnSelectedObjectChanged(object sender, TableSelectionEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var order = e.SelectedItem.Item;
                copyCommand.Properties.Tag = e.SelectedItem;
                changeCommand.Properties.Tag = e.SelectedItem;
				delCommand.Properties.Tag = order;
				delCommand.Properties.Text = string.Format(L.T("Снять заявку №{0}"), MStringBuilder.GetOrderNoStr(order));
                delCommand.Enabled = order.state == MyOrder.OrderState.Active ||
	                                 order.state == MyOrder.OrderState.Partial ||
                                     order.state == MyOrder.OrderState.Pending ||
                                     (order.state == MyOrder.OrderState.Session_suspended && order.validity == MyOrder.OrderValidity.GTC);
                string symbol = e.SelectedItem.Security.code;
                // Only a left click sends the symbol-selection notification, so a right click that
                // opens the menu does not send one.
                if (!String.IsNullOrEmpty(symbol) && e.Button == MouseButtons.Left)
                {
                    var notif = new SymbolSelectionChangedNotification {Symbol = symbol, Account = order.portfolio};
                    Program.MainForm.Notificator.SendNotification(notif);
                }
                // Price change needs an active Limit or Stop order, the same types
                // OnChangeCommandClick accepts.
                changeCommand.Enabled = MyOrder.IsActive(order) &&(order.type == MyOrder.OrderType.Limit || order.type == MyOrder.OrderType.Stop);
            }
            else
            {
	            copyCommand.Properties.Tag = null;
				delCommand.Properties.Tag = null;
				delCommand.Properties.Text = L.T("...нечего снимать...");
                delCommand.Enabled = false;
				changeCommand.Enabled = false;
			}
        }

        #endregion


        /// <summary>
        /// Only queues incoming orders; the grid changes on the next OnTimer pass.
        /// </summary>
        public override void SetMyOrders(IEnumerable<MyOrder> myorders)
		{
			// When this table is bound to one Portfolio, an order whose listened portfolio maps to
			// a different one is skipped.
			foreach (var order in myorders)
			{
				// An order of an unlisted portfolio is left to the ContainsKey check below.
				if (Portfolio != "" && PortfoliosToListen.TryGetValue(order.portfolio, out var listened) && listened != Portfolio) { continue; }
				if (PortfoliosToListen.ContainsKey(order.portfolio))
				{
					TradedSymbolWrapper<MyOrder> item;
					// An order already in the table is queued only when this copy has a higher
					// version. Equal or older versions are dropped, so a late repeat of an old
					// state cannot overwrite a newer one. Later updates for the same id, arriving
					// before the next timer tick, replace the queued one unless it is newer.
					if ((!ordersDic.TryGetValue(order.id, out item) || item.Item.version < order.version) //Добавить отмененную в замененную, если вдруг покажет v2 версию
						&& (!ordersMapDiff.TryGetValue(order.id, out var queued) || queued.version <= order.version))
					{
						// Example: the grid holds version 2 and version 3 arrives, so it is
						// queued. A repeat of version 3 replaces the queued copy, but a version 2
						// arriving after that fails both checks.
						ordersMapDiff[order.id] = order;
					}
				}
			}
		}

		/// <summary>
		/// Applies queued orders: known ids are updated and new ids are added. An update that
		/// touched zero rows is taken to mean filters hid the row, so filters are reapplied and the
		/// method returns before sorting or refreshing. Otherwise, any changed rows trigger a
		/// re-sort when sorting is on, followed by a lazy refresh.
		/// </summary>
		protected override void OnTimer()
		{
			var totalUpdatedRows = 0;
			var somethingAdded = false;
			if (ordersMapDiff.Count > 0)
			{
				foreach (var (id, order) in ordersMapDiff)
				{
					if (ordersDic.ContainsKey(id))
					{
						totalUpdatedRows += UpdateOrder(order, out var refreshDueToFilters);
						somethingAdded |= refreshDueToFilters;
					}
					else
						totalUpdatedRows += AddOrder(order);
				}

				// Cleared only after the loop, because a dictionary cannot be modified while it is
				// being enumerated.
				ordersMapDiff.Clear();
			}

			if (updateDescription.Count > 0)
			{
				TradedSymbolWrapper<MyOrder> ord = null;
				// The query is lazy and runs as UpdateRows enumerates it. Each id that passes
				// Where leaves its wrapper in ord, and Select then yields that wrapper, so ids no
				// longer in the grid are skipped.
				var updatedOrders = updateDescription.Where(id => ordersDic.TryGetValue(id, out ord)).Select(_ => ord);
				UpdateRows(Equalier, updatedOrders);
				// Cleared after UpdateRows has consumed the query; a deferred read of the query
				// after this line would find an empty set.
				updateDescription.Clear();
			}

			if (somethingAdded)
			{
				ReApplyFilters();
				return;
			}
			else if (totalUpdatedRows > 0 && Sorted)
			{
				Sort();
			}

			RefreshGridLazy();
		}

		/// <summary>
		/// Caches a cancel reason and marks its row for a redraw on the next timer pass. The reason
		/// is also shown in a dialog when it is not empty.
		/// </summary>
		private void OnDescrSet(long orderId, string descr)
		{
			cancelDescription[orderId] = descr;
			updateDescription.Add(orderId);
			if (!string.IsNullOrEmpty(descr))
			{
				UnmanagedMethods.ShowMessage(descr, L.T("Причина отмены"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Replaces a row's order with a newer copy and returns the number of rows touched.
		/// refreshDueToFilters is set when UpdateRow2 touched no row.
		/// </summary>
		private int UpdateOrder(MyOrder order, out bool refreshDueToFilters)
		{
			refreshDueToFilters = false;
            int totalUpdatedRows = 0;
			if(!ordersDic.TryGetValue(order.id, out var wrp)) { return totalUpdatedRows; }
			// An order with an unknown symbol is ignored, and the row keeps its old data.
			if(GetSecurity(order.security) == null) { return totalUpdatedRows; }
			// Canceled orders with caching off, and canceled or filled orders hidden by the
			// settings, are removed from both the dictionary and the grid.
			if (doNotCacheCancel && order.state == MyOrder.OrderState.Canceled ||
			    order.state == MyOrder.OrderState.Canceled && !Properties.Settings.Default.ShowCanceledOrders ||
			    order.state == MyOrder.OrderState.Filled && !Properties.Settings.Default.ShowFilledOrders)
			{
				ordersDic.Remove(order.id);
				totalUpdatedRows += RemoveRow2(Equalier, wrp);
				return totalUpdatedRows;
			}
			// Once the stored order is Filled, Rejected or Filled_Active, the row is frozen and
			// later updates are dropped.
			if (wrp.Item.state == MyOrder.OrderState.Filled || wrp.Item.state == MyOrder.OrderState.Rejected || wrp.Item.state == MyOrder.OrderState.Filled_Active)
				return totalUpdatedRows;
			wrp.Item = order;
			// Amount and executed are converted from lots after the swap, on the incoming object,
			// and the description is then built from the converted amount.
			wrp.Item.amount = wrp.Security.GetAmountFromLots(wrp.Item.amount);
			wrp.Item.executed = wrp.Security.GetAmountFromLots(wrp.Item.executed);
			wrp.Description = MStringBuilder.GetOrderDetailsFull(order, (float) wrp.Item.amount);
			var updatedRows = UpdateRow2(Equalier, wrp);
			if (updatedRows == 0)
				refreshDueToFilters = true;
			totalUpdatedRows += updatedRows;
			return totalUpdatedRows;
		}

		/// <summary>
		/// Adds a row for a new order and returns 1 when the grid accepts it, otherwise 0. Unknown
		/// symbols, canceled orders with caching off, and filled or canceled orders hidden by the
		/// settings add nothing.
		/// </summary>
		private int AddOrder(MyOrder order)
		{
            int addedRows = 0;
            if (doNotCacheCancel && order.state == MyOrder.OrderState.Canceled) { return addedRows; }
			var sec = GetSecurity(order.security);
			if (sec == null)
			{
				return addedRows;
			}

			// PortfoliosToListen is indexed without a check; SetMyOrders queues only orders whose
			// portfolio is a key there.
			TradedSymbolWrapper<MyOrder> wrp = new TradedSymbolWrapper<MyOrder>
			{
				Item = order,
				Security = sec,
				Portfolio = PortfoliosToListen[order.portfolio],
			};
			if (wrp.Item.state == MyOrder.OrderState.Filled && Properties.Settings.Default.ShowFilledOrders == false) { return addedRows; }
			if (wrp.Item.state == MyOrder.OrderState.Canceled && Properties.Settings.Default.ShowCanceledOrders == false) { return addedRows; }
			
            RemoveBigRows(1);
            wrp.Item.amount = sec.GetAmountFromLots(order.amount);
            wrp.Item.executed = sec.GetAmountFromLots(order.executed);
            wrp.Description = MStringBuilder.GetOrderDetailsFull(order, (float) wrp.Item.amount);
            // The entry is written even when AddRow2 returns -1, so later versions of that order
            // go through UpdateOrder.
            ordersDic[order.id] = wrp;
            if (AddRow2(wrp) > -1)
			{
				addedRows++;
			}
			return addedRows;
		}

		/// <summary>
		/// Default layout, with items in display order. Ticker, ShortName and MarkId start hidden,
		/// only Time sets a SortMode, and CancelDescr is the widest column at 250. Each Name is the
		/// key that the column switches above match on.
		/// </summary>
		public static ColumnInfo GetDefaultColumns()
		{
			ColumnInfo columns = new ColumnInfo
			{
				Key = "",
				Items = new List<ColumnInfo.ColumnInfoItem>
				{
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Time",
						Text = L.T("Время"),
						ToolTipText = L.T("Время выставления заявки"),
						Width = 60,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
						SortMode = SourceGrid.ColumnInfo.SortModeEnum.DoubleClick,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Symbol",
						Text = L.T("Инструмент"),
						ToolTipText = L.T("Торговый инструмент"),
						Width = 60,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Ticker",
						Text = L.T("Тикер"),
						ToolTipText = L.T("Тикер инструмента"),
						Width = 60,
						Visible = false,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "ShortName",
						Text = L.T("Крат. Наименование"),
						ToolTipText = L.T("Краткое наименование инструмента"),
						Width = 60,
						Visible = false,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "BuySell",
						Text = L.T("Направление"),
						ToolTipText = L.T("(покупка/продажа)"),
						Width = 60,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Quantity",
						Text = MStringBuilder.AppendQuantityHeader(L.T("К-во")),
						ToolTipText = L.T("Количество шт. (лотов)"),
						Width = 60,
						Visible = true,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Balance",
						Text = MStringBuilder.AppendQuantityHeader(L.T("Баланс")),
						ToolTipText = L.T("Неисполненный остаток шт. (лотов)"),
						Width = 60,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Price",
						Text = L.T("Цена"),
						ToolTipText = L.T("Цена лимит"),
						Width = 60,
						Visible = true,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Value",
						Text = L.T("Величина"),
						ToolTipText = L.T("Величина стоимости заявки"),
						Width = 60,
						Visible = true,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Stop",
						Text = L.T("Стоп"),
						ToolTipText = L.T("Цена стоп"),
						Width = 60,
						Visible = true,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Type",
						Text = L.T("Тип"),
						ToolTipText = L.T("Тип приказа "),
						Width = 60,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Status",
						Text = L.T("Статус"),
						ToolTipText = L.T("Текущий статус"),
						Width = 60,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "OrderId",
						Text = L.T("№ Заявки"),
						ToolTipText = L.T("№ заявки в ТС биржи"),
						Width = 60,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Id",
						Text = L.T("№ Приказа"),
						ToolTipText = L.T("№ приказа в ТС брокера"),
						Width = 60,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "MarkId",
						Text = L.T("Метка"),
						ToolTipText = L.T("Метка"),
						Width = 60,
						Visible = false
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Details",
						Text = L.T("Подробно"),
						ToolTipText = L.T("Подробное описание приказа"),
						Width = 60,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "GTC",
						Text = L.T("Срок"),
						ToolTipText = L.T("Срок действия (Day, Good Till Cancel)"),
						Width = 60,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Portfolio",
						Text = L.T("Портфель"),
						ToolTipText = L.T("Портфель"),
						Width = 80,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Section",
						Text = L.T("Торговая площадка"),
						ToolTipText = L.T("Торговая площадка"),
						Width = 80,
						Visible = true,
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "CancelDescr",
						Text = L.T("Причина отмены"),
						ToolTipText = L.T("Причина отмены"),
						Width = 250,
						Visible = true,
						Alignment = ColumnInfo.Alignment.Center,
					},

				}
			};

			return columns;
        }

		/// <summary>
		/// Matches everything from the first colon to the end of the text.
		/// </summary>
		private static readonly Regex portfolioReplacer = new(":.*?$");
		/// <summary>
		/// Builds the window title from Text with any colon suffix removed. Example: Text "Заявки:
		/// X" becomes "Заявки", and a portfolio-based table then appends its current portfolio
		/// again.
		/// </summary>
		public override string GetTitle()
		{
			string title = portfolioReplacer.Replace(Text, "");
			string fullTitle;
			// When nothing is left after stripping, the title falls back to the per-portfolio
			// orders title or the all-orders title.
			if (title == "")
			{
				fullTitle = PortfolioTableType == PortfolioTableType.PortfolioBased ?
					string.Format(L.T("Заявки: {0}"), Portfolio) :
					L.T("Все заявки");
			}
			else
			{
				if (title == "Orders")
					title = L.T("Заявки");

				// The English and Russian all-orders titles both pass through L.T, so the title
				// follows the current language.
				title = title.Replace("All orders", L.T("Все заявки"));
                title = title.Replace("Все заявки", L.T("Все заявки"));
				fullTitle = PortfolioTableType == PortfolioTableType.PortfolioBased ? string.Format(L.T(title) + ": {0}", Portfolio) : L.T(title);
			}

			// A filter marker is appended when any row filter is active.
			if (rowFilterManager.AnyFilters)
				fullTitle += L.T(": (Фильтр)");

			return fullTitle;
		}
    }
}
