// Stand-in for the OpenOffice Calc host program as its UNO types (the cli_* assemblies): bootstrap
// gives a context whose Desktop loads spreadsheet documents (new, or an .xlsx file), each with its
// named sheets and their cells; storeToURL writes the document to a file as .xlsx.
using System;
using System.Collections.Generic;
using System.IO;
using Office;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.sheet;
using unoidl.com.sun.star.table;
using unoidl.com.sun.star.uno;

namespace uno
{
    public class Any
    {
        public Any(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}

namespace uno.util
{
    public static class Bootstrap
    {
        /// <summary>
        /// The context of the office (here the one in this process).
        /// </summary>
        public static XComponentContext bootstrap()
        {
            return new OfficeContext();
        }

        private sealed class OfficeContext : XComponentContext, XMultiServiceFactory
        {
            public XMultiServiceFactory getServiceManager() => this;

            public object createInstance(string serviceName)
            {
                return serviceName == "com.sun.star.frame.Desktop" ? new Desktop() : null;
            }
        }

        private sealed class Desktop : XComponentLoader
        {
            public XComponent loadComponentFromURL(string url, string targetFrameName, int searchFlags, PropertyValue[] arguments)
            {
                if (url == "private:factory/scalc")
                    return new SpreadsheetDocument(new BookData());
                return new SpreadsheetDocument(BookData.Load(SpreadsheetDocument.UrlToPath(url)));
            }
        }

        private sealed class SpreadsheetDocument : XSpreadsheetDocument, XStorable, XSpreadsheets
        {
            private readonly BookData book;

            internal SpreadsheetDocument(BookData book)
            {
                this.book = book;
                if (book.Sheets.Count == 0)
                    book.Sheets.Add(new SheetData("Sheet1"));
            }

            internal static string UrlToPath(string url)
            {
                if (!url.StartsWith("file:///", StringComparison.OrdinalIgnoreCase)) return url;
                string path = Uri.UnescapeDataString(url.Substring(8));
                return Path.DirectorySeparatorChar == '/' && !path.StartsWith("/") ? "/" + path : path;
            }

            public XSpreadsheets getSheets() => this;

            public bool hasByName(string name) => book.Sheets.Exists(s => s.Name == name);

            /// <summary>
            /// An unknown name throws ArgumentException here, unlike Calc, which throws
            /// NoSuchElementException.
            /// </summary>
            public Any getByName(string name)
            {
                var data = book.Sheets.Find(s => s.Name == name);
                if (data == null) throw new ArgumentException("No sheet " + name, nameof(name));
                return new Any(new Spreadsheet(data));
            }

            /// <summary>
            /// A name already in use is added as a second sheet here, unlike Calc, which throws
            /// ElementExistException.
            /// </summary>
            public void insertNewByName(string name, short position)
            {
                book.Sheets.Insert(Math.Max(0, Math.Min(position, book.Sheets.Count)), new SheetData(name));
            }

            /// <summary>
            /// The arguments, such as a filter name, are ignored and the file is always written as
            /// .xlsx, unlike Calc, which picks the format from the filter name.
            /// </summary>
            public void storeToURL(string url, PropertyValue[] arguments)
            {
                book.Save(UrlToPath(url));
            }
        }

        private sealed class Spreadsheet : XSpreadsheet
        {
            private readonly SheetData data;

            internal Spreadsheet(SheetData data)
            {
                this.data = data;
            }

            public XCell getCellByPosition(int column, int row) => new Cell(data, row + 1, column + 1);
        }

        private sealed class Cell : XCell
        {
            private readonly SheetData data;
            private readonly int row, column;

            internal Cell(SheetData data, int row, int column)
            {
                this.data = data;
                this.row = row;
                this.column = column;
            }

            public void setValue(double value) => data.SetCell(row, column, value);

            /// <summary>
            /// The formula is kept as plain text and never computed, unlike Calc, which evaluates a
            /// formula that begins with "=".
            /// </summary>
            public void setFormula(string formula) => data.SetCell(row, column, formula);
        }
    }
}

namespace unoidl.com.sun.star.uno
{
    public interface XComponentContext
    {
        XMultiServiceFactory getServiceManager();
    }
}

namespace unoidl.com.sun.star.lang
{
    public interface XMultiServiceFactory
    {
        object createInstance(string serviceName);
    }

    public interface XComponent
    {
    }
}

namespace unoidl.com.sun.star.beans
{
    public class PropertyValue
    {
        public string Name;
        public global::uno.Any Value;
    }
}

namespace unoidl.com.sun.star.frame
{
    public interface XComponentLoader
    {
        XComponent loadComponentFromURL(string url, string targetFrameName, int searchFlags, PropertyValue[] arguments);
    }

    public interface XStorable
    {
        void storeToURL(string url, PropertyValue[] arguments);
    }
}

namespace unoidl.com.sun.star.table
{
    public interface XCell
    {
        void setValue(double value);
        void setFormula(string formula);
    }
}

namespace unoidl.com.sun.star.sheet
{
    public interface XSpreadsheetDocument : XComponent
    {
        XSpreadsheets getSheets();
    }

    public interface XSpreadsheets
    {
        bool hasByName(string name);
        global::uno.Any getByName(string name);
        void insertNewByName(string name, short position);
    }

    public interface XSpreadsheet
    {
        XCell getCellByPosition(int column, int row);
    }
}
