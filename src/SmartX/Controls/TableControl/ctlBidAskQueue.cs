/*
 * Shows a live depth-of-market ladder for one symbol in a table and lets the user trade from it.
 * UpdateSnapshot keeps only the newest DomSnapshot and releases the previous reference. On a timer
 * tick DrawLevels lays that snapshot into levelsHolder.LevelsToDraw: one side runs upward from the
 * middle, optional spread rows sit in between, and the other side runs downward. The result is
 * then pushed to the base TableControl. SetMyOrders maintains activeOrders under a lock, and
 * own-volume marking, drag-to-move, double-click cancel and one-click orders all read it. Option
 * setters re-render immediately, while Subscribe, Unsubscribe and ForceNotification manage data
 * feeds and symbol switching.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelteTra;
using PelraTro.Model;
using PelraTro.ObjectPool;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.Helpers;
using SmartX.Common.PortfolioCalculator;
using SmartX.Common.RiskManager;
using SmartX.Controls.Parents;
using SmartX.Forms;
using SmartX.Forms.Helpers;
using SmartX.Notifications;
using SmartX.Properties;
using X = SmartX.Controls.TableControl.TableControl.Common;

namespace SmartX.Controls.TableControl
{
	/// <summary>
	/// A ladder table whose rows are BidAskToDisplay values. It acts as a snapshot subscriber and a
	/// portfolio listener so the same instance receives both the book and the user's own orders.
	/// </summary>
	internal class ctlBidAskQueue : TableControl<BidAskToDisplay>, ISymbolNotifyableControl, PelviZa.IDomSnapshoptSubscriber, PelteTra.IPortfolioListener, INotificationListener
	{
		//general menu
		private readonly NCommand commandInverseSystem;
		/// <summary>
		/// Each option exists twice, once added through AddUserCommand and once through
		/// AddSysCommand. Setters such as Inverse write Checked on both copies so the two menus
		/// always agree.
		/// </summary>
		private readonly NCommand commandInverseUser;
		private readonly NCommand commandExpandedTypeSystem;
		private readonly NCommand commandExpandedTypeUser;
		private readonly NCommand commandSpredU;
		private readonly NCommand commandSpredS;
		private readonly NCommand commandAuctionPriceU;
		private readonly NCommand commandAuctionPriceS;
		private readonly NCommand nCommandDOMtypeS;
		private readonly NCommand nCommandDOMtype1S;
		private readonly NCommand nCommandDOMtype2S;
		private readonly NCommand nCommandDOMtypeU;
		private readonly NCommand nCommandDOMtype1U;
		private readonly NCommand nCommandDOMtype2U;
		private readonly NCommand cmdLengthS;
		private readonly NCommand cmdColorS;
		private readonly NCommand cmdLengthU;
		private readonly NCommand cmdColorU;

		/// <summary>
		/// GetDefaultColumns also stores type_stakan in the static type_load as a side effect, and
		/// CreateColumns reads that value later.
		/// </summary>
		public ctlBidAskQueue(string targetTicker, int type_stakan)
			: this(targetTicker, GetDefaultColumns(type_stakan), type_stakan)
		{
		}

		/// <summary>
		/// LevelsToDraw starts empty and is reallocated by ResizeItems to QueueLength rows.
		/// WasDrawn false tells OnTimer that the current snapshot still needs drawing.
		/// </summary>
		private readonly LevelsHolder levelsHolder = new LevelsHolder() { LevelsToDraw = new BidAskToDisplay[0], WasDrawn = false };
		/// <summary>
		/// Holds the coefficient from calcBondYieldKoefDiff. CreateViewLevel treats NaN as "no
		/// yield column values" and retries the calculation for bonds while it is NaN.
		/// </summary>
		private double bondKoef;
		/// <summary>
		/// Keyed by order id and filled by SetMyOrders. Readers take a copy of the values under the
		/// lock and iterate the copy, so confirmation dialogs and broker calls run without holding
		/// the lock.
		/// </summary>
		private readonly Dictionary<long, MyOrder> activeOrders = new Dictionary<long, MyOrder>();
		/// <summary>
		/// These three colors start from the current theme. The setters below refuse Color.Empty,
		/// White and Black, so none of them can be set to those values.
		/// </summary>
		private Color askColor = ColorThemeManager.AskColor;
		private Color bidColor = ColorThemeManager.BidColor;
		private Color expandedColor = ColorThemeManager.ExpandedColor;
		private bool isExpandedType;
		/// <summary>
		/// Defaults to true, which puts asks in the upper half and bids in the lower half (see
		/// DrawLevels and ClearItems).
		/// </summary>
		private bool isInverse = true;
		private bool isShowSpredPrice;
		private bool isShowAuctionPrice;

		/// <summary>
		/// A single instance is reused by every color dialog opened from this control.
		/// nCommand_color_Click seeds it with the current colors before each showing.
		/// </summary>
		private readonly StakanColorControl ctrl = new StakanColorControl { ShowButton = true, Dock = DockStyle.Fill };

		/// <summary>
		/// Number of levels per side. QueueLength, the total row count, is normally twice this
		/// value plus zero to two spread rows.
		/// </summary>
		public int UserQueueLength = 10; //length of stakan (limit of sum rows(ask and bid)

		/// <summary>
		/// Selects between column layout 0 (single price ladder) and layout 1 (bid volumes | price
		/// | ask volumes) in GetDefaultColumns, UpdateCellValue and GetExportValue.
		/// </summary>
		private int typeDOM = 0;

		/// <summary>
		/// This control holds one reference on the snapshot. Every replacement or release goes
		/// through RemoveReference first: in UpdateSnapshot, ForceNotification and OnDispose.
		/// </summary>
		private DomSnapshot lastSnapshot;

		private int queueLength;

		/// <summary>
		/// Stays null until Subscribe finds the symbol. OnSelectedObjectChanged, Unsubscribe and
		/// getShortTitle check it before use.
		/// </summary>
		private PelteTra.Security security;

		/// <summary>
		/// Either 0 or 1. At 1 the control follows global symbol-selection notifications (see
		/// notify).
		/// </summary>
		private int state;

		/// <summary>
		/// Static, so it is shared by every ladder instance. CreateColumns returns the layout of
		/// whichever type was last passed to GetDefaultColumns by any instance.
		/// </summary>
		private static int type_load;

		/// <summary>
		/// Shared placeholder rows with zero price and volume. Many array slots may reference the
		/// same object, so these instances must never be mutated.
		/// </summary>
		private static readonly BidAskToDisplay EmptyBid = new BidAskToDisplay() { Type = eBidAsk.Bid };
		private static readonly BidAskToDisplay EmptyAsk = new BidAskToDisplay() { Type = eBidAsk.Ask };

		//helpers static
		private static readonly Icon[] StateIcons = new[]
		                                            {
		                                            	Resources.stakan_my,
		                                            	Resources.stakan_my_green
		                                            };

		/// <summary>
		/// The constructor order matters. queueLength is still 0 here, so QueueLength = 10 is not
		/// skipped by the setter's equality check. That call allocates a ten-row array and builds
		/// placeholder rows. RenderTable does nothing until a snapshot arrives.
		/// </summary>
		public ctlBidAskQueue(string targetTicker, X.ColumnInfo columns, int type_stakan) : base(columns)
		{
			// Set first because the title, the subscription and the snapshot filter in
			// UpdateSnapshot all key on this value.
			trvSymbol = targetTicker;

			//menu
			cmdLengthU = CreateCommand(L.T("Глубина стакана"), nCommand_lenght_Click);
			cmdColorU = CreateCommand(L.T("Цвета стакана"), nCommand_color_Click);
			commandExpandedTypeUser = CreateCommand(L.T("Разреженный стакан"), nCommand_ExpandedType_Click);
			commandInverseUser = CreateCommand(L.T("Обратный порядок"), nCommand_inverse_Click);
			commandSpredU = CreateCommand(L.T("Лучшие цены спреда"), nCommand_spred_Click);
			commandAuctionPriceU = CreateCommand(L.T("Выделять цену аукциона открытия"), nCommand_AuctionPrice_Click);
			AddUserCommand(cmdLengthU);
			AddUserCommand(cmdColorU);
			AddUserCommand(commandExpandedTypeUser);
			AddUserCommand(commandInverseUser);
			AddUserCommand(commandSpredU);
			AddUserCommand(commandAuctionPriceU);

			cmdLengthS = CreateCommand(L.T("Глубина стакана"), nCommand_lenght_Click);
			cmdColorS = CreateCommand(L.T("Цвета стакана"), nCommand_color_Click);
			commandExpandedTypeSystem = CreateCommand(L.T("Разреженный стакан"), nCommand_ExpandedType_Click);
			commandInverseSystem = CreateCommand(L.T("Обратный порядок"), nCommand_inverse_Click);
			commandSpredS = CreateCommand(L.T("Лучшие цены спреда"), nCommand_spred_Click);
			commandAuctionPriceS = CreateCommand(L.T("Выделять цену аукциона открытия"), nCommand_AuctionPrice_Click);
			AddSysCommand(cmdLengthS);
			AddSysCommand(cmdColorS);
			AddSysCommand(commandExpandedTypeSystem);
			AddSysCommand(commandInverseSystem);
			AddSysCommand(commandSpredS);
			AddSysCommand(commandAuctionPriceS);

			#region "один-два стакана"

			// Builds a "view" submenu with two checkable children. Its Popup handler refreshes the
			// check marks from Type_DOM each time the submenu opens.
			nCommandDOMtypeU = new NCommand();
			nCommandDOMtype1U = new NCommand();
			nCommandDOMtype2U = new NCommand();
			nCommandDOMtypeU.Commands.AddRange(new NCommand[] { nCommandDOMtype1U, nCommandDOMtype2U });
			nCommandDOMtypeU.Properties.Text = L.T("Вид стакана");
			nCommandDOMtypeU.Properties.ID = DOMType_ID;
			nCommandDOMtypeU.Popup += nCommand_DOMType_Popup;

			nCommandDOMtype1U.Properties.Text = L.T("Вид 1");
			nCommandDOMtype1U.Properties.ID = DOMType1_ID;
			nCommandDOMtype1U.Click += cmdStandart1_Click;

			nCommandDOMtype2U.Properties.Text = L.T("Вид 2");
			nCommandDOMtype2U.Properties.ID = DOMType2_ID;
			nCommandDOMtype2U.Click += cmdStandart2_Click;

			AddUserCommand(nCommandDOMtypeU);


			nCommandDOMtypeS = new NCommand();
			nCommandDOMtype1S = new NCommand();
			nCommandDOMtype2S = new NCommand();
			nCommandDOMtypeS.Commands.AddRange(new NCommand[] { nCommandDOMtype1S, nCommandDOMtype2S });
			nCommandDOMtypeS.Properties.Text = L.T("Вид стакана");
			nCommandDOMtypeS.Properties.ID = DOMType_ID;
			nCommandDOMtypeS.Popup += nCommand_DOMType_Popup;

			nCommandDOMtype1S.Properties.Text = L.T("Вид 1");
			nCommandDOMtype1S.Properties.ID = DOMType1_ID;
			nCommandDOMtype1S.Click += cmdStandart1_Click;

			nCommandDOMtype2S.Properties.Text = L.T("Вид 2");
			nCommandDOMtype2S.Properties.ID = DOMType2_ID;
			nCommandDOMtype2S.Click += cmdStandart2_Click;

			AddSysCommand(nCommandDOMtypeS);

			#endregion

			// The control listens to its own event. OnItemDoubleClick raises BidaskDoubleClick,
			// and this handler opens the trading panel or cancels an order.
			BidaskDoubleClick += bidAskQueue1_BidaskDoubleClick;

			QueueLength = 10;

			// Assigns the field directly rather than through Type_DOM, so no extra render happens
			// during construction.
			typeDOM = type_stakan;

			RenderTable();

			State = 0;
		}

		/// <summary>
		/// Reassigns every menu caption through L.T for both menu copies, then calls menu_localize.
		/// </summary>
		private void InitializeComponent2()
		{
			commandInverseSystem.Properties.Text = L.T("Обратный порядок");
			commandInverseUser.Properties.Text = L.T("Обратный порядок");
			commandSpredU.Properties.Text = L.T("Лучшие цены спреда");
			commandSpredS.Properties.Text = L.T("Лучшие цены спреда");
			commandAuctionPriceU.Properties.Text = L.T("Выделять цену аукциона открытия");
			commandAuctionPriceS.Properties.Text = L.T("Выделять цену аукциона открытия");
			cmdLengthS.Properties.Text = L.T("Глубина стакана");
			cmdColorS.Properties.Text = L.T("Цвета стакана");
			cmdLengthU.Properties.Text = L.T("Глубина стакана");
			cmdColorU.Properties.Text = L.T("Цвета стакана");
			nCommandDOMtypeU.Properties.Text = L.T("Вид стакана");
			nCommandDOMtype1U.Properties.Text = L.T("Вид 1");
			nCommandDOMtype2U.Properties.Text = L.T("Вид 2");
			nCommandDOMtypeS.Properties.Text = L.T("Вид стакана");
			nCommandDOMtype1S.Properties.Text = L.T("Вид 1");
			nCommandDOMtype2S.Properties.Text = L.T("Вид 2");
			commandExpandedTypeUser.Properties.Text = L.T("Разреженный стакан");
			commandExpandedTypeSystem.Properties.Text = L.T("Разреженный стакан");
			menu_localize();
		}

		/// <summary>
		/// Static, so it affects every ladder at once. When true, the user menu and drag-drop are
		/// disabled and double-clicks are ignored. A selection in OnSelectedObjectChanged then
		/// places orders directly.
		/// </summary>
		internal static bool AllowOneClickTrading { get; set; }

		/// <summary>
		/// Static switch for the alternate one-click mapping, where the left button always buys and
		/// the right button always sells.
		/// </summary>
		internal static bool OneClickTradingTypeB { get; set; }

		public override Size DefaultFloatSize => new Size(160, 380);

		public int PrefferedWidth => 100;

		/// <summary>
		/// Like every setter below, this re-renders at once. When the main form reports
		/// InvokeRequired, RenderTable is marshalled synchronously through this control's Invoke.
		/// </summary>
		public int Type_DOM
		{
			get { return typeDOM; }
			set
			{
				typeDOM = value;

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		public bool Inverse
		{
			get { return isInverse; }
			set
			{
				isInverse = value;

				commandInverseUser.Checked = isInverse;
				commandInverseSystem.Checked = isInverse;

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		public bool ExpandedType
		{
			get { return isExpandedType; }
			set
			{
				isExpandedType = value;

				commandExpandedTypeUser.Checked = isExpandedType;
				commandExpandedTypeSystem.Checked = isExpandedType;

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		public bool ShowSpredPrice
		{
			get { return isShowSpredPrice; }
			set
			{
				isShowSpredPrice = value;

				commandSpredU.Checked = isShowSpredPrice;
				commandSpredS.Checked = isShowSpredPrice;

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		public bool ShowAuctionPrice
		{
			get { return isShowAuctionPrice; }
			set
			{
				isShowAuctionPrice = value;

				commandAuctionPriceU.Checked = isShowAuctionPrice;
				commandAuctionPriceS.Checked = isShowAuctionPrice;

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		public bool ShowVolume { get; set; }

		public Color ExpandedColor
		{
			get { return expandedColor; }
			set
			{
				// Assigning the current value also returns early, so nothing is redrawn in that
				// case.
				if (value == Color.Empty || value == Color.White || value == Color.Black || value == expandedColor)
				{
					return;
				}

				expandedColor = value;

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		public Color BidsColor
		{
			get { return bidColor; }
			set
			{
				if (value == Color.Empty || value == Color.White || value == Color.Black || value == bidColor)
				{
					return;
				}

				bidColor = value;

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		public Color AsksColor
		{
			get { return askColor; }
			set
			{
				if (value == Color.Empty || value == Color.White || value == Color.Black || value == askColor)
				{
					return;
				}

				askColor = value;

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		/// <summary>
		/// A value of zero or an unchanged value is ignored. Any change reallocates LevelsToDraw,
		/// rebuilds the rows, then renders. Because DrawLevels itself assigns QueueLength, going
		/// from 20 to 21 triggers a nested DrawLevels. That nested call assigns 21 again, hits the
		/// equality check and returns, which stops the recursion.
		/// </summary>
		public int QueueLength
		{
			get { return queueLength; }
			set
			{
				if (value == 0 || value == queueLength)
				{
					return;
				}

				queueLength = value;
				ResizeItems();

				if (Program.MainForm.InvokeRequired)
				{
					Invoke(new NoParamDelegate(RenderTable));
				}
				else
				{
					RenderTable();
				}
			}
		}

		protected override string TableType => "Stakan";

		/// <summary>
		/// The symbol currently shown. Only ForceNotification changes it after construction.
		/// </summary>
		public string trvSymbol { get; private set; }

		public string Symbol => trvSymbol;

		/// <summary>
		/// This path only runs when DoM trading is enabled. With double-click cancel on and an
		/// active order at the clicked price, it cancels the first such order in copy order and
		/// returns. Declining the confirmation also returns without opening the panel.
		/// </summary>
		private void bidAskQueue1_BidaskDoubleClick(object sender, BidaskClickEventArgs e)
		{
			if (!Settings.Default.DoMTrading)
			{
				return;
			}

			if (Settings.Default.AllowDblClickCancel)
			{
				var target = e.Target;
				// Prices are compared as decimals. Converting a double to decimal keeps 15
				// significant digits, so tiny binary differences do not break the match.
				var fromPrice = Convert.ToDecimal(target.Value);

				var activeOrdersCopy = new List<MyOrder>();

				lock (activeOrders)
				{
					activeOrdersCopy.AddRange(activeOrders.Values);
				}

				if (activeOrdersCopy.Any(order => (decimal)order.price == fromPrice))
				{
					foreach (var myOrder in activeOrdersCopy)
					{
						if ((decimal)myOrder.price != fromPrice) continue;

						var result = DialogResult.OK;
						if (Settings.Default.ConfimOrders)
						{
							var message = MStringBuilder.GetCancelOrderQuestion(myOrder);
							result = Common.UnmanagedMethods.ShowMessage(message, "Confirm", MessageBoxButtons.OKCancel,
																  MessageBoxIcon.Question);
						}

						if (result != DialogResult.OK)
						{
							return;
						}

						Program.DataManager.CancelOrder(myOrder.portfolio, myOrder.id, myOrder.exchange, myOrder.security, myOrder.type);
						return;
					}
				}
			}

			Program.MainForm.InitTradingPanel();

			// The row's volume prefills the amount only when TradingPanelSetLotType is 2. Any
			// other setting leaves the amount at 0.
			var lot = Settings.Default.TradingPanelSetLotType != 2
					? 0
					: e.Target.Volume;

			// A bid row prefills a Sell ticket and an ask row prefills a Buy ticket. Enter
			// performs that direction, and Ctrl+Enter performs the opposite one.
			var priceChoised = new PrepareOrderEventArgs
			{
				Symbol = trvSymbol,
				Amount = (int)lot,
				Price = Convert.ToDecimal(e.Target.Value),
				Direction = e.Target.Type == eBidAsk.Bid ? (int)OrderOperation.Sell : (int)OrderOperation.Buy,
				Focus = PrepareOrderEventArgs.PrepareOrderFocus.Amount,
				DoOnEnter = e.Target.Type == eBidAsk.Bid ? PrepareOrderEventArgs.PrepareOrderAction.Sell : PrepareOrderEventArgs.PrepareOrderAction.Buy,
				DoOnCtrlEnter = e.Target.Type == eBidAsk.Bid ? PrepareOrderEventArgs.PrepareOrderAction.Buy : PrepareOrderEventArgs.PrepareOrderAction.Sell
			};

			Program.MainForm.TradingPanel.PrepareOrder(this, priceChoised);
		}

		public event EventHandler<BidaskClickEventArgs> BidaskDoubleClick;

		/// <summary>
		/// The Type_DOM setter re-renders before the columns change. ClearItems and ApplyColumns
		/// then rebuild the grid for layout 0, and RefreshGridLazy schedules the repaint.
		/// </summary>
		private void cmdStandart1_Click(object sender, CommandEventArgs e)
		{
			Type_DOM = 0;
			ClearItems();
			ApplyColumns(GetDefaultColumns(0), true);
			RefreshGridLazy();
		}

		private void cmdStandart2_Click(object sender, CommandEventArgs e)
		{
			Type_DOM = 1;
			ClearItems();
			ApplyColumns(GetDefaultColumns(1), true);
			RefreshGridLazy();
		}

		/// <summary>
		/// The dialog accepts 1 to 60 levels per side. Choosing 15 sets UserQueueLength to 15 and
		/// QueueLength to 30, which reallocates and redraws.
		/// </summary>
		private void nCommand_lenght_Click(object sender, CommandEventArgs e)
		{
			var dialog = new frmIntValue(1, 60, UserQueueLength, 1, 0);
			if (dialog.ShowDialogOnMousePosition(this) == DialogResult.OK)
			{
				UserQueueLength = (int)dialog.Value;
				QueueLength = (int)dialog.Value * 2;
			}

			dialog.Dispose();
		}

		/// <summary>
		/// The dialog edits the shared ctrl instance. Its colors are copied back through the
		/// setters only on OK, and those setters reject white, black and empty.
		/// </summary>
		private void nCommand_color_Click(object sender, CommandEventArgs e)
		{
			ctrl.AskColor = AsksColor;
			ctrl.BidColor = BidsColor;
			var form = new Form
			{
				FormBorderStyle = FormBorderStyle.None,
				MinimizeBox = false,
				MaximizeBox = false,
				ControlBox = false,
				ClientSize = StakanColorControl.full,
				AcceptButton = ctrl.nButton_ok,
				StartPosition = FormStartPosition.Manual
			};

			form.Controls.Add(ctrl);
			form.Icon = Program.MainForm.Icon;
			form.Text = L.T("Цвета стакана");
			AsksColor = ctrl.AskColor;
			if (form.ShowDialogOnMousePosition(this) == DialogResult.OK)
			{
				BidsColor = ctrl.BidColor;
				AsksColor = ctrl.AskColor;
			}

			// The table is rebuilt and redrawn whatever the dialog result was.
			ResizeItems();

			if (Program.MainForm.InvokeRequired)
			{
				Invoke(new NoParamDelegate(RenderTable));
			}
			else
			{
				RenderTable();
			}
		}

		/// <summary>
		/// This and the next three handlers flip a flag through its property. The property syncs
		/// both menu check marks and re-renders.
		/// </summary>
		private void nCommand_inverse_Click(object sender, CommandEventArgs e)
		{
			Inverse = !Inverse;
		}

		private void nCommand_ExpandedType_Click(object sender, CommandEventArgs e)
		{
			ExpandedType = !ExpandedType;
		}

		private void nCommand_spred_Click(object sender, CommandEventArgs e)
		{
			ShowSpredPrice = !ShowSpredPrice;
		}
		private void nCommand_AuctionPrice_Click(object sender, CommandEventArgs e)
		{
			ShowAuctionPrice = !ShowAuctionPrice;
		}

		/// <summary>
		/// Row selection is turned off, but OnSelectedObjectChanged still receives clicks that
		/// one-click trading uses.
		/// </summary>
		protected override bool Selectable
		{
			get { return false; }
		}

		protected override bool Columnable
		{
			get { return true; }
		}

		protected override bool DragDropable
		{
			get { return true; }
		}

		protected override bool Exportable
		{
			get { return true; }
		}

		/// <summary>
		/// While one-click trading is on, the context menu and drag-drop are disabled so that
		/// clicks only trade.
		/// </summary>
		protected override bool EnableUserMenu => !AllowOneClickTrading;

		protected override bool EnableDragDrop => !AllowOneClickTrading;

		/// <summary>
		/// On a reconnect the snapshot subscription is kept, but active orders are cleared and
		/// portfolios are requested again.
		/// </summary>
		protected override void OnConnected(bool reconnect)
		{
			Subscribe(reconnect);
			ScrollToCentre();
		}

		protected override object GetObjectToDrag(BidAskToDisplay item)
		{
			var priceToCheck = item.Value;
			if (priceToCheck <= 0)
			{
				return null;
			}

			var activeOrdersCopy = new List<MyOrder>();

			lock (activeOrders)
			{
				activeOrdersCopy.AddRange(activeOrders.Values);
			}

			return activeOrdersCopy.Any(order => (decimal)order.price == (decimal)priceToCheck)
					? (object)priceToCheck
					: null;
		}

		/// <summary>
		/// Moves every active order resting at the dragged price to the drop row's price. Dropping
		/// on a placeholder row (price 0) or back on the same price does nothing, and a payload
		/// that is not a number is ignored.
		/// </summary>
		protected override void OnItemDragDrop(object sender, TableDragDropEventArgs e)
		{
			var target = e.Target;
			var targetPrice = target.Value;
			if (targetPrice <= 0)
			{
				return;
			}

			double orderPrice;
			try
			{
				orderPrice = Convert.ToDouble(e.Source);
			}
			catch
			{
				return;
			}

			if ((decimal)orderPrice == (decimal)targetPrice)
			{
				return;
			}

			var activeOrdersCopy = new List<MyOrder>();

			lock (activeOrders)
			{
				activeOrdersCopy.AddRange(activeOrders.Values);
			}

			// Each matching order is confirmed separately. Declining one skips only that order,
			// and a failure from MoveOrder is swallowed so the remaining orders are still tried.
			// For example, two orders at 101.5 dropped on 102.0 produce two questions and up to
			// two moves.
			foreach (var myOrder in activeOrdersCopy)
			{
				if ((decimal)myOrder.price != (decimal)orderPrice) continue;

				if (Settings.Default.ConfimOrders)
				{
					var sec = Program.DataManager.GetSymbol(myOrder.security);
					var oldPriceString = FormatHelper.ToPriceString(orderPrice, sec);
					var newPriceString = FormatHelper.ToPriceString(targetPrice, sec);
					var message = string.Format(L.T("Переместить заявку № {0} по портфелю {1} с {2} на {3}?"), myOrder.orderno,
												myOrder.portfolio, oldPriceString, newPriceString);
					if (Common.UnmanagedMethods.ShowMessage(message, L.T("Внимание"), MessageBoxButtons.YesNo,
													 MessageBoxIcon.Question) != DialogResult.Yes)
						continue;
				}

				try
				{
					Program.DataManager.MoveOrder(myOrder.portfolio, myOrder.id, targetPrice, 0);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Uses the static type_load, which reflects the most recent GetDefaultColumns call from
		/// any instance.
		/// </summary>
		protected override X.ColumnInfo CreateColumns()
		{
			return GetDefaultColumns(type_load);
		}

		/// <summary>
		/// Layout is suspended throughout and resumed in finally, even on the early returns. When
		/// the symbol is unknown, the table is filled with placeholders and nothing is subscribed.
		/// </summary>
		private void Subscribe(bool reconnect)
		{
			SuspendLayout();
			try
			{
				if (Program.DataManager == null)
				{
					return;
				}

				security = Program.DataManager.GetSymbol(trvSymbol);
				if (security == null)
				{
					FillTableWithEmptyValues();
					return;
				}

				var quote = Program.DataManager.GetLastQuote(trvSymbol);
				// Computed once per subscription from the last quote. CreateViewLevel recomputes
				// it for bonds while it is NaN.
				bondKoef = PelteTra.Security.calcBondYieldKoefDiff(security, quote);

				if (!reconnect)
				{
					Program.DataManager.SubscribeSnapshots(security.exchange_name, security.code, this);
				}
				// Cleared before portfolios are requested, so the SetMyOrders calls that follow
				// rebuild the order map from scratch.
				lock (activeOrders)
				{
					activeOrders.Clear();
				}

				var accounts = Program.DataManager.GetAccounts();
				// Portfolios are requested only while the loaded count is below MaxLoadPortfolios,
				// and only for accounts on the security's exchange.
				if (accounts != null && (Program.DataManager.GetPortfolios().Count < Settings.Default.MaxLoadPortfolios))
				{
					foreach (var account in accounts)
					{
						if (!account.exchange.Equals(security.exchange_name)) continue;

						Program.DataManager.RequestPortfolio(account.portfolio, this);
					}
				}

				Text = getShortTitle();
			}
			catch
			{
			}
			finally
			{
				ResumeLayout(true);
			}
		}

		/// <summary>
		/// Fills the table with placeholders first, so the ladder goes blank even when there is
		/// nothing to unsubscribe. This must run while security still refers to the old symbol.
		/// </summary>
		private void Unsubscribe()
		{
			SuspendLayout();
			try
			{
				FillTableWithEmptyValues();

				if (Program.DataManager == null)
				{
					return;
				}

				if (security == null)
				{
					return;
				}

				Program.DataManager.UnsubscribeSnapshots(security.exchange_name, security.code, this);

				var accounts = Program.DataManager.GetAccounts();
				if (accounts == null)
				{
					return;
				}

				foreach (var account in accounts)
				{
					if (!account.exchange.Equals(security.exchange_name)) continue;

					Program.DataManager.UnsubscribePortfoio(account.portfolio, this);
				}
			}
			catch
			{
			}
			finally
			{
				ResumeLayout(true);
			}
		}

		/// <summary>
		/// Detaches notify, drops the subscriptions, then releases the last snapshot reference
		/// before the base class disposes.
		/// </summary>
		protected override void OnDispose()
		{
			Program.MainForm.Notificator.OnSymbolSelectionChanged -= notify;

			Unsubscribe();

			if (lastSnapshot != null)
			{
				lastSnapshot.RemoveReference();
			}
			lastSnapshot = null;

			base.OnDispose();
		}

		/// <summary>
		/// Does nothing until a snapshot has arrived, so option setters used early only change
		/// state.
		/// </summary>
		private void RenderTable()
		{
			if (lastSnapshot != null)
			{
				DrawLevels(lastSnapshot);
			}
		}

		/// <summary>
		/// Fills levelsHolder.LevelsToDraw from a snapshot. The "from" side is written upward from
		/// row UserQueueLength-1 to row 0, so its best price sits next to the middle. Spread rows
		/// are placed at fromOffset, and the "to" side runs downward from there.
		/// </summary>
		public void DrawLevels(DomSnapshot snapshot)
		{
			// This local shadows the queueLength field. It is the per-side count, not the total
			// row count.
			var queueLength = UserQueueLength;

			var lastBA = snapshot.UnSortedBidAsk;
			// With Inverse, asks form the upper "from" side and bids the lower "to" side. Without
			// it, the roles swap.
			var sortedFrom = Inverse ? snapshot.SortedAsks : snapshot.SortedBids;
			var sortedTo = Inverse ? snapshot.SortedBids : snapshot.SortedAsks;
			var emptyFrom = Inverse ? EmptyAsk : EmptyBid;
			var emptyTo = Inverse ? EmptyBid : EmptyAsk;
			var typeFrom = Inverse ? eBidAsk.Ask : eBidAsk.Bid;
			var typeTo = Inverse ? eBidAsk.Bid : eBidAsk.Ask;

			int toOffset = queueLength - 1,
			    fromOffset = queueLength;
			var step = security.step;

			// When neither side reports a maximum-volume index but levels exist, the combined
			// unsorted list is drawn instead. A window of 2*UserQueueLength entries around its
			// middle is taken, and short lists are centred using offset k.
			if (snapshot.MaxBidsVolumeIndex == -1 && snapshot.MaxAsksVolumeIndex == -1)
			{
				if (snapshot.SortedAsks.Length > 0 || snapshot.SortedBids.Length > 0)
				{
					QueueLength = UserQueueLength * 2;
					ClearItems();

					// Trace with 6 entries and UserQueueLength 10: k = |6-20|/2 = 7, so the
					// entries fill rows 7 to 12 of 20. With 30 entries k is 0, the inverse loop
					// keeps indices 24 down to 5 and the normal loop keeps 6 to 25, which is 20
					// rows either way.
					var k = (lastBA.Length - (UserQueueLength * 2) >= 0) ? 0 : Math.Abs(lastBA.Length - (UserQueueLength * 2)) / 2;

					if (Inverse && lastBA.Length > 1)
					{
						for (var i = lastBA.Length - 1; i >= 0; i--)
						{
							if (i > lastBA.Length / 2 + UserQueueLength - 1 || i < lastBA.Length / 2 - UserQueueLength)
								continue;

							var type = lastBA[i].AskBid == 'A' ? eBidAsk.Ask : eBidAsk.Bid;
							var level = CreateViewLevel(lastBA[i], type);

							levelsHolder.LevelsToDraw[k++] = level;
						}
					}

					if (!Inverse && lastBA.Length > 1)
					{
						for (var i = 0; i < lastBA.Length; i++)
						{
							if (i > lastBA.Length / 2 + UserQueueLength || i < lastBA.Length / 2 - UserQueueLength + 1)
								continue;

							var type = lastBA[i].AskBid == 'A' ? eBidAsk.Ask : eBidAsk.Bid;
							var level = CreateViewLevel(lastBA[i], type);

							levelsHolder.LevelsToDraw[k++] = level;
						}
					}

					UpdateRows(levelsHolder.LevelsToDraw);
					RefreshGridLazy();
					return;
				}
			}
				//регулируем длину стакана (при выводе спреда)
			var corr = 0;
			var realSpred = 0.0;
			var needSpred = 0.0;
			if (ShowSpredPrice)
			{
				needSpred = (2 * security.step);
				if (sortedFrom.Length > 0 && sortedTo.Length > 0)
				{
					realSpred = (sortedFrom[0].Price > sortedTo[0].Price)
					            	? sortedFrom[0].Price - sortedTo[0].Price
					            	: sortedTo[0].Price - sortedFrom[0].Price;

					if (realSpred > needSpred)
					{
						corr = 2;
					}
					else if (realSpred == needSpred)
					{
						corr = 1;
					}
					else
					{
						corr = 0;
					}
				}
					//отсутствует аск или бид - нужно добавить один пустой уровень
				else if (sortedFrom.Length == 0 || sortedTo.Length == 0)
				{
					corr = 1;
				}
			}

			// A change here reallocates the array and redraws recursively, as traced at
			// QueueLength. The rows written below then land in the correctly sized array.
			QueueLength = UserQueueLength * 2 + corr;

			// In the expanded view, every price step from the best price outward gets a row. Real
			// levels fill matching prices, and gaps become Expanded rows with zero volume. Rows
			// beyond the span of the real levels become placeholders.
			if (ExpandedType)
			{
				if (sortedFrom.Length > 0)
				{
					var nonEmptyL = sortedFrom.Length - 1;
					//заполняем не пустые элементы экспанд стакана
					var nonEmptyLevels = Math.Round(
						Math.Abs((sortedFrom[nonEmptyL].Price - sortedFrom[0].Price) / security.step) + 1,
						security.decimals);
					var pr = 0;
					for (var i = 0; i < UserQueueLength; i++)
					{
						//капля в море (эл-ты стакана должны быть кратны шагу цены)
						var price = Math.Round(sortedFrom[0].Price - ((Inverse ? -1 : 1) * step * i), security.decimals);
						var ask = new DomLevel { Price = price, Volume = 0, SumVolume = 0 };
						PelraTro.Model.DomLevel levelToDisplay;
						eBidAsk type;
						if (price == Math.Round(sortedFrom[pr].Price, security.decimals))
						{
							levelToDisplay = sortedFrom[pr];
							type = typeFrom;
							// pr stops at the last real level instead of running past the end.
							// Later rows then compare against that level, but they fall beyond
							// nonEmptyLevels anyway.
							pr = pr == nonEmptyL ? pr : pr + 1;
						}
						else
						{
							levelToDisplay = ask;
							type = eBidAsk.Expanded;
						}

						var toDraw = !(i < nonEmptyLevels) ? emptyFrom : CreateViewLevel(levelToDisplay, type);
						// Row index UserQueueLength-1-i puts step 0, the best price, on the row
						// nearest the middle.
						levelsHolder.LevelsToDraw[queueLength - 1 - i] = toDraw;
					}
				}
				else
				{
					for (var i = 0; i < UserQueueLength; i++)
					{
						var level = i < sortedFrom.Length
						            	? CreateViewLevel(sortedFrom[i], typeFrom)
						            	: emptyFrom;
						levelsHolder.LevelsToDraw[queueLength - 1 - i] = level;
					}
				}
			}

			else
			{
				for (var i = 0; i < UserQueueLength; i++)
				{
					var level = i < sortedFrom.Length
					            	? CreateViewLevel(sortedFrom[i], typeFrom)
					            	: emptyFrom;
					levelsHolder.LevelsToDraw[queueLength - 1 - i] = level;
				}
			}

			// Spread rows show the first price just inside the spread on each side. With Inverse,
			// prodn is 1, so the first row is best ask minus one step and the second is best bid
			// plus one step. Any exception while building them is swallowed, and the ladder is
			// drawn without them.
			if (ShowSpredPrice)
			{
				try
				{
					int prodn = Inverse ? 1 : -1;
					BidAskToDisplay BidOrAsk1 = default(BidAskToDisplay);
					BidAskToDisplay BidOrAsk2 = default(BidAskToDisplay);
					if (sortedFrom.Length > 0)
					{
						var l1 = new DomLevel
							  {
								  Price = sortedFrom[0].Price - (step*prodn),
								  SumVolume = 0,
								  Volume = 0
							  };
						BidOrAsk1 = CreateViewLevel(l1, eBidAsk.Spred);
					}

					if (sortedTo.Length > 0)
					{
						var l2 = new DomLevel
							  {
								  Price = sortedTo[0].Price + (step*prodn),
								  SumVolume = 0,
								  Volume = 0
							  };
						BidOrAsk2 = CreateViewLevel(l2, eBidAsk.Spred);
					}

					if (sortedFrom.Length > 0 && sortedTo.Length > 0)
					{
						// A gap wider than two steps gets both inner prices. A wider-than-one-step
						// gap up to two steps gets only the second, which for exactly two steps is
						// the single price in the middle. This matches corr being 2 or 1.
						if (realSpred > needSpred)
						{
							levelsHolder.LevelsToDraw[fromOffset] = BidOrAsk1;
							fromOffset += 1;
							levelsHolder.LevelsToDraw[fromOffset] = BidOrAsk2;
							fromOffset += 1;
						}
						else if (realSpred > step)
						{
							levelsHolder.LevelsToDraw[fromOffset] = BidOrAsk2;
							fromOffset += 1;
						}
					}
					else
					{
						if (sortedFrom.Length > 0)
						{
							levelsHolder.LevelsToDraw[fromOffset] = BidOrAsk1;
							fromOffset += 1;
						}
						if (sortedTo.Length > 0)
						{
							levelsHolder.LevelsToDraw[fromOffset] = BidOrAsk2;
							fromOffset += 1;
						}
					}
				}
				catch
				{
				}
			}

			// The lower side mirrors the upper one but runs downward from fromOffset. Writes past
			// the end of the array are skipped, so the side is truncated rather than overflowing.
			if (ExpandedType)
			{
				if (sortedTo.Length > 0)
				{
					var nonEmptyL = sortedTo.Length - 1;
					//заполняем не пустые элементы экспанд стакана
					var nonEmptyLevels = Math.Round(
						Math.Abs((sortedTo[nonEmptyL].Price - sortedTo[0].Price) / security.step) + 1,
						security.decimals);
					var pr = 0;
					for (var i = 0; i < queueLength; i++)
					{
						// With Inverse the lower side holds bids, so prices fall by one step per
						// row from the best bid.
						var price = Math.Round(sortedTo[0].Price + ((Inverse ? -1 : 1) * step * i), security.decimals);
						var bid = new DomLevel { Price = price, Volume = 0, SumVolume = 0 };
						PelraTro.Model.DomLevel levelToDisplay;
						eBidAsk type;
						if (price == Math.Round(sortedTo[pr].Price, security.decimals))
						{
							levelToDisplay = sortedTo[pr];
							type = typeTo;
							pr = pr == nonEmptyL ? pr : pr + 1;
						}
						else
						{
							levelToDisplay = bid;
							type = eBidAsk.Expanded;
						}

						var toDraw = !(i < nonEmptyLevels) ? emptyTo : CreateViewLevel(levelToDisplay, type);
						if (fromOffset + i < levelsHolder.LevelsToDraw.Length)
						{
							levelsHolder.LevelsToDraw[fromOffset + i] = toDraw;
						}
					}
				}
			}
			else
			{
				//bids
				for (var i = 0; i < queueLength; i++)
				{
					var level = i < sortedTo.Length
					            	? CreateViewLevel(sortedTo[i], typeTo)
					            	: emptyTo;
					if (fromOffset + i < levelsHolder.LevelsToDraw.Length)
					{
						levelsHolder.LevelsToDraw[fromOffset + i] = level;
					}
				}
			}

			// Hands the finished array to the table and schedules a lazy repaint.
			UpdateRows(levelsHolder.LevelsToDraw);
			RefreshGridLazy();
		}

		/// <summary>
		/// Builds one display row. OwnVolume matches the user's active orders by price and by the
		/// level's AskBid flag, so synthetic spread and expanded levels only count orders if their
		/// AskBid matches.
		/// </summary>
		private BidAskToDisplay CreateViewLevel(DomLevel level, eBidAsk type)
		{
			var viewLevel = new BidAskToDisplay
					{
						Type = type,
						Value = level.Price,
						Volume = level.Volume,
						SumVolume = level.SumVolume,
						OwnVolume = GetOwnVolume(level.Price,level.AskBid),
						isAuctionPrice = false
						};

			var quote = Program.DataManager.GetLastQuote(trvSymbol);

			// Flags the row when its price exactly equals the quote's opening-auction price.
			// UpdateCellValue then paints it with the auction color.
			if (ShowAuctionPrice)
			{
				viewLevel.isAuctionPrice = quote.open_auction_price == level.Price;
			}

			if (double.IsNaN(bondKoef) && security.IsBond())
			{
				bondKoef = PelteTra.Security.calcBondYieldKoefDiff(security, quote);
			}

			if (!double.IsNaN(bondKoef))
			{
				// Yield is estimated linearly from the last trade: (yield/100 -
				// (price-last)/100*(face/koef))*100. With yield 8, last 100, price 101, face 1000
				// and koef 10000, this gives (0.08 - 0.01*0.1)*100 = 7.9. It is 0 when there is no
				// last price.
				viewLevel.Yield = quote.last > 0 
						? (quote.@yield/100.0 - (level.Price - quote.last)/100.0*(security.face_value_float/bondKoef))*100
						: 0;
			}

			return viewLevel;
		}

		/// <summary>
		/// Fills the first half with the upper side's placeholder and the rest with the lower
		/// side's. An odd length of 21 gives 10 upper and 11 lower rows. WasDrawn is reset so the
		/// next timer tick redraws.
		/// </summary>
		private void ClearItems()
		{
			levelsHolder.WasDrawn = false;

			var levels = levelsHolder.LevelsToDraw;

			var halfLength = levels.Length / 2;

			for (var i = 0; i < halfLength; i++)
			{
				levels[i] = Inverse ? EmptyAsk : EmptyBid;
			}

			for (var i = halfLength; i < levels.Length; i++)
			{
				levels[i] = Inverse ? EmptyBid : EmptyAsk;
			}
		}

		private void FillTableWithEmptyValues()
		{
			ClearItems();
			RecreateTable();
		}

		private void ResizeItems()
		{
			// The new array length comes from the current QueueLength. Rows are rebuilt from
			// placeholders before the snapshot is drawn again.
			levelsHolder.LevelsToDraw = new BidAskToDisplay[QueueLength];
			ClearItems();
			RecreateTable();
			RenderTable();
		}

		/// <summary>
		/// Replaces every table row with the array's current contents, then scrolls so the middle
		/// of the book is visible.
		/// </summary>
		private void RecreateTable()
		{
			var rows = levelsHolder.LevelsToDraw;

			ClearRows();

			foreach (var level in rows)
			{
				AddRow2(level);
			}

			ScrollToCentre();
		}

		/// <summary>
		/// Toggles between 0 and 1 and returns the new state.
		/// </summary>
		public int SwitchState()
		{
			State = (State + 1) % 2;
			return State;
		}

		public int State
		{
			get { return state; }
			set
			{
				// Negative values become 0, and any other value is reduced modulo 2 before the
				// matching icon is shown.
				state = Math.Max(0, value) % 2;
				Icon = StateIcons[state];
			}
		}

		/// <summary>
		/// One-click trading: a selection becomes a limit order. Nothing happens without a
		/// security, with the option off, or on a row with no volume (placeholders included).
		/// </summary>
		protected override void OnSelectedObjectChanged(object sender, TableSelectionEventArgs e)
		{
			if (security == null)
			{
				return;
			}

			if (!AllowOneClickTrading)
			{
				return;
			}

			var level = e.SelectedItem;
			if (level.Volume <= 0)
			{
				return;
			}

			var currentPf = Program.MainForm.TradingPanel.ActiveAccount;
			// When a default portfolio is configured and differs from the active one, a selection
			// notification is sent and the active account is read again, so the order goes to that
			// portfolio.
			if (Settings.Default.UseDefaultPortfolio && !string.IsNullOrWhiteSpace(Settings.Default.DefaultPortfolio) && (currentPf == null || currentPf.PfName != Settings.Default.DefaultPortfolio))
			{
				var psc = new PortfolioSelectionChangedNotification { Portfolio = Settings.Default.DefaultPortfolio };
				Program.MainForm.Notificator.SendNotification(psc);
				currentPf = Program.MainForm.TradingPanel.ActiveAccount;
			}
			var amount = Settings.Default.TradingPanelSetLotType == 2
						  ? (int)e.SelectedItem.Volume
						  : Program.MainForm.TradingPanel.Volume;

			// If no amount, no suitable portfolio, or the panel shows another symbol, the trading
			// panel is only prefilled and no order is sent. Here a bid row prefills Buy, unlike
			// the double-click path.
			if (amount == 0 || currentPf == null || !currentPf.CheckExchange(security.exchange_name) ||
				Program.MainForm.TradingPanel.ActiveSymbol != trvSymbol)
			{
				Program.MainForm.InitTradingPanel();
				Program.MainForm.TradingPanel.PrepareOrder(this, new PrepareOrderEventArgs
				{
					Symbol = trvSymbol,
					Amount = 0,
					Price = Convert.ToDecimal(level.Value),
					Direction = level.Type == eBidAsk.Bid ? (int)OrderOperation.Buy : (int)OrderOperation.Sell,
					Focus = PrepareOrderEventArgs.PrepareOrderFocus.Default,
					DoOnEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing,
					DoOnCtrlEnter = PrepareOrderEventArgs.PrepareOrderAction.Nothing
				});
				return;
			}

			double price = 0;
			var action = MyOrder.OrderAction.UserRequest;

			// Смещение цены заявки от лучшей
			var bestIndent = 1;
			var riskSettings = Program.DataManager.GetRiskSettings(security.code);
			if (riskSettings != null)
				bestIndent = riskSettings.BestIndent;

			if (ModifierKeys == Keys.Shift)
			{
				// Shift+Left cancels every limit order in the current portfolio at the clicked
				// price. With confirmation on, one prompt covers them all.
				if (e.Button == MouseButtons.Left)
				{
					var orders = currentPf.SelectOrders(ord => ord.type == MyOrder.OrderType.Limit && ord.price == level.Value);
					if (orders == null || orders.Count() < 1) return;

					if (Settings.Default.ConfimOrders)
					{
						string msg;
						if (orders.Count() == 1)
						{
							msg = MStringBuilder.GetCancelOrderQuestion(orders.First(), currentPf.PfName);
						}
						else
						{
							msg = L.T("Отменить заявки");
							foreach (var order in orders)
							{
								msg += string.Format("\r\n{0} ({1})", MStringBuilder.GetOrderNoStr(order),
													 MStringBuilder.GetLotStr((float)order.executed, security.code, false));
							}
							msg += string.Format(L.T("\r\nпо счету {0}?"), currentPf.PfName);
						}

						if (Common.UnmanagedMethods.ShowMessage(msg, "Confirm", MessageBoxButtons.OKCancel,
															 MessageBoxIcon.Question) != DialogResult.OK)
						{
							return;
						}
					}

					foreach (var order in orders)
					{
						Program.DataManager.CancelOrder(order.portfolio, order.id, order.exchange, order.security, order.type);
					}

					return;
				}

				// Shift+Right closes the open position in full. A long sells at ask price minus
				// bestIndent steps, or at the clicked price on a bid row. A short buys
				// symmetrically. Nothing happens if the position amount is zero or below.
				if (e.Button == MouseButtons.Right)
				{
					var openPos = currentPf.GetOpenPos(trvSymbol);
					if (openPos.amount <= 0)
					{
						return;
					}

					amount = (int)openPos.amount;

					if (openPos.type == OpenPos.OpenType.Long)
					{
						action = MyOrder.OrderAction.Sell;
						price = level.Type == eBidAsk.Ask
								? level.Value - (bestIndent * security.step)
								: level.Value;
					}
					else // OpenType.Short
					{
						action = MyOrder.OrderAction.Buy;
						price = level.Type == eBidAsk.Bid
								? level.Value + (bestIndent * security.step)
								: level.Value;
					}
				}
			}
			else if (OneClickTradingTypeB)
			{
				// In the alternate mapping, the left button always buys: one indent above a bid
				// row, or at the clicked ask price. The right button always sells: at the bid
				// price, or one indent below an ask.
				if (e.Button == MouseButtons.Left)
				{
					if (level.Type == eBidAsk.Bid)
					{
						price = level.Value + (bestIndent * security.step);
						action = MyOrder.OrderAction.Buy;
					}
					else
					{
						price = level.Value;
						action = MyOrder.OrderAction.Buy;
					}
				}
				else if (e.Button == MouseButtons.Right)
				{
					if (level.Type == eBidAsk.Bid)
					{
						price = level.Value;
						action = MyOrder.OrderAction.Sell;
					}
					else
					{
						price = level.Value - (bestIndent * security.step);
						action = MyOrder.OrderAction.Sell;
					}
				}
			}

			else if (e.Button == MouseButtons.Left)
			{
				if (level.Type == eBidAsk.Bid)
				{
					price = level.Value + (bestIndent * security.step);
					action = MyOrder.OrderAction.Buy;
				}
				else
				{
					price = level.Value - (bestIndent * security.step);
					action = MyOrder.OrderAction.Sell;
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (level.Type == eBidAsk.Bid)
				{
					price = level.Value;
					action = MyOrder.OrderAction.Sell;
				}
				else
				{
					price = level.Value;
					action = MyOrder.OrderAction.Buy;
				}
			}

			// Buttons or modifier combinations not handled above leave the action as UserRequest,
			// so no order is sent.
			if (price == 0 || action == MyOrder.OrderAction.UserRequest)
			{
				return;
			}

			// The panel price is updated before confirmation, so it keeps the new price even if
			// the user then declines.
			Program.MainForm.TradingPanel.Price = price;

			if (Settings.Default.ConfimOrders)
			{
				var message = MStringBuilder.GetOrderDetails(action, security.code, amount, price, MyOrder.OrderType.Limit, currentPf.PfName, 0, false);
				if (Common.UnmanagedMethods.ShowMessage(message, "Confirm", MessageBoxButtons.OKCancel,
													 MessageBoxIcon.Question) != DialogResult.OK)
				{
					return;
				}
			}

			// Sends a day-valid limit order for the computed action, amount and price.
			Program.DataManager.ExecuteOrder(currentPf.PfName, security.exchange_name, security.code, action, amount, price, MyOrder.OrderType.Limit, MyOrder.OrderValidity.Day, false, 0);
		}

		/// <summary>
		/// Double-clicks are ignored in one-click mode because the selection handler has already
		/// acted on the click.
		/// </summary>
		protected override void OnItemDoubleClick(object sender, TableClickEventArgs e)
		{
			if (AllowOneClickTrading)
			{
				return;
			}

			var value = e.Value;

			if (BidaskDoubleClick != null)
			{
				BidaskDoubleClick(this, new BidaskClickEventArgs(value, -1));
			}
		}

		/// <summary>
		/// Creates a command with a caption and a click handler. The caller decides which menu it
		/// joins.
		/// </summary>
		private NCommand CreateCommand(string text, CommandEventHandler onclick)
		{
			var command = new NCommand { Properties = { Text = text } };
			command.Click += onclick;
			return command;
		}

		private void nCommand_DOMType_Popup(object sender, CommandEventArgs e)
		{
			SetCommandCheckState();
		}

		/// <summary>
		/// Types 0 and 1 check their own entry in both menus, and any other value clears all four
		/// check marks.
		/// </summary>
		private void SetCommandCheckState()
		{
			switch (Type_DOM)
			{
				case 0:
					nCommandDOMtype2U.Checked = false;
					nCommandDOMtype1U.Checked = true;
					nCommandDOMtype2S.Checked = false;
					nCommandDOMtype1S.Checked = true;
					break;
				case 1:
					nCommandDOMtype1U.Checked = false;
					nCommandDOMtype2U.Checked = true;
					nCommandDOMtype1S.Checked = false;
					nCommandDOMtype2S.Checked = true;
					break;
				default:
					nCommandDOMtype1U.Checked = false;
					nCommandDOMtype2U.Checked = false;
					nCommandDOMtype1S.Checked = false;
					nCommandDOMtype2S.Checked = false;
					break;
			}
		}

		/// <summary>
		/// Adds up the executed quantity of the user's non-BestOffer orders at exactly this price,
		/// on the matching side: 'B' counts buys and 'A' counts sells. Any other side flag yields
		/// 0.
		/// </summary>
		private double GetOwnVolume(double price, char askbid)
		{
			double vol = 0;

			lock (activeOrders)
			{
				foreach (var pair in activeOrders)
				{
					if (pair.Value.type == MyOrder.OrderType.BestOffer)
					{
						continue;
					}

					if (pair.Value.price != price) continue;

					if (askbid == 'B')
						if (pair.Value.action == MyOrder.OrderAction.Buy)
							vol += pair.Value.executed;

					if (askbid == 'A')
						if (pair.Value.action == MyOrder.OrderAction.Sell)
							vol += pair.Value.executed;
				}
			}

			return vol;
		}


		/// <summary>
		/// Only stores the snapshot and marks it undrawn. Drawing happens on the next OnTimer, so
		/// bursts of snapshots are coalesced into one draw. Snapshots for other symbols are ignored
		/// without taking ownership.
		/// </summary>
		public void UpdateSnapshot(DomSnapshot snapshot)
		{
			if (snapshot.Security != trvSymbol)
			{
				return;
			}

			if (lastSnapshot != null)
			{
				lastSnapshot.RemoveReference();
			}

			lastSnapshot = snapshot;
			levelsHolder.WasDrawn = false;
		}

		/// <summary>
		/// Draws at most once per new snapshot or order change, then marks the state drawn until
		/// UpdateSnapshot, SetMyOrders or ClearItems resets it.
		/// </summary>
		protected override void OnTimer()
		{
			if (levelsHolder.WasDrawn)
				return;
			if (lastSnapshot == null)
				return;

			DrawLevels(lastSnapshot);
			levelsHolder.WasDrawn = true;
		}

		/// <summary>
		/// Only SetMyOrders does work among these listener callbacks. Closed positions, portfolio,
		/// trades and open positions are ignored.
		/// </summary>
		public void SetClosePos(IEnumerable<ClosePos> closepos)
		{
		}

		/// <summary>
		/// Orders for this symbol are grouped after dropping expired ones. Active and
		/// NewWaitCancelled orders are upserted by id, with the last duplicate winning, and all
		/// other states are removed.
		/// </summary>
		public void SetMyOrders(IEnumerable<MyOrder> myorders)
		{
			var refreshNeeded = false;
			lock (activeOrders)
			{
				var orders = myorders
					.Where(order => order.security == trvSymbol)
					.Where(order => order.state != MyOrder.OrderState.Expired)
					.GroupBy(order => order.state == MyOrder.OrderState.NewWaitCancelled || order.state == MyOrder.OrderState.Active);

				foreach (var grpOrders in orders)
				{
					if (grpOrders.Key)
					{
						foreach (var o in grpOrders)
						{
							activeOrders[o.id] = o;
							refreshNeeded = true;
						}
					}
					else
					{
						foreach (var o in grpOrders)
						{
							activeOrders.Remove(o.id);
							refreshNeeded = true;
						}
					}
				}
			}

			// обновляем только если был удален или добавлен ордер
			if (refreshNeeded && lastSnapshot != null)
			{
				levelsHolder.WasDrawn = false;
			}
		}

		public void SetMyPortfolio(PelteTra.Portfolio portf)
		{
		}

		public void SetMyTrades(IEnumerable<MyTrade> mytrade)
		{
		}

		public void SetOpenPos(IEnumerable<OpenPos> openpos)
		{
		}

		/// <summary>
		/// Follows global symbol selection only while State is 1, and only for
		/// SymbolSelectionChangedNotification.
		/// </summary>
		public void notify(object sender, AbstractNotification notification)
		{
			if (State == 0)
			{
				return;
			}

			if (!(notification is SymbolSelectionChangedNotification))
				return;

			ForceNotification(((SymbolSelectionChangedNotification)notification).Symbol);
		}

		/// <summary>
		/// The order here matters. Unsubscribe must run while security is still the old symbol.
		/// trvSymbol is changed before Subscribe looks up the new security, and reconnect false
		/// makes a fresh snapshot subscription.
		/// </summary>
		public void ForceNotification(string symbol)
		{
			if (symbol == trvSymbol)
			{
				return;
			}

			if (lastSnapshot != null)
			{
				lastSnapshot.RemoveReference();
			}
			lastSnapshot = null;

			Unsubscribe();

			QueueLength = UserQueueLength * 2;
			trvSymbol = symbol;

			Subscribe(false);
		}

		/// <summary>
		/// Uses the security's formatted caption when it is known, otherwise the raw symbol.
		/// </summary>
		public string getShortTitle()
		{
			if (security != null)
			{
				return SecurityHelper.GetFormCaption(security);
			}

			return trvSymbol;
		}

		public override string GetTitle()
		{
			return getShortTitle();
		}

		/// <summary>
		/// Layout 0 is a single price ladder with optional sum and yield columns. Layout 1 places
		/// bid volumes left of the price and ask volumes right of it. Any other type returns null,
		/// and every call records its argument in the static type_load.
		/// </summary>
		public static X.ColumnInfo GetDefaultColumns(int type_stakan)
		{
			type_load = type_stakan;
			switch (type_stakan)
			{
				case 0:
					return new X.ColumnInfo
					{
						Key = "",
						Items = new List<X.ColumnInfo.ColumnInfoItem>
						    {
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "Price",
						                Text = L.T("Цена"),
						                ToolTipText = L.T("Цена"),
						                Width = 70,
						                Visible = true
						            },
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "Amount",
										Text = MStringBuilder.AppendQuantityHeader(L.T("К-во")),
						                ToolTipText = L.T("Количество"),
						                Width = 70,
						                Visible = true
						            },
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "SumAmount",
										Text = MStringBuilder.AppendQuantityHeader(L.T("Сум.к-во ")), //левый пробел сознательно для выравнивания заголовков
						                ToolTipText = L.T("Суммарное количество"),
						                Width = 80,
						                Visible = false
						            },
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "Yield",
						                Text = L.T("Дох."),
						                ToolTipText = L.T("Доходность (для облигаций)"),
						                Width = 70,
						                Visible = false
						            }
						    }
					};

				case 1:
					return new X.ColumnInfo
					{
						Key = "",
						Items = new List<X.ColumnInfo.ColumnInfoItem>
						    {
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "SumAmountBid",
										Text = MStringBuilder.AppendQuantityHeader(L.T("Сум.к-во Bids")),
						                ToolTipText = L.T("Суммарное количество Bids"),
						                Width = 80,
						                Visible = false
						            },
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "AmountBid",
										Text = MStringBuilder.AppendQuantityHeader(L.T("К-во Bid")),
						                ToolTipText = L.T("Количество Bid"),
						                Width = 70,
						                Visible = true
						            },
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "Price",
						                Text = L.T("Цена"),
						                ToolTipText = L.T("Цена"),
						                Width = 70,
						                Visible = true
						            },
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "AmountAsk",
										Text = MStringBuilder.AppendQuantityHeader(L.T("К-во Offer")),
						                ToolTipText = L.T("Количество Offer"),
						                Width = 70,
						                Visible = true
						            },
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "SumAmountAsk",
										Text = MStringBuilder.AppendQuantityHeader(L.T("Сум.к-во Offers")),
						                ToolTipText = L.T("Суммарное количество Offers"),
						                Width = 80,
						                Visible = false
						            },
						        new X.ColumnInfo.ColumnInfoItem
						            {
						                Name = "Yield",
						                Text = L.T("Дох."),
						                ToolTipText = L.T("Доходность (для облигаций)"),
						                Width = 70,
						                Visible = false
						            }
						    }
					};
			}

			return null;
		}

		/// <summary>
		/// Builds the lookup key for this symbol's ladder by adding a fixed suffix to the symbol.
		/// </summary>
		public static string GetKey(string symbol)
		{
			return $"{symbol}_Stakan";
		}

		/// <summary>
		/// On the dark scheme the side color goes to the text. On other schemes it fills the
		/// background. The auction-price highlight always overrides the background.
		/// </summary>
		protected override void UpdateCellValue(BidAskToDisplay bidask, string column, ref X.CellItem value)
		{
			//back color
			if (ColorThemeManager.CurrentColorScheme == ColorScheme.BlackSte)  // темная тема = 5
			{
				value.BackColor = bidask.isAuctionPrice ? ColorThemeManager.AuctionColor : ColorThemeManager.BackColor;
				value.ForeColor = GetColor(bidask);
			}
			else
			{
				value.BackColor = bidask.isAuctionPrice ? ColorThemeManager.AuctionColor : GetColor(bidask);
				value.ForeColor = ColorThemeManager.ForeColor;
			}
			switch (Type_DOM)
			{
				case 0:
					switch (column)
					{
						case "Price":
							// Placeholder bid and ask rows (volume 0) show no price, while spread
							// and expanded rows always show theirs.
							value.Value = bidask.Type != eBidAsk.Spred && bidask.Type != eBidAsk.Expanded
										? (bidask.Volume == 0) ? "" : FormatHelper.ToPriceString(bidask.Value, security)
										: FormatHelper.ToPriceString(bidask.Value, security);
							break;
						case "Amount":
							// Volumes are converted from lots. When the user has orders at the
							// level, the cell shows total and own volume, such as "50 (5)", and
							// turns bold.
							value.Value = bidask.Volume == 0
										? "" : bidask.OwnVolume > 0  ? string.Format("{0} ({1})", FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.Volume)),
															FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.OwnVolume))) 
																	 : FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.Volume));
                            value.Font = bidask.OwnVolume > 0 ? FontStyle.Bold : FontStyle.Regular;
							break;
						case "SumAmount":
							value.Value = bidask.SumVolume > 0
										? FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.SumVolume))
										: "";
							break;
						case "Yield":
							value.Value = bidask.Volume > 0
										? FormatHelper.ToPriceString(bidask.Yield, security)
										: "";
							break;
					}
					break;

				case 1:
					switch (column)
					{
						case "Price":
							value.Value = bidask.Type != eBidAsk.Spred && bidask.Type != eBidAsk.Expanded
										? (bidask.Volume == 0) ? "" : FormatHelper.ToPriceString(bidask.Value, security)
										: FormatHelper.ToPriceString(bidask.Value, security);
							break;
						case "AmountBid":
							// In layout 1 each side's columns stay blank on the other side's rows,
							// and on spread and expanded rows.
							if (bidask.Type != eBidAsk.Bid)
							{
								value.Value = "";
								break;
							}
							value.Value = bidask.Volume == 0
										? "" : bidask.OwnVolume > 0 ? string.Format("{0} ({1})", FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.Volume)),
															FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.OwnVolume)))
																	 : FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.Volume));
                            value.Font = bidask.OwnVolume > 0 ? FontStyle.Bold : FontStyle.Regular;
							break;
						case "AmountAsk":
							if (bidask.Type != eBidAsk.Ask)
							{
								value.Value = "";
								break;
							}
							value.Value = bidask.Volume == 0
										? "" : bidask.OwnVolume > 0 ? string.Format("{0} ({1})", FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.Volume)),
															FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.OwnVolume)))
																	 : FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.Volume));
                            value.Font = bidask.OwnVolume > 0 ? FontStyle.Bold : FontStyle.Regular;
							break;
						case "SumAmountBid":
							if (bidask.Type != eBidAsk.Bid)
							{
								value.Value = "";
								break;
							}
							value.Value =
								bidask.SumVolume > 0
									? FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.SumVolume))
									: "";
							break;
						case "SumAmountAsk":
							if (bidask.Type != eBidAsk.Ask)
							{
								value.Value = "";
								break;
							}
							value.Value =
								bidask.SumVolume > 0
									? FormatHelper.ToVolumeString(SecurityHelper.GetVolumeFromLots(security, bidask.SumVolume))
									: "";
							break;
						case "Yield":
							value.Value = bidask.Volume > 0
										? FormatHelper.ToPriceString(bidask.Yield, security)
										: "";
							break;
					}
					break;
			}
		}

		protected override string DefaultExportFileName
		{
			get
			{
				return L.T("Очередь заявок");
			}
		}

		/// <summary>
		/// Placeholder rows with price 0 or less export as null in every column. Volumes and yield
		/// export only for rows that have volume.
		/// </summary>
		protected override object GetExportValue(BidAskToDisplay bidask, string column)
		{
			if (bidask.Value <= 0)
			{
				return null;
			}

			switch (Type_DOM)
			{
				case 0:
					switch (column)
					{
						case "Price":
							return (bidask.Volume > 0 || bidask.Value > 0) ? (object)bidask.Value : null;
						case "Amount":
							return bidask.Volume > 0 ? (object)SecurityHelper.GetVolumeFromLots(security, bidask.Volume) : null;
						case "Yield":
							return bidask.Volume > 0 ? (object)bidask.Yield : null;
						case "SumAmount":
							return bidask.Volume > 0 ? (object)SecurityHelper.GetVolumeFromLots(security, bidask.SumVolume) : null;
					}
					break;

				case 1:
					switch (column)
					{
						case "Price":
							return (bidask.Volume > 0 || bidask.Value > 0) ? (object)bidask.Value : null;
						case "AmountBid":
							return bidask.Type == eBidAsk.Ask ? null : (bidask.Volume > 0 ? (object)SecurityHelper.GetVolumeFromLots(security, bidask.Volume) : null);
						case "AmountAsk":
							return bidask.Type == eBidAsk.Bid ? null : (bidask.Volume > 0 ? (object)SecurityHelper.GetVolumeFromLots(security, bidask.Volume) : null);
						case "Yield":
							return bidask.Volume > 0 ? (object)bidask.Yield : null;
						case "SumAmountBid":
							return bidask.Type == eBidAsk.Ask ? null : (bidask.Volume > 0 ? (object)SecurityHelper.GetVolumeFromLots(security, bidask.SumVolume) : null);
						case "SumAmountAsk":
							return bidask.Type == eBidAsk.Bid ? null : (bidask.Volume > 0 ? (object)SecurityHelper.GetVolumeFromLots(security, bidask.SumVolume) : null);
					}
					break;
			}

			return null;
		}

		/// <summary>
		/// Rows holding the user's own orders take the own-buy or own-sell color instead of the
		/// side color. Types not listed fall back to white.
		/// </summary>
		private Color GetColor(BidAskToDisplay bidask)
		{
			switch (bidask.Type)
			{
				case eBidAsk.Bid:
					return bidask.OwnVolume > 0 ? ColorThemeManager.OwnBuyColor : BidsColor;
				case eBidAsk.Ask:
					return bidask.OwnVolume > 0 ? ColorThemeManager.OwnSellColor : AsksColor;
				case eBidAsk.Spred:
					return ColorThemeManager.SpredColor;
				case eBidAsk.Expanded:
					return ColorThemeManager.ExpandedColor;
			}

			return Color.White;
		}

		#region ITemplateable

		/// <summary>
		/// Writes the symbol, depth, layout, colors, flags and notification state as attributes.
		/// Only after saving are the colors normalized through the theme checks, so the file holds
		/// the values as they were before normalization.
		/// </summary>
		protected override void OnSaveTemplate(XmlNodeManager manager)
		{
			base.OnSaveTemplate(manager);
			manager.SetAttribute("Symbol", trvSymbol);
			manager.SetAttribute("Length", UserQueueLength);
			manager.SetAttribute("Type_DOM", Type_DOM);
			manager.SetAttribute("BidColor", BidsColor);
			manager.SetAttribute("AskColor", AsksColor);
			manager.SetAttribute("Expanded", ExpandedType);
			manager.SetAttribute("Inverse", Inverse);
			manager.SetAttribute("ShowSpredPrice", ShowSpredPrice);
			manager.SetAttribute("ShowAuctionPrice", ShowAuctionPrice);
			manager.SetAttribute("NotificationState", State);

			BidsColor = ColorThemeManager.CheckBidColor(BidsColor);
			AsksColor = ColorThemeManager.CheckAskColor(AsksColor);
			ExpandedColor = ColorThemeManager.ExpandedColor;
		}

		#endregion

		#region Nested type: LevelsHolder

		/// <summary>
		/// Holds the array of rows being laid out and the flag OnTimer uses to skip redundant
		/// redraws.
		/// </summary>
		private class LevelsHolder
		{
			public BidAskToDisplay[] LevelsToDraw;
			public bool WasDrawn;
		}

		#endregion

		#region Nested type: NoParamDelegate

		/// <summary>
		/// Signature used to marshal RenderTable through Invoke.
		/// </summary>
		private delegate void NoParamDelegate();

		#endregion
	}
}
