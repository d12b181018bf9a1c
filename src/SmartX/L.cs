/*
 * Localizes the UI through a loaded string dictionary. The static constructor loads the dictionary
 * from the startup folder and applies the saved language, detecting one when the setting is -1.
 * SetLanguage switches the language, notifies CultureChanged listeners and saves the chosen id.
 */
using PelraTro.Lang;
using SmartX.Properties;
using System;
using System.Globalization;
using System.Windows.Forms;
using JetBrains.Annotations;
using ICultureListener = SmartX.Common.ICultureListener;

namespace SmartX
{
	public static class L
	{
		static L()
		{
			LangLoader.LoadLangDictionary(VocPath);
			var langId = Settings.Default.LangId;
			if (langId == -1)
				langId = LangLoader.DetectLanguage();
			SetLanguage(langId);
		}
		
		[NotNull]
		private static string VocPath
		{
			get { return Application.StartupPath + System.IO.Path.DirectorySeparatorChar; }
		}

		public static event EventHandler CultureChanged;

		[UsedImplicitly]
		internal static void SetLanguage(int langId, bool refresh = false)
		{
			// When the language is already active, nothing is raised or saved unless refresh is
			// set.
			if (langId == LangLoader.LanguageId && !refresh)
				return;

			try
			{
				LangLoader.SetLanguage(langId);
			}
			catch
			{
				// A language that fails to load falls back to id 0, which GetCurrentCulture maps
				// to ru-RU.
				LangLoader.SetLanguage(0);
			}

			if (CultureChanged != null)
			{
				try
				{
					// A listener's exception is shown as a warning and does not stop the id from
					// being saved below.
					CultureChanged(Program.MainForm, EventArgs.Empty);
				}
				catch (Exception e)
				{
					Program.ShowAlertMessage(e.Message, Controls.OutputIcon.Warning);
				}
			}
			Settings.Default.LangId = LangLoader.LanguageId;
			Settings.Default.Save();
		}

		public static string T(string text)
		{
			return LangLoader.T(text);
		}

		public static void LocalizeControl(Control c, bool checkCultureListener)
		{
			// Controls that handle culture themselves are left to do so. Others rerun a private
			// InitializeComponent2 by reflection, if they declare one.
			if (checkCultureListener && c is ICultureListener)
			{
				((ICultureListener)c).SetCulture(c, EventArgs.Empty);
				return;
			}
			var method = c.GetType().GetMethod("InitializeComponent2", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (method != null)
				method.Invoke(c, new object[0]);
		}

		public static CultureInfo GetCurrentCulture()
		{
			if (LangLoader.LanguageId == 0)
				return new CultureInfo("ru-RU");
			return new CultureInfo("en-US");
		}
	}
}
