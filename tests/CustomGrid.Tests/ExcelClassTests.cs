/*
 * Tests ExcelClass against the Excel stub, reading results back from the stub's Running instance,
 * which is the last Application created. Parallel runs are disabled so one test cannot replace
 * that instance while another is reading it. BoundGrid gives a two-row table whose Kwota header
 * carries a sum and whose Ukryta column is hidden. Tests that lower the static limits _MAX_LENGHT
 * or _MAX_DATA restore them in finally, so later tests see the original values.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CustomGrid;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CustomGrid.Tests
{
    public class ExcelClassTests
    {
        /// <summary>
        /// Reads from the active sheet, which is the first sheet of the last workbook opened or
        /// added.
        /// </summary>
        static object Cell(int row, int column) => ((Excel.Range)Excel.Application.Running.ActiveSheet.Cells[row, column]).Value2;

        static DataGridView BoundGrid()
        {
            var dt = new DataTable();
            dt.Columns.Add("Nazwa");
            dt.Columns.Add("Kwota", typeof(decimal));
            dt.Columns.Add("Ukryta");
            // The embedded quotes check the doubling in the CSV output.
            dt.Rows.Add("Kraków \"A\"", 10.5m, "x");
            dt.Rows.Add("Gdańsk", 2m, "y");
            var grid = new DataGridView { BindingContext = new BindingContext(), DataSource = dt };
            // The export is expected to write the header without the sum, as plain "Kwota".
            grid.Columns["Kwota"].HeaderText = CustomGridColumnDO.HeaderPodsuma("Kwota", 12.5m);
            grid.Columns["Ukryta"].Visible = false;
            return grid;
        }

        [Fact]
        public void DataGridViewToExcel_Fast_BoundGrid_WritesVisibleHeadersAndRows()
        {
            Assert.True(new ExcelClass().DataGridViewToExcel_Fast(BoundGrid()));

            // The hidden Ukryta column is skipped, so the third header cell stays empty.
            Assert.Equal(new object[] { "Nazwa", "Kwota", null }, new[] { Cell(1, 1), Cell(1, 2), Cell(1, 3) });
            Assert.Equal(new object[] { "Kraków \"A\"", 10.5m, "Gdańsk", 2m }, new[] { Cell(2, 1), Cell(2, 2), Cell(3, 1), Cell(3, 2) });
            Assert.True(Excel.Application.Running.Visible);
        }

        [Fact]
        public void Exports_OfAFilteredView_HoldTheRowsTheGridShows()
        {
            var grid = BoundGrid();
            ((DataTable)grid.DataSource).DefaultView.RowFilter = "Kwota < 5";

            new ExcelClass().DataGridViewToExcel_Fast(grid);
            Assert.Equal(new object[] { "Gdańsk", null }, new[] { Cell(2, 1), Cell(3, 1) });
            new ExcelClass().DataGridViewToCsv(grid);
            Assert.Equal(new object[] { "Gdańsk", null }, new[] { Cell(2, 1), Cell(3, 1) });
        }

        [Fact]
        public void DataGridViewToExcel_Fast_AllColumns_ColoursVisibleHeaders()
        {
            // With false, hidden columns are exported too, but only visible headers are coloured:
            // DarkBlue, compared in its OLE form.
            new ExcelClass().DataGridViewToExcel_Fast(BoundGrid(), false);

            var sheet = Excel.Application.Running.ActiveSheet;
            Assert.Equal("Ukryta", Cell(1, 3));
            Assert.Equal("y", Cell(3, 3));
            Assert.Equal(ColorTranslator.ToOle(Color.DarkBlue), ((Excel.Range)sheet.Cells[1, 2]).Font.Color);
            Assert.Null(((Excel.Range)sheet.Cells[1, 3]).Font.Color);
        }

        [Fact]
        public void DataGridViewToExcel_Fast_UnboundGrid_CutsLongValues()
        {
            // Without the new-row line, the grid holds exactly the two added rows.
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("a", "Opis");
            grid.Columns.Add("b", "Ilość");
            grid.Rows.Add("abcdefgh", 3);
            grid.Rows.Add(null, 4);
            int max = ExcelClass._MAX_LENGHT;
            ExcelClass._MAX_LENGHT = 5;
            try { new ExcelClass().DataGridViewToExcel_Fast(grid); }
            finally { ExcelClass._MAX_LENGHT = max; }

            // With a limit of 5, "abcdefgh" becomes "abcde", the null cell becomes "", and numbers
            // keep their int type.
            Assert.Equal(new object[] { "Opis", "Ilość", "abcde", 3, "", 4 }, new[] { Cell(1, 1), Cell(1, 2), Cell(2, 1), Cell(2, 2), Cell(3, 1), Cell(3, 2) });
        }

        [Fact]
        public void DataGridViewToExcel_Fast_TooManyRows_ThrowsBeforeExcelStarts()
        {
            // Created first, so if the export started Excel, Running would no longer be this
            // instance.
            var before = new Excel.Application();
            int max = ExcelClass._MAX_DATA;
            ExcelClass._MAX_DATA = 1;
            try { Assert.Throws<ArgumentException>(() => new ExcelClass().DataGridViewToExcel_Fast(BoundGrid())); }
            finally { ExcelClass._MAX_DATA = max; }
            Assert.Same(before, Excel.Application.Running);
        }

        [Fact]
        public void DataGridViewToCsv_WritesQuotedFileAndOpensIt()
        {
            string folder = Path.Combine(Application.StartupPath, "Excel");
            // Emptying the folder lets Single find only the file this test writes.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);

            Assert.True(new ExcelClass().DataGridViewToCsv(BoundGrid()));

            string file = Directory.GetFiles(folder, "*.csv").Single();
            // Each field is quoted, inner quotes are doubled, and each line ends with a separator.
            // The decimal 2m is written as "2".
            Assert.Equal(new[] { "\"Nazwa\";\"Kwota\";", "\"Kraków \"\"A\"\"\";\"10.5\";", "\"Gdańsk\";\"2\";" },
                File.ReadAllLines(file, System.Text.Encoding.Default));
            // The CSV is opened in Excel, whose sheet takes the file's name.
            Assert.Equal(Path.GetFileNameWithoutExtension(file), Excel.Application.Running.ActiveSheet.Name);
            Assert.Equal("Kraków \"A\"", Cell(2, 1));
        }

        [Fact]
        public void DataTableToCsv_ReturnsPath_OrEmptyWhenItCannotWrite()
        {
            var dt = new DataTable();
            dt.Columns.Add("id");
            dt.Rows.Add("1\"2");

            string file = ExcelClass.DataTableToCsv(dt, "CsvTest", "_x");

            Assert.EndsWith("_x.csv", file);
            Assert.Equal(new[] { "\"id\";", "\"1\"\"2\";" }, File.ReadAllLines(file, System.Text.Encoding.Default));
            // A folder name with a NUL character cannot form a path, so the method gives ""
            // instead of a path.
            Assert.Equal("", ExcelClass.DataTableToCsv(dt, "bad\0folder"));
        }

        [Fact]
        public void ExcelReaders_ReadSheetHeadersAndRows()
        {
            string file = Path.Combine(Path.GetTempPath(), "Dokumenty.csv");
            // The separator inside a quoted field stays in the value, and the empty last field of
            // row 2 comes back as DBNull.
            File.WriteAllText(file, "\"Numer\";\"Klient\";\n\"1\";\"Kowalski; syn\";\n\"2\";;\n", System.Text.Encoding.Default);
            var excel = new ExcelClass();

            Assert.Equal(new[] { "Dokumenty" }, excel.Excel_GetSheets(file));
            Assert.Equal(new[] { "Numer", "Klient" }, excel.Excel_GetHeaders(file, "Dokumenty"));
            DataTable dt = excel.ExcelToDataTable(file, "Dokumenty");
            Assert.Equal(new object[] { "1", "Kowalski; syn", "2", DBNull.Value }, dt.AsEnumerable().SelectMany(r => r.ItemArray));

            // With an empty header between two named ones, the data is still read by position: "x"
            // fills the unnamed column and Kowalski lands under Klient.
            File.WriteAllText(file, "\"Numer\";;\"Klient\";\n\"1\";\"x\";\"Kowalski\";\n", System.Text.Encoding.Default);
            dt = excel.ExcelToDataTable(file, "Dokumenty");
            Assert.Equal(new object[] { "1", "x", "Kowalski" }, dt.Rows[0].ItemArray);
            Assert.Equal("Klient", dt.Columns[2].ColumnName);
        }

        [Fact]
        public void Header_AfterOpen2_PutsTitleAboveTheData()
        {
            string file = Path.Combine(Path.GetTempPath(), "Naglowek.csv");
            File.WriteAllText(file, "\"Numer\";\"Klient\";\n\"1\";\"Nowak\";\n");
            var excel = new ExcelClass();

            Assert.True(excel.Open2(file));
            Assert.True(excel.Header("Zestawienie"));

            var sheet = Excel.Application.Running.ActiveSheet;
            Assert.Equal(new object[] { "Zestawienie", "Numer", "Nowak" }, new[] { Cell(1, 1), Cell(2, 1), Cell(3, 2) });
            // The title is merged across A1 to L1 and set in bold.
            Assert.Equal(true, sheet.Range["A1:L1"].MergeCells);
            Assert.Equal(true, sheet.Range["A1"].Font.Bold);
        }
    }
}
