/*
 * Shows a live trade tape for one symbol in a table. Each trade, whether loaded from history at
 * subscribe time or received from the tick feed, goes into a full buffer. If it also passes the
 * direction and volume filters, it goes into a filtered buffer whose index 0 is the newest trade.
 * Table rows hold only indexes into that filtered buffer and read the trade when drawn, and a
 * timer adds rows and refreshes the grid only while the isUpdated flag is set. Changing filters
 * rebuilds the filtered buffer from the full one, and when State is 1 a symbol selection
 * notification clears both buffers and resubscribes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Diagnostics;

using System.Windows.Forms;
using PelteTra;

using Nevron.UI.WinForm.Controls;

using PelviZa;
using PelraTro.Collections;
using PelraTro.ObjectPool;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Controls.Parents;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Forms;
using SmartX.Forms.Helpers;
using SmartX.Notifications;
using SmartX.Properties;

using HashSet = System.Collections.Generic.HashSet<PelteTra.MyOrder.OrderAction>;

namespace SmartX.Controls.TableControl
{
	internal class CtlTradesView : TableControl<int>, ISymbolNotifyableControl, ITicksSubscriber, INotificationListener
	{
		private readonly RangeFilter amountRangeFilter;

		private readonly EnumFilter<MyOrder.OrderAction> directionFilter;

		private bool filtered;

		/// <summary>
		/// True while the index column set (Time and Price only) is applied, so Subscribe reapplies
		/// columns only when the security type switches between index and non-index.
		/// </summary>
		private bool prev_is_idx;

		/// <summary>
		/// Trades that passed the filters, newest at index 0; row indexes and export indexes point
		/// into this buffer.
		/// </summary>
		private CircularBuffer<TickCell> filteredTradesBuffer;

		/// <summary>
		/// Set whenever the filtered buffer changes or is cleared; OnTimer does nothing until it is
		/// set and resets it after refreshing.
		/// </summary>
		private bool isUpdated;

		/// <summary>
		/// Session high used for coloring; starts at double.MaxValue so no trade counts as a high
		/// until a quote or a higher price sets it.
		/// </summary>
		private double mMax;

		/// <summary>
		/// Session low, mirror of mMax; double.MinValue means no trade counts as a low yet.
		/// </summary>
		private double mMin;

		/// <summary>
		/// The commands come in two parallel sets, user (U) and system (S), each wired to the same
		/// click handlers, so both menus act on one pair of filters.
		/// </summary>
		private NCommand nCommandAmSFltr;

		private NCommand nCommandAmUFltr;

		private NCommand nCommandDrSAll;

		private NCommand nCommandDrSBuy;

		private NCommand nCommandDrSFltr;

		private NCommand nCommandDrSSell;

		private NCommand nCommandDrUAll;

		private NCommand nCommandDrUBuy;

		private NCommand nCommandDrUFltr;

		private NCommand nCommandDrUSell;

		private Security security;

		/// <summary>
		/// Either 0 or 1; at 1 the view follows symbol selection notifications, at 0 it ignores
		/// them.
		/// </summary>
		private int state;

		/// <summary>
		/// Every received trade regardless of filters, kept so the filtered buffer can be rebuilt
		/// when filters change.
		/// </summary>
		private CircularBuffer<TickCell> tradesBuffer;

		public CtlTradesView(string symbol)
			: this(symbol, GetDefaultColumns())
		{
		}

		public CtlTradesView(string symbol, ColumnInfo columns)
			: base(columns)
		{
			trvSymbol = symbol;
			mMax = double.MaxValue;
			mMin = double.MinValue;
			CreateUserCommands();
			CreateSysCommands();
			filteredTradesBuffer = new CircularBuffer<TickCell>(GlobalReadonlyProperties.TradeCircularBufferCapacity, new PoolBufferMemoryManager<TickCell>(), BufferDirection.Reversed);
			tradesBuffer = new CircularBuffer<TickCell>(GlobalReadonlyProperties.TradeCircularBufferCapacity, new PoolBufferMemoryManager<TickCell>(), BufferDirection.Reversed);
			isUpdated = true;
			// Goes through the setter so the icon matches state 0 from the start.
			State = 0;
			var source = new HashSet
			{
				MyOrder.OrderAction.Buy,
				MyOrder.OrderAction.Sell
			};
			directionFilter = new EnumFilter<MyOrder.OrderAction>("Direction", source, null, "Dir", null, direction => MStringBuilder.GetOrderSideString(direction).ToUpperInvariant());
			rowFilterManager.AddFilter(directionFilter);
			// A starting volume filter exists only when MinDisplayVolume is above 1, for example
			// 10 gives the range [10, decimal.MaxValue]; otherwise the filter starts empty.
			RangeInterval range = Settings.Default.MinDisplayVolume > 1 ? new RangeInterval(Settings.Default.MinDisplayVolume, decimal.MaxValue) : null;
			amountRangeFilter = new RangeFilter("VolumeAmount", "Amount", range, null);
			rowFilterManager.AddFilter(amountRangeFilter);
		}

		protected override string TableType => "Ticks";

		public override Size DefaultFloatSize => new Size(240, 400);

		protected override bool Selectable => false;

		protected override bool Columnable => true;

		protected override bool DragDropable => false;

		protected override bool Filterable => true;

		protected override bool Exportable => true;

		protected override string DefaultExportFileName => L.T("Лента сделок");

		protected override bool GrowOnly => true;

		public string trvSymbol { get; private set; }

		public string Symbol => trvSymbol;

		public int SwitchState()
		{
			// Toggles 0 to 1 and 1 to 0.
			State = (State + 1) % 2;
			return State;
		}

		public int State
		{
			get
			{
				return state;
			}
			set
			{
				// Negative values become 0 and larger ones wrap modulo 2, so state is always a
				// valid index into StateIcons.
				state = Math.Max(0, value) % 2;
				Icon = StateIcons[state];
			}
		}

		protected override IEnumerable<int> GetAllItems()
		{
			// This enumerates the indexes into the filtered buffer, 0 to Count - 1. When the buffer
			// is empty it yields nothing.
			return (filteredTradesBuffer.Count > 0) ? Enumerable.Range(0, filteredTradesBuffer.Count) : Enumerable.Empty<int>();
		}

		protected override bool ApplyFilters(int item)
		{
			// Filtering is done when trades enter filteredTradesBuffer, so every index the base
			// class sees already passed the filters.
			return true;
		}

		private static readonly Icon[] StateIcons = new Icon[]
		{
			Resources.ticks_my,
			Resources.ticks_my_green
		};

		protected override void ReApplyFilters(IEnumerable<int> allItems = null)
		{
			// MyApplyFilters reads this flag, so it must be refreshed before the rebuild loop
			// below; until this method first runs it stays false and all trades pass.
			filtered = rowFilterManager.AnyFilters;

			filteredTradesBuffer.Clear();
			foreach (var tickCell in tradesBuffer.Reverse())
			{
				// The filtered buffer is rebuilt from the full tape, oldest trade first, so that
				// the newest comes out at index 0 as when trades arrive. PriceMode is recomputed
				// against the previous surviving trade, so coloring follows the filtered sequence,
				// not the raw one.
				if (!MyApplyFilters((MyOrder.OrderAction) tickCell.Buysell, tickCell.Amount))
				{
					continue;
				}
				// A foreach iteration variable cannot be passed by ref, hence the local copy.
				var tickCell1 = tickCell;
				CalculatePriceMode(ref tickCell1);
				filteredTradesBuffer.Add(tickCell1, out _);
			}
			
			isUpdated = true;
			base.ReApplyFilters(allItems);
		}

		private bool MyApplyFilters(MyOrder.OrderAction direction, double amount)
		{
			// Passes everything when no filter is active; otherwise the trade must match the
			// direction and its volume, converted from quantity for this security, must fall in
			// the amount range.
			return !filtered || (directionFilter.ApplyFilter(direction) && amountRangeFilter.ApplyFilter(Convert.ToDecimal(SecurityHelper.GetVolumeFromQuantity(security, amount))));
		}

		protected override void OnConnected(bool reconnect)
		{
			// A reconnect only empties the tape and does not resubscribe, so trades resume from
			// the existing subscription.
			Clear();
			if (!reconnect)
			{
				Subscribe();
			}
		}

		private void Clear()
		{
			ClearRows();
			filteredTradesBuffer.Clear();
			tradesBuffer.Clear();

			isUpdated = true;
		}

		protected override void OnDispose()
		{
			// Detaches the notification handler before the buffers are released, so a late
			// notification cannot reach a disposed tape.
			Program.MainForm.Notificator.OnSymbolSelectionChanged -= notify;

			filteredTradesBuffer.Dispose();
			filteredTradesBuffer = null;

			tradesBuffer.Dispose();
			tradesBuffer = null;

			if (security != null)
			{
				Program.DataManager.UnsubscribeTicks(security.exchange_name, security.code, this);
			}
			base.OnDispose();
		}

		/// <summary>
		/// Column set for index securities: Time and Price only, since direction and amount columns
		/// are dropped.
		/// </summary>
		public static ColumnInfo GetDefaultColumns2()
		{
			return new ColumnInfo
			{
				Key = "",
				Items = new List<ColumnInfo.ColumnInfoItem>
				{
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Time",
						Text = L.T("Время"),
						ToolTipText = L.T("Время сделки"),
						Width = 55,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Price",
						Text = L.T("Цена"),
						ToolTipText = L.T("Цена сделки"),
						Width = 50,
						Visible = true
					}
				}
			};
		}

		private void Subscribe()
		{
			try
			{
				// Drops the feed for the previous security first, so switching symbols leaves only
				// one live subscription.
				if (security != null)
				{
					Program.DataManager.UnsubscribeTicks(security.exchange_name, security.code, this);
				}

				security = Program.DataManager.GetSymbol(trvSymbol);
				// An unknown symbol leaves security null and the view empty, with no subscription.
				if (security == null)
				{
					return;
				}

				var quote = Program.DataManager.GetLastQuote(trvSymbol);
				// A missing or zero low or high from the last quote falls back to the extreme
				// value, which turns off low or high coloring until trades push the bound.
				mMin = quote.low > 0.0 ? quote.low : double.MinValue;
				mMax = quote.high > 0.0 ? quote.high : double.MaxValue;
				
				if (security.security_type == "IDX" && !prev_is_idx)
				{
					ApplyColumns(GetDefaultColumns2(), true);
					prev_is_idx = true;
				}
				else if (security.security_type != "IDX" && prev_is_idx)
				{
					ApplyColumns(GetDefaultColumns(), true);
					prev_is_idx = false;
				}
				
				// History is loaded before the live subscription starts, so recorded trades enter
				// the buffers ahead of live ones.
				menu_localize();
				Refresh();
				PopulateHistory();
				((IMatrixConnector)Program.DataManager).SubscribeTicks(security.exchange_name, security.code, this);
				
				Text = getShortTitle();
			}
			catch (Exception ex)
			{
				// Any failure is traced and swallowed, leaving the view with whatever state it
				// reached.
				Trace.TraceError("Error in ctlTradesView Subscribe: {0}", new object[] {ex.Message});
			}
		}

		private void PopulateHistory()
		{
			foreach (Trade current in Program.dataManagerInternal.SymbolManager.SelectTicks(security.code))
			{
				// History adds pass true so they do not set isUpdated themselves; callers clear
				// first, which has already set it.
				AddTickInternal(current, true);
			}
		}

		private void CreateUserCommands()
		{
			nCommandAmUFltr = new NCommand();
			nCommandDrUFltr = new NCommand();
			nCommandDrUAll = new NCommand();
			nCommandDrUBuy = new NCommand();
			nCommandDrUSell = new NCommand();
			nCommandAmUFltr.Properties.Text = L.T("Фильтр объема");
			nCommandAmUFltr.Properties.ID = AmUFltr_ID;
			nCommandAmUFltr.Click += nCommand_am_fltr_Click;
			nCommandDrUFltr.Commands.AddRange(new[]
			{
				nCommandDrUAll,
				nCommandDrUBuy,
				nCommandDrUSell
			});
			nCommandDrUFltr.Properties.Text = L.T("Фильтр направления");
			nCommandDrUFltr.Properties.ID = DrUFltr_ID;
			nCommandDrUFltr.Popup += nCommand_dr_s_fltr_Popup;
			nCommandDrUAll.Properties.Text = L.T("Все");
			nCommandDrUAll.Properties.ID = DrUAll_ID;
			nCommandDrUAll.Click += nCommand_dr_all_Click;
			nCommandDrUBuy.Properties.Text = L.T("Покупки");
			nCommandDrUBuy.Properties.ID = DrUBuy_ID;
			nCommandDrUBuy.Click += nCommand_dr_buy_Click;
			nCommandDrUSell.Properties.Text = L.T("Продажи");
			nCommandDrUSell.Properties.ID = DrUSell_ID;
			nCommandDrUSell.Click += nCommand_dr_sell_Click;
			AddUserCommand(nCommandAmUFltr);
			AddUserCommand(nCommandDrUFltr);
		}

		private void CreateSysCommands()
		{
			nCommandAmSFltr = new NCommand();
			nCommandDrSFltr = new NCommand();
			nCommandDrSAll = new NCommand();
			nCommandDrSBuy = new NCommand();
			nCommandDrSSell = new NCommand();
			nCommandAmSFltr.Properties.Text = L.T("Фильтр объема");
			nCommandAmSFltr.Properties.ID = AmSFltr_ID;
			nCommandAmSFltr.Click += nCommand_am_fltr_Click;
			nCommandDrSFltr.Commands.AddRange(new[]
			{
				nCommandDrSAll,
				nCommandDrSBuy,
				nCommandDrSSell
			});
			nCommandDrSFltr.Properties.Text = L.T("Фильтр направления");
			nCommandDrSFltr.Properties.ID = DrSFltr_ID;
			nCommandDrSFltr.Popup += nCommand_dr_s_fltr_Popup;
			nCommandDrSAll.Properties.Text = L.T("Все");
			nCommandDrSAll.Properties.ID = DrSAll_ID;
			nCommandDrSAll.Click += nCommand_dr_all_Click;
			nCommandDrSBuy.Properties.Text = L.T("Покупки");
			nCommandDrSBuy.Properties.ID = DrSBuy_ID;
			nCommandDrSBuy.Click += nCommand_dr_buy_Click;
			nCommandDrSSell.Properties.Text = L.T("Продажи");
			nCommandDrSSell.Properties.ID = DrSSell_ID;
			nCommandDrSSell.Click += nCommand_dr_sell_Click;
			AddSysCommand(nCommandAmSFltr);
			AddSysCommand(nCommandDrSFltr);
		}

		private void nCommand_dr_s_fltr_Popup(object sender, CommandEventArgs e)
		{
			SetCommandCheckState();
		}

		private void SetCommandCheckState()
		{
			// Keeps exactly one of All, Buy, Sell checked in both menus, derived from the current
			// direction filter each time the submenu opens.
			switch (DirFilter)
			{
				case MyOrder.OrderAction.Buy:
					nCommandDrUAll.Checked = false;
					nCommandDrUBuy.Checked = true;
					nCommandDrUSell.Checked = false;

					nCommandDrSAll.Checked = false;
					nCommandDrSBuy.Checked = true;
					nCommandDrSSell.Checked = false;
					break;
				case MyOrder.OrderAction.Sell:
					nCommandDrUAll.Checked = false;
					nCommandDrUBuy.Checked = false;
					nCommandDrUSell.Checked = true;

					nCommandDrSAll.Checked = false;
					nCommandDrSBuy.Checked = false;
					nCommandDrSSell.Checked = true;
					break;
				default:
					nCommandDrUAll.Checked = true;
					nCommandDrUBuy.Checked = false;
					nCommandDrUSell.Checked = false;

					nCommandDrSAll.Checked = true;
					nCommandDrSBuy.Checked = false;
					nCommandDrSSell.Checked = false;
					break;
			}
		}

		private void nCommand_am_fltr_Click(object sender, CommandEventArgs e)
		{
			var frm = new frmIntValue(0M, decimal.MaxValue, 0M, 1M, 0)
			{
				Value = amountRangeFilter.Range != null ? amountRangeFilter.Range.Min : Settings.Default.MinDisplayVolume
			};
			if (DialogFormHelper.ShowDialogOnMousePosition(frm, this) == DialogResult.OK)
			{
				// The dialog's decimal value is truncated to int before going through the
				// AmountFilter setter.
				AmountFilter = (int) frm.Value;
			}
			frm.Dispose();
		}

		private void nCommand_dr_all_Click(object sender, CommandEventArgs e)
		{
			// Unknown means no direction filter; the setter clears the filter rather than setting
			// it.
			DirFilter = MyOrder.OrderAction.Unknown;
		}

		private void nCommand_dr_sell_Click(object sender, CommandEventArgs e)
		{
			DirFilter = MyOrder.OrderAction.Sell;
		}

		private void nCommand_dr_buy_Click(object sender, CommandEventArgs e)
		{
			DirFilter = MyOrder.OrderAction.Buy;
		}

		public static ColumnInfo GetDefaultColumns()
		{
			return new ColumnInfo
			{
				Key = "",
				Items = new List<ColumnInfo.ColumnInfoItem>
				{
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Time",
						Text = L.T("Время"),
						ToolTipText = L.T("Время сделки"),
						Width = 55,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Price",
						Text = L.T("Цена"),
						ToolTipText = L.T("Цена сделки"),
						Width = 50,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Amount",
						Text = MStringBuilder.AppendQuantityHeader(L.T("К-во")),
						ToolTipText = L.T("Количество в сделке"),
						Width = 50,
						Visible = true
					},
					new ColumnInfo.ColumnInfoItem
					{
						Name = "Dir",
						Text = L.T("Напр."),
						ToolTipText = L.T("Направление сделки (покупка/продажа)"),
						Width = 40,
						Visible = true
					}
				}
			};
		}

		public static string GetKey(string symbol)
		{
			// For example "SBER" gives "SBER_Ticks".
			return $"{symbol}_Ticks";
		}

		private static string GetDirectionString(short action)
		{
			switch (action)
			{
				// 1 is a buy and 2 is a sell; any other code, including unknown, exports and shows
				// as an empty string.
				case 1:
					return "Buy";
				case 2:
					return "Sell";
			}
			return "";
		}

		protected override void OnItemDoubleClick(object sender, TableClickEventArgs e)
		{
			// The row value is an index into the filtered buffer, so the double-clicked row maps
			// to the trade drawn in it at that moment.
			PrepareOrder(filteredTradesBuffer[e.Value]);
		}

		private void PrepareOrder(TickCell wrp)
		{
			double quantity;
			if (security.IsTMS())
			{
				// Quantity is copied from the trade only when the lot setting is 2; for TMS
				// securities it is converted to lots, for example 500 with lot_size 100 gives 5,
				// and otherwise the order opens with 0.
				quantity = Settings.Default.TradingPanelSetLotType == 2 ? wrp.Amount/security.lot_size : 0.0;
			}
			else
			{
				quantity = Settings.Default.TradingPanelSetLotType == 2 ? wrp.Amount : 0.0;
			}

			var pr = new PrepareOrderEventArgs
			{
				Amount = (int)quantity,
				Price = (decimal)wrp.Price,
				Symbol = trvSymbol,
				Focus = PrepareOrderEventArgs.PrepareOrderFocus.Price,
				DoOnEnter = (wrp.Buysell == 2) ? PrepareOrderEventArgs.PrepareOrderAction.Sell : PrepareOrderEventArgs.PrepareOrderAction.Buy,
				DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing
			};

			Program.MainForm.InitTradingPanel();
			Program.MainForm.TradingPanel.PrepareOrder(this, pr);
		}

		private Color GetColor(TickCell trade)
		{
			// High and low take precedence over the up or down tick color; a trade equal to the
			// current bound, such as the one that just raised mMax, gets the high color.
			if (trade.Price >= mMax)
			{
				return ColorThemeManager.HighColor;
			}
			if (trade.Price <= mMin)
			{
				return ColorThemeManager.LowColor;
			}
			if (trade.PriceMode > 0)
			{
				return ColorThemeManager.UpPriceColor;
			}
			if (trade.PriceMode < 0)
			{
				return ColorThemeManager.DownPriceColor;
			}
			// A trade with PriceMode 0, unchanged from the previous filtered trade or first in the
			// buffer, gets no highlight color.
			return Color.White;
		}

		protected override void UpdateCellValue(int tickIndex, string column, ref CellItem value)
		{
			// A cell gets one dynamic value and keeps it; since it stores only the row index, it
			// shows whatever trade is at that index later, and new trades shift content down the
			// rows.
			if (value.DynamicValue != null)
			{
				return;
			}
			value.DynamicValue = new DynamicTickCellValue(this, filteredTradesBuffer, tickIndex, column, security);
		}

		protected override object GetExportValue(int tickIndex, string column)
		{
			TickCell tickCell = filteredTradesBuffer[tickIndex];
			object result;
			switch (column)
			{
				case "Time":
					result = tickCell.Time.ToLongTimeString();
					break;
				case "Price":
					result = tickCell.Price;
					break;
				case "Amount":
					// Exported amount is converted from quantity to volume, matching the amount
					// filter rather than the on-screen TMS lot display.
					result = SecurityHelper.GetVolumeFromQuantity(security, tickCell.Amount);
					break;
				case "Dir":
					result = GetDirectionString(tickCell.Buysell);
					break;
				default:
					result = null;
					break;
			}
			return result;
		}

		protected override ColumnInfo CreateColumns()
		{
			return GetDefaultColumns();
		}

		protected override void OnSaveTemplate(XmlNodeManager manager)
		{
			base.OnSaveTemplate(manager);
			manager.SetAttribute("Symbol", trvSymbol);
			manager.SetAttribute("NotificationState", State);
		}

		private MyOrder.OrderAction DirFilter
		{
			get
			{
				// When a filter is set, the first selected item is taken as the direction; with
				// both Buy and Sell selected the first one listed is reported.
				return directionFilter.IsEmpty
					? MyOrder.OrderAction.Unknown
					: directionFilter.GetAllItems().First(i => i.IsSelected).Value;
			}
			set
			{
				// The range check relies on enum ordering, with Unknown lowest and Sell the
				// highest accepted value; anything outside is ignored.
				if (value > MyOrder.OrderAction.Sell || value < MyOrder.OrderAction.Unknown)
				{
					return;
				}
				if (value == MyOrder.OrderAction.Unknown)
				{
					directionFilter.ClearFilter();
					return;
				}
				directionFilter.SetFilter(value);
			}
		}

		private int AmountFilter
		{
			set
			{
				int minAmount = Math.Max(0, value);
				// A minimum of 0 or 1 means show everything, so the filter is cleared instead of
				// holding a pointless range.
				if (minAmount <= 1)
				{
					amountRangeFilter.ClearFilter();
					return;
				}
				// Setting the same minimum again is skipped so the filter and tape are not rebuilt
				// needlessly.
				if (amountRangeFilter.Range != null && amountRangeFilter.Range.Min == minAmount)
				{
					return;
				}
				amountRangeFilter.SetFilter(new RangeInterval(minAmount, decimal.MaxValue));
			}
		}

		public void OnNewTicks(ConcurrentArraySegment<Trade>.ArrayChunkWrapper ticks)
		{
			foreach (var current in ticks)
			{
				AddTickInternal(current, false);
			}
			// Drops this subscriber's reference to the chunk only after all its trades have been
			// copied into TickCells; the chunk is not read afterwards.
			ticks.RemoveReference();
		}

		private void AddTickInternal(Trade tick, bool isPopulate)
		{
			var tickCell = new TickCell
			{
				Time = tick.datetime,
				Amount = tick.volume,
				Buysell = (short)tick.buySell,
				Price = tick.price,
				Tradeno = tick.tradeno
			};
			// Stored before filtering, so trades hidden now can reappear when filters are relaxed.
			tradesBuffer.Add(tickCell, out _);
			if (!MyApplyFilters((MyOrder.OrderAction)tickCell.Buysell, tickCell.Amount))
			{
				return;
			}

			CalculatePriceMode(ref tickCell);
			filteredTradesBuffer.Add(tickCell, out _);
			
			// Live trades flag the grid for refresh; history loading leaves the flag as it is.
			isUpdated |= !isPopulate;
		}

		private void CalculatePriceMode(ref TickCell tickCell)
		{
			// Index 0 is the last trade that passed the filters, so PriceMode is +1, 0 or -1
			// against it; for example 100.5 after 100.2 gives +1. With an empty buffer PriceMode
			// is left as the cell already had it.
			if (filteredTradesBuffer.Count > 0)
			{
				tickCell.PriceMode = tickCell.Price.CompareTo(filteredTradesBuffer[0].Price);
			}
			// The bounds widen only outward: with high 101, a trade at 101.5 moves mMax to 101.5
			// and a later 101 is no longer a high.
			if (tickCell.Price > mMax)
			{
				mMax = tickCell.Price;
				return;
			}
			if (tickCell.Price < mMin)
			{
				mMin = tickCell.Price;
			}
		}

		protected override void OnTimer()
		{
			if (!isUpdated)
			{
				return;
			}

			// Each pass is expected to grow RowCount, so the loop stops once RowCount exceeds the
			// number of filtered trades.
			while (RowCount <= filteredTradesBuffer.Count)
			{
				int rowIndex = RowCount - 1;
				AddRow2(rowIndex);
			}

			RefreshGridLazy();
			isUpdated = false;
		}

		public void notify(object sender, AbstractNotification notification)
		{
			// With State 0 the tape stays on its own symbol whatever gets selected elsewhere.
			if (State == 0)
			{
				return;
			}
			var symbolSelectionChangedNotification = notification as SymbolSelectionChangedNotification;
			if (symbolSelectionChangedNotification == null)
			{
				return;
			}
			ForceNotification(symbolSelectionChangedNotification.Symbol);
		}

		public void ForceNotification(string symbol)
		{
			// Reselecting the current symbol is ignored, avoiding a clear and a full reload of
			// history.
			if (symbol == trvSymbol)
			{
				return;
			}
			trvSymbol = symbol;
			
			Clear();
			Subscribe();
		}

		public string getShortTitle()
		{
			string text = security == null ? trvSymbol : SecurityHelper.GetFormCaption(security);
			if (rowFilterManager.AnyFilters)
			{
				// The title marks an active filter so a partial tape is not mistaken for the full
				// one.
				text += " (Фильтр)";
			}
			return text;
		}

		public override string GetTitle()
		{
			return getShortTitle();
		}

		/// <summary>
		/// Reads one column of one filtered-buffer index at draw time, so a row always reflects the
		/// buffer's current contents without storing the trade.
		/// </summary>
		private class DynamicTickCellValue : IDynamicCellValue
		{
			private readonly string columnName;

			private readonly CircularBuffer<TickCell> externalBuffer;

			private readonly int indexInBuffer;

			private readonly CtlTradesView parent;

			private readonly Security security;

			public DynamicTickCellValue(CtlTradesView parent, CircularBuffer<TickCell> externalBuffer, int indexInBuffer, string columnName, Security security)
			{
				this.parent = parent;
				this.externalBuffer = externalBuffer;
				this.indexInBuffer = indexInBuffer;
				this.columnName = columnName;
				this.security = security;
			}

			public string GetDynamicValueString()
			{
				// Rows can outnumber trades after a clear or a stricter filter, and those rows
				// draw empty.
				if (indexInBuffer < 0 || indexInBuffer >= externalBuffer.Count)
				{
					return "";
				}
				var wrappedTrade = externalBuffer[indexInBuffer];
				string result;
				switch (columnName)
				{
					case "Time":
						result = wrappedTrade.Time.ToLongTimeString();
						break;
					case "Price":
						result = FormatHelper.ToPriceString(wrappedTrade.Price, security);
						break;
					case "Amount":
						// Non-TMS amounts show as volume; TMS amounts show in lots, truncated
						// toward zero, when VolumeInLots is on, for example 250 with lot_size 100
						// gives 2, or as the raw quantity otherwise.
						if (!security.IsTMS())
						{
							result = FormatHelper.ToIntString(SecurityHelper.GetVolumeFromQuantity(security, wrappedTrade.Amount));
						}
						else
						{
							double quantity;
							if (GlobalReadonlyProperties.VolumeInLots)
							{
								quantity = (int) (wrappedTrade.Amount/security.lot_size);
							}
							else
							{
								quantity = wrappedTrade.Amount;
							}
							result = FormatHelper.ToNumericString(quantity, null, 6);
						}
						break;
					case "Dir":
						result = GetDirectionString(wrappedTrade.Buysell);
						break;
					default:
						result = "";
						break;
				}
				return result;
			}

			public Color GetDynamicBackColor()
			{
				// In the bright scheme the trade color goes to the text instead, so the background
				// stays plain.
				if (ColorThemeManager.CurrentColorScheme == ColorScheme.Bright)
				{
					return ColorThemeManager.BackColor;
				}
				if (indexInBuffer < 0 || indexInBuffer >= externalBuffer.Count)
				{
					return ColorThemeManager.BackColor;
				}
				var wrappedTrade = externalBuffer[indexInBuffer];
				return parent.GetColor(wrappedTrade);
			}

			public Color GetDynamicForeColor()
			{
				// In other schemes the trade color is on the background, so text keeps the theme
				// color.
				if (ColorThemeManager.CurrentColorScheme != ColorScheme.Bright)
				{
					return ColorThemeManager.ForeColor;
				}
				if (indexInBuffer < 0 || indexInBuffer >= externalBuffer.Count)
				{
					return ColorThemeManager.ForeColor;
				}
				var wrappedTrade = externalBuffer[indexInBuffer];
				return parent.GetColor(wrappedTrade);
			}
		}
	}
}
