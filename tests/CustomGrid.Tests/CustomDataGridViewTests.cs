/*
 * Tests CustomDataGridView's printout on a real PDF printer and its menu against the Excel stub.
 * Drukuj prints with the default printer, polls ~/PDF for a file that was not there before, and
 * turns it into text with pdftotext. These tests therefore need a default PDF printer writing to
 * that folder, plus the pdftotext tool. The menu test reads the export from the Application the
 * stub last recorded as Running.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace CustomGrid.Tests
{
    public class CustomDataGridViewTests
    {
        static CustomDataGridView Grid(int wiersze)
        {
            var dt = new DataTable();
            dt.Columns.Add("Klient");
            dt.Columns.Add("Kwota", typeof(decimal));
            // Rows are Klient1 with 1.5 and Klient2 with 2.5, so their sum is 4.0.
            for (int i = 1; i <= wiersze; i++) dt.Rows.Add("Klient" + i, i + 0.5m);
            return new CustomDataGridView { BindingContext = new BindingContext(), DataSource = dt, WydrukNumeracja = true };
        }

        /// <summary>Prints to the PDF printer (CUPS) and reads the text of the PDF back.</summary>
        static string Drukuj(CustomDataGridView grid)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(folder);
            var stare = Directory.GetFiles(folder);
            grid.Wydruk().Print();
            // Tries 60 times, half a second apart, about 30 seconds in all.
            for (int i = 0; i < 60; i++)
            {
                Thread.Sleep(500);
                var pdf = new DirectoryInfo(folder).GetFiles("*.pdf").FirstOrDefault(f => !stare.Contains(f.FullName));
                if (pdf == null) continue;
                // Gives the printer time to finish writing the file it has just started.
                Thread.Sleep(1000);
                var p = Process.Start(new ProcessStartInfo("pdftotext", $"-layout \"{pdf.FullName}\" -") { RedirectStandardOutput = true, UseShellExecute = false });
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
            throw new TimeoutException("No PDF in " + folder);
        }

        [Fact]
        public void Printout_HasTitleHeadersNumberedRowsAndSum()
        {
            var grid = Grid(2);
            // Digits only: pdftotext reads an "ff" of a hex number back as a ligature.
            grid.PrintHeader = "Zestawienie " + DateTime.Now.Ticks % 1000000;
            grid.WydrukPodsuma = true;

            // Collapses the runs of spaces that -layout puts between columns into single spaces
            // and drops blank lines.
            string[] linie = Drukuj(grid).Split('\n').Select(l => string.Join(" ", l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))).Where(l => l != "").ToArray();

            // Numbering adds 1 and 2 in front of each row. The sum line has empty Lp. and Klient
            // cells, which the collapsing removes. The decimal sum keeps one decimal place, so it
            // reads 4.0.
            Assert.Equal(new[] { grid.PrintHeader, "Lp. Klient Kwota", "1 Klient1 1.5", "2 Klient2 2.5", "4.0" }, linie.Take(5));
        }

        [Fact]
        public void Printout_RowsThatDontFitGoOnToFurtherPages()
        {
            // 150 rows overflow one page; pdftotext writes a form feed after each page.
            string text = Drukuj(Grid(150));

            Assert.True(text.Count(c => c == '\f') >= 2);
            Assert.Contains("150 Klient150", string.Join(" ", text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
        }

        [Fact]
        public void MenuEnabled_GivesTheMenu_AndItsExcelItemExportsTheGrid()
        {
            var grid = Grid(2);
            grid.MenuEnabled = true;

            Assert.Equal(new[] { "Drukuj", "Eksport do Excela", "Eksport do CSV" }, grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            grid.ContextMenuStrip.Items[1].PerformClick();
            // Row 1 holds the headers and row 2 holds Klient1, so Klient2 is in row 3.
            Assert.Equal("Klient2", ((Excel.Range)Excel.Application.Running.ActiveSheet.Cells[3, 1]).Value2);

            grid.MenuEnabled = false;
            Assert.Null(grid.ContextMenuStrip);
        }
    }
}
