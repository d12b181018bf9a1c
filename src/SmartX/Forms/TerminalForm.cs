using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Nevron.UI.WinForm.Controls;

using SmartX.Common;

namespace SmartX.Forms
{
	/// <summary>
	/// Базовый класс для всех окон Terminal Plus.
	/// Производит установку параметров окон в соответствии с централизованной настройкой
	///	(например: размер шрифта, цветовая схема и пр.)
	/// </summary>
	public class TerminalForm : Form, ICultureListener
	{
		public TerminalForm()
		{
			AutoScaleMode = AutoScaleMode.None;
			BackColor = NUIManager.Palette.Control;
			NUIManager.GlobalPaletteChange += NUIManager_GlobalPaletteChange;
			Font = new Font(Font.FontFamily, DefaultFontSize);

			L.CultureChanged += OnCultureChanged;
		}

		private void NUIManager_GlobalPaletteChange(object sender, EventArgs e)
		{
			this.BackColor = NUIManager.Palette.Control;
			this.Palette = NUIManager.Palette;
			this.OnApplyPalette(NUIManager.Palette);
		}

		private void OnCultureChanged(object sender, EventArgs e)
		{
			SetCulture(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			// The handlers are on static events; unsubscribing here keeps disposed forms from
			// being held and called.
			NUIManager.GlobalPaletteChange -= NUIManager_GlobalPaletteChange;
			L.CultureChanged -= OnCultureChanged;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Установить стандартный шрифт в элемент заголовка группы
		/// </summary>
		/// <param name="gc"></param>
		public static void SetFontSize(NGrouper gc)
		{
			gc.HeaderItem.Style.FontInfo = new Nevron.UI.NThemeFontInfo(gc.HeaderItem.Style.FontInfo.Name, DefaultFontSize, gc.HeaderItem.Style.FontInfo.Style);
		}
		/// <summary>
		/// Обработка события OnLoad
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// CenterParent windows are staggered on the main window's screen rather than centred.
			if (StartPosition == FormStartPosition.CenterParent)
			{
				SetFormDefaultLocation(this);
			}

			this.Palette = NUIManager.Palette;
			ControlExt.LetLowLabelsDraw(this);
			
			base.OnLoad(e);
		}

		/// <summary>
		/// Получение коэффициента масштабирования
		/// </summary>
		/// <returns></returns>
		private static float GetScaleFactor()
		{
			Graphics graph = null;
			try
			{
				graph = Graphics.FromHwnd(IntPtr.Zero);
				return graph.DpiX / 96F; //коэффициент отношения размера текущего разрешения экрана к стандартному 96dpi
			}
			catch
			{
				// If the screen DPI cannot be read, sizes are left unscaled.
				return 1f;
			}
			finally
			{
				if (graph != null)
					graph.Dispose();
			}
		}
		/// <summary>
		/// Обрабочик применения новой палитры
		/// </summary>
		/// <param name="palette"></param>
		protected virtual void OnApplyPalette(NPalette palette)
		{
		}
		static int locationIndent = 40;
		internal static System.Drawing.Point GetFormPrefferedLocation(Point p)
		{
			System.Drawing.Rectangle maxRect = TerminalForm.GetMaxScreenBounds();
			// A point outside the union of all screens, less a 10-pixel margin at the top-left and
			// 25 at the bottom-right, is moved to 25,25 on the primary screen.
			if (p.X < maxRect.Left - 10 || p.Y < maxRect.Top - 10 || p.X > maxRect.Right - 25 || p.Y > maxRect.Bottom - 25)
				p = new Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Left + 25, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Top + 25);
			return p;
		}

		#region Интерфейс ICultureListener

		/// <summary>
		/// Установка культуры приложения
		/// </summary>
		public void SetCulture(object sender, EventArgs e)
		{
			// The form itself is localized without recursion, then each direct child with its
			// subtree.
			L.LocalizeControl(this, false);

			foreach (Control c in this.Controls) //проверка контролов
				L.LocalizeControl(c, true);
		}

		#endregion

		#region Вызов в потоке окна

