// A stand-in for Excel (a host program reached through COM, which can't run here). It keeps
// worksheets of cells in memory and has only the members that CustomGrid's ExcelClass calls.
// Setting Visible to true stands for Excel's window appearing: the active sheet's used range is
// written to standard output, one row a line, cells separated by a tab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet }

    public enum XlPlatform { xlWindows }

    public class Application
    {
        /// <summary>The most recently created instance, as asking the system for the running Excel.</summary>
        public static Application Running { get; private set; }

        public Application()
        {
            Workbooks = new Workbooks(this);
            Running = this;
        }

        public Workbooks Workbooks { get; }
        public Worksheet ActiveSheet => Workbooks.List.LastOrDefault()?.Worksheets[1];
        public dynamic Selection { get; internal set; }
        public Range Cells => ActiveSheet.Cells;
        public Range Rows => ActiveSheet.Cells.Rows;
        public Range Range => ActiveSheet.Range;

        private bool visible;
        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                if (!value || ActiveSheet == null) return;
                Range used = ActiveSheet.UsedRange;
                for (int r = 1; r <= used.Rows.Count; r++)
                    Console.WriteLine(string.Join("\t", Enumerable.Range(1, used.Columns.Count).Select(c => Convert.ToString(((Range)used[r, c]).Value2))));
            }
        }

        public void Quit() => Workbooks.List.Clear();
    }

    public class Workbooks
    {
        private readonly Application application;
        internal readonly List<Workbook> List = new List<Workbook>();

        internal Workbooks(Application application) => this.application = application;

        /// <summary>
        /// The template is ignored and each new workbook gets one sheet. Excel gives one sheet only
        /// for xlWBATWorksheet, and otherwise the number set in its options.
        /// </summary>
        public Workbook Add(object template = null)
        {
            var book = new Workbook(this);
            book.Worksheets.Add(new Worksheet(application, "Arkusz1"));
            List.Add(book);
            return book;
        }

        /// <summary>Reads a delimited text file into one worksheet named after the file.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            char delimiter = Delimiter is string d && d.Length > 0 ? d[0] : ';';
            var sheet = new Worksheet(application, Path.GetFileNameWithoutExtension(Filename));
            string text = File.ReadAllText(Filename, Encoding.Default);
            int row = 1, col = 1;
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                // Every field is stored as a string here, whereas Excel turns numeric text from a
                // CSV into numbers. All Open arguments except Filename and Delimiter are ignored.
                char c = i < text.Length ? text[i] : '\n';
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == delimiter || c == '\n')
                {
                    if (field.Length > 0) sheet.Cells[row, col] = field.ToString();
                    field.Clear();
                    if (c == delimiter) col++;
                    else { row++; col = 1; }
                }
                else if (c != '\r') field.Append(c);
            }
            var book = new Workbook(this);
            book.Worksheets.Add(sheet);
            List.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        private readonly Workbooks workbooks;

        internal Workbook(Workbooks workbooks) => this.workbooks = workbooks;

        public Sheets Worksheets { get; } = new Sheets();
        public Sheets Sheets => Worksheets;

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null) => workbooks.List.Remove(this);
    }

    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> list = new List<Worksheet>();

        internal void Add(Worksheet sheet) => list.Add(sheet);

        /// <summary>By 1-based number or by name.</summary>
        public Worksheet this[object index] => index is string name ? list.First(s => s.Name == name) : list[Convert.ToInt32(index) - 1];

        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Worksheet
    {
        public const int MaxRows = 1048576, MaxColumns = 16384;

        internal readonly Application Application;
        internal readonly Dictionary<(int, int), object> Values = new Dictionary<(int, int), object>();
        /// <summary>Formats in the order they were set: the last one that covers a cell holds.</summary>
        internal readonly List<(Range Area, string Name, object Value)> Formats = new List<(Range, string, object)>();

        internal Worksheet(Application application, string name)
        {
            Application = application;
            Name = name;
        }

        public string Name { get; set; }
        public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns);
        public Range Range => Cells;

        public Range UsedRange => Values.Count == 0 ? new Range(this, 1, 1, 1, 1)
            : new Range(this, Values.Keys.Min(k => k.Item1), Values.Keys.Min(k => k.Item2), Values.Keys.Max(k => k.Item1), Values.Keys.Max(k => k.Item2));
    }

    public class Range
    {
        private enum Counting { Cells, Rows, Columns }

        private readonly Worksheet sheet;
        private readonly int row1, column1, row2, column2;
        private readonly Counting counts;

        internal Range(Worksheet sheet, int row1, int column1, int row2, int column2)
            : this(sheet, row1, column1, row2, column2, Counting.Cells) { }

        private Range(Worksheet sheet, int row1, int column1, int row2, int column2, Counting counts)
        {
            this.sheet = sheet;
            this.row1 = row1;
            this.column1 = column1;
            this.row2 = row2;
            this.column2 = column2;
            this.counts = counts;
        }

        public Range Cells => new Range(sheet, row1, column1, row2, column2);
        public Range Rows => new Range(sheet, row1, column1, row2, column2, Counting.Rows);
        public Range Columns => new Range(sheet, row1, column1, row2, column2, Counting.Columns);
        public Range EntireColumn => new Range(sheet, 1, column1, Worksheet.MaxRows, column2);

        public int Count => counts == Counting.Rows ? row2 - row1 + 1
            : counts == Counting.Columns ? column2 - column1 + 1 : (row2 - row1 + 1) * (column2 - column1 + 1);

        /// <summary>
        /// [row, column] counted from 1 at this range's top-left cell; [n] the n-th cell, row by row;
        /// ["A2:AB6"], ["1:1"] or ["A1"] an A1 reference, also counted from the top-left cell.
        /// Assigning sets the value of the cell or range.
        /// </summary>
        public dynamic this[object cell1, object cell2 = null]
        {
            get
            {
                if (cell1 is string reference)
                    return Reference(reference);
                if (cell2 == null || cell2 is System.Reflection.Missing)
                {
                    int width = column2 - column1 + 1, n = Convert.ToInt32(cell1) - 1;
                    cell2 = (n % width + width) % width + 1;
                    cell1 = (int)Math.Floor((double)n / width) + 1;
                }
                int r = row1 + Convert.ToInt32(cell1) - 1, c = column1 + Convert.ToInt32(cell2) - 1;
                return new Range(sheet, r, c, r, c);
            }
            set { ((Range)this[cell1, cell2]).Value2 = value; }
        }

        private Range Reference(string reference)
        {
            int[] corners = new int[4];
            string[] parts = reference.ToUpperInvariant().Split(':');
            for (int p = 0; p < 2; p++)
            {
                Match m = Regex.Match(parts[Math.Min(p, parts.Length - 1)].Replace("$", ""), "^([A-Z]*)([0-9]*)$");
                if (!m.Success) throw new ArgumentException("Zły adres: " + reference);
                int column = m.Groups[1].Value.Aggregate(0, (sum, letter) => sum * 26 + letter - 'A' + 1);
                corners[p * 2] = m.Groups[2].Value.Length > 0 ? int.Parse(m.Groups[2].Value) : p == 0 ? 1 : Worksheet.MaxRows;
                corners[p * 2 + 1] = column > 0 ? column : p == 0 ? 1 : Worksheet.MaxColumns;
            }
            return new Range(sheet, row1 + corners[0] - 1, column1 + corners[1] - 1, row1 + corners[2] - 1, column1 + corners[3] - 1);
        }

        /// <summary>
        /// Reads the top-left cell. Setting an object[,] fills the range from the array's top-left
        /// part; any other value goes into every cell of the range.
        /// </summary>
        public object Value2
        {
            // A range of several cells gives only its top-left value here; Excel gives a 1-based
            // object[,] of all its cells.
            get => sheet.Values.TryGetValue((row1, column1), out object value) ? value : null;
            set
            {
                var array = value as object[,];
                // When the array is smaller than the range, the extra cells are left as they were,
                // whereas Excel fills them with #N/A.
                int rows = array == null ? row2 - row1 + 1 : Math.Min(row2 - row1 + 1, array.GetLength(0));
                int columns = array == null ? column2 - column1 + 1 : Math.Min(column2 - column1 + 1, array.GetLength(1));
                for (int r = 0; r < rows; r++)
                    for (int c = 0; c < columns; c++)
                    {
                        object v = array == null ? value : array[r, c];
                        if (v == null) sheet.Values.Remove((row1 + r, column1 + c));
                        else sheet.Values[(row1 + r, column1 + c)] = v;
                    }
            }
        }

        /// <summary>
        /// Value and Value2 are the same here; in Excel, Value gives dates as DateTime and currency
        /// as decimal, where Value2 gives doubles.
        /// </summary>
        public object Value { get => Value2; set => Value2 = value; }

        internal object Get(string name) => sheet.Formats.LastOrDefault(f => f.Name == name && f.Area.Contains(row1, column1)).Value;
        internal void Set(string name, object value) => sheet.Formats.Add((this, name, value));
        private bool Contains(int row, int column) => row1 <= row && row <= row2 && column1 <= column && column <= column2;

        public object NumberFormat { get => Get(nameof(NumberFormat)); set => Set(nameof(NumberFormat), value); }
        public object WrapText { get => Get(nameof(WrapText)); set => Set(nameof(WrapText), value); }
        public object Orientation { get => Get(nameof(Orientation)); set => Set(nameof(Orientation), value); }
        public object ShrinkToFit { get => Get(nameof(ShrinkToFit)); set => Set(nameof(ShrinkToFit), value); }
        public object MergeCells { get => Get(nameof(MergeCells)); set => Set(nameof(MergeCells), value); }
        public CellFont Font => new CellFont(this);

        public void Merge() => MergeCells = true;

        public object Select()
        {
            sheet.Application.Selection = this;
            return true;
        }

        /// <summary>Moves the cells from this range's first row on down by the range's height.</summary>
        public object Insert()
        {
            // Every column's cells move, as when a whole row is inserted, and formats stay where
            // they were; Excel moves formats along and, for a range narrower than the sheet, only
            // that range's columns.
            int height = row2 - row1 + 1;
            foreach (var key in sheet.Values.Keys.Where(k => k.Item1 >= row1).OrderByDescending(k => k.Item1).ToList())
            {
                sheet.Values[(key.Item1 + height, key.Item2)] = sheet.Values[key];
                sheet.Values.Remove(key);
            }
            return true;
        }
    }

    /// <summary>The font of a range: each setting is kept on the range it was set on.</summary>
    public class CellFont
    {
        private readonly Range range;

        internal CellFont(Range range) => this.range = range;

        public object Color { get => range.Get("Font." + nameof(Color)); set => range.Set("Font." + nameof(Color), value); }
        public object ColorIndex { get => range.Get("Font." + nameof(ColorIndex)); set => range.Set("Font." + nameof(ColorIndex), value); }
        public object Bold { get => range.Get("Font." + nameof(Bold)); set => range.Set("Font." + nameof(Bold), value); }
        public object Name { get => range.Get("Font." + nameof(Name)); set => range.Set("Font." + nameof(Name), value); }
        public object Size { get => range.Get("Font." + nameof(Size)); set => range.Set("Font." + nameof(Size), value); }
        public object Strikethrough { get => range.Get("Font." + nameof(Strikethrough)); set => range.Set("Font." + nameof(Strikethrough), value); }
        public object Superscript { get => range.Get("Font." + nameof(Superscript)); set => range.Set("Font." + nameof(Superscript), value); }
        public object Subscript { get => range.Get("Font." + nameof(Subscript)); set => range.Set("Font." + nameof(Subscript), value); }
        public object OutlineFont { get => range.Get("Font." + nameof(OutlineFont)); set => range.Set("Font." + nameof(OutlineFont), value); }
        public object Shadow { get => range.Get("Font." + nameof(Shadow)); set => range.Set("Font." + nameof(Shadow), value); }
    }
}
