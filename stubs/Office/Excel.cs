// Stand-in for the Excel host program as its interop types (Microsoft.Office.Interop.Excel): an
// application with its open books, each with its sheets and their cells; SaveAs and Save write the
// book to its file as .xlsx, Open reads one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Office;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        public bool Visible { get; set; }

        /// <summary>
        /// Handle of the running instance (never 0 while it runs).
        /// </summary>
        public int Hinstance => GetHashCode() | 1;
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks : IEnumerable
    {
        private readonly Application application;
        private readonly List<Workbook> books = new List<Workbook>();

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public int Count => books.Count;

        /// <summary>
        /// A book by its number (from 1) or name.
        /// </summary>
        public Workbook this[object index] => index is string name ? books.Find(b => b.Name == name) : books[Convert.ToInt32(index) - 1];

        public Workbook Add(object template)
        {
            var book = new Workbook(application, new BookData(), null, "Book" + (books.Count + 1));
            book.Data.Sheets.Add(new SheetData("Sheet1"));
            books.Add(book);
            return book;
        }

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            string path = Path.GetFullPath(Filename);
            var book = new Workbook(application, BookData.Load(path), path, Path.GetFileName(path));
            books.Add(book);
            return book;
        }

        public IEnumerator GetEnumerator() => books.GetEnumerator();
    }

    public class Workbook
    {
        internal Workbook(Application application, BookData data, string fullName, string name)
        {
            Application = application;
            Data = data;
            FullName = fullName ?? name;
            Name = name;
            Worksheets = new Sheets(this);
        }

        public Application Application { get; }

        internal BookData Data { get; }

        public string FullName { get; private set; }

        public string Name { get; private set; }

        public Sheets Worksheets { get; }

        public Sheets Sheets => Worksheets;

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            string path = Path.GetFullPath((string)Filename);
            Data.Save(path);
            FullName = path;
            Name = Path.GetFileName(path);
        }

        /// <summary>
        /// Writes the book to its file (a new book never saved keeps its name as file name).
        /// </summary>
        public void Save()
        {
            Data.Save(FullName);
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook book;
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal Sheets(Workbook book)
        {
            this.book = book;
            foreach (var data in book.Data.Sheets)
                sheets.Add(new Worksheet(book, data));
        }

        public int Count => sheets.Count;

        /// <summary>
        /// A sheet by its number (from 1) or name.
        /// </summary>
        public object this[object index] => index is string name ? sheets.Find(s => s.Name == name) : sheets[Convert.ToInt32(index) - 1];

        /// <summary>
        /// A new sheet, before the first one unless After is given (as Excel does).
        /// </summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            var data = new SheetData("Sheet" + (sheets.Count + 1));
            var sheet = new Worksheet(book, data);
            int position = After is Worksheet after ? sheets.IndexOf(after) + 1 : Before is Worksheet before ? sheets.IndexOf(before) : 0;
            position = Math.Max(0, Math.Min(position, sheets.Count));
            sheets.Insert(position, sheet);
            book.Data.Sheets.Insert(position, data);
            return sheet;
        }

        public IEnumerator GetEnumerator() => sheets.GetEnumerator();
    }

    public class Worksheet
    {
        private readonly SheetData data;

        internal Worksheet(Workbook book, SheetData data)
        {
            Parent = book;
            this.data = data;
            Cells = new Range(data, 1, 1);
        }

        public Workbook Parent { get; }

        public string Name
        {
            get => data.Name;
            set => data.Name = value;
        }

        /// <summary>
        /// All cells; Cells[row, column] is one cell (from 1).
        /// </summary>
        public Range Cells { get; }
    }

    public class Range
    {
        private readonly SheetData data;

        internal Range(SheetData data, int row, int column)
        {
            this.data = data;
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }

        /// <summary>
        /// The cell at row and column counted from this one (from 1); setting it sets its value.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get => new Range(data, Row + Convert.ToInt32(RowIndex) - 1, Column + Convert.ToInt32(ColumnIndex) - 1);
            set => ((Range)this[RowIndex, ColumnIndex]).Value2 = value is Range range ? range.Value2 : value;
        }

        public object Value2
        {
            get => data.GetCell(Row, Column);
            set => data.SetCell(Row, Column, value);
        }
    }
}
