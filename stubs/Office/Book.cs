// Stand-in for the spreadsheet host programs (Excel, OpenOffice Calc): the book both hosts' types
// keep their sheets in, and its .xlsx form (a zip of SpreadsheetML parts, numbers as numbers and
// everything else as inline text) for saving a book to a file and opening it again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Office
{
    /// <summary>
    /// One sheet: its name and its cells by row and column (both from 1).
    /// </summary>
    public class SheetData
    {
        public SheetData(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public SortedDictionary<int, SortedDictionary<int, object>> Rows { get; } = new SortedDictionary<int, SortedDictionary<int, object>>();

        public object GetCell(int row, int column)
        {
            return Rows.TryGetValue(row, out var cells) && cells.TryGetValue(column, out var value) ? value : null;
        }

        public void SetCell(int row, int column, object value)
        {
            if (row < 1 || column < 1) throw new ArgumentOutOfRangeException(row < 1 ? nameof(row) : nameof(column));
            if (!Rows.TryGetValue(row, out var cells))
                Rows[row] = cells = new SortedDictionary<int, object>();
            if (value == null || value is string s && s.Length == 0)
                cells.Remove(column);
            else
                cells[column] = value;
        }
    }

    /// <summary>
    /// A book: its sheets in order.
    /// </summary>
    public class BookData
    {
        public List<SheetData> Sheets { get; } = new List<SheetData>();

        private static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace PackageRel = "http://schemas.openxmlformats.org/package/2006/relationships";

        public static string ColumnName(int column)
        {
            var name = new StringBuilder();
            for (; column > 0; column = (column - 1) / 26)
                name.Insert(0, (char)('A' + (column - 1) % 26));
            return name.ToString();
        }

        private static void ParseReference(string reference, out int row, out int column)
        {
            column = 0;
            int i = 0;
            for (; i < reference.Length && char.IsLetter(reference[i]); i++)
                column = column * 26 + (char.ToUpperInvariant(reference[i]) - 'A' + 1);
            row = int.Parse(reference.Substring(i), CultureInfo.InvariantCulture);
        }

        private static bool IsNumber(object value, out double number)
        {
            switch (value)
            {
                case double d: number = d; return true;
                case float f: number = f; return true;
                case decimal m: number = (double)m; return true;
                case int n: number = n; return true;
                case long l: number = l; return true;
                case short s: number = s; return true;
                default: number = 0; return false;
            }
        }

        /// <summary>
        /// Writes the book as an .xlsx file.
        /// </summary>
        public void Save(string fileName)
        {
            if (Sheets.Count == 0) Sheets.Add(new SheetData("Sheet1"));
            using (var stream = File.Create(fileName))
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                XNamespace ct = "http://schemas.openxmlformats.org/package/2006/content-types";
                var types = new XElement(ct + "Types",
                    new XElement(ct + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                    new XElement(ct + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                    new XElement(ct + "Override", new XAttribute("PartName", "/xl/workbook.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml")));
                for (int i = 1; i <= Sheets.Count; i++)
                    types.Add(new XElement(ct + "Override", new XAttribute("PartName", "/xl/worksheets/sheet" + i + ".xml"),
                        new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml")));
                Write(zip, "[Content_Types].xml", types);
                Write(zip, "_rels/.rels", new XElement(PackageRel + "Relationships",
                    new XElement(PackageRel + "Relationship", new XAttribute("Id", "rId1"), new XAttribute("Target", "xl/workbook.xml"),
                        new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"))));
                var sheets = new XElement(Main + "sheets");
                var rels = new XElement(PackageRel + "Relationships");
                for (int i = 1; i <= Sheets.Count; i++)
                {
                    sheets.Add(new XElement(Main + "sheet", new XAttribute("name", Sheets[i - 1].Name), new XAttribute("sheetId", i), new XAttribute(Rel + "id", "rId" + i)));
                    rels.Add(new XElement(PackageRel + "Relationship", new XAttribute("Id", "rId" + i), new XAttribute("Target", "worksheets/sheet" + i + ".xml"),
                        new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet")));
                }
                Write(zip, "xl/workbook.xml", new XElement(Main + "workbook", new XAttribute(XNamespace.Xmlns + "r", Rel), sheets));
                Write(zip, "xl/_rels/workbook.xml.rels", rels);
                for (int i = 1; i <= Sheets.Count; i++)
                {
                    var data = new XElement(Main + "sheetData");
                    foreach (var row in Sheets[i - 1].Rows.Where(r => r.Value.Count > 0))
                    {
                        var rowElement = new XElement(Main + "row", new XAttribute("r", row.Key));
                        foreach (var cell in row.Value)
                        {
                            string reference = ColumnName(cell.Key) + row.Key;
                            // Every value that is not one of these number types is written as
                            // inline text. A string starting with "=" therefore stays text and is
                            // never computed, a bool is written as its text, and a DateTime as its
                            // text in the current culture. Excel instead keeps these as a formula,
                            // a boolean cell and a date serial number.
                            rowElement.Add(IsNumber(cell.Value, out double number)
                                ? new XElement(Main + "c", new XAttribute("r", reference), new XElement(Main + "v", number.ToString("R", CultureInfo.InvariantCulture)))
                                : new XElement(Main + "c", new XAttribute("r", reference), new XAttribute("t", "inlineStr"),
                                    new XElement(Main + "is", new XElement(Main + "t", Convert.ToString(cell.Value, CultureInfo.CurrentCulture)))));
                        }
                        data.Add(rowElement);
                    }
                    Write(zip, "xl/worksheets/sheet" + i + ".xml", new XElement(Main + "worksheet", data));
                }
            }
        }

        private static void Write(ZipArchive zip, string name, XElement root)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), root).Save(writer);
        }

        /// <summary>
        /// Reads an .xlsx file: its sheets with their numbers and texts (shared or inline).
        /// </summary>
        public static BookData Load(string fileName)
        {
            var book = new BookData();
            using (var zip = ZipFile.OpenRead(fileName))
            {
                var shared = new List<string>();
                var sharedEntry = zip.GetEntry("xl/sharedStrings.xml");
                if (sharedEntry != null)
                    shared.AddRange(Read(sharedEntry).Descendants(Main + "si").Select(si => string.Concat(si.Descendants(Main + "t").Select(t => t.Value))));
                var rels = Read(zip.GetEntry("xl/_rels/workbook.xml.rels")).Elements(PackageRel + "Relationship")
                    .ToDictionary(r => (string)r.Attribute("Id"), r => (string)r.Attribute("Target"));
                foreach (var sheet in Read(zip.GetEntry("xl/workbook.xml")).Descendants(Main + "sheet"))
                {
                    var data = new SheetData((string)sheet.Attribute("name"));
                    book.Sheets.Add(data);
                    string target = rels[(string)sheet.Attribute(Rel + "id")].TrimStart('/');
                    var entry = zip.GetEntry(target.StartsWith("xl/") ? target : "xl/" + target);
                    if (entry == null) continue;
                    foreach (var cell in Read(entry).Descendants(Main + "c"))
                    {
                        ParseReference((string)cell.Attribute("r"), out int row, out int column);
                        string type = (string)cell.Attribute("t");
                        string v = (string)cell.Element(Main + "v");
                        object value;
                        if (type == "inlineStr") value = string.Concat(cell.Descendants(Main + "t").Select(t => t.Value));
                        else if (type == "s") value = shared[int.Parse(v, CultureInfo.InvariantCulture)];
                        else if (type == "str" || type == "b") value = v;
                        else value = v == null ? null : (object)double.Parse(v, CultureInfo.InvariantCulture);
                        data.SetCell(row, column, value);
                    }
                }
            }
            return book;
        }

        private static XElement Read(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
                return XDocument.Load(stream).Root;
        }
    }
}
