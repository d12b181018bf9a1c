/*
 * Shares one Excel automation instance across the program. CreateExcel attaches to a running Excel
 * or starts a new one. It caches the instance and queues a background poll that clears the cache
 * once the instance stops answering. The other methods call CreateExcel first. Workbooks are
 * looked up by full path and sheets by name before new ones are added.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace SmartX.Common
{
	internal static class ExcelInstance
	{
		private static Application excel;

		public static Application CreateExcel()
		{
			if (excel != null)
				return excel;

			try
			{
				// Throws when no Excel is running, and the catch turns that into null so that a
				// new instance is started below.
				excel = (Application) Marshal2.GetActiveObject("Excel.Application");
			}
			catch
			{
				excel = null;
			}

			if (excel == null)
			{
				try
				{
					excel = new ApplicationClass();
				}
				catch
				{
					UnmanagedMethods.ShowMessage(L.T("Excel не установлен либо вы используете не совместимую с терминалом версию"), L.T("Ошибка экспорта"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
			}

			// Polls every 500 ms, and the loop ends only when reading Hinstance throws, as it does
			// once Excel has closed. The cache is then cleared so the next call reconnects. A poll
			// is queued only on calls that found the cache empty.
			ThreadPool.QueueUserWorkItem(state =>
			{
				try
				{
					while (true)
					{
						Thread.Sleep(500);
						if (excel.Hinstance == 0)
							continue;
					}
				}
				catch
				{
					excel = null;
				}
			});
			return excel;
		}

		public static string[] GetOpenedBooks()
		{
			var xl = CreateExcel();
			if (xl == null)
				return null;

			var count = xl.Workbooks.Count;
			if (count < 1)
				return new string[0];
			var result = new string[count];
			for (var i = 0; i < count; i++)
			{
				// Excel collections are 1-based, hence i + 1.
				var book = xl.Workbooks[i + 1];
				result[i] = book.FullName;
			}
			return result;
		}

		public static void SetVisible()
		{
			var xl = CreateExcel();
			if (xl != null)
				xl.Visible = true;
		}

		public static Workbook CreateNewWorkbook()
		{
			var xl = CreateExcel();
			if (xl == null)
				return null;
			var book = xl.Workbooks.Add(Type.Missing);
			return book;
		}

		public static Workbook GetOrCreateWorkbook(string filename)
		{
			try
			{
				var xl = CreateExcel();
				var count = xl.Workbooks.Count;
				if (count > 0)
					for (var i = 0; i < count; i++)
					{
						var book = xl.Workbooks[i + 1];
						if (book.FullName == filename)
							return book;
					}

				// A workbook not open in this Excel is opened from disk if the file exists.
				// Otherwise a new workbook is saved under that path when its folder exists. A
				// missing folder, or any exception along the way, gives null.
				if (File.Exists(filename))
					return xl.Workbooks.Open(filename, Type.Missing, Type.Missing, Type.Missing,
					                         Type.Missing, Type.Missing, Type.Missing, Type.Missing,
					                         Type.Missing, Type.Missing, Type.Missing, Type.Missing,
					                         Type.Missing, Type.Missing, Type.Missing);

				var finfo = new FileInfo(filename);
				if (finfo.Directory.Exists)
				{
					var result =  xl.Workbooks.Add(Type.Missing);
					result.SaveAs(filename, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
					return result;
				}
			}
			catch
			{
			}

			return null;
		}

		public static Worksheet GetOrCreateWorksheet(string sheetname, Workbook book)
		{
			var count = book.Worksheets.Count;
			if (count > 0)
				for (var i = 0; i < count; i++)
				{
					var sheet = (Worksheet) book.Worksheets[i + 1];
					if (sheet.Name == sheetname)
						return sheet;
				}

			// When no sheet has that name, a sheet is added at Excel's default place, before the
			// active sheet, and then renamed.
			var result = (Worksheet) book.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
			result.Name = sheetname;
			return result;
		}
	}

	/// <summary>
	/// The running instance of a program by its ProgID, from the system's table of running
	/// objects (COM); throws where there is none.
	/// </summary>
	internal static class Marshal2
	{
		internal static object GetActiveObject(string progId)
		{
			return System.Runtime.InteropServices.Marshal.GetActiveObject(progId);
		}
	}
}
