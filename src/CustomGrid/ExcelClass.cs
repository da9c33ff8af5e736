/*
 * Exports a DataGridView to Excel through COM interop or to semicolon-separated CSV files, and
 * reads sheet names, headers and data back out of Excel workbooks. Both grid exports take their
 * columns from Kolumny, so column order matches. Each reads rows from the bound DataTable's
 * default view when there is one, otherwise from the grid cells, and cuts long text to _MAX_LENGHT
 * characters. The fields xlApp, xlWorkBook and xlWorkSheet hold the Excel session that Create,
 * Open or Open2 starts, and DataGridViewToExcel_Fast, Header and Close work on that session, so
 * Header needs one of those three to have run first. The reading methods each start and quit their
 * own Excel instance and leave the fields alone, and the static DataTableToCsv uses no Excel at
 * all.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;

namespace CustomGrid
{
    /// <summary>
    /// An instance holds at most one Excel session in its three fields, and each call to Create,
    /// Open or Open2 overwrites them with the new one.
    /// </summary>
    public class ExcelClass
    {
        /// <summary>
        /// Checked only by DataGridViewToExcel_Fast, against the grid's row count; the CSV exports
        /// write any number of rows.
        /// </summary>
        public static int _MAX_DATA = 10000; //Maksymalna ilość wierszy do eksportu.
        /// <summary>
        /// A value whose text has this many characters or more is cut to its first _MAX_LENGHT
        /// characters, so with 3000 a 3500-character note keeps its first 3000.
        /// </summary>
        public static int _MAX_LENGHT = 3000; //Maksymalna ilość znaków w komórkach DataTable.

        /// <summary>
        /// Null until Create, Open or Open2 runs; read by DataGridViewToExcel_Fast, Header and
        /// Close.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application xlApp;
        private Microsoft.Office.Interop.Excel.Workbook xlWorkBook;
        private Microsoft.Office.Interop.Excel.Worksheet xlWorkSheet;

        /// <summary>
        /// Passed for optional COM arguments left at Excel's defaults, as in the Range lookup and
        /// Workbook.Close calls.
        /// </summary>
        private object misValue = System.Reflection.Missing.Value;

        /// <summary>
        /// Writes headers cell by cell and sets whole-column formats, fills one 2-D array with all
        /// values, assigns it to the sheet in a single Value2 call and shows Excel. When
        /// tylkoWidoczne is false, hidden columns are exported as well. Returns true or throws.
        /// </summary>
        public bool DataGridViewToExcel_Fast(DataGridView dgv, bool tylkoWidoczne = true)
        {
            // Throws before Excel is started, so with the default limit a grid of 10001 rows opens
            // nothing.
            if (dgv.Rows.Count > _MAX_DATA) throw new ArgumentException("Data to large.");

            //Create a new Excel workbook.
            this.Create();

            // Text format for the whole sheet first; DateTime, double/decimal/float and
            // short/int/long columns then get a short date pattern, a two-decimal pattern built
            // with the current culture's decimal separator, or "0", which replace the text format
            // for those columns.
            xlWorkSheet.Cells.NumberFormat = "@";

            // zapisanie naglowkow
            int index = 0;
            // Sized by the grid's full column count, while index counts only exported columns, so
            // any trailing array columns stay null.
            object[,] rowArray = new object[dgv.Rows.Count, dgv.Columns.Count];
            foreach (DataGridViewColumn col in Kolumny(dgv, tylkoWidoczne))
            {
                // Only the text before the first line break is kept, so "Amount" + NewLine +
                // "(net)" becomes "Amount"; index + 1 because Excel cells are 1-based.
                if (col.HeaderText.Contains(Environment.NewLine)) xlWorkSheet.Cells[1, index + 1] = col.HeaderText.Substring(0, col.HeaderText.IndexOf(Environment.NewLine)).Trim();
                else xlWorkSheet.Cells[1, index + 1] = col.HeaderText.Trim();

                //Formaty komórek
                if (col.ValueType == typeof(DateTime))  // data
                    (xlWorkSheet.Cells[1, index + 1] as Microsoft.Office.Interop.Excel.Range).EntireColumn.NumberFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

                else if (col.ValueType == typeof(double) || col.ValueType == typeof(decimal) || col.ValueType == typeof(float)) // decimal
                    (xlWorkSheet.Cells[1, index + 1] as Microsoft.Office.Interop.Excel.Range).EntireColumn.NumberFormat = "0" + System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "00";

                else if (col.ValueType == typeof(short) || col.ValueType == typeof(int) || col.ValueType == typeof(long))
                    (xlWorkSheet.Cells[1, index + 1] as Microsoft.Office.Interop.Excel.Range).EntireColumn.NumberFormat = "0";

                // When only visible columns are exported, every header would qualify, so the
                // coloring is skipped.
                if (!tylkoWidoczne && col.Visible)/*Oznacz na niebiesko naglowki kolumn, ktore sa widoczne*/
                {
                    Microsoft.Office.Interop.Excel.Range headerCell = (Microsoft.Office.Interop.Excel.Range)xlWorkSheet.Cells[1, index + 1];
                    // ToOle turns the .NET color into the OLE color integer that Excel's
                    // Font.Color takes.
                    headerCell[1].Font.Color = ColorTranslator.ToOle(Color.DarkBlue);
                }

                // Any other source, such as a DataView or BindingSource, is not a DataTable and
                // goes to the grid-cell branch.
                if (dgv.DataSource is DataTable)
                {
                    DataTable dt = (DataTable)dgv.DataSource; /*dodaj wiersze z DataTable do xlApp */
                    // Runs once per exported column and fills array column index down all rows;
                    // view row i lands on sheet row i + 2.
                    for (int i = 0; i < dt.DefaultView.Count; i++)
                    {
                        try
                        {
                            // Rows are read by DataPropertyName from the table's default view, which
                            // the grid shows, so they come filtered and sorted as in the grid. When
                            // the read throws, the cell is left null and the export continues.
                            string val = dt.DefaultView[i][col.DataPropertyName].ToString();
                            // Short values keep their own type, such as DateTime or a number, so
                            // the column format applies to them; cut ones become strings.
                            if (val.Length < _MAX_LENGHT) rowArray[i, index] = dt.DefaultView[i][col.DataPropertyName];
                            else rowArray[i, index] = val.Substring(0, _MAX_LENGHT);
                        }
                        catch { } // wartosci null zwraca wyjatek
                    }
                }
                else
                {
                    // The cell is read by the column's own Index, not its display position, so the
                    // value matches the header written for it.
                    for (int i = 0; i < dgv.Rows.Count; i++) /*Dodaj wiersze z DataGridView do xlApp*/
                    {
                        try
                        {
                            // A null cell value is treated as an empty string for both the length
                            // check and the stored value.
                            string val = (dgv[col.Index, i].Value ?? "").ToString();
                            if (val.Length < _MAX_LENGHT) rowArray[i, index] = dgv[col.Index, i].Value ?? "";
                            else rowArray[i, index] = val.Substring(0, _MAX_LENGHT);
                        }
                        catch { } // wartosci null zwraca wyjatek
                    }
                }

                // After the increment, index is the count of columns exported so far and the array
                // column for the next one.
                index++;
            }


            // For 3 exported columns this gives "C", for 28 "AB".
            var endColumn = this.ExcelColumnName(index);
            // Data starts under the header row: 50 grid rows and 3 columns give "A2:C51".
            string dataRange = String.Format("A2:{0}{1}", endColumn, dgv.Rows.Count + 1);
            // The array's [row, column] layout maps onto the range cell by cell in one COM call
            // instead of one per cell.
            xlWorkSheet.Range[dataRange, misValue].Value2 = rowArray;

            // The workbook is left unsaved and open for the user.
            xlApp.Visible = true;
            return true;
        }

        /// <summary>
        /// The exported columns in display order, only the visible ones when tylkoWidoczne. Mono's
        /// Columns.GetFirstColumn and GetNextColumn always return null.
        /// </summary>
        internal static DataGridViewColumn[] Kolumny(DataGridView dgv, bool tylkoWidoczne) =>
            dgv.Columns.Cast<DataGridViewColumn>().Where(c => !tylkoWidoczne || c.Visible).OrderBy(c => c.DisplayIndex).ToArray();

        /// <summary>
        /// Writes every header and value in double quotes with inner quotes doubled, each field
        /// followed by a semicolon, even the last on a line: He said "hi" becomes "He said
        /// ""hi""";. The file goes to an Excel folder under the startup path and is then opened in
        /// Excel.
        /// </summary>
        public bool DataGridViewToCsv(DataGridView dgv, bool tylkoWidoczne = true)
        {
            string outputFolder = Path.Combine(System.Windows.Forms.Application.StartupPath, "Excel");
            if (!Directory.Exists(outputFolder)) Directory.CreateDirectory(outputFolder); /*Utwórz folder 'Excel'*/

            // The name has one-second resolution, and append false replaces any existing file of
            // that name.
            string outputFile = Path.Combine(outputFolder, DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv");
            
            using (StreamWriter outputStream = new StreamWriter(outputFile, false, System.Text.Encoding.Default))
            {
                foreach (DataGridViewColumn col in Kolumny(dgv, tylkoWidoczne)) /* Dodaj naglowki */
                {
                    // Same header rule as the Excel export: only the text before the first line
                    // break, trimmed.
                    if (col.HeaderText.Contains(Environment.NewLine)) outputStream.Write("\"" + col.HeaderText.Substring(0, col.HeaderText.IndexOf(Environment.NewLine)).Trim().Replace("\"", "\"\"") + "\";");
                    else outputStream.Write("\"" + col.HeaderText.Trim().Replace("\"", "\"\"") + "\";");
                }
                outputStream.WriteLine();

                if (dgv.DataSource is DataTable)
                {
                    DataTable dt = (DataTable)dgv.DataSource;
                    for (int i = 0; i < dt.DefaultView.Count; i++)/*Dodaj wiersze z DataTable do pliku */
                    {
                        // Recomputed for each row; it yields the same columns in the same order as
                        // the header line.
                        foreach (DataGridViewColumn col in Kolumny(dgv, tylkoWidoczne))
                        {
                            // A DBNull value gives an empty string; unlike the Excel export there
                            // is no try/catch, so a failed read ends the export with an exception.
                            string val = dt.DefaultView[i][col.DataPropertyName].ToString();
                            if (val.Length < _MAX_LENGHT) outputStream.Write("\"" + val.Replace("\"", "\"\"") + "\";");
                            else outputStream.Write("\"" + val.Substring(0, _MAX_LENGHT).Replace("\"", "\"\"") + "\";");
                        }
                        outputStream.WriteLine();
                    }
                }
                else
                {
                    for (int i = 0; i < dgv.Rows.Count; i++) /*Dodaj wiersze z DataGridView do pliku*/
                    {
                        foreach (DataGridViewColumn col in Kolumny(dgv, tylkoWidoczne))
                        {
                            string val = (dgv[col.Index, i].Value ?? "").ToString();
                            if (val.Length < _MAX_LENGHT) outputStream.Write("\"" + val.Replace("\"", "\"\"") + "\";");
                            else outputStream.Write("\"" + val.Substring(0, _MAX_LENGHT).Replace("\"", "\"\"") + "\";");
                        }
                        outputStream.WriteLine();
                    }
                }
            }

            // Runs after the using block has flushed and closed the file.
            this.Open(outputFile);

            return true;
        }

        /// <summary>
        /// Writes all columns and rows of the table itself, not its view, so no filter or sort
        /// applies. Returns the file path, or an empty string when any step throws, including
        /// folder creation and opening.
        /// </summary>
        public static string DataTableToCsv(DataTable table, string folder, string fileSufix = "", bool open = false)
        {
            try
            {
                string outputFolder = Path.Combine(System.Windows.Forms.Application.StartupPath, folder);
                if (!Directory.Exists(outputFolder)) Directory.CreateDirectory(outputFolder); /*Utwórz folder*/

                // For example, fileSufix "_orders" gives a name of the form
                // yyyyMMddHHmmss_orders.csv.
                string outputFile = Path.Combine(outputFolder, $"{DateTime.Now:yyyyMMddHHmmss}{fileSufix}.csv");

                using (StreamWriter outputStream = new StreamWriter(outputFile, false, System.Text.Encoding.Default))
                {
                    foreach (DataColumn column in table.Columns) outputStream.Write("\"" + column.ColumnName.Replace("\"", "\"\"") + "\";");
                    outputStream.WriteLine();

                    for (int i = 0; i < table.Rows.Count; i++)/*Dodaj wiersze z DataTable do pliku */
                    {
                        foreach (DataColumn column in table.Columns)
                        {
                            string val = table.Rows[i][column].ToString();
                            if (val.Length < _MAX_LENGHT) outputStream.Write("\"" + val.Replace("\"", "\"\"") + "\";");
                            else outputStream.Write("\"" + val.Substring(0, _MAX_LENGHT).Replace("\"", "\"\"") + "\";");
                        }
                        outputStream.WriteLine();
                    }
                }

                // Process.Start on a file path hands it to the shell, which opens it with the
                // program registered for .csv.
                if (open) System.Diagnostics.Process.Start(outputFile);
                return outputFile;
            }
            catch (Exception)
            {
                return "";
            }
        }

        #region Methody z internetu do operacji na Excelu. ##############################################################################
        /// <summary>
        /// Converts a 1-based column number to letters in base 26 with no zero digit, using (n - 1)
        /// % 26 so 1..26 map to A..Z. For 28: modulo 1 gives "B" and dividend becomes 27 / 26 = 1;
        /// then modulo 0 prepends "A", giving "AB". Zero or less returns an empty string.
        /// </summary>
        private string ExcelColumnName(int columnIndex)
        {
            var dividend = columnIndex;
            var columnName = string.Empty;

            while (dividend > 0)
            {
                var modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = ((dividend - modulo) / 26);
            }

            return columnName;
        }

        /// <summary>
        /// Starts a hidden Excel instance with one workbook made from the single-worksheet template
        /// and keeps its first sheet.
        /// </summary>
        private void Create()
        {
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            xlWorkBook = xlApp.Workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            xlWorkSheet = xlWorkBook.Worksheets[1];
        }

        private void Open(string file)
        {
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            // Opens read-only; Format 6 with the ";" Delimiter argument asks Excel to split text
            // lines on semicolons, as the CSV writers above produce them.
            xlWorkBook = xlApp.Workbooks.Open(file, 0, true, 6, "", "", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, ";", false, false, 0, true, 1, 0);
            xlWorkSheet = xlWorkBook.Worksheets[1];
            xlApp.Visible = true;
        }

        /// <summary>
        /// Saves and closes the workbook and quits Excel, then releases the sheet, workbook and
        /// application wrappers in that order, children before their owner.
        /// </summary>
        private void Close()
        {
            //close and distory all Excel  objects  
            xlWorkBook.Close(true, misValue, misValue);/*Save*/
            xlApp.Quit();

            releaseObject(xlWorkSheet);
            releaseObject(xlWorkBook);
            releaseObject(xlApp);
        }

        /// <summary>
        /// ReleaseComObject drops the runtime wrapper's hold on the COM object; GC.Collect in
        /// finally runs after every attempt, whether the release succeeded or not.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Unable to release the Object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Positions are relative to UsedRange, so a sheet whose data starts at B3 takes row 3 as
        /// headers. Empty cells stay DBNull, and every other value is stored as the string of its
        /// Value2, which gives dates as serial numbers. A repeated header text makes Columns.Add
        /// throw.
        /// </summary>
        public DataTable ExcelToDataTable(string file, string worksheet)
        {
            /*Return a DataTable with data from Excel file*/
            Microsoft.Office.Interop.Excel.Application excelApplication = new Microsoft.Office.Interop.Excel.Application();
            Microsoft.Office.Interop.Excel.Workbook workBook = excelApplication.Workbooks.Open(file);
            // Indexing Sheets with a string looks the sheet up by its name.
            Microsoft.Office.Interop.Excel.Worksheet workSheet = workBook.Sheets[worksheet];
            
            Microsoft.Office.Interop.Excel.Range excelRange = workSheet.UsedRange;
            DataTable dataTable = new DataTable();
            for (int i = 1; i <= excelRange.Columns.Count; i++) /*Get headers from first row*/
            {
                var val = (excelRange.Cells[1, i] as Microsoft.Office.Interop.Excel.Range).Value2;
                // Data below is placed by position j-1, so an empty header cell adds a column too,
                // with the DataTable's default name (Column1, Column2, ...).
                dataTable.Columns.Add(val?.ToString());
            }
            
            // Row 1 held the headers, so data rows start at 2.
            for (int i = 2; i <= excelRange.Rows.Count; i++) /*Get data from Excel*/
            {
                var dataRow = dataTable.NewRow();
                for (int j = 1; j <= excelRange.Columns.Count; j++)
                {
                    var val = (excelRange.Cells[i, j] as Microsoft.Office.Interop.Excel.Range).Value2;
                    if (val != null) dataRow[j - 1] = val.ToString();
                }
                dataTable.Rows.Add(dataRow);
            }

            // Passing true saves changes to the file as it closes.
            workBook.Close(true, System.Reflection.Missing.Value, System.Reflection.Missing.Value); /*Close file*/
            excelApplication.Quit();
            return dataTable;
        }

        /// <summary>
        /// Returns sheet names in workbook order, using its own Excel instance.
        /// </summary>
        public string[] Excel_GetSheets(string file)
        {
            Microsoft.Office.Interop.Excel.Application excelApplication = new Microsoft.Office.Interop.Excel.Application();
            Microsoft.Office.Interop.Excel.Workbook workBook = excelApplication.Workbooks.Open(file);

            var worksheets = new System.Collections.Generic.List<string>();
            foreach (Microsoft.Office.Interop.Excel.Worksheet ws in workBook.Worksheets) worksheets.Add(ws.Name);

            workBook.Close(true, System.Reflection.Missing.Value, System.Reflection.Missing.Value); /*Close file*/
            excelApplication.Quit();
            return worksheets.ToArray();
        }

        /// <summary>
        /// Unlike ExcelToDataTable, empty header cells are skipped, so the array can be shorter
        /// than the used column count and its positions need not match sheet columns.
        /// </summary>
        public string[] Excel_GetHeaders(string file, string worksheet)
        {
            /*Return headers from first row of Excel file*/
            Microsoft.Office.Interop.Excel.Application excelApplication = new Microsoft.Office.Interop.Excel.Application();
            Microsoft.Office.Interop.Excel.Workbook workBook = excelApplication.Workbooks.Open(file);
            Microsoft.Office.Interop.Excel.Worksheet workSheet = workBook.Sheets[worksheet];

            Microsoft.Office.Interop.Excel.Range excelRange = workSheet.UsedRange;
            var headers = new System.Collections.Generic.List<string>();
            for (int i = 1; i <= excelRange.Columns.Count; i++) /*Get headers from first row*/
            {
                var val = (excelRange.Cells[1, i] as Microsoft.Office.Interop.Excel.Range).Value2;
                if (val != null) headers.Add(val.ToString());
            }

            workBook.Close(true, System.Reflection.Missing.Value, System.Reflection.Missing.Value); /*Close file*/
            excelApplication.Quit();
            return headers.ToArray();
        }

        /// <summary>
        /// Inserts a row above row 1 of the session's active sheet, writes header into A1 as
        /// 20-point bold Arial CE in palette color 5, then merges A1:L1, a fixed twelve-column
        /// span. Works through Select and Selection, so it acts on whatever Excel has active; shows
        /// a message box and returns false on any failure.
        /// </summary>
        public bool Header(string header)
        {
            try
            {
                this.xlApp.Rows["1:1"].Select();
                this.xlApp.Selection.Insert();
                xlApp.Cells[1, 1].Value = header;
                this.xlApp.Range["A1"].Select();

                this.xlApp.Selection.Font.ColorIndex = 5;
                this.xlApp.Selection.Font.Bold = true;
                this.xlApp.Selection.Font.Name = "Arial CE";
                this.xlApp.Selection.Font.Size = 20;
                this.xlApp.Selection.Font.Strikethrough = false;
                this.xlApp.Selection.Font.Superscript = false;
                this.xlApp.Selection.Font.Subscript = false;
                this.xlApp.Selection.Font.OutlineFont = false;
                this.xlApp.Selection.Font.Shadow = false;
                this.xlApp.Selection.Font.ColorIndex = 5;
                this.xlApp.Range["A1:L1"].Select();

                // After the insert only A1 holds a value in row 1, so merging A1:L1 keeps the
                // title.
                this.xlApp.Selection.WrapText = false;
                this.xlApp.Selection.Orientation = 0;
                this.xlApp.Selection.ShrinkToFit = false;
                this.xlApp.Selection.MergeCells = false;

                this.xlApp.Selection.Merge();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to release the Object " + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens like Open, but catches failures, shows a message box and returns false; on success
        /// shows Excel and returns true.
        /// </summary>
        public bool Open2(string file)
        {
            try
            {
                xlApp = new Microsoft.Office.Interop.Excel.Application();
                xlWorkBook = xlApp.Workbooks.Open(file, 0, true, 6, "", "", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, ";", false, false, 0, true, 1, 0);
                xlWorkSheet = xlWorkBook.Worksheets[1];
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to release the Object " + ex.ToString());
                return false;
            }

            xlApp.Visible = true;
            return true;
        }
        #endregion

    }
}