		/// <summary>
		/// Runs the action on this window's thread: at once when called there, otherwise queued
		/// without waiting. A window that is closed or has no handle yet drops a queued call.
		/// </summary>
		public void TryInvoke(Action action)
		{
			TryInvoke((Delegate)action);
		}

		public void TryInvoke(Delegate method, params object[] args)
		{
			if (IsDisposed)
				return;
			if (!InvokeRequired)
			{
				if (method is Action action)
					action();
				else
					method.DynamicInvoke(args);
				return;
			}
			try
			{
				BeginInvoke(method, args);
			}
			catch (InvalidOperationException)
			{
				// The handle was destroyed between the check and the call.
			}
		}

		#endregion

		#region Private Static Methods

		internal static Rectangle GetMaxScreenBounds()
		{ 
			// Starting from 0,0 to 1024x768 means the result always covers that area, even with no
			// screens or only screens at negative coordinates.
			int minX = 0, maxX = 1024, minY = 0, maxY = 768;

			Screen[] screens = Screen.AllScreens;
			foreach (Screen screen in screens)
			{
				Rectangle workingArea = screen.Bounds;
				minX = Math.Min(minX, workingArea.Left);
				maxX = Math.Max(maxX, workingArea.Right);
				minY = Math.Min(minY, workingArea.Top);
				maxY = Math.Max(maxY, workingArea.Bottom);
			}
			return new Rectangle(minX, minY, maxX - minX, maxY - minY);
		}

		#endregion

		#region Public Static Methods
		internal static bool SetFormDefaultLocation(Form form)
		{
			try
			{
				Screen mainScreen = Screen.FromControl(Program.MainForm);
				form.StartPosition = FormStartPosition.Manual;
				form.Location = new Point(mainScreen.Bounds.Left + locationIndent, mainScreen.Bounds.Top + locationIndent);
				// Each staggered window moves 20 pixels further; after 140 the offset wraps to 40,
				// so it cycles through 40, 60, ..., 140.
				locationIndent += 20;
				if (locationIndent > 140)
					locationIndent = 40;
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Read once when the type initializes, so a DPI change after that is not picked up by
		/// ScaleFactor, DefaultFontSize or ComputeSize.
		/// </summary>
		private static readonly float scaleFactor = GetScaleFactor();
		/// <summary>
		/// Масштабный фактор
		/// </summary>
		public static float ScaleFactor
		{
			get
			{
				return scaleFactor;
			}
		}

		/// <summary>
		/// Размер шрифта
		/// </summary>
		public static float DefaultFontSize
		{
			get
			{
				return ComputeSize(8.25f);
			}
		}

		/// <summary>
		/// Палитра оформления
		/// </summary>
		public NPalette Palette
		{
			get
			{
				return NUIManager.Palette;
			}
			set
			{
				//само последовательное применение палитры нужно для возможности переопределения применения палитры через OnApplyPalette
				foreach (Control c in this.Controls)
					NUIManager.ApplyPalette(c);
			}
		}
		#endregion

		#region Public Static Methods
		/// <summary>
		/// Приведение размера шрифта согласно коэффициенту масштабирования
		/// </summary>
		/// <param name="normalSize">Размер шрифта (как должно выглядеть в проекте)</param>
		public static float ComputeSize(float normalSize)
		{
			// Rounds to quarter points after dividing by the DPI factor: 8.25 at 96 dpi (factor 1)
			// stays 8.25; at 144 dpi (factor 1.5) 8.25*4/1.5 = 22, so 5.5.
			return (int)Math.Round(normalSize * 4f / scaleFactor) * 0.25f;
		}
		#endregion
	}

	/// <summary>
	/// Form для открытия диалоговых окон с возможностью локализации
	/// </summary>
	public class frmDialog : TerminalForm
	{
		static int dlgCnt;
		public static bool IsDialog
		{
			get { return dlgCnt > 0; }
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Counted only after the base load has run, so IsDialog turns true once the dialog has
			// loaded.
			System.Threading.Interlocked.Increment(ref dlgCnt);
		}
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			System.Threading.Interlocked.Decrement(ref dlgCnt);
			// Keeps the counter from going below zero when more closes than loads are seen.
			if (dlgCnt < 0)
				System.Threading.Interlocked.Exchange(ref dlgCnt, 0);
		}
	}
}
