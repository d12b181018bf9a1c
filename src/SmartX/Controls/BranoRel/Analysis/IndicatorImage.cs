/*
 * Pairs a loaded image with its path. GetFileName returns the text after the last backslash, so
 * "icons\\sma.png" gives "sma.png", and the whole string when there is no backslash.
 */
using System.Drawing;

namespace SmartX.Controls.BranoRel.Analysis
{
	internal class IndicatorImage
	{
		#region Поля
		private readonly string file;
		private readonly Image image;
		#endregion Поля

		#region Конструктор
		internal IndicatorImage(Image image, string file)
		{
			this.image = image;
			this.file = file;
		}
		#endregion Конструктор

		#region Атрибуты
		internal Image Image => image;

		internal string File => file;
		#endregion Атрибуты

		#region Функции
		internal string GetFileName()
		{
			var splitted = file.Split('\\');
			return splitted[splitted.Length - 1];
		}
		#endregion Функции
	}
}
