/*
 * Holds the trading hot keys as one process-wide set of named actions, each with a default key
 * binding. The constructor collects the action fields by reflection. It then overrides their keys
 * from the serialized list kept in settings, matching them by name. ProcessKey receives
 * keystrokes, adds the modifiers currently held, and runs the first action whose binding matches.
 * Every action calls into the main form's trading panel.
 */
using PelteTra;
using PelraTro.Serialization;
using SmartAssembly.Attributes;
using SmartX.Controls;
using SmartX.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SmartX.Common
{
	public class HotKeyHandler
	{
		public static readonly HotKeyHandler Instance = new HotKeyHandler();
		
		public IEnumerable<HotKeyEvent> HotKeys { get { return hotKeys; } }
		private readonly List<HotKeyEvent> hotKeys = new List<HotKeyEvent>();

		/// <summary>
		/// Order actions take the trading panel's volume and fall back to the DefaultOrderAmount
		/// setting when it is below 1. A volume of 0 therefore sends the default amount. The other
		/// order actions below follow the same pattern.
		/// </summary>
		public readonly HotKeyEvent BuyMarket = new HotKeyEvent { Name = "BuyMarket",
			Description = "Buy Market", Key = Keys.F2, Method = () =>
				{
					var amount = Program.MainForm.TradingPanel.Volume;
					if (amount < 1)
						amount = Settings.Default.DefaultOrderAmount;
					return Program.MainForm.TradingPanel.OrderMarket(MyOrder.OrderAction.Buy, amount);
				} };
		public readonly HotKeyEvent SellMarket = new HotKeyEvent { Name = "SellMarket",
			Description = "Sell Market", Key = Keys.F6, Method = () =>
				{
					var amount = Program.MainForm.TradingPanel.Volume;
					if (amount < 1)
						amount = Settings.Default.DefaultOrderAmount;
					return Program.MainForm.TradingPanel.OrderMarket(MyOrder.OrderAction.Sell, amount);
				} };

		public readonly HotKeyEvent BuyLimit = new HotKeyEvent { Name = "BuyLimit",
			Description = "Buy Limit", Key = Keys.F1, Method = () =>
				{
					var amount = Program.MainForm.TradingPanel.Volume;
					if (amount < 1)
						amount = Settings.Default.DefaultOrderAmount;
					return Program.MainForm.TradingPanel.OrderLimit(MyOrder.OrderAction.Buy, amount);
				} };
		public readonly HotKeyEvent SellLimit = new HotKeyEvent { Name = "SellLimit",
			Description = "Sell Limit", Key = Keys.F5, Method = () =>
				{
					var amount = Program.MainForm.TradingPanel.Volume;
					if (amount < 1)
						amount = Settings.Default.DefaultOrderAmount;
					return Program.MainForm.TradingPanel.OrderLimit(MyOrder.OrderAction.Sell, amount);
				} };

		public readonly HotKeyEvent BuyBestBid = new HotKeyEvent { Name = "BuyBestBid",
			Description = "Buy Best Bid", Key = Keys.F3, Method = () =>
				{
					var amount = Program.MainForm.TradingPanel.Volume;
					if (amount < 1)
						amount = Settings.Default.DefaultOrderAmount;
					return Program.MainForm.TradingPanel.OrderBestBid(MyOrder.OrderAction.Buy, amount);
				} };
		/// <summary>
		/// Keys.None is the default for actions with no preset shortcut, and the user can bind one
		/// later through the saved settings.
		/// </summary>
		public readonly HotKeyEvent SellBestBid = new HotKeyEvent { Name = "SellBestBid",
			Description = "Sell Best Bid", Key = Keys.None, Method = () =>
				{
					var amount = Program.MainForm.TradingPanel.Volume;
					if (amount < 1)
						amount = Settings.Default.DefaultOrderAmount;
					return Program.MainForm.TradingPanel.OrderBestBid(MyOrder.OrderAction.Sell, amount);
				} };

		public readonly HotKeyEvent BuyBestAsk = new HotKeyEvent { Name = "BuyBestAsk",
			Description = "Buy Best Ask", Key = Keys.None, Method = () =>
				{
					var amount = Program.MainForm.TradingPanel.Volume;
					if (amount < 1)
						amount = Settings.Default.DefaultOrderAmount;
					return Program.MainForm.TradingPanel.OrderBestAsk(MyOrder.OrderAction.Buy, amount);
				} };
		public readonly HotKeyEvent SellBestAsk = new HotKeyEvent { Name = "SellBestAsk",
			Description = "Sell Best Ask", Key = Keys.F7, Method = () =>
				{
					var amount = Program.MainForm.TradingPanel.Volume;
					if (amount < 1)
						amount = Settings.Default.DefaultOrderAmount;
					return Program.MainForm.TradingPanel.OrderBestAsk(MyOrder.OrderAction.Sell, amount);
				} };

		/// <summary>
		/// Cancel and position actions pass the panel call's result straight through. A false
		/// result makes ProcessKey reinitialise the trading panel.
		/// </summary>
		public readonly HotKeyEvent CancelBuys = new HotKeyEvent { Name = "CancelBuys",
			Description = "Cancel Buy Orders", Key = Keys.F4, Method = () => Program.MainForm.TradingPanel.CancelBuys() };
		public readonly HotKeyEvent CancelSells = new HotKeyEvent { Name = "CancelSells",
			Description = "Cancel Sell Orders", Key = Keys.F8, Method = () => Program.MainForm.TradingPanel.CancelSells() };
		public readonly HotKeyEvent CancelLast = new HotKeyEvent { Name = "CancelLast",
			Description = "Cancel Last Order", Key = Keys.F12, Method = () => Program.MainForm.TradingPanel.CancelLast(true) };
		public readonly HotKeyEvent CancelAll = new HotKeyEvent { Name = "CancelAll",
			Description = "Cancel All Orders", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.CancelAll() };
		public readonly HotKeyEvent Move = new HotKeyEvent { Name = "Move",
			Description = "Move Order", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.MoveOrder() };
		public readonly HotKeyEvent Reverse = new HotKeyEvent { Name = "Reverse",
			Description = "Reverse Position", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.Reverse() };
		public readonly HotKeyEvent CloseBid = new HotKeyEvent { Name = "CloseBid",
			Description = "Close At Bid", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.CloseBid() };
		public readonly HotKeyEvent CloseAsk = new HotKeyEvent { Name = "CloseAsk",
			Description = "Close At Ask", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.CloseAsk() };
		public readonly HotKeyEvent TakeProfit = new HotKeyEvent { Name = "TakeProfit",
			Description = "Take Profit", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.TakeProfit() };
		public readonly HotKeyEvent StopLoss = new HotKeyEvent { Name = "StopLoss",
			Description = "Stop Loss", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.StopLoss() };
		public readonly HotKeyEvent TakeLoss = new HotKeyEvent { Name = "TakeLoss",
			Description = "Take Profit & Stop Loss", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.TakeLoss() };
		public readonly HotKeyEvent TrailStop = new HotKeyEvent { Name = "TrailStop",
			Description = "Trailing Stop", Key = Keys.None, Method = () => Program.MainForm.TradingPanel.TrailStop() };

		/// <summary>
		/// Field initializers have already run at this point, so reflection sees each action
		/// object. Instance is static and hotKeys is private, so only the action fields are
		/// collected.
		/// </summary>
		private HotKeyHandler()
		{
			foreach (var f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				hotKeys.Add(f.GetValue(this) as HotKeyEvent);

			if (string.IsNullOrEmpty(Settings.Default.HotKeysString))
				return;
			string error;
			// Saved bindings are matched by Name and only their Key is copied, so descriptions and
			// actions always come from this class. Saved names with no matching action are
			// ignored.
			var settings = Serializer.DeserializeFromString<List<HotKeyEvent>>(Settings.Default.HotKeysString, new[] { typeof(HotKeyEvent) }, out error);
			if (settings != null)
			{
				foreach (var hk in hotKeys)
					if (hk != null)
					{
						var restored = settings.SingleOrDefault(ev => ev.Name == hk.Name);
						if (restored != null)
							hk.Key = restored.Key;
					}
			}
			else if (!string.IsNullOrEmpty(error))
				Program.ShowAlertMessage(L.T("Не удалось загрузить список горячих клавиш! Подробности: ") + error, OutputIcon.Warning);
		}

		public bool ProcessKey(Keys key)
		{
			// Adds the modifiers held at this moment, so F2 pressed with Ctrl down becomes
			// Ctrl+F2. It then matches only a Ctrl+F2 binding, not plain F2.
			key = key | Control.ModifierKeys;
			// With hot keys turned off in settings, nothing runs and the result is false, the same
			// as for an unmatched key.
			if (!Settings.Default.UseHotKeys)
				return false;
			// The first matching action wins, and the key is reported as handled even when the
			// action returned false.
			foreach (var hk in hotKeys)
				if (key == hk.Key)
				{
					if(!hk.Method())
						Program.MainForm.InitTradingPanel();
					Program.MainForm.ShowAlertMessage(string.Format("HotKey pressed: '{0}'", hk.Description), OutputIcon.Info);
					return true;
				}
			return false;
		}
	}

	/// <summary>
	/// One bindable action. Name matches saved bindings to actions, and Key is the shortcut
	/// including modifiers. Method's boolean result is what ProcessKey checks before reinitialising
	/// the trading panel.
	/// </summary>
	[DoNotPruneType]
	[DoNotObfuscate]
	[DoNotObfuscateControlFlow]
	[Serializable]
	public class HotKeyEvent
	{
		public string Name;
		public string Description;
		public Keys Key;
		internal HotKeyCallback Method;
	}
}
